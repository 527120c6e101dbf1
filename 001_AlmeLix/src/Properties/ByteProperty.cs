/*
 * Holds a property whose value is a single byte, read from a reply packet or encoded into a set
 * request.
 */
using System;
using AlmeLix.Core;
using AlmeLix.Commands;
using AlmeLix.Responses;

namespace AlmeLix.Properties
{
	// Base class for all property classes with
		// a byte value representation

	public class ByteProperty : AlmeLixProperty
	{
		private byte _val = 0;

		public byte Value { get { return _val; } set { _val = value; } }
		

		public ByteProperty()
		{
		}

		public ByteProperty (PropertyIdentifier property)
			: base(property)
		{
		}

		public override int GetPacketSize (object val)
		{
			return 7; // This is the packet size of a set request
		}
	
		/// <summary>
		/// Unlike the base class, this does not call base.Initialize, so Property keeps its
		/// constructed value. The value is the third payload byte, which is why PayloadSize must be
		/// at least 3.
		/// </summary>
		internal override bool Initialize (AlmeLixPacket packet, bool async)
		{
			if (packet == null || packet.Header == (byte)CommandIdentifier.NACK)
				return false;
			
			if (packet.PayloadSize < 3)
				return false;

			_val = packet[packet.PayloadIndex+2];
			
			return true;
		}

		public override object GetValue()
		{
			return _val;
		}

		/// <summary>
		/// Under unchecked arithmetic the cast keeps the low eight bits, so 300 becomes 44;
		/// arguments that Convert.ToInt32 cannot convert throw.
		/// </summary>
		internal override SetPropertyCommand BuildSetRequest (object args)
		{
			int intVal = Convert.ToInt32 (args);
			byte byteVal = (byte)intVal;

			return new SetPropertyCommand (Property, new byte[] {byteVal});
		}
	}
}
