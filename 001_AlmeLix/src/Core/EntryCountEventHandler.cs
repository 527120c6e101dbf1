/*
 * Callback signature taking an object state and EntryCountEventArgs.
 */
using AlmeLix.Core;

namespace AlmeLix.Core
{
    public delegate void EntryCountEventHandler(object state, EntryCountEventArgs e);
}
