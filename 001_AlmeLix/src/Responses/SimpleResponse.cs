/*
 * Accepts only a minimum-size packet whose two size bytes are zero and whose checksum byte repeats
 * its header. The response is then marked Ok if base initialization also succeeds.
 */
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
            if (packet.PacketSize != AlmeLixPacket.MIN_PACKET_SIZE)
            {
                return false;
            }

            byte[] packetData = packet.Data;

            byte header = packetData[0];
            byte sizeHigh = packetData[1];
            byte sizeLow = packetData[2];
            byte checksum = packetData[3];

            // With no payload, the fourth byte must equal the header; for example, header 0x05
            // requires 0x05 here.
            if (header != checksum)
            {
                return false;
            }
            if (sizeHigh != 0 || sizeLow != 0)
            {
                return false;
            }

            bool rc = base.Initialize(packet, async);
            if (rc)
            {
                // Status is set only when the base accepts the packet.
                Status = CommandStatus.Ok;
            }
            return rc;
        }
    }
}
