/*
 * Represents a reader device (Bluetooth, serial or USB) by a name, a device type and an address
 * kept as text. Bluetooth addresses convert between that text and bytes through HexConverter each
 * time Address is read or set. Equals and GetHashCode depend on the type: Bluetooth devices
 * compare six address bytes, and the others compare the address text ignoring case. Instances save
 * and load themselves as three XML attributes, and static helpers read a COM port number out of an
 * address.
 */
using System;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using System.Xml.Schema;
using AlmeLix.Utilities;

namespace AlmeLix.Core
{
    /// <summary>
    /// Used to define a bluetooth device
    /// </summary>
    public class Device : IXmlSerializable
    {
        private string _Name;
        /// <summary>
        /// The address is stored only here, so Address, EmptyAddress, Equals and the XML methods
        /// all work from this string.
        /// </summary>
        private string _AddressStr;
        private DeviceType _type;

        /// <summary>
        /// Creates an instance of a bluetooth device
        /// </summary>
        /// <param name="name"></param>
        /// <param name="address"></param>
        public Device(string name, byte[] address)
        {
            _Name = name;
            // The byte address is turned into text once, here, and later reads of Address parse it
            // back.
            _AddressStr = FromBluetoothAddress(address);
            _type = DeviceType.Bluetooth;
        }

        public Device(string name, string address)
            : this(name, address, DeviceType.Bluetooth)
        {
        }

        public Device(string name, string address, DeviceType type)
        {
            _Name = name;
            _AddressStr = address;
            // The first and last characters are dropped, so "(00:11:22:33:44:55)" becomes
            // "00:11:22:33:44:55" before the COM check below.
            if (_AddressStr != null && _AddressStr.StartsWith("(") && _AddressStr.EndsWith(")"))
            {
                // address passed as (00:00:00:00:00:00), just extract out the address
                _AddressStr = _AddressStr.Substring(1,_AddressStr.Length-2);
            }

            // A Bluetooth device may not take an address beginning with "COM" in upper case, and
            // the constructor throws before any object is returned.
            if (_AddressStr != null && _AddressStr.StartsWith("COM") && type == DeviceType.Bluetooth)
            {
                throw new ArgumentException("COM ports can only be used with USB or Serial device types, not Bluetooth", "type");
            }

            _type = type;
        }

        public bool IsAlmeLix
        {
            get
            {
                // Serial devices and unnamed devices always count as AlmeLix readers; other devices
                // count only when the name starts with "almelix", ignoring case.
                if (this.DeviceType == DeviceType.Serial)
                {
                    return true;
                }

                if (_Name == null || _Name.Length == 0)
                {
                    return true;
                }

                return _Name.ToLower().StartsWith("almelix");
            }
        }

        /// <summary>
        /// This constructor and the parameterless one leave the name and address null; without a
        /// type argument, _type keeps its enum default value.
        /// </summary>
        public Device(DeviceType type)
        {
            _type = type;
        }

        public Device()
        {
        }

        /// <summary>
        /// DeviceType
        /// </summary>
        public DeviceType DeviceType
        {
            get { return _type; }
            set { _type = value; }
        }

        /// <summary>
        /// Gets or sets the Name
        /// </summary>
        public string Name
        {
            get { return _Name; }
            set { _Name = value; }
        }

        /// <summary>
        /// Gets or sets the bluetooth address
        /// </summary>
        public byte[] Address
        {
            // The stored text is parsed on every read, so a change made through AddressStr shows
            // up here at once.
            get { return ToBluetoothAddress(_AddressStr); }
            set { _AddressStr = FromBluetoothAddress(value); }
        }

        public bool EmptyAddress
        {
            get 
            {
                if (_AddressStr == null || _AddressStr.Length == 0)
                {
                    return true;
                }

                // Text with no colon, such as "COM3", counts as a real address and is never parsed
                // as bytes.
                if (_AddressStr.IndexOf(':') < 0)
                {
                    return false;
                }

                // Here "00:00:00:00:00:00" parses to six zero bytes and gives true, and any
                // nonzero byte gives false.
                byte[] addr = this.Address;
                if (addr == null)
                {
                    return true ;
                }

                foreach (byte b  in addr)
                {
                    if (b != 0)
                    {
                        return false;
                    }
                }

                return true;
            }
        }

