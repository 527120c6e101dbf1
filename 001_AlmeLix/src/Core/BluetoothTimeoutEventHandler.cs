/*
 * Callback signature taking an object state and BluetoothTimeoutEventArgs.
 */
using AlmeLix.Core;

namespace AlmeLix.Core
{
    public delegate void BluetoothTimeoutEventHandler(object state, BluetoothTimeoutEventArgs e);
}
