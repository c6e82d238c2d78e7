/*
 * Wraps one existing file on disk, classifies it by extension, and reads or writes the descriptive
 * text and header fields stored inside it. GetAdditionalInfo, SetAdditionalInfo, GetHeaderInfo and
 * SetHeaderInfo each test the uppercase extension against the extension groups below and hand off
 * to a format-specific private routine. Those routines use fixed-offset binary blocks for
 * MODIS-style files, a text header ending at "@@" for scope files, a trailing block after the
 * pixel data for bitmaps, an XML attribute for PIDS files, and a deserialized document for codes
 * files. Every routine opens and closes the file itself, so calls need no set order. The only
 * shared state is the FileInfo, the type and the dirty flag, which several writers reset.
 */
using System;
using System.IO;
using System.Text;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Collections;
using System.Collections.Generic;
using System.Xml;
using TALTANOR.Common.Properties;
using System.Drawing;
using Dortatro.Diagnostics.ShopStreamConnectAutoStart;

namespace TALTANOR.Common
{
	public class DortatroFile
	{
		#region File Extensions

		/// <summary>
		/// Every extension that appears in any of the groups below. Each group lists its extensions
		/// in uppercase with the leading dot, and ContainsExtension compares them without regard to
		/// case.
		/// </summary>
		public static string[] FILE_EXTENSIONS_ALL = new string[]
		{
			".VSS", ".VSM", ".LSM", ".LSS", ".LSP", ".ISM", ".ISS",
			".ISP", ".LCM", ".MMS", ".MMM", ".VSC", ".LSC", ".BMP", 
			".GIF", ".JPG", ".SPS", ".SPM",	
			".PIDS", ".SCM", ".SCP", ".SCS", ".MMP", ".XML"
		};

		public static string[] FILE_EXTENSIONS_SCOPE = new string[]
		{
			".VSM", ".VSS"
		};

		/// <summary>
		/// MODIS-style data files. Together with the scanner MODIS group, they use the data-header
		/// size in the MODIS description reader and writer.
		/// </summary>
		public static string[] FILE_EXTENSIONS_LSPI = new string[]
		{
			".LSM", ".LSS", ".LSP", ".ISM", ".ISS", ".ISP", ".MMS", ".MMM", ".MMP"
		};

		public static string[] FILE_EXTENSIONS_SCOPE_PRESET = new string[]
		{
			".VSC"
		};

		/// <summary>
		/// The one preset extension that uses the configuration-header size instead of the
		/// data-header size when the description block is located.
		/// </summary>
		public static string[] FILE_EXTENSIONS_LSPI_PRESET = new string[]
		{
			".LSC"
		};

		/// <summary>
		/// .SPS counts as an image for Type, but it gets no additional info or header handling.
		/// </summary>
		public static string[] FILE_EXTENSIONS_IMAGE = new string[] 
		{ 
			".BMP", 
			".GIF", 
			".JPG",
			".SPS"
		};

		public static string[] FILE_EXTENSIONS_SCANNER_MODIS = new string[]
		{
			".SCM", ".SCP", ".SCS"
		};

		/// <summary>
		/// .PIDS appears here and in the PIDS group. GetFileType checks PIDS last, so .PIDS files
		/// end up typed Pids, while .SPM and .LCM stay Scanner.
		/// </summary>
		public static string[] FILE_EXTENSIONS_SCANNER = new string[]
		{
			".SPM",
			".PIDS",
			".LCM"
		};
		public static string[] FILE_EXTENSIONS_PIDS = new string[]
		{
		".PIDS"
		};
		public static string[] FILE_EXTENSIONS_BMP = new string[]
		{
		".BMP"
		};

		public static string[] FILE_EXTENSIONS_CODES = new string[]
		{
		".XML"
		};

		#endregion File Extensions
		#region Members

		/// <summary>
		/// Exact number of bytes that must follow the end of the pixel data for
		/// GetBMPAdditionalInfo to treat them as a description.
		/// </summary>
		private const int BITMAP_VEH_DESC_STR_LEN = 241;

		/// <summary>
		/// Comes from the extension in the first constructor, or from the caller in the second.
		/// </summary>
		private DortatroFileType _type;
		/// <summary>
		/// Changed only through IsDirty and by the scope, MODIS and PIDS description writers, which
		/// reset it.
		/// </summary>
		private bool _isDirty;
		private FileInfo _fileInfo;
		/// <summary>
		/// Always derived from the extension, even when the second constructor is given an explicit
		/// type.
		/// </summary>
		private bool _ContainsHeaderInfo;
		#endregion

		#region Constructor/Destructors

		/// <summary>
		/// A missing path throws FileNotFoundException before any other work is done.
		/// </summary>
		public DortatroFile(string path)
		{
			if (!File.Exists(path))
				throw new FileNotFoundException("File: \"" + path + "\" not found", path);

            // Setting the attributes to Normal removes a read-only flag so that later writes can
            // open the file. Any failure here is ignored and construction continues.
            try
            {
                File.SetAttributes(path, FileAttributes.Normal);
            }
            catch (Exception)
            {

            }
			_fileInfo = new FileInfo(path);

			_type = GetFileType(_fileInfo.Extension);
			_ContainsHeaderInfo = HasHeaderInfo(_fileInfo.Extension);
			_isDirty = false;									// Start out with nothing dirty.
		}

		/// <summary>
		/// Works like the first constructor, except that the caller's type replaces the
		/// extension-based one. The info and header dispatchers still choose their format by
		/// extension, not by this type.
		/// </summary>
		public DortatroFile(string path, DortatroFileType fileType)
		{
			if (!File.Exists(path))
				throw new FileNotFoundException("File: \"" + path + "\" not found", path);

            try
            {
                File.SetAttributes(path, FileAttributes.Normal);
            }
            catch (Exception)
            {

            }

			_fileInfo = new FileInfo(path);

			_type = fileType;
			_ContainsHeaderInfo = HasHeaderInfo(_fileInfo.Extension);
			_isDirty = false;									// Start out with nothing dirty.
		}

		#endregion

		#region Public Access

		public string Name
		{
			get
			{
				// Strips the last occurrence of the extension: "trace.VSM" gives idx 5 and returns
				// "trace".
				int idx = _fileInfo.Name.LastIndexOf(_fileInfo.Extension);
				return _fileInfo.Name.Substring(0, idx);
			}
		}

