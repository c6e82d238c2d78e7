using System.Xml.Serialization;

namespace TALTANOR.Common
{
	/// <summary>
	/// One name/value pair of a codes file's data-items group.
	/// </summary>
	public class Item
	{
		[XmlAttribute]
		public string name { get; set; }

		[XmlAttribute]
		public string value { get; set; }
	}

	public class CodeScanSystems
	{
	}
}
