/*
 * Parses the reply to a property set, reading the first two payload bytes as the
 * PropertyIdentifier that was set. Null packets, NACK packets and payloads shorter than two bytes
 * all return false.
 */
using AlmeLix.Core;

namespace AlmeLix.Responses
{
	public class SetPropertyResponse : AlmeLixResponse
	{
		public SetPropertyResponse() : base()
		{
		}

		private PropertyIdentifier _property;

		public PropertyIdentifier Property
		{
			get { return _property; }
			set { _property = value; }
		}

		internal override bool Initialize(AlmeLixPacket packet, bool async)
		{
			base.Initialize(packet, async);
			if(packet != null && packet.Header != (byte)CommandIdentifier.NACK)
			{
				if(packet.PayloadSize >= 2)
				{
					_property = (PropertyIdentifier) AlmeLixPacket.MakeWord(packet.Data, packet.PayloadIndex);
					return true;
				}
			}
			return false;
		}
	}
}
