using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.IO;
using System.Timers;
using System.Management;
using Dortatro.Diagnostics.ShopStreamConnectAutoStart;
using App.Startup;

namespace App.DeviceWatch
{
    /// <summary>
    /// Watches WMI disk drive events and reports when a shop stream connect device arrives
    /// </summary>
    internal class DeviceArrivalMonitor : IPlatformDeviceArrived, IDisposable
    {
        #region Private data

        /// <summary>
        /// Count of WMI arrival events gathered since the timer last fired; reset to zero when the
        /// timer elapses.
        /// </summary>
        int driveEventCounter = 0;

        /// <summary>
        /// Debounce window: arrival events within two seconds of the first one collapse into a
        /// single drive check.
        /// </summary>
        System.Timers.Timer timer = new System.Timers.Timer(2000); //2 seconds

        /// <summary>
        /// Pause between passes of DeviceExists when it is asked to retry.
        /// </summary>
        TimeSpan driveCheckDelayRetryTime = new TimeSpan(0, 0, 2);

        /// <summary>
        /// Drive names of the devices that were already reported
        /// </summary>
        List<string> activeDrives = new List<string>();

        /// <summary>
        /// List of shop stream connect display names from the device settings file
        /// </summary>
        List<string> currentDevices = new List<string>();
        /// <summary>
        /// Watchers started in the constructor; Dispose stops and disposes each one.
        /// </summary>
        List<ManagementEventWatcher> devices = new List<ManagementEventWatcher>();

        Launcher.LogCallback logCallback;
        #endregion

        #region Protected classes

        /// <summary>
        /// WMI event class, scope, handler and timeout of a device watcher
        /// </summary>
        protected internal class ArrivalWatchSpec
        {
            string query;
            string scope;
            EventArrivedEventHandler arrivedEvent;
            int timeout;

            /// <summary>
            /// Get query string
            /// </summary>
            protected internal string GetQuery()
            {
                return query;
            }

            /// <summary>
            /// Set query string
            /// </summary>
            protected internal void SetQuery(string value)
            {
                query = value;
            }

            /// <summary>
            /// Get scope string
            /// </summary>
            protected internal string GetScope()
            {
                return scope;
            }

            /// <summary>
            /// Set scope string
            /// </summary>
            protected internal void SetScope(string value)
            {
                scope = value;
            }

            /// <summary>
            /// Get device arrived / removed event
            /// </summary>
            protected internal EventArrivedEventHandler GetHandler()
            {
                return arrivedEvent;
            }

            /// <summary>
            /// Set device arrived / removed event
            /// </summary>
            protected internal void SetHandler(EventArrivedEventHandler value)
            {
                arrivedEvent = value;
            }

            /// <summary>
            /// Get timeout
            /// </summary>
            protected internal int GetTimeout()
            {
                return timeout;
            }

            /// <summary>
            /// Set timeout
            /// </summary>
            protected internal void SetTimeout(int value)
            {
                timeout = value;
            }
        }
        #endregion

        #region Public Event

        /// <summary>
        /// Event fires when a shop stream connect device is found after a device change
        /// </summary>
        public event PlatformDeviceDelegate PlatformDeviceArrived;
        #endregion

        #region private and protected methods

        /// <summary>
        /// Log callback for device messages
        /// </summary>
        Launcher.LogCallback AttachedDevicesEventLog
        {
            get { return logCallback; }
            set { logCallback = value; }
        }

        /// <summary>
        /// Dispose of query managers
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Dispose of query managers
        /// </summary>
        /// <param name="disposing"></param>
        private void Dispose(bool disposing)
        {
            // Repeated calls do nothing after the first, so watchers are never stopped twice.
            if (!disposed)
            {
                if (disposing)
                {
                    foreach (ManagementEventWatcher device in devices)
                    {
                        device.Stop();
                        device.Dispose();
                    }
                    timer.Stop();
                    timer.Dispose();
                }
            }

            disposed = true;
        }

        /// <summary>
        /// Removeable drive types that support connect
        /// </summary>
        readonly DriveType[] removeableDrives =
        {
            DriveType.Fixed,
            DriveType.Removable
        };

        /// <summary>
        /// Checks if the drive type is includes the drive type
        /// </summary>
        /// <param name="types"></param>
        /// <param name="type"></param>
        /// <returns></returns>
        bool Contains(DriveType[] types, DriveType type)
        {
            foreach (DriveType typ in types)
            {
                if (typ == type)
                    return true;
            }
            return false;
        }

        object lockObj = new object();
        DateTime InitialDeviceEvent;
        TimeSpan difference;

