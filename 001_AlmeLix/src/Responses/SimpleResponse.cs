using AlmeLix.Core;


namespace AlmeLix.Responses
{
    /// <summary>
    /// Represents a response that is simply an ACK or NACK.
    /// </summary>
    public class SimpleResponse : AlmeLixResponse
    {
        internal override bool Initialize(AlmeLixPacket packet, bool async)
        {
            if (packet == null)
            {
                return false;
            }
            int packetSize = packet.PacketSize;
            // Only a 4-byte packet is taken as a plain ACK.
            if (packetSize != 4)
            {
                return false;
            }

            byte[] packetData = packet.Data;

            byte len = packetData[0];
            byte len2 = packetData[1];
            byte b1 = packetData[2];
            byte b2 = packetData[3];

            // The first and last bytes must be equal and the two middle bytes must be zero.
            if (len != b2)
            {
                return false;
            }
            if (len2 != 0 || b1 != 0)
            {
                return false;
            }

            bool rc = base.Initialize(packet, async);
            if (rc)
            {
                // Status is set to Ok only if the base class also accepts the packet.
                Status = CommandStatus.Ok;
            }
            return rc;
        }
    }
}
