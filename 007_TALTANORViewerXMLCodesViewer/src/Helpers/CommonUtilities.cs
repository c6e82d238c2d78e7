using System;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace TALTANOR.Viewer.XMLCodesViewer.Helpers
{
    /// <summary>
    /// Common Utilities static class
    /// </summary>
    public static class CommonUtilities
    {
        /// <summary>
        /// The Column Width Converter
        /// </summary>
        /// <param name="width">The column width</param>
        /// <returns>The column width converted to a GridLength</returns>
        public static GridLength ColumnWidthConverter(double width)
        {
            // The number becomes a pixel GridLength, e.g. 120 gives 120 pixels rather than Auto or
            // star.
            GridLengthConverter gridLengthConverter = new GridLengthConverter();
            return (GridLength)gridLengthConverter.ConvertFromString(width.ToString());
        }

        /// <summary>
        /// Converts an Icon to an ImageSource
        /// </summary>
        /// <param name="icon">The Icon image being converted</param>
        /// <returns>The Icon represented as an ImageSource.</returns>
        public static ImageSource IconToImageSource(System.Drawing.Icon icon)
        {
            ImageSource ret;
            // Int32Rect.Empty takes the whole icon. Callers dispose the Icon as soon as this
            // returns.
            ret = Imaging.CreateBitmapSourceFromHIcon(icon.Handle, Int32Rect.Empty,
                                                      BitmapSizeOptions.FromEmptyOptions());
            return ret;
        }
    }
}
