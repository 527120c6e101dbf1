/*
 * Describes the Bluetooth-timeout property, a byte value, and forwards synchronous get and set
 * responses for it to callbacks on the general response handler. Both methods send a NACK to the
 * failure callback and the expected response type to the success callback. They return false for
 * anything else, including a null response.
 */
namespace AlmeLix.Properties
{
    using AlmeLix.Core;
    using AlmeLix.Commands;

    public class BluetoothTimeoutProperty : ByteProperty
    {
        public BluetoothTimeoutProperty()
            : base(PropertyIdentifier.BluetoothTimeout)
        { }

        internal override bool NotifySynchronousGetResponse(AlmeLix.Commands.AlmeLixCommand command, AlmeLix.Responses.AlmeLixResponse response, AlmeLix.Core.IResponseHandler handler)
        {
            AlmeLix.Responses.NackResponse nack = response as AlmeLix.Responses.NackResponse;
            // Get succeeds only if the response object is a BluetoothTimeoutProperty. These
            // callbacks live on IResponseHandler itself, so unlike the HF properties no handler
            // cast is done.
            BluetoothTimeoutProperty property = response as BluetoothTimeoutProperty;

            if (nack != null)
            {
                handler.GetBluetoothTimeoutFailed(command, nack);
            }
            else if (property != null)
            {
                handler.GetBluetoothTimeoutResponse(command, property);
            }
            else
                return false;

            return true;
        }

        internal override bool NotifySynchronousSetResponse(AlmeLix.Commands.AlmeLixCommand command, AlmeLix.Responses.AlmeLixResponse response, AlmeLix.Core.IResponseHandler handler)
        {
            AlmeLix.Responses.NackResponse nack = response as AlmeLix.Responses.NackResponse;
            // Set confirmations are matched as the generic SetPropertyResponse rather than as this
            // property type.
            AlmeLix.Responses.SetPropertyResponse responseProperty = response as AlmeLix.Responses.SetPropertyResponse;

            if (nack != null)
            {
                handler.SetBluetoothTimeoutFailed(command, nack);
            }
            else if (responseProperty != null)
            {
                handler.SetBluetoothTimeoutResponse(command, responseProperty);
            }
            else
                return false;

            return true;
        }
    }
}
