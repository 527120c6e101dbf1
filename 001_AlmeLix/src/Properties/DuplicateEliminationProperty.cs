/*
 * A ushort duplicate-elimination property whose synchronous get and set replies are routed to the
 * matching handler callbacks by reply type.
 */
using AlmeLix.Commands;
using AlmeLix.Core;
using AlmeLix.Responses;

namespace AlmeLix.Properties
{
    /// <summary>
    /// Represents an duplicate elimination property.
    /// </summary>
    public class DuplicateEliminationProperty : UShortProperty
    {
        /// <summary>
        /// Constructor for this duplicate elimination property.
        /// </summary>
        public DuplicateEliminationProperty() : base(PropertyIdentifier.DuplicateElimination)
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
            // the parsed ushort value directly.
            DuplicateEliminationProperty property = response as DuplicateEliminationProperty;
            if (nackrsp != null)
            {
                handler.GetDuplicateEliminationFailed(command, nackrsp);
            }
            else if (property != null)
            {
                handler.GetDuplicateEliminationResponse(command, property);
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
                handler.SetDuplicateEliminationFailed(command, nackrsp);
            }
            else if (property != null)
            {
                handler.SetDuplicateEliminationResponse(command, property);
            }
            else
            {
                return false;
            }
            return true;
        }
    }
}
