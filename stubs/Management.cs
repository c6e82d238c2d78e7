// Stand-in for System.Management (WMI), whose Mono assembly throws NotImplementedException: only the
// members 003's drive watchers call. For a query such as "SELECT * FROM __InstanceCreationEvent
// WITHIN 5 WHERE TargetInstance ISA 'Win32_DiskDrive'" it polls DriveInfo.GetDrives() every WITHIN
// seconds and raises EventArrived when a drive appears (Creation), goes (Deletion) or changes
// (Modification).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;

namespace System.Management
{
    public delegate void EventArrivedEventHandler(object sender, EventArrivedEventArgs e);

    /// <summary>
    /// This class is empty here; System.Management's version carries the event object in NewEvent.
    /// </summary>
    public class EventArrivedEventArgs : EventArgs
    {
    }

    public class ManagementEventWatcher : IDisposable
    {
        private readonly string eventKind;
        private readonly TimeSpan interval;
        private Timer timer;
        private Dictionary<string, string> drives;

        public event EventArrivedEventHandler EventArrived;

        public ManagementEventWatcher(string query)
        {
            // Only the event kind and the WITHIN seconds (default 1) are read; the ISA class and
            // WHERE test are ignored, unlike WMI, which filters on them.
            eventKind = Regex.Match(query, @"__Instance(\w+?)Event").Groups[1].Value;
            Match within = Regex.Match(query, @"WITHIN\s+(\d+)", RegexOptions.IgnoreCase);
            interval = TimeSpan.FromSeconds(within.Success ? int.Parse(within.Groups[1].Value, CultureInfo.InvariantCulture) : 1);
        }

        public void Start()
        {
            drives = Snapshot();
            timer = new Timer(Poll, null, interval, interval);
        }

        public void Stop()
        {
            if (timer != null)
            {
                timer.Dispose();
                timer = null;
            }
        }

        public void Dispose()
        {
            Stop();
        }

        private static Dictionary<string, string> Snapshot()
        {
            var result = new Dictionary<string, string>();
            foreach (DriveInfo drive in DriveInfo.GetDrives())
            {
                string state = drive.DriveType.ToString();
                try
                {
                    state += drive.IsReady ? "|" + drive.VolumeLabel : "|not ready";
                }
                catch (Exception)
                {
                }
                result[drive.Name] = state;
            }
            return result;
        }

        private void Poll(object state)
        {
            Dictionary<string, string> now = Snapshot();
            Dictionary<string, string> before = drives;
            drives = now;
            bool happened;
            switch (eventKind)
            {
                case "Creation":
                    happened = now.Keys.Any(name => !before.ContainsKey(name));
                    break;
                case "Deletion":
                    happened = before.Keys.Any(name => !now.ContainsKey(name));
                    break;
                default:
                    happened = now.Any(pair => before.ContainsKey(pair.Key) && before[pair.Key] != pair.Value);
                    break;
            }
            EventArrivedEventHandler handler = EventArrived;
            // At most one event is raised per poll, unlike WMI, which raises one per instance
            // event.
            if (happened && handler != null)
            {
                handler(this, new EventArrivedEventArgs());
            }
        }
    }
}
