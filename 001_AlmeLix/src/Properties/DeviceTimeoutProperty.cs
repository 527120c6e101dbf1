/*
 * Routes the device-timeout property's get and set replies to the handler's matching methods,
 * while ByteProperty keeps the byte value.
 */
using AlmeLix.Core;
using AlmeLix.Commands;
using AlmeLix.Responses;

namespace AlmeLix.Properties
{
	/// <summary>
	/// Byte-valued property whose get and set replies go to the device timeout handler methods.
	/// </summary>
	public class DeviceTimeoutProperty : ByteProperty
	{
		public DeviceTimeoutProperty()
			: base(PropertyIdentifier.DeviceTimeout)
		{
		}

		/// <summary>
		/// The NACK test comes first. A DeviceTimeoutProperty reply goes to
		/// GetDeviceTimeoutResponse, and false means neither type matched and no handler ran.
		/// </summary>
		internal override bool NotifySynchronousGetResponse(AlmeLixCommand command, AlmeLixResponse response, IResponseHandler handler)
		{
			NackResponse nack = response as NackResponse;
			DeviceTimeoutProperty property = response as DeviceTimeoutProperty;
			if(nack != null)
			{
				handler.GetDeviceTimeoutFailed(command, nack);
			}
			else if(property != null)
			{
				handler.GetDeviceTimeoutResponse(command, property);
			}
			else
			{
				return false;
			}
			return true;
		}

		/// <summary>
		/// A set is answered with a SetPropertyResponse rather than a property of this type; false
		/// again means no handler method was called.
		/// </summary>
		internal override bool NotifySynchronousSetResponse(AlmeLixCommand command, AlmeLixResponse response, IResponseHandler handler)
		{
			NackResponse nack = response as NackResponse;
			SetPropertyResponse property = response as SetPropertyResponse;
			if(nack != null)
			{
				handler.SetDeviceTimeoutFailed(command, nack);
			}
			else if(property != null)
			{
				handler.SetDeviceTimeoutResponse(command, property);
			}
			else
			{
				return false;
			}
			return true;
		}
	}
}
