/*
 * Sends the payload-free CLEAR_ENTRIES packet and routes its reply to one of two handler
 * callbacks, depending on whether it is a NACK.
 */
using AlmeLix.Core;
using AlmeLix.Properties;
using AlmeLix.Responses;

namespace AlmeLix.Commands
{
    internal class ClearEntriesCommand : SimpleCommand
    {
        public ClearEntriesCommand()
            : base(CommandIdentifier.CLEAR_ENTRIES)
        {
        }

        /// <summary>
        /// Any reply other than a NACK counts as success.
        /// </summary>
        internal override bool NotifyResponse(IResponseHandler handler, PropertyFactory factory)
        {
            // The as cast gives null for any reply that is not a NackResponse, a null Response
            // included, and that case takes the success branch.
            NackResponse nack = Response as NackResponse;
            if (nack != null)
            {
                handler.ClearEntriesFailed(this, nack);
            }
            else
            {
                handler.ClearEntriesResponse(this, Response);
            }
            return true;
        }
    }
}
