/*
 * Gives the device tests two steps. WriteSettings must run before
 * DeviceSettings.Settings.LoadDeviceSettings, and Mount and Unmount bracket a bind mount named
 * after DeviceName. Both shell out through Run, which turns a non-zero exit into an exception.
 */
using System;
using System.Diagnostics;
using System.IO;
using Dortatro.Diagnostics.ShopStreamConnectAutoStart;

namespace Tests
{
    /// <summary>
    /// Places a device-settings file where DeviceSettings reads it, and makes a device drive
    /// arrive by bind-mounting a folder (root only): under Mono its label is its mount path.
    /// </summary>
    internal static class DeviceFixture
    {
        /// <summary>
        /// Tests look this name up lower-cased or with an extra character, and Mount derives its
        /// mount point from it.
        /// </summary>
        internal const string DeviceName = "/mnt/VERUSTEST";

        internal static void WriteSettings()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(DeviceSettings.UnzippedDeviceSettingsFile));
            // The DeviceName entry names type winCE, cased unlike the WinCE type, and carries
            // indexes 1 and 2. MODIS maps to type SMX and path Modis, which DefaultFolderTests
            // expects.
            File.WriteAllText(DeviceSettings.UnzippedDeviceSettingsFile,
                "<DeviceSettings market=\"US\" version=\"2\"><DeviceTypes><DeviceType name=\"WinCE\" root=\"Scanner\"/>" +
                "<DeviceType name=\"SMX\" root=\"Scope\"/></DeviceTypes><Devices>" +
                "<Device name=\"" + DeviceName + "\" type=\"winCE\" path=\"Verus\" selectedindex=\"1\" unselectedindex=\"2\"/>" +
                "<Device name=\"MODIS\" type=\"SMX\" path=\"Modis\"/></Devices></DeviceSettings>");
        }

        internal static string Mount()
        {
            string source = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            // The mount point is DeviceName with _1 appended, /mnt/VERUSTEST_1, and the bound
            // source is a new empty temp folder.
            string target = DeviceName + "_1";
            Directory.CreateDirectory(source);
            Directory.CreateDirectory(target);
            Run("mount", "--bind " + source + " " + target);
            return target;
        }

        internal static void Unmount(string target)
        {
            Run("umount", target);
            // Directory.Delete without recursion needs the mount point empty, which it is once
            // umount has detached the source.
            Directory.Delete(target);
        }

        private static void Run(string command, string arguments)
        {
            Process process = Process.Start(new ProcessStartInfo(command, arguments) { UseShellExecute = false });
            process.WaitForExit();
            // A non-zero exit, as a bind mount gives when not run as root, becomes an
            // InvalidOperationException naming the command line.
            if (process.ExitCode != 0)
            {
                throw new InvalidOperationException(command + " " + arguments + " failed");
            }
        }
    }
}
