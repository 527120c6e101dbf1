/*
 * Reads the reader's connected-mode setting as a ConnectedMode enum over the value ByteProperty
 * holds, and sends each get or set reply for it to the handler's matching connected-mode method.
 */
using AlmeLix.Core;
using AlmeLix.Commands;
using AlmeLix.Responses;

namespace AlmeLix.Properties
{
	/// <summary>
	/// Exposes the reader's connected-mode setting as a typed enum over the underlying byte
	/// value.
	/// </summary>
	public class ConnectedModeProperty : ByteProperty
	{
		public ConnectedModeProperty()
			: base(PropertyIdentifier.ConnectedMode)
		{
		}

		public ConnectedMode Mode
		{
			get { return (ConnectedMode) Value; }
		}

		/// <summary>
		/// Callers of the untyped getter get the enum from Mode rather than the raw byte.
		/// </summary>
		public override object GetValue()
		{
			return Mode;
		}

		/// <summary>
		/// A NACK goes to GetConnectedModeFailed and a reply of this property type goes to
		/// GetConnectedModeResponse. Any other reply returns false, and no handler method is
		/// called.
		/// </summary>
		internal override bool NotifySynchronousGetResponse(AlmeLixCommand command, AlmeLixResponse response, IResponseHandler handler)
		{
			NackResponse nack = response as NackResponse;
			ConnectedModeProperty property = response as ConnectedModeProperty;
			if(nack != null)
			{
				handler.GetConnectedModeFailed(command, nack);
			}
			else if(property != null)
			{
				handler.GetConnectedModeResponse(command, property);
			}
			else
			{
				return false;
			}
			return true;
		}

		/// <summary>
		/// A set is answered with a SetPropertyResponse, not with a property of this type.
		/// </summary>
		internal override bool NotifySynchronousSetResponse(AlmeLixCommand command, AlmeLixResponse response, IResponseHandler handler)
		{
			NackResponse nack = response as NackResponse;
			SetPropertyResponse property = response as SetPropertyResponse;
			if(nack != null)
			{
				handler.SetConnectedModeFailed(command, nack);
			}
			else if(property != null)
			{
				handler.SetConnectedModeResponse(command, property);
			}
			else
			{
				return false;
			}
			return true;
		}
	}
}
