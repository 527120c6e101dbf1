/*
 * Callback signature taking an object state and EpcWriteTagEventArgs.
 */
using AlmeLix.Core;

namespace AlmeLix.Core
{
    public delegate void EpcWriteTagEventHandler(object state, EpcWriteTagEventArgs e);
}
