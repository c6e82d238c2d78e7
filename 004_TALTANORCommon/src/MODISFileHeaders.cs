using System.Runtime.InteropServices;

namespace TALTANOR.Common
{
	/// <summary>
	/// Binary header at the start of a MODIS data file: the stamp and four indexes, each four
	/// bytes little-endian (20 bytes). The 3000-byte notes block follows it.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct MODISDATEFILEHEADER
	{
		public uint dwStamp;
		public int yearIdx;
		public int makerIdx;
		public int testAreaIdx;
		public int testResultIdx;
	}

	/// <summary>
	/// Binary header at the start of a MODIS preset (.LSC) file; the notes block follows it. It
	/// starts with the same fields as the data header.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct MODISCNFGFILEHEADER
	{
		public uint dwStamp;
		public int yearIdx;
		public int makerIdx;
		public int testAreaIdx;
		public int testResultIdx;
	}
}
