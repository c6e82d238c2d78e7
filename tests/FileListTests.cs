/*
 * Drives the WinForms file-list controls directly. Add keeps only the file kinds a list takes,
 * rows get one subitem per column, header clicks sort through ListViewColumnSorter, and selection
 * and double-click raise events carrying the DortatroFile. DortatroList and PresetsList subclass
 * the controls only to reach protected members, and private handlers are invoked by reflection as
 * a real click would. Tests that sort or use row bounds put the list on a shown Form.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using TALTANOR.Common;
using TALTANOR.DataManagement.VisualComponents;
using Xunit;

namespace Tests
{
    /// <summary>
    /// 005's file lists: what each list takes, its columns, sorting and the sort kept for the
    /// next list, selection and activation.
    /// </summary>
    public class FileListTests
    {
        private class DortatroList : FilesListDortatroFiles
        {
            internal ListView View => ucFilesListView;
            internal ListViewColumnSorter Sorter => m_listViewColumnSorter;

            internal void ClickHeader(int column)
            {
                // The handler is found by name on FilesListDortatroFiles. If that name is absent,
                // GetMethod returns null and the Invoke call throws NullReferenceException.
                typeof(FilesListDortatroFiles).GetMethod("ucFilesListView_ColumnClick", BindingFlags.NonPublic | BindingFlags.Instance)
                    .Invoke(this, new object[] { View, new ColumnClickEventArgs(column) });
            }
        }

        private class PresetsList : FilesListPresets
        {
            internal ListViewColumnSorter Sorter => m_listViewColumnSorter;
        }

        /// <summary>
        /// Returns one column's text for every row, in the current order of the Items collection.
        /// </summary>
        private static string[] Column(ListView view, int column)
        {
            return view.Items.Cast<ListViewItem>().Select(item => item.SubItems[column].Text).ToArray();
        }

        [Fact]
        public void EachListTakesItsKindsAndShowsTheirColumns()
        {
            using (var folder = new TempFolder())
            {
                // This file is 2044 bytes: a 44-byte header with Year, Make and TestSensor, then
                // 2000 bytes of data. Its size column shows 2.
                var scope = new DortatroFile(folder.File("scope.VSM", Encoding.ASCII.GetBytes("Year=2010\r\nMake=Ford\r\nTestSensor=Battery\r\n@@" + new string('x', 2000))));
                // The preset is opened with the explicit kind Preset, so only the presets list
                // accepts it.
                var preset = new DortatroFile(folder.File("idle.LSC", DortatroFileTests.ModisFile(1, 2, 3, 4, 5)), DortatroFileType.Preset);
                var files = new DortatroList();
                var presets = new FilesListPresets();
                int added = 0, removed = 0;
                files.FileAdded += (sender, e) => added++;
                files.FileRemoved += (sender, e) => removed++;

                foreach (DortatroFile file in new[] { scope, preset })
                {
                    files.Add(file);
                    presets.Add(file);
                }

                Assert.Equal(new[] { scope }, files.ToArray());
                Assert.Equal(new[] { preset }, presets.ToArray());
                // Columns run name, extension, last write time, size, then Year, Make and sensor
                // from the header, an empty column, and the full path.
                Assert.Equal(new[] { "scope", "VSM", scope.FileInfo.LastWriteTime.ToString(), "2", "2010", "Ford", "Battery", "", scope.FullPathName },
                    files.View.Items[0].SubItems.Cast<ListViewItem.ListViewSubItem>().Select(sub => sub.Text));
                Assert.Equal("Year", files.View.Columns[4].Text);
                Assert.True(files.Remove(scope));
                // Removing a file no longer in the list returns false.
                Assert.False(files.Remove(scope));
                // One FileAdded and one FileRemoved show that the refused preset raised no event
                // and the failed removal raised none either.
                Assert.Equal(1, added);
                Assert.Equal(1, removed);
            }
        }

        [Fact]
        public void HeaderClickSortsAndTheNextListRestoresTheSort()
        {
            using (var folder = new TempFolder())
            using (var form = new Form())
            {
                var files = new DortatroList();
                form.Controls.Add(files);
                form.Show();
                // Sizes 3000, 300 and 1500 bytes, with names b10, B2 and a, make the size order
                // differ from the name order.
                files.Add(new DortatroFile(folder.File("b10.SCM", new byte[3000])));
                files.Add(new DortatroFile(folder.File("B2.SCM", new byte[300])));
                files.Add(new DortatroFile(folder.File("a.SCM", new byte[1500])));

                files.ClickHeader(0);
                files.ClickHeader(3);
                // Column 3 sorts ascending by size: B2 (300), a (1500), b10 (3000).
                Assert.Equal(new[] { "B2", "a", "b10" }, Column(files.View, 0));
                // A second click on the same column reverses the order.
                files.ClickHeader(3);
                Assert.Equal(new[] { "b10", "a", "B2" }, Column(files.View, 0));
                files.ClickHeader(0);
                // Switching back to the name column sorts ascending in natural order, case
                // ignored: a, B2, b10, with 2 before 10.
                Assert.Equal(new[] { "a", "B2", "b10" }, Column(files.View, 0));

                var next = new DortatroList();
                // A list created afterwards reports column 0 ascending, the sort the previous list
                // ended on.
                Assert.Equal(0, next.Sorter.SortColumn);
                Assert.Equal(SortOrder.Ascending, next.Sorter.Order);
            }
        }

        [Fact]
        public void SortComparesNamesNaturallyAndDatesAsDates()
        {
            var names = new List<string> { "run10", "Run2", "", "run2a", "run1" };
            names.Sort(new FileNameNaturalComparer());
            // Case is ignored and digit runs compare by value, so run1, Run2, run2a, run10 follow
            // the empty name.
            Assert.Equal(new[] { "", "run1", "Run2", "run2a", "run10" }, names);

            var sorter = new ListViewColumnSorter { SortColumn = 2, Order = SortOrder.Descending };
            var early = new ListViewItem(new[] { "x", "SCM", new DateTime(2026, 1, 2, 9, 0, 0).ToString() });
            var late = new ListViewItem(new[] { "y", "SCM", new DateTime(2026, 1, 10, 8, 0, 0).ToString() });
            // Column 2 is compared as dates, so in Descending order the 2 January row comes after
            // the 10 January row and Compare is positive.
            Assert.True(sorter.Compare(early, late) > 0);
            sorter.Order = SortOrder.None;
            // With Order set to None, every pair compares equal.
            Assert.Equal(0, sorter.Compare(early, late));

            var presets = new PresetsList().Sorter;
            presets.SortColumn = 2;
            presets.Order = SortOrder.Ascending;
            // The presets sorter compares column 2 as numbers, so 1024 comes after 300 where text
            // comparison would put it first.
            Assert.True(presets.Compare(new ListViewItem(new[] { "a", "", "1024" }), new ListViewItem(new[] { "b", "", "300" })) > 0);
        }

        [Fact]
        public void SelectionAndDoubleClickReportTheFile()
        {
            using (var folder = new TempFolder())
            using (var form = new Form())
            {
                var files = new DortatroList { Dock = DockStyle.Fill };
                form.Controls.Add(files);
                form.Show();
                var first = new DortatroFile(folder.File("a.PIDS", new byte[0]));
                var second = new DortatroFile(folder.File("b.PIDS", new byte[0]));
                files.Add(first);
                files.Add(second);
                int changes = 0;
                DortatroFile activated = null;
                files.SelectionChanged += (sender, e) => changes++;
                files.FileActivated += (sender, e) => activated = e.File;

                // Selecting in code still raises SelectionChanged.
                files.SelectFile(second);
                Assert.Equal(new[] { second }, files.SelectedFiles);
                Assert.True(changes > 0);
                var bounds = files.View.Items[files.Find(first)].Bounds;
                // The point lies 5 by 2 pixels inside the first row's bounds, so the handler must
                // map it to that row and report that file in FileActivated.
                typeof(FilesListBase).GetMethod("ucFilesListView_MouseDoubleClick", BindingFlags.NonPublic | BindingFlags.Instance)
                    .Invoke(files, new object[] { files.View, new MouseEventArgs(MouseButtons.Left, 2, bounds.X + 5, bounds.Y + 2, 0) });
                Assert.Same(first, activated);
            }
        }
    }
}