        /// <summary>
        /// Attempts to detect a ShopStreamConnect device based on the device volume label values
        /// </summary>
        /// <remarks>
        /// Verifies that the device is a removable or fixed media drive attached to the computer
        /// Cycles through all drives to find a potential device that is not yet reported
        /// </remarks>
        /// <param name="retryCount">number of times to retry finding device</param>
        bool DeviceExists(int retryCount, out string driveName)
        {
            AttachedDevicesEventLog("Attempting to find device");
            // The loop runs retryCount + 1 times, so zero still gives one pass with no sleep.
            for (int i = 0; i <= retryCount; i++)
            {
                // The device list is reloaded from the settings file on every pass, so edits to it
                // apply without a restart.
                currentDevices.Clear();
                DeviceSettings.Settings.LoadDeviceSettings();
                if (DeviceSettings.Settings.Devices != null)
                {
                    foreach (Device dev in DeviceSettings.Settings.Devices)
                    {
                        currentDevices.Add(dev.name);
                    }
                }

                foreach (DriveInfo di in DriveInfo.GetDrives())
                {
                    AttachedDevicesEventLog("Platform devices check drive of type=" + di.DriveType);

                    if (Contains(removeableDrives, di.DriveType))
                    {
                        AttachedDevicesEventLog("Is ready=" + di.IsReady);

                        //  we we know it is a removeable drive - ignore not ready drives
                        if (di.IsReady == true)
                        {
                            #region checking consumer's Device has volume label
                            AttachedDevicesEventLog("Checking Device meets criteria=" + di.Name);
                            if (MatchesDeviceLabel(di.Name))
                            {
                                AttachedDevicesEventLog("Device is found=" + di.Name);

                                // Drives already reported are skipped, so the same device raises
                                // PlatformDeviceArrived only once while it stays connected.
                                if (!activeDrives.Contains(di.Name))
                                {
                                    AttachedDevicesEventLog("Removeable volume is found=" + di.Name);
                                    driveName = di.Name;

                                    AttachedDevicesEventLog(string.Format("Device search at try {0} with a delay of {1}", i, driveCheckDelayRetryTime.TotalMilliseconds));
                                    return true;
                                }
                            }

                            #endregion
                        }
                    }
                }

                // With retryCount 3 the search can take up to four passes and three two-second
                // sleeps, about six seconds, while holding lockObj.
                if (retryCount > 0)
                {
                    AttachedDevicesEventLog(string.Format("Device search at try {0} with a delay of {1}", i, driveCheckDelayRetryTime.TotalMilliseconds));
                    System.Threading.Thread.Sleep(driveCheckDelayRetryTime);
                }
            }

            AttachedDevicesEventLog("Removeable volume NOT FOUND");
            // The out parameter has to be assigned on every path; an empty name goes with false.
            driveName = "";
            return false;
        }

        void DriveCheckDelayed(int sleep)
        {
            string str;
            // The name is recorded before the event is raised, so a later check does not report
            // the same drive again.
            if (DeviceExists(sleep, out str))
            {
                AttachedDevicesEventLog("Opening drive=" + str);
                activeDrives.Add(str);
                if (PlatformDeviceArrived != null)
                    PlatformDeviceArrived();
            }
        }

        /// <summary>
        /// Remove drive letter from device list when removed
        /// </summary>
        void RemoveDrive()
        {
            // The loop breaks right after Remove because changing the list during foreach throws;
            // only one drive is dropped per call.
            foreach (string driveLetter in activeDrives)
            {
                if (!IsDrive(driveLetter))
                {
                    AttachedDevicesEventLog("Removing Drive=" + driveLetter);
                    activeDrives.Remove(driveLetter);
                    break;
                }
            }
        }

