/*
 * Parses a bootloader version reply into major, minor, branch and build numbers and formats them
 * as a dotted string. Initialize fills the fields from a packet, BootloaderVersion and GetValue
 * read them, and NotifySynchronousGetResponse passes replies to the handler.
 */
using System;
using AlmeLix.Commands;
using AlmeLix.Core;
using AlmeLix.Responses;

namespace AlmeLix.Properties
{
    public class BootloaderVersionProperty : AlmeLixProperty
    {
        private byte _major = 0;
        private byte _minor = 0;
        private byte _branch = 0;
        private UInt16 _build = 0;

        public BootloaderVersionProperty()
            : base(PropertyIdentifier.BootloaderVersion)
        {
        }

        internal override bool Initialize(AlmeLixPacket packet, bool async)
        {
            if (packet != null && packet.Header != (byte)CommandIdentifier.NACK)
            {
                // Needs at least 7 payload bytes; the version is read from payload offsets 2 to 6,
                // and the first two bytes are not used here.
                if (packet.PayloadSize >= 7)
                {
                    _major = packet[packet.PayloadIndex + 2];
                    _minor = packet[packet.PayloadIndex + 3];
                    _branch = packet[packet.PayloadIndex + 4];
                    // Build is a 16-bit word from payload offsets 5 and 6, so it ranges up to
                    // 65535; byte order follows MakeWord.
                    _build = AlmeLixPacket.MakeWord(packet.Data, packet.PayloadIndex + 5);
                    return true;
                }
            }
            return false;
        }

        public override int GetPacketSize(object val)
        {
            // Fixed size; the val argument is ignored.
            return 10;
        }

        public String BootloaderVersion
        {
            // Example: major 1, minor 2, branch 0 and build 300 give 1.2.0.300.
            get { return String.Format("{0}.{1}.{2}.{3}", _major, _minor, _branch, _build); }
        }

        public override object GetValue()
        {
            return BootloaderVersion;
        }

        internal override bool NotifySynchronousGetResponse(AlmeLixCommand command, AlmeLixResponse response, Core.IResponseHandler handler)
        {
            NackResponse nr = response as NackResponse;
            BootloaderVersionProperty bvr = response as BootloaderVersionProperty;

            if (nr != null)
            {
                handler.GetBootloaderVersionFailed(command, nr);
            }
            else if (bvr != null)
            {
                handler.GetBootloaderVersionResponse(command, bvr);
            }
            else
            {
                return false;
            }

            return true;
        }
    }
}
