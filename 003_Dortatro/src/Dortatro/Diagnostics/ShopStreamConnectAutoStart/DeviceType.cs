namespace Dortatro.Diagnostics.ShopStreamConnectAutoStart
{
    using global::System.Xml.Serialization;

    /// <summary>
    /// A named device category, matched case-insensitively against Device.type.
    /// </summary>
    public class DeviceType
    {
        [global::System.Xml.Serialization.XmlAttribute]
        public string name;

        [global::System.Xml.Serialization.XmlAttribute]
        public string root;

        public DeviceType()
        {
        }
    }
}
