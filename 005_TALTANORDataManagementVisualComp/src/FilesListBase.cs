using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using TALTANOR.Common;

namespace TALTANOR.DataManagement.VisualComponents
{
    /// <summary>
    /// Event Args for any usercontrol that displays DortatroFile types
    /// </summary>
    public class FileListEventArgs : EventArgs
    {
        //--- field
        private DortatroFile m_file;

        /// <summary>
        /// Gets the file. Readonly property
        /// </summary>
        /// <value>The file.</value>
        public DortatroFile File
        {
            get { return m_file; }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="FileListEventArgs"/> class.
        /// </summary>
        /// <param name="file">The file.</param>
        public FileListEventArgs(DortatroFile file)
        {
            // The args only expose File through a getter, so handlers cannot replace the file
            // being reported.
            m_file = file;
        }
    }

    /// <summary>
    /// Control to list snaponfiles in a tabular view
    /// </summary>
    public class FilesListBase : UserControl, ICollection<DortatroFile>
    {
        //--- events

        /// <summary>
        /// File added to list event
        /// </summary>
        public event EventHandler FileAdded;
        /// <summary>
        /// File removed from list event
        /// </summary>
        public event EventHandler FileRemoved;
        /// <summary>
        /// Change in selected file in list event
        /// </summary>
        public event EventHandler SelectionChanged;
        /// <summary>
        /// Event raised when a file is activated by user through a double click
        /// </summary>
        public event EventHandler<FileListEventArgs> FileActivated;
        //--- fields
        //---list view column sorter class
        protected ListViewColumnSorter m_listViewColumnSorter = new ListViewColumnSorter();
        //---array of cached column widths
        protected int[] m_minimumColumnWidths;

        /// <summary>
        /// Initializes a new instance of the <see cref="FilesListBase"/> class.
        /// </summary>
        public FilesListBase()
        {
            // The base designer adds no columns, so the widths cached here form an empty array.
            // Derived controls add their columns and then cache again.
            InitializeComponent();
            //---cache the column widths
            CacheMinimumColumnWidths();

            // Relayed so callers can subscribe to this control instead of the inner list view.
            ucFilesListView.SelectedIndexChanged += new EventHandler(ucFilesListView_SelectedIndexChanged);
        }

        /// <summary>
        /// Creates the list view item.
        /// </summary>
        /// <param name="file">The dortatro file.</param>
        /// <returns>List view item corresponding to the dortatro file.</returns>
        protected virtual ListViewItem CreateListViewItem(DortatroFile file)
        {
            // Tag holds the DortatroFile that every lookup in this class reads back. Overrides add
            // sub items after this call, or return null to reject a file.
            ListViewItem item = new ListViewItem(file.Name);
            item.ToolTipText = file.FileInfo.Name;
            item.Tag = file;
            //---We will return here since the base class does not have sub items
            return item;
        }

        /// <summary>
        /// Refresh the control 
        /// </summary>
        public override void Refresh()
        {
            ucFilesListView.Refresh();
            base.Refresh();
        }

        /// <summary>
        /// Gets or sets the <see cref="TALTANOR.Common.DortatroFile"/> at the specified index.
        /// </summary>
        /// <value>The <see cref="TALTANOR.Common.DortatroFile"/>.</value>
        public DortatroFile this[int index]
        //--- get or set a snaponfile based on its index in the underlying listview
        {
            get
            {
                try
                {
                    // Returns null when the item's Tag is not a DortatroFile. An index outside the
                    // list throws ArgumentOutOfRangeException.
                    return ucFilesListView.Items[index].Tag as DortatroFile;
                }
                catch (InvalidCastException)
                {
                    throw;
                }
            }
            set
            {
                // Only the Tag is replaced; the row text and sub items still show the earlier
                // file.
                ucFilesListView.Items[index].Tag = value;
            }
        }

        /// <summary>
        /// Gets the selected files.
        /// </summary>
        /// <value>The selected files.</value>
        public List<DortatroFile> SelectedFiles
        {
            get
            {
                // A new list is built on each call, in the order of the list view's selected
                // items. Changing it does not change the selection.
                List<DortatroFile> files = new List<DortatroFile>();
                foreach (ListViewItem item in ucFilesListView.SelectedItems)
                {
                    files.Add(item.Tag as DortatroFile);
                }

                return files;
            }
        }

