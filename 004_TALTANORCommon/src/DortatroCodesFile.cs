#region Using Directives

using System;
using System.IO;
using System.Text.RegularExpressions;
using System.Xml.Serialization;

#endregion

namespace TALTANOR.Common
{
	public class DortatroCodesFile
	{
		#region Constructors

		#endregion Constructors

		#region Methods

		public static VDoc DeserializeCodesFile(string filePath)
		{
			VDoc vDocData = null;
			var serializer = new XmlSerializer(typeof (VDoc));

			try
			{
				File.SetAttributes(filePath, FileAttributes.Normal);
				using (var fileStream = new FileStream(filePath, FileMode.Open))
				{
					vDocData = (VDoc) serializer.Deserialize(fileStream);
				}
			}
			catch (InvalidOperationException)
			{
				try
				{
					// File reading is done as follows in case of Polish, Europe i.e. iso-8859 Encoding
					string fileContent = File.ReadAllText(filePath);

					string pattern = @"SoftwareBuildNumber=""\d+.\d+.\d+.\d+ ([A-Za-z][A-Za-z])""";
					MatchCollection matches = Regex.Matches(fileContent, pattern);
					// Throws ArgumentOutOfRangeException when the build number carries no
					// two-letter market suffix, and that escapes this method to the caller.
					string marketCode = matches[0].Groups[1].ToString().ToUpper().Trim();
					string sourceEncoding = "UTF-8";
					string targetEncoding = GetEncoding(marketCode);

					// The text is re-read in the market's single-byte or GB2312 encoding, so the
					// bytes that failed as UTF-8 decode as that charset.
					fileContent = File.ReadAllText(filePath, System.Text.Encoding.GetEncoding(targetEncoding));
					// The declaration is made to match the rewritten bytes; the temp file is read
					// back in that encoding, so a declaration in another case or none at all does
					// not make the serializer decode it as UTF-8 again.
					fileContent = fileContent.Replace(String.Format("encoding=\"{0}\"", sourceEncoding),
					                                  String.Format("encoding=\"{0}\"", targetEncoding));
					// The temp file is deleted whether or not the parse succeeds.
					string tempFile = Path.GetTempFileName();
					try
					{
						File.WriteAllText(tempFile, fileContent, System.Text.Encoding.GetEncoding(targetEncoding));

						using (var reader = new StreamReader(tempFile, System.Text.Encoding.GetEncoding(targetEncoding)))
						{
							vDocData = (VDoc) serializer.Deserialize(reader);
						}
					}
					finally
					{
						if (File.Exists(tempFile))
						{
							File.Delete(tempFile);
						}
					}
				}
				catch (Exception)
				{
					throw;
				}
			}
			return vDocData;
		}

		public static void SerializeCodesFile(string filePath, VDoc vdocData)
		{
			try
			{
				File.SetAttributes(filePath, FileAttributes.Normal);

				// Reading intermediate file to check the encoding type
				string fileContent = File.ReadAllText(filePath);
				string encodingPattern = @"encoding=""([A-Za-z0-9-]+)""";
				MatchCollection encodingMatches = Regex.Matches(fileContent, encodingPattern);
				string encodingValue = string.Empty;

				try
				{
					// When no encoding declaration is present, index 0 throws, which routes to the
					// market-code lookup below.
					encodingValue = encodingMatches[0].Groups[1].ToString().ToUpper().Trim();
				}
				catch (ArgumentOutOfRangeException)
				{
					// This condition is needed when intermediate file has only 1 line and no encoding type set

					string pattern = @"SoftwareBuildNumber=""\d+.\d+.\d+.\d+ ([A-Za-z][A-Za-z])""";
					MatchCollection matches = Regex.Matches(fileContent, pattern);
					string marketCode = matches[0].Groups[1].ToString().ToUpper().Trim();
					encodingValue = GetEncoding(marketCode);
				}

				var serializer = new XmlSerializer(typeof (VDoc));
				var namespaces = new XmlSerializerNamespaces();
				// An empty prefix/namespace pair stops the serializer writing xsi and xsd
				// declarations on the root element.
				namespaces.Add("", "");
				// Writing in the encoding read from the existing file keeps the saved report in
				// the charset the scan tool used.
				using (var stream = new StreamWriter(filePath, false, System.Text.Encoding.GetEncoding(encodingValue)))
				{
					serializer.Serialize(stream, vdocData, namespaces);
				}
			}
			catch (DirectoryNotFoundException)
			{
				// This means that file has been deleted which could happen if some other application deletes that file
				// Skip processing and we will move on
			}
			catch (FileNotFoundException)
			{
				// The file alone was deleted: skipped the same way
			}
			catch (Exception)
			{
				throw;
			}
		}

		/// <summary>
		/// Unknown markets fall back to ISO-8859-1, the same as the listed western markets, so only
		/// CN and PL differ. The market code must be non-null.
		/// </summary>
		private static string GetEncoding(string market)
		{
			string encodingValue = string.Empty;
			if (market.Equals("CN")) encodingValue = "GB2312";
			else if (market.Equals("BR")
			         || market.Equals("FR")
			         || market.Equals("DE")
			         || market.Equals("IT")
			         || market.Equals("NL")
			         || market.Equals("ES")) encodingValue = "ISO-8859-1";
			else if (market.Equals("PL")) encodingValue = "ISO-8859-2";
			else encodingValue = "ISO-8859-1";

			return encodingValue;
		}

		#endregion Methods
	}
}
