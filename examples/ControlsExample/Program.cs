// Example: a form with the file lists and the device folder shortcuts of 005, filled with the
// files of the folder named on the command line. Presets (.LSC, .VSC) go to the presets list.
using System;
using System.IO;
using System.Windows.Forms;
using Dortatro.Diagnostics.ShopStreamConnectAutoStart;
using TALTANOR.Common;
using TALTANOR.DataManagement.VisualComponents;

namespace ControlsExample
{
    internal static class Program
    {
        /// <summary>
        /// Windows Forms needs a single-threaded apartment main thread for its clipboard,
        /// drag-and-drop and common dialogs.
        /// </summary>
        [STAThread]
        private static void Main(string[] args)
        {
            DeviceSettings.Settings.LoadDeviceSettings();
            // args[0] must name an existing folder; without an argument this throws before any
            // window appears.
            var form = new Form { Text = "Files of " + args[0], Width = 1200, Height = 600 };
            var files = new FilesListDortatroFiles { Dock = DockStyle.Fill };
            var presets = new FilesListPresets { Dock = DockStyle.Bottom, Height = 150 };
            var folders = new DefaultFolderUserCtrl { Dock = DockStyle.Left, Width = 200 };
            folders.Initialize();
            folders.FolderSelected += (sender, e) => form.Text = "Folder " + e.Path;
            files.FileActivated += (sender, e) => form.Text = "Activated " + e.File.FullFileName;
            // Only files directly in the folder are listed, not those in subfolders.
            foreach (string path in Directory.GetFiles(args[0]))
            {
                // The extension keeps its dot and is upper-cased, so "scan.lsc" gives ".LSC" for
                // the preset lists; a file without an extension gives "" and is not a preset.
                string extension = Path.GetExtension(path).ToUpper();
                bool preset = Array.IndexOf(DortatroFile.FILE_EXTENSIONS_LSPI_PRESET, extension) >= 0 || Array.IndexOf(DortatroFile.FILE_EXTENSIONS_SCOPE_PRESET, extension) >= 0;
                DortatroFile file = preset ? new DortatroFile(path, DortatroFileType.Preset) : new DortatroFile(path);
                files.Add(file);
                presets.Add(file);
            }
            // WinForms lays out docked controls from the last added to the first, so the left and
            // bottom controls are placed before the Fill list takes the remaining space.
            form.Controls.Add(files);
            form.Controls.Add(presets);
            form.Controls.Add(folders);
            Application.Run(form);
        }
    }
}
