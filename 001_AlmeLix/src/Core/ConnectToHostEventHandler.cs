/*
 * Callback signature taking an object state and ConnectToHostEventArgs.
 */
using AlmeLix.Core;

namespace AlmeLix.Core
{
    public delegate void ConnectToHostEventHandler(object state, ConnectToHostEventArgs e);
}
