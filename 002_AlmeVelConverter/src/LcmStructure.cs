using System.Runtime.InteropServices;

namespace AlmeVel.Converter
{
    /// <summary>
    /// Layouts of the LCM recording and of the scanner movie (SCM) written from it.
    /// </summary>
    public class LcmStructure
    {
        /// <summary>
        /// The 15-byte header at the start of an LCM file, little-endian.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct ReadLcmMovieFormat
        {
            public ushort DateOfFileCreation;
            public ushort TimeOfFileCreation;
            public byte FileVersion;
            public byte Endianness;
            public byte Platform;
            public byte ProtocolSelected;
            public byte CompressionType;
            public ushort TriggerPosition;
            public ushort SampleCount;
            public ushort NumberOfECUs;
        }

        /// <summary>
        /// The LCM header with the ECU table that follows it.
        /// </summary>
        public struct LcmMovieFormat
        {
            public ushort DateOfFileCreation;
            public ushort TimeOfFileCreation;
            public byte FileVersion;
            public byte Endianness;
            public byte Platform;
            public byte ProtocolSelected;
            public byte CompressionType;
            public ushort TriggerPosition;
            public ushort SampleCount;
            public ushort NumberOfECUs;
            public byte[] ECUID;
            public uint[] PIDListOffsetECU;
            public uint[] PIDDataOffsetECU;
        }

        /// <summary>
        /// The movie header at the start of an SCM file. It starts with the stamp and the four
        /// indexes of the MODIS data header, followed by the 3000-byte notes block.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct ScannerMovieHeaderFormat
        {
            public uint FileStamp;
            public uint YearIndex;
            public uint MakeIndex;
            public uint TestArea;
            public uint TestResult;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 3000)]
            public byte[] Annotation;
            public uint TriggerPosition;
            public ushort TriggeredPID;
            public ushort BufferPosition;
            public ushort PIDCount;
            public byte ByteOrdering;
            public byte ViewType;
            public byte TopPIDIndex;
            public byte FileVersion;
            public byte Magnification;
            public byte UnitsConfiguration;
            public byte Platform;
            public byte CompressionType;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 240)]
            public byte[] VehicleDescription;
        }

        /// <summary>
        /// The header fields of each PID graph, one array entry a graph.
        /// </summary>
        public struct ScannerPIDHeaderFormat
        {
            public ushort[][] HeaderLength;
            public byte[][] Name;
            public ushort[][] ConversionType;
            public ushort[][] PrimaryUnitsTextLength;
            public ushort[][] PrimaryUnits;
            public ushort[][] AlternateUnitsTextLength;
            public ushort[][] AlternateUnits;
            public byte[][] PrimaryDecimals;
            public byte[][] AlternateDecimals;
            public ushort[][] EquationTextLength;
            public ushort[][] Equation;
            public byte[][] BaseEquationTokens;
            public byte[][] UnitsStringCount;
            public ushort[][] UnitsStringnTextLength;
            public ushort[][] UnitsStringn;
            public byte[][] GenericData;
        }

        /// <summary>
        /// The head of each PID data block.
        /// </summary>
        public struct ScannerPIDDataFormat
        {
            public uint DataLength;
            public uint SampleCount;
        }

        /// <summary>
        /// Byte counts and scaling equation of each PID graph.
        /// </summary>
        public struct PIDBytes
        {
            public ushort[][] PIDDataNoOfBytes;
            public string[] ScalingData;
        }
    }
}
