/*
 * Sends the save-properties command, which takes no argument, and when its response arrives passes
 * it to the handler's failure callback if it is a NACK and to the success callback otherwise.
 */
namespace AlmeLix.Commands
{
    using AlmeLix.Core;
    using AlmeLix.Properties;

    internal class SavePropertiesCommand : SimpleCommand
    {
        public SavePropertiesCommand()
            : base(Core.CommandIdentifier.SAVE_PROPERTIES)
        {
        }

        internal override bool NotifyResponse(IResponseHandler handler, PropertyFactory factory)
        {
            AlmeLix.Responses.NackResponse nack = this.Response as AlmeLix.Responses.NackResponse;
            if (nack != null)
            {
                handler.SavePropertiesFailed(this, nack);
            }
            else
            {
                handler.SavePropertiesResponse(this, this.Response);
            }

            // Returns true on both branches, so any response, even a null one, counts as handled.
            return true;
        }
    }
}
