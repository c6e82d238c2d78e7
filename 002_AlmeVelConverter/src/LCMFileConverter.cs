/*
 * Converts an LCM movie file into a scanner movie held in a MemoryStream, built from a movie
 * header, one header per graph and one sample block per graph. ConvertLcmFileToScmMemoryStream
 * resets all instance state, loads the PID list XML into a DataSet, reads the file and decodes the
 * per-ECU offset table, then calls CreateMicroscanMovieFile, which walks each PID ID of each ECU.
 * For each ID, AddPIDHeaderData looks it up in the DataSet tables and expands it into one or more
 * graphs. Each graph gets a serialized header and a block of four bytes per sample. Cursors,
 * counters and flags shared between these calls live in instance fields, so an instance runs one
 * conversion at a time.
 */
using System;
using System.Data;
using System.IO;
using System.Text;
using System.Windows.Forms;
using Microsoft.JScript.Vsa;

namespace AlmeVel.Converter
{
    /// <summary>
    /// This class contains all the methods required to convert Lcm file to a MS (Microscan Movie) file
    /// </summary>
    public class LcmFileConverter : ILcmFileConverter
    {
        #region LcmFileConverter Variables

        /// <summary>
        /// One identifier byte per ECU, read from the offset table. Its hex form, without padding,
        /// is appended in brackets to every graph name of that ECU, so 0x0A shows as [A].
        /// </summary>
        private byte[] ECUID;
        /// <summary>
        /// Working view of the file. At first it is the whole file; then it is a copy that starts
        /// at the current ECU's PID ID list, so index 0 is that ECU's first ID and the interleaved
        /// sample records follow directly after the list.
        /// </summary>
        private byte[] binaryDataBytes;
        /// <summary>
        /// Full file bytes, left unchanged so that each later ECU can be re-sliced from its
        /// absolute list offset.
        /// </summary>
        private byte[] originalBinaryDataBytes;
        /// <summary>
        /// Serialized graph headers, appended in output order; they follow the movie header in the
        /// result.
        /// </summary>
        private byte[] PIDHeaderData;
        /// <summary>
        /// Serialized sample blocks, appended in step with PIDHeaderData so that block k belongs to
        /// header k.
        /// </summary>
        private byte[] PIDDatas;

	    /// <summary>
	    /// File offset of each ECU's PID ID list. The list holds one ID byte per PID.
	    /// </summary>
	    private uint[] PIDListOffsetECU;
		/// <summary>
		/// File offset of each ECU's sample data. Subtracting the list offset gives that ECU's PID
		/// count.
		/// </summary>
		private uint[] PIDDataOffsetECU;
        
		/// <summary>
		/// Header count per ECU. It starts as the PID count and grows as BitMappedGraphDetails adds
		/// extra graphs. GetDataLengthOfAllPIDS reads it before any growth for that ECU, so there
		/// it still equals the number of ID bytes.
		/// </summary>
		private ushort[] totalPIDECUCount;
		
	    private LcmStructure.LcmMovieFormat lcmMovieFormatStructure;
		private LcmStructure.ScannerMovieHeaderFormat scannerMovieHeaderFormatStructure;
        private LcmStructure.ScannerPIDHeaderFormat scannerPIDHeaderFormatStructure;
        private LcmStructure.ScannerPIDDataFormat scannerPIDDataFormatStructure;
        private LcmStructure.PIDBytes PIDBytesStructure;

        /// <summary>
        /// Collects messages from failing methods. After a conversion that did not throw, it is
        /// non-empty only when a short-data handler stopped sampling early, and that triggers the
        /// error text file.
        /// </summary>
        private StringBuilder errorMessage;
        /// <summary>
        /// Read cursor for the current field inside the first sample record. It is kept one below
        /// the next byte to read, because every read pre-increments it.
        /// </summary>
        private uint m_testCount = 0;
        /// <summary>
        /// Cursor at the start of the current PID's field. After the PID's last graph, both cursors
        /// move on by the PID's total byte count.
        /// </summary>
        private uint m_abovePID65Count = 0;

        /// <summary>
        /// Reset to zero at the start and end of a conversion, and by GetDataLengthOfAllPIDS for
        /// the first ECU; passed on to DataFramingForPID.
        /// </summary>
        private int m_PIDCount = 0;
        /// <summary>
        /// Scratch count. TotalNoOfPIDHeader uses it as the initial array size; later it holds the
        /// number of extra graphs BitMappedGraphDetails finds for the current PID.
        /// </summary>
        private int m_PIDHeaderCount = 0;
        /// <summary>
        /// Byte offset just past the ECU offset table, where the first ECU's PID ID list is taken
        /// to start.
        /// </summary>
        private int m_PIDIDStart = 0;
        /// <summary>
        /// Number of graphs of 0x13, 0x1D, 0x4F and 0x50 that were built but not written. It is
        /// subtracted from the header count stored in the movie header.
        /// </summary>
        private int m_PID13or1DCount = 0;
        /// <summary>
        /// Slot of PIDBytesStructure.ScalingData that GetScalingValue reads; it is advanced after
        /// each sample block is built.
        /// </summary>
        private int m_PIDScalingCount = 0;
        /// <summary>
        /// Running graph index across all ECUs, kept in parallel with PIDHeaderIndex and used to
        /// look up PIDValueCount while sampling. CheckTotalGraphstoDraw steps it back for
        /// unsupported graphs.
        /// </summary>
        private int m_PIDHeaderCount1 = 0;
        /// <summary>
        /// Byte length of one sample record of the current ECU, which is the sum of PIDNoOfBytes
        /// over its PIDs. It is also the distance between two samples of the same field.
        /// </summary>
        private int m_allPIDDataLength = 0;
        /// <summary>
        /// Byte width of each graph's field, indexed by header slot. It decides how many raw bytes
        /// SetPIDDataValue reads per sample.
        /// </summary>
        private int[] PIDValueCount;

        /// <summary>
        /// Original PID count per ECU, in a single column. The main loop uses it to detect when it
        /// has finished an ECU; it is not grown by extra graphs.
        /// </summary>
        private int[,] PIDCountECU;
        /// <summary>
        /// PID list XML, loaded from the application's start folder.
        /// </summary>
        private string xmlFileName = Application.StartupPath + "\\PIDLIST.xml";
        /// <summary>
        /// Single-bit masks for bits 0 to 7, used to test graph-support bits and status bits.
        /// </summary>
        private byte[] byteValue = new byte[] { 1, 2, 4, 8, 16, 32, 64, 128 };
        /// <summary>
        /// Holds the tables the code queries by their PIDID column: BITMappedPIDs, PIDNameDetails,
        /// PID0x013 and PID0x01D.
        /// </summary>
        private DataSet PIDListDetails = new DataSet("PIDList");
        /// <summary>
        /// Column names. Several get a 1-based graph number appended when read, as in PIDName2 or
        /// PIDNoOfBytes3.
        /// </summary>
        private const string PIDName = "PIDName";
        private const string PIDUnit = "PIDUnit";
        private const string PIDNoOfBytes = "PIDNoOfBytes";
        private const string PIDScaling = "PIDScaling";
        private const string PIDSubName = "PIDSubName";
        private const string PIDSubUnit1 = "PIDSubUnit1";

        /// <summary>
        /// Table names: the bit-mapped IDs, the IDs with named graphs, and the two sub-ID tables
        /// that isPID13Supported chooses between.
        /// </summary>
        private const string BITMappedPIDs = "BITMappedPIDs";
        private const string PIDNameDetails = "PIDNameDetails";
        private const string PID0x013 = "PID0x013";
        private const string PID0x01D = "PID0x01D";
        /// <summary>
        /// Prefix of the optional per-graph decimals column, for example PIDPrimaryDecimals1.
        /// </summary>
        private const string PIDPrimaryDecimals = "PIDPrimaryDecimals";
        /// <summary>
        /// File position from which the LCM file is read.
        /// </summary>
        private const int StartPosition = 0;
        /// <summary>
        /// Support flags for each graph of the current multi-graph PID. SetPIDGraphCount rebuilds
        /// them from a support byte.
        /// </summary>
        private bool[] isPIDGraphSupported;
        /// <summary>
        /// Eight flags taken from the bits of the first sample of 0x13 or 0x1D. Bits 4 to 7 decide
        /// whether PIDs 0x06–0x09 and 0x55–0x58 get extra graphs.
        /// </summary>
        private bool[] isPID13or1DBankSensor;
        /// <summary>
        /// Set per graph index when any sample of PID 0x4F has a non-zero first byte. When set,
        /// PIDs 0x24–0x2B, 68 and 0x34–0x3B are scaled by X/65535 and their scaling column is
        /// skipped for that graph index.
        /// </summary>
        private bool[] isPID4FSupported;
        /// <summary>
        /// Set when 0x13 is met in the bit-mapped table and cleared when 0x1D is met. It picks
        /// PID0x013 or PID0x01D as the table for sub-IDs.
        /// </summary>
        private bool isPID13Supported = false;
        /// <summary>
        /// Set when any sample of PID 0x50 has a non-zero first byte; PID 0x10 is then scaled by
        /// X/65535.
        /// </summary>
        private bool isPID50Supported = false;
        #endregion

        #region ConvertLCMTOMicroScanFiles
        /// <summary>
        /// This Method Defines Converting Lcm File to a Scm File
        /// </summary>
        /// <param name="filePath">Lcm File Path</param>
        /// <returns> Returns Microscan movie memory stream </returns>
        public MemoryStream ConvertLcmFileToScmMemoryStream(string filePath)
        {
            // CreateMicroscanMovieFile replaces this empty stream through its ref parameter.
            MemoryStream m = new MemoryStream();
            try
            {
                //initializations
                ECUID = new byte[0];
                // Every cursor, counter, buffer and flag array is reset, so a reused instance
                // starts each conversion from zero.
                binaryDataBytes = new byte[0];
                originalBinaryDataBytes = new byte[0];
                PIDHeaderData = new byte[0];
                PIDDatas = new byte[0];
                m_testCount = m_abovePID65Count = 0;

                m_PIDCount = m_PIDHeaderCount = m_PIDIDStart = m_PID13or1DCount = m_PIDScalingCount = m_PIDHeaderCount1 = m_allPIDDataLength = 0;
                PIDValueCount = new int[0];
                PIDCountECU = new int[0, 0];
                // The flag arrays have fixed sizes: four graph flags (replaced per PID later),
                // eight bank-sensor bits and six 0x4F flags. Graph indexes used with
                // isPID4FSupported must stay below 6.
                isPIDGraphSupported = new bool[4];
                isPID13or1DBankSensor = new bool[8];
                isPID4FSupported = new bool[6];
                isPID13Supported = isPID50Supported = false;
                errorMessage = new StringBuilder();

                lcmMovieFormatStructure = new LcmStructure.LcmMovieFormat();
                scannerMovieHeaderFormatStructure = new LcmStructure.ScannerMovieHeaderFormat();
                scannerPIDHeaderFormatStructure = new LcmStructure.ScannerPIDHeaderFormat();
                scannerPIDDataFormatStructure = new LcmStructure.ScannerPIDDataFormat();
                PIDBytesStructure = new LcmStructure.PIDBytes();

                //Read Xml file for PID List details
                PIDListDetails.ReadXml(xmlFileName);

                //Converting Lcm file into Binary data
                originalBinaryDataBytes = binaryDataBytes = CommonMethods.GetFileData(filePath, StartPosition);

				//Converting Binary data to LCM Movie Format
                LcmStructure.ReadLcmMovieFormat decoderHeader = new LcmStructure.ReadLcmMovieFormat();
                // Pack maps the leading file bytes onto the ReadLcmMovieFormat layout. The decoded
                // fields are then copied into the intermediate structure.
                decoderHeader = (LcmStructure.ReadLcmMovieFormat)CommonMethods.Pack(binaryDataBytes, decoderHeader.GetType());
				
				//Converting Above LCM Movie Format data To Intermediate Structure
                lcmMovieFormatStructure.DateOfFileCreation = decoderHeader.DateOfFileCreation;
                lcmMovieFormatStructure.TimeOfFileCreation = decoderHeader.TimeOfFileCreation;
                lcmMovieFormatStructure.FileVersion = decoderHeader.FileVersion;
                lcmMovieFormatStructure.Endianness = decoderHeader.Endianness;
                lcmMovieFormatStructure.Platform = decoderHeader.Platform;
                lcmMovieFormatStructure.ProtocolSelected = decoderHeader.ProtocolSelected;
                lcmMovieFormatStructure.CompressionType = decoderHeader.CompressionType;
                lcmMovieFormatStructure.TriggerPosition = decoderHeader.TriggerPosition;
                lcmMovieFormatStructure.SampleCount = decoderHeader.SampleCount;
                lcmMovieFormatStructure.NumberOfECUs = decoderHeader.NumberOfECUs;

                // Layout after the 15-byte header: the byte at offset 15 (not read here), N ECU ID
                // bytes, N four-byte list offsets, then N four-byte data offsets.
                int lcmMovieHeaderLength = 15;
                int ecuCount = 0, pidListOffsetLength = 0, pidDataOffsetLength = 0;
                int noOfECUCount = Convert.ToInt32(lcmMovieFormatStructure.NumberOfECUs);
                ECUID = new byte[noOfECUCount];

                PIDListOffsetECU = new uint[noOfECUCount];
                PIDDataOffsetECU = new uint[noOfECUCount];

                // Worked example with N = 2: the IDs sit at 16 and 17, the list offsets at 18–21
                // and 22–25, and the data offsets at 26–29 and 30–33.
                ecuCount = 0x01;
                pidListOffsetLength = lcmMovieFormatStructure.NumberOfECUs + ecuCount;
                pidDataOffsetLength = lcmMovieFormatStructure.NumberOfECUs + ecuCount + (4 * lcmMovieFormatStructure.NumberOfECUs);
                for (int p = 0; p < lcmMovieFormatStructure.NumberOfECUs; p++)
                {
                    // ecuCount runs from 1 to N, so ECU p's ID is at offset 16 + p.
                    ECUID[p] = binaryDataBytes[(lcmMovieHeaderLength + ecuCount)];

                    byte[] pidListOffset = new byte[4];
                    int ecuOffsetIndex = lcmMovieHeaderLength + pidListOffsetLength;
                    for (int j = 0; j < 4; j++)
                    {
                        pidListOffset[j] = binaryDataBytes[ecuOffsetIndex];
                        ecuOffsetIndex += 1;
                    }

                    // BitShiftingAsPerEndianness assembles the four bytes into the uint according
                    // to the header's Endianness value; the same happens for the data offset
                    // below.
                    CommonMethods.BitShiftingAsPerEndianness(lcmMovieFormatStructure.Endianness, ref PIDListOffsetECU[p], pidListOffset);

                    byte[] pidDataOffset = new byte[4];
                    int dataOffsetIndex = lcmMovieHeaderLength + pidDataOffsetLength;
                    for (int j = 0; j < 4; j++)
                    {
                        pidDataOffset[j] = binaryDataBytes[dataOffsetIndex];
                        dataOffsetIndex += 1;
                    }

                    CommonMethods.BitShiftingAsPerEndianness(lcmMovieFormatStructure.Endianness, ref PIDDataOffsetECU[p], pidDataOffset);

                    // Each ECU moves the ID cursor on by one byte and both offset cursors on by
                    // four bytes.
                    ecuCount += 0x001;
                    pidListOffsetLength += 4;
                    pidDataOffsetLength += 4;
                }
                lcmMovieFormatStructure.ECUID = ECUID;
                lcmMovieFormatStructure.PIDListOffsetECU = PIDListOffsetECU;
                lcmMovieFormatStructure.PIDDataOffsetECU = PIDDataOffsetECU;

                // After the loop pidDataOffsetLength is 1 + 9N, so the first PID ID list is taken
                // to start at 16 + 9N, directly after the table. With N = 2 that is 34.
                m_PIDIDStart = lcmMovieHeaderLength + pidDataOffsetLength;
                CreateMicroscanMovieFile(ref m, decoderHeader, m_PIDIDStart, filePath);
                m_PIDCount = 0x00;
            }
            catch (Exception exe)
            {
                // The message is recorded and the exception rethrown, so the error file below is
                // never written for a conversion that throws.
                errorMessage.AppendLine("Function name : ConvertLcmFileToScmMemoryStream() Error Message : " + exe.Message);
                throw;
            }
            // Reached only when no exception escaped. errorMessage then holds entries from the
            // short-data handlers in SetPIDDataValue or CheckPIDBitValue, which end sampling early
            // instead of throwing.
            if (!string.IsNullOrEmpty(errorMessage.ToString()))
            {
                // The messages overwrite ErrorMessage.txt in the start folder, and the file is
                // then opened in Notepad.
                StreamWriter sw = new StreamWriter(Application.StartupPath + "\\ErrorMessage.txt", false);
                sw.WriteLine(errorMessage.ToString());
                sw.Close();
                System.Diagnostics.Process process = new System.Diagnostics.Process();
                process.StartInfo.FileName = "notepad.exe";
                process.StartInfo.Arguments = Application.StartupPath + "\\ErrorMessage.txt";
                process.StartInfo.WindowStyle = System.Diagnostics.ProcessWindowStyle.Normal;
                process.StartInfo.CreateNoWindow = true;
                process.Start();
            }
            // The stream holds the movie header, all graph headers and all sample blocks, with its
            // position at 0.
            return m;
        }
        /// <summary>
        /// This Method Returns Default Values
        /// </summary>
        /// <param name="count"> Returns Default Values in ushort[] Data Format</param>
        /// <returns></returns>
        private ushort[] DefaultValues(int count)
        {
            // Zero-filled ushort array of the requested length, used for the length fields that
            // stay zero.
            return new ushort[count];
        }

