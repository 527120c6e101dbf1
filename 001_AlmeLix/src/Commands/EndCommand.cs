/*
 * Builds the END_COMMANDS boolean command and routes its reply: a NackResponse goes to
 * EndCommandsFailed, any other response to EndCommandsResponse.
 */
namespace AlmeLix.Commands
{
    internal class EndCommand : BooleanCommand
    {
        public EndCommand(bool success) : base(Core.CommandIdentifier.END_COMMANDS, success)
        {

        }

        internal override bool NotifyResponse(Core.IResponseHandler handler, Properties.PropertyFactory factory)
        {
            Responses.NackResponse nr = Response as Responses.NackResponse;
            if (nr != null)
            {
                handler.EndCommandsFailed(this, nr);
            }
            else
            {
                handler.EndCommandsResponse(this, Response);
            }
            // Both branches return true, so the reply always counts as handled.
            return true;
        }
    }
}
