/*
 * Checks LogHelper and PostRequest against a local time server on port 5181 and against the files
 * they write beside the test binaries. Each test gets a new instance: its constructor resets the
 * shared statics (app name, version, user, time address and the record's create_time), and its
 * Dispose stops the server. LogAndReadEntry counts the day's log lines before and after one
 * logging call, so each check reads only the line that call appended.
 */
using System;
using System.Globalization;
using System.IO;
using System.Net;
using Administration.helper;
using HMark.SignIn;
using HMarkLogHelper;
using Newtonsoft.Json.Linq;
using Stubs;
using Xunit;

// LogHelper keeps shared static state.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class LogHelperTests : IDisposable
{
    /// <summary>
    /// Computed again on every access, with the local date, so it matches the file SaveLog writes
    /// that day.
    /// </summary>
    private static string LogFile => Path.Combine(AppContext.BaseDirectory, "log", DateTime.Now.ToString("yyyy-MM-dd") + ".log");
    private readonly TimeServer timeServer = new TimeServer(5181);

    // Log times are checked in a zone on summer time now, when its offset differs from the one
    // it had on 1970-01-01: Berlin from March to October, else Sydney.
    static LogHelperTests()
    {
        Environment.SetEnvironmentVariable("TZ", "Europe/Berlin");
        // ClearCachedData is needed after each change, or TimeZoneInfo.Local keeps the zone it
        // first read.
        TimeZoneInfo.ClearCachedData();
        if (!TimeZoneInfo.Local.IsDaylightSavingTime(DateTime.UtcNow))
        {
            Environment.SetEnvironmentVariable("TZ", "Australia/Sydney");
            TimeZoneInfo.ClearCachedData();
        }
    }

    public LogHelperTests()
    {
        LogHelper.AppName = "Tests";
        LogHelper.AppVersion = "2.1";
        SignInPublic.userId = "tester";
        PostRequest.getCurrenTime = timeServer.Url;
        // A null create_time lets a test see whether a fresh time was written; the offline test
        // sets its own value after this runs.
        Struct.MyStruct.create_time = null;
    }

    public void Dispose()
    {
        timeServer.Dispose();
    }

    private static JObject LogAndReadEntry(Action log)
    {
        // Zero when today's file does not exist yet. Exactly one new line is required, so a call
        // that writes no line or two lines fails here.
        int before = File.Exists(LogFile) ? File.ReadAllLines(LogFile).Length : 0;
        log();
        string[] lines = File.ReadAllLines(LogFile);
        Assert.Equal(before + 1, lines.Length);
        return JObject.Parse(lines[lines.Length - 1]);
    }

    [Fact]
    public void EventLogEntryHoldsAppEventUserDeviceAndServerTime()
    {
        JObject entry = LogAndReadEntry(() => LogHelper.eventLogUpdata("Open", "main window"));

        Assert.Equal(200, (int)entry["code"]);
        Assert.Equal("Tests", (string)entry["app_info"]["app_name"]);
        Assert.Equal("2.1", (string)entry["app_info"]["app_version"]);
        JToken message = Assert.Single((JArray)entry["message"]);
        Assert.Equal("Open", (string)message["step"]);
        // The first argument goes to both step and desc, and the second to event.
        Assert.Equal("Open", (string)message["edit_model_data"]["desc"]);
        Assert.Equal("main window", (string)message["edit_model_data"]["event"]);
        Assert.Equal("tester", (string)entry["user_info"]["user_name"]);
        Assert.False(string.IsNullOrEmpty((string)entry["device_info"]["sn"]));
        DateTime created = DateTime.ParseExact((string)entry["create_time"], "yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
        // Parsed as local wall time within one minute of now. Berlin in July is UTC+2 but was
        // UTC+1 on 1970-01-01, so a server time converted with the 1970 offset would land an hour
        // off and fall outside this range.
        Assert.InRange(created, DateTime.Now.AddMinutes(-1), DateTime.Now.AddMinutes(1));
    }

    [Fact]
    public void ErrorLogEntryHasCode500AndOnlyTheCurrentMessage()
    {
        // This earlier entry leaves a message in the shared record; the single-message assertion
        // below shows the error entry does not carry it over.
        LogHelper.eventLogUpdata("Open", "main window");

        JObject entry = LogAndReadEntry(() => LogHelper.eventErrorLogUpdata("Print", "no printer"));

        Assert.Equal(500, (int)entry["code"]);
        JToken message = Assert.Single((JArray)entry["message"]);
        Assert.Equal("Print", (string)message["step"]);
        Assert.Equal("no printer", (string)message["edit_model_data"]["event"]);
    }

    [Fact]
    public void EntryKeepsTheEarlierCreateTimeWhenTheTimeEndpointIsUnreachable()
    {
        Struct.MyStruct.create_time = "2000-01-01 00:00:00";
        // Closing the listener makes the time request fail; the expected value shows the earlier
        // create_time is kept, not cleared.
        timeServer.Dispose();

        JObject entry = LogAndReadEntry(() => LogHelper.eventLogUpdata("Open", "offline"));

        Assert.Equal("2000-01-01 00:00:00", (string)entry["create_time"]);
    }

    [Fact]
    public void MachineCodeInterleavesAppIdAndSerialsFromTheLastCharacter()
    {
        // machine.txt: board PM1A2B, CPU BFEBFBFF000906EA, disks S4EW and wd-7c, joined and
        // upper-cased to S4EWWD-7C. From position 15 down to 0, one character each of app id
        // AB.12, board, CPU and disk, dropping '.' and '-' and sources that are too short:
        // A E 6 0 9 0 0 | 0C | F7 | F | BBD | 22FW | 1ABW | 1EE | BMF4 | APBS
        Assert.Equal("S4EWwd-7c", LogHelper.GetHarddiskId());
        Assert.Equal("AE609000CF7FBBD22FW1ABW1EEBMF4APBS", LogHelper.GetMachineCode("ab.12"));
    }

    [Fact]
    public void GetReturnsTheBodyAndThrowsWhenUnreachable()
    {
        JObject body = JObject.Parse(LogHelper.Get(timeServer.Url));

        Assert.Equal(200, (int)body["code"]);
        long now = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
        // The time is a string of Unix milliseconds; the 60000 margin allows one minute of
        // difference.
        Assert.InRange(long.Parse((string)body["data"]["time"]), now - 60000, now + 60000);
        // Nothing answers on loopback port 1, so Get is expected to throw rather than return a
        // value.
        Assert.Throws<WebException>(() => LogHelper.Get("http://127.0.0.1:1/"));
    }

    [Fact]
    public void PostingCallsEndInTheirFailureResultsAndLogTheError()
    {
        string simpleLog = Path.Combine(AppContext.BaseDirectory, "SimpleLog.txt");
        int before = File.Exists(simpleLog) ? File.ReadAllLines(simpleLog).Length : 0;

        Assert.Null(PostRequest.GetModelList());
        Assert.Null(PostRequest.GetModelInfo());
        Assert.Null(PostRequest.GetModelFirmware("M1"));
        Assert.Null(PostRequest.GetModelFirmwareList());
        Assert.Empty(PostRequest.GetWebsiteConfig("cn"));
        PostRequest.Renew(out string version, out string url);
        Assert.Equal("", version + url);
        Assert.False(PostRequest.RenewI(out version, out url, out string message, out bool isForce));

        // These seven calls are expected to add exactly five SimpleLog lines.
        Assert.Equal(before + 5, File.ReadAllLines(simpleLog).Length);
    }
}
