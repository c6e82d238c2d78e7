using System;
using System.Windows.Documents;
using TALTANOR.Common;
using TALTANOR.Viewer.XMLCodesViewer.Helpers;

namespace TALTANOR.Viewer.XMLCodesViewer
{
    /// <summary>
    /// View model of the main window: reads the codes file and builds the report it shows.
    /// </summary>
    public class MainWindowViewModel : ViewModelBase
    {
        private readonly CodeScanFile _codeScanFile;

        /// <summary>
        /// Errors reading or parsing the file are not caught here; they reach MainWindow's catches.
        /// </summary>
        public MainWindowViewModel(ShopInfo shopInfo, string inputFilePath, MainWindow window)
        {
            VDoc vdoc = DortatroCodesFile.DeserializeCodesFile(inputFilePath);

            // The sources hold no rule for the layout: a MODIS Edge file (its platform name names
            // Edge) gets the Edge layout, any other file the legacy one.
            if (vdoc.PlatformName != null && vdoc.PlatformName.IndexOf("Edge", StringComparison.OrdinalIgnoreCase) >= 0)
            {
                _codeScanFile = new CodeScanFileModisEdge(shopInfo, vdoc);
            }
            else
            {
                _codeScanFile = new CodeScanFileLegacy(shopInfo, vdoc);
            }
            _codeScanFile.CreateFlowDocument(false);
        }

        /// <summary>
        /// The report shown in the main window.
        /// </summary>
        public FlowDocument FlowDocument
        {
            get { return _codeScanFile.FlowDocument; }
        }
    }
}
