/*
 * Callback signature taking an object state and HoldToScanEventArgs.
 */
using AlmeLix.Core;

namespace AlmeLix.Core
{
    public delegate void HoldToScanEventHandler(object state, HoldToScanEventArgs e);
}
