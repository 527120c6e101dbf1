using AlmeLix.Core;
using AlmeLix.Utilities;
using AlmeLix.Responses;

namespace AlmeLix.Commands
{
    /// <summary>
    /// Represents an AlmeLix ENABLE_CHANNEL command.
    /// </summary>
    class EnableChannelCommand : BooleanCommand
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="enable">Whether to enable or disable the channel.</param>
        public EnableChannelCommand(bool enable)
            : base(CommandIdentifier.ENABLE_CHANNEL, enable)
        {
        }

        /// <summary>
        /// Takes approriate action when a response is received in response to this command.
        /// </summary>
        /// <param name="handler">The <see cref="IResponseHandler">IResponseHandler</see> that will handle the response.</param>
        /// <param name="factory">The <see cref="Properties.PropertyFactory">PropertyFactory</see> to use if the 
        /// command has a property in it's response.</param>
        /// <returns></returns>
        internal override bool NotifyResponse(IResponseHandler handler, Properties.PropertyFactory factory)
        {
            // The handler is used without a null check, so a null handler throws here.
            NackResponse nack = Response as NackResponse;
            if (nack != null)
            {
                handler.EnableChannelFailed(this, nack);
            }
            else
            {
                // Any reply other than a NACK is taken as success and passed on untyped.
                handler.EnableChannelResponse(this, Response);
            }
            return true;
        }
    }
}
