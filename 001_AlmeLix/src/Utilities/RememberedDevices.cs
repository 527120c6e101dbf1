/*
 * Keeps a device list that is saved to and restored from an XML file of Device[] whose path comes
 * from the constructor or File.
 */
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using AlmeLix.Core;


namespace AlmeLix.Utilities
{
	public class RememberedDevices : DeviceList
	{
		string _file;

		#region File Method
		public string File
		{
			get	{return _file;}
			set	{_file = value;}
		}
		#endregion

		#region Constructor
		public RememberedDevices()
		{
		}
		public RememberedDevices(Device[] devices)
			:base(devices)
		{
		}
		public RememberedDevices(string file)
		{
			_file = file;
		}
		#endregion

		#region Load
		public bool Load()
		{
			// A missing file returns false and leaves the list unchanged; deserialization errors
			// surface as exceptions, not false.
			if(System.IO.File.Exists(_file)==false)
				return false;

			XmlSerializer serializer = null;

			StreamReader sr = null;
			try
			{
				sr = System.IO.File.OpenText(_file);
				serializer = new XmlSerializer(typeof(Device[]));
				Device[] remembered = serializer.Deserialize(sr) as Device[];
				if(remembered != null)
					AddRange(remembered);
			}
			finally
			{
				if(sr != null)
					sr.Close();
			}
			return true;
		}
		#endregion

		#region Save
		public bool Save()
		{
			XmlTextWriter writer = null;
			StreamWriter sw = null;
			XmlSerializer serializer = null;
			Device[] remembered = GetDevices();
			try
			{
				// CreateText replaces any existing file.
				sw = System.IO.File.CreateText(_file);
				writer = new XmlTextWriter(sw);
				serializer = new XmlSerializer(typeof(Device[]));
				writer.Formatting = Formatting.Indented;
				serializer.Serialize(writer, remembered);
			}
			finally
			{
				// Closing the XmlTextWriter also closes the StreamWriter it wraps.
				if(writer != null)
					writer.Close();
			}
			return true;
		}
		#endregion
	}
}
