/*
 * Routes the device's synchronous replies to a get or set of the buzzer setting to buzzer-specific
 * callbacks on an IResponseHandler, choosing by the reply's runtime type. Each method returns true
 * once it has called a handler, or false when the reply is of no expected type.
 */
using AlmeLix.Core;
using AlmeLix.Collections;
using AlmeLix.Commands;
using AlmeLix.Responses;

namespace AlmeLix.Properties
{
    /// <summary>
    /// Encapsulates the "Success/Read Tone" property.
    /// </summary>
    public class BuzzerEnabledProperty : BooleanProperty
    {
        #region CONSTRUCTOR

        /// <summary>
        /// Binds the property to its identifier through the base constructor; nothing else is set
        /// here.
        /// </summary>
        public BuzzerEnabledProperty()
            : base(PropertyIdentifier.BuzzerEnabled)
        {
        }

        #endregion

        #region NOTIFY METHOD

        internal override bool NotifySynchronousGetResponse(AlmeLixCommand command, AlmeLixResponse response, IResponseHandler handler)
        {
            NackResponse nackResponse = response as NackResponse;
            BuzzerEnabledProperty property = response as BuzzerEnabledProperty;
            // A NACK is tested first; if the reply is neither type, both casts give null and false
            // tells the caller the reply was not handled.
            if (nackResponse != null)
            {
                handler.GetBuzzerEnabledFailed(command, nackResponse);
            }
            else if (property != null)
            {
                // A successful get reply arrives as a BuzzerEnabledProperty instance itself, which
                // goes to the handler unchanged.
                handler.GetBuzzerEnabledResponse(command, property);
            }
            else
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Same pattern for set: a NACK goes to the failure callback, a SetPropertyResponse to the
        /// success callback, and anything else returns false.
        /// </summary>
        internal override bool NotifySynchronousSetResponse(AlmeLixCommand command, AlmeLixResponse response, IResponseHandler handler)
        {
            NackResponse nackResponse = response as NackResponse;
            SetPropertyResponse setPropertyResponse = response as SetPropertyResponse;
            if (nackResponse != null)
            {
                handler.SetBuzzerEnabledFailed(command, nackResponse);
            }
            else if (setPropertyResponse != null)
            {
                handler.SetBuzzerEnabledResponse(command, setPropertyResponse);
            }
            else
            {
                return false;
            }
            return true;
        }

        #endregion
    }
}
