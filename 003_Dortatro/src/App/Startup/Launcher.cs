/*
 * Starts a launcher that watches for device arrivals and starts a target program when one arrives.
 * The program can be run with elevation. Start resolves the target path through
 * RunningProcessProbe, creates a DeviceArrivalMonitor and subscribes OnPlatformDeviceArrived to
 * it. Stop undoes that subscription. Each arrival runs RelaunchElevated, which starts the target
 * only when the probe reports it not running and its file exists. All progress goes through one
 * LogCallback, chosen at construction: the shared Logger file, a no-op, or a caller's delegate.
 */
namespace App.Startup
{
    using App.ProcessCheck;
    using App.DeviceWatch;
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.IO;
    using System.Runtime.InteropServices;
    using Dortatro.Diagnostics.ShopStreamConnectAutoStart;
    using MJ3RfOIspXfqtcIaQs;

    internal class Launcher
    {
        public delegate void LogCallback(string message);
        private RunningProcessProbe processProbe;
        private DeviceArrivalMonitor deviceMonitor;
        /// <summary>
        /// Invoked for every progress message, so it must be non-null. Each constructor sets it,
        /// and a null callback passed to the delegate constructor throws on first use.
        /// </summary>
        private LogCallback log;
        private string executablePath;

        private LogCallback Log
        {
            get { return this.log; }
            set { this.log = value; }
        }

        private string ExecutablePath
        {
            get { return this.executablePath; }
            set { this.executablePath = value; }
        }

        internal void WriteToLog(string message) => Logger.WriteLine(message);

        internal void IgnoreMessage(string message)
        {
        }

        /// <summary>
        /// When logging is on, the old log file is deleted first, so each run starts a fresh log.
        /// </summary>
        public Launcher(bool enableLogging)
        {
            this.processProbe = new RunningProcessProbe();
            if (enableLogging)
            {
                Logger.Reset();
                this.Log = new LogCallback(this.WriteToLog);
            }
            else
            {
                this.Log = new LogCallback(this.IgnoreMessage);
            }
        }

        public Launcher(LogCallback callback)
        {
            this.processProbe = new RunningProcessProbe();
            this.Log = callback;
        }

        /// <summary>
        /// Must run before any arrival can be handled, because the monitor and its event
        /// subscription only exist from here on.
        /// </summary>
        internal void Start()
        {
            // Seeds the probe's path: a running process supplies its file name, otherwise the
            // probe's process name is used as the path.
            this.processProbe.SetFilePath(this.processProbe.IsProcessRunning() ? this.processProbe.GetProcessFileName() : this.processProbe.GetProcessName());
            this.ExecutablePath = Process.GetCurrentProcess().MainModule.FileName + ResourceStrings.cofiUf3FyP(0);
            this.Log(ResourceStrings.cofiUf3FyP(12));
            // A missing file is only logged here and does not stop startup; RelaunchElevated
            // checks the file again on each arrival.
            if (!this.processProbe.FileExists())
            {
                this.Log(string.Format(ResourceStrings.cofiUf3FyP(36), this.processProbe.GetFilePath(), Directory.GetCurrentDirectory()));
            }
            this.Log(ResourceStrings.cofiUf3FyP(188));
            try
            {
                // A failure to create the monitor is logged with its inner-exception chain and
                // then rethrown, so Start never returns with a null monitor.
                this.deviceMonitor = new DeviceArrivalMonitor(this.Log);
            }
            catch (Exception exception)
            {
                this.Log(ResourceStrings.cofiUf3FyP(212));
                this.LogException(ResourceStrings.cofiUf3FyP(268), exception);
                throw exception;
            }
            this.Log(ResourceStrings.cofiUf3FyP(304));
            // The handler is attached only after construction succeeded, so no arrival reaches
            // this instance before the monitor exists.
            this.deviceMonitor.PlatformDeviceArrived += new PlatformDeviceDelegate(this.OnPlatformDeviceArrived);
            this.Log(ResourceStrings.cofiUf3FyP(328));
        }

