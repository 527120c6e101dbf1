/*
 * Reads and writes the reader's clock as an AlmeLixTimestamp. Initialize parses the clock bytes
 * out of a reply, BuildSetRequest sends a timestamp's bytes, and the Notify methods route replies
 * to the handler's timestamp methods.
 */
using AlmeLix.Core;
using AlmeLix.Commands;
using AlmeLix.Responses;

namespace AlmeLix.Properties
{
	public class TimestampProperty : AlmeLixProperty
	{
		public TimestampProperty()
			: base(PropertyIdentifier.Timestamp)
		{
		}

		private AlmeLixTimestamp _timestamp = null;

		public AlmeLixTimestamp Timestamp { get { return _timestamp; } }

		/// <summary>
		/// The size is the same whatever val is.
		/// </summary>
		public override int GetPacketSize (object val)
		{
			return 12;
		}

		/// <summary>
		/// The six timestamp bytes follow the 2-byte property ID.
		/// </summary>
		internal override bool Initialize (AlmeLixPacket packet, bool async)
		{
			// A NACK packet carries no clock bytes, so it fails before any parsing.
			if (packet == null || packet.Header == (byte)CommandIdentifier.NACK)
				return false;
			// For a payload starting at index 3, the clock is read from bytes 5 to 10.
			// FromByteArray gives null if the packet ends sooner, and Initialize then returns
			// false.
			_timestamp = AlmeLixTimestamp.FromByteArray(packet.Data, packet.PayloadIndex + 2);
			return _timestamp != null;
		}

		public override object GetValue()
		{
			return _timestamp;
		}

		internal override SetPropertyCommand BuildSetRequest (object args)
		{
			// args must be an AlmeLixTimestamp: any other type throws at the cast, and null throws
			// at Data. Data hands over its own copy of the six bytes.
			AlmeLixTimestamp timestamp = (AlmeLixTimestamp)args;
			return new SetPropertyCommand (Property, timestamp.Data);
		}

		internal override bool NotifySynchronousGetResponse(AlmeLixCommand command, AlmeLixResponse response, IResponseHandler handler)
		{
			NackResponse nack = response as NackResponse;
			TimestampProperty property = response as TimestampProperty;
			if(nack != null)
			{
				handler.GetTimestampFailed(command, nack);
			}
			else if(property != null)
			{
				handler.GetTimestampResponse(command, property);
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
				handler.SetTimestampFailed(command, nack);
			}
			else if(property != null)
			{
				handler.SetTimestampResponse(command, property);
			}
			else
			{
				return false;
			}
			return true;
		}
	}
}