        /// <summary>
        /// This Method Returns Default Generic Data
        /// </summary>
        /// <returns> Returns Default Values in byte[] Data Format</returns>
        private byte[] DefaultValuesGenericData()
        {
            // Ten zero bytes used as a graph header's GenericData.
            return new byte[10];
        }

        /// <summary>
        /// This Method Defines Basic Information to be placed in scm File 
        /// </summary>
        /// <param name="description"> Returns description in byte[] Data Format</param>
        /// <returns></returns>
        private byte[] VehicleDescriptionOrAnnotation(byte[] description)
        {
            // Writes fixed byte values into the first 27 positions of the given buffer and returns
            // the same array, so the buffer needs at least 27 bytes. Everything after them stays
            // zero. Both the description and the annotation get this content.
            description[0] = 79;
            description[1] = 0;
            description[2] = 66;
            description[3] = 0;
            description[4] = 68;
            description[5] = 0;
            description[6] = 73;
            description[7] = 0;
            description[8] = 73;
            description[10] = 77;
            description[11] = 0;
            description[12] = 73;
            description[13] = 0;
            description[14] = 67;
            description[15] = 0;
            description[16] = 82;
            description[17] = 0;
            description[18] = 79;
            description[19] = 0;
            description[20] = 83;
            description[21] = 0;
            description[22] = 67;
            description[23] = 0;
            description[24] = 65;
            description[25] = 0;
            description[26] = 78;

            return description;
        }

        /// <summary>
        /// This Method Gets Defines Converting Lcm File to a Ms File
        /// </summary>
        /// <param name="outPutData">outPutData Stream in memory</param>
        /// <param name="decoderHeader"></param>
        /// <param name="PIDIDStart"></param>
        /// <param name="filePath">Lcm File Selected</param>
        private void CreateMicroscanMovieFile(ref MemoryStream outPutData, LcmStructure.ReadLcmMovieFormat decoderHeader, int PIDIDStart, string filePath)
        {
            try
            {
                //Creating Microscan movie file

                byte[] vehicleDesc = new byte[240];
                // The description and annotation buffers are 240 and 3000 bytes; their sizes fix
                // those fields' sizes in the serialized header.
                byte[] annotation = new byte[3000];
                // Counts graph headers across all ECUs and serves as the slot index into every
                // parallel header array.
                int PIDHeaderIndex = 0;
                // ecuLCMIndex selects the ECU being processed; countForInitialECU counts how many
                // of its PIDs are done.
                int ecuLCMIndex = 0;
                int ecuIndexverify = 0;
                int countForInitialECU = 0;
                // Position of the current PID ID inside binaryDataBytes. GetPIDHeaderDataDetails
                // advances it after a PID's last graph.
                ushort PIDEId = 0;
                PIDHeaderData = new byte[0];
                PIDDatas = new byte[0];
                // One entry per ECU. totalPIDECUCount grows with extra graphs, while PIDCountECU
                // keeps the original PID count.
                totalPIDECUCount = new ushort[lcmMovieFormatStructure.ECUID.Length];
                PIDCountECU = new int[lcmMovieFormatStructure.ECUID.Length, 1];
                // ByteOrdering is set to 0 here and nowhere else in this class, so the
                // ByteOrdering == 0 branches are the ones taken during a conversion.
                scannerMovieHeaderFormatStructure.ByteOrdering = 0x00;
                scannerMovieHeaderFormatStructure.FileStamp = 0x534C444D;
                // Fixed values written into every output header, independent of the LCM input.
                scannerMovieHeaderFormatStructure.YearIndex = scannerMovieHeaderFormatStructure.MakeIndex = scannerMovieHeaderFormatStructure.TestArea = scannerMovieHeaderFormatStructure.TestResult = 0xFFFFFC19;
                // Platform and compression type come from the LCM header. Trigger position and
                // triggered PID are set to all-ones rather than taken from the LCM trigger.
                scannerMovieHeaderFormatStructure.Platform = lcmMovieFormatStructure.Platform;
                scannerMovieHeaderFormatStructure.CompressionType = lcmMovieFormatStructure.CompressionType;
                // The remaining header fields are fixed values that do not depend on the input
                // file.
                scannerMovieHeaderFormatStructure.BufferPosition = 0x1FF;
                scannerMovieHeaderFormatStructure.ViewType = 0x07;
                scannerMovieHeaderFormatStructure.TriggerPosition = 0xFFFFFFFF;
                scannerMovieHeaderFormatStructure.TriggeredPID = 0xFFFF;
                scannerMovieHeaderFormatStructure.TopPIDIndex = 0x00;
                scannerMovieHeaderFormatStructure.FileVersion = 0x05;
                scannerMovieHeaderFormatStructure.VehicleDescription = VehicleDescriptionOrAnnotation(vehicleDesc);
                scannerMovieHeaderFormatStructure.Annotation = VehicleDescriptionOrAnnotation(annotation);
                scannerMovieHeaderFormatStructure.Magnification = 0x01;
                scannerMovieHeaderFormatStructure.UnitsConfiguration = 0x00;

                for (int i = 0; i < lcmMovieFormatStructure.ECUID.Length; i++)
                {
                    // An ECU's PID count is the distance between its data offset and its list
                    // offset, one ID byte per PID; a list at 34 with data at 40 gives 6. The cast
                    // keeps only the low 16 bits. The movie header's PIDCount accumulates the sum
                    // over all ECUs.
                    PIDCountECU[i, 0] = totalPIDECUCount[i] = (ushort)(lcmMovieFormatStructure.PIDDataOffsetECU[i] - lcmMovieFormatStructure.PIDListOffsetECU[i]);
                    scannerMovieHeaderFormatStructure.PIDCount = (ushort)(scannerMovieHeaderFormatStructure.PIDCount + totalPIDECUCount[i]);
                }

                // Allocates one header slot per PID ID. Expanding a PID into several graphs grows
                // these arrays later.
                TotalNoOfPIDHeader();

                // ECU 0's cursor starts at the list length minus one. Reads pre-increment, so the
                // first read lands on the first sample byte right after the list; with 6 IDs the
                // cursor starts at 5 and the first read is index 6.
                m_testCount = m_abovePID65Count = (uint)((ushort)(lcmMovieFormatStructure.PIDDataOffsetECU[0] - lcmMovieFormatStructure.PIDListOffsetECU[0]) - 0x01);
                // The working buffer is re-based at the first list, so index 0 is the first PID
                // ID.
                byte[] newBinaryDataBytes = new byte[binaryDataBytes.Length - PIDIDStart];
                Buffer.BlockCopy(binaryDataBytes, PIDIDStart, newBinaryDataBytes, 0, newBinaryDataBytes.Length);
                binaryDataBytes = newBinaryDataBytes;

                // Record length for ECU 0. This call also resets m_PIDCount and sets
                // isPID13Supported from the ID list, so it must run before any PID is handled.
                m_allPIDDataLength = GetDataLengthOfAllPIDS(ecuLCMIndex);

                PIDEId = 0;
                countForInitialECU = 0;
                // One pass per original PID, bounded by the summed count, while PIDEId tracks the
                // position inside the current ECU's list.
                for (int PIDIDCount = 0; PIDIDCount < scannerMovieHeaderFormatStructure.PIDCount; PIDIDCount++)
                {
                    // Once this ECU's PID count is reached, the loop switches to the next ECU, and
                    // the same iteration then handles the new ECU's first PID.
                    if (PIDCountECU[ecuLCMIndex, 0x00] == countForInitialECU)
                    {
                        countForInitialECU = ecuIndexverify = 0x00;
                        ecuLCMIndex += 0x01;
                        // If there is no further ECU, the loop stops even when iterations remain.
                        if (lcmMovieFormatStructure.ECUID.Length == ecuLCMIndex)
                        {
                            break;
                        }
                        PIDEId = 0;

                        // Later ECUs are re-sliced from the unchanged original bytes at their
                        // absolute list offset. Their record length and cursors are then
                        // recomputed the same way as for ECU 0.
                        PIDIDStart = (int)lcmMovieFormatStructure.PIDListOffsetECU[ecuLCMIndex];
                        byte[] newBinaryDataBytes1 = new byte[originalBinaryDataBytes.Length - PIDIDStart];
                        Buffer.BlockCopy(originalBinaryDataBytes, PIDIDStart, newBinaryDataBytes1, 0, newBinaryDataBytes1.Length);
                        binaryDataBytes = newBinaryDataBytes1;
                        m_allPIDDataLength = GetDataLengthOfAllPIDS(ecuLCMIndex);
                        PIDEId = 0;
                        m_testCount = m_abovePID65Count = (uint)((ushort)(lcmMovieFormatStructure.PIDDataOffsetECU[ecuLCMIndex] - lcmMovieFormatStructure.PIDListOffsetECU[ecuLCMIndex]) - 0x01);
                    }
                    countForInitialECU += 0x01;
                    ecuIndexverify += 0x01;
                    // Emits zero or more graph headers and sample blocks for the PID at PIDEId,
                    // moving PIDHeaderIndex on by the number of graphs kept.
                    AddPIDHeaderData(ecuLCMIndex, decoderHeader, ref PIDHeaderIndex, ref PIDIDStart, ref PIDEId);
                }

                // The written count leaves out graphs of 0x13, 0x1D, 0x4F and 0x50, whose bytes
                // were built but never appended.
                scannerMovieHeaderFormatStructure.PIDCount = (ushort)(PIDHeaderIndex - m_PID13or1DCount);
                // Unpack serializes the movie header structure. All graph headers follow it, then
                // all sample blocks, in the same graph order.
                byte[] msHeader = CommonMethods.Unpack(scannerMovieHeaderFormatStructure);

                msHeader = CommonMethods.Combine(msHeader, PIDHeaderData);
                msHeader = CommonMethods.Combine(msHeader, PIDDatas);
                outPutData = new MemoryStream(msHeader);
            }
            catch (Exception exe)
            {
                // The log entry is labelled SaveMovieFile; the exception is rethrown to the
                // caller.
                errorMessage.AppendLine("Function name : SaveMovieFile() Error Message : " + exe.Message);
                throw;
            }

        }
        /// <summary>
        /// This Method Defines total number of PID Headers
        /// </summary>
        private void TotalNoOfPIDHeader()
        {
            // Sizes every parallel per-graph array to the total PID count, so entry k of each
            // array belongs to the same header slot. PIDHeaderArrayResize must grow all of them
            // together.
            m_PIDHeaderCount = scannerMovieHeaderFormatStructure.PIDCount;
            scannerPIDHeaderFormatStructure.HeaderLength = new ushort[m_PIDHeaderCount][];
            scannerPIDHeaderFormatStructure.Name = new byte[m_PIDHeaderCount][];
            scannerPIDHeaderFormatStructure.ConversionType = new ushort[m_PIDHeaderCount][];
            scannerPIDHeaderFormatStructure.PrimaryUnitsTextLength = new ushort[m_PIDHeaderCount][];
            scannerPIDHeaderFormatStructure.PrimaryUnits = new ushort[m_PIDHeaderCount][];
            scannerPIDHeaderFormatStructure.AlternateUnitsTextLength = new ushort[m_PIDHeaderCount][];
            scannerPIDHeaderFormatStructure.AlternateUnits = new ushort[m_PIDHeaderCount][];
            scannerPIDHeaderFormatStructure.PrimaryDecimals = new byte[m_PIDHeaderCount][];
            scannerPIDHeaderFormatStructure.AlternateDecimals = new byte[m_PIDHeaderCount][];
            scannerPIDHeaderFormatStructure.EquationTextLength = new ushort[m_PIDHeaderCount][];
            scannerPIDHeaderFormatStructure.Equation = new ushort[m_PIDHeaderCount][];
            scannerPIDHeaderFormatStructure.BaseEquationTokens = new byte[m_PIDHeaderCount][];
            scannerPIDHeaderFormatStructure.UnitsStringCount = new byte[m_PIDHeaderCount][];
            scannerPIDHeaderFormatStructure.UnitsStringnTextLength = new ushort[m_PIDHeaderCount][];
            scannerPIDHeaderFormatStructure.UnitsStringn = new ushort[m_PIDHeaderCount][];
            scannerPIDHeaderFormatStructure.GenericData = new byte[m_PIDHeaderCount][];

            PIDBytesStructure.PIDDataNoOfBytes = new ushort[m_PIDHeaderCount][];
            PIDBytesStructure.ScalingData = new string[m_PIDHeaderCount];

            // Byte widths per slot, filled as headers are built and read while sampling.
            PIDValueCount = new int[m_PIDHeaderCount];
        }

