/*
 * Appends timestamped lines to one log file under the common application data folder and can
 * delete that file. Both the folder and file paths are fixed once by the static constructor.
 */
namespace Dortatro.Diagnostics.ShopStreamConnectAutoStart
{
    using MJ3RfOIspXfqtcIaQs;
    using System;
    using System.IO;

    public class Logger
    {
        private static readonly string LogDirectory;

        private static readonly string LogFile;

        /// <summary>
        /// Writes nothing when the log folder is missing, because this class never creates it.
        /// </summary>
        public static void WriteLine(string message)
        {
            if (!Directory.Exists(Logger.LogDirectory))
            {
                return;
            }
            // DateTime.Now is read once, so every part comes from the same moment.
            DateTime now = DateTime.Now;
            string timestamp = string.Format(ResourceStrings.cofiUf3FyP(1206), now.Month, now.Day, now.Year, now.Hour, now.Minute, now.Second);
            FileInfo fileInfo = new FileInfo(Logger.LogFile);
            string line = string.Format(ResourceStrings.cofiUf3FyP(1292), timestamp, message, Environment.NewLine);
            // A missing file is created with this first line; otherwise the line is appended.
            if (!fileInfo.Exists)
            {
                using (StreamWriter streamWriter = fileInfo.CreateText())
                {
                    streamWriter.Write(line);
                    return;
                }
            }
            using (StreamWriter streamWriter2 = fileInfo.AppendText())
            {
                streamWriter2.Write(line);
            }
        }

        /// <summary>
        /// Does nothing when the folder or file is missing.
        /// </summary>
        public static void Reset()
        {
            if (!Directory.Exists(Logger.LogDirectory))
            {
                return;
            }
            FileInfo fileInfo = new FileInfo(Logger.LogFile);
            if (fileInfo.Exists)
            {
                // Normal attributes are set first so that a read-only flag does not make Delete
                // fail.
                fileInfo.Attributes = FileAttributes.Normal;
                fileInfo.Delete();
            }
        }

        public Logger()
        {
        }

        static Logger()
        {
            Logger.LogDirectory = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), ResourceStrings.cofiUf3FyP(1316));
            Logger.LogFile = Path.Combine(Logger.LogDirectory, ResourceStrings.cofiUf3FyP(1398));
        }
    }
}
