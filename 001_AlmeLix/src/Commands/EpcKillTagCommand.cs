/*
 * Builds a KILL command that carries a password byte array and routes the reader's reply to a UHF
 * handler. A NACK goes to the failure callback and any other reply goes to the success callback.
 * The handler is not notified at all when it is null or is not a UHF handler.
 */
using AlmeLix.Core;
using AlmeLix.Properties;
using AlmeLix.Utilities;
using AlmeLix.Responses;


namespace AlmeLix.Commands
{
    class EpcKillTagCommand : ByteArrayCommand
    {
        public EpcKillTagCommand(byte[] pwd) : base(CommandIdentifier.KILL, pwd)
        {
        }

        internal override bool NotifyResponse(IResponseHandler handler, PropertyFactory factory)
        {
            // A false return tells the caller that nobody was notified of this reply.
            if (handler == null)
            {
                return false;
            }
            IUhfResponseHandler uhfHandler = handler as IUhfResponseHandler;
            if (uhfHandler == null)
            {
                return false;
            }

            NackResponse nack = Response as NackResponse;

            if (nack != null)
            {
                uhfHandler.EpcKillTagFailed(this, nack);
            }
            else
            {
                // The as cast yields null when the reply is not an EpcKillResponse, and that value
                // is passed on as it stands.
                uhfHandler.EpcKillTagResponse(this, Response as EpcKillResponse);
            }
            return true;
        }

    }
}
