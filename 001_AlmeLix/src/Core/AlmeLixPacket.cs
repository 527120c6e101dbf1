using System;
using AlmeLix.Utilities;
using System.Text;

namespace AlmeLix.Core
{
    /// <summary>
    /// AlmeLixPacket is a sub-class of CByteArray that denotes 
    /// a simple datagram exchanged with the RFID Module.
    /// </summary>
    public class AlmeLixPacket : CByteArray
    {
        /************************************
         *      CONSTANTS
         ************************************/
        /// <summary>
        /// Maximum packet size.
        /// </summary>
        public const int MAX_PACKET_SIZE = 256;

        /// <summary>
        /// Minimum packet size.
        /// </summary>
        public const int MIN_PACKET_SIZE = 4;

        /************************************
         *      INSTANCE VARIABLES
         ************************************/
        private DateTime _timeCreated;
        private string _message;
        private CommandIdentifier _command;
        private bool _async;
        /// <summary>
        /// Null unless this packet was copied from a NACK whose payload holds more than the two
        /// bytes of command and status.
        /// </summary>
        private CByteArray _info;

        /* status */
        private CommandStatus _status = CommandStatus.Ok;

        /************************************
         *      CONSTRUCTORS
         ************************************/
        public AlmeLixPacket(int size)
            : base(size)
        {
            // Byte 0 and Command are left at their defaults here.
            this._timeCreated = DateTime.Now;
        }

        public AlmeLixPacket(int size, CommandIdentifier command)
            : this(size, (byte)command)
        {
            this.Command = command;
        }

        /// <summary>
        /// Constructor for arbitrary sized AlmeLixPackets with
        /// a known byte-sized command.
        /// </summary>
        /// <param name="size">size of the packet array</param>
        /// <param name="header">byte wide command identifier</param>
        public AlmeLixPacket(int size, byte header)
            :base(size)
        {
            this._timeCreated = DateTime.Now;
            this[0] = header;
            this.Command = (CommandIdentifier)header;
        }

        /// <summary>
        /// Builds a bare four-byte packet with only the header set and the status that success
        /// gives. The size word and checksum stay unset until ComputePayloadSizeAndChecksum runs.
        /// </summary>
        public AlmeLixPacket(CommandIdentifier cmd, bool success)
            : this(MIN_PACKET_SIZE)
        {
            this.Command = cmd;
            this.Status = success ? CommandStatus.Ok : CommandStatus.Failed;
        }

        /// <summary>
        /// len is the whole packet length, not the payload length. A value of 4 gives an empty
        /// payload.
        /// </summary>
        public AlmeLixPacket(CommandIdentifier cmd, int len)
            : this(len)
        {
            this.Command = cmd;
        }

        /// <summary>
        /// Copy constructor.  If the packet is of a NackResponse type, then
        /// the constructor calls InitializeFromNackResponse.
        /// </summary>
        /// <param name="packet"></param>
        public AlmeLixPacket(AlmeLixPacket packet) 
            :base( packet != null ? packet.Data : null)
        {
            // A null source gives a packet over null data with the default Command.
            if (packet != null)
            {
                // A NACK copy takes its Command, and so byte 0, from the failed command in the
                // payload, and its Status from the next byte. It no longer reads as NACK.
                if (packet.Header == (byte)CommandIdentifier.NACK)
                    this.InitializeFromNackResponse(packet);
                else
                    this.Command = (CommandIdentifier)packet.Header;
            }
        }

        public AlmeLixPacket(byte[] data)
            :base(data)
        {
            // An empty or null array leaves Command at its default instead of reading byte 0.
            if  (data != null && data.Length > 0)
                this.Command = (CommandIdentifier)data[0];
            this._timeCreated = DateTime.Now;
        }

        /// <summary>
        /// Gets the maximum size of a packet's payload
        /// </summary>
        public static int MAX_PAYLOAD_SIZE { get { return MAX_PACKET_SIZE - MIN_PACKET_SIZE; } }

        /// <summary>
        /// Gets the time the packet was created
        /// </summary>
        public DateTime TimeCreated { get { return this._timeCreated; } }

        /// <summary>
        /// Gets or sets the status of the command
        /// </summary>
        public CommandStatus Status
        {
            get { return this._status; }
            set { this._status = value; }
        }

        /// <summary>
        /// Indicates whether the command succeeded
        /// </summary>
        public bool Successful { get { return this.Status == CommandStatus.Ok; } }