        /// <summary>
        /// This Method Defines Adding Addition PIDHeader Information
        /// </summary>
        /// <param name="ECUIDIndex"></param>
        /// <param name="decoderHeader"></param>
        /// <param name="PIDHeaderIndex"></param>
        /// <param name="PIDIDStart"></param>
        /// <param name="PIDCount"></param>
        private void AddPIDHeaderData(int ECUIDIndex, LcmStructure.ReadLcmMovieFormat decoderHeader, ref int PIDHeaderIndex, ref int PIDIDStart, ref ushort PIDCount)
        {
            // Reads the PID ID at the current list position. This read is outside the try, so an
            // index past the buffer is not logged here.
            byte PIDID = binaryDataBytes[PIDCount];
            try
            {
                int colMaxCount = 0;
                // The lookup key is PID0x0 followed by the uppercase hex digits without padding:
                // 0x0C gives PID0x0C and 0x13 gives PID0x013.
                string pidIdString = "PID0x" + PIDID.ToString("X").Insert(0, "0");
                // The bit-mapped table is tried first. Its IDs produce status values instead of
                // scaled numbers and are passed colMaxCount 0.
                DataRow[] PIDListID = PIDListDetails.Tables[BITMappedPIDs].Select("PIDID='" + pidIdString + "'");
                if (PIDListID.Length != 0)
                {
                    colMaxCount = 0;
                    GetPIDDetails(ECUIDIndex, PIDName, PIDUnit, PIDNoOfBytes, PIDScaling, ref PIDValueCount, ref PIDHeaderIndex, false, true, PIDID, colMaxCount, ref PIDCount, PIDListID);
                }
                else
                {
                    // The named-details table comes next. Its rows may declare up to five extra
                    // graphs in the columns PIDNoOfBytes2 to PIDNoOfBytes6.
                    DataRow[] PIDDetailsListID = PIDListDetails.Tables[PIDNameDetails].Select("PIDID='" + pidIdString + "'");
                    if (PIDDetailsListID.Length != 0)
                    {
                        colMaxCount = 6;
                        GetPIDDetails(ECUIDIndex, PIDName, PIDUnit, PIDNoOfBytes, PIDScaling, ref PIDValueCount, ref PIDHeaderIndex, false, false, PIDID, colMaxCount, ref PIDCount, PIDDetailsListID);
                    }
                    else
                    {
                        // The sub-ID table chosen by isPID13Supported comes last. Its rows use the
                        // PIDSubName and PIDSubUnit1 columns and may declare one extra graph in
                        // PIDNoOfBytes2. An ID found in no table produces no header.
                        colMaxCount = 2;
                        var type = string.Empty;
                        if (isPID13Supported)
                        {
                            type = PID0x013;
                        }
                        else
                        {
                            type = PID0x01D;
                        }
                        DataRow[] PIDDetailsSubListID = PIDListDetails.Tables[type].Select("PIDID='" + pidIdString + "'");
                        if (PIDDetailsSubListID.Length != 0)
                        {
                            GetPIDDetails(ECUIDIndex, PIDSubName, PIDSubUnit1, PIDNoOfBytes, PIDScaling, ref PIDValueCount, ref PIDHeaderIndex, true, false, PIDID, colMaxCount, ref PIDCount, PIDDetailsSubListID);
                        }
                    }
                }
                // For IDs from 0x41 up, slots that were counted for unsupported graphs are given
                // back, so PIDHeaderIndex counts only graphs whose bytes were built.
                if (PIDID >= 0x41)
                {
                    CheckTotalGraphstoDraw(PIDID, ref PIDHeaderIndex);
                }
            }
            catch (Exception exe)
            {
                errorMessage.AppendLine("Function name : AddPIDHeaderData() PID ID : " + PIDID + " Error Message : " + exe.Message);
                throw;
            }

        }

        /// <summary>
        /// This Method Defines Getting PID details
        /// </summary>
        /// <param name="ECUIDCount"></param>
        /// <param name="colName1"></param>
        /// <param name="colName2"></param>
        /// <param name="colName3"></param>
        /// <param name="colName4"></param>
        /// <param name="PIDValue"></param>
        /// <param name="PIDHeaderIndex"></param>
        /// <param name="isDependentPID"></param>
        /// <param name="isBitMapped"></param>
        /// <param name="PIDID"></param>
        /// <param name="colMaxCount"></param>
        /// <param name="PIDCount"></param>
        /// <param name="dataRows"></param>
        private void GetPIDDetails(int ECUIDCount, string colName1, string colName2, string colName3, string colName4, ref int[] PIDValue, ref int PIDHeaderIndex, bool isDependentPID, bool isBitMapped, byte PIDID, int colMaxCount, ref ushort PIDCount, DataRow[] dataRows)
        {
            try
            {
                // Extra-graph columns are probed from suffix 2 upward.
                int nameCount = 2;
                int PIDCountLenght = 0;
                int primaryUnitsValue = 0;

                // Reset so that BitMappedGraphDetails counts this PID's extra graphs from zero.
                m_PIDHeaderCount = 0;

                // The order matters: BitMappedGraphDetails fixes the graph count and the unit word
                // count and grows the arrays before any header slot is filled.
                BitMappedGraphDetails(PIDID, ref PIDCountLenght, ref primaryUnitsValue, nameCount, dataRows, ECUIDCount, colName3, colMaxCount);
                GetPIDHeaderDataDetails(ECUIDCount, PIDCountLenght, isBitMapped, ref primaryUnitsValue, colName1, colName2, colName3, colName4, dataRows, ref PIDValue, ref PIDHeaderIndex, isDependentPID, PIDID, ref PIDCount);
            }
            catch (Exception exe)
            {
                errorMessage.AppendLine("Function name : GetPIDDetails() PID ID : " + PIDID + " Error Message : " + exe.Message);
                throw;
            }
        }

