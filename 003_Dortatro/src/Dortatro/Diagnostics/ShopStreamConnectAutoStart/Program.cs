/*
 * Keeps retrying AutoStart every ten seconds until one attempt completes. An attempt completes
 * when another instance is found or when the form's message loop ends without throwing. If any
 * step throws, the attempt returns false and the loop sleeps before trying again.
 */
using System;
using System.Diagnostics;
using System.Threading;
using System.Windows.Forms;

namespace Dortatro.Diagnostics.ShopStreamConnectAutoStart
{
    static class Program
    {
        [STAThread]
        static void Main( string[] args )
        {
            while( true )
            {
                if( Start( args ) )
                {
                    break;
                }
                Thread.Sleep( 10 * 1000 );
            }
        }


        static bool Start( string[] args )
        {
            // The count includes this process, so more than one means another instance exists.
            if( Process.GetProcessesByName( Process.GetCurrentProcess().ProcessName ).Length > 1 )
            {
                // Already running.
                return true;
            }

            // A first argument of "debug", in any letter case, turns on file logging.
            var debugMode = args.Length > 0 ? args[0].ToUpper() == "DEBUG" : false;

            var autoStart = new AutoStart( debugMode );
            try
            {
                var form = new AutoStartForm();

                autoStart.Start();

                Application.Run( form );

                return true;
            }
            catch
            {
                // Failed to start
            }
            finally
            {
                // This runs after a normal close and after a failure alike, so every retry begins
                // with the drive released.
                autoStart.Stop();
            }
            return false;
        }
    }
}
