/*
 * Starts the launcher and the auto-start form, retrying every ten seconds while startup fails.
 * Main loops until InitializeApp returns true, which happens when another copy already runs or
 * when the form's message loop ends normally. Any exception is swallowed and false returned, and
 * in both cases finally stops the launcher first.
 */
using System;
using System.Diagnostics;
using System.Windows.Forms;
using System.Threading;
using Dortatro.Diagnostics.ShopStreamConnectAutoStart;

namespace App.Startup
{
    static class AppEntry
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            while (true)
            {
                if (InitializeApp(args))
                {
                    return;
                }
                Thread.Sleep(10000);
            }
        }

        static bool InitializeApp(string[] args)
        {
            //prevent start if is running
            Process[] processes = Process.GetProcessesByName(Process.GetCurrentProcess().ProcessName);
            // The list includes this process, so a count above one means another copy exists.
            if (processes.Length > 1)
                return true;

            //-shutdownatsessionlogoff = shutdown or restart the workstation when the user logs off
            bool startWithSettings = args.Length > 0 ? args[0].ToUpper() == "-SHUTDOWNATSESSIONLOGOFF" : false;
            Launcher launcher = new Launcher(startWithSettings);
            try
            {
                Form form = new AutoStartForm();
                launcher.Start();

                Application.Run(form);
                return true;
            }
            catch
            {
            }
            finally
            {
                launcher.Stop();
            }
            return false;
        }
    }

}
