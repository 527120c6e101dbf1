/*
 * Exposes four registry root keys as shared static instances, each built from a RootKeys value and
 * its display name.
 */
namespace OpenNETCF.Win32
{
    using OpenNETCF;

    public sealed class Registry
    {
        /// <summary>
        /// Static readonly fields are created once when the class is first used, and every root is
        /// passed the same pair of true flags.
        /// </summary>
        public readonly static RegistryKey LocalMachine = new OpenNETCF.Win32.RegistryKey((uint)RootKeys.LocalMachine, "HKEY_LOCAL_MACHINE", true, true);
        public readonly static RegistryKey CurrentUser = new OpenNETCF.Win32.RegistryKey((uint)RootKeys.CurrentUser, "HKEY_CURRENT_USER", true, true);
        public readonly static RegistryKey ClassesRoot = new OpenNETCF.Win32.RegistryKey((uint)RootKeys.ClassesRoot, "HKEY_CLASSES_ROOT", true, true);
        public readonly static RegistryKey Users = new OpenNETCF.Win32.RegistryKey((uint)RootKeys.Users, "HKEY_USERS", true, true);
    }
}