        /// <summary>
        /// Gets or sets the status message of an AlmeLixPacket indicating
        /// its result status.
        /// </summary>
        public string Message
        {
            get { return this._message; }
            set { this._message = value; }
        }

        /// <summary>
        /// Gets the command identifier from the byte
        /// header contained at index zero of the packet,
        /// or sets the Header idenitifer.
        /// </summary>
        public CommandIdentifier Command
        {
            get { return this._command; }
            // This also writes byte 0, so the cached command and the header agree. The Header
            // setter changes byte 0 only.
            set { this._command = value; this[0] = (byte)value; }
        }

        /// <summary>
        /// Indicates whether the packet was sent or received out
        /// of band.  
        /// </summary>
        public bool Async
        {
            get { return this._async; }
            set { this._async = value; }
        }

        /// <summary>
        /// Additional information carried by a Nack packet.
        /// </summary>
        public CByteArray Info
        {
            get { return _info; }
            set { _info = value; }
        }

        /************************************
         *      STATIC FUNCTIONS
         ************************************/
        /// <summary>
        /// Given two bytes, returns a WORD value.
        /// </summary>
        /// <param name="high">high byte component of the word</param>
        /// <param name="low">low byte component of the word</param>
        /// <returns></returns>
        public static UInt16 MakeWord(byte high, byte low)
        {
            // Big-endian: MakeWord(0x01, 0x2C) gives 0x012C, which is 300.
            UInt16 word = (UInt16)(high << 8);
            word |= low;
            return word;
        }

        /// <summary>
        /// Returns a word from the two bytes at position index
        /// in dataBuffer.
        /// </summary>
        /// <param name="data">an array of data containing the high and low bytes</param>
        /// <param name="index">the index of the high byte, assuming (index+1) is the low byte</param>
        /// <returns></returns>
        public static UInt16 MakeWord(byte[] data, int index)
        {
            // Any position without two bytes returns 0, which cannot be told apart from a stored
            // zero word.
            if ( data == null || data.Length < 2 ) return 0;
            if ( index > (data.Length - 2)) return 0;
            return MakeWord(data[index], data[index+1]);
        }


        /// <summary>
        /// Decomposes a unsigned 16bit word into two bytes and
        /// places them at position index and index+1 in the 
        /// supplied buffer.
        /// </summary>
        /// <param name="word">the word into decompose</param>
        /// <param name="data">the destination array</param>
        /// <param name="index">the index of the first byte</param>
        /// <returns></returns>
        public static bool GetWord(UInt16 word, byte[] data, int index)
        {
            byte lo, hi;
            if (data == null || data.Length == 0)
                return false;
            // There must be room for index and index+1, so a one-byte array always fails.
            if (index > (data.Length - 2))
                return false;
            lo = (byte)(word & 0xFF);
            hi = (byte)(word >> 8);
            // High byte first, matching MakeWord: 300 is stored as 0x01, 0x2C.
            data[index] = hi;
            data[index+1] = lo;
            return true;
        }


        /*
        ************************************
        *************************************
        *      INSTANCE FUNCTIONS
        *      
        *      All instance functions deal with
        *      'this'.            
        ***********************************
         ***********************************/
        public int PayloadSize { get { return this.Length - MIN_PACKET_SIZE; } }

        /// <summary>
        /// Layout: [0] header, [1..2] big-endian payload size, [3..Length-2] payload, [Length-1]
        /// checksum. These four framing bytes are MIN_PACKET_SIZE. PayloadSize is negative for
        /// packets shorter than four bytes.
        /// </summary>
        public int HeaderIndex { get { return 0; } }

        public int PayloadSizeIndex { get { return 1; } }

        /// <summary>
        /// With an empty payload this equals ChecksumIndex (3 in a four-byte packet), so writing
        /// here overwrites the checksum slot.
        /// </summary>
        public int PayloadIndex { get { return 3; } }

        public int ChecksumIndex { get { return this.Length - 1; } }

        public int PacketSize { get { return this.Length; } }

        public bool IsAsyncPacket
        {
            get
            {
                // Only a bare four-byte packet whose first and last bytes are both 112 counts as
                // asynchronous.
                if (this.Length == MIN_PACKET_SIZE && this[HeaderIndex] == (byte)CommandIdentifier.ASYNC_PACKET && this[ChecksumIndex] == 112)
                    return true;
                return false;
            }
        }

        /// <summary>
        /// Gets or sets the first byte of the AlmeLixPacket, which indicates
        /// the command identifier of the packet.
        /// </summary>
        public byte Header
        {
            get
            {
                if (this.Length == 0)
                    throw new ArgumentException("Failed to get header. AlmeLixPacket has no data!");
                return this[0];
            }

            set
            {
                if (this.Length == 0)
                    throw new ArgumentException("Failed to set header. AlmeLixPacket has no data!");
                this[0] = value;
            }
        }

