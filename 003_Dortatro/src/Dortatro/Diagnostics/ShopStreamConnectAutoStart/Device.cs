namespace Dortatro.Diagnostics.ShopStreamConnectAutoStart
{
    using global::System;
    using global::System.Xml.Serialization;

    /// <summary>
    /// One entry in the device list. The name is matched case-insensitively against cleaned volume
    /// names.
    /// </summary>
    public class Device
    {
        [global::System.Xml.Serialization.XmlAttribute]
        public string name;

        [global::System.Xml.Serialization.XmlAttribute]
        public string type;

        [global::System.Xml.Serialization.XmlAttribute]
        public string path;

        [global::System.Xml.Serialization.XmlAttribute]
        public string image;

        [global::System.Xml.Serialization.XmlAttribute]
        public int selectedindex;

        [global::System.Xml.Serialization.XmlAttribute]
        public int unselectedindex;

        public Device()
        {
            // The image value is empty rather than null when the attribute is absent from the XML.
            this.image = string.Empty;
        }
    }
}