        /// <summary>
        /// This Method Defines Getting PID Header data details
        /// </summary>
        /// <param name="ECUIDCount"></param>
        /// <param name="PIDCountLength"></param>
        /// <param name="isBitMapped"></param>
        /// <param name="primaryUnitsValue"></param>
        /// <param name="colName1"></param>
        /// <param name="colName2"></param>
        /// <param name="colName3"></param>
        /// <param name="colName4"></param>
        /// <param name="dataRows"></param>
        /// <param name="PIDValue"></param>
        /// <param name="PIDHeaderIndex"></param>
        /// <param name="isDependentPID"></param>
        /// <param name="PIDID"></param>
        /// <param name="PIDCount"></param>
        private void GetPIDHeaderDataDetails(int ECUIDCount, int PIDCountLength, bool isBitMapped, ref int primaryUnitsValue, string colName1, string colName2, string colName3, string colName4, DataRow[] dataRows, ref int[] PIDValue, ref int PIDHeaderIndex, bool isDependentPID, byte PIDID, ref ushort PIDCount)
        {
            try
            {
                // 1-based graph number used as the column suffix, while the loop's i is the
                // 0-based graph index.
                int PIDGraphCount = 1;
                // For multi-graph IDs this reads the support byte at m_testCount + 1 and sets
                // isPIDGraphSupported. Except for 0x65 it also moves m_testCount past that byte.
                // It must run before the loop reads any field.
                SetPIDGraphCount(PIDID);
                #region columnConditions
                for (int i = 0; i < PIDCountLength; i++)
                {
                    // Per-graph buffers: an 80-byte name and, by default, three unit words. The
                    // special IDs in SetPrimaryUnits replace the unit array with their own size.
                    byte[] Name = new byte[80];
                    byte[] primaryUnitValues = new byte[6];
                    ushort[] primaryUnitsTextLength = new ushort[1];
                    ushort[] primaryUnits = new ushort[3];
                    ushort[] PIDDataNoOfBytesConvert = new ushort[1];

                    // These locals shadow the constants. PIDScaling and primaryDecimals already
                    // carry the graph suffix, for example PIDScaling2 for the second graph.
                    string PIDName = colName1;
                    string primaryUnit = string.Empty;
                    string PIDDataNoOfBytes = colName3;
                    string PIDScaling = colName4 + PIDGraphCount;
                    string primaryDecimals = PIDPrimaryDecimals + PIDGraphCount;

                    // PIDGraphCount goes in as the 1-based name suffix and i as the 0-based graph
                    // index. SetPrimaryUnits fills the unit words and may change the name and
                    // byte-count columns read below.
                    SetPrimaryUnits(PIDID, ref PIDName, primaryUnit, ref PIDDataNoOfBytes, PIDGraphCount, i, primaryUnitValues, ref primaryUnitsTextLength, ref primaryUnits, colName2, dataRows, isDependentPID, ref primaryUnitsValue);
                    // Rows from the non-bit-mapped tables always read PIDName{n} and
                    // PIDNoOfBytes{n}. They take their equation from PIDScaling{n} unless the 0x4F
                    // flag for this graph index is set, in which case the slot is left as it was.
                    // Bit-mapped rows get an empty equation.
                    if (!(BITMappedPIDs == dataRows[0].Table.TableName))
                    {
                        PIDName = colName1 + PIDGraphCount;
                        PIDDataNoOfBytes = colName3 + PIDGraphCount;
                        if (!isPID4FSupported[i])
                        {
                            PIDBytesStructure.ScalingData[PIDHeaderIndex] = dataRows[0][PIDScaling].ToString();
                        }
                    }
                    else
                        PIDBytesStructure.ScalingData[PIDHeaderIndex] = string.Empty;

                    // The display name is the row's name plus the ECU ID in hex brackets: RPM with
                    // ECU 0x10 gives RPM[10]. DisplayPIDName keeps at most 40 characters.
                    Name = DisplayPIDName(dataRows[0][PIDName].ToString() + "[" + ECUID[ECUIDCount].ToString("X") + "]");
                    // Shorter names are padded with zero bytes up to the fixed 80-byte name field.
                    if (Name.Length < 80)
                    {
                        byte[] dummyByteForDisplay = new byte[80 - Name.Length];
                        Name = CommonMethods.CombinePIDName(Name, dummyByteForDisplay);
                    }

                    // Byte width of this graph's field, used later to read its samples.
                    // Convert.ToByte throws for widths above 255.
                    PIDValue[PIDHeaderIndex] = Convert.ToInt32(dataRows[0][PIDDataNoOfBytes]);
                    PIDDataNoOfBytesConvert[0] = Convert.ToByte(dataRows[0][PIDDataNoOfBytes].ToString());

                    // The remaining fields have fixed sizes and mostly stay zero. Exceptions are
                    // the conversion type, a units string count of 1 and a 1000-byte equation
                    // token area.
                    scannerPIDHeaderFormatStructure.ConversionType[PIDHeaderIndex] = ConversionTypeValue(isBitMapped);
                    PIDBytesStructure.PIDDataNoOfBytes[PIDHeaderIndex] = PIDDataNoOfBytesConvert;
                    scannerPIDHeaderFormatStructure.Name[PIDHeaderIndex] = Name;
                    scannerPIDHeaderFormatStructure.PrimaryUnitsTextLength[PIDHeaderIndex] = primaryUnitsTextLength;
                    scannerPIDHeaderFormatStructure.PrimaryUnits[PIDHeaderIndex] = primaryUnits;
                    scannerPIDHeaderFormatStructure.AlternateUnitsTextLength[PIDHeaderIndex] = DefaultValues(2);
                    scannerPIDHeaderFormatStructure.EquationTextLength[PIDHeaderIndex] = DefaultValues(2);
                    scannerPIDHeaderFormatStructure.UnitsStringnTextLength[PIDHeaderIndex] = DefaultValues(2);

                    scannerPIDHeaderFormatStructure.PrimaryDecimals[PIDHeaderIndex] = new byte[1];
                    scannerPIDHeaderFormatStructure.AlternateDecimals[PIDHeaderIndex] = new byte[1];
                    scannerPIDHeaderFormatStructure.UnitsStringCount[PIDHeaderIndex] = new byte[1];
                    scannerPIDHeaderFormatStructure.UnitsStringCount[PIDHeaderIndex][0] = 0x01;
                    scannerPIDHeaderFormatStructure.BaseEquationTokens[PIDHeaderIndex] = new byte[1000];
                    scannerPIDHeaderFormatStructure.GenericData[PIDHeaderIndex] = DefaultValuesGenericData();

                    // The decimals column is optional. A missing, empty or unparsable value leaves
                    // 0 decimals, because this catch swallows every error.
                    try
                    {
                        if (dataRows[0].Table.Columns.Contains(primaryDecimals) && !string.IsNullOrEmpty(dataRows[0][primaryDecimals].ToString()))
                        {
                            scannerPIDHeaderFormatStructure.PrimaryDecimals[PIDHeaderIndex][0] = Convert.ToByte(dataRows[0][primaryDecimals].ToString());
                        }
                    }
                    catch { }

                    // For multi-graph IDs, a graph whose support bit is clear is skipped entirely.
                    // All other IDs always build the graph.
                    bool dependentGraphs = CheckDependedntGraphs(i, PIDID);
                    if (dependentGraphs)
                    {
                        byte[] PIDHeaderValue = PIDHeaderInformations(PIDHeaderIndex, primaryUnitsValue);
                        // The sample block is built even for 0x13, 0x1D, 0x4F and 0x50, because
                        // sampling them sets the bank-sensor, 0x4F and 0x50 flags that later PIDs
                        // read. Their header and data bytes are then dropped.
                        byte[] PIDDataValue = PIDDatasWithSamples(PIDID, PIDHeaderIndex, isBitMapped, PIDGraphCount);
                        switch (PIDID)
                        {
                            case 0x13:
                            case 0x1D:
                            case 0x4F:
                            case 0x50:
                                m_PID13or1DCount += 1;
                                break;
                            default:
                                // Other IDs append header and data in step, so header k always
                                // matches data block k.
                                PIDHeaderData = CommonMethods.Combine(PIDHeaderData, PIDHeaderValue);
                                PIDDatas = CommonMethods.Combine(PIDDatas, PIDDataValue);
                                break;
                        }
                    }

                    // After the last graph, both cursors jump from the PID's field start by its
                    // total width from the unsuffixed byte-count column, and the list position
                    // moves to the next ID; a start of 5 with 2 bytes gives 7. Before that,
                    // IncrementPIDDataCount moves to the next graph's field.
                    if (PIDCountLength == PIDGraphCount)
                    {
                        m_testCount = m_abovePID65Count;
                        m_abovePID65Count = m_testCount += Convert.ToByte(dataRows[0][colName3]);
                        PIDCount += 0x01;
                    }
                    else
                        IncrementPIDDataCount(i, PIDID);

                    // The slot and suffix advance for every graph, supported or not;
                    // CheckTotalGraphstoDraw later gives unsupported slots back.
                    PIDHeaderIndex = PIDHeaderIndex + 1;
                    PIDGraphCount += 1;
                    m_PIDHeaderCount1 += 1;
                }
                #endregion columnConditions
            }
            catch (Exception exe)
            {
                errorMessage.AppendLine("Function name : GetPIDHeaderDataDetails() PID ID : " + PIDID + " Error Message : " + exe.Message);
                throw;
            }
        }

        /// <summary>
        /// This Method Defines PIDHeader Array Resizing
        /// </summary>
        /// <param name="PIDHeaderCount"></param>
        private void PIDHeaderArrayResize(int PIDHeaderCount)
        {
            // Grows every parallel array by the given amount beyond the current length of
            // HeaderLength and keeps existing entries; an amount of 0 leaves the sizes unchanged.
            // Any new per-graph array must be added here as well.
            PIDHeaderCount += scannerPIDHeaderFormatStructure.HeaderLength.Length;
            Array.Resize(ref scannerPIDHeaderFormatStructure.HeaderLength, PIDHeaderCount);
            Array.Resize(ref scannerPIDHeaderFormatStructure.Name, PIDHeaderCount);
            Array.Resize(ref scannerPIDHeaderFormatStructure.ConversionType, PIDHeaderCount);
            Array.Resize(ref scannerPIDHeaderFormatStructure.PrimaryUnitsTextLength, PIDHeaderCount);
            Array.Resize(ref scannerPIDHeaderFormatStructure.PrimaryUnits, PIDHeaderCount);
            Array.Resize(ref scannerPIDHeaderFormatStructure.AlternateUnitsTextLength, PIDHeaderCount);
            Array.Resize(ref scannerPIDHeaderFormatStructure.AlternateUnits, PIDHeaderCount);
            Array.Resize(ref scannerPIDHeaderFormatStructure.PrimaryDecimals, PIDHeaderCount);
            Array.Resize(ref scannerPIDHeaderFormatStructure.AlternateDecimals, PIDHeaderCount);
            Array.Resize(ref scannerPIDHeaderFormatStructure.EquationTextLength, PIDHeaderCount);
            Array.Resize(ref scannerPIDHeaderFormatStructure.Equation, PIDHeaderCount);
            Array.Resize(ref scannerPIDHeaderFormatStructure.BaseEquationTokens, PIDHeaderCount);
            Array.Resize(ref scannerPIDHeaderFormatStructure.UnitsStringCount, PIDHeaderCount);
            Array.Resize(ref scannerPIDHeaderFormatStructure.UnitsStringnTextLength, PIDHeaderCount);
            Array.Resize(ref scannerPIDHeaderFormatStructure.UnitsStringn, PIDHeaderCount);
            Array.Resize(ref scannerPIDHeaderFormatStructure.GenericData, PIDHeaderCount);
            Array.Resize(ref PIDBytesStructure.PIDDataNoOfBytes, PIDHeaderCount);
            Array.Resize(ref PIDBytesStructure.ScalingData, PIDHeaderCount);
            Array.Resize(ref PIDValueCount, PIDHeaderCount);
        }
        /// <summary>
        /// This Method Defines PID Header Information Get
        /// </summary>
        /// <param name="PIDHeaderIndex"></param>
        /// <param name="primaryUnitsValue"></param>
        /// <returns></returns>
        private byte[] PIDHeaderInformations(int PIDHeaderIndex, int primaryUnitsValue)
        {
            // The body is assembled first and then prefixed with its length.
            byte[] PIDHeaderValue = new byte[0];
            byte[] pIDHeaderValue = new byte[0];
            try
            {
                ushort[] headerLength = new ushort[2];
                ushort[] conversionType = new ushort[2];
                ushort[] primaryUnitsTextLength = new ushort[2];
                ushort[] alternateUnitsTextLength = new ushort[2];
                ushort[] equationTextLength = new ushort[2];
                ushort[] unitsStringnTextLength = new ushort[2];

                // Only element 0 of each two-element temporary array is taken from the stored
                // field; element 1 stays 0.
                conversionType[0] = scannerPIDHeaderFormatStructure.ConversionType[PIDHeaderIndex][0];
                primaryUnitsTextLength[0] = scannerPIDHeaderFormatStructure.PrimaryUnitsTextLength[PIDHeaderIndex][0];
                alternateUnitsTextLength[0] = scannerPIDHeaderFormatStructure.AlternateUnitsTextLength[PIDHeaderIndex][0];
                equationTextLength[0] = scannerPIDHeaderFormatStructure.EquationTextLength[PIDHeaderIndex][0];
                unitsStringnTextLength[0] = scannerPIDHeaderFormatStructure.UnitsStringnTextLength[PIDHeaderIndex][0];
                byte[] publicUnit = new byte[0];
                // Only the first primaryUnitsValue unit words are written, each as two bytes in
                // the machine's byte order from BitConverter. The stored unit array must hold at
                // least that many words.
                for (int k = 0; k < primaryUnitsValue; k++)
                {
                    publicUnit = CommonMethods.Combine(publicUnit, BitConverter.GetBytes(scannerPIDHeaderFormatStructure.PrimaryUnits[PIDHeaderIndex][k]));
                }
                // The unit text length actually written is the byte count of those words (3 words
                // give 6), replacing the value SetPrimaryUnits stored.
                primaryUnitsTextLength[0] = (ushort)publicUnit.Length;

                // Field order: name, conversion type, unit length, units, alternate unit length,
                // primary and alternate decimals, equation length, equation tokens, units string
                // count, its text length, generic data.
                PIDHeaderValue = CommonMethods.Combine(PIDHeaderValue, scannerPIDHeaderFormatStructure.Name[PIDHeaderIndex]);
                PIDHeaderValue = CommonMethods.CombineByteToUInt16(PIDHeaderValue, conversionType);
                PIDHeaderValue = CommonMethods.CombineByteToUInt16(PIDHeaderValue, primaryUnitsTextLength);
                PIDHeaderValue = CommonMethods.Combine(PIDHeaderValue, publicUnit);
                PIDHeaderValue = CommonMethods.CombineByteToUInt16(PIDHeaderValue, alternateUnitsTextLength);
                PIDHeaderValue = CommonMethods.Combine(PIDHeaderValue, scannerPIDHeaderFormatStructure.PrimaryDecimals[PIDHeaderIndex]);
                PIDHeaderValue = CommonMethods.Combine(PIDHeaderValue, scannerPIDHeaderFormatStructure.AlternateDecimals[PIDHeaderIndex]);
                PIDHeaderValue = CommonMethods.CombineByteToUInt16(PIDHeaderValue, equationTextLength);
                PIDHeaderValue = CommonMethods.Combine(PIDHeaderValue, scannerPIDHeaderFormatStructure.BaseEquationTokens[PIDHeaderIndex]);
                PIDHeaderValue = CommonMethods.Combine(PIDHeaderValue, scannerPIDHeaderFormatStructure.UnitsStringCount[PIDHeaderIndex]);
                PIDHeaderValue = CommonMethods.CombineByteToUInt16(PIDHeaderValue, unitsStringnTextLength);
                PIDHeaderValue = CommonMethods.Combine(PIDHeaderValue, scannerPIDHeaderFormatStructure.GenericData[PIDHeaderIndex]);

                // The length value is the body size plus 2, placed in front of the body.
                headerLength[0] = (ushort)(PIDHeaderValue.Length + 2);
                pIDHeaderValue = CommonMethods.CombineUInt16ToByte(headerLength, PIDHeaderValue);
            }
            catch (Exception exe)
            {
                errorMessage.AppendLine("Function name : PIDHeaderInformations() Error Message : " + exe.Message);
                throw;
            }
            return pIDHeaderValue;
        }


        /// <summary>
        /// This Method Defines PID Datas with Samples
        /// </summary>
        /// <param name="PIDID"></param>
        /// <param name="PIDHeaderIndex"></param>
        /// <param name="isBitMapped"></param>
        /// <param name="PIDNameCount"></param>
        /// <returns></returns>
        private byte[] PIDDatasWithSamples(byte PIDID, int PIDHeaderIndex, bool isBitMapped, int PIDNameCount)
        {
            scannerPIDDataFormatStructure.SampleCount = lcmMovieFormatStructure.SampleCount;
            // The block is 8 header bytes plus 4 bytes per sample, zero-filled; 100 samples give
            // 408 bytes. Samples left unwritten because data ran short stay zero.
            byte[] PIDDatas = new byte[(4 * lcmMovieFormatStructure.SampleCount) + (2 * 4)];
            try
            {
                int updateCount = 0;

                uint PIDDataLength = 0;
                uint count;
                for (int i = 0; i < PIDBytesStructure.PIDDataNoOfBytes[PIDHeaderIndex].Length; i++)
                {
                    PIDDataLength += PIDBytesStructure.PIDDataNoOfBytes[PIDHeaderIndex][i];
                }
                // Sampling starts at the current field cursor inside the first record.
                count = m_testCount;

                DataFramingForPID(m_PIDCount, count, ref PIDDatas, ref updateCount, PIDDataLength, isBitMapped, PIDID, PIDNameCount);
                // Moves GetScalingValue on to the next ScalingData slot for the next block.
                m_PIDScalingCount += 1;

            }
            catch (Exception exe)
            {
                errorMessage.AppendLine("Function name : PIDDatasWithSamples() PID ID : " + PIDID + " Error Message : " + exe.Message);
                throw;
            }
            return PIDDatas;

        }

