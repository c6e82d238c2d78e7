/*
 * Downloads a file from a URL to a local path, but only when a network interface is available, and
 * reports success as a boolean. Failures are logged and turned into a false result rather than
 * thrown.
 */
using System;
using TALTANOR.Update.Interface;
using System.Xml.Serialization;
using TALTANOR.Update.Properties;
using System.IO;
using System.Net.NetworkInformation;
using TALTANOR.Common;

namespace TALTANOR.Update
{
    public class DeviceSettingsUpdater
    {
        public static bool DownloadDeviceSettingsFile(
            string url,
            string file)
        {
            try
            {
                if (NetworkInterface.GetIsNetworkAvailable())
                {
                    using (ExtendedWebClient client = new ExtendedWebClient())
                    {
                        client.Timeout = 60 * 1000;
                        // download the file
                        client.DownloadFile(
                            new Uri(url),
                            file);
                    }
                }
                else
                {
                    Logger.WriteLine("CheckForNewVersion: No network available");
                    return false;
                }

                return true;
            }
            catch (Exception exc)
            {
                Logger.WriteLine(
                    string.Format(
                    "{0} InnerException ({1})",
                    exc.Message,
                    exc.InnerException));

                // Any file at the target path is removed after an error, whether it was partly
                // downloaded or was already there before the call. So whenever a caught error
                // returns false, no file remains at that path.
                if (File.Exists(file))
                {
                    File.Delete(file);
                }

                return false;
            }
        }
    }
}
