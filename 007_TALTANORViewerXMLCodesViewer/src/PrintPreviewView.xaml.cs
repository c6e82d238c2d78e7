/*
 * Opens the print preview window: the constructor builds the XAML, sets the window icon from the
 * embedded icon resource and sets the title from resources. Any failure there is written to the
 * event log under a preview-specific source, reported in a message box, and closes the window.
 */
using System;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows;
using TALTANOR.Viewer.XMLCodesViewer.Helpers;
using TALTANOR.Viewer.XMLCodesViewer.Properties;

namespace TALTANOR.Viewer.XMLCodesViewer
{
    public partial class PrintPreviewView : Window
    {
        public PrintPreviewView()
        {
            try
            {
                InitializeComponent();

                Assembly thisAssembly = Assembly.GetExecutingAssembly();
                using (Stream resourcestream =
                    thisAssembly.GetManifestResourceStream(
                        "TALTANOR.Viewer.XMLCodesViewer.Images.codeview_32x32.ico"))
                using (Icon productIcon = new Icon(resourcestream))
                {
                    Icon = CommonUtilities.IconToImageSource(productIcon);
                }

                Title = Properties.Resources.Text_MainWindow_MenuItem_PrintPreview;
            }
            catch (Exception ex)
            {
                String errorLogString = String.Format("{0} {1}", Properties.Resources.Text_MainWindow_MenuItem_PrintPreview,
                    Properties.Resources.Text_MessageBox_ErrorMessage);
                // The full exception goes to the log, while the user sees only the
                // title-plus-error text.
                System.Diagnostics.EventLog.WriteEntry("Scanner Codes Viewer Print Preview", ex.ToString(),
                    System.Diagnostics.EventLogEntryType.Error);
                MessageBox.Show(errorLogString, Properties.Resources.Text_MessageBox_Caption, MessageBoxButton.OK);
                Close();
            }
        }
    }
}
