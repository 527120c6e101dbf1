/*
 * A byte-valued RFID timeout property whose synchronous get and set replies are routed to the
 * matching handler callbacks by reply type.
 */
using AlmeLix.Commands;
using AlmeLix.Core;
using AlmeLix.Responses;

namespace AlmeLix.Properties
{
    /// <summary>
    /// Represents an RFID timeout property.
    /// </summary>
    /// <remarks>
    /// EPCRfid only
    /// </remarks>
    public class RfidTimeoutProperty : ByteProperty
    {
        /// <summary>
        /// Constructor for the rfid timeout property.
        /// </summary>
        public RfidTimeoutProperty() : base(PropertyIdentifier.RfidTimeout)
        {
        }

        /// <summary>
        /// A NACK goes to the get-failed callback and a reply of this property type to the get
        /// callback; any other reply type returns false with no callback.
        /// </summary>
        internal override bool NotifySynchronousGetResponse(AlmeLixCommand command, AlmeLixResponse response, IResponseHandler handler)
        {
            NackResponse nackrsp = response as NackResponse;
            // On a successful get the reply itself is the property object, so the handler receives
            // the parsed byte value directly.
            RfidTimeoutProperty property = response as RfidTimeoutProperty;
            if (nackrsp != null)
            {
                handler.GetRfidTimeoutFailed(command, nackrsp);
            }
            else if (property != null)
            {
                handler.GetRfidTimeoutResponse(command, property);
            }
            else
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Set replies are checked the same way, NACK first, but success is a generic
        /// SetPropertyResponse rather than this property type.
        /// </summary>
        internal override bool NotifySynchronousSetResponse(AlmeLixCommand command, AlmeLixResponse response, IResponseHandler handler)
        {
            NackResponse nackrsp = response as NackResponse;
            SetPropertyResponse property = response as SetPropertyResponse;
            if (nackrsp != null)
            {
                handler.SetRfidTimeoutFailed(command, nackrsp);
            }
            else if (property != null)
            {
                handler.SetRfidTimeoutResponse(command, property);
            }
            else
            {
                return false;
            }
            return true;
        }
    }
}
