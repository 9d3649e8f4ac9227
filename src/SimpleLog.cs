using System;
using System.IO;

namespace Administration.helper
{
    /// <summary>
    /// Plain text log beside the program: one line a message, with the time.
    /// </summary>
    public class SimpleLog
    {
        public static void Log(string message)
        {
            File.AppendAllText(Path.Combine(AppContext.BaseDirectory, "SimpleLog.txt"),
                DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " " + message + Environment.NewLine);
        }
    }
}
