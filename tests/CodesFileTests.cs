/*
 * Checks how DortatroFile and DortatroCodesFile read VDoc codes files. The notes summary is built
 * from vehicle items, VIN, creation date and user note. A file whose bytes are in its market's
 * encoding is decoded even though its declaration says UTF-8. Each test writes the Codes template
 * into a TempFolder held by a using block.
 */
using System.IO;
using System.Text;
using TALTANOR.Common;
using Xunit;

namespace Tests
{
    /// <summary>
    /// 004's codes (VDoc) files: the summary shown as notes, and the market-encoding fallback.
    /// </summary>
    public class CodesFileTests
    {
        /// <summary>
        /// Slot 0 becomes the word after the build number, slot 1 the VIN and slot 2 the Make
        /// value. The note is a CDATA block holding a bare line feed, and a BEN item and an empty
        /// Model item sit beside Make.
        /// </summary>
        internal const string Codes = "<?xml version=\"1.0\" encoding=\"UTF-8\"?>\r\n" +
            "<VDoc PlatformName=\"MODIS Edge\" SoftwareBuildNumber=\"1.2.3.4 {0}\" DateCreated=\"12/14/2026\" VehicleIdentificationNumber=\"{1}\">" +
            "<UserNote><![CDATA[Check engine\nlight on]]></UserNote><VDocSection Name=\"Codes\">" +
            "<DataItems componentName=\"Vehicle\"><Item name=\"Make\" value=\"{2}\"/><Item name=\"BEN\" value=\"x\"/><Item name=\"Model\" value=\"\"/></DataItems>" +
            "</VDocSection></VDoc>";

        [Fact]
        public void CodesSummaryListsItemsVinDateAndNote()
        {
            using (var folder = new TempFolder())
            {
                string path = folder.File("codes.XML", Encoding.UTF8.GetBytes(string.Format(Codes, "US", "1FTFW1E5-0JFA12345", "Ford")));

                // Carriage returns are dropped before splitting, so the expectation holds
                // whichever line ending the summary uses.
                string[] lines = new DortatroFile(path).GetAdditionalInfo().Replace("\r", "").Split('\n');

                // Make is the only item that appears. The hyphen in 1FTFW1E5-0JFA12345 is gone
                // from the VIN line, each note line is indented two spaces, and the final empty
                // element comes from the summary ending in a line break.
                Assert.Equal(new[] { "Make: Ford", "VIN: 1FTFW1E50JFA12345", "DATE: 12/14/2026", "NOTE:", "  Check engine", "  light on", "" }, lines);
            }
        }

        [Fact]
        public void ShortVinIsLeftOut()
        {
            using (var folder = new TempFolder())
            {
                // A five-character VIN produces no VIN line at all.
                string path = folder.File("codes.XML", Encoding.UTF8.GetBytes(string.Format(Codes, "US", "1FTFW", "Ford")));

                Assert.DoesNotContain("VIN", new DortatroFile(path).GetAdditionalInfo());
            }
        }

        [Fact]
        public void FileInItsMarketEncodingIsReadAndWrittenBack()
        {
            Encoding latin2 = Encoding.GetEncoding("ISO-8859-2");
            using (var folder = new TempFolder())
            {
                // The bytes are ISO-8859-2 while the declaration still says UTF-8, so reading Łódź
                // back shows the decoder used the PL market's encoding instead of the declared
                // one.
                string path = folder.File("codes.XML", latin2.GetBytes(string.Format(Codes, "PL", "", "Łódź")));

                VDoc vdoc = DortatroCodesFile.DeserializeCodesFile(path);
                Assert.Equal("Łódź", vdoc.VDocSection.DataItems[0].Item[0].value);
                Assert.Equal("Check engine\nlight on", vdoc.Content);
                // A lower-case utf-8 declaration must take the same fallback.
                File.WriteAllBytes(path, latin2.GetBytes(string.Format(Codes, "PL", "", "Łódź").Replace("UTF-8", "utf-8")));
                Assert.Equal("Łódź", DortatroCodesFile.DeserializeCodesFile(path).VDocSection.DataItems[0].Item[0].value);

                vdoc.VehicleIdentificationNumber = "VIN";
                // The target is replaced by a bare VDoc holding only the PL build number before
                // saving. The saved text must then decode as ISO-8859-2 and carry the changed VIN.
                File.WriteAllText(path, "<VDoc SoftwareBuildNumber=\"1.2.3.4 PL\"/>");
                DortatroCodesFile.SerializeCodesFile(path, vdoc);
                Assert.Contains("Łódź", File.ReadAllText(path, latin2));
                Assert.Equal("VIN", DortatroCodesFile.DeserializeCodesFile(path).VehicleIdentificationNumber);
            }
        }
    }
}
