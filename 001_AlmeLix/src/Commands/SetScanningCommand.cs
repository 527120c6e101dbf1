/*
 * Sends SET_SCANNING with the enable flag as its BooleanCommand payload, then reports the reply
 * through SetScanningFailed on a NACK or SetScanningResponse otherwise.
 */
using AlmeLix.Core;
using AlmeLix.Properties;
using AlmeLix.Responses;

namespace AlmeLix.Commands
{
    internal class SetScanningCommand : BooleanCommand
    {
        public SetScanningCommand(bool enable)
            : base(CommandIdentifier.SET_SCANNING, enable)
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
                handler.SetScanningFailed(this, nack);
            }
            else
            {
                handler.SetScanningResponse(this, Response);
            }
            // Returned on both paths, so every reply counts as delivered.
            return true;
        }
    }
}
