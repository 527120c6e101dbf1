using System;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using System.Xml.Schema;

namespace AlmeLixWedge
{
	/// <summary>
	/// Persistent Config Settings
	/// </summary>
	public class ConfigSettings : IXmlSerializable 
	{
		/// <summary>
		/// file name
		/// </summary>
		public const string fileName = @"\My Documents\ALMELIX_wedge_config.xml";
		static private ConfigSettings instance = null;

		//private local vars
		private string lastConnectedDeviceName = "";
		private string lastConnectedDeviceAddress = "";
		//xfer options for each Char
		private string preCharString = "";
		private string postCharString = "";

		private ConfigSettings()
		{
		}

		/// <summary>
		/// Gets the config file.
		/// </summary>
		public static ConfigSettings Instance
		{
			get
			{				
				// The file is loaded on first access only. Later calls return the same object
				// until Load runs again.
				if (instance == null)
				{
					Load();
				}

				return instance;
			}
		}

		/// <summary>
		/// Gets the last connected bt device name.
		/// </summary>
		public string LastConnectedDeviceName
		{
			get{return this.lastConnectedDeviceName;}
			set{this.lastConnectedDeviceName = value;}
		}

		/// <summary>
		/// Gets the last connected bt device address.
		/// </summary>
		public string LastConnectedDeviceAddress
		{
			get{return this.lastConnectedDeviceAddress;}
			set{this.lastConnectedDeviceAddress = value;}
		}

		/// <summary>
		/// Gets the prechar string.
		/// </summary>
		public string PreCharString
		{
			get{return this.preCharString;}
			set{this.preCharString = value;}
		}

		/// <summary>
		/// Gets the postchar string.
		/// </summary>
		public string PostCharString
		{
			get{return this.postCharString;}
			set{this.postCharString = value;}
		}

		/// <summary>
		/// Loads the persistent file.
		/// </summary>
		public static void Load()
		{			
			if (File.Exists(fileName))
			{
				XmlSerializer serializer = null;
				StreamReader fs = null;

				try
				{
					fs = File.OpenText(fileName);
					serializer = new XmlSerializer(typeof(ConfigSettings));
					// If the cast yields null, a default instance is used instead, as it is for a file
					// that is not whole settings. Exceptions from opening reach the caller after the
					// stream is closed.
					instance = serializer.Deserialize(fs) as ConfigSettings;
					
					if (instance == null)
					{
						instance = new ConfigSettings();
					}
				}
				catch (InvalidOperationException)
				{
					instance = new ConfigSettings();
				}
				finally
				{
					if (fs != null)
						fs.Close();
				}
			}
			else
			{
				instance = new ConfigSettings();
			}
		}

		/// <summary>
		/// Saves the persistent file.
		/// </summary>
		public bool Save()
		{
			XmlTextWriter w = null;
			StreamWriter fs = null;
			XmlSerializer serializer = null;
			try
			{
				// CreateText replaces any existing file, so a failure part way through can leave a
				// truncated config.
				fs = File.CreateText(fileName);
				w = new XmlTextWriter(fs);
				serializer = new XmlSerializer(typeof(ConfigSettings));
				w.Formatting= Formatting.Indented;
				// This serializes the shared instance rather than this object, so saving from any
				// reference writes the singleton's values.
				serializer.Serialize(w, instance);
			}
			finally
			{
				if (w != null)
				{
					w.Close();
				}
			}
				
			// The method returns true whenever no exception is thrown. Failures show up only as
			// exceptions.
			return true;
		}

		public XmlSchema GetSchema()
		{
			return null;
		}

		public void ReadXml(XmlReader reader)
		{
			try
			{
				// GetAttribute returns null for any attribute that is absent, so each of these
				// fields can end up null rather than "".
				lastConnectedDeviceAddress = reader.GetAttribute("LastConnectedDeviceAddress");
				lastConnectedDeviceName = reader.GetAttribute("LastConnectedDeviceName");
				postCharString = reader.GetAttribute("PostCharString");
				preCharString = reader.GetAttribute("PreCharString");

				//DO NOT REMOVE, next item in whileloops can not be not empty/whitespace					
				reader.Read();
			}
			catch
			{
				instance = new ConfigSettings();
			}			
		}

		public void WriteXml(XmlWriter writer)
		{
			// These attribute names must match the ones read in ReadXml, or the values will not
			// load back.
			writer.WriteAttributeString("LastConnectedDeviceAddress",lastConnectedDeviceAddress);
			writer.WriteAttributeString("LastConnectedDeviceName",lastConnectedDeviceName);
			writer.WriteAttributeString("PreCharString", preCharString);
			writer.WriteAttributeString("PostCharString", postCharString);
		}
	}
}
