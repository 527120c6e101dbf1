/*
 * Callback signature taking an object state and BlockDataEventArgs.
 */
using AlmeLix.Core;

namespace AlmeLix.Core
{
    public delegate void BlockDataEventHandler(object state, BlockDataEventArgs e);
}