        /// <summary>
        /// Used to store the address string
        /// </summary>
        public string AddressStr
        {
            get { return _AddressStr; }
            set { _AddressStr = value; }
        }

        public static byte[] ToBluetoothAddress(string addr)
        {
            return HexConverter.FromHexString(addr);
        }

        public static string FromBluetoothAddress(byte[] bytes)
        {
            return HexConverter.ToHexAddress(bytes);
        }

        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();

            // With no name, the result is an empty string rather than null.
            if (Name != null)
            {
                sb.Append(Name);
            }
            return sb.ToString();
        }

        public override bool Equals(object obj)
        {
            Device rhs = obj as Device;
            if (rhs == null)
            {
                return false;
            }

            if ( this.DeviceType != rhs.DeviceType)
            {
                return false ;
            }

            if (this.DeviceType == DeviceType.Bluetooth)
            {
                // Both sides must parse to exactly six bytes; if either does not, the devices are
                // unequal.
                if (Address == null || Address.Length != 6)
                {
                    return false;
                }
                if (rhs.Address == null || rhs.Address.Length != 6)
                {
                    return false;
                }
                for (int i = 0; i < 6; i++)
                {
                    if (Address[i] != rhs.Address[i])
                    {
                        return false;
                    }
                }
            }
            else
            {
                // For devices other than Bluetooth, an empty or null address on either side means
                // unequal, so "COM3" matches "com3" only when both are present.
                if (_AddressStr == null || _AddressStr.Length == 0)
                {
                    return false;
                }

                if (rhs._AddressStr == null || rhs._AddressStr.Length == 0)
                {
                    return false;
                }

                return (string.Compare(_AddressStr, rhs._AddressStr, true) == 0);
            }

            return true;
        }

        public override int GetHashCode()
        {
            // A device with no address hashes to 0.
            if (_AddressStr == null)
                return 0;
            // Devices that Equals matches hash alike: a Bluetooth address by its bytes, any other
            // address ignoring case.
            byte[] address = this.DeviceType == DeviceType.Bluetooth ? Address : null;
            if (address != null)
                return FromBluetoothAddress(address).GetHashCode();
            return _AddressStr.ToUpper().GetHashCode();
        }

        public static int GetCommPort(Device device)
        {
            // A null device gives -1, the same result as an address that is not a COM port.
            if (device == null)
            {
                return -1;
            }

            return GetCommPort(device.AddressStr);
        }

        public static int GetCommPort(string address)
        {
            int comPort = -1;

            try
            {
                // A null address throws here, the catch turns that into -1, and unparsable digits
                // fail the same way. "COM 5" is lowercased to "com 5", and Substring(3) plus Trim
                // leave "5", which gives 5.
                address = address.ToLower();
                if (address.StartsWith("com"))
                {
                    comPort = Int32.Parse(address.Substring(3).Trim());
                }
            }
            catch
            {
                comPort = -1;
            }

            return comPort;
        }


        #region IXmlSerializable Members

        public XmlSchema GetSchema()
        {
            return null;
        }

        public void ReadXml(System.Xml.XmlReader reader)
        {
            // Missing attributes come back as null and are stored that way.
            _AddressStr = reader.GetAttribute("Address");
            _Name = reader.GetAttribute("Name");

            try
            {
                // If the DeviceType attribute is missing or not a number, Parse throws and the
                // catch leaves _type as it was.
                _type = (DeviceType)Int32.Parse(reader.GetAttribute("DeviceType"));
            }
            catch
            {
            }

            // The reader moves past the current element, so the caller goes on after this device
            // instead of reading it again.
            reader.Read();
        }

        public void WriteXml(System.Xml.XmlWriter writer)
        {
            writer.WriteAttributeString("Address", _AddressStr);
            writer.WriteAttributeString("Name", _Name);
            // The type is written as its integer value, which is the form ReadXml parses back.
            writer.WriteAttributeString("DeviceType", ((int)_type).ToString());
        }

        #endregion
    }
}
