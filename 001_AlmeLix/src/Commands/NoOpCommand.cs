/*
 * Sends the payload-free NO_OP packet and reports its reply through NoOpFailed for a NACK or
 * NoOpResponse for anything else.
 */
using AlmeLix.Core;
using AlmeLix.Properties;
using AlmeLix.Responses;

namespace AlmeLix.Commands
{
    internal class NoOpCommand : SimpleCommand
    {
        public NoOpCommand()
            : base(CommandIdentifier.NO_OP)
        {
        }

        /// <summary>
        /// Any reply other than a NACK counts as success.
        /// </summary>
        internal override bool NotifyResponse(IResponseHandler handler, PropertyFactory factory)
        {
            NackResponse nack = Response as NackResponse;
            if (nack != null)
            {
                handler.NoOpFailed(this, nack);
            }
            else
            {
                // The untyped Response is passed on as is, since no reply type is required for
                // success.
                handler.NoOpResponse(this, Response);
            }
            return true;
        }
    }
}
