using System.Text;

namespace TALTANOR.Common
{
	/// <summary>
	/// Text of the MODIS notes block: UTF-16LE, ended by the first NUL character.
	/// </summary>
	public static class DortatroFileMgmt
	{
		public static string ConvertByteArrayToString(byte[] bytes)
		{
			string text = Encoding.Unicode.GetString(bytes);
			int end = text.IndexOf('\0');
			return end < 0 ? text : text.Substring(0, end);
		}

		public static byte[] ConvertStringToByteArray(string text)
		{
			return Encoding.Unicode.GetBytes(text ?? string.Empty);
		}
	}
}
