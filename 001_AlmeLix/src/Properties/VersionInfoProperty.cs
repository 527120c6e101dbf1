/*
 * Parses a version-info reply into hardware and firmware version numbers and presents them as
 * dotted strings. Initialize fills the byte fields from fixed payload offsets. FirmwareVersion,
 * HardwareVersion and GetValue format those fields on each call. The synchronous get notifier
 * sends the parsed object or a NACK to the handler.
 */
namespace AlmeLix.Properties
{
    using AlmeLix.Core;
    using AlmeLix.Commands;

    public class VersionInfoProperty : AlmeLixProperty
    {
        private byte _hardwareMajor;
        private byte _hardwareMinor;
        private byte _firmwareMajor;
        private byte _firmwareMinor;
        private byte _firmwareBranch;
        private ushort _firmwareBuild;

        public VersionInfoProperty() : base(PropertyIdentifier.VersionInfo)
        {
        }

        /// <summary>
        /// Returns false for a null packet, a NACK header or a payload under 9 bytes. In those
        /// cases the fields keep their previous values, which are zero on a new instance.
        /// </summary>
        internal override bool Initialize(AlmeLixPacket packet, bool async)
        {
            if (packet != null)
            {
                if (packet.Header != (byte)CommandIdentifier.NACK)
                {
                    // Nine bytes cover offsets 0 through 8, the last being the second byte of the
                    // build word that starts at offset 7.
                    if (packet.PayloadSize >= 9)
                    {
                        // Offsets 0 and 1 are skipped; GetPropertyClassInfo reads the property
                        // identifier from those two bytes.
                        this._hardwareMajor = packet[packet.PayloadIndex + 2];
                        this._hardwareMinor = packet[packet.PayloadIndex + 3];

                        this._firmwareMajor = packet[packet.PayloadIndex + 4];
                        this._firmwareMinor = packet[packet.PayloadIndex + 5];
                        this._firmwareBranch = packet[packet.PayloadIndex + 6];
                        // The build number is a 16-bit word built by MakeWord from offsets 7 and
                        // 8.
                        this._firmwareBuild = AlmeLixPacket.MakeWord(packet.Data, packet.PayloadIndex + 7);

                        return true;
                    }
                }
            }

            return false;
        }

        public override int GetPacketSize(object val)
        {
            // Fixed at 12 whatever value is passed.
            return 12;
        }

        public string FirmwareVersion
        {
            get { return string.Format("{0}.{1}.{2}.{3}",
                this._firmwareMajor,
                this._firmwareMinor,
                this._firmwareBranch,
                this._firmwareBuild);
            }
        }

        public string HardwareVersion
        {
            get { return string.Format("{0}.{1}",
                    this._hardwareMajor,
                    this._hardwareMinor);
            }
        }

        public override object GetValue()
        {
            return string.Format("Firmware Version: {0} Hardware Version: {1}",
                this.FirmwareVersion,
                this.HardwareVersion);
        }

        internal override bool NotifySynchronousGetResponse(AlmeLixCommand command, AlmeLix.Responses.AlmeLixResponse response, AlmeLix.Core.IResponseHandler handler)
        {
            AlmeLix.Responses.NackResponse nack = response as AlmeLix.Responses.NackResponse;
            // A successful get requires the response to be a VersionInfoProperty; otherwise false
            // is returned.
            VersionInfoProperty version = response as VersionInfoProperty;
            
            if (nack != null)
            {
                handler.GetVersionInfoFailed(command, nack);
            }
            else if (version != null)
            {
                handler.GetVersionInfoResponse(command, version);
            }
            else
                return false;

            return true;
        }
    }
}
