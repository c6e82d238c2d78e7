using System.Windows.Forms;
using System.Collections;
using System;

namespace TALTANOR.DataManagement.VisualComponents
{
    // Implements the three way comparison operator.
    public class ListViewColumnSorter : IComparer
    {
        /// <summary>
        /// Specifies the column to be sorted
        /// </summary>
        private int ColumnToSort;

        /// <summary>
        /// Specifies the order in which to sort (i.e. 'Ascending').
        /// </summary>
        private SortOrder OrderOfSort;

        /// <summary>
        /// Added to the column number to choose the comparison. The presets list has no type
        /// column, so its date and size columns sit one to the left and it uses 1.
        /// </summary>
        private int ColumnShift;

        /// <summary>
        /// Class constructor.
        /// </summary>
        public ListViewColumnSorter()
        {
           
        }

        /// <summary>
        /// Class constructor for a list whose columns are shifted left by columnShift.
        /// </summary>
        public ListViewColumnSorter(int columnShift)
        {
            ColumnShift = columnShift;
        }

        /// <summary>
        /// This method is inherited from the IComparer interface.  It compares the two objects passed.
        /// </summary>
        /// <param name="x">First object to be compared</param>
        /// <param name="y">Second object to be compared</param>
        /// <returns>The result of the comparison. "0" if equal, negative if 'x' is less than 'y' and positive if 'x' is greater than 'y'</returns>
        public int Compare(object x, object y)
        {
            // Stays 0 when a size or date cell fails to parse, so such rows compare as equal.
            int compVal = 0;
            ListViewItem listviewX;
            ListViewItem listviewY;
            // Both arguments must be ListViewItem; any other object throws InvalidCastException
            // here.
            listviewX = (ListViewItem)x;
            listviewY = (ListViewItem)y;
            switch (ColumnToSort + ColumnShift)
            {                
                case 3:
                    //compare file sizes
                    long sizeX;
                    long sizeY;

                    try
                    {
                        // Sizes are compared as numbers, not text. As text "1024" sorts before
                        // "300"; as numbers 300 sorts before 1024.
                        sizeX = Convert.ToInt64(listviewX.SubItems[ColumnToSort].Text);
                        sizeY = Convert.ToInt64(listviewY.SubItems[ColumnToSort].Text);
                        if (sizeX < sizeY)
                        {
                            compVal = -1;
                        }
                        else if (sizeX > sizeY)
                        {
                            compVal = 1;
                        }
                        else
                        {
                            compVal = 0;
                        }
                    }
                    catch (Exception )
                    {
                        // Returns before the order check, so an unparsable size gives 0 in both
                        // ascending and descending order.
                        return compVal;
                    }
                    break;
                case 2:
                    //compare file dates
                    DateTime dtX;
                    DateTime dtY;

                    try
                    {
                        // Parsing uses the current culture, so the date text must match the format
                        // the current culture expects.
                        dtX = DateTime.Parse(listviewX.SubItems[ColumnToSort].Text);
                        dtY = DateTime.Parse(listviewY.SubItems[ColumnToSort].Text);
                        compVal = DateTime.Compare(dtX, dtY);
                    }
                    catch (Exception )
                    {
                        
                    }
                    break;
                case 0:
                // Column 0, 1 and any other index use the natural file-name comparison. There is
                // no try here, so the column index must exist in both rows' sub-items.
                default:
                    //compare file names
                    //SL-291 Sorting the files according to filenumber
                    FileNameNaturalComparer compare = new FileNameNaturalComparer();
                    compVal = compare.Compare(listviewX.SubItems[ColumnToSort].Text, listviewY.SubItems[ColumnToSort].Text);
                    break;
            }
            // SortOrder.None, the default until Order is set, makes every pair compare equal.
            if (OrderOfSort == SortOrder.Ascending)
            {
                return compVal;
            }
            else if (OrderOfSort == SortOrder.Descending)
            {
                // Negating reverses the result: the -1, 0 or 1 from the size branch becomes 1, 0
                // or -1.
                return (-compVal);
            }
            else
            {
                return 0;
            }
        }

        /// <summary>
        /// Gets or sets the number of the column to which to apply the sorting operation (Defaults to '0').
        /// </summary>
        public int SortColumn
        {
            set
            {
                ColumnToSort = value;
            }
            get
            {
                return ColumnToSort;
            }
        }

        /// <summary>
        /// Gets or sets the order of sorting to apply (for example, 'Ascending' or 'Descending').
        /// </summary>
        public SortOrder Order
        {
            set
            {
                OrderOfSort = value;
            }
            get
            {
                return OrderOfSort;
            }
        }

    }
}
