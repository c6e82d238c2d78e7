/*
 * Sets up and runs the main window. The constructor migrates user settings when flagged, reads the
 * file path and optional shop details from the command line, builds the XAML, restores the saved
 * position and size, and sets the title and icon. It then gives the path, shop details and window
 * to a new view model, which becomes the data context. Any failure during start-up is written to
 * the event log, shown in a message box, and closes the window. After start-up, every move or
 * resize saves the window settings, and closing stores an adjusted position when no other viewer
 * process is running.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using TALTANOR.Viewer.XMLCodesViewer.Helpers;
using TALTANOR.Viewer.XMLCodesViewer.Properties;

namespace TALTANOR.Viewer.XMLCodesViewer
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        #region Private Variables

        /// <summary>
        /// Set by ProcessCommandLineArgs; both stay empty when no file argument is given.
        /// </summary>
        private string _inputFilePath = string.Empty;
        private string _inputFileName = string.Empty;
        /// <summary>
        /// Null until ProcessCommandLineArgs runs; after that it is always set, with
        /// PrintShopHeader false unless all 12 shop arguments were parsed.
        /// </summary>
        private ShopInfo _shopInfo;
        #endregion

        public MainWindow()
        {
            // Order matters: settings are migrated before LoadWindowsSettings reads them, and
            // command-line parsing fills the fields that SetTitleBar and the view model use.
            try
            {
                // Upgrade if the environment has requested it:
                if (Settings.Default.UpgradeRequired)
                {
                    MigrateUserSettingsFromPreviousVersion();
                }

                // Jump out to get the command line args and take appropriate action:
                ProcessCommandLineArgs();

                InitializeComponent();

                // Show window settings, such as Location & Size
                LoadWindowsSettings();

                SetTitleBar();

                // The path may be empty here when no usable file argument was given.
                DataContext = new MainWindowViewModel(_shopInfo, _inputFilePath, this);
            }
            catch (ArgumentOutOfRangeException aoex)
            {
                // ArgumentOutOfRangeException and NullReferenceException during start-up both show
                // the bad-codes-file message, while the full exception goes to the event log.
                ShowMessageBoxToUser(Properties.Resources.Text_MessageBox_Caption,
                Properties.Resources.Text_ErrorMessage_BadCodesFile);
                EventLog.WriteEntry("Scanner Codes Viewer", aoex.ToString(),
                    EventLogEntryType.Error);
                Close();
            }
            catch (NullReferenceException nrex)
            {
                ShowMessageBoxToUser(Properties.Resources.Text_MessageBox_Caption,
                Properties.Resources.Text_ErrorMessage_BadCodesFile);
                EventLog.WriteEntry("Scanner Codes Viewer", nrex.ToString(),
                    EventLogEntryType.Error);

                Close();
            }
            catch (Exception ex)
            {
                // Any other failure shows a generic message made from the window title and the
                // error text.
                String errorLogString = String.Format("{0} {1}", Properties.Resources.Text_MainWindow_Title,
                    Properties.Resources.Text_MessageBox_ErrorMessage);

                string logMessage = string.Empty;

                // The log entry names the file when one was parsed, for example "FILE: codes.xml",
                // followed by the exception on the next line.
                if (!string.IsNullOrEmpty(_inputFileName))
                {
                    logMessage = String.Format("FILE: {0}\nERROR: {1}", _inputFileName, ex.ToString());
                }
                else
                {
                    logMessage = ex.ToString();
                }

                EventLog.WriteEntry("Scanner Codes Viewer", logMessage,
                    EventLogEntryType.Error);

                ShowMessageBoxToUser(Properties.Resources.Text_MessageBox_Caption, errorLogString);

                Close();
            }
        }

        /// <summary>
        ///     MigrateUserSettingsFromPreviousVersion
        /// </summary>
        private static void MigrateUserSettingsFromPreviousVersion()
        {
            // Migrate user settings from previous version.
            Settings.Default.Upgrade();
            // Then use this property to prevent doing this every time.
            Settings.Default.UpgradeRequired = false;
            // Saving stores both the upgraded values and the cleared flag, so later starts skip
            // the upgrade.
            Settings.Default.Save();
        }

        /// <summary>
        /// ProcessCommandLineArgs
        /// </summary>
        private void ProcessCommandLineArgs()
        {
            // Get the arguments
            string[] args = Environment.GetCommandLineArgs();

            // Exactly 14 entries means the program path, the file path and 12 shop values. Any
            // other count treats args[1] as a path relative to the current directory and ignores
            // shop details.
            if (args.Length.Equals(14))
            {
                // In the 14-entry form the path is used as given, not joined to the current
                // directory.
                _inputFilePath = args[1];

                _inputFileName = Path.GetFileName(_inputFilePath);

                try
                {
                    // Boolean.Parse accepts only "true" or "false" (any case, surrounding spaces
                    // allowed); any other text throws and falls through to the catch below.
                    _shopInfo = new ShopInfo
                    {
                        PrintShopHeader = Boolean.Parse(args[2]),
                        ShopName = args[3],
                        ShopAddress1 = args[4],
                        ShopAddress2 = args[5],
                        ShopCity = args[6],
                        ShopStateProvince = args[7],
                        ShopZipPostalCode = args[8],
                        ShopPhone1 = args[9],
                        ShopPhone2 = args[10],
                        ShopMessage1 = args[11],
                        ShopMessage2 = args[12],
                        ShopMessage3 = args[13]
                    };
                }
                catch (Exception)
                {
                    // All shop fields are dropped, not just the flag, while the file path set
                    // above is kept.
                    _shopInfo = new ShopInfo {PrintShopHeader = false};
                }
            }
            else
            {
                try
                {
                    // With only the program path present, args[1] throws and the catch leaves the
                    // path and name empty; Path.Combine returns args[1] unchanged if it is already
                    // rooted.
                    _inputFilePath = Path.Combine(Environment.CurrentDirectory, args[1]);
                    _inputFileName = Path.GetFileName(_inputFilePath);
                    _shopInfo = new ShopInfo {PrintShopHeader = false};
                }
                catch (Exception)
                {
                    _inputFilePath = string.Empty;
                    _inputFileName = string.Empty;
                    _shopInfo = new ShopInfo {PrintShopHeader = false};
                }
            }
        }

        /// <summary>
        /// Load the windows settings such as Top, Left, Height, Width, etc.
        /// </summary>
        private void LoadWindowsSettings()
        {
            // The usable area is the primary screen reduced by 100 in each direction; restored
            // positions outside it reset to 0.
            double screenWidth = SystemParameters.PrimaryScreenWidth - 100;
            double screenHeight = SystemParameters.PrimaryScreenHeight - 100;

            // Height and Width
            MinHeight = Settings.Default.MinWindowHeight;
            MinWidth = Settings.Default.MinWindowWidth;

            // Subscribed here so later moves and resizes are saved, and so the position can be
            // stored on close.
            SizeChanged += MainWindow_SizeChanged;
            LocationChanged += MainWindow_LocationChanged;
            Closed += MainWindow_Closed;

            // When maximized, the stored normal-state bounds are applied first, with offsets no
            // lower than 0 and sizes no lower than the minimums, and only then is the window
            // maximized.
            if (Settings.Default.WindowMaximized)
            {
                Top = Settings.Default.WindowTop >= 0 ? Settings.Default.WindowTop : 0;
                Left = Settings.Default.WindowLeft >= 0 ? Settings.Default.WindowLeft : 0;
                Height = Settings.Default.WindowHeight >= MinHeight ? Settings.Default.WindowHeight : MinHeight;
                Width = Settings.Default.WindowWidth >= MinWidth ? Settings.Default.WindowWidth : MinWidth;
                WindowState = WindowState.Maximized;
            }
            else
            {
                // Top and Left
                Top = Settings.Default.WindowTop + 30 >= 0 &&
                      Settings.Default.WindowTop + 30 < screenHeight
                    ? Settings.Default.WindowTop + 30
                    : 0;

                // Same rule for the horizontal position, checked against screenWidth.
                Left = Settings.Default.WindowLeft + 30 >= 0 &&
                       Settings.Default.WindowLeft + 30 < screenWidth
                    ? Settings.Default.WindowLeft + 30
                    : 0;

                // Sizes below the minimum are raised to it; for example, a stored height of 0
                // becomes MinHeight.
                Height = Settings.Default.WindowHeight >= MinHeight ? Settings.Default.WindowHeight : MinHeight;
                Width = Settings.Default.WindowWidth >= MinWidth ? Settings.Default.WindowWidth : MinWidth;
            }
        }

        /// <summary>
        /// Set the Title and Icon for the window.
        /// </summary>
        private void SetTitleBar()
        {
            // program icon
            Assembly thisAssembly = Assembly.GetExecutingAssembly();

            // The icon and its stream are disposed once the ImageSource is built; only the
            // converted image is kept on the window.
            using (Stream resourceStream = thisAssembly.GetManifestResourceStream(
                "TALTANOR.Viewer.XMLCodesViewer.Images.codeview_32x32.ico"))
            using (System.Drawing.Icon productIcon = new System.Drawing.Icon(resourceStream))
            {
                Icon = CommonUtilities.IconToImageSource(productIcon);
            }

            // program title
            if (!string.IsNullOrEmpty(_inputFileName))
            {
                // With a file, the title reads for example "codes.xml - " followed by the main
                // title resource.
                Title = String.Format("{0} - {1}", _inputFileName, Properties.Resources.Text_MainWindow_Title);
            }
            else
            {
                Title = String.Format("{0}", Properties.Resources.Text_MainWindow_Title);
            }
        }

        /// <summary>
        /// SaveWindowSettings
        /// </summary>
        private void SaveWindowSettings()
        {
            // When maximized, RestoreBounds holds the normal-state rectangle, so it is saved in
            // place of the maximized position and size; the next start then restores to it before
            // maximizing.
            if (WindowState == WindowState.Maximized)
            {
                // Each value is saved only if it passes the same checks used on load (offset of at
                // least 0, size of at least the minimum); a failing value keeps the previously
                // stored setting.
                if (RestoreBounds.Top >= 0)
                {
                    Settings.Default.WindowTop = RestoreBounds.Top;
                }
                if (RestoreBounds.Left >= 0)
                {
                    Settings.Default.WindowLeft = RestoreBounds.Left;
                }
                if (RestoreBounds.Height >= MinHeight)
                {
                    Settings.Default.WindowHeight = RestoreBounds.Height;
                }
                if (RestoreBounds.Width >= MinWidth)
                {
                    Settings.Default.WindowWidth = RestoreBounds.Width;
                }

                Settings.Default.WindowMaximized = true;
            }
            else
            {
                if (Top >= 0)
                {
                    Settings.Default.WindowTop = Top;
                }
                if (Left >= 0)
                {
                    Settings.Default.WindowLeft = Left;
                }
                if (Height >= MinHeight)
                {
                    Settings.Default.WindowHeight = Height;
                }
                if (Width >= MinWidth)
                {
                    Settings.Default.WindowWidth = Width;
                }

                Settings.Default.WindowMaximized = false;
            }
            // Writes the settings file on every call, and this method runs on each size or
            // location change.
            Settings.Default.Save();
        }

        /// <summary>
        /// ShowMessageBoxToUser
        /// </summary>
        /// <param name="caption"></param>
        /// <param name="message"></param>
        private void ShowMessageBoxToUser(string caption, string message)
        {
            //Use temporary transparent window so the MessageBox shows in the center.
            //This is because WPF doesn't support setting Owner to a window that is not yet shown
            Window wnd = new Window
            {
                AllowsTransparency = true,
                Background = Brushes.Transparent,
                WindowStyle = WindowStyle.None,
                Top = 0,
                Left = 0,
                Width = 1,
                Height = 1,
                ShowInTaskbar = false
            };
            wnd.Show();
            // MessageBox.Show blocks until the user clicks OK, so the helper window is closed only
            // after the box is dismissed.
            MessageBox.Show(message, caption, MessageBoxButton.OK);
            wnd.Close();
        }

        #region Event Handlers

        #region File Menu Handlers
        /// <summary>
        /// The handler for the Close Menu item.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void closeMenuItem_Click(object sender, RoutedEventArgs e)
        {
            // Closing raises Closed, so MainWindow_Closed may store the final position.
            Close();
        }
        #endregion

        #region Other Event Handlers
        /// <summary>
        /// Handles SizeChanged event.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MainWindow_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            // A drag-resize raises many size changes, and each one saves the settings again.
            SaveWindowSettings();
        }

        /// <summary>
        /// Handles LocationChanged event.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MainWindow_LocationChanged(object sender, EventArgs e)
        {
            SaveWindowSettings();
        }

        /// <summary>
        /// Handles Closed event.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MainWindow_Closed(object sender, EventArgs e)
        {
            // An IOException here is ignored so that closing never fails on it; other exceptions
            // are not caught.
            try
            {
                // This viewer's own process is counted, so one means no other viewer is running.
                if (Process.GetProcessesByName("TALTANOR.Viewer.XMLCodesViewer").Count() <= 1)
                {
                    // Stores the position minus 30, which LoadWindowsSettings adds back on the
                    // next start; size and the maximized flag are written only through
                    // SaveWindowSettings.
                    TALTANOR.Viewer.XMLCodesViewer.Properties.Settings.Default.WindowTop = Top - 30;
                    TALTANOR.Viewer.XMLCodesViewer.Properties.Settings.Default.WindowLeft = Left - 30;
                    TALTANOR.Viewer.XMLCodesViewer.Properties.Settings.Default.Save();
                }
            }
            catch (IOException)
            {
            }
        }

        /// <summary>
        /// Scrolls by the raw wheel delta, so one notch up (delta 120) moves the view 120 units up.
        /// The event is marked handled so it goes no further.
        /// </summary>
        private void ScrollViewer_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            //Hooking up the mouse wheel
            ScrollViewer scrollViewer = sender as ScrollViewer;
            // Acts only when attached to a ScrollViewer; any other sender leaves the event
            // unhandled.
            if (scrollViewer != null)
            {
                scrollViewer.ScrollToVerticalOffset(scrollViewer.VerticalOffset - e.Delta);
                e.Handled = true;
            }
        }
        #endregion

        #endregion
    }
}
