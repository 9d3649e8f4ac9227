// Does the host application's part: starts the time stand-in, sets what the application
// would, and calls each job of the library once.
using System;
using System.IO;
using Administration.helper;
using HMark.SignIn;
using Stubs;

// The time server has to be running and its address set in PostRequest.getCurrenTime before the
// first log call, because each log entry takes its create_time from that endpoint.
using var timeServer = new TimeServer(5180);
LogHelper.AppName = "Example";
LogHelper.AppVersion = "1.0.0";
SignInPublic.userId = "demo-user";
PostRequest.getCurrenTime = timeServer.Url;

// The path is built the same way Struct.SaveLog names its file: log/yyyy-MM-dd.log under the base
// directory, using the local date.
string logFile = Path.Combine(AppContext.BaseDirectory, "log", DateTime.Now.ToString("yyyy-MM-dd") + ".log");
LogHelper.eventLogUpdata("Open", "main window");
LogHelper.eventErrorLogUpdata("Print", "no printer found");
// Each log call appends one line, so the last two lines are the two entries just written.
string[] lines = File.ReadAllLines(logFile);
Console.WriteLine("Log lines written to " + logFile + ":");
Console.WriteLine(lines[lines.Length - 2]);
Console.WriteLine(lines[lines.Length - 1]);

Console.WriteLine("Get(time address): " + LogHelper.Get(timeServer.Url));
// The first command-line argument replaces the default application id, which is the same value the
// tests use.
string appId = args.Length > 0 ? args[0] : "ab.12";
Console.WriteLine("GetMachineCode(" + appId + "): " + LogHelper.GetMachineCode(appId));

// With the hidden strings decoded to empty, these calls end in their failure results (null, an
// empty list, false), which is why each result is checked for null before use.
var models = PostRequest.GetModelList();
Console.WriteLine("GetModelList: " + (models == null ? "null" : string.Join(", ", models)));
var info = PostRequest.GetModelInfo();
Console.WriteLine("GetModelInfo: " + (info == null ? "null" : info.Count + " models"));
var firmware = PostRequest.GetModelFirmware("M1");
Console.WriteLine("GetModelFirmware(M1): " + (firmware == null ? "null" : firmware.cn_annex_url));
var firmwares = PostRequest.GetModelFirmwareList();
Console.WriteLine("GetModelFirmwareList: " + (firmwares == null ? "null" : firmwares.Count + " models"));
// This call returns an empty list rather than null, so its Count is read directly.
var platforms = PostRequest.GetWebsiteConfig("cn");
Console.WriteLine("GetWebsiteConfig(cn): " + platforms.Count + " platforms");
PostRequest.Renew(out string version, out string url);
Console.WriteLine("Renew: version '" + version + "', url '" + url + "'");
// RenewI writes into the same version and url variables that Renew filled.
bool renewed = PostRequest.RenewI(out version, out url, out string message, out bool isForce);
Console.WriteLine("RenewI: " + renewed + ", version '" + version + "', url '" + url + "', message '" + message + "', force " + isForce);
