/*
 * Builds the LOAD_PROPERTIES command, which takes no arguments, and routes its reply: a
 * NackResponse goes to LoadPropertiesFailed, any other response to LoadPropertiesResponse.
 */
namespace AlmeLix.Commands
{
    internal class LoadPropertiesCommand : SimpleCommand
    {
        public LoadPropertiesCommand()
            : base(Core.CommandIdentifier.LOAD_PROPERTIES)
        {
        }

        internal override bool NotifyResponse(Core.IResponseHandler handler, Properties.PropertyFactory factory)
        {
            Responses.NackResponse nr = Response as Responses.NackResponse;
            if (nr != null)
            {
                handler.LoadPropertiesFailed(this, nr);
            }
            else
            {
                handler.LoadPropertiesResponse(this, Response);
            }
            // Both branches return true, so this command never reports a reply as unhandled.
            return true;
        }
    }
}
