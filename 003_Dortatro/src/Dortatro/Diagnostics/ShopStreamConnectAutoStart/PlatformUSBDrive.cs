/*
 * Watches Windows disk-drive arrivals, removals and changes through WMI and raises
 * PlatformDeviceArrived when a ready fixed or removable drive appears whose volume label starts
 * with a device name from DeviceSettings and which is not already tracked. Creation events are
 * debounced: each one is counted and enables a two-second timer, and the timer handler then scans
 * the drives with up to three retries. A deletion drops one tracked drive that is gone, while a
 * modification does a single scan with no retry and then the same removal check. All three
 * handlers and the timer share platformsPlugged and the counters under thisLock, so the event is
 * raised while that lock is held.
 */
using System;
using System.Collections.Generic;
using System.Management;
using System.IO;

namespace Dortatro.Diagnostics.ShopStreamConnectAutoStart
{
    internal class PlatformUSBDrive : IPlatformDeviceArrived, IDisposable
    {
        protected internal class WMI
        {
            protected internal string Event { get; set; }
            protected internal string Target { get; set; }
            protected internal EventArrivedEventHandler Handler { get; set; }
            protected internal int Seconds { get; set; }
        }

        private int eventCountPlugged;
        private PlatformDeviceDelegate platformDeviceArrived;
        private bool disposed;
        private DateTime startDateTime;
        private TimeSpan maxTimeSpan;
        /// <summary>
        /// The add and remove accessors read the current delegate, build the combined or reduced
        /// one, and retry if another thread replaced the field in the meantime, so concurrent
        /// subscriptions are not lost.
        /// </summary>
        public event PlatformDeviceDelegate PlatformDeviceArrived
        {
            add
            {
                PlatformDeviceDelegate oldDelegate, newDelegate;
                do
                {
                    oldDelegate = platformDeviceArrived;
                    newDelegate = (PlatformDeviceDelegate)Delegate.Combine(oldDelegate, value);
                } while (System.Threading.Interlocked.CompareExchange(ref platformDeviceArrived, newDelegate, oldDelegate) != oldDelegate);
            }
            remove
            {
                PlatformDeviceDelegate oldDelegate, newDelegate;
                do
                {
                    oldDelegate = platformDeviceArrived;
                    newDelegate = (PlatformDeviceDelegate)Delegate.Remove(oldDelegate, value);
                } while (System.Threading.Interlocked.CompareExchange(ref platformDeviceArrived, newDelegate, oldDelegate) != oldDelegate);
            }
        }
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        /// <summary>
        /// The disposed flag turns repeated calls into no-ops. The watchers and the timer are
        /// released only when disposing is true.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (this.disposed)
            {
                return;
            }
            if (disposing)
            {
                foreach (var watcher in watchers)
                {
                    watcher.Stop();
                    watcher.Dispose();
                }
                _timerPlugged.Stop();
                _timerPlugged.Dispose();
            }
            this.disposed = true;
        }

        AutoStart.writeDelegate Write { get; set; }

        /// <summary>
        /// Runs on a 2000 ms interval. USBPlugged only enables it when it is off, so a burst of
        /// creation events leads to one scan two seconds after the burst's first event.
        /// </summary>
        System.Timers.Timer _timerPlugged = new System.Timers.Timer(2000);
        TimeSpan readyWaitDuration = new TimeSpan(0, 0, 0, 2);
        /// <summary>
        /// Holds the names of drives already reported. GetPlatformPlugged skips these, so a drive
        /// raises the event once until UnPlugged removes it.
        /// </summary>
        List<string> platformsPlugged = new List<string>();
        /// <summary>
        /// Refilled from the settings on every pass of GetPlatformPlugged. IsPlatformDrive matches
        /// against whatever this list last held, and while it is empty that check returns false.
        /// </summary>
        List<string> DortaTroPlatforms = new List<string>();
        List<ManagementEventWatcher> watchers = new List<ManagementEventWatcher>();
        DriveType[] driveTypes = new DriveType[] { DriveType.Fixed, DriveType.Removable };

        object thisLock = new object();

        internal PlatformUSBDrive(AutoStart.writeDelegate write)
        {
            Write = write;

            foreach (var wmi in new WMI[] { new WMI() { Event = "Creation", Handler = this.USBPlugged },
                                            new WMI() { Event = "Deletion", Handler = this.USBUnPlugged },
                                            new WMI() { Event = "Modification", Handler = this.USBChanged } })
            {
                // WITHIN 5 makes WMI poll for the event at a five-second interval. One watcher is
                // created for each of the three event kinds on Win32_DiskDrive.
                string query = string.Format("SELECT * FROM __Instance{0}Event WITHIN 5 WHERE TargetInstance ISA \"Win32_DiskDrive\"", wmi.Event);
                ManagementEventWatcher watcher = new ManagementEventWatcher(query);
                watcher.EventArrived += wmi.Handler;
                watcher.Start();
                watchers.Add(watcher);
            }
            _timerPlugged.Elapsed += new System.Timers.ElapsedEventHandler(USBEventArrivedTimer);
        }

