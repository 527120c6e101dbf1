using AlmeLix.Core;

namespace AlmeLix.Responses
{
	/// <summary>
	/// The number of stored entries: a big-endian word at the payload start.
	/// </summary>
	public class GetEntryCountResponse : AlmeLixResponse
	{
		private ushort _count = 0;

		public ushort Count { get { return _count; } }

		public GetEntryCountResponse() { }

		internal override bool Initialize(AlmeLixPacket packet, bool async)
		{
			base.Initialize(packet, async);
			if (packet == null || packet.Header == (byte)CommandIdentifier.NACK || packet.PayloadSize < 2)
				return false;
			_count = AlmeLixPacket.MakeWord(packet.Data, packet.PayloadIndex);
			return true;
		}
	}
}
