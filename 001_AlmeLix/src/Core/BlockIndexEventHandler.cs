/*
 * Callback signature taking an object state and BlockIndexEventArgs.
 */
using AlmeLix.Core;

namespace AlmeLix.Core
{
    public delegate void BlockIndexEventHandler(object state, BlockIndexEventArgs e);
}