        /// <summary>
        /// This Method Defines Getting Data Length
        /// </summary>
        /// <param name="ECUNo"></param>
        /// <returns></returns>
        private int GetDataLengthOfAllPIDS(int ECUNo)
        {
            byte PIDID = 0;
            int datalength = 0;
            try
            {
                int count = 0;
                // For the first ECU the counter passed to DataFramingForPID is reset.
                if (ECUNo == 0)
                {
                    m_PIDCount = count;
                }

                // This ECU's ID count is read before BitMappedGraphDetails grows it, so only the
                // ID bytes of the list are scanned.
                int countAvailablePID = totalPIDECUCount[ECUNo];
                for (int i = 0; i < countAvailablePID; i++)
                {
                    // binaryDataBytes starts at this ECU's list, so ID i is at index i.
                    PIDID = binaryDataBytes[count];
                    string pidIdString = "PID0x" + PIDID.ToString("X").Insert(0, "0");
                    DataRow[] PIDListID = PIDListDetails.Tables[BITMappedPIDs].Select("PIDID='" + pidIdString + "'");
                    if (PIDListID.Length != 0)
                    {
                        // Each ID adds its PIDNoOfBytes, using the same three-table lookup as
                        // AddPIDHeaderData; 0x0C with 2 bytes and 0x0D with 1 byte give a record
                        // length of 3. IDs found in no table add nothing.
                        datalength += Convert.ToInt32(PIDListID[0][PIDNoOfBytes]);
                        // 0x13 or 0x1D in the list decides the sub-ID table. A sub-ID listed
                        // before either of them is looked up with the flag's earlier value.
                        if (PIDID == 0x13)
                        {
                            isPID13Supported = true;
                        }
                        else if (PIDID == 0x1D)
                        {
                            isPID13Supported = false;
                        }
                    }
                    else
                    {
                        DataRow[] PIDDetailsListID = PIDListDetails.Tables[PIDNameDetails].Select("PIDID='" + pidIdString + "'");
                        if (PIDDetailsListID.Length != 0)
                        {
                            datalength += Convert.ToInt32(PIDDetailsListID[0][PIDNoOfBytes]);
                        }
                        else
                        {
                            string type = string.Empty;
                            if (isPID13Supported)
                            {
                                type = PID0x013;
                            }
                            else
                            {
                                type = PID0x01D;
                            }
                            DataRow[] PIDDetailsSubListID = PIDListDetails.Tables[type].Select("PIDID='" + pidIdString + "'");
                            if (PIDDetailsSubListID.Length != 0)
                            {
                                datalength += Convert.ToInt32(PIDDetailsSubListID[0][PIDNoOfBytes]);
                            }
                        }
                    }
                    count++;
                }
            }
            catch (Exception exe)
            {
                errorMessage.AppendLine("Function name : GetDataLengthOfAllPIDS() PID ID : " + PIDID + " Error Message : " + exe.Message);
                throw;
            }
            return datalength;
        }

        /// <summary>
        /// Turns up to four raw sample bytes into a number through an equation evaluated by the
        /// JScript engine. The result is returned as float, and the caller truncates it to int.
        /// </summary>
        private float GetScalingValue(byte[] value, byte PIDID, int index)
        {
            double calculatedValue = 0;
            try
            {
                // The bytes are combined big-endian. For a 2-byte field SetPIDDataValue fills
                // value[2] and value[3], so bytes 0x1A and 0x2B give X = 6699.
                uint dummyValue = ((uint)value[0] << 24 | (uint)value[1] << 16 | (uint)value[2] << 8 | value[3]);

                string equation = string.Empty;
                // While 0x4F has flagged this graph index, PIDs 0x24–0x2B, 68 and 0x34–0x3B use
                // X/65535. PID 0x10 uses it once 0x50 is flagged. Every other PID uses its stored
                // equation.
                if (isPID4FSupported[index] && ((PIDID >= 0x24 && PIDID <= 0x2B) || PIDID == 68 || (PIDID >= 0x34 && PIDID <= 0x3B)))
                {
                    equation = "(X/65535)";
                }
                else if (isPID50Supported && PIDID == 0x10)
                {
                    equation = "(X/65535)";
                }
                else
                {
                    // The stored equation comes from the slot selected by m_PIDScalingCount, not
                    // from the header index.
                    equation = PIDBytesStructure.ScalingData[m_PIDScalingCount];
                }
                // Every uppercase X is replaced by the decimal value. An equation X/4 with X =
                // 6699 becomes 6699/4 and evaluates to 1674.75, which the caller stores as 1674.
                equation = equation.Replace("X", dummyValue.ToString());
                VsaEngine ve = VsaEngine.CreateEngine();
                calculatedValue = Convert.ToDouble(Microsoft.JScript.Eval.JScriptEvaluate(equation, ve));
            }
            catch (Exception exe)
            {
                errorMessage.AppendLine("Function name : GetScalingValue() PID ID : " + PIDID + " Error Message : " + exe.Message);
                throw;
            }
            return (float)calculatedValue;
        }


        /// <summary>
        /// This Method Defines Framing data for PID and conversion of LCM Data to MS Data
        /// </summary>
        /// <param name="PIDCount"></param>
        /// <param name="count"></param>
        /// <param name="PIDDatas"></param>
        /// <param name="updateCount"></param>
        /// <param name="totalPIDLength"></param>
        /// <param name="isBitMapped"></param>
        /// <param name="PIDID"></param>
        /// <param name="PIDNameCount"></param>
        private void DataFramingForPID(int PIDCount, uint count, ref byte[] PIDDatas, ref int updateCount, uint totalPIDLength, bool isBitMapped, byte PIDID, int PIDNameCount)
        {
            try
            {
                // Same size as the buffer from PIDDatasWithSamples: 4 bytes per sample plus 8.
                int dataLength = Convert.ToInt32(scannerPIDDataFormatStructure.SampleCount) * 4 + (2 * 4);
                scannerPIDDataFormatStructure.DataLength = Convert.ToUInt32(dataLength);
                byte PIDGraphcount = 0x00;

                // Writes the 8-byte block header at positions 0–7 and leaves updateCount at 7, so
                // the sample writes, which pre-increment, start at 8.
                SetPIDDatas(PIDGraphcount, ref updateCount, ref PIDDatas, true);

                int sampleLength = Convert.ToInt32(scannerPIDDataFormatStructure.SampleCount);
                // sampleLength is passed by ref. On short data the callee sets it to the current
                // index, which ends this loop and leaves the rest of the block zero.
                for (int i = 0; i < sampleLength; i++)
                {
                    if (isBitMapped)
                    {
                        // CheckPIDBitValue moves count on by one as it reads, and the step below
                        // adds the record length minus this field's width. For a 1-byte field in a
                        // 10-byte record, count goes 5, 6 (read), 15, 16 (read).
                        CheckPIDBitValue(PIDID, PIDNameCount, ref count, ref updateCount, ref PIDDatas, ref sampleLength, i);
                        // 0x13 and 0x1D use only the first sample, to set the bank-sensor flags.
                        if (PIDID == 0x13 || PIDID == 0x1D)
                        {
                            break;
                        }
                        count = count + (uint)(m_allPIDDataLength - PIDValueCount[m_PIDHeaderCount1]);
                    }
                    else
                    {
                        // count is passed by value here, so the callee's reads do not move it; the
                        // full record length is added instead. The graph number is passed 0-based.
                        SetPIDDataValue(count, ref PIDDatas, ref updateCount, PIDID, PIDNameCount - 1, ref sampleLength, i);
                        count = count + (uint)m_allPIDDataLength;
                    }
                }
                updateCount += 1;
            }
            catch (Exception exe)
            {
                errorMessage.AppendLine("Function name : DataFramingForPID() PID ID : " + PIDID + " Error Message : " + exe.Message);
                throw;
            }
        }
        /// <summary>
        /// This Method Defines ConversionTypeValue for the MS File
        /// </summary>
        /// <param name="isBitMapped"></param>
        /// <returns></returns>
        private ushort[] ConversionTypeValue(bool isBitMapped)
        {
            // Bit-mapped graphs get 768 (0x0300) when ByteOrdering is 0 and 3 otherwise, the same
            // two bytes swapped. Non-bit-mapped graphs get 0 in both cases.
            ushort[] value = new ushort[1];    
            if (isBitMapped)
            {
                if (scannerMovieHeaderFormatStructure.ByteOrdering == 0x00)
                {
                    value[0] = 768;
                }
                else
                {
                    value[0] = 0x0003;
                }
            }
            else
            {
                if (scannerMovieHeaderFormatStructure.ByteOrdering == 0x00)
                {
                    value[0] = 0x0000;
                }
                else
                {
                    value[0] = 0x0000;
                }
            }
            return value;
        }

        /// <summary>
        /// This Method Converts the PID Name for display
        /// </summary>
        /// <param name="PIDNameDisplay"></param>
        /// <returns></returns>
        private byte[] DisplayPIDName(string PIDNameDisplay)
        {
            string bytValue = string.Empty;
            try
            {
                // Appends each character followed by a NUL character, so RPM[10] becomes 14
                // characters. At most 40 characters are taken, two per slot of the 80-byte name
                // field.
                for (int i = 0; i < 40; i++)
                {
                    if (i == PIDNameDisplay.Length)
                        break;

                    bytValue = bytValue + PIDNameDisplay.Substring(i, 0x01) + '\0';
                }
            }
            catch (Exception exe)
            {
                errorMessage.AppendLine("Function name : DisplayPIDName() Error Message : " + exe.Message);
                throw;
            }
            return CommonMethods.ConvertStringToByteArray(bytValue);
        }

