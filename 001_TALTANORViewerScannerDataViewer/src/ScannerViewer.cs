/*
 * Opens a scanner file by starting an external executable at Program Files, then the shared
 * CommAppDataFolder, then the ScannerExePath setting. Errors are shown in a message box instead of
 * being thrown.
 */
using System;
using System.IO;

using TALTANOR.Common;
using System.Diagnostics;
using System.Windows.Forms;

namespace TALTANOR.Viewer.ScannerDataViewer
{
    /// <summary>
    /// ShowFile for Scanner data
    /// </summary>
    public class ScannerViewer
    {  
        public void Show(string filePath)
        {
            try
            {
                string programFilesFolder = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles);

                string commApp = Path.Combine(programFilesFolder, CommonResources.CommAppDataFolder);

                string showFileExePath = Path.Combine(commApp, Properties.Settings.Default.ScannerExePath);

                // Inner quotes are removed and the path is wrapped in quotes so spaces stay in one
                // argument: C:\a b\x.SCM becomes "C:\a b\x.SCM", and null becomes "".
                string args = "\"" + (filePath ?? string.Empty).Replace("\"", string.Empty) + "\"";

                ProcessStartInfo psi = new ProcessStartInfo(showFileExePath, args);
                psi.UseShellExecute = true;
                psi.Verb = "open";
                psi.ErrorDialog = true;
                psi.WindowStyle = ProcessWindowStyle.Normal;
                // Start can return null when using the shell; the handle is released at once
                // because the viewer is not tracked.
                Process process = Process.Start(psi);
                if (process != null)
                    process.Dispose();

            }
            catch(Exception exp)
            {
                MessageBox.Show(exp.Message,Application.ProductName,MessageBoxButtons.OK,MessageBoxIcon.Error);
            }
        }
    }
}
