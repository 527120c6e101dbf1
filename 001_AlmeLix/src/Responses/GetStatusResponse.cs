/*
 * Parses a status reply into a battery level and hardware and firmware version numbers, each read
 * from a fixed payload offset. The version numbers are then formatted as dotted strings.
 */
using System;

using AlmeLix.Core;
using AlmeLix.Properties;
using AlmeLix.Utilities;
using AlmeLix.Responses;

namespace AlmeLix.Responses
{
    public class GetStatusResponse : AlmeLixResponse
    {
        private byte _batteryLevel;
        public byte BatteryLevel
        {
            get { return _batteryLevel; }
            set { _batteryLevel = value; }
        }

        private byte _majorHardwareVersion;
        private byte _minorHardwareVersion;
        private byte _majorFirmwareVersion;
        private byte _minorFirmwareVersion;
        private byte _branchFirmwareVersion;
        private UInt16 _buildFirmwareVersion;

        /// <summary>
        /// Constructor
        /// </summary>
        public GetStatusResponse()
            : base()
        {

        }


        internal override bool Initialize(AlmeLixPacket packet, bool async)
        {
            // The base result is ignored, and parsing depends only on the header check below.
            base.Initialize(packet, async);
            // A packet with a GET_PROPERTY header, or a null packet, is not parsed and leaves
            // every field at zero.
            if (packet != null && packet.Header != (byte)CommandIdentifier.GET_PROPERTY)
            {
                _batteryLevel = packet[packet.PayloadIndex];
                _majorHardwareVersion = packet[packet.PayloadIndex + 1];
                _minorHardwareVersion = packet[packet.PayloadIndex + 2];
                _majorFirmwareVersion = packet[packet.PayloadIndex + 3];
                _minorFirmwareVersion = packet[packet.PayloadIndex + 4];
                _branchFirmwareVersion = packet[packet.PayloadIndex + 5];
                // Payload bytes 6 and 7 are combined by MakeWord into the build number, so the
                // payload must hold at least 8 bytes.
                _buildFirmwareVersion = AlmeLixPacket.MakeWord(packet.Data, packet.PayloadIndex + 6);
                return true;
            }
            return false;
        }

        public string HardwareVersion
        {
            // For example, major 1 and minor 4 give "1.4".
            get { return String.Format("{0}.{1}", _majorHardwareVersion, _minorHardwareVersion); }
        }
        public string FirmwareVersion
        {
            get
            {
                 return String.Format("{0}.{1}.{2}.{3}", _majorFirmwareVersion, _minorFirmwareVersion, _branchFirmwareVersion, _buildFirmwareVersion);
            }
        }
    }
}
