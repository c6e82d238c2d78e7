/*
 * Loads a device list from a password-protected zip under the common application data folder and
 * answers lookups by volume name. The static constructor builds the single Settings instance. The
 * instance constructor sets the shared zipped and unzipped file paths. LoadDeviceSettings then
 * extracts the archive, deserializes the XML into a second instance and copies its fields into the
 * one it is called on. It deletes the extracted file afterwards. The static queries all read
 * Settings, so Settings must have been loaded before they return results. The Is*Device queries
 * strip drive-letter decorations from the label before a case-insensitive name comparison.
 */
namespace Dortatro.Diagnostics.ShopStreamConnectAutoStart
{
    using ComponentAce.Compression.ZipForge;
    using MJ3RfOIspXfqtcIaQs;
    using System;
    using System.IO;
    using System.Xml.Serialization;

    [XmlRoot("DeviceSettings", IsNullable = false)]
    public class DeviceSettings
    {
        /// <summary>
        /// Created once by the static constructor; within this class its Devices and DeviceTypes
        /// are only filled by LoadDeviceSettings.
        /// </summary>
        private static readonly DeviceSettings settings;

        [XmlAttribute]
        public string market;
        [XmlAttribute]
        public string version;
        [XmlArray("DeviceTypes")]
        public DeviceType[] DeviceTypes;
        [XmlArray("Devices")]
        public Device[] Devices;

        private static string unzippedDeviceSettingsFile;
        private static string zippedDeviceSettingsFile;

        /// <summary>
        /// Also runs when XmlSerializer creates the temporary instance in LoadDeviceSettings, which
        /// sets the static paths again to the same values.
        /// </summary>
        public DeviceSettings()
        {
            string rootDir = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + ResourceStrings.cofiUf3FyP(1024);
            DeviceSettings.UnzippedDeviceSettingsFile = Path.Combine(rootDir, Properties.Settings.Default.UnzippedDeviceSettingsFile);
            DeviceSettings.ZippedDeviceSettingsFile = Path.Combine(rootDir, Properties.Settings.Default.ZippedDeviceSettingsFile);
        }

        public static DeviceSettings Settings
        {
            get => DeviceSettings.settings;
        }

        public static string UnzippedDeviceSettingsFile
        {
            get => DeviceSettings.unzippedDeviceSettingsFile;
            private set => DeviceSettings.unzippedDeviceSettingsFile = value;
        }

        public static string ZippedDeviceSettingsFile
        {
            get => DeviceSettings.zippedDeviceSettingsFile;
            private set => DeviceSettings.zippedDeviceSettingsFile = value;
        }

        /// <summary>
        /// Returns false on any exception, including a missing extracted file after a silent
        /// extraction failure. On success the plain XML file is deleted, so only the zip stays on
        /// disk.
        /// </summary>
        public bool LoadDeviceSettings()
        {
            bool result;
            try
            {
                XmlSerializer xmlSerializer = new XmlSerializer(typeof(DeviceSettings));
                // The unknown-node and unknown-attribute handlers do nothing, so extra XML content
                // is skipped.
                xmlSerializer.UnknownNode += new XmlNodeEventHandler(this.OnUnknownNode);
                xmlSerializer.UnknownAttribute += new XmlAttributeEventHandler(this.OnUnknownAttribute);
                // Extraction errors are swallowed inside this call, so failure only shows up when
                // the file is opened below.
                DeviceSettings.UnencryptDeviceSettingsFile();
                using (FileStream fileStream = new FileStream(DeviceSettings.UnzippedDeviceSettingsFile, FileMode.Open))
                {
                    DeviceSettings deviceSettings = xmlSerializer.Deserialize(fileStream) as DeviceSettings;
                    // A null result leaves this instance's fields unchanged while the method still
                    // reports success.
                    if (deviceSettings != null)
                    {
                        this.market = deviceSettings.market;
                        this.version = deviceSettings.version;
                        this.DeviceTypes = deviceSettings.DeviceTypes;
                        this.Devices = deviceSettings.Devices;
                    }
                }
                File.Delete(DeviceSettings.UnzippedDeviceSettingsFile);
                result = true;
            }
            catch (Exception)
            {
                result = false;
            }
            return result;
        }

        /// <summary>
        /// Compares the raw volume name and does not strip drive letters or suffixes, unlike the
        /// Is*Device checks. Returns the first match or null, and throws if Devices has not been
        /// loaded.
        /// </summary>
        public static Device GetDevice(string volumeName)
        {
            Device[] devices = DeviceSettings.Settings.Devices;
            foreach (Device device in devices)
            {
                if (volumeName.Equals(device.name, StringComparison.InvariantCultureIgnoreCase))
                {
                    return device;
                }
            }
            return null;
        }

        /// <summary>
        /// Finds a device by name, then the device type whose name equals that device's type. If
        /// none matches, later devices with the same name are tried before returning null.
        /// </summary>
        public static DeviceType GetDeviceType(string volumeName)
        {
            DeviceType[] deviceTypes = DeviceSettings.Settings.DeviceTypes;
            Device[] devices = DeviceSettings.Settings.Devices;
            foreach (Device device in devices)
            {
                if (volumeName.Equals(device.name, StringComparison.InvariantCultureIgnoreCase))
                {
                    foreach (DeviceType deviceType in deviceTypes)
                    {
                        if (deviceType.name.Equals(device.type, StringComparison.InvariantCultureIgnoreCase))
                        {
                            return deviceType;
                        }
                    }
                }
            }
            return null;
        }

