using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using TALTANOR.Common;


namespace TALTANOR.DataManagement.VisualComponents
{
    /// <summary>
    /// control that list snaponpreset files in a tabular view
    /// </summary>
    public class FilesListPresets : FilesListBase
    {
        public FilesListPresets() :
            base()
        {
            // This runs after the base constructor and adds the seven columns that UpdateUIText
            // and the width cache below depend on.
            InitializeComponent();

            // Restores the sort column and order saved by the last header click.
            m_listViewColumnSorter = new ListViewColumnSorter(1);
            m_listViewColumnSorter.Order = Properties.Settings.Default.PresetFilesSortOrder;
            m_listViewColumnSorter.SortColumn = Properties.Settings.Default.PresetFilesColumnToSort;
            ucFilesListView.ListViewItemSorter = m_listViewColumnSorter;

            //---update control text
            UpdateUIText();

            //--- cache the column min widths
            CacheMinimumColumnWidths();

            ucFilesListView.ColumnClick += new ColumnClickEventHandler(this.ucFilesListView_ColumnClick);
            // Hooked after the widths are cached, so the minimums exist before any resize is
            // checked.
            ucFilesListView.ColumnWidthChanged += new ColumnWidthChangedEventHandler(this.FilesListView_ColumnWidthChanged);
        }

        //---updates the user interface
        private void UpdateUIText()
        {
            // These indices must match the order of the sub items added in CreateListViewItem.
            ucFilesListView.Columns[0].Text = CommonStrings.Text_PresetFileName;
            ucFilesListView.Columns[1].Text = CommonStrings.Text_Modified;
            ucFilesListView.Columns[2].Text = CommonStrings.Text_FileSize;
            ucFilesListView.Columns[3].Text = CommonStrings.Text_Year;
            ucFilesListView.Columns[4].Text = CommonStrings.Text_Make;
            ucFilesListView.Columns[5].Text = CommonStrings.Text_Component;
            ucFilesListView.Columns[6].Text = CommonStrings.Text_Condition;
        }

        /// <summary>
        /// Handles the ColumnClick event of the ucFilesListView control.
        /// Sort the list when a column header is clicked.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.Forms.ColumnClickEventArgs"/> instance containing the event data.</param>
        private void ucFilesListView_ColumnClick(object sender, ColumnClickEventArgs e)
        {
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                ucFilesListView.BeginUpdate();
                // Clicking the current sort column again flips the order. Any order other than
                // Ascending, including None, becomes Ascending. A different column always starts
                // ascending.
                if (e.Column == m_listViewColumnSorter.SortColumn)
                {
                    if (m_listViewColumnSorter.Order == SortOrder.Ascending)
                    {
                        m_listViewColumnSorter.Order = SortOrder.Descending;
                    }
                    else
                    {
                        m_listViewColumnSorter.Order = SortOrder.Ascending;
                    }
                }
                else
                {
                    m_listViewColumnSorter.SortColumn = e.Column;
                    m_listViewColumnSorter.Order = SortOrder.Ascending;
                }
                ucFilesListView.Sort();
            }
            finally
            {
                // This is in finally, so redraw resumes, the cursor resets and the settings are
                // saved even if the sort throws.
                ucFilesListView.EndUpdate();
                Cursor.Current = Cursors.Default;
                //--- set the sort order into the settings
                Properties.Settings.Default.PresetFilesSortOrder = m_listViewColumnSorter.Order;
                Properties.Settings.Default.PresetFilesColumnToSort = m_listViewColumnSorter.SortColumn;
                Properties.Settings.Default.Save();
            }
        }

