/*
 * Wraps another document paginator so that each printed page gets a header with the page number at
 * left, the vehicle text centred and the date at right. The constructor sets the flow document's
 * padding and column layout, leaving 75 units free at the top. GetPage then asks the inner
 * paginator for the page and places a drawn header visual over it. Page count, size and source are
 * passed straight through to the inner paginator, so this wrapper adds headers without changing
 * the pagination.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Media;
using TALTANOR.Viewer.XMLCodesViewer.Properties;

namespace TALTANOR.Viewer.XMLCodesViewer.Helpers
{
    /// <summary>
    /// A Document Paginator that builds up the pages of the document for printing
    /// </summary>
    public class CodesFileDocumentPaginator : DocumentPaginator
    {
        /// <summary>
        /// Inner paginator that does the real layout; every page, count and size comes from it.
        /// </summary>
        private readonly DocumentPaginator _paginator;
        private readonly FlowDocument _documentToPaginate;
        /// <summary>
        /// Header texts, drawn exactly as given on every page.
        /// </summary>
        private readonly string _dateText;
        private readonly string _vehicleText;
        /// <summary>
        /// Used only to place and bound the header text; the page size itself comes from the inner
        /// paginator.
        /// </summary>
        private readonly double _printerWidth;
        private readonly double _printerHeight;
        /// <summary>
        /// Font, padding and header size are read from application settings once, when the
        /// paginator is built, so later setting changes don't reach an existing instance.
        /// </summary>
        private readonly Typeface _typeface = new Typeface(Settings.Default.FontFamilyName);
        private readonly double _pagePaddingValue = Settings.Default.PagePadding;
        private readonly double _headerFontSize = Settings.Default.HeaderFontSize;

        public CodesFileDocumentPaginator(DocumentPaginator paginator, FlowDocument documentToPaginate,
            String dateText, String vehicleText,
            double printerHeight, double printerWidth)
        {
            _paginator = paginator;
            _documentToPaginate = documentToPaginate;

            _dateText = dateText;
            _vehicleText = vehicleText;

            _printerHeight = printerHeight;
            _printerWidth = printerWidth;

            // Top padding of 75 keeps the content clear of the header area, side padding of zero
            // gives the content the full width, and the bottom uses the configured padding.
            _documentToPaginate.PagePadding = new Thickness(0, 75, 0, _pagePaddingValue);
            _documentToPaginate.ColumnGap = 0;
            // With a zero gap the column width equals the document's page width, so one column
            // spans the page.
            _documentToPaginate.ColumnWidth = _documentToPaginate.PageWidth - _documentToPaginate.ColumnGap;
        }

        /// <summary>
        /// Builds each page from two visuals: the inner page first and the header second, so the
        /// header is drawn above any content it overlaps.
        /// </summary>
        public override DocumentPage GetPage(int pageNumber)
        {
            // Page numbers from the paginator are zero-based.
            DocumentPage page = _paginator.GetPage(pageNumber);
            ContainerVisual newPage = new ContainerVisual();
            newPage.Children.Add(page.Visual);

            DrawingVisual header = new DrawingVisual();
            using (DrawingContext headerDC = header.RenderOpen())
            {
                // The label shows pageNumber + 1 because page indexes start at 0, so index 0
                // prints as page 1.
                FormattedText leftHeaderText =
                    new FormattedText(String.Format("{0}: {1}", Resources.Text_Page, (pageNumber + 1)),
                        CultureInfo.CurrentCulture, FlowDirection.LeftToRight, _typeface, _headerFontSize, Brushes.Black)
                    {
                        // Text is bounded by the page size less padding; for example, with a width
                        // of 816 and padding of 48, text wraps beyond 720 units. All three header
                        // parts use the same bounds.
                        MaxTextHeight = (_printerHeight - _pagePaddingValue),
                        MaxTextWidth = (_printerWidth - (_pagePaddingValue * 2))
                    };

                FormattedText centerHeaderText =
                    new FormattedText(_vehicleText, CultureInfo.CurrentCulture,
                        FlowDirection.LeftToRight, _typeface, _headerFontSize, Brushes.Black)
                    {
                        MaxTextHeight = (_printerHeight - _pagePaddingValue),
                        MaxTextWidth = (_printerWidth - (_pagePaddingValue * 2))
                    };

                FormattedText rightHeaderText =
                    new FormattedText(String.Format("{0}: {1}", Resources.Text_Date, _dateText),
                        CultureInfo.CurrentCulture,
                        FlowDirection.LeftToRight, _typeface, _headerFontSize, Brushes.Black)
                    {
                        MaxTextHeight = (_printerHeight - _pagePaddingValue),
                        MaxTextWidth = (_printerWidth - (_pagePaddingValue * 2))
                    };

                // The left part sits one padding in from both the top and the left edge.
                headerDC.DrawText(leftHeaderText, new Point(_pagePaddingValue, _pagePaddingValue));

                // The centre x is half of the width left over by the text; for a width of 816 and
                // text 200 wide, x = 308. Padding is not subtracted here.
                headerDC.DrawText(centerHeaderText,
                    new Point(((_printerWidth - centerHeaderText.Width) / 2), _pagePaddingValue));

                // The right part ends one padding in from the right edge; for a width of 816, text
                // 150 wide and padding of 48, x = 618.
                headerDC.DrawText(rightHeaderText,
                    new Point((_printerWidth - rightHeaderText.Width - _pagePaddingValue),
                        _pagePaddingValue));
            }
            newPage.Children.Add(header);

            // Only the composed visual is passed on, so the inner page's size and boxes are not
            // carried over to the new page.
            return new DocumentPage(newPage);
        }

        #region Derived from DocumentPaginator

        /// <summary>
        /// Indicates whether all page content has been formatted and paginated.
        /// </summary>
        public override bool IsPageCountValid
        {
            // Pagination state and page count come from the inner paginator, so adding headers
            // never changes the number of pages.
            get { return _paginator.IsPageCountValid; }
        }

        /// <summary>
        /// Returns a count of the number of pages that have been formatted.
        /// </summary>
        public override int PageCount
        {
            get { return _paginator.PageCount; }
        }

        /// <summary>
        /// Returns the suggested size for each page.
        /// </summary>
        public override Size PageSize
        {
            get { return _paginator.PageSize; }
            // Setting the size resizes the inner paginator's pages, but the header bounds given to
            // the constructor stay as they were.
            set { _paginator.PageSize = value; }
        }

        /// <summary>
        /// The source content to be paginated.
        /// </summary>
        public override IDocumentPaginatorSource Source
        {
            get { return _paginator.Source; }
        }
        #endregion
    }
}
