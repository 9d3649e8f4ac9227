// Small working replacement for the maker's log library HMarkLogHelper: the shared log
// record that LogHelper fills, and saving it as one line to the day's local log file.
using System;
using System.Collections.Generic;
using System.IO;

namespace HMarkLogHelper
{
    public class MessageItem
    {
        public string step;
        public EditModelData edit_model_data = new EditModelData();

        public class EditModelData
        {
            public string @event;
            public string desc;
        }
    }

    public class Struct
    {
        public static LogRecord MyStruct = new LogRecord();

        /// <summary>
        /// Appends msg as one line to log/yyyy-MM-dd.log beside the program.
        /// Returns 0 when written, -1 when not.
        /// </summary>
        public static int SaveLog(string msg)
        {
            try
            {
                string folder = Path.Combine(AppContext.BaseDirectory, "log");
                Directory.CreateDirectory(folder);
                File.AppendAllText(Path.Combine(folder, DateTime.Now.ToString("yyyy-MM-dd") + ".log"), msg + Environment.NewLine);
                return 0;
            }
            catch (Exception)
            {
                return -1;
            }
        }

        public class LogRecord
        {
            public AppInfo app_info = new AppInfo();
            public string create_time;
            public int code;
            public List<MessageItem> message = new List<MessageItem>();
            public UserInfo user_info = new UserInfo();
            public DeviceInfo device_info = new DeviceInfo();
        }

        public class AppInfo
        {
            public string app_name;
            public string app_version;
        }

        public class UserInfo
        {
            public string user_name;
        }

        public class DeviceInfo
        {
            public string sn;
        }
    }
}
