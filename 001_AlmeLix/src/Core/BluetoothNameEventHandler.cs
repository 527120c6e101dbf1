/*
 * Callback signature taking an object state and BluetoothNameEventArgs.
 */
using AlmeLix.Core;

namespace AlmeLix.Core
{
    public delegate void BluetoothNameEventHandler(object state, BluetoothNameEventArgs e);
}
