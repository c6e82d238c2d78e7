using System;
using System.Windows.Forms;

namespace TALTANOR.DataManagement.VisualComponents
{
    /// <summary>
    /// List view of the file lists. It keeps the sort column and order, and raises Scroll when
    /// the list scrolls.
    /// </summary>
    public class FilesListView : ListView
    {
        private const int WM_HSCROLL = 0x114;
        private const int WM_VSCROLL = 0x115;
        private const int WM_MOUSEWHEEL = 0x20A;

        /// <summary>
        /// Raised when the list is scrolled.
        /// </summary>
        public event EventHandler Scroll;

        /// <summary>
        /// Text of a fixed last item; null for none.
        /// </summary>
        public string FixedStringForLastItem { get; set; }

        /// <summary>
        /// Gets or sets the sort order.
        /// </summary>
        public SortOrder Order { get; set; }

        /// <summary>
        /// Gets or sets the sort column; -1 for none.
        /// </summary>
        public int SortColumn { get; set; }

        protected override void WndProc(ref Message m)
        {
            base.WndProc(ref m);
            if ((m.Msg == WM_HSCROLL || m.Msg == WM_VSCROLL || m.Msg == WM_MOUSEWHEEL) && Scroll != null)
            {
                Scroll(this, EventArgs.Empty);
            }
        }
    }
}
