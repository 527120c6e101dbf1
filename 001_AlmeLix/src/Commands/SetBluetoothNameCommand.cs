/*
 * Sends SET_BT_NAME with the given name as the string payload that StringCommand builds, and
 * routes the reply to SetBluetoothNameFailed or SetBluetoothNameResponse.
 */
using AlmeLix.Core;
using AlmeLix.Properties;
using AlmeLix.Responses;

namespace AlmeLix.Commands
{
    internal class SetBluetoothNameCommand : StringCommand
    {
        public SetBluetoothNameCommand(string name)
            : base(CommandIdentifier.SET_BT_NAME, name)
        {
        }

        /// <summary>
        /// Any reply other than a NACK counts as success.
        /// </summary>
        internal override bool NotifyResponse(IResponseHandler handler, PropertyFactory factory)
        {
            // Only a NackResponse counts as failure; any other reply, of any type, reaches the
            // success callback.
            NackResponse nack = Response as NackResponse;
            if (nack != null)
            {
                handler.SetBluetoothNameFailed(this, nack);
            }
            else
            {
                handler.SetBluetoothNameResponse(this, Response);
            }
            return true;
        }
    }
}
