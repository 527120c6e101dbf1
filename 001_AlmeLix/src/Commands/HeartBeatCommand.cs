using AlmeLix.Core;
using AlmeLix.Properties;
using AlmeLix.Utilities;
using AlmeLix.Responses;


namespace AlmeLix.Commands
{
    /// <summary>
    /// Represents an AlmeLix HEARTBEAT command.
    /// </summary>
    class HeartBeatCommand : SimpleCommand
    {

        
        /// <summary>
        /// Takes approriate action when a response is received in response to this command.
        /// </summary>
        /// <param name="handler">The <see cref="IResponseHandler">IResponseHandler</see> that will handle the response.</param>
        /// <param name="factory">The <see cref="Properties.PropertyFactory">PropertyFactory</see> to use if the 
        /// command has a property in it's response.</param>
        /// <returns></returns>
        internal override bool NotifyResponse(IResponseHandler handler, PropertyFactory factory)
        {
            // A NACK reply goes to HeartBeatFailed.
            NackResponse nack = Response as NackResponse;
            if (nack != null)
            {
                handler.HeartBeatFailed(this, nack);
            }
            else
            {
                // Any other reply counts as success and is passed on untyped.
                handler.HeartBeatResponse(this, Response);
            }
            // Always reports the reply as handled, whatever type it has.
            return true;
        }
        
        /// <summary>
        /// Constructor
        /// </summary>
        public HeartBeatCommand() : base(CommandIdentifier.HEARTBEAT)
        {

        }


    }
}
