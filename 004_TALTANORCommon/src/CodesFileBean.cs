/*
 * Maps a VDoc XML document to objects for XmlSerializer. The root's metadata are XML attributes,
 * Content is carried as a single CDATA UserNote element, and the VDocSection holds DataItems
 * groups of items, code scan systems and readiness monitors.
 */
using System;
using System.Xml.Serialization;
using System.Xml;

namespace TALTANOR.Common
{
    [XmlRoot("VDoc")]
    public class VDoc
    {
        [XmlAttribute]
        public string PlatformName { get; set; }

        [XmlAttribute]
        public string PlatformSerialNumber { get; set; }

        [XmlAttribute]
        public string SoftwareBundleNumber { get; set; }

        [XmlAttribute]
        public string SoftwareBuildNumber { get; set; }

        [XmlAttribute]
        public string VATDatabaseName { get; set; }

        [XmlAttribute]
        public string DateCreated { get; set; }

        [XmlAttribute]
        public string VehicleIdentificationNumber { get; set; }

        /// <summary>
        /// Content is not written directly; it is read and written only through UserNote as CDATA.
        /// </summary>
        [XmlIgnore()]
        public string Content { get; set; }

        [XmlElement()]
        public XmlNode[] UserNote
        {
            // Each read builds a fresh CDATA node from Content, owned by a throwaway XmlDocument.
            get
            {
                XmlDocument doc = new XmlDocument();
                XmlNode[] nodeArray = new XmlNode[1];
                nodeArray[0] = doc.CreateCDataSection(Content);

                return nodeArray;
            }
            set
            {
                // An absent UserNote clears Content instead of failing.
                if (value == null)
                {
                    this.Content = null;
                    return;
                }

                // Exactly one node is accepted, so a UserNote split into two nodes throws here.
                if (value.Length != 1)
                    throw new InvalidOperationException(String.Format("Invalid array length {0}", value.Length));

                XmlNode node = value[0];

                XmlCDataSection cdataSection = node as XmlCDataSection;

                // A UserNote stored as plain text rather than CDATA throws, reporting its node
                // type, for example Text.
                if (cdataSection == null)
                    throw new InvalidOperationException(String.Format("Invalid node type {0}", node.NodeType));

                this.Content = cdataSection.Data;
            }
        }

        [XmlElement()]
        public VDocSection VDocSection { get; set; }
    }

    public class VDocSection
    {
        [XmlAttribute]
        public string Name { get; set; }

        [XmlElement()]
        public DataItems[] DataItems { get; set; }
    }

    public class DataItems
    {
        [XmlAttribute]
        public string componentName { get; set; }

        [XmlAttribute]
        public string attributeName { get; set; }

        /// <summary>
        /// Because it is an XmlElement array, each Item is a repeated child element with no
        /// wrapping element.
        /// </summary>
        [XmlElement()]
        public Item[] Item { get; set; }

        [XmlElement()]
        public CodeScanSystems CodeScanSystems { get; set; }

        [XmlElement()]
        public ReadinessMonitors ReadinessMonitors { get; set; }
    }

    public class ReadinessMonitors 
    {
        [XmlAttribute]
        public string name { get; set; }

        [XmlElement()]
        public Item[] Item { get; set; }
    }
}
