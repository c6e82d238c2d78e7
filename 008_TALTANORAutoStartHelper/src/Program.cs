/*
 * Stops every running process whose name contains a fixed string; Main only checks and then stops.
 * The start method launches an executable of that name from this program's folder, hidden, when no
 * match is running. Start and stop each call the running check first, then act. Every method
 * catches all exceptions and returns false instead.
 */
using System;
using System.Diagnostics;
using System.IO;

namespace TALTANORAutoStartHelper
{
    class Program
    {
        /// <summary>
        /// Matched as a case-sensitive substring, so any process whose name merely includes it
        /// counts.
        /// </summary>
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
            try
            {
                // An exception anywhere in this scan lands in the catch below and yields false,
                // even if a later process would have matched.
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
                    // This resolves against the folder holding this executable, whatever the
                    // working directory.
                    process.StartInfo.FileName = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, SSCAUTOSTART);
                    process.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
                    process.Start();
                    // True only means the process was launched; nothing waits for it.
                    return true;
                }
            }
            catch (Exception)
            {

            }
            // False covers both an instance already running and a failed launch.
            return false;
        }

        public static bool stopTALTANORAutoStart()
        {
            try
            {
                if (isTALTANORAutoStartRunning())
                {
                    // Every process whose name contains the name is stopped, as the check above
                    // finds it.
                    foreach (Process process in Process.GetProcesses())
                    {
                        if (process.ProcessName.Contains(SSCAUTOSTART))
                        {
                            // If Kill throws, for example because the process already exited, the
                            // remaining matches are still stopped.
                            try
                            {
                                process.Kill();
                            }
                            catch (Exception)
                            {

                            }
                        }
                    }
                    // True even when some Kill calls failed.
                    return true;
                }
            }
            catch (Exception)
            {

            }
            // Reached when nothing matched or the outer scan threw.
            return false;
        }
    }
}
