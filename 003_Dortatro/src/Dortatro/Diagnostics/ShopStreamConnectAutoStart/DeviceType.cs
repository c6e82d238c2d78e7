/*
 * Names a device type that Device.type refers to, read from XML attributes.
 */
namespace Dortatro.Diagnostics.ShopStreamConnectAutoStart
{
    using System.Xml.Serialization;

    public class DeviceType
    {
        [XmlAttribute]
        public string name;

        [XmlAttribute]
        public string root;

        public DeviceType()
        {
        }
    }
}
