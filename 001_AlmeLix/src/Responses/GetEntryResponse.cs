/*
 * Reads a single byte following the tag id from a reply that RfidResponse has already parsed.
 */
using AlmeLix.Core;

namespace AlmeLix.Responses
{
	public class GetEntryResponse : RfidResponse
	{
		private byte _blockData = 0;

		public byte BlockData { get { return _blockData; } set { _blockData = value; } }

		public GetEntryResponse() { }

		internal override bool Initialize (AlmeLixPacket packet, bool async)
		{
			base.Initialize(packet, async);

			if (packet == null || packet.Header == (byte)CommandIdentifier.NACK)
				return false;

			// This is the same position that BlockResponse reads as the block index.
			_blockData = packet[packet.PayloadIndex + 7 + TagIdLength];

			return true;
		}
		
	}
}
