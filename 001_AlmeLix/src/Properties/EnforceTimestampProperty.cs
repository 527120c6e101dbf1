/*
 * Represents the boolean property registered under PropertyIdentifier.RequireTimestamp and routes
 * its get and set replies to any IResponseHandler. A NACK goes to the Failed callback. An
 * EnforceTimestampProperty or a SetPropertyResponse goes to the Response callback. A reply of any
 * other type is not dispatched and returns false, telling the caller that nothing was notified.
 */
using AlmeLix.Core;
using AlmeLix.Commands;
using AlmeLix.Responses;

namespace AlmeLix.Properties
{
	public class EnforceTimestampProperty : BooleanProperty
	{
		public EnforceTimestampProperty()
			: base(PropertyIdentifier.RequireTimestamp)
		{
		}

		internal override bool NotifySynchronousGetResponse(AlmeLixCommand command, AlmeLixResponse response, IResponseHandler handler)
		{
			NackResponse nack = response as NackResponse;
			EnforceTimestampProperty property = response as EnforceTimestampProperty;
			if(nack != null)
			{
				handler.GetEnforceTimestampFailed(command, nack);
			}
			else if(property != null)
			{
				handler.GetEnforceTimestampResponse(command, property);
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
				handler.SetEnforceTimestampFailed(command, nack);
			}
			else if(property != null)
			{
				handler.SetEnforceTimestampResponse(command, property);
			}
			else
			{
				return false;
			}
			return true;
		}
	}
}
