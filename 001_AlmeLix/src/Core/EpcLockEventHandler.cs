/*
 * Callback signature taking an object state and EpcLockEventArgs.
 */
using AlmeLix.Core;

namespace AlmeLix.Core
{
    public delegate void EpcLockEventHandler(object state, EpcLockEventArgs e);
}
