namespace OpenNETCF.Win32
{
    /// <summary>
    /// A registry key read through the runtime's own registry (Microsoft.Win32), under the root that
    /// the handle names.
    /// </summary>
    public sealed class RegistryKey
    {
        private readonly Microsoft.Win32.RegistryKey _key;

        public RegistryKey(uint handle, string name, bool readOnly, bool isRoot)
            : this(RootOf(handle))
        {
        }

        private RegistryKey(Microsoft.Win32.RegistryKey key)
        {
            _key = key;
        }

        private static Microsoft.Win32.RegistryKey RootOf(uint handle)
        {
            switch ((RootKeys)handle)
            {
                case RootKeys.ClassesRoot: return Microsoft.Win32.Registry.ClassesRoot;
                case RootKeys.CurrentUser: return Microsoft.Win32.Registry.CurrentUser;
                case RootKeys.Users: return Microsoft.Win32.Registry.Users;
                default: return Microsoft.Win32.Registry.LocalMachine;
            }
        }

        /// <summary>
        /// Returns null when the subkey does not exist.
        /// </summary>
        public RegistryKey OpenSubKey(string name)
        {
            Microsoft.Win32.RegistryKey key = _key.OpenSubKey(name);
            return key == null ? null : new RegistryKey(key);
        }

        public string[] GetSubKeyNames()
        {
            return _key.GetSubKeyNames();
        }

        /// <summary>
        /// Returns null when the value does not exist.
        /// </summary>
        public object GetValue(string name)
        {
            return _key.GetValue(name);
        }

        public void Close()
        {
            _key.Close();
        }
    }
}
