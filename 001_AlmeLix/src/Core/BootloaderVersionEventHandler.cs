/*
 * Callback signature taking an object state and BootloaderVersionEventArgs.
 */
using AlmeLix.Core;

namespace AlmeLix.Core
{
    public delegate void BootloaderVersionEventHandler(object state, BootloaderVersionEventArgs e);
}
