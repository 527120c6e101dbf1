/*
 * Routes get and set replies for the hold-to-scan setting, held by BooleanProperty, to the
 * handler's hold-to-scan methods. Any reply that is neither a NACK nor the expected type returns
 * false.
 */
using AlmeLix.Core;
using AlmeLix.Commands;
using AlmeLix.Responses;

namespace AlmeLix.Properties
{
	/// <summary>
	/// Encapsulates the "Hold to Scan" property.
	/// </summary>
	public class HoldToScanEnabledProperty : BooleanProperty
	{
		public HoldToScanEnabledProperty()
			: base(PropertyIdentifier.HoldToScan)
		{
		}

		/// <summary>
		/// The get reply is expected as a HoldToScanEnabledProperty carrying the value.
		/// GetHoldToScanFailed receives the NACK together with the command it answers.
		/// </summary>
		internal override bool NotifySynchronousGetResponse(AlmeLixCommand command, AlmeLixResponse response, IResponseHandler handler)
		{
			NackResponse nack = response as NackResponse;
			HoldToScanEnabledProperty property = response as HoldToScanEnabledProperty;
			if(nack != null)
			{
				handler.GetHoldToScanFailed(command, nack);
			}
			else if(property != null)
			{
				handler.GetHoldToScanResponse(command, property);
			}
			else
			{
				return false;
			}
			return true;
		}

		internal override bool NotifySynchronousSetResponse(AlmeLixCommand command, AlmeLixResponse response, IResponseHandler handler)
		{
			NackResponse nack = response as NackResponse;
			SetPropertyResponse property = response as SetPropertyResponse;
			if(nack != null)
			{
				handler.SetHoldToScanFailed(command, nack);
			}
			else if(property != null)
			{
				handler.SetHoldToScanResponse(command, property);
			}
			else
			{
				return false;
			}
			return true;
		}
	}
}
