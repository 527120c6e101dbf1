/*
 * Decodes a reply that carries one data block. The base RfidResponse parses the tag first; then
 * the block index and the bytes up to the checksum are read. Every offset depends on TagIdLength,
 * and BlockDataOffset is virtual so that BlocksResponse can move the data past one extra count
 * byte.
 */
using AlmeLix.Core;
using AlmeLix.Utilities;

namespace AlmeLix.Responses
{
	public class BlockResponse : RfidResponse
	{
		private CByteArray _blockData = null;
		private byte _blockCount = 0;
		private byte _blockIndex = 0;
		private int _blockDataLen = 0;

		public CByteArray BlockData { get { return _blockData; } set { _blockData = value; } }
		public byte BlockCount { get { return _blockCount; } set { _blockCount = value; } }
		public byte BlockIndex { get { return _blockIndex; } set { _blockIndex = value; } }
		public int BlockDataLen { get { return _blockDataLen; } set { _blockDataLen = value; } }
		
		public BlockResponse()
		{
		}

		internal override bool Initialize (AlmeLixPacket packet, bool async)
		{
			// Let RfidResponse member fields be set
			base.Initialize (packet, async);

			if (packet == null || packet.Header == (byte)CommandIdentifier.NACK)
				return false;

			byte[] data = packet.Data;
			
			if (packet.PayloadSize < 8 || data == null)
				return false;
				
			int blockIdIndex = packet.PayloadIndex + 7 + TagIdLength;
				
			_blockIndex = packet[blockIdIndex];
			
			int blockDataOffset = BlockDataOffset;
			// For an 8-byte tag id and a 24-byte packet, the offset is 19 and 4 data bytes remain.
			// If nothing remains, the method returns false and BlockData stays null.
			int blockDataLen = packet.Length - BlockDataOffset - 1; // Subtract 1 for checksum
			
			if (blockDataLen > 0)
			{
				_blockCount = 1;
				_blockDataLen = blockDataLen;

				_blockData = new CByteArray (blockDataLen);
	
				_blockData.SetData (data, blockDataOffset, blockDataLen);

				return true;
			}
	
			return false;
		}

		public virtual int BlockDataOffset { get { return 11 + TagIdLength; } }
	}
}
