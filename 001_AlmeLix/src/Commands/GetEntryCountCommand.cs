using AlmeLix.Core;
using AlmeLix.Properties;
using AlmeLix.Responses;

namespace AlmeLix.Commands
{
    internal class GetEntryCountCommand : SimpleCommand
    {
        public GetEntryCountCommand()
            : base(CommandIdentifier.GET_ENTRY_COUNT)
        {
        }

        /// <summary>
        /// A NACK goes to the Failed callback and a GetEntryCountResponse to the Response callback;
        /// any other reply is not handled.
        /// </summary>
        internal override bool NotifyResponse(IResponseHandler handler, PropertyFactory factory)
        {
            NackResponse nack = Response as NackResponse;
            GetEntryCountResponse response = Response as GetEntryCountResponse;
            if (nack != null)
            {
                handler.GetEntryCountFailed(this, nack);
            }
            else if (response != null)
            {
                handler.GetEntryCountResponse(this, response);
            }
            else
            {
                return false;
            }
            return true;
        }
    }
}