        public static bool IsDortaTroDevice(DriveInfo driveInfo)
        {
            string volumeName = driveInfo.VolumeLabel;
            return DeviceSettings.IsDortaTroDevice(volumeName);
        }

        /// <summary>
        /// The only lookup that tolerates an unloaded list: it returns false when Devices is null.
        /// </summary>
        public static bool IsDortaTroDevice(string volumeName)
        {
            volumeName = RemoveDriveLetter(volumeName);
            volumeName = DeviceSettings.RemoveLetterSuffix(volumeName);
            if (DeviceSettings.Settings.Devices != null)
            {
                foreach (Device device in DeviceSettings.Settings.Devices)
                {
                    if (device.name.Equals(volumeName, StringComparison.InvariantCultureIgnoreCase))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Matches both the stripped volume name and a fixed type string; unlike IsDortaTroDevice
        /// it throws when Devices is null.
        /// </summary>
        public static bool IsSMXDevice(string volumeName)
        {
            volumeName = RemoveDriveLetter(volumeName);
            volumeName = RemoveLetterSuffix(volumeName);
            foreach (Device device in DeviceSettings.Settings.Devices)
            {
                if (device.name.Equals(volumeName, StringComparison.InvariantCultureIgnoreCase) && device.type.Equals(ResourceStrings.cofiUf3FyP(1110), StringComparison.InvariantCultureIgnoreCase))
                {
                    return true;
                }
            }
            return false;
        }

        public static bool IsWinCEDevice(string volumeName)
        {
            volumeName = DeviceSettings.RemoveDriveLetter(volumeName);
            volumeName = DeviceSettings.RemoveLetterSuffix(volumeName);
            foreach (Device device in DeviceSettings.Settings.Devices)
            {
                if (device.name.Equals(volumeName, StringComparison.InvariantCultureIgnoreCase) && device.type.Equals(ResourceStrings.cofiUf3FyP(1120), StringComparison.InvariantCultureIgnoreCase))
                {
                    return true;
                }
            }
            return false;
        }

        public static bool IsMicroscanDevice(string volumeName)
        {
            volumeName = RemoveDriveLetter(volumeName);
            volumeName = RemoveLetterSuffix(volumeName);
            foreach (Device device in DeviceSettings.Settings.Devices)
            {
                if (device.name.Equals(volumeName, StringComparison.InvariantCultureIgnoreCase) && device.type.Equals(ResourceStrings.cofiUf3FyP(1134), StringComparison.InvariantCultureIgnoreCase))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Remove is given the start index of '&lt;' and a count of the index of '&gt;' plus two.
        /// With '&lt;' at index 0, for example "&lt;E&gt; NAME", '&gt;' is at 2, so 4 characters go
        /// and "NAME" remains.
        /// </summary>
        private static string RemoveDriveLetter(string value)
        {
            if (value.Contains(ResourceStrings.cofiUf3FyP(1156)) && value.Contains(ResourceStrings.cofiUf3FyP(1162)))
            {
                value = value.Remove(value.IndexOf('<'), value.IndexOf('>') + 2);
            }
            return value;
        }

        /// <summary>
        /// Drops four characters starting at '(', for example "NAME(E:)" becomes "NAME"; fewer than
        /// four characters from '(' to the end make Remove throw.
        /// </summary>
        private static string RemoveLetterSuffix(string value)
        {
            if (value.Contains(ResourceStrings.cofiUf3FyP(1168)))
            {
                value = value.Remove(value.IndexOf('('), 4);
            }
            return value;
        }

        /// <summary>
        /// Rebuilds the archive from scratch (FileMode.Create), with paths stored relative to the
        /// root folder. Every error is discarded, so callers get no signal of failure.
        /// </summary>
        public static void EncryptDeviceSettingsFile()
        {
            try
            {
                string rootDir = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + ResourceStrings.cofiUf3FyP(1024);
                using (ZipForge zipForge = new ZipForge())
                {
                    zipForge.FileName = DeviceSettings.ZippedDeviceSettingsFile;
                    zipForge.OpenArchive(FileMode.Create);
                    zipForge.BaseDir = rootDir;
                    zipForge.Password = ResourceStrings.cofiUf3FyP(1180);
                    zipForge.AddFiles(DeviceSettings.UnzippedDeviceSettingsFile);
                    zipForge.CloseArchive();
                }
            }
            catch (Exception)
            {
            }
        }

        public static void UnencryptDeviceSettingsFile()
        {
            try
            {
                string rootDir = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + ResourceStrings.cofiUf3FyP(1024);
                using (ZipForge zipForge = new ZipForge())
                {
                    zipForge.FileName = DeviceSettings.ZippedDeviceSettingsFile;
                    zipForge.OpenArchive(FileMode.Open);
                    zipForge.BaseDir = rootDir;
                    zipForge.Password = ResourceStrings.cofiUf3FyP(1180);
                    // Extracts into BaseDir, the same root folder that UnzippedDeviceSettingsFile
                    // is built from, which is where LoadDeviceSettings then opens it.
                    zipForge.ExtractFiles(ResourceStrings.cofiUf3FyP(1196));
                    zipForge.CloseArchive();
                }
            }
            catch (Exception)
            {
            }
        }

        private void OnUnknownNode(object sender, XmlNodeEventArgs e)
        {
        }

        private void OnUnknownAttribute(object sender, XmlAttributeEventArgs e)
        {
        }

        /// <summary>
        /// Runs before any static member is used, so the file paths exist before any load or
        /// archive call.
        /// </summary>
        static DeviceSettings()
        {
            DeviceSettings.settings = new DeviceSettings();
        }
    }
}
