/*
 * Callback signature taking an object state and EpcReadTagEventArgs.
 */
using AlmeLix.Core;

namespace AlmeLix.Core
{
    public delegate void EpcReadTagEventHandler(object state, EpcReadTagEventArgs e);
}