        /// <summary>
        /// Gets or sets the last byte of the AlmeLixPacket, which should contain
        /// a valid CheckSum.
        /// </summary>
        public byte Checksum
        {
            get
            {
                if (this.Length == 0)
                    throw new ArgumentException("Failed to get checksum. AlmeLixPacket has no data!");
                return this[this.Length - 1];
            }
            set
            {
                if (this.Length == 0)
                    throw new ArgumentException("Failed to set checksum. AlmeLixPacket has no data!");
                this[this.Length - 1] = value;
            }
        }

        /// <summary>
        /// Computes the checksum value of the AlmeLixPacket over
        /// every byte except the last one.
        /// </summary>
        /// <returns>the computed checksum</returns>
        public byte ComputeChecksum()
        {
            // Passing PacketSize - 1 leaves the checksum byte itself out of the computation.
            return ComputeChecksum(0, this.PacketSize - 1);
        }

        /// <summary>
        /// Computes the checksum and payload size parameters of a packet.
        /// </summary>
        public void ComputePayloadSizeAndChecksum()
        {
            // The size field counts payload bytes only. A 13-byte packet stores 9 as 0x00, 0x09.
            UInt16 size = (UInt16)this.PayloadSize;
            GetWord(size, this.Data, this.PayloadSizeIndex);
            // The size word is written before the checksum is computed so the checksum covers it.
            // Reversing these two steps leaves a stale checksum.
            this[this.PacketSize - 1] = ComputeChecksum();
        }

        /************************************
         *      INITIALIZATION FUNCTIONS
         *      
         *      This group includes
         *      InitializeFromNackResponse
         ************************************/

        protected void InitializeFromNackResponse(AlmeLixPacket nack)
        {
            int payloadSize;
            int infoSize;
            payloadSize = nack.PayloadSize;
            // NACK payload is [failed command, status, info...]. A 7-byte NACK has payload size 3
            // and one info byte at index 5.
            infoSize = payloadSize - 2;

            // Shorter payloads, including the negative sizes of packets under four bytes, leave
            // Command and Status unchanged.
            if (payloadSize >= 2)
            {
                this.Command = (CommandIdentifier)nack[nack.PayloadIndex];
                this.Status = (CommandStatus)nack[nack.PayloadIndex + 1];
            }

            // With exactly two payload bytes, Info stays null rather than empty.
            if (infoSize > 0)
            {
                this._info = new CByteArray(infoSize);
                this._info.SetData(nack.Data, nack.PayloadIndex + 2, infoSize);
            }
        }

        public virtual bool IsResponseFor(CommandIdentifier command)
        {
            if (this.Command == command)
                return true;
            return false;
        }

        /* Packet creation Utilities */
        public static AlmeLixPacket CreateBytePacket(CommandIdentifier command, byte val)
        {
            // Five bytes: four of framing plus one payload byte.
            AlmeLixPacket packet = new AlmeLixPacket(5, command);
            packet[packet.PayloadIndex] = val;
            packet.ComputePayloadSizeAndChecksum();
            return packet;
        }

        public static AlmeLixPacket CreateBooleanPacket(CommandIdentifier command, Boolean val)
        {
            return CreateBytePacket(command, (byte)(val ? 1 : 0));
        }

        public static AlmeLixPacket CreateByteArrayPacket(CommandIdentifier command, byte[] data, int len)
        {
            // data must hold at least len bytes, or Array.Copy throws.
            AlmeLixPacket packet = new AlmeLixPacket(MIN_PACKET_SIZE + len, command);
            Array.Copy(data, 0, packet.Data, packet.PayloadIndex, len);
            packet.ComputePayloadSizeAndChecksum();
            return packet;
        }

        public static AlmeLixPacket CreateGetTagInfoPacket(byte[] tagId, byte len)
        {
            // Payload is a tag-length byte followed by the tag ID. An 8-byte ID gives a 13-byte
            // packet with payload size 9.
            AlmeLixPacket packet = new AlmeLixPacket(5 + len, CommandIdentifier.GET_TAG_INFO);
            packet[packet.PayloadIndex] = len;
            Array.Copy(tagId, 0, packet.Data, packet.PayloadIndex+1, len);
            packet.ComputePayloadSizeAndChecksum();
            return packet;
        }

