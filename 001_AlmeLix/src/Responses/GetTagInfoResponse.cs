using AlmeLix.Core;

namespace AlmeLix.Responses
{
	public class GetTagInfoResponse : RfidResponse
	{
		public GetTagInfoResponse() : base()
		{
		}

		#region Fields

		private byte _bytesPerBlock;
		private byte _blockCount;

		#endregion

		#region Properties

		public byte BytesPerBlock
		{
			get { return _bytesPerBlock; }
			set { _bytesPerBlock = value; }
		}

		public byte BlockCount
		{
			get { return _blockCount; }
			set { _blockCount = value; }
		}

		#endregion

		/// <summary>
		/// Returns false for a null packet, header 31 or a reply too short for its fields; the
		/// fields are then left at zero.
		/// </summary>
		internal override bool Initialize(AlmeLixPacket packet, bool async)
		{
			if(base.Initialize(packet, async))
			{
				if (packet.PayloadSize < 9 + TagIdLength)
				{
					Status = CommandStatus.InvalidPacket;
					return false;
				}
                // The offsets follow the variable-length tag id; with an 8-byte id, bytes per
                // block sits at payload index 15 and block count at 16.
                _bytesPerBlock = packet[packet.PayloadIndex + 7 + TagIdLength];
                _blockCount = packet[packet.PayloadIndex + 8 + TagIdLength];
                return true;
			}
			return false;
		}
	};
};
