/*
 * Runs a built .exe through a copy of the Mono runtime placed in the output folder under the given
 * name, so the process shows that name; it also offers a polling wait and a kill that waits for
 * exit.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Threading;

namespace Tests
{
    /// <summary>
    /// Starts a built program under Mono through a copy of the runtime named after it, so that
    /// other processes find it under its own name (GetProcessesByName).
    /// </summary>
    internal static class ProgramRunner
    {
        internal static string BinDir => AppDomain.CurrentDomain.BaseDirectory;

        internal static Process Start(string name, string workDir = null, string arguments = "", string processName = null)
        {
            string runtime = Path.Combine(BinDir, processName ?? name);
            // The copy is made once per name and reused by later calls.
            if (!File.Exists(runtime))
            {
                File.Copy(ResolveMono(), runtime);
            }
            var info = new ProcessStartInfo(runtime, "\"" + Path.Combine(BinDir, name + ".exe") + "\" " + arguments)
            {
                UseShellExecute = false,
                WorkingDirectory = workDir ?? BinDir,
            };
            info.EnvironmentVariables["MONO_IOMAP"] = "all";
            return Process.Start(info);
        }

        private static string ResolveMono()
        {
            // readlink -f follows /usr/bin/mono's links to the real binary, so the copy is the
            // runtime itself.
            var readlink = Process.Start(new ProcessStartInfo("readlink", "-f /usr/bin/mono") { UseShellExecute = false, RedirectStandardOutput = true });
            string path = readlink.StandardOutput.ReadToEnd().Trim();
            readlink.WaitForExit();
            return path;
        }

        internal static bool WaitFor(Func<bool> condition, int seconds)
        {
            for (var until = DateTime.Now.AddSeconds(seconds); DateTime.Now < until; Thread.Sleep(200))
            {
                if (condition())
                {
                    return true;
                }
            }
            // A last check after the deadline lets a condition that turns true during the final
            // sleep still count.
            return condition();
        }

        internal static void Kill(Process process)
        {
            // Waits after the kill so the process has ended by the time this returns.
            if (!process.HasExited)
            {
                process.Kill();
                process.WaitForExit();
            }
        }
    }
}
