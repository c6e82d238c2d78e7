/*
 * Reports on the process named wuauclt, whether any instance runs and which executable the first
 * found instance runs from, and separately checks whether a caller-set file path exists.
 */
using System.IO;
using System.Diagnostics;

namespace App.ProcessCheck
{
    /// <summary>
    /// Checks whether a process is running, where its executable is and whether a given file exists
    /// </summary>
    internal class RunningProcessProbe
    {
        string filePath;

        internal bool FileExists()
        {
            // File.Exists returns false while no path has been set, because the field starts null.
            return File.Exists(GetFilePath());
        }

        internal string GetFilePath()
        {
            return filePath;
        }

        internal void SetFilePath(string value)
        {
            filePath = value;
        }

        internal string GetProcessName()
        {
            return "wuauclt";
        }

        internal Process[] GetProcessesByName()
        {
            return Process.GetProcessesByName("wuauclt");
        }

        internal bool IsProcessRunning()
        {
            return GetProcessesByName().Length != 0;
        }

        internal string GetProcessFileName()
        {
            // Throws when no instance runs, so check IsProcessRunning first.
            return GetProcessesByName()[0].MainModule.FileName;
        }
    }
}
