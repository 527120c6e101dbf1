using AlmeLix.Core;
using AlmeLix.Properties;
using AlmeLix.Utilities;
using AlmeLix.Responses;


namespace AlmeLix.Commands
{
    /// <summary>
    /// Represents an AlmeLix GET_STATUS command.
    /// </summary>
    class GetStatusCommand : SimpleCommand
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public GetStatusCommand() : base(CommandIdentifier.GET_STATUS)
        {

        }

        /// <summary>
        /// Takes approriate action when a response is received in response to this command.
        /// </summary>
        /// <param name="handler">The <see cref="IResponseHandler">IResponseHandler</see> that will handle the response.</param>
        /// <param name="factory">The <see cref="Properties.PropertyFactory">PropertyFactory</see> to use if the 
        /// command has a property in it's response.</param>
        /// <returns></returns>
        internal override bool NotifyResponse(IResponseHandler handler, PropertyFactory factory)
        {
            // The reply is checked as both types, because a reply is either a NACK or a status
            // reply.
            NackResponse nack = Response as NackResponse;
            GetStatusResponse getStatusResponse = Response as GetStatusResponse;
            if (nack != null)
            {
                handler.GetStatusFailed(this, nack);
            }
            else if (getStatusResponse != null)
            {
                handler.GetStatusResponse(this, getStatusResponse);
            }
            else
            {
                // A reply of any other type is reported as not handled, so no handler method is
                // called.
                return false;
            }
            return true;
        }


    }
}
