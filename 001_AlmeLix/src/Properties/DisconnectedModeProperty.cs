/*
 * Represents the disconnected-mode byte property and exposes its byte value as a DisconnectedMode
 * enum. Get and set replies are routed to any IResponseHandler, not just HF ones. A NACK goes to
 * the Failed callback, and the expected reply type goes to the Response callback. Any other reply
 * returns false.
 */
using AlmeLix.Core;
using AlmeLix.Commands;
using AlmeLix.Responses;

namespace AlmeLix.Properties
{
	public class DisconnectedModeProperty : ByteProperty
	{
		public DisconnectedModeProperty()
			: base(PropertyIdentifier.DisconnectedMode)
		{
		}

		public DisconnectedMode Mode 
		{ 
			// The cast does no range check, so a byte with no named member still yields that
			// numeric enum value.
			get { return (DisconnectedMode) Value; }
		}

		/// <summary>
		/// Returning the enum lets generic readers of GetValue see the mode rather than the raw
		/// byte.
		/// </summary>
		public override object GetValue()
		{
			return Mode;
		}

		internal override bool NotifySynchronousGetResponse(AlmeLixCommand command, AlmeLixResponse response, IResponseHandler handler)
		{
			NackResponse nack = response as NackResponse;
			DisconnectedModeProperty property = response as DisconnectedModeProperty;
			if(nack != null)
			{
				handler.GetDisconnectedModeFailed(command, nack);
			}
			else if(property != null)
			{
				handler.GetDisconnectedModeResponse(command, property);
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
				handler.SetDisconnectedModeFailed(command, nack);
			}
			else if(property != null)
			{
				handler.SetDisconnectedModeResponse(command, property);
			}
			else
			{
				return false;
			}
			return true;
		}
	}
}