        /// <summary>
        /// Can be called before Start or twice, since the null check skips the teardown when there
        /// is no monitor.
        /// </summary>
        internal void Stop()
        {
            this.Log(ResourceStrings.cofiUf3FyP(342));
            if (this.deviceMonitor != null)
            {
                // A new delegate for the same method and target compares equal, so this removes
                // the handler that Start added.
                this.deviceMonitor.PlatformDeviceArrived -= new PlatformDeviceDelegate(this.OnPlatformDeviceArrived);
                this.deviceMonitor.Dispose();
                this.deviceMonitor = null;
            }
            this.Log(ResourceStrings.cofiUf3FyP(362));
        }

        /// <summary>
        /// Errors from the launch are logged and rethrown to whatever raised the arrival event.
        /// </summary>
        internal void OnPlatformDeviceArrived()
        {
            try
            {
                this.RelaunchElevated();
            }
            catch (Exception exception)
            {
                this.Log(ResourceStrings.cofiUf3FyP(380));
                this.Log(ResourceStrings.cofiUf3FyP(422));
                this.LogException(ResourceStrings.cofiUf3FyP(536), exception);
                throw exception;
            }
        }

        /// <summary>
        /// Starts nothing when the probe reports the process running. In that case a missing file
        /// only makes it switch the probe's path to the running process's file name.
        /// </summary>
        internal void RelaunchElevated()
        {
            this.Log(ResourceStrings.cofiUf3FyP(554));
            if (this.processProbe.IsProcessRunning())
            {
                this.Log(ResourceStrings.cofiUf3FyP(588));
                if (this.processProbe.FileExists())
                {
                    return;
                }
                this.processProbe.SetFilePath(this.processProbe.GetProcessFileName());
                if (this.processProbe.FileExists())
                {
                    this.Log(string.Format(ResourceStrings.cofiUf3FyP(654), this.processProbe.GetFilePath(), Directory.GetCurrentDirectory()));
                }
                return;
            }
            else
            {
                this.Log(ResourceStrings.cofiUf3FyP(756));
                if (!this.processProbe.FileExists())
                {
                    return;
                }
                // Runs only when the process is not running and the file exists; a missing file
                // returns before this point.
                Process process = new Process();
                process.StartInfo.FileName = this.processProbe.GetFilePath();
                // Shell execute is required for the Verb set below to take effect.
                process.StartInfo.UseShellExecute = true;
                process.StartInfo.Arguments = ResourceStrings.cofiUf3FyP(830);
                // Elevation types are only queried on OS major version 6 and above; older systems
                // launch with no verb.
                if (Environment.OSVersion.Version.Major >= 6)
                {
                    TOKEN_ELEVATION_TYPE elevationType = UAController.GetElevationType();
                    this.Log(ResourceStrings.cofiUf3FyP(852) + elevationType.ToString());
                    // A limited token is the filtered token of a user with split elevation, so
                    // only that case gets the verb; full or default tokens launch as they are.
                    if (elevationType == TOKEN_ELEVATION_TYPE.TokenElevationTypeLimited)
                    {
                        process.StartInfo.Verb = ResourceStrings.cofiUf3FyP(880);
                    }
                }
                this.Log(string.Format(ResourceStrings.cofiUf3FyP(894), this.processProbe.GetFilePath()));
                process.Start();
                // Disposing releases only this Process object's handle, not the started program.
                process.Dispose();
                this.Log(ResourceStrings.cofiUf3FyP(938));
                return;
            }
        }

        /// <summary>
        /// Writes one line per exception level. For example, an exception with one inner exception
        /// yields two lines, outer first, both with the same context.
        /// </summary>
        internal void LogException(string context, Exception exception)
        {
            for (Exception ex = exception; ex != null; ex = ex.InnerException)
            {
                this.Log(string.Format(ResourceStrings.cofiUf3FyP(952), context, ex.Message));
            }
        }
    }
}
