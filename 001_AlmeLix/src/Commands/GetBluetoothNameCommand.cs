using AlmeLix.Core;
using AlmeLix.Properties;
using AlmeLix.Responses;

namespace AlmeLix.Commands
{
    internal class GetBluetoothNameCommand : SimpleCommand
    {
        public GetBluetoothNameCommand()
            : base(CommandIdentifier.GET_BT_NAME)
        {
        }

        /// <summary>
        /// A NACK goes to the Failed callback and a GetBluetoothNameResponse to the Response
        /// callback; any other reply is not handled.
        /// </summary>
        internal override bool NotifyResponse(IResponseHandler handler, PropertyFactory factory)
        {
            NackResponse nack = Response as NackResponse;
            GetBluetoothNameResponse response = Response as GetBluetoothNameResponse;
            if (nack != null)
            {
                handler.GetBluetoothNameFailed(this, nack);
            }
            else if (response != null)
            {
                handler.GetBluetoothNameResponse(this, response);
            }
            else
            {
                return false;
            }
            return true;
        }
    }
}
