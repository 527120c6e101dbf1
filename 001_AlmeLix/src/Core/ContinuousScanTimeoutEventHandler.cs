/*
 * Callback signature taking an object state and ContinuousScanTimeoutEventArgs.
 */
using AlmeLix.Core;

namespace AlmeLix.Core
{
    public delegate void ContinuousScanTimeoutEventHandler(object state, ContinuousScanTimeoutEventArgs e);
}
