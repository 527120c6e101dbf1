/*
 * Parses the reader's Bluetooth name out of a reply packet.
 */
using System.Text;
using AlmeLix.Core;

namespace AlmeLix.Responses
{
	/// <summary>
	/// The reader's Bluetooth name: the payload in ASCII.
	/// </summary>
	public class GetBluetoothNameResponse : AlmeLixResponse
	{
		private string _name = null;

		public string Name { get { return _name; } }

		public GetBluetoothNameResponse() { }

		internal override bool Initialize(AlmeLixPacket packet, bool async)
		{
			// The base call runs before the checks, so it also sees null and NACK packets. A
			// payload of size zero gives an empty name.
			base.Initialize(packet, async);
			if (packet == null || packet.Header == (byte)CommandIdentifier.NACK || packet.PayloadSize < 0)
				return false;
			_name = Encoding.ASCII.GetString(packet.Data, packet.PayloadIndex, packet.PayloadSize);
			return true;
		}
	}
}
