/*
 * Callback signature taking an object state and ContinuousScanEnabledEventArgs.
 */
using AlmeLix.Core;

namespace AlmeLix.Core
{
    public delegate void ContinuousScanEnabledEventHandler(object state, ContinuousScanEnabledEventArgs e);
}
