/*
 * Describes the ShopStreamConnect executable: whether FileName exists on disk, and whether a
 * process by that name is running and from which path. Each process property reads a fresh process
 * list.
 */
using System.Diagnostics;
using System.IO;

namespace Dortatro.Diagnostics.ShopStreamConnectAutoStart
{
    internal class ShopStreamConnect
    {
        internal bool FileExists { get { return File.Exists(FileName); } }
        internal string FileName { get; set; }

        internal string FileDefaultName { get { return "ShopStreamConnect.exe"; } }

        internal Process[] Process { get { return System.Diagnostics.Process.GetProcessesByName("ShopStreamConnect"); } }
        internal bool IsRunning { get { return Process.Length != 0; } }
        /// <summary>
        /// This indexes the first process, so callers check IsRunning beforehand.
        /// </summary>
        internal string RunningFileName { get { return Process[0].MainModule.FileName; } }
    }
}
