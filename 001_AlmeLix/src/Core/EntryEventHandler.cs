/*
 * Callback signature taking an object state and EntryEventArgs.
 */
using AlmeLix.Core;

namespace AlmeLix.Core
{
    public delegate void EntryEventHandler(object state, EntryEventArgs e);
}
