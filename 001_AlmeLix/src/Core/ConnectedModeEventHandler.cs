/*
 * Callback signature taking an object state and ConnectedModeEventArgs.
 */
using AlmeLix.Core;

namespace AlmeLix.Core
{
    public delegate void ConnectedModeEventHandler(object state, ConnectedModeEventArgs e);
}
