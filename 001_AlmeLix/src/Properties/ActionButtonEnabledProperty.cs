/*
 * Boolean device property for the action-button setting that routes synchronous replies to the
 * handler. A get reply arrives as an ActionButtonEnabledProperty and a set reply as a
 * SetPropertyResponse; a NackResponse goes to the matching Failed callback.
 */
using AlmeLix.Core;
using AlmeLix.Commands;
using AlmeLix.Responses;

namespace AlmeLix.Properties
{
    public class ActionButtonEnabledProperty : BooleanProperty
    {
        public ActionButtonEnabledProperty()
            : base(Core.PropertyIdentifier.ActionButtonEnabled)
        {
        }

        internal override bool NotifySynchronousGetResponse(AlmeLixCommand command, AlmeLixResponse response, Core.IResponseHandler handler)
        {
            NackResponse nr = response as NackResponse;
            // A successful get reply is itself a property object, so the response is cast to this
            // class.
            ActionButtonEnabledProperty aep = response as ActionButtonEnabledProperty;

            if (nr != null)
            {
                handler.GetActionButtonEnabledFailed(command, nr);
            }
            else if(aep != null)
            {
                handler.GetActionButtonEnabledResponse(command, aep);
            }
            else
            {
                // Any other reply type returns false, leaving the reply unhandled.
                return false;
            }

            return true;
        }

        internal override bool NotifySynchronousSetResponse(AlmeLixCommand command, AlmeLixResponse response, Core.IResponseHandler handler)
        {
            NackResponse nr = response as NackResponse;
            SetPropertyResponse spr = response as SetPropertyResponse;

            if (nr != null)
            {
                handler.SetActionButtonEnabledFailed(command, nr);
            }
            else if (spr != null)
            {
                handler.SetActionButtonEnabledResponse(command, spr);
            }
            else
            {
                // Unexpected reply types are reported as unhandled instead of being forced into a
                // callback.
                return false;
            }

            return true;
        }
    }
}
