/*
 * Builds one log record per call and saves it. The public static event fields are copied into the
 * shared Struct.MyStruct object, which is then serialized with Json.NET and passed to
 * Struct.SaveLog. eventLogUpdata and eventErrorLogUpdata set the event fields and call updataLog
 * with code 200 or 500. updataLog also asks a server for the current time over HTTP GET, and
 * builds a device code by interleaving WMI hardware serials with the first active network
 * adapter's MAC string. All state is static, so fields set by one caller stay in place for every
 * later updataLog call.
 */
using System;
using System.Linq;
using System.Text;
using System.Net.NetworkInformation;
using HMarkLogHelper;
using System.Management;
using Newtonsoft.Json;
using System.IO;
using System.Net;

namespace Administration.helper
{
    public class LogHelper
    {
        /// <summary>
        /// These backing fields keep their last value between calls, and updataLog reads whatever
        /// was set most recently.
        /// </summary>
        static string appName = ""; //applicationName
        public static string AppName
        {
            get { return appName; }
            set { appName = value; }
        }
        static string appVersion = ""; //applicationVersion
        public static string AppVersion
        {
            get { return appVersion; }
            set { appVersion = value; }
        }
        /// <summary>
        /// AppEvent is written to both the step and the desc of the message item, while
        /// AppEventValue goes to the event.
        /// </summary>
        static string appEvent = "";
        public static string AppEvent
        {
            get { return appEvent; }
            set { appEvent = value; }
        }
        static string appEventValue = ""; //event controlle
        public static string AppEventValue
        {
            get { return appEventValue; }
            set { appEventValue = value; }
        }

       
        /// <summary>
        /// 120.更新本地日志文件
        /// </summary>
        public static void updataLog(int code = 200)
        {

            // The shared record is filled in place rather than copied, so fields not set here keep
            // values from earlier calls.
            Struct.MyStruct.app_info.app_name = AppName;
            Struct.MyStruct.app_info.app_version = AppVersion;
            string strTime = getServerTime();
            // When the time request fails or does not return code 200, strTime is empty and
            // create_time keeps its previous value.
            if (!string.IsNullOrEmpty(strTime))
                Struct.MyStruct.create_time = strTime;
            MessageItem msgItem = new MessageItem();
            msgItem.step = appEvent;
            msgItem.edit_model_data.@event = AppEventValue;
            msgItem.edit_model_data.desc = AppEvent;
            Struct.MyStruct.code = code;
            // Clearing first makes each saved record hold exactly one message item.
            Struct.MyStruct.message.Clear();
            Struct.MyStruct.message.Add(msgItem);
            Struct.MyStruct.user_info.user_name = HMark.SignIn.SignInPublic.userId;
            // The MAC string is passed in as the strAppId part of the machine code. WMI errors
            // from the hardware queries are not caught in this path.
            Struct.MyStruct.device_info.sn = GetMachineCode(getMACString());

            // Serialization runs only after every field is assigned, so the saved JSON reflects
            // this call's values.
            string _msg = JsonConvert.SerializeObject(Struct.MyStruct);
            Struct.SaveLog(_msg);
        }

        private static string getMACString()
        {
            string MAC = "";
            try
            {
                // The result comes from the first interface whose status is Up and whose address
                // bytes give a non-empty string. An adapter with no address bytes gives "" and the
                // loop moves on.
                foreach (NetworkInterface ni in NetworkInterface.GetAllNetworkInterfaces())
                {
                    if (ni.OperationalStatus == OperationalStatus.Up)
                    {
                        byte[] macAddressPhysically = ni.GetPhysicalAddress().GetAddressBytes();
                        // For example, bytes 00 1A 2B become "00-1A-2B" and then "00.1A.2B".
                        MAC = BitConverter.ToString(macAddressPhysically).Replace("-", "."); // 格式化为字符串形式  
                        if (!string.IsNullOrEmpty(MAC))
                        {
                            break;
                        }
                    }
                }
                return MAC;
            }
            catch (Exception ex)
            {
                // If no adapter qualifies or enumeration throws, the result is an empty string.
                return MAC;
            }
        }

        /// <summary>
        /// 122.web请求服务器时间
        /// </summary>
        private static string getServerTime()
        {
            string _result = "";
            try
            {
                // Network or HTTP errors from Get, and parse errors below, are caught so that the
                // caller gets "".
                string _timeReply = Get(PostRequest.getCurrenTime);
                PostRequest.GetCurrentTime _currentTime = JsonConvert.DeserializeObject<PostRequest.GetCurrentTime>(_timeReply);
                // Only a reply code of 200 yields a time; any other code leaves the result empty.
                if (_currentTime.code == 200)
                {
                    //system.DateTime时间由1970-01-01开始  
                    DateTime dt = DateTime.UnixEpoch;
                    // The server time is read as milliseconds since 1970; appending four zeros
                    // turns it into 100-nanosecond ticks for TimeSpan, e.g. 1000 ms becomes
                    // 10000000 ticks, one second. The sum is turned into local time at that
                    // instant, so summer time then applies.
                    long lTime = long.Parse(_currentTime.data.time + "0000");
                    TimeSpan toNow = new TimeSpan(lTime);
                    _result = dt.Add(toNow).ToLocalTime().ToString("yyyy-MM-dd HH:mm:ss");
                }
                return _result;
            }
            catch (Exception ex)
            {
                return _result;
            }
        }

