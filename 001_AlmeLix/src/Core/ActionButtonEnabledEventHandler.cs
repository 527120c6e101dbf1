/*
 * Callback signature taking an object state and ActionButtonEnabledEventArgs.
 */
using AlmeLix.Core;

namespace AlmeLix.Core
{
    public delegate void ActionButtonEnabledEventHandler(object state, ActionButtonEnabledEventArgs e);
}
