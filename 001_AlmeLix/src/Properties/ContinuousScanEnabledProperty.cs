/*
 * Boolean device property for the continuous-scan setting that routes synchronous replies to the
 * handler. A get reply arrives as a ContinuousScanEnabledProperty and a set reply as a
 * SetPropertyResponse; a NackResponse goes to the matching Failed callback.
 */
using AlmeLix.Core;
using AlmeLix.Commands;
using AlmeLix.Responses;

namespace AlmeLix.Properties
{
    public class ContinuousScanEnabledProperty : BooleanProperty
    {
        public ContinuousScanEnabledProperty()
            : base(Core.PropertyIdentifier.ContinuousScanEnabled)
        {
        }

        internal override bool NotifySynchronousGetResponse(AlmeLixCommand command, AlmeLixResponse response, Core.IResponseHandler handler)
        {
            NackResponse nr = response as NackResponse;
            // A successful get reply is itself a property object, so the response is cast to this
            // class.
            ContinuousScanEnabledProperty p = response as ContinuousScanEnabledProperty;

            if (nr != null)
            {
                handler.GetContinuousScanEnabledFailed(command, nr);
            }
            else if (p != null)
            {
                handler.GetContinuousScanEnabledResponse(command, p);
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
                handler.SetContinuousScanEnabledFailed(command, nr);
            }
            else if (spr != null)
            {
                handler.SetContinuousScanEnabledResponse(command, spr);
            }
            else
            {
                // Unexpected set reply types are likewise reported as unhandled.
                return false;
            }

            return true;
        }
    }
}
