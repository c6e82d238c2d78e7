/*
 * Holds the update configuration that is read from and written to XML: a license URL attribute, an
 * activation method that defaults to "license", and a list of Update entries. LoadFromFile
 * deserializes it from a UTF-8 stream and Save writes it back. The two query methods return the
 * stored updates as IUpdate lists, either all of them or filtered by type.
 */
using System;
using TALTANOR.Update.Interface;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Windows.Forms;
using TALTANOR.Update.Properties;
using System.Net.NetworkInformation;

namespace TALTANOR.Update
{
    /// <summary>
    /// Main Configuration Class
    /// </summary>
    [Serializable]
    [XmlType]
    public class TALTANORConfiguration
    {
        #region DATA Members
        private string licenseUrl = String.Empty;
        private string activationMethod = 
			"license";
        private List<Update> serviceUpdates = new List<Update>();
        #endregion

        [XmlAttribute]
		public string LicenseURL
		{
			get { return licenseUrl; }
			set { licenseUrl = value; }
		}
		[XmlElement(Form = XmlSchemaForm.Unqualified, 
			IsNullable = false)]
		public string ActivationMethod
		{
			get { return activationMethod; }
			set { activationMethod = value; }
		}
		[XmlArrayItem(
			"Update", 
			typeof(Update), 
			Form = XmlSchemaForm.Unqualified, 
			IsNullable = false)]
		[XmlArray()]
		public List<Update> ServiceUpdates
		{
			get { return serviceUpdates; }
			set { serviceUpdates = value; }
		}

        public List<IUpdate> GetAllServiceUpdates()
        {
            List<IUpdate> result = new List<IUpdate>();
            result.Clear();

            // The returned list is new, so adding or removing items does not change
            // ServiceUpdates, but its items are the same Update objects.
            foreach (Update update in serviceUpdates)
            {
                result.Add(update);
            }

            return result;
        }

        public List<IUpdate> GetServiceUpdatesByType(string typeName)
        {
            List<IUpdate> result = new List<IUpdate>();
            result.Clear();

            // With no updates, typeName is never touched, so a null typeName throws only when the
            // list is non-empty. Every Update's Type must be non-null here.
            if (serviceUpdates.Count > 0)
            {
                string lowerTypeName = typeName.ToLower();


                foreach (Update update in serviceUpdates)
                {
                    // Matching ignores case: a typeName of "Firmware" selects entries whose Type
                    // is "FIRMWARE" or "firmware".
                    if (update.Type.ToLower() ==
 
                        lowerTypeName)
                    {
                        result.Add(update);
                    }
                }
            }

            return result;
        }


        public void Save(Stream stream)
        {
            Encoding encoding = Encoding.UTF8;
            XmlSerializer serializer = new XmlSerializer(
				typeof(TALTANORConfiguration));
            XmlTextWriter writer = new XmlTextWriter(stream, encoding);

            serializer.Serialize(writer, this);
        }

        public static TALTANORConfiguration LoadFromFile(Stream stream)
        {
            Encoding encoding = Encoding.UTF8;
            XmlSerializer serializer = new XmlSerializer(
				typeof(TALTANORConfiguration));
            // The reader is not disposed, so the stream stays open and the caller must close it.
            TextReader reader = new StreamReader(
				stream,
				encoding);
            TALTANORConfiguration config =
                (TALTANORConfiguration)serializer.Deserialize(reader);

            return config;
        }
    }
}
