/*
 * Sends the turn-off-Bluetooth command, which takes no argument.
 */
namespace AlmeLix.Commands
{
    using AlmeLix.Core;
    using AlmeLix.Properties;

    internal class TurnOffBluetoothCommand : SimpleCommand
    {
        public TurnOffBluetoothCommand()
            : base(Core.CommandIdentifier.TURN_OFF_BT)
        {
        }

        internal override bool NotifyResponse(IResponseHandler handler, PropertyFactory factory)
        {
            // Returns false without calling the handler, so responses to this command never reach
            // it.
            return false;
        }
    }
}
