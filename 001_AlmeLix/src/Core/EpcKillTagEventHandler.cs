/*
 * Callback signature taking an object state and EpcKillTagEventArgs.
 */
using AlmeLix.Core;

namespace AlmeLix.Core
{
    public delegate void EpcKillTagEventHandler(object state, EpcKillTagEventArgs e);
}
