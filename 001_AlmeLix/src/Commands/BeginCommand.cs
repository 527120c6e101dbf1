/*
 * Sends the payload-free BEGIN_COMMANDS packet and routes its reply: a NACK goes to
 * BeginCommandsFailed and any other reply goes to BeginCommandsResponse.
 */
using AlmeLix.Core;
using AlmeLix.Properties;
using AlmeLix.Responses;

namespace AlmeLix.Commands
{
    internal class BeginCommand : SimpleCommand
    {
        public BeginCommand()
            : base(CommandIdentifier.BEGIN_COMMANDS)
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
                handler.BeginCommandsFailed(this, nack);
            }
            else
            {
                handler.BeginCommandsResponse(this, Response);
            }
            // Both branches return true, so this command reports every reply as delivered to a
            // handler, whatever its type.
            return true;
        }
    }
}