		public string FullFileName
		{
			get
			{
				return _fileInfo.Name;
			}
		}

		public string FullPathName
		{
			get
			{
				return _fileInfo.FullName;
			}
		}

		public DortatroFileType Type
		{
			get
			{
				return _type;
			}
		}

		/// <summary>
		/// Nothing in this class sets the flag to true. Callers mark changes, and the description
		/// writers reset the flag.
		/// </summary>
		public bool IsDirty
		{
			get
			{
				return _isDirty;
			}

			set
			{
				_isDirty = value;
			}
		}

		/// <summary>
		/// Setting this points later reads and writes at another file. It does not recompute Type
		/// or ContainsHeaderInfo.
		/// </summary>
		public FileInfo FileInfo
		{
			get
			{
				return _fileInfo;
			}

			set
			{
				_fileInfo = value;
			}
		}

		/// <summary>
		/// Gets the extension without the '.'
		/// </summary>
		public string FileExtension
		{
			get
			{
				// Uppercases the extension and removes leading dots, so ".vsm" gives "VSM".
				// ContainsExtension adds the dot back before comparing.
				return _fileInfo.Extension.ToUpper().TrimStart(new char[] { '.' });
			}
		}

		public bool ContainsHeaderInfo
		{
			get
			{
				return _ContainsHeaderInfo;
			}
		}

		/// <summary>
		/// This function returns what we are currently calling additional info. this function acts as a proxy for
		/// functions that handle reading lspi file and vsm files header information.
		/// </summary>
		/// <returns>Additional Information String</returns>
		public string GetAdditionalInfo()
		{
			// Order matters here. The LSPI preset group is tested first so that .LSC uses the
			// configuration-header size. .GIF, .JPG, .SPS, .SPM and .LCM match no branch and
			// return an empty string.
			if (ContainsExtension(FileExtension, FILE_EXTENSIONS_LSPI_PRESET))
			{
				return GetMODISAdditionalInfo(false /*MODIS Preset File */);
			}
			else if (ContainsExtension(FileExtension, FILE_EXTENSIONS_LSPI) ||
						ContainsExtension(FileExtension, FILE_EXTENSIONS_SCANNER_MODIS))
			{
				return GetMODISAdditionalInfo(true /* MODIS LSPI File */ );
			}
			else if (ContainsExtension(FileExtension, FILE_EXTENSIONS_SCOPE) ||
						ContainsExtension(FileExtension, FILE_EXTENSIONS_SCOPE_PRESET))
			{
				return GetScopeAdditionalInfo();
			}
			else if (ContainsExtension(FileExtension, FILE_EXTENSIONS_BMP))
			{
				return GetBMPAdditionalInfo();
			}
			else if (ContainsExtension(FileExtension, FILE_EXTENSIONS_PIDS))
			{
				return GetPIDSAdditionalInfo();
			}
			else if (ContainsExtension(FileExtension, FILE_EXTENSIONS_CODES))
			{
				return GetCodesAdditionalInfo();
			}
			return string.Empty;
		}

		/// <summary>
		/// Stores the provided string to its relate header information field in the header record for this file.
		/// </summary>
		/// <returns>Always returns true.</returns>
		public bool SetAdditionalInfo(string additionalInfo)
		{
			// The MODIS branches discard the writer's result and fall through to return true. The
			// scope and PIDS branches return their writer's result. Bitmaps, codes files and every
			// other type are left untouched and report true.
			if (ContainsExtension(FileExtension, FILE_EXTENSIONS_LSPI_PRESET))
			{
				SetMODISAdditionalInfo(additionalInfo, false /*MODIS Preset File */);
			}
			else if (ContainsExtension(FileExtension, FILE_EXTENSIONS_LSPI) ||
						ContainsExtension(FileExtension, FILE_EXTENSIONS_SCANNER_MODIS))
			{
				SetMODISAdditionalInfo(additionalInfo, true /* MODIS LSPI File */ );
			}
			else if (ContainsExtension(FileExtension, FILE_EXTENSIONS_SCOPE) ||
						ContainsExtension(FileExtension, FILE_EXTENSIONS_SCOPE_PRESET))
			{
				return SetScopeAdditionalInfo(additionalInfo);
			}
			else if (ContainsExtension(FileExtension, FILE_EXTENSIONS_PIDS))
			{
				return SetPIDSAdditionalInfo(additionalInfo);
			}
			return true;
		}

		#endregion Public Access

		#region Private functions for Handling Additional Info

