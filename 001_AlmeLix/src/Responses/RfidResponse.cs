/*
 * Parses the prefix shared by tag replies: a timestamp from index 3, the tag id length at index 9
 * and the id from index 10. Derived responses find their own fields through TagIdLength.
 */
using AlmeLix.Core;
using AlmeLix.Utilities;

namespace AlmeLix.Responses
{
	public class RfidResponse : AlmeLixResponse
	{
		private const int TIMESTAMP_INDEX = 3;
		private const int TAG_ID_LEN_INDEX = 9;
	
		private AlmeLixTimestamp _timestamp = null;
		private byte _tagIdLen = 0;
		private RfidTag _rfidTag = null;

		public RfidTag RfidTag { get { return _rfidTag; } set { _rfidTag = value; } }
		public AlmeLixTimestamp Timestamp { get { return _timestamp; } set { _timestamp = value; } }

		// -------------------------------------------------------------------

		public RfidResponse()
		{
		}

		internal override bool Initialize (AlmeLixPacket packet, bool async)
		{
			base.Initialize(packet, async);

			// A NACK returns false without changing Status; only packets that are too short are
			// marked InvalidPacket.
			if (packet == null || packet.Header == (byte)CommandIdentifier.NACK)
				return false;

			if (packet.PayloadSize < 7)
			{
				Status = CommandStatus.InvalidPacket;
				return false;
			}

			_timestamp = AlmeLixTimestamp.FromByteArray(packet.Data, TIMESTAMP_INDEX);
			_tagIdLen = packet[TAG_ID_LEN_INDEX];

			// With an 8-byte id, the payload must be at least 15 bytes long.
			if (packet.PayloadSize < 7 + _tagIdLen)
			{
				Status = CommandStatus.InvalidPacket;
				return false;
			}
			
			_rfidTag = RfidTag.FromByteArray(packet.Data, 10, _tagIdLen, Endianness.Lsb);
			_rfidTag.ByteOrder = Endianness.Msb;

			return true;
		}

		/// <summary>
		/// This is zero until a tag has been parsed, so derived offsets fall back to their fixed
		/// parts.
		/// </summary>
		public int TagIdLength { 
			get { return (_rfidTag != null) ? _rfidTag.TagIdLength : 0; }
		}
	}
}
