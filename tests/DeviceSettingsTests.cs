/*
 * Exercises DeviceSettings against the file that DeviceFixture writes: loading it, the lookups
 * that follow, and the password-protected zip it can be turned into. Loading consumes the plain
 * file, so each test that needs one writes it first. The encryption test reads the zip back
 * through the ZipForge class and compares the result with the original text.
 */
using System.IO;
using ComponentAce.Compression.ZipForge;
using Dortatro.Diagnostics.ShopStreamConnectAutoStart;
using MJ3RfOIspXfqtcIaQs;
using Xunit;

namespace Tests
{
    [Collection("processes")]
    public class DeviceSettingsTests
    {
        [Fact]
        public void LoadReadsPlainFileDeletesItAndAnswersLookups()
        {
            DeviceFixture.WriteSettings();

            Assert.True(DeviceSettings.Settings.LoadDeviceSettings());

            // A successful load deletes the plain settings file.
            Assert.False(File.Exists(DeviceSettings.UnzippedDeviceSettingsFile));
            Assert.Equal("US", DeviceSettings.Settings.market);
            // Device lookup ignores case, since the lower-cased name still finds the device, but
            // an extra character gives null.
            Assert.Equal(1, DeviceSettings.GetDevice(DeviceFixture.DeviceName.ToLower()).selectedindex);
            Assert.Null(DeviceSettings.GetDevice(DeviceFixture.DeviceName + "X"));
            // The lookup goes from the device's type attribute winCE to the WinCE type, whose root
            // is Scanner, so type names also match regardless of case.
            Assert.Equal("Scanner", DeviceSettings.GetDeviceType(DeviceFixture.DeviceName).root);
            Assert.Null(DeviceSettings.GetDeviceType("UNKNOWN"));
            Assert.True(DeviceSettings.IsDortaTroDevice("modis"));
            Assert.False(DeviceSettings.IsDortaTroDevice("MODIS2"));
            // The type checks compare with hidden type names, which the stand-in table lacks.
            Assert.False(DeviceSettings.IsSMXDevice("MODIS"));
        }

        [Fact]
        public void LoadWithoutFileFails()
        {
            // With no plain file present, loading reports false instead of throwing.
            File.Delete(DeviceSettings.UnzippedDeviceSettingsFile);

            Assert.False(DeviceSettings.Settings.LoadDeviceSettings());
        }

        [Fact]
        public void EncryptedFileHoldsThePlainFile()
        {
            DeviceFixture.WriteSettings();
            string plain = File.ReadAllText(DeviceSettings.UnzippedDeviceSettingsFile);

            DeviceSettings.EncryptDeviceSettingsFile();
            // The plain file is deleted first, so the later read can only see what came out of the
            // zip.
            File.Delete(DeviceSettings.UnzippedDeviceSettingsFile);
            using (var zip = new ZipForge())
            {
                zip.FileName = DeviceSettings.ZippedDeviceSettingsFile;
                zip.OpenArchive(FileMode.Open);
                zip.BaseDir = Path.GetDirectoryName(DeviceSettings.UnzippedDeviceSettingsFile);
                // Extraction works only if this password matches the one the zip was written with.
                zip.Password = ResourceStrings.cofiUf3FyP(1180);
                zip.ExtractFiles("*.xml");
                zip.CloseArchive();
            }

            Assert.Equal(plain, File.ReadAllText(DeviceSettings.UnzippedDeviceSettingsFile));
            // Both files are removed so later tests in the collection start with neither.
            File.Delete(DeviceSettings.UnzippedDeviceSettingsFile);
            File.Delete(DeviceSettings.ZippedDeviceSettingsFile);
        }
    }
}
