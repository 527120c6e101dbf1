/*
 * Callback signature taking an object state and BuzzerEnabledEventArgs.
 */
using AlmeLix.Core;

namespace AlmeLix.Core
{
    public delegate void BuzzerEnabledEventHandler(object state, BuzzerEnabledEventArgs e);
}