        bool Contains(DriveType[] items, DriveType value)
        {
            foreach (var item in items)
            {
                if (item == value)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Returns the first ready platform drive that is not in platformsPlugged. The loop runs
        /// retryCount + 1 passes. For example, retryCount 3 gives passes 0 to 3, each followed by a
        /// two-second sleep when nothing is found, so it takes about 8 seconds before it returns
        /// false.
        /// </summary>
        private bool GetPlatformPlugged(int retryCount, out string driveName)
        {
            this.Write("GetPlatformPlugged Enter");
            for (int loop = 0; loop <= retryCount; loop++)
            {
                DortaTroPlatforms.Clear();
                // The settings are reloaded on every pass, so device names added to them between
                // retries are picked up.
                DeviceSettings.Settings.LoadDeviceSettings();
                if (DeviceSettings.Settings.Devices != null)
                {
                    foreach (var device in DeviceSettings.Settings.Devices)
                        DortaTroPlatforms.Add(device.name);
                }

                foreach (DriveInfo drive in DriveInfo.GetDrives())
                {
                    this.Write("GetPlatformPlugged 1 IsDriveType " + drive.DriveType);
                    if (Contains(this.driveTypes, drive.DriveType))
                    {
                        this.Write("GetPlatformPlugged 2 IsReady? " + drive.IsReady);
                        if (drive.IsReady)
                        {
                            this.Write("GetPlatformPlugged 3 IsPlatformDrive " + drive.Name);
                            if (IsPlatformDrive(drive.Name))
                            {
                                this.Write("GetPlatformPlugged 4 IsPlugged " + drive.Name);
                                if (!platformsPlugged.Contains(drive.Name))
                                {
                                    this.Write("GetPlatformPlugged 5 New " + drive.Name);
                                    driveName = drive.Name;
                                    this.Write(string.Format("Loop {0} Wait {1} Total Milliseconds", loop, readyWaitDuration.TotalMilliseconds));
                                    return true;
                                }
                            }
                        }
                    }
                }
                // With retryCount 0 the scan runs once and never sleeps, which keeps the
                // modification handler quick.
                if (retryCount > 0)
                {
                    this.Write(string.Format("Loop {0} Wait {1} Total Milliseconds", loop, readyWaitDuration.TotalMilliseconds));
                    System.Threading.Thread.Sleep(readyWaitDuration);
                }
            }
            this.Write("GetPlatformPlugged Leave");
            driveName = "";
            return false;
        }

        /// <summary>
        /// Returns true only if a drive with exactly this name is still ready, still of an accepted
        /// type, and still labelled as a platform drive.
        /// </summary>
        bool IsPlatformPlugged(string driveName)
        {
            foreach (DriveInfo drive in DriveInfo.GetDrives())
            {
                if (Contains(this.driveTypes, drive.DriveType))
                {
                    if (drive.IsReady && IsPlatformDrive(drive.Name))
                    {
                        if (drive.Name == driveName)
                            return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Handles at most one new drive per call. The drive is recorded before the event fires, so
        /// a later scan does not report it again.
        /// </summary>
        void Plugged(int retryCount)
        {
            string driveName = "";
            if (GetPlatformPlugged(retryCount, out driveName))
            {
                this.Write("Adding Drive " + driveName);
                platformsPlugged.Add(driveName);
                if (platformDeviceArrived != null)
                    platformDeviceArrived();
            }
        }

        void UnPlugged()
        {
            // Removing from the list it is enumerating would throw on the next step, so the loop
            // breaks right after the removal. As a result, each call drops at most one vanished
            // drive.
            foreach (string plug in platformsPlugged)
            {
                if (!IsPlatformPlugged(plug))
                {
                    this.Write("Removing Drive " + plug);
                    platformsPlugged.Remove(plug);
                    break;
                }
            }
        }

        private void USBEventArrivedTimer(object sender, EventArgs e)
        {
            lock (thisLock)
            {
                // Disabling the timer first keeps it from firing again during the retry scan,
                // which can take several seconds.
                _timerPlugged.Enabled = false;
                this.Write("Plugged Drive Count " + this.eventCountPlugged + " Milliseconds " + this._timerPlugged.Interval);
                eventCountPlugged = 0;
                Plugged(3);
            }
        }

        private void USBPlugged(object sender, EventArrivedEventArgs e)
        {
            lock (thisLock)
            {
                // The first event of a burst records when the burst started. Later events measure
                // the elapsed time since then, until the timer handler resets the count to zero.
                if (eventCountPlugged == 0)
                    startDateTime = System.DateTime.Now;
                else
                    maxTimeSpan = System.DateTime.Now - startDateTime;

                eventCountPlugged++;

                if (!_timerPlugged.Enabled)
                    _timerPlugged.Enabled = true;
            }
        }

        private void USBUnPlugged(object sender, EventArrivedEventArgs e)
        {
            this.Write("UnPlugged Drive");
            lock (thisLock)
            {
                UnPlugged();
            }
        }

        private void USBChanged(object sender, EventArrivedEventArgs e)
        {
            this.Write("Changed Drive");
            lock (thisLock)
            {
                // A modification can mean either that a volume appeared or that it disappeared, so
                // it checks for a new platform drive and for a removed one.
                Plugged(0);
                UnPlugged();
            }
        }

        public bool IsPlatformDrive(string driveName)
        {
            bool result = false;
            // The match is a case-insensitive prefix match. For example, a label "ABC_01" matches
            // the device name "abc". A drive with no label is never treated as a platform drive.
            string volumeName = (new DriveInfo(driveName)).VolumeLabel;
            if (string.IsNullOrEmpty(volumeName))
                return false;
            foreach (var sop in DortaTroPlatforms)
            {
                if (volumeName.ToUpper().StartsWith(sop.ToUpper()))
                    return true;
            }
            return result;
        }
    }
}
