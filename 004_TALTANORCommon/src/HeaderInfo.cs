using System;
using System.IO;
using System.Text;

namespace TALTANOR.Common
{
	/// <summary>
	/// Header fields shown for a saved file.
	/// </summary>
	public interface IHeaderInfo
	{
		int Year { get; }
		string Make { get; }
		string TestSensor { get; }
		string TestConditionResult { get; }
	}

	/// <summary>
	/// Header of a MODIS file as text; an empty field means nothing selected.
	/// </summary>
	public class ModisHeaderInfo : IHeaderInfo
	{
		public string Year = string.Empty;
		public string Make = string.Empty;
		public string Model = string.Empty;
		public string TestSensor = string.Empty;
		public string TestConditionResult = string.Empty;

		/// <summary>
		/// The year as a number; 0 when it is not one (for example "Other").
		/// </summary>
		int IHeaderInfo.Year
		{
			get
			{
				int year;
				return int.TryParse(Year, out year) ? year : 0;
			}
		}

		string IHeaderInfo.Make { get { return Make; } }
		string IHeaderInfo.TestSensor { get { return TestSensor; } }
		string IHeaderInfo.TestConditionResult { get { return TestConditionResult; } }
	}

	/// <summary>
	/// Header of a scope file: the ASCII text before the first "@@", one "Name=value" line a
	/// field. Line breaks, '\' and '@' in a value are escaped, so no value can end the header.
	/// </summary>
	public class ScopeHeaderInfo : IHeaderInfo
	{
		public int Year { get; set; }
		public string Make { get; set; } = string.Empty;
		public string Model { get; set; } = string.Empty;
		public string TestSensor { get; set; } = string.Empty;
		public string TestConditionResult { get; set; } = string.Empty;
		public string Description { get; set; } = string.Empty;

		public string Serialize()
		{
			StringBuilder sb = new StringBuilder();
			sb.Append("Year=").Append(Year).Append("\r\n");
			sb.Append("Make=").Append(Escape(Make)).Append("\r\n");
			sb.Append("Model=").Append(Escape(Model)).Append("\r\n");
			sb.Append("TestSensor=").Append(Escape(TestSensor)).Append("\r\n");
			sb.Append("TestConditionResult=").Append(Escape(TestConditionResult)).Append("\r\n");
			sb.Append("Description=").Append(Escape(Description)).Append("\r\n");
			return sb.ToString();
		}

		public void DeSerialize(string header)
		{
			foreach (string line in header.Split(new string[] { "\r\n", "\n" }, StringSplitOptions.RemoveEmptyEntries))
			{
				int idx = line.IndexOf('=');
				if (idx < 0)
					continue;
				string value = Unescape(line.Substring(idx + 1));
				switch (line.Substring(0, idx))
				{
					case "Year":
						int year;
						Year = int.TryParse(value, out year) ? year : 0;
						break;
					case "Make": Make = value; break;
					case "Model": Model = value; break;
					case "TestSensor": TestSensor = value; break;
					case "TestConditionResult": TestConditionResult = value; break;
					case "Description": Description = value; break;
				}
			}
		}

		private static string Escape(string value)
		{
			return (value ?? string.Empty).Replace("\\", "\\\\").Replace("\r", "\\r").Replace("\n", "\\n").Replace("@", "\\a");
		}

		private static string Unescape(string value)
		{
			StringBuilder sb = new StringBuilder();
			for (int idx = 0; idx < value.Length; idx++)
			{
				if (value[idx] != '\\' || idx + 1 == value.Length)
				{
					sb.Append(value[idx]);
					continue;
				}
				char next = value[++idx];
				sb.Append(next == 'r' ? '\r' : next == 'n' ? '\n' : next == 'a' ? '@' : next);
			}
			return sb.ToString();
		}
	}

	/// <summary>
	/// Where the pixels of a BMP file lie: ImageOffset (bfOffBits) and ImageSize, the pixel bytes.
	/// </summary>
	public class BitmapHeaderInfo
	{
		public int ImageOffset;
		public int ImageSize;

		public BitmapHeaderInfo(string path)
		{
			using (BinaryReader reader = new BinaryReader(File.OpenRead(path)))
			{
				if (reader.ReadUInt16() != 0x4D42)
					throw new InvalidDataException("Not a bitmap file: " + path);
				reader.ReadBytes(8);
				ImageOffset = reader.ReadInt32();
				reader.ReadUInt32();
				int width = reader.ReadInt32();
				int height = reader.ReadInt32();
				reader.ReadUInt16();
				int bitCount = reader.ReadUInt16();
				reader.ReadUInt32();
				ImageSize = reader.ReadInt32();
				if (ImageSize == 0)
				{
					// Rows are padded to four bytes.
					ImageSize = ((width * bitCount + 31) / 32) * 4 * Math.Abs(height);
				}
			}
		}
	}
}
