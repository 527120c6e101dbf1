/*
 * Collects serial-port devices from registry keys under HKEY_LOCAL_MACHINE through the OpenNETCF
 * registry wrapper. GetSerialPorts fills one list first from the Bluetooth serial port entries and
 * then from the built-in driver entries, so Bluetooth ports come first in the returned array. Both
 * helpers append to a list supplied by the caller. They share only the key-path constants and the
 * MinPort/MaxPort range.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using OpenNETCF.Win32;
using AlmeLix.Core;

namespace AlmeLix.Communication
{
    /// <summary>
    /// Class with methods to populate the list of devices that use Bluetooth serial ports.
    /// </summary>
    class SerialInfo
    {
        /// <summary>
        /// Parent key of the driver subkeys; GetBCPorts examines only those whose names start with
        /// Serial.
        /// </summary>
        const string baseKey_BC = @"Drivers\BuiltIn";
        /// <summary>
        /// Each subkey here is one Bluetooth serial port, whose Port value becomes the device
        /// address.
        /// </summary>
        const string baseKey_MS = @"SOFTWARE\Microsoft\Bluetooth\Serial\Ports";
        /// <summary>
        /// Per-device key; the subkey names from the ports key are reused under it to find a
        /// Services key.
        /// </summary>
        const string baseKey_MS2 = @"SOFTWARE\Microsoft\Bluetooth\device";

        /// <summary>
        /// Gets an array of devices that use Bluetooth serial ports.
        /// </summary>
        /// <returns>An array of BluetoothDevice objects.</returns>
        public static Device[] GetSerialPorts()
        {
            List<Device> list = new List<Device>();

            // get the Microsoft versions
            GetMSPorts(list);

            // get the built-in driver versions
            GetBCPorts(list);

            return list.ToArray();
        }

        /// <summary>
        /// Together with MaxPort, this gives the inclusive 1..255 index range GetBCPorts accepts;
        /// built-in ports outside it are skipped.
        /// </summary>
        public static int MinPort { get { return 1; } }

        public static int MaxPort { get { return 255; } }

        /// <summary>
        /// If the ports key is absent, nothing is added to the list.
        /// </summary>
        public static void GetMSPorts(List<Device> devices)
        {
            // get the serial ports
            RegistryKey devKey = Registry.LocalMachine.OpenSubKey(SerialInfo.baseKey_MS);
            if (devKey != null)
            {
                string[] subkeys = devKey.GetSubKeyNames();
                foreach (string subkey in subkeys)
                {
                    RegistryKey portKey = devKey.OpenSubKey(subkey);
                    if (portKey != null)
                    {
                        // Name starts as the fallback and is filled in below; the address is the
                        // subkey's Port value.
                        Device device = new Device("Serial Port", portKey.GetValue("Port").ToString(), DeviceType.Serial);
                        // Builds baseKey_MS2\<subkey>\Services, so the port's subkey name must
                        // match a device subkey name for a service name to be found.
                        StringBuilder sb = new StringBuilder();
                        sb.Append(SerialInfo.baseKey_MS2);
                        sb.Append(@"\");
                        sb.Append(subkey);
                        sb.Append(@"\Services");
                        RegistryKey servicesKey = Registry.LocalMachine.OpenSubKey(sb.ToString());
                        if (servicesKey != null)
                        {
                            string[] serviceNames = servicesKey.GetSubKeyNames();
                            // Only the first service subkey is consulted: its name value becomes
                            // the device name, and then the loop breaks.
                            foreach (string serviceName in serviceNames)
                            {
                                RegistryKey serviceKey = servicesKey.OpenSubKey(serviceName);
                                if (serviceKey != null)
                                {
                                    device.Name = serviceKey.GetValue("name").ToString();
                                    serviceKey.Close();
                                }
                                else
                                {
                                    device.Name = "Serial Port";
                                }
                                break;
                            }
                            servicesKey.Close();
                        }
                        else
                        {
                            device.Name = "Serial Port";
                        }
                        devices.Add(device);
                        portKey.Close();
                    }
                }
                devKey.Close();
            }
        }

        /// <summary>
        /// Adds the devices that use built-in serial ports to the given list.
        /// </summary>
        public static void GetBCPorts(List<Device> devices)
        {
            // Driver entries are added after the Bluetooth ones and need a COM prefix and an index
            // in range.
            RegistryKey drivers = Registry.LocalMachine.OpenSubKey(SerialInfo.baseKey_BC);

            string[] keys = drivers.GetSubKeyNames();
            foreach (string key in keys)
            {
                if (key.StartsWith("Serial"))
                {
                    RegistryKey driverKey = drivers.OpenSubKey(key);
                    object oPrefix = driverKey.GetValue("Prefix");
                    object oFriendlyName = driverKey.GetValue("FriendlyName");
                    object oIndex = driverKey.GetValue("Index");
                    driverKey.Close();

                    // Missing values get defaults so the ToString and cast steps below have a
                    // value to work on; an index of -1 falls outside the accepted range.
                    if (oPrefix == null) oPrefix = "";
                    if (oFriendlyName == null) oFriendlyName = "";
                    if (oIndex == null) oIndex = -1;

                    int iIndex = -1;

                    try
                    {
                        // The unboxing cast works only when the registry value is a boxed int; any
                        // other type lands in the catch and gives -1, so the entry is skipped.
                        iIndex = (int)oIndex;
                    }
                    catch
                    {
                        iIndex = -1;
                    }

                    // Example: Prefix COM with Index 3 is added, while Prefix COM with Index 0, or
                    // any other prefix, is not.
                    if (oPrefix.ToString() == "COM" && iIndex >= SerialInfo.MinPort && iIndex <= SerialInfo.MaxPort)
                    {
                        Device device = new Device(DeviceType.Serial);
                        device.Name = oFriendlyName.ToString();
                        // Joins the prefix and the index, so COM and 3 give the address COM3.
                        device.AddressStr = string.Format("{0}{1}", oPrefix, oIndex);
                        devices.Add(device);
                    }
                }
            }
            drivers.Close();
        }
    }
}
