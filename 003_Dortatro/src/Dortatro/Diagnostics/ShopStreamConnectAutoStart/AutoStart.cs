/*
 * Watches for a platform USB device to arrive and then launches the ShopStreamConnect executable
 * with elevation, unless a process of that name is already running. Start resolves the executable
 * path, creates the PlatformUSBDrive and subscribes to its arrival event. Stop unsubscribes and
 * disposes the drive. Every message goes through Write, which the constructor points at either
 * Logger or a no-op.
 */
using System;
using System.Diagnostics;
using System.IO;

namespace Dortatro.Diagnostics.ShopStreamConnectAutoStart
{
    internal class AutoStart
    {
        public delegate void writeDelegate( string message );

        /// <summary>
        /// Every method here logs through this delegate, and the drive receives the same one, so
        /// debug mode governs all output.
        /// </summary>
        private writeDelegate Write { get; set; }

        private string LogFileName { get; set; }

        internal void WriteToFile( string msg )
        {
            Logger.WriteLine( msg);
        }

        internal void WriteToNull( string msg ) { }

        private ShopStreamConnect shop = new ShopStreamConnect();
        private PlatformUSBDrive usbDrive;

        public AutoStart( bool debugMode )
        {
            if( debugMode )
            {
                Logger.Reset();
                this.Write = new writeDelegate( WriteToFile );
            }
            else
            {
                this.Write = new writeDelegate( WriteToNull );
            }
        }

        public AutoStart( writeDelegate write )
        {
            this.Write = write;
        }

        internal void Start()
        {
            // A running instance's real path wins; otherwise the bare default name is used, which
            // File.Exists resolves against the current directory.
            shop.FileName = shop.IsRunning ? shop.RunningFileName : shop.FileDefaultName;
            LogFileName = Process.GetCurrentProcess().MainModule.FileName + ".log";

            Write( "Starting 1" );

            if( !shop.FileExists )
            {
                // A missing executable is only logged, and Start still goes on to subscribe for
                // device arrivals.
                Write( string.Format( "Starting Error: Unable to find ShopStream Connect application. ({0}) ({1})", shop.FileName, Directory.GetCurrentDirectory() ) );
            }
            Write( "Starting 2" );

            try
            {
                usbDrive = new PlatformUSBDrive( Write );
            }
            catch( Exception ex )
            {
                Write( "PlatformUSBDrive Exception" );
                WriteException( "PlatformUSBDrive", ex );
                // Rethrowing lets Program.Start catch the failure and retry after its delay;
                // usbDrive stays null, so Stop skips disposal.
                throw ex;
            }

            Write( "Starting 3" );

            usbDrive.PlatformDeviceArrived += OnPlatformDeviceArrived;
            Write( "Start" );
        }

        internal void Stop()
        {
            Write( "Stopping" );

            if( usbDrive != null )
            {
                // Unsubscribing before Dispose keeps this instance from reacting to any later
                // event from the drive.
                usbDrive.PlatformDeviceArrived -= OnPlatformDeviceArrived;
                usbDrive.Dispose();
                usbDrive = null;
            }

            Write( "Stopped" );
        }

        internal void OnPlatformDeviceArrived() {
            try
            {
                PlatformDeviceArrived();
            }
            catch( Exception ex )
            {
                Write( "Connection detected" );
                Write( "Error: Unable to launch Shop Stream Connect application" );
                WriteException( "Connect", ex );
                throw ex;
            }
        }

        /// <summary>
        /// If the program is running and the stored path exists, nothing happens. If it is running
        /// but that path is missing, the running process's path is adopted and no launch follows.
        /// If it is not running, it is launched only when the file exists.
        /// </summary>
        internal void PlatformDeviceArrived()
        {
            Write( "Device detected" );

            if( shop.IsRunning )
            {
                Write( "Shop Stream Connect is running." );
                if( shop.FileExists )
                {
                    // Shop Stream Connect is already running
                    return;
                }

                // Shop Stream Connect Path Maybe Changed
                shop.FileName = shop.RunningFileName;

                if( shop.FileExists )
                {
                    Write( string.Format( "Found ShopStream Connect application. ({0}) ({1})", shop.FileName, Directory.GetCurrentDirectory() ) );
                }
                return;
            }

            Write( "Shop Stream Connect is not running." );
            if( !shop.FileExists )
            {
                // Shop Stream Connect is not found
                return;
            }

            Process process = new Process();
            process.StartInfo.FileName = shop.FileName;
            process.StartInfo.Arguments = "AutoStart";
            // The "runas" verb requests elevation from Windows and only takes effect with
            // UseShellExecute set to true.
            process.StartInfo.Verb = "runas";
            process.StartInfo.UseShellExecute = true;
            Write( "Auto Start Shop Stream Connect." );
            process.Start();
            // This releases only the Process object; the launched program keeps running.
            process.Dispose();
        }

        internal void WriteException( string caption, Exception exception )
        {
            // Walks the InnerException chain from the outermost exception inward and logs one line
            // per level.
            for( var ex = exception; ex != null; ex = ex.InnerException )
            {
                Write( string.Format( "{0}: Exception: {1}", caption, ex.Message ) );
            }
        }
    }
}
