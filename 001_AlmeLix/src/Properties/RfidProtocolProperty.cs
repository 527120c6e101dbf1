/*
 * Wraps the one-byte RFID protocol property, exposing the byte from its ByteProperty base as an
 * RfidProtocol enum value. It also routes get and set replies to the matching IResponseHandler
 * callbacks. Each notify method checks for a NACK first, then for the expected success type. If
 * the reply is neither, it returns false without calling the handler.
 */
using AlmeLix.Core;
using AlmeLix.Commands;
using AlmeLix.Responses;

namespace AlmeLix.Properties
{
    /// <summary>
    /// Represents an AlmeLix RFID_PROTOCOL property.
    /// </summary>
    public class RfidProtocolProperty : ByteProperty
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public RfidProtocolProperty() : base(PropertyIdentifier.RfidProtocol)
        {
        }
        /// <summary>
        /// A RfidProtocol
        /// </summary>
        public RfidProtocol Protocol
        {
            // The raw byte is cast directly, so a byte with no named enum member still converts to
            // an unnamed RfidProtocol value.
            get { return (RfidProtocol)Value; }
        }
        /// <summary>
        /// <see cref="AlmeLixProperty.GetValue">AlmeLixProperty.GetValue</see>
        /// </summary>
        public override object GetValue()
        {
            // Returns the boxed enum rather than the raw byte, so callers of GetValue receive the
            // typed protocol.
            return Protocol;
        }

        /// <summary>
        /// <see cref="AlmeLixProperty.NotifySynchronousGetResponse">AlmeLixProperty.NotifySynchronousGetResponse</see>
        /// </summary>
        internal override bool NotifySynchronousGetResponse(AlmeLixCommand command, AlmeLixResponse response, IResponseHandler handler)
        {
            NackResponse nack = response as NackResponse;
            // A successful get reply arrives as an instance of this property type itself.
            RfidProtocolProperty readValue = response as RfidProtocolProperty;
            if (nack != null)
            {
                // The handler is used as a plain IResponseHandler, so no HF or UHF cast is needed
                // here.
                handler.GetRfidProtocolFailed(command, nack);
            }
            else if (readValue != null)
            {
                handler.GetRfidProtocolResponse(command, readValue);
            }
            else
            {
                // A false return reports that the reply matched neither expected type and went
                // unhandled.
                return false;
            }
            return true;
        }

        /// <summary>
        /// <see cref="AlmeLixProperty.NotifySynchronousSetResponse">AlmeLixProperty.NotifySynchronousSetResponse</see>
        /// </summary>
        internal override bool NotifySynchronousSetResponse(AlmeLixCommand command, AlmeLixResponse response, IResponseHandler handler)
        {
            NackResponse nack = response as NackResponse;
            // A set acknowledgment is a SetPropertyResponse, not the property object.
            SetPropertyResponse success = response as SetPropertyResponse;
            if (nack != null)
            {
                handler.SetRfidProtocolFailed(command, nack);
            }
            else if (success != null)
            {
                handler.SetRfidProtocolResponse(command, success);
            }
            else
            {
                return false;
            }
            return true;
        }
    }


}
