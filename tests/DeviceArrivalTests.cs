/*
 * Starts each auto-start program in a fresh work folder, where RecordArgs.exe is copied under the
 * name of the program it is expected to launch. It then bind-mounts a device folder and checks the
 * arguments that copy recorded and that a log file appeared.
 */
using System;
using System.Diagnostics;
using System.IO;
using Xunit;

namespace Tests
{
    /// <summary>
    /// A device drive that arrives starts the outside program, in both auto-start programs.
    /// </summary>
    [Collection("processes")]
    public class DeviceArrivalTests
    {
        [Theory]
        [InlineData("ShopStreamConnectAutoStart", "DEBUG", "ShopStreamConnect.exe", "\"AutoStart\"")]
        [InlineData("Dortatro", "-shutdownatsessionlogoff", "wuauclt", "\"830\"")]
        public void ArrivingDeviceStartsProgramAndLogs(string name, string argument, string started, string expected)
        {
            string workDir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            string logDir = "/usr/share/1316";
            Directory.CreateDirectory(workDir);
            // Once launched, the copy leaves a .args file beside itself holding the arguments it
            // received, which is how the test sees the launch.
            File.Copy(Path.Combine(ProgramRunner.BinDir, "RecordArgs.exe"), Path.Combine(workDir, started));
            // The log folder's earlier state is kept so that the finally block deletes it only
            // when this test created it.
            bool loggingWasOn = Directory.Exists(logDir);
            Directory.CreateDirectory(logDir);
            DeviceFixture.WriteSettings();
            Process program = ProgramRunner.Start(name, workDir, argument);
            string mount = null;
            try
            {
                // The program must still be running three seconds after start before the device is
                // mounted.
                Assert.False(program.WaitForExit(3000));
                mount = DeviceFixture.Mount();
                string record = Path.Combine(workDir, started + ".args");
                Assert.True(ProgramRunner.WaitFor(() => File.Exists(record), 30));
                Assert.Equal(expected, File.ReadAllText(record).Trim());
                // After the launch, at least one log file must exist in the log folder.
                Assert.NotEmpty(Directory.GetFiles(logDir));
            }
            finally
            {
                ProgramRunner.Kill(program);
                // mount stays null if Mount threw, so Unmount is tried only for a mount that was
                // actually made.
                if (mount != null)
                {
                    DeviceFixture.Unmount(mount);
                }
                if (!loggingWasOn)
                {
                    Directory.Delete(logDir, true);
                }
            }
        }
    }
}
