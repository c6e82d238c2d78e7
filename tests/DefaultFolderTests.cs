/*
 * Builds DefaultFolderUserCtrl after loading the settings that DeviceFixture writes. It checks the
 * toolbar of per-device buttons and the device folder the control creates under the application
 * data folder.
 */
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Dortatro.Diagnostics.ShopStreamConnectAutoStart;
using TALTANOR.Common;
using TALTANOR.DataManagement.VisualComponents;
using Xunit;

namespace Tests
{
    [Collection("processes")]
    public class DefaultFolderTests
    {
        [Fact]
        public void ShortcutButtonPerDeviceSelectsItsFolder()
        {
            DeviceFixture.WriteSettings();
            Assert.True(DeviceSettings.Settings.LoadDeviceSettings());
            var control = new DefaultFolderUserCtrl();

            control.Initialize();

            // The control's first child is taken to be the toolbar; it holds one button per
            // configured device, in settings order, labelled with the device name.
            ToolStripItem[] buttons = ((ToolStrip)control.Controls[0]).Items.Cast<ToolStripItem>().ToArray();
            Assert.Equal(new[] { DeviceFixture.DeviceName, "MODIS" }, buttons.Select(button => button.Text));
            string selected = null;
            control.FolderSelected += (sender, e) => selected = e.Path;
            ((ToolStripButton)buttons[1]).PerformClick();
            Assert.Equal(Path.Combine(CommonResources.ApplicationDataFolder, "Modis"), selected);
        }

        [Fact]
        public void DeviceFolderIsCreatedUnderTheApplicationDataFolder()
        {
            DeviceFixture.WriteSettings();
            Assert.True(DeviceSettings.Settings.LoadDeviceSettings());
            string folder = Path.Combine(CommonResources.ApplicationDataFolder, "Modis");

            // For a known device the method returns its relative path and creates the folder on
            // disk.
            Assert.Equal("Modis", new DefaultFolderUserCtrl().GetDeviceFolderPath("MODIS"));
            Assert.True(Directory.Exists(folder));
            // Lookup here is case-sensitive: the lower-case name gives an empty string.
            Assert.Equal(string.Empty, new DefaultFolderUserCtrl().GetDeviceFolderPath("modis"));
            // The folder is removed so that a later run starts without it.
            Directory.Delete(folder);
        }
    }
}
