/*
 * Callback signature taking an object state and DuplicateEliminationEventArgs.
 */
using AlmeLix.Core;

namespace AlmeLix.Core
{
    public delegate void DuplicateEliminationEventHandler(object state, DuplicateEliminationEventArgs e);
}