        /// <summary>
        /// This Method Defines the Setting of PID DataValues
        /// </summary>
        /// <param name="count"></param>
        /// <param name="PIDDatas"></param>
        /// <param name="updateCount"></param>
        /// <param name="PIDID"></param>
        /// <param name="PIDNameCount"></param>
        private void SetPIDDataValue(uint count, ref byte[] PIDDatas, ref int updateCount, byte PIDID, int PIDNameCount, ref int valueLength, int sampleCount)
        {
            try
            {
                // value holds the raw field right-aligned, matching GetScalingValue's big-endian
                // assembly.
                byte[] value = new byte[4];
                byte[] scalingValue = new byte[4];
                // 0x4F and 0x50 write no sample bytes. Any sample whose first field byte is
                // non-zero sets their flag, and 0x4F's flag is indexed by its 0-based graph
                // number.
                if (PIDID == 0x4F)
                {
                    count = count + 0x01;
                    if (binaryDataBytes[count] > 0x00)
                    {
                        isPID4FSupported[PIDNameCount] = true;
                    }
                }
                else if (PIDID == 0x50)
                {
                    count = count + 0x01;
                    if (binaryDataBytes[count] > 0x00)
                    {
                        isPID50Supported = true;
                    }
                }
                else
                {
                        try
                        {
                            // ByteOrdering 0 path: reads as many bytes as PIDValueCount gives for
                            // the global graph index m_PIDHeaderCount1, and each read
                            // pre-increments count.
                            if (scannerMovieHeaderFormatStructure.ByteOrdering == 0x00)
                            {
                                // Widths 1 to 3 fill the low end of value; width 1 fills only
                                // value[3]. A width outside 1–4 leaves value zero, so X is 0.
                                if (PIDValueCount[m_PIDHeaderCount1] < 4)
                                {
                                    if (PIDValueCount[m_PIDHeaderCount1] == 1)
                                    {
                                        value[3] = binaryDataBytes[count = count + 1];
                                    }
                                    else if (PIDValueCount[m_PIDHeaderCount1] == 2)
                                    {
                                        value[2] = binaryDataBytes[count = count + 1];
                                        value[3] = binaryDataBytes[count = count + 1];
                                    }
                                    else if (PIDValueCount[m_PIDHeaderCount1] == 3)
                                    {
                                        value[1] = binaryDataBytes[count = count + 1];
                                        value[2] = binaryDataBytes[count = count + 1];
                                        value[3] = binaryDataBytes[count = count + 1];
                                    }
                                }
                                else if (PIDValueCount[m_PIDHeaderCount1] == 4)
                                {
                                    value[0] = binaryDataBytes[count = count + 1];
                                    value[1] = binaryDataBytes[count = count + 1];
                                    value[2] = binaryDataBytes[count = count + 1];
                                    value[3] = binaryDataBytes[count = count + 1];
                                }
                                // The scaled result is truncated to int, and the four bytes from
                                // ConvertInt32ToByteArray are written in order after the previous
                                // sample.
                                scalingValue = CommonMethods.ConvertInt32ToByteArray((int)GetScalingValue(value, PIDID, PIDNameCount));
                                PIDDatas[updateCount += 1] = scalingValue[0];
                                PIDDatas[updateCount += 1] = scalingValue[1];
                                PIDDatas[updateCount += 1] = scalingValue[2];
                                PIDDatas[updateCount += 1] = scalingValue[3];
                            }
                            else
                            {
                                // In the other byte order the raw bytes fill value from index 0
                                // upward, and the result bytes are written in reverse order.
                                if (PIDValueCount[m_PIDHeaderCount1] < 4)
                                {
                                    if (PIDValueCount[m_PIDHeaderCount] == 1)
                                    {
                                        value[0] = binaryDataBytes[count = count + 1];
                                    }
                                    else if (PIDValueCount[m_PIDHeaderCount1] == 2)
                                    {
                                        value[0] = binaryDataBytes[count = count + 1];
                                        value[1] = binaryDataBytes[count = count + 1];
                                    }
                                    else if (PIDValueCount[m_PIDHeaderCount1] == 3)
                                    {
                                        value[0] = binaryDataBytes[count = count + 1];
                                        value[1] = binaryDataBytes[count = count + 1];
                                        value[2] = binaryDataBytes[count = count + 1];
                                    }
                                }
                                else if (PIDValueCount[m_PIDHeaderCount1] == 4)
                                {
                                    value[0] = binaryDataBytes[count = count + 1];
                                    value[1] = binaryDataBytes[count = count + 1];
                                    value[2] = binaryDataBytes[count = count + 1];
                                    value[3] = binaryDataBytes[count = count + 1];
                                }
                                scalingValue = CommonMethods.ConvertInt32ToByteArray((int)GetScalingValue(value, PIDID, PIDNameCount));
                                PIDDatas[updateCount += 1] = scalingValue[3];
                                PIDDatas[updateCount += 1] = scalingValue[2];
                                PIDDatas[updateCount += 1] = scalingValue[1];
                                PIDDatas[updateCount += 1] = scalingValue[0];
                            }
                            return;
                    }
                        catch (IndexOutOfRangeException ioor)
                        {
                            // A read past the end of the file means there are fewer samples than
                            // SampleCount. The message is kept, valueLength is set to the current
                            // sample index to end the caller's loop, and no exception escapes.
                            errorMessage.AppendLine("Function name : SetPIDDataValue() PID ID : " + PIDID + " Error Message : " + ioor.Message + "LCM Movie Data is less than Sample Count");
                            valueLength = sampleCount;
                            return;
                        }
                }
            }
            catch (Exception exe)
            {
                errorMessage.AppendLine("Function name : SetPIDDataValue() PID ID : " + PIDID + " Error Message : " + exe.Message);
                throw;
            }
        }
        /// <summary>
        ///  This Method Defines Bitmapped Graph Details
        /// </summary>
        /// <param name="PIDID"></param>
        /// <param name="PIDCountLength"></param>
        /// <param name="primaryUnitsValue"></param>
        /// <param name="nameCount"></param>
        /// <param name="dataRows"></param>
        /// <param name="ECUIDCount"></param>
        /// <param name="colName3"></param>
        /// <param name="colMaxCount"></param>
        private void BitMappedGraphDetails(byte PIDID, ref int PIDCountLength, ref int primaryUnitsValue, int nameCount, DataRow[] dataRows, int ECUIDCount, string colName3, int colMaxCount)
        {
            try
            {
                // Sets how many graphs the PID yields (PIDCountLength) and how many unit words
                // each header writes (primaryUnitsValue). The cases are decimal: 1=0x01, 3=0x03,
                // 18=0x12, 28=0x1C, 30=0x1E, 81=0x51, 95=0x5F, 101=0x65, 79=0x4F, 80=0x50,
                // 125/126=0x7D/0x7E, 102=0x66.
                switch (PIDID)
                {
                    // One PID gives two graphs: one extra slot is added and counted in the ECU
                    // total.
                    case 1:
                        totalPIDECUCount[ECUIDCount] += 0x01;
                        PIDHeaderArrayResize(0x01);
                        PIDCountLength = 2;
                        primaryUnitsValue = 3;
                        break;
                    // 0x03 also gets a second slot, but unlike 0x01 it does not raise the ECU
                    // total.
                    case 3:
                        PIDHeaderArrayResize(0x01);
                        PIDCountLength = 2;
                        primaryUnitsValue = 19;
                        break;
                    case 18:
                        primaryUnitsValue = 11;
                        PIDCountLength = 1;
                        break;
                    case 28:
                        primaryUnitsValue = 98;
                        PIDCountLength = 1;
                        break;
                    case 30:
                        PIDCountLength = 1;
                        primaryUnitsValue = 3;
                        break;
                    case 81:
                        primaryUnitsValue = 52;
                        PIDCountLength = 1;
                        break;
                    case 95:
                        primaryUnitsValue = 17;
                        PIDCountLength = 1;
                        break;
                    // 0x65 yields four graphs. SetPrimaryUnits later replaces the unit word count
                    // per graph with 3 or 5.
                    case 101:
                        primaryUnitsValue = 17;
                        PIDCountLength = 0x04;
                        break;
                    // 0x4F gets two graph slots; its samples only set the 0x4F flags.
                    case 79:
                        PIDHeaderArrayResize(0x01);
                        PIDCountLength = 0x02;
                        break;
                    case 80:
                        PIDCountLength = 0x01;
                        break;
                    case 125:
                    case 126:
                        PIDCountLength = 0x01;
                        primaryUnitsValue = 10;
                        break;
                    case 102:
                        primaryUnitsValue = 0x02;
                        PIDCountLength = 0x02;
                        break;
                    // Any other ID counts the non-empty byte-count columns from suffix 2 up,
                    // stopping at the first empty one or at colMaxCount. A named row with
                    // PIDNoOfBytes2 and PIDNoOfBytes3 filled and PIDNoOfBytes4 empty yields 2
                    // extra graphs, 3 in all. A missing column makes the row indexer throw.
                    default:
                        while (!string.IsNullOrEmpty(dataRows[0][colName3 + nameCount].ToString()))
                        {
                            m_PIDHeaderCount += 1;
                            if (nameCount == colMaxCount)
                                break;
                            nameCount += 1;
                        }

                        // IDs 0x06–0x09 and 0x55–0x58 keep their extra graphs only when
                        // CheckPID55to58And6to9 agrees; otherwise they yield a single graph.
                        if (((PIDID >= 0x55 && PIDID <= 0x58) || (PIDID >= 0x06 && PIDID <= 0x09)) && (!CheckPID55to58And6to9(ref m_PIDHeaderCount, PIDID)))
                        {
                            m_PIDHeaderCount = 0x00;
                        }

                        // Extra graphs grow the arrays and the ECU total. primaryUnitsValue 2
                        // means each header writes two unit words.
                        if (m_PIDHeaderCount != 0x00)
                        {
                            PIDHeaderArrayResize(m_PIDHeaderCount);
                            totalPIDECUCount[ECUIDCount] += (ushort)m_PIDHeaderCount;
                        }
                        PIDCountLength = m_PIDHeaderCount + 1;
                        primaryUnitsValue = 2;
                        break;
                }
            }
            catch (Exception exe)
            {
                errorMessage.AppendLine("Function name : BitMappedGraphDetails() PID ID : " + PIDID + " Error Message : " + exe.Message);
                throw;
            }
        }
        /// <summary>
        ///  This Method Defines PID 0x55,0x56,0x57,0x58, 0x06,0x07,0x08,0x09Details
        /// </summary>
        /// <param name="PIDHeaderCount"></param>
        /// <param name="PIDID"></param>
        /// <returns></returns>
        private bool CheckPID55to58And6to9(ref int PIDHeaderCount, byte PIDID)
        {
            bool result = false;
            try
            {
                // Applies only while the 0x1D table is active. IDs 0x06, 0x07, 0x55 and 0x56 need
                // bank-sensor bit 4 or 5; IDs 0x08, 0x09, 0x57 and 0x58 need bit 6 or 7. With 0x13
                // active the result is always false.
                if (!isPID13Supported)
                {
                    switch (PIDID)
                    {
                        case 0x06:
                        case 0x07:
                        case 0x55:
                        case 0x56:
                            if (isPID13or1DBankSensor[0x04] || isPID13or1DBankSensor[0x05])
                            {
                                result = true;
                            }
                            break;
                        case 0x08:
                        case 0x09:
                        case 0x57:
                        case 0x58:
                            if (isPID13or1DBankSensor[0x06] || isPID13or1DBankSensor[0x07])
                            {
                                result = true;
                            }
                            break;
                        default:
                            result = false;
                            break;
                    }
                }
                else
                {
                    result = false;
                }
            }
            catch (Exception exe)
            {
                errorMessage.AppendLine("Function name : CheckPID55to58And6to9() PID ID : " + PIDID + " Error Message : " + exe.Message);
                throw;
            }
            return result;
        }
        /// <summary>
        ///  This Method Defines Setting primary units
        /// </summary>
        /// <param name="PIDID"></param>
        /// <param name="PIDName"></param>
        /// <param name="primaryUnit"></param>
        /// <param name="PIDDataNoOfBytes"></param>
        /// <param name="PIDNameCount"></param>
        /// <param name="PIDGraphCount"></param>
        /// <param name="primaryUnitValues"></param>
        /// <param name="primaryUnitsTextLength"></param>
        /// <param name="primaryUnits"></param>
        /// <param name="colName2"></param>
        /// <param name="dataRows"></param>
        /// <param name="isDependentPID"></param>
        /// <param name="primaryUnitsValue"></param>
        private void SetPrimaryUnits(byte PIDID, ref string PIDName, string primaryUnit, ref string PIDDataNoOfBytes, int PIDNameCount, int PIDGraphCount, byte[] primaryUnitValues, ref ushort[] primaryUnitsTextLength, ref ushort[] primaryUnits, string colName2, DataRow[] dataRows, bool isDependentPID, ref int primaryUnitsValue)
        {
            try
            {
                // Word index where packing starts.
                int primaryUnitsCount = 0;
                switch (PIDID)
                {
                    // For 0x01 and 0x1E, graph 0 gets the OFF,ON list. Later graphs pack the
                    // zero-filled buffer passed in, so their unit words stay zero.
                    case 0x01:
                    case 0x1E:
                        PIDName = PIDName + PIDNameCount;
                        PIDDataNoOfBytes = PIDDataNoOfBytes + PIDNameCount;
                        if (PIDGraphCount == 0)
                        {
                            primaryUnitValues = CommonMethods.ConvertStringToByteArray("OFF,ON");
                        }
                        SetPrimaryUnits(primaryUnitValues, ref primaryUnitsTextLength, ref primaryUnits, primaryUnitsCount);
                        break;
                    // The status IDs replace the unit array with a size matching primaryUnitsValue
                    // from BitMappedGraphDetails (19, 11 or 10 words) before packing their list.
                    case 0x03:
                    case 0x12:
                    case 0x7D:
                    case 0x7E:
                        PIDName = PIDName + PIDNameCount;
                        PIDDataNoOfBytes = PIDDataNoOfBytes + PIDNameCount;
                        switch (PIDID)
                        {
                            case 0x03:
                                primaryUnits = new ushort[19];
                                primaryUnitValues = CommonMethods.ConvertStringToByteArray("OL,CL,OL-Drive,OL-Fault,CL-Fault,RESV ");
                                break;
                            case 0x12:
                                primaryUnits = new ushort[11];
                                primaryUnitValues = CommonMethods.ConvertStringToByteArray("UPS,DNS,OFF,DIAG,RESV ");
                                break;
                            case 0x7D:
                            case 0x7E:
                                primaryUnits = new ushort[10];
                                primaryUnitValues = CommonMethods.ConvertStringToByteArray("IN,OUT,CAA,DEF,RESV ");
                                break;
                        }
                        SetPrimaryUnits(primaryUnitValues, ref primaryUnitsTextLength, ref primaryUnits, primaryUnitsCount);
                        break;
                    // 0x65's graphs 0 and 3 get 3 words and graphs 1 and 2 get 5.
                    // primaryUnitsValue is overwritten through ref so that PIDHeaderInformations
                    // writes that many words.
                    case 0x65:
                        PIDName = PIDName + PIDNameCount;
                        PIDDataNoOfBytes = PIDDataNoOfBytes + PIDNameCount;
                        switch (PIDGraphCount)
                        {
                            case 0:
                            case 3:
                                primaryUnitsValue = 3;
                                primaryUnits = new ushort[primaryUnitsValue];
                                primaryUnitValues = CommonMethods.ConvertStringToByteArray("OFF,ON");
                                break;
                            case 1:
                            case 2:
                                primaryUnitsValue = 5;
                                primaryUnits = new ushort[primaryUnitsValue];
                                if (PIDGraphCount == 1)
                                {
                                    primaryUnitValues = CommonMethods.ConvertStringToByteArray("NEUT,DRIVE");
                                }
                                else if (PIDGraphCount == 2)
                                {
                                    primaryUnitValues = CommonMethods.ConvertStringToByteArray("NEUT,GEAR ");
                                }
                                break;
                        }
                        SetPrimaryUnits(primaryUnitValues, ref primaryUnitsTextLength, ref primaryUnits, primaryUnitsCount);
                        break;
                    // The enumerated IDs size their word arrays as 0x51 = 52, 0x1C = 98 and 0x5F =
                    // 17, matching BitMappedGraphDetails.
                    case 0x1C:
                    case 0x51:
                    case 0x5F:
                        PIDName = PIDName + PIDNameCount;
                        PIDDataNoOfBytes = PIDDataNoOfBytes + PIDNameCount;
                        var optionalVal = string.Empty;
                        switch (PIDID)
                        {
                            case 0x51:
                                optionalVal = " ,GAS,METH,ETH,DSL,LPG,CNG,PROP,ELEC,BI_GAS,BI_METH,BI_ETH,BI_LPG,BI_CNG,BI_PROP,BI_ELEC,RESV ";
                                primaryUnits = new ushort[52];
                                break;
                            case 0x1C:
                                optionalVal = " ,OBDII,OBD,OBD and OBDII,OBDI,NO OBD,EOBD,EOBD and OBDII,EOBD and OBD, EOBD and OBD and OBDII,JOBD,JOBD and OBDII,JOBD and EOBD,JOBD and EOBD and OBDII,EURO IV B1,EURO V B2,EURO C,EMD,RESV,J1939 ";
                                primaryUnits = new ushort[98];
                                break;
                            case 0x5F:
                                optionalVal = " ,EURO IV B1,EURO V B2,EURO C,RESV";
                                primaryUnits = new ushort[17];
                                break;
                        }
                        primaryUnitValues = CommonMethods.ConvertStringToByteArray(optionalVal);
                        SetPrimaryUnits(primaryUnitValues, ref primaryUnitsTextLength, ref primaryUnits, primaryUnitsCount);
                        break;
                    // Any other ID takes its unit text from the row: PIDUnit{n}, or PIDSubUnit1
                    // without a suffix for dependent rows. Each byte becomes one word, and the
                    // result is padded to at least 6 words; the text length stored is the word
                    // count. PIDHeaderInformations later writes only the first primaryUnitsValue
                    // words.
                    default:
                        primaryUnit = colName2;
                        if (!isDependentPID)
                        {
                            PIDName = PIDName + PIDNameCount;
                            primaryUnit = primaryUnit + PIDNameCount;
                            PIDDataNoOfBytes = PIDDataNoOfBytes + PIDNameCount;
                        }

                        primaryUnitValues = CommonMethods.ConvertStringToByteArray(dataRows[0][primaryUnit].ToString());
                        primaryUnits = new ushort[primaryUnitValues.Length];
                        for (int i = 0; i < primaryUnitValues.Length; i++)
                        {
                            primaryUnits[i] = primaryUnitValues[i];
                        }

                        int primaryUnitsCountOfPIDDependent = 0X06;
                        if (primaryUnits.Length < primaryUnitsCountOfPIDDependent)
                        {
                            ushort[] dummyBytesForDisplay = new ushort[primaryUnitsCountOfPIDDependent - primaryUnits.Length];
                            primaryUnits = CommonMethods.CombinePIDName(primaryUnits, dummyBytesForDisplay);
                        }

                        // Convert.ToByte on the word count throws above 255.
                        primaryUnitsTextLength[0] = Convert.ToByte(primaryUnits.Length.ToString());
                        break;
                }
            }
            catch (Exception exe)
            {
                errorMessage.AppendLine("Function name : SetPrimaryUnits() PID ID : " + PIDID + " Error Message : " + exe.Message);
                throw;
            }
        }