        /// <summary>
        /// Gets the selected indices.
        /// </summary>
        /// <value>The selected indices.</value>
        public int[] SelectedIndices
        {
            get
            {
                int[] indices = new int[ucFilesListView.SelectedIndices.Count];
                for (int i = 0; i < ucFilesListView.SelectedIndices.Count; i++)
                {
                    indices[i] = ucFilesListView.SelectedIndices[i];
                }
                return indices;
            }
            set
            {
                // The given indices replace the selection rather than add to it, and an empty
                // array just clears it. An index out of range throws after the clear, leaving only
                // the earlier indices selected.
                ucFilesListView.SelectedItems.Clear();
                foreach (int i in value)
                {
                    ucFilesListView.Items[i].Selected = true;
                }
            }
        }

        /// <summary>
        /// Finds the specified file.
        /// </summary>
        /// <param name="file">The file.</param>
        /// <returns>Returns the file index if found else returns -1</returns>
        public int Find(DortatroFile file)
        {
            // A linear scan that compares by reference, since Tag is typed object. The first match
            // wins.
            foreach (ListViewItem item in ucFilesListView.Items)
            {
                if (item.Tag == file)
                {
                    return item.Index;
                }
            }

            return (-1);
        }

        /// <summary>
        /// Selects the file.
        /// </summary>
        /// <param name="index">The index.</param>
        public void SelectFile(int index)
        {
            try
            {
                // An index at or past the end is ignored. A negative index throws inside the try
                // and is swallowed. Files already selected stay selected.
                if (index < ucFilesListView.Items.Count)
                {
                    ucFilesListView.Items[index].Selected = true;
                    ucFilesListView.Items[index].EnsureVisible();
                }
            }
            catch (Exception)
            {
                string message = "Exception at FileListBase:SelectFile() " +
                                   "index=" + index +
                                   " ItemsCount=" + ucFilesListView.Items.Count;
            }
        }

        /// <summary>
        /// Selects the file.
        /// </summary>
        /// <param name="file">The file.</param>
        public void SelectFile(DortatroFile file)
        {
            int index = Find(file);
            if (index >= 0)
            {
                SelectFile(index);
            }
        }

        /// <summary>
        /// De-selects the file.
        /// </summary>
        /// <param name="index">The index.</param>
        public void DeSelectFile(int index)
        {
            // There is no range check, so an index outside the list throws.
            ucFilesListView.Items[index].Selected = false;
        }

        /// <summary>
        /// De-selects the file.
        /// </summary>
        /// <param name="file">The file.</param>
        public void DeSelectFile(DortatroFile file)
        {
            int index = Find(file);
            if (index >= 0)
            {
                DeSelectFile(index);
            }
        }

        /// <summary>
        /// Handles the SelectedIndexChanged event of the ucFilesListView control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void ucFilesListView_SelectedIndexChanged(object sender, EventArgs e)
        {
            // ListView raises SelectedIndexChanged once for each item whose selection changes, so
            // selecting several files raises this several times.
            if (SelectionChanged != null)
            {
                SelectionChanged(this, e);
            }
        }

        /// <summary>
        /// Caches the width of the minimum column.
        /// </summary>
        protected void CacheMinimumColumnWidths()
        {
            // Widths are read as they stand when this is called and become the minimums enforced
            // on resize. Call it again after columns are added. A column with no width set uses
            // the ListView default of 60.
            m_minimumColumnWidths = new int[ucFilesListView.Columns.Count];
            for (int i = 0; i < ucFilesListView.Columns.Count; i++)
            {
                m_minimumColumnWidths[i] = ucFilesListView.Columns[i].Width;
            }
        }

        /// <summary>
        /// Handles the ColumnWidthChanged event of the FilesListView control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.Forms.ColumnWidthChangedEventArgs"/> instance containing the event data.</param>
        protected void FilesListView_ColumnWidthChanged(object sender, ColumnWidthChangedEventArgs e)
        {
            // Narrowing a column below its cached width snaps it back. Setting the width here
            // raises this event again, but the width then equals the minimum, so it stops.
            if (ucFilesListView.Columns[e.ColumnIndex].Width < m_minimumColumnWidths[e.ColumnIndex])
            {
                ucFilesListView.Columns[e.ColumnIndex].Width = m_minimumColumnWidths[e.ColumnIndex];
            }

        }

        #region ICollection<DortatroFile> Members

