/*
 * Opens sample files from a TempFolder as DortatroFile. The tests check how the extension picks
 * the file kind and which formats carry header info. They also write notes and header fields into
 * MODIS binaries, presets, scope text files, PIDS collections and bitmaps and read them back.
 * Results are checked through the DortatroFile getters and, where it matters, the raw bytes, to
 * pin both the round trip and where the data lands.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using TALTANOR.Common;
using Xunit;

namespace Tests
{
    /// <summary>
    /// 004's saved-file model: kinds, notes and header info of each file format.
    /// </summary>
    public class DortatroFileTests
    {
        /// <summary>
        /// Writes the given ints as a header in machine byte order, followed by 3000 zero bytes and
        /// the marker bytes 1, 2, 3. With five ints the header takes 20 bytes, the marker sits at
        /// offsets 3020 to 3022 and the file is 3023 bytes long.
        /// </summary>
        internal static byte[] ModisFile(params int[] header)
        {
            return header.SelectMany(BitConverter.GetBytes).Concat(new byte[3000]).Concat(new byte[] { 1, 2, 3 }).ToArray();
        }

        /// <summary>
        /// Builds a 54-byte BMP header for a 2 by 2, 24-bit image: pixel offset 54 at byte 10, info
        /// size 40 at 14, width and height at 18 and 22, bit count at 28. Then come 16 pixel bytes,
        /// two 6-byte rows each padded to 8, and a zero-filled note of the given length starting
        /// with Misfire cyl 3.
        /// </summary>
        internal static byte[] Bitmap(int noteLength)
        {
            byte[] pixels = new byte[8 * 2];
            byte[] header = new byte[54];
            Encoding.ASCII.GetBytes("BM").CopyTo(header, 0);
            BitConverter.GetBytes(54).CopyTo(header, 10);
            BitConverter.GetBytes(40).CopyTo(header, 14);
            BitConverter.GetBytes(2).CopyTo(header, 18);
            BitConverter.GetBytes(2).CopyTo(header, 22);
            BitConverter.GetBytes((short)24).CopyTo(header, 28);
            byte[] note = new byte[noteLength];
            Encoding.ASCII.GetBytes("Misfire cyl 3").CopyTo(note, 0);
            return header.Concat(pixels).Concat(note).ToArray();
        }

        [Fact]
        public void KindAndHeaderSupportComeFromTheExtension()
        {
            using (var folder = new TempFolder())
            {
                Func<string, DortatroFile> open = name => new DortatroFile(folder.File(name, new byte[0]));

                // The extension is matched regardless of case: lower-case vsm still gives
                // Labscope.
                Assert.Equal(DortatroFileType.Labscope, open("a.vsm").Type);
                Assert.Equal(DortatroFileType.LSPIScope, open("a.LSM").Type);
                Assert.Equal(DortatroFileType.LSPIPreset, open("a.LSC").Type);
                Assert.Equal(DortatroFileType.Scanner, open("a.SCM").Type);
                Assert.Equal(DortatroFileType.Pids, open("a.PIDS").Type);
                Assert.Equal(DortatroFileType.Codes, open("a.XML").Type);
                Assert.Equal(DortatroFileType.Image, open("a.GIF").Type);
                // Among image extensions, GIF carries no header info while BMP does.
                Assert.False(open("a.GIF").ContainsHeaderInfo);
                Assert.True(open("a.BMP").ContainsHeaderInfo);
                Assert.Equal(DortatroFileType.Unknown, open("a.TXT").Type);
                // Name drops only the last extension, so a.b.VSM is named a.b.
                Assert.Equal("a.b", open("a.b.VSM").Name);
                // The constructor throws for a path that does not exist.
                Assert.Throws<FileNotFoundException>(() => new DortatroFile(Path.Combine(folder.Path, "missing.SCM")));
            }
        }

        [Fact]
        public void ModisNotesAndHeaderAreWrittenAndReadBack()
        {
            using (var folder = new TempFolder())
            {
                string path = folder.File("run.SCM", ModisFile(0x534C444D, 0, 0, 0, 0));
                var file = new DortatroFile(path);

                // An empty test condition is still accepted, and SetHeaderInfo reports success.
                Assert.True(file.SetHeaderInfo(2015, "Ford", "F150", "Oxygen Sensor", string.Empty));
                file.SetAdditionalInfo("Rough idle\r\nafter start");

                IHeaderInfo header = file.GetHeaderInfo();
                Assert.Equal(2015, header.Year);
                Assert.Equal("Ford", header.Make);
                Assert.Equal("Oxygen Sensor", header.TestSensor);
                Assert.Equal(string.Empty, header.TestConditionResult);
                Assert.Equal("Rough idle\r\nafter start", file.GetAdditionalInfo());
                byte[] bytes = File.ReadAllBytes(path);
                // The first header int must be unchanged after both writes.
                Assert.Equal(0x534C444D, BitConverter.ToInt32(bytes, 0));
                // The empty condition is stored in the fifth int, at byte 16, as
                // NOTATION_FILED_NO_SELECTION, and reads back as an empty string.
                Assert.Equal(MODISFileInfo.NOTATION_FILED_NO_SELECTION, BitConverter.ToInt32(bytes, 16));
                // The marker is still the last three bytes at 3020, so the note and header were
                // written within the existing 3023 bytes without shifting the data.
                Assert.Equal(new byte[] { 1, 2, 3 }, bytes.Skip(3020).ToArray());
                // A .bak copy is left beside the written file.
                Assert.True(File.Exists(path + ".bak"));
            }
        }

        [Fact]
        public void ModisIndexesOutsideTheirTablesReadAsNoSelection()
        {
            using (var folder = new TempFolder())
            {
                // Header ints are read in this order: unchecked first, then year, make, sensor and
                // condition. Make 999 and sensor -5 lie outside their tables, and the condition is
                // the no-selection value.
                var file = new DortatroFile(folder.File("run.LSM", ModisFile(1, 0, 999, -5, MODISFileInfo.NOTATION_FILED_NO_SELECTION)));

                var header = (IHeaderInfo)file.GetHeaderInfo();

                // Year 0 reads as 0 through IHeaderInfo but as YearOther through ModisHeaderInfo's
                // own Year.
                Assert.Equal(0, header.Year);
                Assert.Equal(MODISFileInfo.YearOther, ((ModisHeaderInfo)header).Year);
                // An out-of-table index reads as the text -999.
                Assert.Equal("-999", header.Make);
                Assert.Equal("-999", header.TestSensor);
                Assert.Equal(string.Empty, header.TestConditionResult);
            }
        }

        [Fact]
        public void PresetNotesFollowTheConfigHeader()
        {
            using (var folder = new TempFolder())
            {
                string path = folder.File("preset.LSC", ModisFile(1, 2, 3, 4, 5));
                var file = new DortatroFile(path);

                file.SetAdditionalInfo("Preset note");

                Assert.Equal("Preset note", file.GetAdditionalInfo());
                // The fifth config int, 5, is untouched, so the preset note is stored after the
                // config header rather than in it.
                Assert.Equal(5, BitConverter.ToInt32(File.ReadAllBytes(path), 16));
            }
        }

        [Fact]
        public void ScopeHeaderKeepsTheDataAfterIt()
        {
            using (var folder = new TempFolder())
            {
                // The @@ marker separates the key=value header from the data.
                string path = folder.File("scope.VSM", Encoding.ASCII.GetBytes("Year=2001\r\nDescription=old\r\n@@DATA"));
                var file = new DortatroFile(path);

                Assert.True(file.SetHeaderInfo(2010, "Ford", "Focus", "Battery", "Bad"));
                file.SetAdditionalInfo("two\r\nlines @@ here");

                var header = (ScopeHeaderInfo)file.GetHeaderInfo();
                Assert.Equal(2010, header.Year);
                Assert.Equal("Focus", header.Model);
                Assert.Equal("Bad", header.TestConditionResult);
                Assert.Equal("two\r\nlines @@ here", file.GetAdditionalInfo());
                string text = File.ReadAllText(path);
                // The data after the marker survives the rewrite.
                Assert.EndsWith("@@DATA", text);
                // The only @@ left is the one before DATA, so the @@ inside the note is not stored
                // literally, yet GetAdditionalInfo still returns it intact.
                Assert.Equal(text.Length - 6, text.IndexOf("@@"));

                var unmarked = new DortatroFile(folder.File("bad.VSM", Encoding.ASCII.GetBytes("Year=2001\r\n"))) { IsDirty = true };
                // A scope file with no @@ marker rejects the note, and the failure leaves IsDirty
                // as it was set.
                Assert.False(unmarked.SetAdditionalInfo("lost"));
                Assert.True(unmarked.IsDirty);
            }
        }

        [Fact]
        public void PidsNotesAreTheCollectionDescription()
        {
            using (var folder = new TempFolder())
            {
                var file = new DortatroFile(folder.File("list.PIDS", Encoding.UTF8.GetBytes("<pids-collection><pid/></pids-collection>")));

                // A collection with no description reads as an empty note.
                Assert.Equal(string.Empty, file.GetAdditionalInfo());
                file.SetAdditionalInfo("Fuel trims");

                Assert.Equal("Fuel trims", file.GetAdditionalInfo());
            }
        }

        [Fact]
        public void BitmapNoteCountsOnlyAtItsExactLength()
        {
            using (var folder = new TempFolder())
            {
                // A 241-byte note makes a 311-byte file whose text is read; the zero padding is
                // trimmed here.
                Assert.Equal("Misfire cyl 3", new DortatroFile(folder.File("a.BMP", Bitmap(241))).GetAdditionalInfo().TrimEnd('\0'));
                // One byte shorter, 240 bytes in a 310-byte file, and no note is read, giving an
                // empty string.
                Assert.Equal(string.Empty, new DortatroFile(folder.File("b.BMP", Bitmap(240))).GetAdditionalInfo());
            }
        }
    }
}
