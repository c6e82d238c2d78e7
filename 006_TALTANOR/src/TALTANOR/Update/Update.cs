/*
 * Describes one downloadable update with XML-mapped fields, plus runtime-only values (payload
 * type, local full path, download URI) that XmlSerializer ignores. The constructor reads two
 * server base URIs from settings, and the Uri getter uses them to turn Path and Filename into a
 * cached download address. Version converts between System.Version and the serialized VersionInfo
 * and drives ordering in CompareTo. Validate checks a downloaded file's length against Size.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using System.IO;
using TALTANOR.Update.Interface;
using TALTANOR.Update.Properties;
using System.Security.Policy;
using TALTANOR.Common;

namespace TALTANOR.Update
{
    [Serializable]
    public class Update : IUpdate, IComparable<IUpdate>
    {
        #region Xml Parameters

        private string type;
		[XmlElement(Form = XmlSchemaForm.Unqualified)]
		public string Type
		{
			get { return type; }
			set { type = value; }
		}

        private long size;
		[XmlElement(Form=XmlSchemaForm.Unqualified)]
		public long Size
		{
			get { return size; }
			set { size = value; }
		}

        private string description;
		[XmlElement(Form=XmlSchemaForm.Unqualified, 
			IsNullable=true)]
		public string Description
		{
			get { return description; }
			set { description = value; }
		}

		private string bundle;
		[XmlElement(Form = XmlSchemaForm.Unqualified,
			IsNullable = true)]
		public string Bundle
		{
			get { return bundle; }
			set { bundle = value; }
		}

		private string did;
		[XmlElement(Form = XmlSchemaForm.Unqualified, 
			IsNullable = true)]
		public string DID
		{
			get { return did; }
			set { did = value; }
		}

        /// <summary>
        /// Stays 32 whenever the XML has no OsType element, since the serializer sets only the
        /// elements that are present.
        /// </summary>
        private int osType =
			32;
        [XmlElement(Form=XmlSchemaForm.Unqualified)]
        public int OsType
        {
            get { return osType; }
            set { osType = value; }
        }

        private VersionInfo versionInfo;
		[XmlElement("VersionInfo",
			Form = XmlSchemaForm.Unqualified)]
		public VersionInfo VersionInfo
		{
			get { return versionInfo; }
			set { versionInfo = value; }
		}

        private string countryCode;
		[XmlElement(Form=XmlSchemaForm.Unqualified)]
		public string CountryCode
		{
			get { return countryCode; }
			set { countryCode = value; }
		}

        private string filename;
		[XmlElement(Form=XmlSchemaForm.Unqualified)]
		public string Filename
		{
			get { return filename; }
			set { filename = value; }
		}

        private string path;
		[XmlElement(Form=XmlSchemaForm.Unqualified)]
		public string Path
		{
			get { return path; }
			set { path = value; }
		}

        private List<Target> targets;
		[XmlArray()]
		[XmlArrayItem("Target",
			typeof(Target),
			Form=XmlSchemaForm.Unqualified,
			IsNullable = true)]
		public List<Target> Targets
		{
			get { return targets; }
			set { targets = value; }
		}

        #endregion
        #region IUpdate Parameters

        private PayloadType payloadType;
		[XmlIgnore()]
		public PayloadType PayloadType
		{
			get { return payloadType; }
			set { payloadType = value; }
		}

        [XmlIgnore()]
        public Version Version
        {
            get
            {
                // A version set from fewer parts keeps -1 in the parts it lacks.
                if (versionInfo.Build < 0)
                    return new Version(versionInfo.Major, versionInfo.Minor);
                // This check is reached only when Build is set, so 1.2.3 stored with Revision -1
                // comes back as a three-part Version. VersionInfo must be non-null for this
                // getter.
                if (versionInfo.Revision < 0)
                    return new Version(versionInfo.Major, versionInfo.Minor, versionInfo.Build);
                return new Version(
                    versionInfo.Major,
                    versionInfo.Minor,
                    versionInfo.Build,
                    versionInfo.Revision);
            }
            set
            {
                // A new VersionInfo replaces the old one rather than being changed in place, so a
                // VersionInfo obtained earlier keeps its old numbers.
                VersionInfo info = new VersionInfo();
                info.Major = value.Major;
                info.Minor = value.Minor;
                info.Build = value.Build;
                info.Revision = value.Revision;

                versionInfo = info;
            }
        }

        private string fullPath;
		[XmlIgnore()]
		public string FullPath
		{
			get { return fullPath; }
			set { fullPath = value; }
		}

		private Uri updateServerUri;
		private Uri sdupdatesServerUri;
		private Uri uri;
		[XmlIgnore()]
		public Uri Uri
		{
			get
			{
				// The URI is built once and cached, so later changes to Path or Filename have no
				// effect until Uri is set to null. Path must be non-null.
				if (uri == null)
				{
					string tmpPath = this.Path.ToLower();

					// A Path that is already an absolute http address is used as it is, because
					// resolving an absolute string against a base yields that string's own URI.
					if (tmpPath.Contains("http") &&
						tmpPath.Contains("://") &&
						tmpPath.Contains("/"))
					{
						uri = new Uri(
							updateServerUri,
							this.Path);
					}
					else if (this.Path.EndsWith("/"))
					{
						uri = new Uri(
							sdupdatesServerUri,
							this.Path + this.Filename);
					}
					else
					{
						// Adds the missing separator: Path "fw" with Filename "a.bin" becomes
						// "fw/a.bin", resolved against the sdupdates server base.
						uri = new Uri(
							sdupdatesServerUri,
							this.Path + "/" + this.Filename);
					}
				}

				return uri;
			}
			set { uri = value; }
		}

		[XmlIgnore()]
        List<string> IUpdate.Targets
        {
            get
            {
                // An empty target list comes back as null, not as an empty list.
                if (targets.Count > 0)
                {
                    List<string> result = new List<string>();

                    foreach (Target current in targets)
                    {
                        result.Add(current.Value);
                    }

                    return result;
                
                }
                else
                {
                    return null;
                }
            }
            set
            {
                // Existing targets are discarded and replaced by a fresh list; when there are
                // none, the new strings are appended to the current list. A null value throws.
                if (targets.Count > 0)
                {
                    this.Targets.Clear();
                    this.Targets = new List<Target>();
                }
                
                foreach (string current in value)
                {
                    Target target = new Target();
                    target.Value = current;
                    targets.Add(target);
                }
            }
        }

        #endregion
        #region Constructors

        public Update()
		{
			targets 
				= new List<Target>();
			// Every construction, including each one during deserialization, parses both settings.
			// A setting that Uri cannot parse makes creating any Update throw.
			updateServerUri = new Uri(
				Settings.Default.DortatroUpdateServer);
			sdupdatesServerUri = new Uri(
				Settings.Default.SdupdatesServer);
		}

        #endregion

        #region Methods

        bool IUpdate.Validate()
        {
            try
            {
                FileInfo fileInfo =
                    new FileInfo(FullPath);
                // A missing file or a null FullPath throws, which yields false. The length may
                // differ from Size by up to 1999: with Size 10000, a length of 11999 passes and
                // 12000 fails.
                long difference = Math.Abs(fileInfo.Length - Size);

                return difference < 2000; 
            }
            catch { return false; }
        }


        int IComparable<IUpdate>.CompareTo(IUpdate other)
        {
            // System.Version ranks an absent part below zero, so 1.2 sorts before 1.2.0. A null
            // other throws.
            return Version.CompareTo(other.Version);
        }

        #endregion
    }
}
