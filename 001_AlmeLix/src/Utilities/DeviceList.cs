using System;
using System.Collections;
using AlmeLix.Core;

namespace AlmeLix.Utilities
{
    /// <summary>
    /// Utility class that manages the records of Bluetooth devices.
    /// </summary>
    public class DeviceList : IEnumerable
    {
        /// <summary>
        /// The default capacity for device lists.
        /// </summary>
        public const int DEFAULT_CAPACITY = 16;

        /// <summary>
        /// Off by default, so Add rejects a device that Contains already reports as present.
        /// </summary>
        private bool _allowDuplicates = false;
        /// <summary>
        /// Stays positive once a constructor has run, so the doubling in Add always grows the
        /// array.
        /// </summary>
        private int _capacity = -1;
        private int _count = 0;
        /// <summary>
        /// Only slots below _count hold live devices; slots past it may still hold references left
        /// by Clear.
        /// </summary>
        private Device[] _devices = null;

        /// <summary>
        /// Controls whether identical device addresses will be included in the list.
        /// </summary>
        public bool AllowDuplicates
        {
            get { return _allowDuplicates; }
            set { _allowDuplicates = value; }
        }

        /// <summary>
        /// The event signature is fired when the list is modified.
        /// </summary>
        public event EventHandler Modified;

