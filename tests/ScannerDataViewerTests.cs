/*
 * Exercises the scanner data viewer plug-in directly for its service lookup, and through
 * ViewerHost.exe for how a scan file path reaches the viewer program.
 */
using System.Diagnostics;
using System.IO;
using TALTANOR.Viewer.Interface;
using TALTANOR.Viewer.ScannerDataViewer;
using Xunit;

namespace Tests
{
    /// <summary>
    /// 001's plug-in, as the viewer host uses it.
    /// </summary>
    public class ScannerDataViewerTests
    {
        [Fact]
        public void ServiceAnswersOnlyForTheFileViewer()
        {
            var service = new ScannerDataViewerService();

            Assert.Same(service, service.GetService(typeof(IFileViewerService)));
            // Any other service type, here a private empty interface, gets null.
            Assert.Null(service.GetService(typeof(IServiceProviderStub)));
            Assert.Contains("PIDS", service.SupportedFileExtensions);
        }

        [Fact]
        public void HostShowsFileThroughTheViewerProgram()
        {
            using (var folder = new TempFolder())
            {
                // The host runs from the temporary folder, so the viewer program is looked up
                // under this relative layout, where a copy of the argument recorder takes the
                // viewer's name.
                string viewer = Path.Combine(folder.Path, "TALTANOR", "ScannerDataViewer", "US");
                Directory.CreateDirectory(viewer);
                File.Copy(Path.Combine(ProgramRunner.BinDir, "RecordArgs.exe"), Path.Combine(viewer, "ShopStreamScannerDataViewer.exe"));
                // The scan's name holds quote marks; the expected record is its path with those
                // marks dropped, wrapped in one pair of quotes.
                string scan = folder.File("my \"run\".SCM", new byte[0]);
                var info = new ProcessStartInfo("mono", "\"" + Path.Combine(ProgramRunner.BinDir, "ViewerHost.exe") + "\" '" + scan + "'") { UseShellExecute = false, WorkingDirectory = folder.Path };
                info.EnvironmentVariables["MONO_IOMAP"] = "all";

                Assert.True(Process.Start(info).WaitForExit(15000));

                string record = Path.Combine(viewer, "ShopStreamScannerDataViewer.exe.args");
                Assert.True(ProgramRunner.WaitFor(() => File.Exists(record), 10));
                Assert.Equal("\"" + scan.Replace("\"", "") + "\"", File.ReadAllText(record).Trim());
            }
        }

        private interface IServiceProviderStub
        {
        }
    }
}
