/*
 * Holds one device entry read as XML attributes from the device settings file.
 */
namespace Dortatro.Diagnostics.ShopStreamConnectAutoStart
{
    using System;
    using System.Xml.Serialization;

    public class Device
    {
        [XmlAttribute]
        public string name;

        [XmlAttribute]
        public string type;

        /// <summary>
        /// Type is matched case-insensitively against DeviceType.name by
        /// DeviceSettings.GetDeviceType.
        /// </summary>
        [XmlAttribute]
        public string path;

        [XmlAttribute]
        public string image;

        [XmlAttribute]
        public int selectedindex;

        [XmlAttribute]
        public int unselectedindex;

        /// <summary>
        /// A missing image attribute leaves an empty string rather than null.
        /// </summary>
        public Device()
        {
            this.image = string.Empty;
        }
    }
}
