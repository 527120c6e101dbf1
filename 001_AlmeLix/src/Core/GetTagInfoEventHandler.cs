/*
 * Callback signature taking an object state and GetTagInfoEventArgs.
 */
using AlmeLix.Core;

namespace AlmeLix.Core
{
    public delegate void GetTagInfoEventHandler(object state, GetTagInfoEventArgs e);
}
