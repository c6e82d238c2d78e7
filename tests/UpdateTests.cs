/*
 * Tests the update library at several layers: in-process calls on an updater given a ready offer,
 * a helper example program run against a local responder and file server, OUS reply parsing,
 * device settings downloads, file scripts, and the subscription client's reply mapping. Tests that
 * start helper programs use local ports from FreePrefix and copies of the argument recorder, whose
 * .args files are checked and then removed. The class sits in the processes collection, so xUnit
 * runs it one test at a time alongside the other classes in that collection rather than in
 * parallel.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Runtime.Serialization;
using System.Text;
using System.Threading;
using TALTANOR.Update;
using TALTANOR.Update.Interface;
using TALTANOR.Update.Interface.UpdateEventArgs;
using UpdateClient;
using Xunit;

namespace Tests
{
    /// <summary>
    /// 006's update library: the update check, getting and applying an update, the OUS check, the
    /// device-settings download and the subscription service's clients.
    /// </summary>
    [Collection("processes")]
    public class UpdateTests
    {
        /// <summary>
        /// An update already offered, as a finished check leaves it.
        /// </summary>
        private class OfferingUpdater : AppUpdater
        {
            /// <summary>
            /// Setting Update directly skips the update check, so GetUpdate and ApplyUpdate work on
            /// this offer.
            /// </summary>
            internal OfferingUpdater(IUpdate offer) : base(new Uri("http://127.0.0.1/version.xml"))
            {
                Update = offer;
            }
        }

        private class Offer : IUpdate
        {
            public string Type { get; set; }
            public long Size { get; set; }
            public string Description { get; set; }
            public string DID { get; set; }
            public int OsType { get { return 64; } }
            public string CountryCode { get; set; }
            public string Filename { get; set; }
            public string FullPath { get; set; }
            public Uri Uri { get; set; }
            public List<string> Targets { get; set; }
            public Version Version { get { return new Version(2, 0); } }
            public PayloadType PayloadType { get; set; }
            /// <summary>
            /// Validate holds only when the file at FullPath has exactly Size bytes.
            /// </summary>
            public bool Validate() { return new FileInfo(FullPath).Length == Size; }
            /// <summary>
            /// Offers are ordered by version alone, and every Offer reports 2.0.
            /// </summary>
            public int CompareTo(IUpdate other) { return Version.CompareTo(other.Version); }
        }

        private static string FreePrefix()
        {
            // Port 0 makes the system pick a free loopback port; the listener is stopped at once,
            // and only the number is kept for an HttpListener prefix.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return "http://127.0.0.1:" + port + "/";
        }

        private static Process StartResponder(string prefix)
        {
            Process responder = Process.Start(new ProcessStartInfo("mono", "\"" + Path.Combine(ProgramRunner.BinDir, "SubscriptionResponder.exe") + "\" " + prefix) { UseShellExecute = false, RedirectStandardOutput = true });
            // Blocks until the responder writes its first line of output, so no request is sent
            // before then.
            responder.StandardOutput.ReadLine();
            return responder;
        }

        /// <summary>
        /// The example program makes the library's calls as an application would, against the
        /// refusing responder and a local file server.
        /// </summary>
        [Fact]
        public void ExampleSeesCheckFailureOusRefusalDownloadAndServiceRefusals()
        {
            // Two separate ports: one for the subscription responder, one for the device settings
            // file server.
            string service = FreePrefix(), files = FreePrefix();
            string utility = Path.Combine(ProgramRunner.BinDir, "OUS", "OUSUtility.exe");
            Directory.CreateDirectory(Path.GetDirectoryName(utility));
            // The OUS utility is a copy of the argument recorder; its old record is deleted so the
            // check below sees only this run's.
            File.Copy(Path.Combine(ProgramRunner.BinDir, "RecordArgs.exe"), utility, true);
            File.Delete(utility + ".args");
            Process responder = StartResponder(service);
            using (var server = new HttpListener())
            {
                server.Prefixes.Add(files);
                server.Start();
                // Only one request is served; the 17-byte body "<DeviceSettings/>" is what the
                // example should report as downloaded.
                server.BeginGetContext(result =>
                {
                    HttpListenerContext context = server.EndGetContext(result);
                    byte[] body = Encoding.UTF8.GetBytes("<DeviceSettings/>");
                    context.Response.OutputStream.Write(body, 0, body.Length);
                    context.Response.Close();
                }, null);
                var info = new ProcessStartInfo("mono", "\"" + Path.Combine(ProgramRunner.BinDir, "UpdateExample.exe") + "\" " + service + " " + files + "TALTANORDeviceSettings.dat E:")
                    { UseShellExecute = false, RedirectStandardOutput = true };
                try
                {
                    Process example = Process.Start(info);
                    // Output is read to the end before waiting, so the example cannot stall on a
                    // full output pipe.
                    string output = example.StandardOutput.ReadToEnd();
                    Assert.True(example.WaitForExit(30000));

                    // The example's own update check fails and never completes; the responder
                    // refuses the OUS check and every subscription call, while the device settings
                    // download succeeds.
                    Assert.Contains("Update failed in state Invalid: InvalidOperationException", output);
                    Assert.DoesNotContain("Update check complete", output);
                    Assert.Contains("OUS check: new bundle False, error True, message: No subscription update is available for this device.", output);
                    Assert.Contains("Device settings downloaded: True, 17 bytes", output);
                    Assert.Contains("AppPing: allow update False, update exists False", output);
                    Assert.Contains("UploadRegistrationInfo: action Stop, licence changed False", output);
                    Assert.Contains("DeleteRecord: done", output);
                    Assert.Contains("SetSubcriptionStatus: False", output);
                    // The recorder's second line must start with the drive from the E: argument,
                    // quoted without its colon, followed by a quoted http address.
                    Assert.StartsWith("\"E\" \"http", File.ReadAllLines(utility + ".args")[1]);
                }
                finally
                {
                    // The responder is killed and the record removed even when an assertion fails.
                    responder.Kill();
                    File.Delete(utility + ".args");
                }
            }
        }

        [Fact]
        public void DownloadedUpdateIsReportedAndAMissingOneFails()
        {
            using (var folder = new TempFolder())
            {
                // A 1234-byte file already at the target path matches the offer's Size.
                string path = folder.File("setup.exe", new byte[1234]);
                var updater = new OfferingUpdater(new Offer { Filename = "setup.exe", Size = 1234, Uri = new Uri("http://127.0.0.1/setup.exe") });
                IUpdate got = null;
                updater.UpdateGetComplete += (sender, e) => got = e.Update;

                updater.GetUpdate(path);

                Assert.Equal(path, got.FullPath);
                // Success raises UpdateGetComplete with the offer's FullPath set to the target
                // path and leaves the updater Idle.
                Assert.Equal(UpdateState.Idle, updater.State);
            }
            // With no offer set, GetUpdate raises UpdateFailed instead.
            var nothing = new OfferingUpdater(null);
            UpdateFailedEventArgs failure = null;
            nothing.UpdateFailed += (sender, e) => failure = e;
            nothing.GetUpdate("/tmp/setup.exe");
            Assert.Contains("Update not found", failure.Error.Message);
        }

        [Fact]
        public void ApplyStopsTheAutoStartAndStartsTheInstaller()
        {
            using (var folder = new TempFolder())
            {
                string installer = folder.File("setup.exe", File.ReadAllBytes(Path.Combine(ProgramRunner.BinDir, "RecordArgs.exe")));
                // Started through ProgramRunner so it runs under its own process name; the first
                // assert checks it is still running three seconds later.
                Process autoStart = ProgramRunner.Start("ShopStreamConnectAutoStart");
                try
                {
                    Assert.False(autoStart.WaitForExit(3000));
                    var updater = new OfferingUpdater(null);
                    bool closeApp = false;
                    updater.UpdateApplyBegin += (sender, e) => closeApp = e.CloseApp;

                    // Applying must end the auto-start process within five seconds, start the
                    // installer (a copy of the argument recorder), and report CloseApp through
                    // UpdateApplyBegin.
                    updater.ApplyUpdate(new Offer { FullPath = installer });

                    Assert.True(autoStart.WaitForExit(5000));
                    Assert.True(ProgramRunner.WaitFor(() => File.Exists(installer + ".args"), 10));
                    Assert.True(closeApp);
                    Assert.Equal(UpdateState.Installing, updater.State);
                }
                finally
                {
                    // Kill does nothing if ApplyUpdate already ended the process.
                    ProgramRunner.Kill(autoStart);
                }
            }
        }

        [Fact]
        public void OusReplyStatusDecidesTheOutcomeAndTheReplyIsDeleted()
        {
            using (var folder = new TempFolder())
            {
                // Each call overwrites reply.xml with the given status and a fixed server message,
                // then loads it.
                Func<string, OusInfo> load = status => OusInfo.LoadOusInfo(folder.File("reply.xml",
                    Encoding.UTF8.GetBytes("<OusInfo><Status>" + status + "</Status><ServerMessage>m</ServerMessage></OusInfo>")));

                // The status "Error: no licence" counts as an error and hides the server message;
                // "message" shows it; "NoAction" is no error.
                OusInfo error = load("Error: no licence");
                Assert.True(error.ReturnedErrro);
                Assert.False(error.DisplayOUSMessage);
                Assert.True(load("message").DisplayOUSMessage);
                Assert.False(load("NoAction").ReturnedErrro);
                // Loading deletes the reply file, and a document whose root is not OusInfo gives
                // null.
                Assert.False(File.Exists(Path.Combine(folder.Path, "reply.xml")));
                Assert.Null(OusInfo.LoadOusInfo(folder.File("bad.xml", Encoding.UTF8.GetBytes("<Other/>"))));
                // A fresh OusInfo reports no error.
                Assert.False(new OusInfo().ReturnedErrro);
            }
        }

        [Fact]
        public void DeviceSettingsFileIsDownloadedAndAFailedOneRemoved()
        {
            string prefix = FreePrefix();
            using (var folder = new TempFolder())
            using (var server = new HttpListener())
            {
                server.Prefixes.Add(prefix);
                server.Start();
                // The thread serves exactly two requests with the same body: 200 for a path ending
                // in .dat, 404 otherwise. As a background thread, it does not hold the test
                // process open if a request never comes.
                new Thread(() =>
                {
                    for (int i = 0; i < 2; i++)
                    {
                        HttpListenerContext context = server.GetContext();
                        byte[] body = Encoding.UTF8.GetBytes("<DeviceSettings market=\"US\"/>");
                        context.Response.StatusCode = context.Request.Url.AbsolutePath.EndsWith(".dat") ? 200 : 404;
                        context.Response.OutputStream.Write(body, 0, body.Length);
                        context.Response.Close();
                    }
                }) { IsBackground = true }.Start();
                string file = Path.Combine(folder.Path, "TALTANORDeviceSettings.dat");

                Assert.True(DeviceSettingsUpdater.DownloadDeviceSettingsFile(prefix + "TALTANORDeviceSettings.dat", file));
                Assert.Equal("<DeviceSettings market=\"US\"/>", File.ReadAllText(file));
                // The failed second download targets the same file, so the file left by the first
                // download must be gone afterwards.
                Assert.False(DeviceSettingsUpdater.DownloadDeviceSettingsFile(prefix + "missing.xml", file));
                Assert.False(File.Exists(file));
            }
        }

        [Fact]
        public void ScriptMakesAFolderCopiesIntoItAndSetsAttributes()
        {
            using (var folder = new TempFolder())
            {
                string source = folder.File("a.txt", new byte[] { 1 });
                string copy = Path.Combine(folder.Path, "made", "b.txt");
                // SyncManager.mylist holds one command per line: make the folder, copy into it,
                // set the copy read-only.
                File.WriteAllLines(Path.Combine(folder.Path, "SyncManager.mylist"), new[]
                    { "mkdir " + Path.GetDirectoryName(copy), "copy " + source + " " + copy, "attrib " + copy + " +R" });

                // The script kind is passed as named, with X: as the second argument.
                new FileScripting.FileScriptRunner(folder.Path).RunScript(FileScripting.ScriptKind.执行前, "X:");

                Assert.True(File.Exists(copy));
                // Only the ReadOnly bit is compared, so other attributes on the copy do not
                // matter.
                Assert.Equal(FileAttributes.ReadOnly, File.GetAttributes(copy) & FileAttributes.ReadOnly);
            }
        }

        [Fact]
        public void ServiceRepliesMapToTheUpgradeInfo()
        {
            // GetUninitializedObject builds the client without running any constructor, so the
            // private BuildUpgradeInfo can be called by reflection with just a reply and the
            // string "DID".
            var client = (UpdateClientService)FormatterServices.GetUninitializedObject(typeof(UpdateClientService));
            Func<ServerResponse, UpgradeInfoEx> map = response => (UpgradeInfoEx)typeof(UpdateClientService)
                .GetMethod("BuildUpgradeInfo", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(client, new object[] { response, "DID" });

            UpgradeInfoEx refused = map(new ServerResponse { Action = UpdateAction.Stop, SubscriptionStatus = "Refused", Message = "No", StatusChangedMessage = "Expired" });
            Assert.True(refused.Stop);
            Assert.False(refused.Continue || refused.RequireFullUpgrade || refused.RequireLicenseUpdate);
            Assert.Equal("Refused", refused.SubscriptionStatus);
            // The server message joins StatusChangedMessage and Message with a blank line between
            // them.
            Assert.Equal("Expired" + Environment.NewLine + Environment.NewLine + "No", refused.ServerMessage);
            Assert.True(refused.ShowMessage);

            // A Continue reply with a changed licence and a bundle asks for both a full upgrade
            // and a licence update, taking the file size from PackageSize and the licence bytes as
            // given.
            UpgradeInfoEx bundle = map(new ServerResponse { Action = UpdateAction.Continue, LicenseChanged = true, License = new byte[] { 7 },
                Bundle = new BundleInfo { PackageName = "full.rpc", PackageSize = 99, DownloadURL = "http://127.0.0.1/full.rpc" } });
            Assert.True(bundle.Continue && bundle.RequireFullUpgrade && bundle.RequireLicenseUpdate);
            Assert.Equal(99, bundle.UpgradeInfo.FileSize);
            Assert.Equal(new byte[] { 7 }, bundle.License);

            Assert.True(map(new ServerResponse { Action = UpdateAction.Register }).RequireRegistration);
            // A reply flagged as thrown and a missing reply both yield an Error.
            Assert.NotNull(map(new ServerResponse { ExceptionThrown = true }).Error);
            Assert.NotNull(map(null).Error);
        }
    }
}
