/*
 * Callback signature taking an object state and DisconnectedModeEventArgs.
 */
using AlmeLix.Core;

namespace AlmeLix.Core
{
    public delegate void DisconnectedModeEventHandler(object state, DisconnectedModeEventArgs e);
}