        /// <summary>
        /// Creates the list view item.
        /// </summary>
        /// <param name="file">The dortatro file</param>
        /// <returns>List view item corresponding to the dortatro file.</returns>
        protected override ListViewItem CreateListViewItem(DortatroFile file)
        {
            // --- we'll bail out here if the file is not a preset file
            if ((file.Type != DortatroFileType.Cascade) &&
                (file.Type != DortatroFileType.Preset))
            {
                // Only Preset and Cascade files are shown here, and null makes Add skip the file.
                // FilesListDortatroFiles rejects exactly these two types, so each file fits only
                // one of the two lists.
                return null;
            }

            ListViewItem item = base.CreateListViewItem(file);

            //---last modified
            item.SubItems.Add(new ListViewItem.ListViewSubItem(item, file.FileInfo.LastWriteTime.ToString()));
            //---size in KB
            decimal bytesCount = Convert.ToDecimal(file.FileInfo.Length);
            // Rounded up to whole KB. For example, 1 byte and 1024 bytes both show 1, 1025 bytes
            // shows 2, and an empty file shows 0.
            decimal blocksCount = Math.Ceiling(bytesCount / 1024);
            item.SubItems.Add(new ListViewItem.ListViewSubItem(item, blocksCount.ToString()));


            //--- parse the header POne only if skip is not specified
            ListViewItem.ListViewSubItem yearSubItem = new ListViewItem.ListViewSubItem(item, string.Empty);
            ListViewItem.ListViewSubItem makeSubItem = new ListViewItem.ListViewSubItem(item, string.Empty);
            ListViewItem.ListViewSubItem componentSubItem = new ListViewItem.ListViewSubItem(item, string.Empty);
            ListViewItem.ListViewSubItem conditionSubItem = new ListViewItem.ListViewSubItem(item, string.Empty);

            // All four sub items are added even when there is no header, left empty, so every
            // column keeps its position.
            if (file.ContainsHeaderInfo)
            {
                IHeaderInfo headerInfo = file.GetHeaderInfo();
                if (headerInfo != null)
                {
                    // A year of zero or less is shown blank.
                    if (headerInfo.Year > 0)
                    {
                        yearSubItem.Text = headerInfo.Year.ToString();
                    }
                    makeSubItem.Text = headerInfo.Make;
                    componentSubItem.Text = headerInfo.TestSensor;
                    conditionSubItem.Text = headerInfo.TestConditionResult;

                } // if Header Info



            } // if parse header
            item.SubItems.Add(yearSubItem);
            item.SubItems.Add(makeSubItem);
            item.SubItems.Add(componentSubItem);
            item.SubItems.Add(conditionSubItem);

            // This sits past the last column, so the full path stays on the item but is not
            // displayed in Details view.
            item.SubItems.Add(new ListViewItem.ListViewSubItem(item, file.FullPathName));

            switch (file.Type)
            {
                case DortatroFileType.Preset:     //"." or ".SNP":
                case DortatroFileType.Cascade:    //"Samples"
                    {
                        // Index 0 is the only image in this control's image list.
                        item.ImageIndex = 0;
                        break;
                    }

                //---unhandled types
            }

            return item;
        }
        //-----------------------------------------------------------------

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
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FilesListPresets));
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader3 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader4 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader5 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader6 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader7 = new System.Windows.Forms.ColumnHeader();
            this.m_FileImages = new System.Windows.Forms.ImageList(this.components);
            this.SuspendLayout();
            // 
            // ucFilesListView
            // 
            this.ucFilesListView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1,
            this.columnHeader2,
            this.columnHeader3,
            this.columnHeader4,
            this.columnHeader5,
            this.columnHeader6,
            this.columnHeader7});
            this.ucFilesListView.SmallImageList = this.m_FileImages;
            // 
            // columnHeader1
            // 
            this.columnHeader1.Text = "xPreset File Name";
            this.columnHeader1.Width = 130;
            // 
            // columnHeader2
            // 
            this.columnHeader2.Text = "xModified";
            this.columnHeader2.Width = 140;
            // 
            // columnHeader3
            // 
            this.columnHeader3.Text = "xFile Size (KB)";
            this.columnHeader3.Width = 90;
            // 
            // columnHeader4
            // 
            this.columnHeader4.Text = "xYear";
            // 
            // columnHeader5
            // 
            this.columnHeader5.Text = "xMake";
            // 
            // columnHeader6
            // 
            this.columnHeader6.Text = "xComponent";
            this.columnHeader6.Width = 120;
            // 
            // columnHeader7
            // 
            this.columnHeader7.Text = "xCondition";
            this.columnHeader7.Width = 70;
            // 
            // m_FileImages
            // 
            this.m_FileImages.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("m_FileImages.ImageStream")));
            this.m_FileImages.TransparentColor = System.Drawing.Color.Transparent;
            this.m_FileImages.Images.SetKeyName(0, "type_presets.png");

            // 
            // FilesListPresets
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.Name = "FilesListPresets";
            this.SelectedIndices = new int[0];
            this.ResumeLayout(false);
       
        }
        #endregion

        #region Private Fields
        private IContainer components;
        private ColumnHeader columnHeader1;
        private ColumnHeader columnHeader2;
        private ColumnHeader columnHeader3;
        private ColumnHeader columnHeader4;
        private ColumnHeader columnHeader5;
        private ColumnHeader columnHeader6;
        private ColumnHeader columnHeader7;
        private ImageList m_FileImages;
        #endregion
    }
}