        /// <summary>
        /// Raised by Add, Remove and Clear; AddRange and the constructors add devices without
        /// raising it.
        /// </summary>
        private void OnModified()
        {
            if(Modified != null)
            {
                Modified(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Creates a standard-sized device list.
        /// </summary>
        public DeviceList() : this(DEFAULT_CAPACITY)
        {
        }

        /// <summary>
        /// Creates a list from another device list.
        /// </summary>
        /// <param name="copy">The list to be copied.</param>
        public DeviceList(DeviceList copy) : this(DEFAULT_CAPACITY)
        {
            if(copy != null)
            {
                // Set before copying so that duplicates held by the source survive the copy.
                this.AllowDuplicates = copy.AllowDuplicates;
                AddRange(copy.GetDevices(), false);
            }
        }

        /// <summary>
        /// Allocates a list with specified capacity.
        /// </summary>
        /// <param name="capacity">The desired capacity.</param>
        public DeviceList(int capacity)
        {
            // Zero or negative requests fall back to DEFAULT_CAPACITY, so _capacity is always at
            // least 1.
            if(capacity <= 0)
                capacity = DEFAULT_CAPACITY;
                
            _devices = new Device[capacity];
            _count = 0;
            _capacity = capacity;
        }

        /// <summary>
        /// Creates and populates a list from an array of devices.
        /// </summary>
        /// <param name="devices">The devices to use for initialization.</param>
        public DeviceList(Device[] devices) : this(DEFAULT_CAPACITY)
        {
            AddRange(devices, false);
        }

        /// <summary>
        /// Gets an array of devices contained in this list.
        /// </summary>
        /// <returns>An array of devices.</returns>
        public Device[] GetDevices()
        {
            // Returns a copy sized to Count; changing the returned array does not change this
            // list.
            Device[] list = new Device[_count];
            Array.Copy(_devices, 0, list, 0, _count);
            return list;
        }

          /// <summary>
        /// Gets an array of AlmeLix devices contained in this list.
        /// </summary>
        /// <returns>An array of AlmeLix devices.</returns>
        public Device[] GetAlmeLixDevices()
        {
            if(_devices == null)
                return null;

            DeviceList list = new DeviceList();
            list.AllowDuplicates = this.AllowDuplicates;

            foreach(Device d in this)
            {
                if(d.IsAlmeLix)
                    list.Add(d);
            }
            return list.GetDevices();
        }

	    /// <summary>
		/// Appends an additional device to the list.
		/// </summary>
		/// <param name="device">The device to be added.</param>
		/// <returns>True if the device was successfully added.</returns>
		public bool Add(Device device)
		{
            return Add(device, true);
		}

        /// <summary>
        /// Appends an additional device to the list.
        /// </summary>
        /// <param name="device">The device to be added.</param>
        /// <returns>True if the device was successfully added.</returns>
        private bool Add(Device device, bool fireModified)
        {
            if(device == null)
                return false;

            if(device.EmptyAddress)
                return false;

            // The duplicate test goes through Device.Equals and scans every stored device on each
            // add.
            if(Contains(device) && !AllowDuplicates)
                return false; // can't have duplicates

            // Capacity doubles when full, e.g. 16 to 32 to 64, and existing entries are copied
            // once per growth.
            if(_count >= _capacity)
            {
                // need a bigger array
                int newCapacity = 2 * _capacity;
                Device[] newDevices = new Device[newCapacity];
                Array.Copy(_devices, 0, newDevices, 0, _count);
                _devices = newDevices;
                _capacity = newCapacity;
            }

            // Insertion order is kept; GetDevices and enumeration return devices in the order they
            // were added.
            _devices[_count++] = device;

            if(fireModified)
                OnModified();

            return true;
        }
        
        /// <summary>
        /// Removes a device from this list.
        /// </summary>
        /// <param name="device">The device to remove.</param>
        public void Remove(Device device)
        {
            if(Count == 0)
                return;
            
            // Rebuilds the list without every entry equal to device, so all matching duplicates
            // go, not just the first.
            DeviceList tempList = new DeviceList();
            tempList.AllowDuplicates = this.AllowDuplicates;
            foreach(Device d in this)
            {
                if(!d.Equals(device))
                    tempList.Add(d, false);
            }
            // Clear raises Modified if the list held devices, before the remaining ones are
            // re-added; listeners then see a second event below.
            Clear();
            AddRange(tempList.GetDevices(), false);

            // Raised even when no device matched.
            OnModified();
        }
        
        /// <summary>
		/// Appends an array of devices to the end of the device list.
		/// </summary>
		/// <param name="devices">An array of Device objects.</param>
		public void AddRange(Device[] devices)
		{
		    // The public overload never raises Modified.
		    AddRange(devices, false);
		}

        /// <summary>
		/// Appends an array of devices to the end of the device list.
		/// </summary>
		/// <param name="devices">An array of Device objects.</param>
		private void AddRange(Device[] devices, bool fireModified)
		{
		    if(devices == null)
		        return;
		        
		    // Each element passes the same null, empty address and duplicate checks as Add;
		    // rejected ones are skipped without notice.
		    foreach(Device device in devices)
		        Add(device, false);

		    if(fireModified)
		        OnModified();
		}
		        
        /// <summary>
        /// Indicates whether the list contains a device.
        /// </summary>
        /// <param name="device">The Device to search for.</param>
        /// <returns>True if the device was found.</returns>
        public bool Contains(Device device)
        {
            if(device == null)
                return false;

            if(_count == 0)
                return false;

            for(int i = 0; i < _count; i++)
            {
				if(_devices[i].Equals(device))
					return true;
            }

            return false;
        }

        /// <summary>
        /// Remove all devices from the list.
        /// </summary>
        public void Clear()
        {
            int count = this._count;
            // Only the count is reset; the array and its capacity are kept for reuse.
            this._count = 0;
            if(count > 0)
                OnModified();
        }

        /// <summary>
        /// The number of devices in the list.
        /// </summary>
        public int Count
        {
            get { return _count; }
        }

        /// <summary>
        /// The allocated size of the list.
        /// </summary>
        public int Capacity
        {
            get { return _capacity; }
        }

        /// <summary>
        /// Returns an enumerator that can iterate over the list.
        /// </summary>
        /// <returns>An enumerator.</returns>
        public IEnumerator GetEnumerator()
        {
            // The enumerator holds the current array and count, so devices added afterwards, or an
            // array replaced by growth, are not seen.
            return new DeviceListEnumerator(_devices, _count);
        }

        private class DeviceListEnumerator : IEnumerator
        {
            Device[] _devices;
            int _count;
            int _index = -1;

            public DeviceListEnumerator(Device[] devices, int count)
            {
                _devices = devices;
                _count = count;
            }
            
            public object Current
            {
                get
                {
                    if(_devices == null)
                        return null;

                    // Before the first MoveNext or after the end, Current yields null instead of
                    // throwing.
                    if(_index < 0 || _index >= _count)
                        return null;

                    return _devices[_index];
                }
            }
            
            public bool MoveNext()
            {
                if(_devices == null)
                    return false;

                _index++;
                return (_index < _count);
            }
            
            public void Reset()
            {
                _index = -1;
            }
        }   
    }
}
