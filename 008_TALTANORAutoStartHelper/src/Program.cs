using System;
using System.Diagnostics;
using System.IO;

namespace TALTANORAutoStartHelper
{
    class Program
    {
        public static string SSCAUTOSTART = "ShopStreamConnectAutoStart";

        static void Main(string[] args)
        {
            if (isTALTANORAutoStartRunning())
            {
                stopTALTANORAutoStart();
            }
        }

        public static bool isTALTANORAutoStartRunning()
        {
            // Any exception while listing processes is reported as not running.
            try
            {
                foreach (Process process in Process.GetProcesses())
                {
                    if (process.ProcessName.Contains(SSCAUTOSTART))
                    {
                        return true;
                    }
                }
            }
            catch (Exception)
            {

            }
            return false;
        }

        public static bool startTALTANORAutoStart()
        {
            try
            {
                if (!isTALTANORAutoStartRunning())
                {
                    Process process = new Process();
                    // This resolves against the working directory, which may differ from the
                    // folder holding this executable.
                    process.StartInfo.FileName = Path.Combine(Environment.CurrentDirectory, SSCAUTOSTART);
                    process.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
                    process.Start();
                    return true;
                }
            }
            catch (Exception)
            {

            }
            return false;
        }

        public static bool stopTALTANORAutoStart()
        {
            try
            {
                if (isTALTANORAutoStartRunning())
                {
                    // GetProcessesByName matches the exact process name, while the check above
                    // matches any name containing it, so this can return true without killing
                    // anything.
                    foreach (Process process in Process.GetProcessesByName(SSCAUTOSTART))
                    {
                        if (process.ProcessName.Contains(SSCAUTOSTART))
                        {
                            // If Kill throws, for example because the process already exited, the
                            // remaining matches are skipped and the method returns false.
                            process.Kill();
                        }
                    }
                    return true;
                }
            }
            catch (Exception)
            {

            }
            return false;
        }
    }
}
