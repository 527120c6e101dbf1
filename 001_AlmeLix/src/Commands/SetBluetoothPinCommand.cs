/*
 * Sends the given PIN as the string argument of the set-Bluetooth-PIN command and routes the
 * response to the handler's failure or success callback.
 */
namespace AlmeLix.Commands
{
    using AlmeLix.Core;
    using AlmeLix.Properties;

    internal class SetBluetoothPinCommand : StringCommand
    {
        public SetBluetoothPinCommand(string pin)
            : base(Core.CommandIdentifier.SET_BT_PIN, pin)
        {
        }

        internal override bool NotifyResponse(IResponseHandler handler, PropertyFactory factory)
        {
            AlmeLix.Responses.NackResponse nack = this.Response as AlmeLix.Responses.NackResponse;
            if (nack != null)
            {
                handler.SetBluetoothPinFailed(this, nack);
            }
            else
            {
                // A null response also lands here, because only a NACK goes to the failure
                // callback.
                handler.SetBluetoothPinResponse(this, this.Response);
            }

            return true;
        }
    }
}
