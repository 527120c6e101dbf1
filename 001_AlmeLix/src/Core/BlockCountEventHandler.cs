/*
 * Callback signature taking an object state and BlockCountEventArgs.
 */
namespace AlmeLix.Core
{
    public delegate void BlockCountEventHandler(object state, BlockCountEventArgs e);
}
