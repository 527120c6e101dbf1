/*
 * A boolean connect-to-host property whose synchronous get and set replies are routed to the
 * matching handler callbacks by reply type.
 */
using AlmeLix.Commands;
using AlmeLix.Core;
using AlmeLix.Responses;

namespace AlmeLix.Properties
{
    /// <summary>
    /// Representation of the connect to host property, a boolean property.
    /// </summary>
    public class ConnectToHostProperty : BooleanProperty
    {
        /// <summary>
        /// Constructor for this connect to host property.
        /// </summary>
        public ConnectToHostProperty() : base(PropertyIdentifier.ConnectToHost)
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
            // the parsed value directly.
            ConnectToHostProperty property = response as ConnectToHostProperty;
            if (nackrsp != null)
            {
                handler.GetConnectToHostFailed(command, nackrsp);
            }
            else if (property != null)
            {
                handler.GetConnectToHostResponse(command, property);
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
                handler.SetConnectToHostFailed(command, nackrsp);
            }
            else if (property != null)
            {
                handler.SetConnectToHostResponse(command, property);
            }
            else
            {
                return false;
            }
            return true;
        }
    }
}
