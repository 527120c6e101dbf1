using AlmeLix.Commands;
using AlmeLix.Core;
using AlmeLix.Responses;

namespace AlmeLix.Utilities
{
    /// <summary>
    /// This queue holds raw received bytes and cuts them into packets. A packet is a command byte,
    /// a two-byte payload size, the payload, and then a checksum byte.
    /// </summary>
    internal class PacketQueue : ByteQueue
    {
        private readonly ResponseFactory _responseFactory;

        public ResponseFactory ResponseFactory
        {
            get { return _responseFactory; }
        }

        public PacketQueue(ResponseFactory responseFactory)
        {
            _responseFactory = responseFactory;
        }

        public AlmeLixPacket PopNextPacket()
        {
            // This only looks at packets starting at offset 0. Any garbage at the front blocks
            // parsing until Recover trims it.
            AlmeLixPacket packet = PeekPacket(0);
            if (packet == null)
            {
                // A buffer of 256 bytes or more with no packet at its head is unlikely to be
                // waiting on a partial packet, so it is logged as an error.
                if (Count >= AlmeLixPacket.MAX_PACKET_SIZE)
                {
                    Logging.Instance.Error("Invalid receive buffer: {0}", ToString());
                }
                return null;
            }

            // A packet that frames correctly is still rejected if no response type matches it or
            // its checksum is wrong.
            if (!IsValidPacket(packet))
            {
                Logging.Instance.Error("Invalid receive buffer: {0}", ToString());

                // do not modify the queue as each packet arrives byte by byte
                // very importan not to return a packet until we have an entire packet
                return null;
            }

            int packetSize = packet.PacketSize;
            // Bytes are removed only once the whole packet has been read and checked.
            int bytesRemoved = Pop(packetSize);
            if (bytesRemoved != packetSize)
            {
                Logging.Instance.Warn("Only removed {0} of {1} bytes from the ByteQueue", bytesRemoved, packetSize);
            }
            return packet;
        }

        public AlmeLixPacket PeekPacket(int index)
        {
            int count = Count;
            if (index < 0 || index >= count)
                return null;

            // This test is covered by the available check below when the index is 0. The minimum
            // packet size is 4 bytes.
            if (count < AlmeLixPacket.MIN_PACKET_SIZE)
                return null;

            int available = count - index;
            if (available < AlmeLixPacket.MIN_PACKET_SIZE) //min packet size is 4 bytes, not enough data is available
                return null;

            byte cmd;
            if (!Peek(index, out cmd))
                return null;

            if (!AlmeLixCommand.IsValidCommand(cmd))
                return null;

            byte sizeHigh;
            if (!Peek(index + 1, out sizeHigh))
                return null;

            byte sizeLow;
            if (!Peek(index + 2, out sizeLow))
                return null;

            // The size is formed from the byte at index+1 and the byte at index+2.
            ushort payloadSize = AlmeLixPacket.MakeWord(sizeHigh, sizeLow);

            if (payloadSize > AlmeLixPacket.MAX_PAYLOAD_SIZE)
                return null;

            // Four bytes of overhead are added. For example, a payload of 10 makes a 14-byte
            // packet.
            int packetSize = payloadSize + AlmeLixPacket.MIN_PACKET_SIZE;
            // This compares against the whole count rather than count minus index, so at a nonzero
            // index the PeekRange check below is what catches a short read.
            if (count < packetSize)
                return null;

            byte checksum;
            if (!Peek(index + 3 + payloadSize, out checksum))
                return null;

            AlmeLixPacket packet = new AlmeLixPacket(packetSize);
            int bytesRead = PeekRange(packet.Data, index, packetSize);
            packet.Command = (CommandIdentifier) cmd;
            if (bytesRead != packetSize)
            {
                Logging.Instance.Warn("Only read {0} of {1} bytes of the packet", bytesRead, packetSize);
                return null;
            }

            return packet;
        }

