/*
 * Callback signature taking an object state and DeviceTimeoutEventArgs.
 */
using AlmeLix.Core;

namespace AlmeLix.Core
{
    public delegate void DeviceTimeoutEventHandler(object state, DeviceTimeoutEventArgs e);
}