        /// <summary>
        /// Adds the specified file to the list
        /// </summary>
        /// <param name="item">The item.</param>
        public void Add(DortatroFile item)
        {
            // This must run before the insert. Derived lists return null for file types they do
            // not show, and then nothing is added and no event is raised. A null file throws here.
            ListViewItem dortatroFileItem = CreateListViewItem(item);
            if (dortatroFileItem == null)
            {
                return;
            }
            // Set again so the Tag is the added file even if an override stored something else.
            dortatroFileItem.Tag = item;
            ucFilesListView.Items.Add(dortatroFileItem);
            //---raise FileAdded event
            if (FileAdded != null)
            {
                FileAdded(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Removes the specified file from the list
        /// </summary>
        /// <param name="item">The item.</param>
        /// <returns>Returns true if file is removed else returns false.</returns>
        public bool Remove(DortatroFile item)
        {
            if (!Contains(item))
                return false;

            foreach (ListViewItem removeItem in ucFilesListView.Items)
            {
                if (removeItem.Tag == item)
                {
                    try
                    {
                        // An exception from the removal or from a FileRemoved handler makes the
                        // method return false.
                        ucFilesListView.Items.Remove(removeItem);

                        //---raise FileRemoved event
                        if (FileRemoved != null)
                        {
                            FileRemoved(this, EventArgs.Empty);
                        }
                    }
                    catch (Exception)
                    {
                        return false;
                    }
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Clears this instance.
        /// </summary>
        public void Clear()
        {
            foreach (ListViewItem listViewItem in ucFilesListView.Items)
            {
                Remove(listViewItem.Tag as DortatroFile);
            }
        }

        /// <summary>
        /// Determines whether the specified file is in this instance.
        /// </summary>
        /// <param name="item">The file.</param>
        /// <returns>
        /// 	<c>true</c> if the specified file is in this instance; otherwise, <c>false</c>.
        /// </returns>
        public bool Contains(DortatroFile item)
        {
            // Compares by reference on Tag, so a null argument matches an item whose Tag is null.
            foreach (ListViewItem listViewItem in ucFilesListView.Items)
            {
                if (listViewItem.Tag == item)
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Copies to.
        /// </summary>
        /// <param name="array">The array.</param>
        /// <param name="arrayIndex">Index of the array.</param>
        public void CopyTo(DortatroFile[] array, int arrayIndex)
        {
            // A null array or a negative index copies nothing. Otherwise the array must have room
            // for Count items from arrayIndex.
            if (array == null || arrayIndex < 0)
                return;

            foreach (ListViewItem item in ucFilesListView.Items)
            {
                array[arrayIndex] = item.Tag as DortatroFile;
                arrayIndex++;
            }
        }

        /// <summary>
        /// Gets the count. Readonly.
        /// </summary>
        /// <value>The count.</value>
        public int Count
        {
            get
            {
                return ucFilesListView.Items.Count;
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is read only. Readonly
        /// </summary>
        /// <value>
        /// 	<c>true</c> if this instance is read only; otherwise, <c>false</c>.
        /// </value>
        public bool IsReadOnly
        {
            get
            {
                return false;
            }
        }
        #endregion

        #region IEnumerable<DortatroFile> Members

        /// <summary>
        /// Returns the Iterator for the collection
        /// </summary>
        /// <returns>Returns an enumerator.</returns>
        public IEnumerator<DortatroFile> GetEnumerator()
        {
            // A read-only snapshot, so callers may Add or Remove while iterating without breaking
            // the loop.
            List<DortatroFile> dortatroFiles = new List<DortatroFile>(ucFilesListView.Items.Count);
            foreach (ListViewItem item in ucFilesListView.Items)
            {
                dortatroFiles.Add(item.Tag as DortatroFile);
            }
            return dortatroFiles.AsReadOnly().GetEnumerator();
        }
        #endregion

        #region IEnumerable Members

        /// <summary>
        /// Returns the enumerator for the underlying collection
        /// </summary>
        /// <returns>Returns the enumerator.</returns>
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            // Yields the DortatroFile tags, as the generic enumerator does.
            return GetEnumerator();
        }
        #endregion

        /// <summary>
        /// Begins the update.
        /// </summary>
        public void BeginUpdate()
        {
            // Pair each call with EndUpdate. Redraw is held off in between, which speeds up a run
            // of Add calls.
            ucFilesListView.BeginUpdate();
        }

        /// <summary>
        /// Ends the update.
        /// </summary>
        public void EndUpdate()
        {
            ucFilesListView.EndUpdate();
        }

        /// <summary>
        /// Handles the ItemDrag event of the ucFilesListView control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.Forms.ItemDragEventArgs"/> instance containing the event data.</param>
        private void ucFilesListView_ItemDrag(object sender, ItemDragEventArgs e)
        {
            //---create a copy of the selected files
            List<DortatroFile> plainCopy = new List<DortatroFile>(SelectedFiles);
            // The copy is what the drop target receives, so later selection changes do not alter
            // it. Nothing is dragged when no file is selected.
            if (plainCopy.Count > 0)
            {
                // DoDragDrop returns only after the drop completes or is cancelled.
                DoDragDrop(plainCopy, DragDropEffects.Copy | DragDropEffects.Move);
            }
        }

        /// <summary>
        /// Handles the KeyDown event of the ucFilesListView control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.Forms.KeyEventArgs"/> instance containing the event data.</param>
        private void ucFilesListView_KeyDown(object sender, KeyEventArgs e)
        {
            // --- let's the form pick the event
            //    This overcomes the need to have to caputure the click on subcontrols
            OnKeyDown(e);
        }

        /// <summary>
        /// Handles the MouseDoubleClick event of the ucFilesListView control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.Forms.MouseEventArgs"/> instance containing the event data.</param>
        private void ucFilesListView_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            // Left and right double clicks both activate. A double click on empty space finds no
            // item and is ignored.
            if (e.Button == MouseButtons.Left || e.Button == MouseButtons.Right)
            {
                ListViewItem item = ucFilesListView.GetItemAt(e.X, e.Y);
                if (item != null && item.Tag is DortatroFile)
                {
                    DortatroFile file = item.Tag as DortatroFile;
                    if (FileActivated != null)
                    {
                        FileActivated(this, new FileListEventArgs(file));
                    }
                }
            }
        }

        /// <summary>
        /// Handles the Scroll event of the ucFilesListView control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void ucFilesListView_Scroll(object sender, EventArgs e)
        {
            ucFilesListView.Refresh();
        }

        /// <summary>
        /// Releases unmanaged and - optionally - managed resources
        /// </summary>
        /// <param name="disposing"><c>true</c> to release both managed and unmanaged resources; <c>false</c> to release only unmanaged resources.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.ucFilesListView = new TALTANOR.DataManagement.VisualComponents.FilesListView();
            this.SuspendLayout();
            // 
            // ucFilesListView
            // 
            this.ucFilesListView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ucFilesListView.FixedStringForLastItem = null;
            this.ucFilesListView.FullRowSelect = true;
            this.ucFilesListView.GridLines = true;
            this.ucFilesListView.HideSelection = false;
            this.ucFilesListView.Location = new System.Drawing.Point(0, 0);
            this.ucFilesListView.Name = "ucFilesListView";
            this.ucFilesListView.Order = System.Windows.Forms.SortOrder.None;
            this.ucFilesListView.ShowItemToolTips = true;
            this.ucFilesListView.Size = new System.Drawing.Size(859, 444);
            this.ucFilesListView.SortColumn = -1;
            this.ucFilesListView.Sorting = System.Windows.Forms.SortOrder.Ascending;
            this.ucFilesListView.TabIndex = 0;
            this.ucFilesListView.UseCompatibleStateImageBehavior = false;
            this.ucFilesListView.View = System.Windows.Forms.View.Details;
            this.ucFilesListView.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.ucFilesListView_MouseDoubleClick);
            this.ucFilesListView.Scroll += new System.EventHandler(this.ucFilesListView_Scroll);
            this.ucFilesListView.KeyDown += new System.Windows.Forms.KeyEventHandler(this.ucFilesListView_KeyDown);
            this.ucFilesListView.ItemDrag += new System.Windows.Forms.ItemDragEventHandler(this.ucFilesListView_ItemDrag);
            // 
            // FilesListBase
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.ucFilesListView);
            this.Name = "FilesListBase";
            this.Size = new System.Drawing.Size(859, 444);
            this.ResumeLayout(false);

        }
        #endregion

        #region Component Fields
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Protected so derived controls can add their columns and hook the sort and width events.
        /// </summary>
        protected FilesListView ucFilesListView;
        #endregion
    }
}