		/// <summary>
		/// Reads the fixed 3000-byte description block that starts right after the binary header. A
		/// bIsDataFile of true selects the data-header size, and false selects the
		/// configuration-header size.
		/// </summary>
		private string GetMODISAdditionalInfo(bool bIsDataFile)
		{
			MODISDATEFILEHEADER		df = new MODISDATEFILEHEADER();
			MODISCNFGFILEHEADER		cf = new MODISCNFGFILEHEADER();

			FileStream				fs = null;
			string					returnString = string.Empty;

			try
			{
				// Here the header struct is only measured with Marshal.SizeOf. This method never
				// reads its field values from disk.
				df.dwStamp = 0;
				df.yearIdx = df.makerIdx = df.testAreaIdx = df.testResultIdx = 0;

				if (!_fileInfo.Exists)
					throw new FileNotFoundException("File not found", this.FullPathName);

				fs = _fileInfo.Open(FileMode.Open, FileAccess.Read);

				if (fs == Stream.Null)
					throw new Exception("Unable to open file stream for read");

				int headerBlockSize = 0;

				if (bIsDataFile == true)
				{
					headerBlockSize = Marshal.SizeOf(df);
				}
				else
				{
					headerBlockSize = Marshal.SizeOf(cf);
				}

				// The block length is fixed, so a file shorter than the header plus 3000 bytes
				// makes the read below come up short.
				byte[] descStrBuffer = new byte[3000];


				long curPosition = fs.Position;
				fs.Position += headerBlockSize;

				int	ct = fs.Read(descStrBuffer, 0, 3000);

				// A short read throws, and the catch turns it into an error dialog and an empty
				// return value.
				if (ct != 3000)
					throw new Exception("Incorrect number of bytes read [" + ct + "]! File: " + this.FullFileName);

				returnString = DortatroFileMgmt.ConvertByteArrayToString(descStrBuffer);
			}
			catch (Exception ex)
			{
				// Errors are shown to the user in a dialog instead of being rethrown, so callers
				// see only an empty string.
				MessageBox.Show(ex.Message, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
			finally
			{
				if (fs != null)
				{
					fs.Close();
					fs.Dispose();
				}
			}
			return returnString;
		}

		/// <summary>
		/// Writes the description into the same 3000-byte block that GetMODISAdditionalInfo reads.
		/// The rest of the block is zero-padded, so a shorter text fully replaces a longer one.
		/// </summary>
		private bool SetMODISAdditionalInfo(string additionalInfoString, bool bIsDataFile)
		{
			MODISDATEFILEHEADER		df = new MODISDATEFILEHEADER();
			MODISCNFGFILEHEADER		cf = new MODISCNFGFILEHEADER();

			FileStream				fs = null;

			try
			{
				if (!_fileInfo.Exists)
					return false;

				df.dwStamp = 0;
				df.yearIdx = df.makerIdx = df.testAreaIdx = df.testResultIdx = 0;

				// Make backup of the file incase we make a mistake.
				string backupFileName = _fileInfo.FullName + ".bak";
				// Overwrites any earlier .bak file beside this one, and runs before the file is
				// opened for writing.
				File.Copy(_fileInfo.FullName, backupFileName, true);
				
				// Make sure we aren't set to Readonly.
				_fileInfo.Attributes = FileAttributes.Normal;

				fs = _fileInfo.Open(FileMode.Open, FileAccess.ReadWrite);

				if (fs == Stream.Null)
					return false;

				byte[] descStrBuffer = new byte[3000];
				descStrBuffer.Initialize();

				byte[] strArray = DortatroFileMgmt.ConvertStringToByteArray(additionalInfoString);

				// Text whose converted bytes exceed 3000 is rejected before anything is written.
				// The file is then unchanged apart from the backup and the cleared attributes.
				if (strArray.Length > descStrBuffer.Length)
				     return false;

				// Bytes past the text stay zero because the buffer is freshly allocated.
				strArray.CopyTo(descStrBuffer, 0);

				int headerBlockSize = 0;

				if (bIsDataFile == true)
				{
					headerBlockSize = Marshal.SizeOf(df);
				}
				else
				{
					headerBlockSize = Marshal.SizeOf(cf);
				}

				long curPosition = fs.Position;
				// Seeking past the header leaves its bytes as they are, so only the description
				// block is overwritten.
				fs.Position += headerBlockSize;
				
				fs.Write(descStrBuffer, 0, 3000);

			}
			catch (Exception ex)
			{
				// A failure shows a dialog, and the method still reaches return true.
				MessageBox.Show(ex.Message, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
			finally
			{
				if (fs != null)
				{
					fs.Close();
					fs.Dispose();
				}
				// The flag is cleared in the finally block, so it resets even when the write
				// failed or returned early.
				_isDirty = false;
			}
			return true;
		}

		private string GetScopeAdditionalInfo()
		{
			// Returns the Description of whatever ReadScopeHeader produced. After a read failure,
			// that is a freshly constructed ScopeHeaderInfo.
			return ReadScopeHeader().Description;
		}

		private bool SetScopeAdditionalInfo(string additionalInfo)
		{
			// Reading the header first keeps its other fields as they are. Only Description is
			// replaced before the whole header is written back.
			ScopeHeaderInfo scopeInfo = ReadScopeHeader();
			scopeInfo.Description = additionalInfo;
			// The dirty flag is cleared only when the write succeeds.
			bool written = WriteScopeHeader(scopeInfo);
			if (written)
				_isDirty = false;		// Reset the is dirty flag.
			return written;
		}

		
		/// <summary>
		/// This function extract the 'comment' (old term) or 'Vehicle Description' from the bitmap file, that is appended 
		/// after EOF of the bitmap. This descripition is added when Dortatro printscreen function is called from the desktop
		/// application.
		/// </summary>
		/// <returns></returns>
		private string GetBMPAdditionalInfo()
		{
			string	additionalInfo = string.Empty;
			BitmapHeaderInfo bitmapInfo = null;

			byte[] fileBuf = null;
			byte[] commentBuf = null;

			try
			{
				bitmapInfo = new BitmapHeaderInfo(FileInfo.FullName);

				// The comment starts right where the pixel data ends, as computed from the
				// bitmap's own header.
				int commentOffset = bitmapInfo.ImageOffset + bitmapInfo.ImageSize;
				
				using (FileStream fStream = new FileStream(FileInfo.FullName, FileMode.Open))
				{
					// Only exactly 241 trailing bytes count. No trailer, or a trailer of any other
					// length, yields an empty string. Example: ImageOffset 54 and ImageSize 1000
					// with a file length of 1295 give 1295 - 1054 = 241, so the trailer is read.
					if ((fStream.Length - commentOffset) == BITMAP_VEH_DESC_STR_LEN)
					{
						fileBuf = new byte[fStream.Length];

						if (fStream.Read(fileBuf, 0, Convert.ToInt32(fStream.Length)) > 0)
						{
							commentBuf = new byte[BITMAP_VEH_DESC_STR_LEN];

							// Bytes are copied until the first zero. After that, commentOffset
							// stops advancing, so the rest of commentBuf stays zero. A trailer of
							// "AB" followed by zeros gives A, B and 239 zero bytes.
							for (int idx = 0; idx < commentBuf.Length; idx++)
							{
								if (fileBuf[commentOffset] != 0x00)
								{
									commentBuf[idx] = fileBuf[commentOffset++];
								}
							}

							// The full 241-byte buffer is decoded, so the trailing zeros stay in
							// the returned string as '\0' characters.
							additionalInfo = Encoding.Default.GetString(commentBuf);
						}
					}
				}
			}
			catch (Exception)
			{
				// Any failure, including an unreadable bitmap header, yields an empty string.
				additionalInfo = string.Empty;
			}
			finally
			{
				bitmapInfo = null;
				fileBuf = null;
				commentBuf = null;
			}

			return additionalInfo;
		}

		/// <summary>
		/// It returns the description or title of the PIDS file
		/// </summary>
		/// <returns></returns>
		private string GetPIDSAdditionalInfo()
		{
			string titleString = string.Empty;
			try
			{
				XmlDocument xdoc = new XmlDocument();
				// With no resolver set, loading does not fetch external DTDs or entities.
				xdoc.XmlResolver = null;
				xdoc.Load(this.FileInfo.FullName);

				// If the file has no description attribute, SelectSingleNode returns null. The
				// resulting exception is caught, so the method returns an empty string.
				titleString = xdoc.DocumentElement.SelectSingleNode("/pids-collection/@description").Value;
			}
			catch(Exception)
			{
				titleString = string.Empty;
			}
			return titleString;
		}

		/// <summary>
		/// It sets the description of he PIDS file.
		/// </summary>
		/// <param name="additionalInfoString"></param>
		/// <returns></returns>
		private bool SetPIDSAdditionalInfo(string additionalInfoString)
		{
			bool success = false;
			try
			{
				XmlDocument xdoc = new XmlDocument();
				xdoc.XmlResolver = null;
				xdoc.Load(this.FileInfo.FullName);

				// Updates the attribute when it exists. Otherwise, a new description attribute is
				// appended to the root pids-collection element.
				if ( xdoc.DocumentElement.SelectSingleNode("/pids-collection/@description")!= null)
				{
					xdoc.DocumentElement.SelectSingleNode("/pids-collection/@description").Value = additionalInfoString;
				}
				else
				{
					XmlAttribute attrib = xdoc.CreateAttribute("description");
					attrib.Value = additionalInfoString;
					// If the root is not pids-collection, this lookup returns null and the append
					// throws. The catch logs the error, and the file is not saved.
					XmlNode pidsNode = xdoc.DocumentElement.SelectSingleNode("/pids-collection");
					pidsNode.Attributes.Append(attrib);
					
				}
				// The dirty flag is cleared, and success is reported, only after the save has
				// completed.
				xdoc.Save(this.FileInfo.FullName);
				this.IsDirty = false;
				success = true;
			}
			catch(Exception e)
			{
				// Errors are logged rather than shown to the user, and the method returns false.
				Logger.WriteLine(string.Format("Set PIDS notes error: {0}", e.Message));
			}
			return success;
		}

		/// <summary>
		/// Obtains the Note/Description from the VDOC node in a codes file.
		/// </summary>
		/// <returns>The Note in the Codes file.</returns>
		private string GetCodesAdditionalInfo()
		{
			// Builds a multi-line summary in this order: one "name: value" line per data item,
			// then the VIN, then the date, then the note. Each line ends in Environment.NewLine.
			StringBuilder sb = new StringBuilder(string.Empty);
			VDoc vdoc = null;
			string noteText = null;
			string[] noteLines = null;

			try
			{
				vdoc = DortatroCodesFile.DeserializeCodesFile(this.FileInfo.FullName);
				if (vdoc != null)
				{
					// Line breaks are stripped from the date and the VIN, and dashes from the VIN,
					// before the length check below.
					string date = vdoc.DateCreated.Replace(Environment.NewLine, string.Empty).Trim();
					string vin = vdoc.VehicleIdentificationNumber.Replace("-", string.Empty).Replace(Environment.NewLine, string.Empty).Trim();

					// Only the first data-items group is used. A document without one throws, and
					// the catch returns an empty string.
					Item[] items = vdoc.VDocSection.DataItems[0].Item;
					// The note text is taken from Content, but only when a UserNote is present.
					if (vdoc.UserNote != null)
					{
						noteText = vdoc.Content;

						if (noteText != null)
						{
							// Bare "\n" breaks are turned into "\r\n" before splitting. Otherwise
							// a note that uses only "\n" would not be split into lines. Breaks
							// that are "\r\n" already stay single.
							noteText = noteText.Replace("\r\n", "\n").Replace("\n", "\r\n");

							// After normalisation every break is "\r\n", so on Windows any
							// multi-line note is split here, and RemoveEmptyEntries drops blank
							// lines. Example: "a\nb\r\n\r\nc" becomes "a\r\nb\r\n\r\nc" and splits
							// into a, b and c.
							if (noteText.Contains(Environment.NewLine))
							{
								noteLines = noteText.Split(new string[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries);
							}
						}
					}

					foreach (Item item in items)
					{
						// Skips items with an empty name or value, and any item named "ben" in any
						// letter case.
						if (!string.IsNullOrEmpty(item.name) && !string.IsNullOrEmpty(item.value) && !item.name.ToLower().Equals("ben"))
						{
                            string itemName = item.name.Replace(Environment.NewLine, string.Empty).Trim();
                            string itemValue = item.value.Replace(Environment.NewLine, string.Empty).Trim();
                            
							sb.AppendFormat("{0}: {1}{2}", itemName, itemValue, Environment.NewLine);
						}
					}

					if (!string.IsNullOrEmpty(vin))
					{
						// The VIN is printed only when exactly 17 characters remain after cleanup.
						// For example, "AB-12" becomes "AB12", which has length 4 and is left out.
						if (vin.Length.Equals(17))
						{
                            sb.AppendFormat("VIN: {0}{1}", 
                                            vin, 
                                            Environment.NewLine);
						}
					}

					if (!string.IsNullOrEmpty(date))
					{
						// The label comes from a localised resource and is uppercased, so its text
						// depends on the current culture.
						sb.AppendFormat("{0}: {1}{2}", Common_Resources.Text_Date.ToUpper(), date, Environment.NewLine);
					}

					// A split note prints a NOTE: heading followed by each line indented by two
					// spaces. A note with no line breaks prints on one line after "NOTE: ".
					if (noteLines != null)
					{
						sb.AppendLine("NOTE:");
						foreach (string note in noteLines)
						{
							sb.AppendFormat("  {0}{1}", note, Environment.NewLine);
						}
					}
					else if (!string.IsNullOrEmpty(noteText))
					{
						sb.AppendFormat("NOTE: {0}{1}", noteText, Environment.NewLine);
					}
				}
				else
				{
					sb = new StringBuilder(string.Empty);
				}
			}
			catch (Exception)
			{
				// Any exception discards the partial output, so callers get either the full
				// summary or an empty string.
				sb = new StringBuilder(string.Empty);
			}

			return sb.ToString();
		}
		#endregion

		#region Public Interface to handle Header Information

		/// <summary>
		/// Returns a MODIS header for MODIS-style extensions and a scope header for scope
		/// extensions. Every other type returns null, including the PIDS, codes and bitmap files
		/// for which ContainsHeaderInfo is true.
		/// </summary>
		public IHeaderInfo GetHeaderInfo()
		{
			IHeaderInfo headerInfo = null;

			if ( ContainsExtension(FileExtension, FILE_EXTENSIONS_LSPI_PRESET) ||
				 ContainsExtension(FileExtension, FILE_EXTENSIONS_LSPI) ||
				 ContainsExtension(FileExtension, FILE_EXTENSIONS_SCANNER_MODIS))
			{
				headerInfo = GetModisHeaderInfo();
			}

			if ( ContainsExtension(FileExtension, FILE_EXTENSIONS_SCOPE) ||
				 ContainsExtension(FileExtension, FILE_EXTENSIONS_SCOPE_PRESET))
			{
				headerInfo = GetScopeHeaderInfo();
			}

			return headerInfo;
		}

		/// <summary>
		/// Returns false when the extension is in neither family. Model is copied into the MODIS
		/// object, but SetModisHeaderInfo writes only the year, make, sensor and result.
		/// </summary>
		public bool SetHeaderInfo(int year, string make, string model, string testSensor, string testConditionResult)
		{
			bool success = false;
			if ( ContainsExtension(FileExtension, FILE_EXTENSIONS_LSPI_PRESET) ||
				 ContainsExtension(FileExtension, FILE_EXTENSIONS_LSPI) ||
				 ContainsExtension(FileExtension, FILE_EXTENSIONS_SCANNER_MODIS))
			{
				ModisHeaderInfo hInfo = new ModisHeaderInfo();
				hInfo.Year = year.ToString();
				hInfo.Make = make;
				hInfo.Model = model;
				hInfo.TestSensor = testSensor;
				hInfo.TestConditionResult = testConditionResult;

				success = SetModisHeaderInfo(hInfo);
			}

			if ( ContainsExtension(FileExtension, FILE_EXTENSIONS_SCOPE) ||
				 ContainsExtension(FileExtension, FILE_EXTENSIONS_SCOPE_PRESET))
			{
				// A fresh ScopeHeaderInfo is written whole. Header fields not set here, such as
				// Description, therefore take the fresh object's values rather than the ones in
				// the file.
				ScopeHeaderInfo hInfo = new ScopeHeaderInfo();
				hInfo.Year = year;
				hInfo.Make = make;
				hInfo.Model = model;
				hInfo.TestSensor = testSensor;
				hInfo.TestConditionResult = testConditionResult;

				success = SetScopeHeaderInfo(hInfo);
			}

			return success;
		}

		#endregion

		#region Private interface to handle Modis files Header Information

		/// <summary>
		/// Gets the Modis Header Info from the file. This function returns Modis Header Info object
		/// which contails default value for each header field.
		/// </summary>
		private ModisHeaderInfo GetModisHeaderInfo()
		{
			
			// Fields are set only for values that decode successfully. Any failure leaves the
			// defaults of a new ModisHeaderInfo.
			ModisHeaderInfo		modisHeaderInfo = new ModisHeaderInfo();
			MODISDATEFILEHEADER df = new MODISDATEFILEHEADER();

			FileStream			fs = null;

			try
			{
				df.dwStamp = 0;
				df.yearIdx = df.makerIdx = df.testAreaIdx = df.testResultIdx = 0;

				if (!_fileInfo.Exists)
					throw new FileNotFoundException("File not found", this.FullPathName);

				fs = _fileInfo.Open(FileMode.Open, FileAccess.Read);

				if (fs == Stream.Null)
					throw new Exception("Unable to open file stream for read");

				// The 20-byte read must match the marshalled size of the data header. Otherwise
				// the method throws, the empty catch swallows it, and the defaults are returned.
				int headerBlockSize = Marshal.SizeOf(df);

				byte[] modisHeaderBuffer = new byte[20];

				int	ct = fs.Read(modisHeaderBuffer, 0, 20);

				if (ct != headerBlockSize)
					throw new Exception("Incorrect number of bytes read [" + ct + "]! File: " + this.FullFileName);

				int b0, b1, b2;

				// Get file stamp
				int b3 = 0;
				// Each field is a little-endian 32-bit integer, so bytes 04 00 00 00 give 4 and
				// bytes 01 01 00 00 give 1 + 256 = 257. A stamp whose top byte is 0x80 or more
				// makes the sum negative. Convert.ToUInt32 then throws, leaving every field at its
				// default.
				b0 = modisHeaderBuffer[0];
				b1 = modisHeaderBuffer[1] << 8;
				b2 = modisHeaderBuffer[2] << 16;
				b3 = modisHeaderBuffer[3] << 24;
				df.dwStamp = Convert.ToUInt32(b0 + b1 + b2 + b3);

				// Get YearIndex
				b0 = modisHeaderBuffer[4];
				b1 = modisHeaderBuffer[5] << 8;
				b2 = modisHeaderBuffer[6] << 16;
				b3 = modisHeaderBuffer[7] << 24;
				df.yearIdx = Convert.ToInt32(b0 + b1 + b2 + b3);

				// Get makerIndex
				b0 = modisHeaderBuffer[8];
				b1 = modisHeaderBuffer[9] << 8;
				b2 = modisHeaderBuffer[10] << 16;
				b3 = modisHeaderBuffer[11] << 24;
				df.makerIdx= Convert.ToInt32(b0 + b1 + b2 + b3);

				// Get testAreaIndex
				b0 = modisHeaderBuffer[12];
				b1 = modisHeaderBuffer[13] << 8;
				b2 = modisHeaderBuffer[14] << 16;
				b3 = modisHeaderBuffer[15] << 24;
				df.testAreaIdx = Convert.ToInt32(b0 + b1 + b2 + b3);

				// Get testResultIndex
				b0 = modisHeaderBuffer[16];
				b1 = modisHeaderBuffer[17] << 8;
				b2 = modisHeaderBuffer[18] << 16;
				b3 = modisHeaderBuffer[19] << 24;
				df.testResultIdx = Convert.ToInt32(b0 + b1 + b2 + b3);

				// The no-selection sentinel leaves Year at its default. An index above 0 and below
				// the current calendar year is added to the base year. An index of 0 means the
				// "other" year. Any other value, including a negative one, is shown as the
				// sentinel's text.
				if (df.yearIdx != MODISFileInfo.NOTATION_FILED_NO_SELECTION)
				{
					if (df.yearIdx > 0 &&
						df.yearIdx < DateTime.Now.Year)
					{
						modisHeaderInfo.Year = Convert.ToString(MODISFileInfo.MODISFiles_BaseYear
							+ df.yearIdx);
					}
					else if (df.yearIdx == 0)
					{
						modisHeaderInfo.Year = MODISFileInfo.YearOther;
					}
					else
					{
						modisHeaderInfo.Year = Convert.ToString(MODISFileInfo.NOTATION_FILED_NO_SELECTION);
					}
				}

				// Make, sensor and result all follow one rule. The sentinel leaves the field
				// unset, an index inside its list is looked up, and an out-of-range index becomes
				// the sentinel's text.
				if (df.makerIdx != MODISFileInfo.NOTATION_FILED_NO_SELECTION)
				{
					if (df.makerIdx >= 0 &&
						df.makerIdx < MODISFileInfo.ListOfMakes.Length)
					{
						modisHeaderInfo.Make = MODISFileInfo.ListOfMakes[df.makerIdx];
					}
					else
					{
						modisHeaderInfo.Make = Convert.ToString(MODISFileInfo.NOTATION_FILED_NO_SELECTION);
					}
				}

				if (df.testAreaIdx != MODISFileInfo.NOTATION_FILED_NO_SELECTION)
				{
					if (df.testAreaIdx >= 0 &&
						df.testAreaIdx < MODISFileInfo.ListOfSensors.Length)
					{
						modisHeaderInfo.TestSensor = MODISFileInfo.ListOfSensors[df.testAreaIdx];
					}
					else
					{
						modisHeaderInfo.TestSensor = Convert.ToString(MODISFileInfo.NOTATION_FILED_NO_SELECTION);
					}
				}

				if (df.testResultIdx != MODISFileInfo.NOTATION_FILED_NO_SELECTION)
				{
					if (df.testResultIdx >= 0 &&
						df.testResultIdx < MODISFileInfo.ListOfConditions.Length)
					{
						modisHeaderInfo.TestConditionResult = MODISFileInfo.ListOfConditions[df.testResultIdx];
					}
					else
					{
						modisHeaderInfo.TestConditionResult = Convert.ToString(MODISFileInfo.NOTATION_FILED_NO_SELECTION);
					}
				}
			}
			catch (Exception)
			{
			}
			finally
			{
				if (fs != null)
				{
					fs.Close();
				}
			}
			return modisHeaderInfo;
		}

		/// <summary>
		/// Sets the header fields in the file provided. Returns false if the file doesn't exist
		/// or its header block can't be read.
		/// </summary>
		/// <param name="headerInfo">Object containing the header information</param>
		/// <returns>False if the file or its header block is missing, true otherwise.</returns>
		private bool SetModisHeaderInfo(ModisHeaderInfo headerInfo)
		{
			MODISDATEFILEHEADER		df = new MODISDATEFILEHEADER();
			FileStream				fs = null;

			try
			{
				if (!_fileInfo.Exists)
					return false;

				// Clears the read-only flag and other attributes so that the read-write open below
				// can succeed.
				_fileInfo.Attributes = FileAttributes.Normal;
				
				df.dwStamp = 0;
				df.yearIdx = df.makerIdx = df.testAreaIdx = df.testResultIdx = 0;

				fs = _fileInfo.Open(FileMode.Open, FileAccess.ReadWrite);

				int	headerBlockSize = Marshal.SizeOf(df);

				byte[] modisHeaderBuffer = new byte[20];

				// The current header is read here. The copy loop below keeps its first four stamp
				// bytes unchanged in the new header.
				int	ct = fs.Read(modisHeaderBuffer, 0, 20);

				if (ct != headerBlockSize)
					return false;

				// Get dwStamp
				int b0, b1, b2;

				int b3 = 0;
				b0 = modisHeaderBuffer[0];
				b1 = modisHeaderBuffer[1] << 8;
				b2 = modisHeaderBuffer[2] << 16;
				b3 = modisHeaderBuffer[3] << 24;
				df.dwStamp = Convert.ToUInt32(b0 + b1 + b2 + b3);

				byte[] modisHeaderNewBuffer = new byte[20];
				// Copying bytes 0 to 3 keeps the existing file stamp.
				for (int i = 0; i < 4; i++)
				{
					modisHeaderNewBuffer[i] = modisHeaderBuffer[i];
				}

				// set the year
				int foundIdx = -1;

				// An empty field writes the no-selection sentinel as four little-endian bytes.
				// This is the same layout that GetModisHeaderInfo decodes.
				if (headerInfo.Year == string.Empty)
				{
					modisHeaderNewBuffer[4] = (MODISFileInfo.NOTATION_FILED_NO_SELECTION & 0xff);
					modisHeaderNewBuffer[5] = (((MODISFileInfo.NOTATION_FILED_NO_SELECTION & 0xff00) >> 8) & 0xff);
					modisHeaderNewBuffer[6] = ((MODISFileInfo.NOTATION_FILED_NO_SELECTION >> 16) & 0xff);
					modisHeaderNewBuffer[7] = ((MODISFileInfo.NOTATION_FILED_NO_SELECTION >> 24) & 0xff);
				}
				else if (headerInfo.Year == MODISFileInfo.YearOther)
				{
					modisHeaderNewBuffer[4] = modisHeaderNewBuffer[5] = modisHeaderNewBuffer[6] = modisHeaderNewBuffer[7] = 0;
				}
				else
				{
					// Other years are stored as one low byte holding the year minus the base year,
					// with the upper bytes zero. In the default unchecked context, the cast wraps
					// any difference outside 0 to 255. A non-numeric year throws FormatException,
					// which the catch shows in a dialog.
					modisHeaderNewBuffer[4] = (byte)(Convert.ToInt32(headerInfo.Year) - MODISFileInfo.MODISFiles_BaseYear);
					modisHeaderNewBuffer[5] = modisHeaderNewBuffer[6] = modisHeaderNewBuffer[7] = 0;
				}

				if (headerInfo.Make == string.Empty)
				{
					modisHeaderNewBuffer[8] = (MODISFileInfo.NOTATION_FILED_NO_SELECTION & 0xff);
					modisHeaderNewBuffer[9] = (((MODISFileInfo.NOTATION_FILED_NO_SELECTION & 0xff00) >> 8) & 0xff);
					modisHeaderNewBuffer[10] = ((MODISFileInfo.NOTATION_FILED_NO_SELECTION >> 16) & 0xff);
					modisHeaderNewBuffer[11] = ((MODISFileInfo.NOTATION_FILED_NO_SELECTION >> 24) & 0xff);
				}
				else
				{
					modisHeaderNewBuffer[9] = modisHeaderNewBuffer[10] = modisHeaderNewBuffer[11] = 0;


					ArrayList		curMakes = new ArrayList(MODISFileInfo.ListOfMakes);
					// The stored value is the make's position in ListOfMakes. A make that is not
					// in the list gives IndexOf -1, which the byte cast stores as 255 with zero
					// upper bytes. The sensor and result fields below work the same way.
					foundIdx = curMakes.IndexOf(headerInfo.Make);

					modisHeaderNewBuffer[8] = (byte)foundIdx;
				}

				if (headerInfo.TestSensor == string.Empty)
				{
					modisHeaderNewBuffer[12] = (MODISFileInfo.NOTATION_FILED_NO_SELECTION & 0xff);
					modisHeaderNewBuffer[13] = (((MODISFileInfo.NOTATION_FILED_NO_SELECTION & 0xff00) >> 8) & 0xff);
					modisHeaderNewBuffer[14] = ((MODISFileInfo.NOTATION_FILED_NO_SELECTION >> 16) & 0xff);
					modisHeaderNewBuffer[15] = ((MODISFileInfo.NOTATION_FILED_NO_SELECTION >> 24) & 0xff);
				}
				else
				{
					modisHeaderNewBuffer[13] = modisHeaderNewBuffer[14] = modisHeaderNewBuffer[15] = 0;

					ArrayList		curTestSensors = new ArrayList(MODISFileInfo.ListOfSensors);
					foundIdx = curTestSensors.IndexOf(headerInfo.TestSensor);

					modisHeaderNewBuffer[12] = (byte)foundIdx;
				}

				if (headerInfo.TestConditionResult == string.Empty)
				{
					modisHeaderNewBuffer[16] = (MODISFileInfo.NOTATION_FILED_NO_SELECTION & 0xff);
					modisHeaderNewBuffer[17] = (((MODISFileInfo.NOTATION_FILED_NO_SELECTION & 0xff00) >> 8) & 0xff);
					modisHeaderNewBuffer[18] = ((MODISFileInfo.NOTATION_FILED_NO_SELECTION >> 16) & 0xff);
					modisHeaderNewBuffer[19] = ((MODISFileInfo.NOTATION_FILED_NO_SELECTION >> 24) & 0xff);
				}
				else
				{
					modisHeaderNewBuffer[17] = modisHeaderNewBuffer[18] = modisHeaderNewBuffer[19] = 0;

					ArrayList		curTestResult = new ArrayList(MODISFileInfo.ListOfConditions);
					foundIdx = curTestResult.IndexOf(headerInfo.TestConditionResult);

					modisHeaderNewBuffer[16] = (byte)foundIdx;
				}

				// The new 20-byte header overwrites the start of the file. The rest of the file is
				// left as it is.
				fs.Position = 0;
				fs.Write(modisHeaderNewBuffer, 0, 20);
			}
			catch (Exception ex)
			{
				// A failure shows a dialog, and the method still returns true.
				MessageBox.Show(ex.Message, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
			finally
			{
				if (fs != null)
				{
					fs.Close();
					fs.Dispose();
				}
			}
			return true;
		}

		#endregion

		#region Private interface to handle Scope files Header Information

		/// <summary>
		/// Read the scope file header.
		/// </summary>
		/// <returns></returns>
		private ScopeHeaderInfo ReadScopeHeader()
		{
			ScopeHeaderInfo scopeHeaderInfo = new ScopeHeaderInfo();

			FileStream fs = null;

			try
			{
				fs = _fileInfo.Open(FileMode.Open, FileAccess.Read);
				if (fs == Stream.Null)
					throw new IOException("Unable to open file stream for read");

				// The whole file is read and decoded as ASCII, which maps one character to each
				// byte, so character positions match byte offsets.
				byte[] fileBytes = new byte[fs.Length];
				fs.Read(fileBytes, 0, fileBytes.Length);
				ASCIIEncoding ac = new ASCIIEncoding();
				string fileContents = ac.GetString(fileBytes);
				// The header is the text before the first "@@". A file without "@@" makes
				// Substring throw, and the empty catch returns a freshly constructed header.
				string headerInfoStr = fileContents.Substring(0, fileContents.IndexOf("@@"));
				scopeHeaderInfo.DeSerialize(headerInfoStr);
			}
			catch
			{
			}
			finally
			{
				if (fs != null)
				{
					fs.Close();
					fs.Dispose();
				}
			}
			return scopeHeaderInfo;
		}

		/// <summary>
		/// This function writes scope header into the file. If the returns false may be its not
		/// able to open the file for read/write.
		/// </summary>
		/// <param name="scopeHeaderInfo"></param>
		/// <returns></returns>
		private bool WriteScopeHeader(ScopeHeaderInfo scopeHeaderInfo)
		{
			FileStream fs = null;
			try
			{
				// The file is opened read-write once, so the same handle reads the old content and
				// writes the new content.
				fs = _fileInfo.Open(FileMode.Open, FileAccess.ReadWrite);
				if (fs == Stream.Null)
					throw new IOException("Unable to open file stream for read");

				byte[] fileBytes = new byte[fs.Length];
				fs.Read(fileBytes, 0, fileBytes.Length);
				ASCIIEncoding ac = new ASCIIEncoding();
				string fileContents = ac.GetString(fileBytes);
				// Everything from the first "@@" to the end of the file is kept byte for byte as
				// the footer. Only the part before it is replaced.
				int footerIdx = fileContents.IndexOf("@@");

				string header = scopeHeaderInfo.Serialize();
				int footerLength = fileBytes.Length - footerIdx;
				byte[] footerBytes = new byte[footerLength];
				Array.Copy(fileBytes, footerIdx, footerBytes, 0, footerLength);

				// The serialized header is encoded as ASCII, so any character outside that range
				// is written as '?'.
				byte[] headerBytes = ac.GetBytes(header);
				// The new length is the header plus the footer. Example: in a 1000-byte file,
				// replacing a 120-byte header with an 80-byte one gives 80 + 880 = 960 bytes.
				int fileLength = headerBytes.Length + footerLength;
				byte[] newFileBytes = new byte[fileLength];
				Array.Copy(headerBytes, 0, newFileBytes, 0, headerBytes.Length);
				Array.Copy(footerBytes, 0, newFileBytes, headerBytes.Length, footerBytes.Length);

				fs.Seek(0, SeekOrigin.Begin);
                // SetLength trims the file when the new content is shorter, so no old bytes remain
                // past the footer.
                fs.SetLength(newFileBytes.LongLength);
                fs.Write(newFileBytes, 0, newFileBytes.Length);

				return true;
			}
			catch
			{
				// Any failure returns false. This includes a file with no "@@", where footerIdx is
				// -1 and the footer copy throws.
				return false;
			}
			finally
			{
				if (fs != null)
				{
					fs.Close();
					fs.Dispose();
				}
			}
		}

		/// <summary>
		/// This function returns scope header information as in a data file.
		/// </summary>
		/// <returns>Header Info object read from the file.</returns>
		private ScopeHeaderInfo GetScopeHeaderInfo()
		{
			// Gives the same result as ReadScopeHeader, including its defaults on failure.
			return ReadScopeHeader();
		}

		/// <summary>
		/// SetScopeHeaderInfo - This function sets the key fileds of the given header info into
		/// the file provided. It takes the following information from ScopeHeaderInfo.
		/// <paramref name="headerInfo">Object containing the header information</paramref>
		/// 
		///		int Year
		///		string Make
		///		string Model
		///		string TestSensor
		///		string TestConditionResult
		/// </summary>
		/// <returns>True if its success. Call may fail if read-only attribute is set.</returns>
		private bool SetScopeHeaderInfo(ScopeHeaderInfo headerInfo)
		{
			// Writes the entire object, so every header field is taken from headerInfo, not only
			// the listed ones.
			return WriteScopeHeader(headerInfo);
		}

		#endregion

		#region Private methods
		/// <summary>
		/// This function returns the file type based on file extension
		/// </summary>
		/// <param name="extension"></param>
		/// <returns></returns>
		private static DortatroFileType GetFileType(string extension)
		{
			// The tests run in sequence, and the last matching group wins. An extension that
			// matches no group stays Unknown.
			DortatroFileType fType = DortatroFileType.Unknown;

			if(ContainsExtension(extension, FILE_EXTENSIONS_SCOPE))
			{
				fType = DortatroFileType.Labscope;
			}

			if(ContainsExtension(extension, FILE_EXTENSIONS_LSPI))
			{
				fType = DortatroFileType.LSPIScope;
			}

			if (ContainsExtension(extension, FILE_EXTENSIONS_SCOPE_PRESET))
			{
				fType = DortatroFileType.LabscopePreset;
			}

			if (ContainsExtension(extension, FILE_EXTENSIONS_LSPI_PRESET))
			{
				fType = DortatroFileType.LSPIPreset;
			}

			if (ContainsExtension(extension, FILE_EXTENSIONS_IMAGE))
			{
				fType = DortatroFileType.Image;
			}

			if (ContainsExtension(extension, FILE_EXTENSIONS_SCANNER))
			{
				fType = DortatroFileType.Scanner;
			}

			if (ContainsExtension(extension, FILE_EXTENSIONS_SCANNER_MODIS))
			{
				fType = DortatroFileType.Scanner;
			}

			if (ContainsExtension(extension, FILE_EXTENSIONS_CODES))
			{
				fType = DortatroFileType.Codes;
			}

			// Checked last so that .PIDS, which is also in the scanner group, ends up as Pids.
			if (ContainsExtension(extension, FILE_EXTENSIONS_PIDS))
			{
				fType = DortatroFileType.Pids;
			}

			return fType;
		}


		/// <summary>
		/// This function returns whether files with this extension carry header information
		/// </summary>
		/// <param name="extension"></param>
		/// <returns></returns>
		private static bool HasHeaderInfo(string extension)
		{
			// Returns true for the MODIS, scope, PIDS, codes and bitmap groups. .GIF, .JPG, .SPS,
			// .SPM and .LCM return false.
			if(ContainsExtension(extension, FILE_EXTENSIONS_LSPI))
			{
				return true;
			}

			if (ContainsExtension(extension, FILE_EXTENSIONS_LSPI_PRESET))
			{
				return true;
			}

			if (ContainsExtension(extension, FILE_EXTENSIONS_SCANNER_MODIS))
			{
				return true;
			}

			if(ContainsExtension(extension, FILE_EXTENSIONS_SCOPE))
			{
				return true;
			}

			if (ContainsExtension(extension, FILE_EXTENSIONS_SCOPE_PRESET))
			{
				return true;
			}

			if (ContainsExtension(extension, FILE_EXTENSIONS_PIDS))
			{
				return true;
			}
			if (ContainsExtension(extension, FILE_EXTENSIONS_CODES))
			{
				return true;
			}

			if (ContainsExtension(extension, FILE_EXTENSIONS_BMP))
			{
				return true;
			}
			
			
			return false;
		}


		/// <summary>
		/// Adds a missing leading dot, then compares without regard to case. For example, "vsm"
		/// becomes ".vsm" and matches ".VSM". An empty extension becomes "." and matches nothing.
		/// </summary>
		private static bool ContainsExtension(string extension, string[] extensions)
		{
			if (!extension.StartsWith("."))
			{
				extension = extension.Insert(0, ".");
			}

			for (int idx = 0; idx < extensions.Length; ++idx)
			{
				if (String.Compare(extensions[idx], extension, true)
						== 0)
				{
					return true;
				}
			}
			return false;
		}

        #endregion

    }
}
