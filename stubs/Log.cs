// Stand-in for the maker's Commons.Log: writes each message to the file named by the appSettings
// key "LogFile", or to standard error when there is none.
using System;
using System.Configuration;
using System.IO;

namespace Commons.Log
{
    public class LogMsg
    {
        public LogMsg(string message)
        {
            Message = message;
        }

        public string Message { get; private set; }
    }

    public static class Log
    {
        public static void WriteError(LogMsg msg)
        {
            string line = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " ERROR " + msg.Message;
            string file = ConfigurationManager.AppSettings["LogFile"];
            if (string.IsNullOrEmpty(file))
                Console.Error.WriteLine(line);
            else
                File.AppendAllText(file, line + Environment.NewLine);
        }
    }
}