        /// <summary>
        /// Check to see if the drive still exists in the list of ready drive letters
        /// </summary>
        /// <param name="driveLetter"></param>
        /// <returns></returns>
        bool IsDrive(string driveLetter)
        {
            foreach (DriveInfo drive in DriveInfo.GetDrives())
            {
                // A drive counts as present only while it is ready and its label still matches, so
                // relabelling a drive also removes it.
                if (Contains(removeableDrives, drive.DriveType) && drive.IsReady == true && MatchesDeviceLabel(drive.Name))
                {
                    if (drive.Name == driveLetter)
                        return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Timer elapsed to check to make sure drive is not bouncing. Wait for WMI events to gather and fire query timer
        /// before checking drive
        /// </summary>
        /// <param name="sender"></param>
        void TimerOnElapsed(object sender, EventArgs e)
        {
            // The same lock as HandleArrivedEvent, so events arriving during the search wait
            // instead of touching the counter or timer.
            lock (lockObj)
            {
                // The timer is turned off first so it fires once per burst of events; the next
                // arrival event turns it on again.
                timer.Enabled = false;
                AttachedDevicesEventLog("LockObj Elapsed " + driveEventCounter + " effective time interval: " + timer.Interval);
                {
                    driveEventCounter = 0;
                    // Up to three retries give a newly mounted volume time to become ready and
                    // show its label.
                    DriveCheckDelayed(3);
                }
            }
        }

        /// <summary>
        /// WMI plug and play event received
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="args"></param>
        void HandleArrivedEvent(object sender, EventArrivedEventArgs args)
        {
            lock (lockObj)
            {
                // The first event of a burst stamps the start time; later ones only update the
                // elapsed difference.
                if (driveEventCounter == 0)
                {
                    InitialDeviceEvent = DateTime.Now;
                }
                else
                {
                    difference = DateTime.Now - InitialDeviceEvent;
                }
                driveEventCounter++;

                // Enabling an already running timer is skipped so later events in a burst do not
                // postpone the check.
                if (!timer.Enabled)
                {
                    timer.Enabled = true;
                }
            }
        }

        /// <summary>
        /// WMI plug and play event received
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="args"></param>
        void HandleModifiedEvent(object sender, EventArrivedEventArgs args)
        {
            // Bound to modification events; it only drops drives that are no longer present and
            // never reports new ones.
            AttachedDevicesEventLog("Removed event send");
            lock (lockObj)
            {
                RemoveDrive();
            }
        }

        /// <summary>
        /// platform event arrival/removed subscribed to on device constructor. This WMI event is sent twice.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="args"></param>
        void HandleDeletedEvent(object sender, EventArrivedEventArgs args)
        {
            AttachedDevicesEventLog("platform event arrived sent");
            // Zero retries: one pass with no sleep; the lock keeps it apart from the timer's search.
            lock (lockObj)
            {
                DriveCheckDelayed(0);
                RemoveDrive();
            }
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// Return true if the volume label starts with one of the shopstream connect device names
        /// </summary>
        /// <param name="removeableCandidate">drive to check if it has volume label matching shopstream connect device</param>
        /// <returns></returns>
        public bool MatchesDeviceLabel(string removeableCandidate)
        {
            // DriveInfo is built from the drive root name, so reading VolumeLabel needs a ready
            // drive; callers check IsReady first.
            var di = new DriveInfo(removeableCandidate);
            string volumelabel = di.VolumeLabel;

            if (string.IsNullOrEmpty(volumelabel))
                return false;

            foreach (string label in currentDevices)
            {
                // Case-insensitive prefix match: a label "ABC123" matches a device name "abc". An
                // empty device name matches any labelled drive.
                if (volumelabel.ToUpper().StartsWith(label.ToUpper()))
                    return true;
            }

            return false;
        }
        #endregion
        bool disposed = false;

        /// <summary>
        /// Setup WMI events to detect usb plugged in
        /// </summary>
        internal DeviceArrivalMonitor(Launcher.LogCallback log)
        {
            AttachedDevicesEventLog = log;
            timer.Elapsed += TimerOnElapsed;

            ArrivalWatchSpec creationQuery = new ArrivalWatchSpec();
            creationQuery.SetQuery("__InstanceCreationEvent");
            creationQuery.SetHandler(HandleArrivedEvent);

            ArrivalWatchSpec modificationQuery = new ArrivalWatchSpec();
            modificationQuery.SetQuery("__InstanceModificationEvent");
            modificationQuery.SetHandler(HandleModifiedEvent);

            ArrivalWatchSpec deletionQuery = new ArrivalWatchSpec();
            deletionQuery.SetQuery("__InstanceDeletionEvent");
            deletionQuery.SetHandler(HandleDeletedEvent);

            ArrivalWatchSpec[] devicesWMIStringQuery = new ArrivalWatchSpec[] { creationQuery, modificationQuery, deletionQuery };

            foreach (ArrivalWatchSpec driveWMI in devicesWMIStringQuery)
            {
                // WITHIN 15 makes WMI poll every 15 seconds, so arrivals and removals can be
                // reported up to 15 seconds late.
                string query = string.Format("SELECT * FROM {0} WITHIN 15 WHERE TargetInstance ISA 'Win32_DiskDrive' ", driveWMI.GetQuery());
                ManagementEventWatcher device = new ManagementEventWatcher(query);
                // The handler is attached before Start so no event is lost between start and
                // subscription.
                device.EventArrived += driveWMI.GetHandler();
                device.Start();
                devices.Add(device);
            }
        }
    }
}
