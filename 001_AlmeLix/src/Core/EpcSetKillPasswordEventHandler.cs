/*
 * Callback signature taking an object state and EpcSetKillPasswordEventArgs.
 */
using AlmeLix.Core;

namespace AlmeLix.Core
{
    public delegate void EpcSetKillPasswordEventHandler(object state, EpcSetKillPasswordEventArgs e);
}