        /// <summary>
        /// Performs a blocking GET and reads the whole body as UTF-8 text.
        /// </summary>
        public static string Get(string url)
        {
            HttpWebRequest httpWebRequest = (HttpWebRequest)WebRequest.Create(url);
            using HttpWebResponse httpWebResponse = (HttpWebResponse)httpWebRequest.GetResponse();
            using StreamReader streamReader = new StreamReader(httpWebResponse.GetResponseStream(), Encoding.UTF8);
            string responseContent = streamReader.ReadToEnd();
            // The reader and response are closed also when ReadToEnd throws; an exception from
            // GetResponse or ReadToEnd propagates to the caller.
            streamReader.Close();
            httpWebResponse.Close();
            return responseContent;
        }

        /// <summary>
        /// 20.errorlog 上报
        /// </summary>
        public static void eventErrorLogUpdata(string strEvent, string strEventValue)
        {
            // Code 500 marks the record as an error entry; otherwise this does the same as
            // eventLogUpdata.
            AppEventValue = strEventValue;
            AppEvent = strEvent;
            updataLog(500);
        }

        /// <summary>
        /// 21.日志日志编写简化
        /// </summary>
        public static void eventLogUpdata(string strEvent, string strEventValue)
        {
            // The default code 200 is used.
            AppEventValue = strEventValue;
            AppEvent = strEvent;
            updataLog();
        }


        /// <summary>
        /// 124.获取硬件信息
        /// </summary>
        public static string GetHardwareInfo(string strHardwarePath, string strHardwareProperties)
        {
            // Values from every instance are joined with no separator, so two disks with serials
            // "A1" and "B2" give "A1B2". Instances whose value is null add nothing, and with no
            // instances the result is "".
            string strHardware = "";
            using ManagementClass cimobject = new ManagementClass(strHardwarePath);
            using ManagementObjectCollection moc = cimobject.GetInstances();
            foreach (ManagementObject mo in moc)
            using (mo)
            {
                if (mo.Properties[strHardwareProperties] != null && mo.Properties[strHardwareProperties].Value != null)
                {
                    strHardware += mo.Properties[strHardwareProperties].Value.ToString();
                }
            }
            return strHardware;
        }

        /// <summary>
        /// 125.获取主板ID
        /// </summary>
        public static string GetBoardId()
        {
            return GetHardwareInfo("Win32_Baseboard", "SerialNumber");
        }

        /// <summary>
        /// 126.获取CPUID
        /// </summary>
        public static string GetCpuId()
        {
            return GetHardwareInfo("Win32_Processor", "ProcessorId");
        }

        /// <summary>
        /// 127.获取硬盘Sn
        /// </summary>
        public static string GetHarddiskId()
        {
            return GetHardwareInfo("Win32_DiskDrive", "SerialNumber");
        }

        /// <summary>
        /// 128.获取机器码
        /// </summary>
        /// <param name="strAppId">应用标识id</param>
        /// <returns>设备机器码</returns>
        public static string GetMachineCode(string strAppId)
        {
            // Upper-casing happens before filtering so that lowercase letters survive the 0-9/A-Z
            // check.
            string strBoardId = GetBoardId().ToUpper();
            string strCpuId = GetCpuId().ToUpper();
            string strHarddiskId = GetHarddiskId().ToUpper();
            strAppId = strAppId.ToUpper();
            char[] cBoard = strBoardId.ToCharArray();
            char[] cCpu = strCpuId.ToCharArray();
            char[] cHarddisk = strHarddiskId.ToCharArray();
            char[] cAppId = strAppId.ToCharArray();

            StringBuilder hwidBuilder = new StringBuilder();
            // The loop must cover the longest of the four strings. Shorter ones are skipped once
            // the index passes their end.
            int nMaxCount = Math.Max(Math.Max(Math.Max(cBoard.Length, cCpu.Length), cHarddisk.Length), cAppId.Length);

            // The loop walks positions from last to first. At each position it appends the app id,
            // board, CPU and disk characters in that order, keeping only 0-9 and A-Z. For example,
            // app "AB", board "12", CPU "X" and disk "" give "B2" at i=1 and then "A1X" at i=0, so
            // the result is "B2A1X". Dots from a MAC string are dropped this way.
            for (int i = nMaxCount - 1; i >= 0; i--)
            {
                if (i < cAppId.Length)
                {
                    if (IsUppercaseNumeric(cAppId[i]))
                        hwidBuilder.Append(cAppId[i]);
                }
                if (i < cBoard.Length)
                {
                    if (IsUppercaseNumeric(cBoard[i]))
                        hwidBuilder.Append(cBoard[i]);
                }
                if (i < cCpu.Length)
                {
                    if (IsUppercaseNumeric(cCpu[i]))
                        hwidBuilder.Append(cCpu[i]);
                }
                if (i < cHarddisk.Length)
                {
                    if (IsUppercaseNumeric(cHarddisk[i]))
                        hwidBuilder.Append(cHarddisk[i]);
                }
            }
            return hwidBuilder.ToString();
        }

        /// <summary>
        /// 129.查找字符串中是否存在大写字母和数字
        /// </summary>
        public static bool IsUppercaseNumeric(char character)
        {
            // Only ASCII digits and capitals pass; lowercase letters, punctuation and non-ASCII
            // characters return false.
            if (character >= '0' && character <= '9')
                return true;

            if (character >= 'A' && character <= 'Z')
                return true;

            return false;
        }

    }
}
