using System;
using AlmeLix.Commands;
using AlmeLix.Core;

namespace AlmeLix.Properties
{
    /// <summary>
    /// Represents an ushort property.
    /// </summary>
    public class UShortProperty : AlmeLixProperty
    {
        private ushort _val;

        /// <summary>
        /// Value of the ushort property.
        /// </summary>
        public ushort Value
        {
            get { return _val; }
            set { _val = value; }
        }

        /// <summary>
        /// Constructor for this ushort propetery.
        /// </summary>
        /// <param name="property">Property Id that is ushort type.</param>
        public UShortProperty(PropertyIdentifier property) : base(property)
        {
        }

        internal override bool Initialize(AlmeLixPacket packet, bool async)
        {
            // A header of 31 is rejected, and so is a payload under 4 bytes. The value is read
            // from the two bytes starting at offset 2 in the payload.
            if (packet != null && packet.Header != (byte)CommandIdentifier.NACK)
            {
                if (packet.PayloadSize >= 4)
                {
                    _val = AlmeLixPacket.MakeWord(packet.Data, packet.PayloadIndex + 2);
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// The value is sent high byte first. For example, 0x1234 is sent as 0x12, 0x34. The cast
        /// throws if args is not a boxed ushort.
        /// </summary>
        internal override SetPropertyCommand BuildSetRequest(Object args)
        {
            ushort val = (ushort)args;
            byte[] buf = new byte[2];
            buf[0] = (byte)(val >> 8);
            buf[1] = (byte)(val & 0xFF);
            return new SetPropertyCommand(Property, buf);
        }

        /// <summary>
        /// Queries the packet size of the ushort property.
        /// </summary>
        /// <param name="val">Value of the property.</param>
        /// <returns>Packet size.</returns>
        public override int GetPacketSize(Object val)
        {
            // The size is fixed whatever the value is.
            return 8;
        }

        /// <summary>
        /// Returns the value of this ushort property.
        /// </summary>
        /// <returns>Value</returns>
        public override object GetValue()
        {
            return this._val;
        }
    }
}