        /// <summary>
        /// This scans every offset for valid packets, keeps the run of back-to-back packets that
        /// ends the buffer, and drops the bytes in front of it. It returns the number of bytes
        /// removed, which is 0 when the queue holds fewer than 4 bytes or no valid packet is found.
        /// </summary>
        public int Recover()
        {
            Logging.Instance.Trace("Tring to recover the PacketQueue");

            int bytesRemoved = 0;
            int count = Count;
            if (count < AlmeLixPacket.MIN_PACKET_SIZE)
                return 0;

            // we have a bunch of bytes and an invalid packet

            // simplest implementation, not necessarily the best, but tested and works

            // find all valid packets in the data stream

            // A slot for each byte, as any byte may start a valid packet.
            int[] offsets = new int[count];
            AlmeLixPacket[] packets = new AlmeLixPacket[count];
            int validPackets = 0;

            for (int i = 0; i < count; i++)
            {
                AlmeLixPacket packet = PeekPacket(i);
                if (packet != null)
                {
                    if (IsValidPacket(packet))
                    {
                        offsets[validPackets] = i;
                        packets[validPackets] = packet;
                        validPackets++;
                    }
                }
            }

            // well, we don't have even one.
            int offset = -1;
            if (validPackets == 0)
                return 0;

            // our current byte array has these valid packets

            // walk backwards and compute the last valid packet at the end of the stream

            // try to re-create the last packet at the end of the buffer
            offset = offsets[validPackets - 1];

            Logging.Instance.Trace("Last valid packet index: {0}", offset);
            // This walks backwards while each packet ends exactly where the next one begins. For
            // example, packets at offsets 3 and 9 chain when the packet at 3 is 6 bytes long.
            for (int i = validPackets - 1; i > 0; i--)
            {
                AlmeLixPacket packet = packets[i - 1];
                int currentOffset = offsets[i];
                int previousOffset = offsets[i - 1];
                int packetSize = packet.PacketSize;

                int computedOffset = previousOffset + packetSize;
                Logging.Instance.Trace("cur:{0} prev:{1} len:{2} comp:{3}", currentOffset, previousOffset, packetSize, computedOffset);
                // When there is a gap, the chain starts at the later packet, and everything before
                // it is discarded.
                if (computedOffset != currentOffset)
                {
                    // we found no trailing valid packet at the end of the stream
                    // we'll recover by ignoreing the beginning of the byte queue
                    offset = currentOffset;
                    Logging.Instance.Error("Computed index {0} != current index {1}", computedOffset, currentOffset);
                    break;
                }
                offset = previousOffset;
            }

            // here, we'll try to recover the packets at the end of the array
            // and crw off invalid bytes

            // get rid of all bytes prior

            Logging.Instance.Trace("Using packet found at index {0}", offset);
            // An offset of 0 means the buffer already starts on a packet, so nothing is popped.
            if (offset > 0)
            {
                CByteArray dbgArray = new CByteArray(offset);
                PeekRange(dbgArray, 0, offset);
                string dbgStr = dbgArray.ToString();

                bytesRemoved = Pop(offset);
                Logging.Instance.Warn("Removed {0} invalid bytes to recover the PacketQueue: {1}", bytesRemoved, dbgStr);
            }

            return bytesRemoved;
        }

        /// <summary>
        /// Async packets are accepted without any checksum or response check.
        /// </summary>
        public bool IsValidPacket(AlmeLixPacket packet)
        {
            if (packet == null)
                return false;

            bool isAsync = packet.IsAsyncPacket;
            AlmeLixResponse response = null;
            bool valid = false;

            if (isAsync)
            {
                valid = true;
            }
            else
            {
                // Only a packet that maps to a known response type gets its checksum compared.
                response = _responseFactory.GetResponse(packet, false);
                if (response != null)
                {
                    byte computedChecksum = packet.ComputeChecksum();
                    byte packetChecksum = packet.Checksum;
                    if (packetChecksum != computedChecksum)
                    {
                        Logging.Instance.Error("CRC {0} does not match computed CRC {1}", packetChecksum, computedChecksum);
                        valid = false;
                    }
                    else
                    {
                        valid = true;
                    }
                }
                else
                {
                    valid = false;
                }
            }

            return valid;
        }
    }
}
