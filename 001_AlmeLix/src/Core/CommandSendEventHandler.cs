/*
 * Callback signature taking a sender object and CommandSendEventArgs.
 */
using AlmeLix.Core;

namespace AlmeLix.Core
{
    public delegate void CommandSendEventHandler(object sender, CommandSendEventArgs e);
}
