/*
 * Describes the continuous-scan-timeout property, stored as a byte, and hands its synchronous get
 * and set responses to the general response handler. A NACK goes to the matching failure callback
 * and the expected type goes to the success callback. An unrecognised or null response returns
 * false and calls nothing.
 */
namespace AlmeLix.Properties
{
    using AlmeLix.Core;
    using AlmeLix.Commands;

    public class ContinuousScanTimeoutProperty : ByteProperty
    {
        public ContinuousScanTimeoutProperty()
            : base(PropertyIdentifier.ContinuousScanTimeout)
        { }

        internal override bool NotifySynchronousGetResponse(AlmeLix.Commands.AlmeLixCommand command, AlmeLix.Responses.AlmeLixResponse response, AlmeLix.Core.IResponseHandler handler)
        {
            AlmeLix.Responses.NackResponse nack = response as AlmeLix.Responses.NackResponse;
            // Only a response that is itself a ContinuousScanTimeoutProperty counts as a
            // successful get.
            ContinuousScanTimeoutProperty property = response as ContinuousScanTimeoutProperty;

            if (nack != null)
            {
                handler.GetContinuousScanTimeoutFailed(command, nack);
            }
            else if (property != null)
            {
                handler.GetContinuousScanTimeoutResponse(command, property);
            }
            else
                return false;

            return true;
        }

        internal override bool NotifySynchronousSetResponse(AlmeLix.Commands.AlmeLixCommand command, AlmeLix.Responses.AlmeLixResponse response, AlmeLix.Core.IResponseHandler handler)
        {
            AlmeLix.Responses.NackResponse nack = response as AlmeLix.Responses.NackResponse;
            // A successful set is recognised by the shared SetPropertyResponse type, the same one
            // the other byte properties use.
            AlmeLix.Responses.SetPropertyResponse responseProperty = response as AlmeLix.Responses.SetPropertyResponse;

            if (nack != null)
            {
                handler.SetContinuousScanTimeoutFailed(command, nack);
            }
            else if (responseProperty != null)
            {
                handler.SetContinuousScanTimeoutResponse(command, responseProperty);
            }
            else
                return false;

            return true;
        }
    }
}
