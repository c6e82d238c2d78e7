// Example: makes the update library's public calls as an application would and prints what comes
// back. Arguments: the subscription service's address, the address of a device-settings file to
// download, and a device drive.
using System;
using System.IO;
using TALTANOR.Update;
using TALTANOR.Update.Interface;

namespace UpdateExample
{
    internal static class Program
    {
        private static void Main(string[] args)
        {
            // All three arguments are required; with fewer than three, IndexOutOfRangeException is
            // thrown before any call is made.
            string service = args[0], settingsUrl = args[1], drive = args[2];

            // The version file's address is the service argument with version.xml appended
            // directly, so that argument needs a trailing slash to name a file inside the
            // service's folder.
            var updater = new AppUpdater(service + "version.xml", UpdateMechanismTypes.None);
            // Both handlers are attached before CheckForUpdates runs; an event raised before
            // attaching would reach no handler.
            updater.UpdateFailed += (sender, e) => Console.WriteLine("Update failed in state " + e.State + ": " + e.Error.GetType().Name);
            updater.UpdateCheckComplete += (sender, e) => Console.WriteLine("Update check complete, update available: " + e.UpdateAvailable);
            updater.CheckForUpdates(false, false);

            UpgradeInfoEx ous = OusInfo.Check4OUSSubsciptionUpdate(drive);
            Console.WriteLine("OUS check: new bundle " + ous.OUSUpgrade + ", error " + ous.OUSUpgradeError + ", message: " + ous.ServerMessage);
            OusInfo.DoOUS(drive);

            // The file has a fixed name in the temp folder, so every run targets the same file.
            string settingsFile = Path.Combine(Path.GetTempPath(), "TALTANORDeviceSettings.dat");
            bool downloaded = DeviceSettingsUpdater.DownloadDeviceSettingsFile(settingsUrl, settingsFile);
            // The length is read only after a reported success, since FileInfo.Length throws
            // FileNotFoundException when the file is absent.
            Console.WriteLine("Device settings downloaded: " + downloaded + (downloaded ? ", " + new FileInfo(settingsFile).Length + " bytes to " + settingsFile : ""));

            var proxy = new TALTANORSubscriptionProxy(service);
            // The same three bytes go to every byte-array parameter of the calls below.
            byte[] serial = { 1, 2, 3 };
            AppUpdateResponse app = proxy.AppPing("en", "Example", "1.0", "Release");
            Console.WriteLine("AppPing: allow update " + app.AllowUpdate + ", update exists " + app.UpdateExists);
            Console.WriteLine("DevicePing: mode " + proxy.DevicePing("en", "Platform", "Example", "1.0", "Release").Mode);
            Print("CheckDeviceStatus", proxy.CheckDeviceStatus(serial, serial, "en", "Release"));
            Print("BuildNewLicense", proxy.BuildNewLicense(serial, serial, serial, "en", "Release"));
            Print("UploadRegistrationInfo", proxy.UploadRegistrationInfo(serial, serial, new CustomerInfo { ShopName = "Example shop" }, "en", "Release"));
            // Any result of LogUpdateResult and DeleteRecord goes unprinted; 'done' only means the
            // call returned without throwing.
            proxy.LogUpdateResult(serial, "Platform", "1.0", "2.0", "Full", "en", "Release");
            Console.WriteLine("LogUpdateResult: done");
            proxy.DeleteRecord(serial, "en");
            Console.WriteLine("DeleteRecord: done");
            Console.WriteLine("SetSubcriptionStatus: " + proxy.SetSubcriptionStatus(serial, "Active", "en"));
            Console.WriteLine("GetTableContents: '" + proxy.GetTableContents("en", "Devices", 10) + "'");
        }

        /// <summary>
        /// Prints the Action, LicenseChanged and Message fields that CheckDeviceStatus,
        /// BuildNewLicense and UploadRegistrationInfo all return in a ServerResponse.
        /// </summary>
        private static void Print(string operation, ServerResponse response)
        {
            Console.WriteLine(operation + ": action " + response.Action + ", licence changed " + response.LicenseChanged + ", " + response.Message);
        }
    }
}
