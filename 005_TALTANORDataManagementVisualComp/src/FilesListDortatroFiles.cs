/*
 * Shows every file except Preset and Cascade types as a row under eight localized columns: name,
 * type, modified time, size in KB, and year, make, component and condition from the file's header
 * info. The constructor adds the columns, restores the sort column and order saved in settings,
 * caches each column's starting width as its minimum, and hooks header clicks and width changes.
 * Each column click flips or resets the sort, re-sorts the view and saves the new choice back to
 * settings. CreateListViewItem builds one row per file; the base class's Add calls it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using TALTANOR.Common;


namespace TALTANOR.DataManagement.VisualComponents
{
    /// <summary>
    /// List Dortatro files in a tabular view
    /// </summary>
    public class FilesListDortatroFiles : FilesListBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="FilesListDortatroFiles"/> class.
        /// </summary>
        public FilesListDortatroFiles()
        {
            // The base constructor has already run and cached widths while the view still had no
            // columns. The eight columns exist only from this call on, so the widths are cached
            // again below.
            InitializeComponent();

            // --- set last sort order
            m_listViewColumnSorter.Order = Properties.Settings.Default.DortaTroFilesSortOrder; 
            m_listViewColumnSorter.SortColumn = Properties.Settings.Default.DortaTroFilesColumnToSort;
            // Assigning the sorter makes the ListView sort the rows with it right away, using the
            // column and order just read from settings.
            ucFilesListView.ListViewItemSorter = m_listViewColumnSorter;

            //---update control text
            UpdateUIText();

            //--- cache the column min wwidths
            CacheMinimumColumnWidths();

            ucFilesListView.ColumnClick += new ColumnClickEventHandler(this.ucFilesListView_ColumnClick);
            // The shared handler pushes a column back to its cached width whenever it is dragged
            // narrower. For example, if the Type column is dragged from 67 to 40, it is set back
            // to 67.
            ucFilesListView.ColumnWidthChanged += new ColumnWidthChangedEventHandler(this.FilesListView_ColumnWidthChanged);
        }

        //---updates the user interface
        private void UpdateUIText()
        {
            // These indexes follow the order in which InitializeComponent adds the headers. The
            // designer texts that start with "x" are replaced by the localized ones here.
            ucFilesListView.Columns[0].Text = CommonStrings.Text_FileName;
            ucFilesListView.Columns[1].Text = CommonStrings.Text_Type;
            ucFilesListView.Columns[2].Text = CommonStrings.Text_Modified;
            ucFilesListView.Columns[3].Text = CommonStrings.Text_FileSize;
            ucFilesListView.Columns[4].Text = CommonStrings.Text_Year;
            ucFilesListView.Columns[5].Text = CommonStrings.Text_Make;
            ucFilesListView.Columns[6].Text = CommonStrings.Text_Component;
            ucFilesListView.Columns[7].Text = CommonStrings.Text_Condition;
        }

        /// <summary>
        /// Handles the ColumnClick event of the ucFilesListView control.
        /// sort the list when a column header is clicked.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.Forms.ColumnClickEventArgs"/> instance containing the event data.</param>
        private void ucFilesListView_ColumnClick(object sender, ColumnClickEventArgs e)
        {
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                ucFilesListView.BeginUpdate();
                // Clicking the column that is already sorted flips its order. Clicking another
                // column sorts by that column, ascending.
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
                // The finally block restores painting and the cursor even if Sort throws, and it
                // saves the sort state to settings after every click.
                ucFilesListView.EndUpdate();
                Cursor.Current = Cursors.Default;
                //--- set the sort order into the settings
                Properties.Settings.Default.DortaTroFilesSortOrder = m_listViewColumnSorter.Order;
                Properties.Settings.Default.DortaTroFilesColumnToSort = m_listViewColumnSorter.SortColumn;
                Properties.Settings.Default.Save();
            }
        }

        /// <summary>
        /// Creates the list view item.
        /// </summary>
        /// <param name="file">The dortatro file</param>
        /// <returns>List View Item corresponding to the dortatro file.</returns>
        protected override ListViewItem CreateListViewItem(DortatroFile file)
        {
            //--- this control only handles dortatro files
            if ((file.Type == DortatroFileType.Preset) ||
                (file.Type == DortatroFileType.Cascade))
            {
                // A null item makes Add skip the file. These two types are the only ones the
                // preset list accepts, so each file belongs in only one of the two lists.
                return null;
            }

            ListViewItem item = base.CreateListViewItem(file);

            //---create the sub items in the following order
            item.SubItems.Add(new ListViewItem.ListViewSubItem(item, file.FileExtension));
            //---last modified 
            item.SubItems.Add(new ListViewItem.ListViewSubItem(item, file.FileInfo.LastWriteTime.ToString()));
            //---size in KB
            decimal bytesCount = Convert.ToDecimal(file.FileInfo.Length);
            // The size is rounded up to whole KB: 0 bytes gives 0, 1 byte gives 1, 1024 bytes
            // gives 1, and 1025 bytes gives 2.
            decimal blocksCount = Math.Ceiling(bytesCount / 1024);
            item.SubItems.Add(new ListViewItem.ListViewSubItem(item, blocksCount.ToString()));

            //--- parse the header POne only if skip is not specified
            ListViewItem.ListViewSubItem yearSubItem = new ListViewItem.ListViewSubItem(item,string.Empty);
            // The four header cells start empty so that every row has all of its columns even when
            // the file has no header info or GetHeaderInfo returns null.
            ListViewItem.ListViewSubItem makeSubItem = new ListViewItem.ListViewSubItem(item, string.Empty);
            ListViewItem.ListViewSubItem componentSubItem = new ListViewItem.ListViewSubItem(item, string.Empty);
            ListViewItem.ListViewSubItem conditionSubItem = new ListViewItem.ListViewSubItem(item, string.Empty);

            if (file.ContainsHeaderInfo)
            {
                IHeaderInfo headerInfo = file.GetHeaderInfo();
                if (headerInfo != null)
                {
                    // A year of zero or less stays blank rather than showing as 0.
                    if(headerInfo.Year > 0)
                    {
                        yearSubItem.Text = headerInfo.Year.ToString();
                    }
                    makeSubItem.Text = headerInfo.Make;
                    componentSubItem.Text = headerInfo.TestSensor;
                    conditionSubItem.Text = headerInfo.TestConditionResult;


                } // if Header Info



            } // if parse header
            // Sub items must be added in column order: type, modified and size were already added
            // after the name, so these four fill columns 4 to 7.
            item.SubItems.Add(yearSubItem);
            item.SubItems.Add(makeSubItem);
            item.SubItems.Add(componentSubItem);
            item.SubItems.Add(conditionSubItem);

            // The full path is a ninth sub item with no column among the eight headers, so it is
            // held in the row but not shown.
            item.SubItems.Add(new ListViewItem.ListViewSubItem(item, file.FullPathName));

            // Each index picks an image by its position in m_FileImages: 0 graph, 1 movie, 2
            // generic image, 3 xml. Types not listed here keep the default index of -1 and show no
            // image.
            switch (file.Type)
            {
                case DortatroFileType.Header:
                    item.ImageIndex = 3;
                    break;
                case DortatroFileType.Meni: //"._IN":
                    item.ImageIndex = 2;
                    break;
                 case DortatroFileType.OTA: // "Picts":
                 case DortatroFileType.Snapshot://".jpg":
                    item.ImageIndex = 1;
                    break;
                case DortatroFileType.Zip: // ".SGRP":
                case DortatroFileType.Graph: // ".SGR"
                    item.ImageIndex = 0;
                    break;

                //---unhandled types
            }

            return item;
        }

        /// <summary>
        /// Releases unmanaged and - optionally - managed resources
        /// </summary>
        /// <param name="disposing"><c>true</c> to release both managed and unmanaged resources; <c>false</c> to release only unmanaged resources.</param>
        protected override void Dispose(bool disposing)
        {
            // Disposes this class's own container, which holds m_FileImages, before the base class
            // disposes its own.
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FilesListDortatroFiles));
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader3 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader4 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader5 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader6 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader7 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader8 = new System.Windows.Forms.ColumnHeader();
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
            this.columnHeader7,
            this.columnHeader8});
            this.ucFilesListView.Size = new System.Drawing.Size(1145, 546);
            this.ucFilesListView.SmallImageList = this.m_FileImages;
            // 
            // columnHeader1
            // 
            this.columnHeader1.Text = "xFile Name";
            this.columnHeader1.Width = 130;
            // 
            // columnHeader2
            // 
            this.columnHeader2.Text = "xType";
            this.columnHeader2.Width = 67;
            // 
            // columnHeader3
            // 
            this.columnHeader3.Text = "xModified";
            this.columnHeader3.Width = 140;
            // 
            // columnHeader4
            // 
            this.columnHeader4.Text = "xFile Size (KB)";
            this.columnHeader4.Width = 90;
            // 
            // columnHeader5
            // 
            this.columnHeader5.Text = "xYear";
            // 
            // columnHeader6
            // 
            this.columnHeader6.Text = "xMake";
            // 
            // columnHeader7
            // 
            this.columnHeader7.Text = "xComponent";
            this.columnHeader7.Width = 120;
            // 
            // columnHeader8
            // 
            this.columnHeader8.Text = "xCondition";
            this.columnHeader8.Width = 70;
            // 
            // m_FileImages
            // 
            this.m_FileImages.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("m_FileImages.ImageStream")));
            this.m_FileImages.TransparentColor = System.Drawing.Color.Transparent;
            this.m_FileImages.Images.SetKeyName(0, "file_type_graph.png");
            this.m_FileImages.Images.SetKeyName(1, "file_type_movie.png");
            this.m_FileImages.Images.SetKeyName(2, "generic_type_image.png");
            this.m_FileImages.Images.SetKeyName(3, "type_xml_image.png");
            // 
            // FilesListDortatroFiles
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.Margin = new System.Windows.Forms.Padding(5);
            this.Name = "FilesListDortatroFiles";
            this.SelectedIndices = new int[0];
            this.ResumeLayout(false);

        }
        #endregion
        private IContainer components;
        private ColumnHeader columnHeader1;
        private ColumnHeader columnHeader2;
        private ColumnHeader columnHeader3;
        private ColumnHeader columnHeader4;
        private ColumnHeader columnHeader5;
        private ColumnHeader columnHeader6;
        private ColumnHeader columnHeader7;
        private ColumnHeader columnHeader8;
        private ImageList m_FileImages;
    }
}