        public static AlmeLixPacket CreateSimpleCommandPacket(CommandIdentifier command)
        {
            AlmeLixPacket packet = new AlmeLixPacket(MIN_PACKET_SIZE, command);
            packet.ComputePayloadSizeAndChecksum();
            return packet;
        }

        public static AlmeLixPacket CreateStringPacket(CommandIdentifier command, string s)
        {
            // ASCII encodes one byte per character, so the payload is exactly s.Length bytes. A
            // null string throws here.
            AlmeLixPacket packet = new AlmeLixPacket(MIN_PACKET_SIZE + s.Length, command);
            ASCIIEncoding ascii = new ASCIIEncoding();
            byte[] data = ascii.GetBytes(s);
            int len = packet.PayloadSize;
            Array.Copy(data, 0, packet.Data, packet.PayloadIndex, len);
            packet.ComputePayloadSizeAndChecksum();
            return packet;
        }

        public static AlmeLixPacket CreateUShortPacket(CommandIdentifier command, UInt16 val)
        {
            // Payload is the value as two big-endian bytes, so 6 = 4 + 2.
            AlmeLixPacket packet = new AlmeLixPacket(6, command);
            byte[] data = packet.Data;
            GetWord(val, data, packet.PayloadIndex);
            packet.ComputePayloadSizeAndChecksum();
            return packet;
        }

        public static AlmeLixPacket CreateReadBlockPacket(byte[] tagId, byte len, byte blockIndex)
        {
            // Payload is [len, tagId (len bytes), blockIndex]. The 6 is the framing plus the
            // length and index bytes.
            AlmeLixPacket packet = new AlmeLixPacket(6 + len, CommandIdentifier.READ_BLOCK);
            byte[] data = packet.Data;
            packet[packet.PayloadIndex] = len;
            Array.Copy(tagId, 0, data, packet.PayloadIndex + 1, len);
            packet[packet.PayloadIndex + 1 + len] = blockIndex;
            packet.ComputePayloadSizeAndChecksum();
            return packet;
        }

        public static AlmeLixPacket CreateReadBlocksPacket(byte[] tagId, byte len, byte blockIndex, byte blockCount)
        {
            // Same layout as READ_BLOCK, with blockCount appended after blockIndex.
            AlmeLixPacket packet = new AlmeLixPacket(7 + len, CommandIdentifier.READ_BLOCKS);
            byte[] data = packet.Data;
            packet[packet.PayloadIndex] = len;
            Array.Copy(tagId, 0, data, packet.PayloadIndex + 1, len);
            packet[packet.PayloadIndex + 1 + len] = blockIndex;
            packet[packet.PayloadIndex + 2 + len] = blockCount;
            packet.ComputePayloadSizeAndChecksum();
            return packet;
        }

        public static AlmeLixPacket CreateWriteBlockPacket(byte[] tagId, byte len, byte blockIndex, byte[] block, byte blockLen)
        {
            // Payload is [len, tagId, blockIndex, block]. blockLen is not sent on its own; it is
            // the payload size minus len minus 2.
            AlmeLixPacket packet = new AlmeLixPacket(6 + len + blockLen, CommandIdentifier.WRITE_BLOCK);
            byte[] data = packet.Data;
            packet[packet.PayloadIndex] = len;
            Array.Copy(tagId, 0, data, packet.PayloadIndex + 1, len);
            packet[packet.PayloadIndex + 1 + len] = blockIndex;
            Array.Copy(block, 0, data, packet.PayloadIndex + 2 + len, blockLen);
            packet.ComputePayloadSizeAndChecksum();
            return packet;
        }

        public static AlmeLixPacket CreateWriteBlocksPacket( byte[] tagId, byte len, byte blockIndex, byte blockCount, 
                byte[] block, byte blockLen )
	    {
		    // Payload is [len, tagId, blockIndex, blockCount, block]. The block length is the
		    // payload size minus len minus 3.
		    AlmeLixPacket packet = new AlmeLixPacket(7 + len + blockLen, CommandIdentifier.WRITE_BLOCKS);
		    byte[] data = packet.Data;
		    packet[packet.PayloadIndex] = len;
		    Array.Copy(tagId, 0, data, packet.PayloadIndex+1, len );
		    packet[packet.PayloadIndex + 1 + len] = blockIndex;
            packet[packet.PayloadIndex + 2 + len] = blockCount;
		    Array.Copy(block, 0, data, packet.PayloadIndex+3+len, blockLen);
		    packet.ComputePayloadSizeAndChecksum();
		    return packet;
	    }
    }
}
