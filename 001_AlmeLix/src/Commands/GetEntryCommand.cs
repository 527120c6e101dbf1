using AlmeLix.Core;
using AlmeLix.Properties;
using AlmeLix.Responses;

namespace AlmeLix.Commands
{
    internal class GetEntryCommand : AlmeLixCommand
    {
        public GetEntryCommand(ushort index)
            : base(AlmeLixPacket.CreateUShortPacket(CommandIdentifier.GET_ENTRY, index))
        {
        }

        /// <summary>
        /// A NACK goes to the Failed callback and a GetEntryResponse to the Response callback; any
        /// other reply is not handled.
        /// </summary>
        internal override bool NotifyResponse(IResponseHandler handler, PropertyFactory factory)
        {
            NackResponse nack = Response as NackResponse;
            GetEntryResponse response = Response as GetEntryResponse;
            if (nack != null)
            {
                handler.GetEntryFailed(this, nack);
            }
            else if (response != null)
            {
                handler.GetEntryResponse(this, response);
            }
            else
            {
                return false;
            }
            return true;
        }
    }
}
