/*
 * Runs the built auto-start programs as real processes through ProgramRunner and checks that a
 * second copy exits while the first keeps running, and that the stop helper ends a running copy.
 * Each test kills what it started in a finally block, and the "processes" collection keeps these
 * tests from running in parallel with the other classes in that collection.
 */
using System.Diagnostics;
using System.IO;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The two auto-start programs of 003 and the stop helper of 008, started as processes.
    /// </summary>
    [Collection("processes")]
    public class AutoStartProgramTests
    {
        [Theory]
        [InlineData("ShopStreamConnectAutoStart")]
        [InlineData("Dortatro")]
        public void ProgramKeepsRunningAndASecondCopyExits(string name)
        {
            Process first = ProgramRunner.Start(name);
            try
            {
                // If WaitForExit returns false after three seconds, the first copy is taken to
                // have stayed up rather than failed at start.
                Assert.False(first.WaitForExit(3000));
                Process second = ProgramRunner.Start(name);
                // The second copy must end on its own within 15 seconds, and the first must still
                // be running afterwards.
                Assert.True(second.WaitForExit(15000));
                Assert.False(first.HasExited);
            }
            finally
            {
                ProgramRunner.Kill(first);
            }
        }

        [Theory]
        [InlineData("ShopStreamConnectAutoStart")]
        [InlineData("ShopStreamConnectAutoStartCopy")]
        public void HelperStopsRunningAutoStart(string processName)
        {
            Process autoStart = ProgramRunner.Start("ShopStreamConnectAutoStart", null, "", processName);
            try
            {
                Assert.False(autoStart.WaitForExit(3000));
                // The helper exe is run under mono with its full path quoted, so a BinDir
                // containing spaces stays one argument.
                Process helper = Process.Start(new ProcessStartInfo("mono", "\"" + Path.Combine(ProgramRunner.BinDir, "TALTANORAutoStartHelper.exe") + "\"") { UseShellExecute = false });
                Assert.True(helper.WaitForExit(15000));
                // The test passes only if the helper has finished and the auto-start copy has
                // ended within five more seconds.
                Assert.True(autoStart.WaitForExit(5000));
            }
            finally
            {
                ProgramRunner.Kill(autoStart);
            }
        }
    }
}
