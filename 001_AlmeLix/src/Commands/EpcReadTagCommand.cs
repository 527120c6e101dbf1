using AlmeLix.Core;
using AlmeLix.Properties;
using AlmeLix.Utilities;
using AlmeLix.Responses;

namespace AlmeLix.Commands
{
    /// <summary>
    /// Represents an EPC READ commmand.
    /// </summary>
    class EpcReadTagCommand : AlmeLixCommand
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public EpcReadTagCommand(byte bank, byte addr, byte numWords) :
            base(CommandIdentifier.READ_UHF, 7)
        {                
            // The bank, address and word count fill the first three payload bytes, in this order.
            this[PayloadIndex] = bank;
            this[PayloadIndex + 1] = addr;
            this[PayloadIndex + 2] = numWords;

            // This must come after the payload bytes are set, or the size and checksum would leave
            // them out.
            ComputePayloadSizeAndChecksum();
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
            if (handler == null)
            {
                return false;
            }

            // Only UHF handlers have the read callbacks, so other handlers leave the reply
            // unhandled.
            IUhfResponseHandler uhfHandler = handler as IUhfResponseHandler;
            if (uhfHandler == null)
            {
                return false;
            }

            NackResponse nack = Response as NackResponse;
            EpcReadTagResponse readTag = Response as EpcReadTagResponse;

            if (nack != null)
            {
                uhfHandler.EpcReadTagFailed(this, nack);
            }
            else if (readTag != null)
            {
                uhfHandler.EpcReadTagResponse(this, readTag);
            }
            else
            {
                // A reply that is neither a NACK nor a read reply is reported as not handled.
                return false;
            }
            return true;
        }


 
    }

}