        /// <summary>
        /// This Method Defines Checking bitvalue to Ms file format
        /// </summary>
        /// <param name="PIDID"></param>
        /// <param name="PIDNameCount"></param>
        /// <param name="count"></param>
        /// <param name="updateCount"></param>
        /// <param name="PIDDatas"></param>
        private void CheckPIDBitValue(byte PIDID, int PIDNameCount, ref uint count, ref int updateCount, ref byte[] PIDDatas, ref int valueLength, int sampleCount)
        {
            try
            {
                byte data = 0;
                // Reads the field's byte and moves the caller's cursor on by one. A read past the
                // end records the message, sets valueLength to the current index to end sampling,
                // and returns.
                try
                {
                    data = binaryDataBytes[count += 1];
                }
                catch (IndexOutOfRangeException ioor)
                {
                    errorMessage.AppendLine("Function name : CheckPIDBitValue() PID ID : " + PIDID + " Error Message : " + ioor.Message + "LCM Movie Data is less than Sample Count");
                    valueLength = sampleCount;
                    return;
                }

                // Status value written for this sample; IDs without a case here write 0.
                byte PIDGraphcount = 0x00;
                byte dataCheck = 0x00;
                int dataAccess = 0;

                switch (PIDID)
                {
                    // 0x01: graph 1 is 1 when bit 7 is set, and graph 2 is the low seven bits;
                    // 0x85 gives 1 and 5.
                    case 0x01:
                        if (PIDNameCount == 1)
                        {
                            dataCheck = 128;
                            if (dataCheck == (byte)(data & dataCheck))
                            {
                                PIDGraphcount = 0x01;
                            }
                        }
                        else if (PIDNameCount == 2)
                        {
                            dataCheck = 127;
                            PIDGraphcount = (byte)(data & dataCheck);
                        }
                        break;

                    // The lowest set bit among bits 0–3 gives 0–3, and no set bit gives 4; 0x06
                    // gives 1.
                    case 0x12:
                    case 0x7D:
                    case 0x7E:
                        PIDGraphcount = 0x04; 
                        if (byteValue[0] == (byte)(data & byteValue[0]))
                        {
                            PIDGraphcount = 0x00;
                        }
                        else if (byteValue[1] == (byte)(data & byteValue[1]))
                        {
                            PIDGraphcount = 0x01;
                        }
                        else if (byteValue[2] == (byte)(data & byteValue[2]))
                        {
                            PIDGraphcount = 0x02;
                        }
                        else if (byteValue[3] == (byte)(data & byteValue[3]))
                        {
                            PIDGraphcount = 0x03;
                        }
                        break;
                    // 0x1E: graph 1 is bit 0, and other graphs write 0.
                    case 0x1E:
                        if (PIDNameCount == 1)
                        {
                            dataCheck = 0x01; 
                            if (dataCheck == (byte)(data & dataCheck))
                            {
                                PIDGraphcount = 0x01;
                            }
                            else
                                PIDGraphcount = 0x00;
                        }
                        break;
                    // 0x5F: only 0x0E to 0x10 pass through; every other byte maps to 4.
                    case 0x5F:
                        if (data >= 0x00 && data <= 0x0D || data >= 0x11 && data <= 0xFF)
                        {
                            data = 0x04;
                        }
                        PIDGraphcount = data;
                        break;

                    // 0x51: values from 0x10 up collapse to 0x10.
                    case 0x51:
                        if (data >= 0x10)
                        {
                            PIDGraphcount = 0x10;
                        }
                        else
                        {
                            PIDGraphcount = data;
                        }
                        break;
                    // 0x1C: 0x12–0xFA map to 18, 0xFB–0xFF map to 19, and smaller values pass
                    // through.
                    case 0x1C:
                        if (data >= 0x12 && data <= 0xFA)
                        {
                            PIDGraphcount = 18;
                        }
                        else if (data >= 251 && data <= 255)
                        {
                            PIDGraphcount = 19;
                        }
                        else
                            PIDGraphcount = data;
                        break;

                    // 0x65 tests the byte after the one just read; for the first sample, the byte
                    // just read is the one the support flags came from. Graph n is 1 when bit n−1
                    // is set.
                    case 0x65:
                        if (PIDNameCount == 1)
                        {
                            dataAccess = (int)count + 1;
                            dataCheck = Convert.ToByte(binaryDataBytes[dataAccess]);
                            if (1 == (byte)(dataCheck & 1))
                            {
                                PIDGraphcount = 0x01;
                            }
                        }
                        else if (PIDNameCount == 2)
                        {
                            dataAccess = (int)count + 1;
                            dataCheck = Convert.ToByte(binaryDataBytes[dataAccess]);
                            if (2 == (byte)(dataCheck & 2))
                            {
                                PIDGraphcount = 0x01;
                            }
                        }
                        else if (PIDNameCount == 3)
                        {
                            dataAccess = (int)count + 1;
                            dataCheck = Convert.ToByte(binaryDataBytes[dataAccess]);
                            if (4 == (byte)(dataCheck & 4))
                            {
                                PIDGraphcount = 0x01;
                            }
                        }
                        else if (PIDNameCount == 4)
                        {
                            dataAccess = (int)count + 1;
                            dataCheck = Convert.ToByte(binaryDataBytes[dataAccess]);
                            if (8 == (byte)(dataCheck & 8))
                            {
                                PIDGraphcount = 0x01;
                            }
                        }
                        break;

                    // 0x03: the lowest set bit among bits 0–4 gives 0–4, and no set bit gives 5.
                    case 0x03:
                        PIDGraphcount = 0x05; 
                        if (byteValue[0] == (byte)(data & byteValue[0]))
                        {
                            PIDGraphcount = 0x00;
                        }
                        else if (byteValue[1] == (byte)(data & byteValue[1]))
                        {
                            PIDGraphcount = 0x01;
                        }
                        else if (byteValue[2] == (byte)(data & byteValue[2]))
                        {
                            PIDGraphcount = 0x02;
                        }
                        else if (byteValue[3] == (byte)(data & byteValue[3]))
                        {
                            PIDGraphcount = 0x03;
                        }
                        else if (byteValue[4] == (byte)(data & byteValue[4]))
                        {
                            PIDGraphcount = 0x04;
                        }
                        else
                        {
                            PIDGraphcount = 0x05;
                        }
                        break;
                    // 0x13 and 0x1D: each of the eight bits sets the matching bank-sensor flag,
                    // and nothing is written to the block.
                    case 0x13:
                    case 0x1D:
                        {
                            for (int k = 0; k < byteValue.Length; k++)
                            {
                                if (byteValue[k] == (byte)(data & byteValue[k]))
                                {
                                    isPID13or1DBankSensor[k] = true;
                                }
                                else
                                {
                                    isPID13or1DBankSensor[k] = false;
                                }
                            }
                            break;
                        }
                }
                switch (PIDID)
                {
                    case 0x13:
                    case 0x1D:
                        break;
                    default:
                        SetPIDDatas(PIDGraphcount, ref updateCount, ref PIDDatas, false);
                        break;
                }
            }
            catch (Exception exe)
            {
                errorMessage.AppendLine("Function name : CheckPIDBitValue() PID ID : " + PIDID + " Error Message : " + exe.Message);
                throw;
            }

        }

        /// <summary>
        /// Packs the unit text bytes two per word into primaryUnits, starting at primaryUnitsCount,
        /// and stores the byte count plus 2 as the text length. The byte count must be even and the
        /// word array large enough, because each step reads i + 1 and writes one word.
        /// </summary>
        private void SetPrimaryUnits(byte[] primaryUnitValues, ref ushort[] primaryUnitsTextLength, ref ushort[] primaryUnits, int primaryUnitsCount)
        {
            try
            {
                if (scannerMovieHeaderFormatStructure.ByteOrdering == 0x00)
                {
                    primaryUnitsTextLength[0] = Convert.ToByte(primaryUnitValues.Length + 2);
                    for (int i = 0; i < primaryUnitValues.Length; i += 2)
                    {
                        // ByteOrdering 0: the even-index byte is the low byte and the odd-index
                        // byte the high byte; bytes 0x12 and 0x34 give 0x3412.
                        ushort higherIndex = primaryUnitValues[i + 0x01];
                        ushort lowerIndex = primaryUnitValues[i];
                        higherIndex <<= 8;
                        higherIndex |= lowerIndex;
                        primaryUnits[primaryUnitsCount] = higherIndex;
                        primaryUnitsCount += 1;
                    }
                }
                else
                {
                    primaryUnitsTextLength[0] = Convert.ToByte(primaryUnitValues.Length + 2);
                    // The other order stores the even-index byte high and passes the text length
                    // through ConvertTOLittleEndian.
                    primaryUnitsTextLength[0] = CommonMethods.ConvertTOLittleEndian(primaryUnitsTextLength[0]);
                    for (int i = 0; i < primaryUnitValues.Length; i += 2)
                    {
                        ushort higherIndex = primaryUnitValues[i];
                        ushort lowerIndex = primaryUnitValues[i + 0x01];
                        higherIndex <<= 8;
                        higherIndex |= lowerIndex;
                        primaryUnits[primaryUnitsCount] = higherIndex;
                        primaryUnitsCount += 1;
                    }
                }
            }
            catch (Exception exe)
            {                
                errorMessage.AppendLine("Function name : SetPrimaryUnits() Error Message : " + exe.Message);
                throw;
            }
        }

