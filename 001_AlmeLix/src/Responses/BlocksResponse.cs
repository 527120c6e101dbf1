using AlmeLix.Core;
using AlmeLix.Utilities;

namespace AlmeLix.Responses
{
	/// <summary>
	/// Several blocks: a count byte follows the block index, so the data starts one byte later.
	/// </summary>
	public class BlocksResponse : BlockResponse
	{
		public BlocksResponse()
		{
		}

		internal override bool Initialize (AlmeLixPacket packet, bool async)
		{
			// The base class measures the data length with the overridden BlockDataOffset, so it
			// already skips the count byte. It decodes a block only from a reply that is no NACK
			// and has data after the count, so the count byte is there to read.
			if (!base.Initialize(packet, async))
				return false;
			
			int blockCountIndex = packet.PayloadIndex + 8 + TagIdLength;
			// Replaces the count of 1 set by the base class.
			BlockCount = packet[blockCountIndex]; // For multiple block, BlockCount is known from packet
				
			return true;
		}

		public override int BlockDataOffset { get { return 12 + TagIdLength; } }
	}
}
