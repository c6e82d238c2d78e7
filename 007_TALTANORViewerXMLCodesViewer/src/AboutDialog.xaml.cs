using System;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using TALTANOR.Viewer.XMLCodesViewer.Helpers;
using TALTANOR.Viewer.XMLCodesViewer.Properties;

namespace TALTANOR.Viewer.XMLCodesViewer
{
    /// <summary>
    /// Interaction logic for the About Dialog
    /// </summary>
    public partial class AboutDialog : Window
    {
        /// <summary>
        /// Set the View's initial state.
        /// </summary>
        protected AboutDialog()
        {
            // Kept protected, so callers outside derived types must use the overload that sets an
            // owner.
            InitializeComponent();
        }


        /// <summary>
        /// AboutDialog Constructor
        /// </summary>
        /// <param name="parent"></param>
        public AboutDialog(Window parent) : this()
        {
            // Use the Owner property to ensure that this window is always above
            // its parent window.
            Owner = parent;

            BitmapImage logo = new BitmapImage();
            Assembly thisAssembly = Assembly.GetExecutingAssembly();
            // The name is namespace, folder and file joined by dots. Renaming any of them makes
            // this return null, and EndInit then throws.
            Stream resourceStream = thisAssembly.GetManifestResourceStream(
                "TALTANOR.Viewer.XMLCodesViewer.Images.about_graphic.png");
            // StreamSource must be set between BeginInit and EndInit for the image to load from
            // it.
            logo.BeginInit();
            logo.StreamSource = resourceStream;
            logo.EndInit();
            ImgBanner.Source = logo;
        }

        /// <summary>
        /// Gets the Product title
        /// </summary>
        public static string ProductTitle
        {
            // The title reuses the About menu item's text.
            get { return string.Format("{0}", Properties.Resources.Text_MainWindow_MenuItem_About); }
        }

        /// <summary>
        /// Gets the Product icon
        /// </summary>
        public static ImageSource ProductIcon
        {
            get
            {
                ImageSource ret;
                Assembly thisAssembly = Assembly.GetExecutingAssembly();
                // The Icon and its stream are disposed once converted; only the returned
                // ImageSource is kept.
                using (Stream resourceStream =
                    thisAssembly.GetManifestResourceStream(
                        "TALTANOR.Viewer.XMLCodesViewer.Images.codeview_32x32.ico"))
                using (Icon productIcon = new Icon(resourceStream))
                {
                    ret = CommonUtilities.IconToImageSource(productIcon);
                }
                return ret;
            }
        }

        /// <summary>
        /// Gets the version information for the application.
        /// </summary>
        public static string Version
        {
            get
            {
                // Default version is empty
                string version = string.Empty;

                // Get the version information from the application manifest.
                // If this value cannot be retrieved, an empty string will be used.
                Version appVersion = Assembly.GetExecutingAssembly().GetName().Version;
                // If no version is found, an empty string is shown.
                if (appVersion != null)
                {
                    version = string.Format("{0} - {1}", Properties.Resources.Text_Version, appVersion);
                }

                return version;
            }
        }

        /// <summary>
        /// Gets the product name.
        /// </summary>
        public static string Product
        {
            get { return Properties.Resources.Text_MainWindow_Title; }
        }

        /// <summary>
        /// Gets the copyright information for the product.
        /// </summary>
        public static string Copyright
        {
            // The year is read each time the property is read, so it shows the current year at run
            // time.
            get { return string.Format("© {0} {1}", DateTime.Now.Year, Company); }
        }

        /// <summary>
        /// Gets the rights statement for the product.
        /// </summary>
        public static string RightsStatement
        {
            get { return Properties.Resources.Text_CopyrightRightsStatement; }
        }

        /// <summary>
        /// Gets the company information for the product.
        /// </summary>
        public static string Company
        {
            get { return Properties.Resources.Text_CompanyName; }
        }

        public static string OkButtonText
        {
            get { return Properties.Resources.Text_OK_Button; }
        }
    }
}
