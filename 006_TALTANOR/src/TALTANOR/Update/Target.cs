/*
 * Wraps one target string as XML text content, so each Target element serializes as just its
 * value.
 */
using System;
using System.Xml;
using System.Xml.Serialization;

namespace TALTANOR.Update
{
    [Serializable]
    [XmlType(AnonymousType = true)]
    public class Target
    {
        private string value;
		[XmlText()]
		public string Value
        {
            get { return this.value; }
            set { this.value = value; }
        }
    }
}
