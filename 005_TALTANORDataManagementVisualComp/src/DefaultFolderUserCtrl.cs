/*
 * Shows one shortcut button per configured device folder in a vertical tool strip, and raises
 * FolderSelected with that folder's full path when a button is clicked. The device list is read
 * again from DeviceSettings.Settings.Devices on each call to Initialize or GetDeviceFolderPath.
 * Initialize builds the buttons. Refresh removes them, so Initialize must run again to show them.
 * DragDropTarget maps the button under the mouse cursor to a directory, and GetDeviceFolderPath
 * finds a folder by name, creates it on disk and returns its configured relative path.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.IO;

using TALTANOR.Common;
using Dortatro.Diagnostics.ShopStreamConnectAutoStart;


namespace TALTANOR.DataManagement.VisualComponents
{
    public class DefaultFolderSelectedEventArgs : EventArgs
    {
        private readonly string _path;

        public DefaultFolderSelectedEventArgs(string path)
        {
            _path = path;
        }

        public string Path
        {
            get
            {
                return _path;
            }
        }
    }

    /// <summary>
    /// Enables show default folder path that contains a series of shortcut tool strip buttons (DCA)
    /// </summary>
    public class DefaultFolderUserCtrl : UserControl
    {
        public event EventHandler<DefaultFolderSelectedEventArgs> FolderSelected;

        /// <summary>
        /// The last device list read. Initialize and GetDeviceFolderPath overwrite it, and it is
        /// null when no devices are configured.
        /// </summary>
        private List<DeviceFolderInfo> _deviceFolders;

        private IContainer components;
        private ImageList imgListDevice;
        private ToolStrip tsShortcutButtons;

        public DefaultFolderUserCtrl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Get the device folder list
        /// </summary>
        public void Initialize()
        {
            _deviceFolders = GetDeviceFolderList();
            tsShortcutButtons.Items.Clear();
            if (_deviceFolders != null)
            {
                // One shortcut button a device folder; its Tag is the folder path.
                foreach (DeviceFolderInfo info in _deviceFolders)
                {
                    // Index 7 is the image keyed "shortcut_24x24.png" in InitializeComponent.
                    ToolStripButton button = new ToolStripButton(info.Name, imgListDevice.Images[7], ShortcutButton_Click);
                    // The Tag holds the absolute path, rooted at the application data folder.
                    // ShortcutButton_Click and DragDropTarget read it back as the folder path.
                    button.Tag = Path.Combine(CommonResources.ApplicationDataFolder, info.Path);
                    button.Font = Font;
                    tsShortcutButtons.Items.Add(button);
                }
            }
        }

        private void ShortcutButton_Click(object sender, EventArgs e)
        {
            if (FolderSelected != null)
            {
                // The sender is the clicked item, so the event reports that item's Tag path, or
                // null if the Tag is not a string.
                FolderSelected(this, new DefaultFolderSelectedEventArgs(((ToolStripItem)sender).Tag as string));
            }
        }

        public DirectoryInfo DragDropTarget
        {
            get
            {
                // Any exception, such as a null Tag passed to DirectoryInfo, is swallowed, and the
                // property returns null.
                try
                {
                    ToolStripButton button = GetSelectedButton();
                    if (button != null)
                    {
                        return new DirectoryInfo(button.Tag as string);
                    }
                }
                catch
                {
                }
                return null;
            }
        }

        public string GetDeviceFolderPath(String type)
        {
            DeviceFolderInfo deviceFolderInfo = null;
            // The list is reloaded, so settings changed since Initialize are used here.
            _deviceFolders = GetDeviceFolderList();
            if (_deviceFolders != null)
            {
                foreach(DeviceFolderInfo info in _deviceFolders)
                {
                    // Name matching is case-sensitive. Only the first device with that name is
                    // used, and its folder is created before returning.
                    if (info.Name.Equals(type))
                    {
                        deviceFolderInfo = info;
                        CreateDeviceFolder( deviceFolderInfo );
                        break;
                    }
                }
            }
            if (deviceFolderInfo != null)
            {
                // This returns the configured relative path, not the combined absolute path that
                // button Tags hold.
                return deviceFolderInfo.Path;
            }
            return String.Empty;
        }

        private List<DeviceFolderInfo> GetDeviceFolderList()
        {
            List<DeviceFolderInfo> deviceFolderInfos = null;

            Device[] devices = DeviceSettings.Settings.Devices;
            if (devices != null)
            {
                // The list is only created when there is at least one device, so an empty array
                // returns null, just like a null array.
                if (devices.Length > 0)
                {
                    deviceFolderInfos = new List<DeviceFolderInfo>();
                }
                DeviceFolderInfo info;
                foreach (Device device in devices)
                {
                    info = new DeviceFolderInfo() { Name = device.name, Path = device.path };
                    deviceFolderInfos.Add(info);
                }
            }
            return deviceFolderInfos;
        }

        private void CreateDeviceFolder(DeviceFolderInfo folderInfo)
        {
            //SL-272 - create the application data folder if it doesn't exist
            if (!Directory.Exists(CommonResources.ApplicationDataFolder))
            {
                // The parent folder is created first so the device subfolder has a root;
                // CreateDirectory would also create missing parents.
                Directory.CreateDirectory(CommonResources.ApplicationDataFolder);
            }
            string folderPath = Path.Combine(CommonResources.ApplicationDataFolder, folderInfo.Path);
            if (!Directory.Exists(folderPath))
            {
                Directory.CreateDirectory(folderPath);
            }
        }

        /// <summary>
        /// Get the tool strip button under the mouse cursor
        /// </summary>
        /// <returns></returns>
        private ToolStripButton GetSelectedButton()
        {
            // Cursor.Position is in screen coordinates, so it is converted to tool strip client
            // coordinates before the hit test.
            Point pt = tsShortcutButtons.PointToClient(Cursor.Position);
            ToolStripButton button = tsShortcutButtons.GetItemAt(pt) as ToolStripButton;
            return button;
        }

        /// <summary>
        /// The buttons are removed without being rebuilt; callers must call Initialize again to
        /// restore them.
        /// </summary>
        public override void Refresh()
        {
            this.SuspendLayout();

            tsShortcutButtons.Items.Clear();

            this.ResumeLayout(true);

            base.Refresh();
        }
        
        /// <summary>
        /// Pushes the new font to each existing button, because buttons only copy the control's
        /// Font when Initialize creates them.
        /// </summary>
        protected override void OnFontChanged(EventArgs e)
        {
            foreach (ToolStripItem button in tsShortcutButtons.Items)
            {
                button.Font = Font;
            }

            base.OnFontChanged(e);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(DefaultFolderUserCtrl));
            this.imgListDevice = new ImageList(this.components);
            this.tsShortcutButtons = new ToolStrip();
            this.SuspendLayout();
            // 
            // imgListDevice
            // 
            this.imgListDevice.ImageStream = (ImageListStreamer)resources.GetObject("imgListDevice.ImageStream");
            this.imgListDevice.TransparentColor = Color.Transparent;
            this.imgListDevice.Images.SetKeyName(0, "Ethos_folder_16x16.png");
            this.imgListDevice.Images.SetKeyName(1, "Modis_folder_16x16.png");
            this.imgListDevice.Images.SetKeyName(2, "Solus_folder_16x16.png");
            this.imgListDevice.Images.SetKeyName(3, "Solus_Pro_Folder_16x16.png");
            this.imgListDevice.Images.SetKeyName(4, "Vantage_folder_16x16.png");
            this.imgListDevice.Images.SetKeyName(5, "Tree16x16.png");
            this.imgListDevice.Images.SetKeyName(6, "shortcut_Tree16x16.png");
            this.imgListDevice.Images.SetKeyName(7, "shortcut_24x24.png");
            // 
            // tsShortcutButtons
            // 
            this.tsShortcutButtons.AutoSize = false;
            this.tsShortcutButtons.BackColor = Color.Transparent;
            this.tsShortcutButtons.Dock = DockStyle.Fill;
            this.tsShortcutButtons.GripStyle = ToolStripGripStyle.Hidden;
            this.tsShortcutButtons.ImageScalingSize = new Size(20, 20);
            this.tsShortcutButtons.LayoutStyle = ToolStripLayoutStyle.VerticalStackWithOverflow;
            this.tsShortcutButtons.Location = new Point(0, 0);
            this.tsShortcutButtons.Name = "tsShortcutButtons";
            this.tsShortcutButtons.Size = new Size(203, 258);
            this.tsShortcutButtons.TabIndex = 1;
            this.tsShortcutButtons.Text = "tsShortcutButtons";
            // 
            // DefaultFolderUserCtrl
            // 
            this.AllowDrop = true;
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.tsShortcutButtons);
            this.Name = "DefaultFolderUserCtrl";
            this.Size = new Size(203, 258);
            this.ResumeLayout(false);
        }
    }

    public class DeviceFolderInfo
    {
        public string Name { get; set; }
        public string Path { get; set; }
    }
}