        /// <summary>
        /// This Method Defines Setting valuesfor PIDDatasaa
        /// </summary>
        /// <param name="value"></param>
        /// <param name="updateCount"></param>
        /// <param name="PIDDatas"></param>
        /// <param name="isHeader"></param>
        private void SetPIDDatas(byte value, ref int updateCount, ref byte[] PIDDatas, bool isHeader)
        {
            try
            {
                // With isHeader the 8-byte block header is written. Otherwise one 4-byte sample is
                // written, with value in its first byte under ByteOrdering 0 and in its last byte
                // otherwise, pre-incrementing updateCount for each byte.
                if (isHeader)
                {
                    SetPIDHeaderDatas(ref updateCount, ref PIDDatas);
                }
                else
                {
                    if (scannerMovieHeaderFormatStructure.ByteOrdering == 0x00)
                    {
                        PIDDatas[updateCount += 1] = value;
                        PIDDatas[updateCount += 1] = 0;
                        PIDDatas[updateCount += 1] = 0;
                        PIDDatas[updateCount += 1] = 0;
                    }
                    else
                    {
                        PIDDatas[updateCount += 1] = 0;
                        PIDDatas[updateCount += 1] = 0;
                        PIDDatas[updateCount += 1] = 0;
                        PIDDatas[updateCount += 1] = value;
                    }
                }
            }
            catch (Exception exe)
            {
                errorMessage.AppendLine("Function name : SetPIDDatas() Error Message : " + exe.Message);
                throw;
            }
        }
        /// <summary>
        /// This Method Defines Setting values for PIDHeaderDatas
        /// </summary>
        /// <param name="updateCount"></param>
        /// <param name="PIDDatas"></param>
        private void SetPIDHeaderDatas(ref int updateCount, ref byte[] PIDDatas)
        {
            try
            {
                byte[] dataLengthArray = new byte[4];
                int dataLength = Convert.ToInt32(scannerPIDDataFormatStructure.DataLength);
                byte[] sampleCountArray = new byte[4];
                int sampleCount = Convert.ToInt32(scannerPIDDataFormatStructure.SampleCount);

                // Splits both 32-bit values into bytes, least significant first.
                for (int i = 0; i < 4; i++)
                {
                    dataLengthArray[i] = Convert.ToByte(dataLength & 0xFF);
                    dataLength >>= 8;
                    sampleCountArray[i] = Convert.ToByte(sampleCount & 0xFF);
                    sampleCount >>= 8;
                }

                // The first write goes at updateCount itself and later ones pre-increment, so from
                // 0 the header fills 0–7. With 100 samples the data length 408 = 0x198 gives 98 01
                // 00 00, then 64 00 00 00; the length counts the 8 header bytes.
                if (scannerMovieHeaderFormatStructure.ByteOrdering == 0x00)
                {
                    PIDDatas[updateCount] = dataLengthArray[0];
                    PIDDatas[updateCount += 1] = dataLengthArray[1];
                    PIDDatas[updateCount += 1] = dataLengthArray[2];
                    PIDDatas[updateCount += 1] = dataLengthArray[3];
                    PIDDatas[updateCount += 1] = sampleCountArray[0];
                    PIDDatas[updateCount += 1] = sampleCountArray[1];
                    PIDDatas[updateCount += 1] = sampleCountArray[2];
                    PIDDatas[updateCount += 1] = sampleCountArray[3];
                }
                else
                {
                    PIDDatas[updateCount] = dataLengthArray[3];
                    PIDDatas[updateCount += 1] = dataLengthArray[2];
                    PIDDatas[updateCount += 1] = dataLengthArray[1];
                    PIDDatas[updateCount += 1] = dataLengthArray[0];
                    PIDDatas[updateCount += 1] = sampleCountArray[3];
                    PIDDatas[updateCount += 1] = sampleCountArray[2];
                    PIDDatas[updateCount += 1] = sampleCountArray[1];
                    PIDDatas[updateCount += 1] = sampleCountArray[0];
                }
            }
            catch (Exception exe)
            {
                errorMessage.AppendLine("Function name : SetPIDHeaderDatas() Error Message : " + exe.Message);
                throw;
            }

        }

        /// <summary>
        /// This Method Defines Incrementing PIDData count For PID with multiple graph
        /// </summary>
        /// <param name="PIDGraphCount"></param>
        /// <param name="PIDID"></param>
        private void IncrementPIDDataCount(int PIDGraphCount, byte PIDID)
        {
            try
            {
                // Moves m_testCount from one graph's field to the next within the same PID. The
                // step is 0 for 0x01 and 0x65, whose graphs share one byte, and 1, 2 or 4 bytes
                // for other IDs. For 0x75/0x76 and 0x6D it also depends on the 0-based graph
                // index. It is not called after a PID's last graph.
                switch (PIDID)
                {
                    case 0x01:
                    case 0x65:
                        break;
                    case 0x14:
                    case 0x15:
                    case 0x16:
                    case 0x17:
                    case 0x18:
                    case 0x19:
                    case 0x1A:
                    case 0x1B:
                    case 0x67:
                    case 0x68:
                    case 0x69:
                    case 0x6A:
                    case 0x6B:
                    case 0x6C:
                    case 0x6f:
                    case 0x71:
                    case 0x72:
                    case 0x77:
                        m_testCount++;
                        break;
                    case 0x75:
                    case 0x76:
                        switch (PIDGraphCount)
                        {
                            case 0:
                            case 1:
                                m_testCount++;
                                break;
                            default:
                                m_testCount = m_testCount + 2;
                                break;
                        }
                        break;
                    case 0x6D:
                        switch (PIDGraphCount)
                        {
                            case 2:
                                m_testCount++;
                                break;
                            default:
                                m_testCount = m_testCount + 2;
                                break;
                        }
                        break;
                    case 0x24:
                    case 0x25:
                    case 0x26:
                    case 0x27:
                    case 0x28:
                    case 0x29:
                    case 0x2A:
                    case 0x2B:
                    case 0x34:
                    case 0x35:
                    case 0x36:
                    case 0x37:
                    case 0x38:
                    case 0x39:
                    case 0x3A:
                    case 0x3B:
                    case 0x66:
                    case 0x6E:
                    case 0x70:
                    case 0x73:
                    case 0x74:
                    case 0x78:
                    case 0x79:
                    case 0x7A:
                    case 0x7B:
                    case 0x7C:
                    case 0x83:
                        m_testCount = m_testCount + 2;
                        break;
                    case 0x7F:
                    case 0x81:
                    case 0x82:
                        m_testCount = m_testCount + 4;
                        break;
                    default:
                        m_testCount++;
                        break;
                }
            }
            catch (Exception exe)
            {
                errorMessage.AppendLine("Function name : IncrementPIDDataCount() PID ID : " + PIDID + " Error Message : " + exe.Message);
                throw;
            }
        }
        /// <summary>
        /// This Method Defines Checking total number of graphs to draw
        /// </summary>
        /// <param name="PIDID"></param>
        /// <param name="indexPIDHeader"></param>
        private void CheckTotalGraphstoDraw(byte PIDID, ref int indexPIDHeader)
        {
            try
            {
                // Same ID-to-graph-count table as SetPIDGraphCount. Any other ID from 0x41 up
                // gives 0 and changes nothing.
                int numberOfGraphsAvailable = 0;
                switch (PIDID)
                {
                    case 0x66:
                    case 0x67:
                    case 0x6E:
                    case 0x6F:
                    case 0x73:
                    case 0x74:
                    case 0x83:
                        numberOfGraphsAvailable = 2;
                        break;
                    case 0x6D:
                    case 0x7A:
                    case 0x7B:
                    case 0x7F:
                        numberOfGraphsAvailable = 3;
                        break;
                    case 0x65:
                    case 0x6A:
                    case 0x6B:
                    case 0x6C:
                    case 0x70:
                    case 0x71:
                    case 0x72:
                    case 0x75:
                    case 0x76:
                    case 0x77:
                    case 0x78:
                    case 0x79:
                    case 0x7C:
                        numberOfGraphsAvailable = 4;
                        break;
                    case 0x81:
                    case 0x82:
                        numberOfGraphsAvailable = 5;
                        break;
                    case 0x68:
                    case 0x69:
                        numberOfGraphsAvailable = 6;
                        break;
                }

                // Each clear support flag steps both the header slot index and the global graph
                // index back by one; four graphs flagged true, false, true, false remove 2.
                for (int m = 0; m < numberOfGraphsAvailable; m++)
                {
                    if (!isPIDGraphSupported[m])
                    {
                        indexPIDHeader = indexPIDHeader - 1;
                        m_PIDHeaderCount1 -= 1;
                    }
                }
            }
            catch (Exception exe)
            {
                errorMessage.AppendLine("Function name : CheckTotalGraphstoDraw() PID ID : " + PIDID + " Error Message : " + exe.Message);
                throw;
            }
        }

        /// <summary>
        /// This Method Defines Setting Pid Graph Count
        /// </summary>
        /// <param name="PIDID"></param>
        private void SetPIDGraphCount(byte PIDID)
        {
            try
            {
                // Graph count per multi-graph ID; every other ID gets 0.
                int numberOfGraphsAvailable = 0;
                switch (PIDID)
                {
                    case 0x66:
                    case 0x67:
                    case 0x6E:
                    case 0x6F:
                    case 0x73:
                    case 0x74:
                    case 0x83:
                        numberOfGraphsAvailable = 2;
                        break;
                    case 0x6D:
                    case 0x7A:
                    case 0x7B:
                    case 0x7F:
                        numberOfGraphsAvailable = 3;
                        break;
                    case 0x65:
                    case 0x6A:
                    case 0x6B:
                    case 0x6C:
                    case 0x70:
                    case 0x71:
                    case 0x72:
                    case 0x75:
                    case 0x76:
                    case 0x77:
                    case 0x78:
                    case 0x79:
                    case 0x7C:
                        numberOfGraphsAvailable = 4;
                        break;
                    case 0x81:
                    case 0x82:
                        numberOfGraphsAvailable = 5;
                        break;
                    case 0x68:
                    case 0x69:
                        numberOfGraphsAvailable = 6;
                        break;
                }

                // Other IDs get an empty flag array; CheckDependedntGraphs never indexes it for
                // them.
                isPIDGraphSupported = new bool[numberOfGraphsAvailable];
                // m_testCount is passed by value, and the callee advances the field itself where
                // needed.
                CheckPIDGraphCount(isPIDGraphSupported, m_testCount, PIDID);

                // Grows the arrays by the graph count, on top of any growth from
                // BitMappedGraphDetails.
                PIDHeaderArrayResize(numberOfGraphsAvailable);
            }
            catch (Exception exe)
            {
                errorMessage.AppendLine("Function name : SetPIDGraphCount() PID ID : " + PIDID + " Error Message : " + exe.Message);
                throw;
            }
        }

        /// <summary>
        /// This Method Defines Checking of dependent graphs
        /// </summary>
        /// <param name="PIDGraphCount"></param>
        /// <param name="PIDID"></param>
        /// <returns></returns>
        private bool CheckDependedntGraphs(int PIDGraphCount, byte PIDID)
        {
            bool dependentGraphs = true;
            try
            {
                // These are exactly the IDs of the graph table in SetPIDGraphCount. For them the
                // graph index must be below that table's count, or the flag lookup throws.
                switch (PIDID)
                {
                    case 0x65:
                    case 0x66:
                    case 0x67:
                    case 0x68:
                    case 0x69:
                    case 0x6A:
                    case 0x6B:
                    case 0x6C:
                    case 0x6D:
                    case 0x6E:
                    case 0x6F:
                    case 0x70:
                    case 0x71:
                    case 0x72:
                    case 0x73:
                    case 0x74:
                    case 0x75:
                    case 0x76:
                    case 0x77:
                    case 0x78:
                    case 0x79:
                    case 0x7A:
                    case 0x7B:
                    case 0x7C:
                    case 0x7F:
                    case 0x81:
                    case 0x82:
                    case 0x83:
                        if (!isPIDGraphSupported[PIDGraphCount])
                        {
                            dependentGraphs = false;
                        }
                        break;
                }
            }
            catch (Exception exe)
            {
                errorMessage.AppendLine("Function name : CheckDependedntGraphs() PID ID : " + PIDID + " Error Message : " + exe.Message);
                throw;
            }
            return dependentGraphs;
        }

        /// <summary>
        /// This Method Defines Checking PID GraphCount
        /// </summary>
        /// <param name="isPIDGraphSupported"></param>
        /// <param name="count"></param>
        /// <param name="PIDID"></param>
        private void CheckPIDGraphCount(bool[] isPIDGraphSupported, uint count, byte PIDID)
        {
            try
            {
                // Reads the support byte right after the cursor for every ID, including IDs
                // without graphs; the read throws when the file ends there.
                byte dataForBools = binaryDataBytes[count += 1];

                int numberOfGraphsAvailable = 0;
                switch (PIDID)
                {
                    // Except for 0x65, m_testCount moves past the support byte, so the first
                    // graph's field starts after it.
                    case 0x66:
                    case 0x67:
                    case 0x6E:
                    case 0x6F:
                    case 0x73:
                    case 0x74:
                    case 0x83:
                        numberOfGraphsAvailable = 2;
                        m_testCount++;
                        break;
                    case 0x6D:
                    case 0x7A:
                    case 0x7B:
                    case 0x7F:
                        numberOfGraphsAvailable = 3; 
                        m_testCount++;
                        break;
                    case 0x6A:
                    case 0x6B:
                    case 0x6C:
                    case 0x70:
                    case 0x71:
                    case 0x72:
                    case 0x75:
                    case 0x76:
                    case 0x77:
                    case 0x78:
                    case 0x79:
                    case 0x7C:
                        numberOfGraphsAvailable = 4;
                        m_testCount++;
                        break;
                    case 0x65:
                        numberOfGraphsAvailable = 4; 
                        break;
                    case 0x81:
                    case 0x82:
                        numberOfGraphsAvailable = 5;
                        m_testCount++;
                        break;
                    case 0x68:
                    case 0x69:
                        numberOfGraphsAvailable = 6;
                        m_testCount++;
                        break;
                }

                // Bit i of the support byte marks graph i as supported; 0x05 with 3 graphs gives
                // true, false, true.
                for (int i = 0; i < numberOfGraphsAvailable; i++)
                {
                    if (byteValue[i] == (byte)(dataForBools & byteValue[i]))
                    {
                        isPIDGraphSupported[i] = true;
                    }
                    else
                    {
                        isPIDGraphSupported[i] = false;
                    }
                }

            }
            catch (Exception exe)
            {
                errorMessage.AppendLine("Function name : CheckPIDGraphCount() PID ID : " + PIDID + " Error Message : " + exe.Message);
                throw;
            }
            
        }
        #endregion ConvertLCMTOMicroScanFiles
    }
}
