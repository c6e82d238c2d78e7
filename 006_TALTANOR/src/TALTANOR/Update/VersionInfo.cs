/*
 * Holds the four numeric parts of a version as separate XML elements, the serialized form that
 * Update.Version converts to and from.
 */
using System;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace TALTANOR.Update
{
    [Serializable]
    public class VersionInfo
    {
        private int major;
		[XmlElement(Form = XmlSchemaForm.Unqualified)]
		public int Major
		{
			get { return major; }
			set { major = value; }
		}
		private int minor;
		[XmlElement(Form = XmlSchemaForm.Unqualified)]
		public int Minor
		{
			get { return minor; }
			set { minor = value; }
		}
		private int build;
		[XmlElement(Form = XmlSchemaForm.Unqualified)]
		public int Build
		{
			get { return build; }
			set { build = value; }
		}
		private int revision;
		[XmlElement(Form = XmlSchemaForm.Unqualified)]
		public int Revision
		{
			get { return revision; }
			set { revision = value; }
		}

        /// <summary>
        /// Always prints all four fields, so a version stored from two parts shows its -1
        /// placeholders, as in "1.2.-1.-1".
        /// </summary>
        public override string ToString()
        {
            return string.Format("{0}.{1}.{2}.{3}",
                Major, Minor, Build, Revision);
        }
    }
}
