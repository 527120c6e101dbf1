/*
 * Callback signature taking an object state and EnforceTimestampEventArgs.
 */
using AlmeLix.Core;

namespace AlmeLix.Core
{
    public delegate void EnforceTimestampEventHandler(object state, EnforceTimestampEventArgs e);
}
