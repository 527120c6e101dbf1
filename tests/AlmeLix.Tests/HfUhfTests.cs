/*
 * Exercises the HF block API and the UHF EPC API against scripted request and reply frames. The
 * frames use the same layout as the core tests: command, zero, length, payload, XOR checksum. HF
 * commands carry the tag as a length byte followed by its bytes least significant first, and their
 * replies begin with a six-byte timestamp and the echoed tag. UHF commands carry a memory bank, a
 * word offset and a word count before any data.
 */
using System;
using AlmeLix.Core;
using AlmeLix.Utilities;
using Xunit;

namespace AlmeLix.Tests
{
    /// <summary>
    /// HF tag blocks through AlmeLixHfApi and UHF EPC tags through AlmeLixUhfApi over the
    /// Bluetooth stand-in.
    /// </summary>
    public class HfUhfTests : LinkTest
    {
        /// <summary>
        /// The tag is shared by every HF command here. The test checks that sending it does not
        /// change its own byte order.
        /// </summary>
        private readonly RfidTag Tag = RfidTag.FromString("A1B2C3D4", Endianness.Msb);

        public HfUhfTests()
        {
            Connect();
        }

        [Fact]
        public void BlocksAreReadAndWritten()
        {
            AlmeLixHfApi hf = new AlmeLixHfApi(Session);
            ReadBlockEventArgs read = null;
            ReadBlocksEventArgs readMany = null;
            WriteBlockEventArgs written = null;
            WriteBlocksEventArgs writtenMany = null;
            hf.ReadBlockEvent += (s, e) => read = e;
            hf.ReadBlocksEvent += (s, e) => readMany = e;
            hf.WriteBlockEvent += (s, e) => written = e;
            hf.WriteBlocksEvent += (s, e) => writtenMany = e;
            GetTagInfoEventArgs info = null;
            hf.GetTagInfoEvent += (s, e) => info = e;

            hf.GetTagInfo(Tag);
            // The tag goes out as length 4 then D4 C3 B2 A1, so the payload length is 5.
            Expect(24, 0, 5, 4, 0xD4, 0xC3, 0xB2, 0xA1, 29);
            // Length 13 = six timestamp bytes + tag length + four tag bytes + bytes per block (4)
            // + block count (28).
            Reply(24, 0, 13, 26, 12, 13, 10, 30, 0, 4, 0xD4, 0xC3, 0xB2, 0xA1, 4, 28, 2);
            WaitFor(() => info != null);
            Assert.Equal(4, info.Response.BytesPerBlock);
            Assert.Equal(28, info.Response.BlockCount);

            // A reply too short for its tag id, or for the two fields after it, is marked invalid.
            foreach (byte[] shortReply in new[] { new byte[] { 24, 0, 2, 1, 2, 25 },
                new byte[] { 24, 0, 11, 26, 12, 13, 10, 30, 0, 4, 0xD4, 0xC3, 0xB2, 0xA1, 28 } })
            {
                // Resetting info lets each pass wait for its own reply.
                info = null;
                hf.GetTagInfo(Tag);
                Expect(24, 0, 5, 4, 0xD4, 0xC3, 0xB2, 0xA1, 29);
                Reply(shortReply);
                WaitFor(() => info != null);
                Assert.Equal(CommandStatus.InvalidPacket, info.Response.Status);
            }

            // The tag id goes out least significant byte first; the caller's tag keeps its order.
            hf.ReadBlock(Tag, 2);
            // The payload is the five tag bytes plus block index 2, giving length 6.
            Expect(18, 0, 6, 4, 0xD4, 0xC3, 0xB2, 0xA1, 2, 22);
            Assert.Equal("A1B2C3D4", Tag.ToString());
            // Length 16 = 6 timestamp + 5 tag + index + 4 data bytes; the data reads back as
            // 11223344.
            Reply(18, 0, 16, 26, 12, 13, 10, 30, 0, 4, 0xD4, 0xC3, 0xB2, 0xA1, 2, 0x11, 0x22, 0x33, 0x44, 75);
            WaitFor(() => read != null);
            Assert.True(read.Successful);
            Assert.Equal(2, read.Response.BlockIndex);
            Assert.Equal("11223344", read.Response.BlockData.ToString());

            hf.ReadBlocks(Tag, 2, 2);
            // Start block 2 and count 2 follow the tag, for length 7. The reply carries 2×4 = 8
            // data bytes, for length 21.
            Expect(19, 0, 7, 4, 0xD4, 0xC3, 0xB2, 0xA1, 2, 2, 20);
            Reply(19, 0, 21, 26, 12, 13, 10, 30, 0, 4, 0xD4, 0xC3, 0xB2, 0xA1, 2, 2, 1, 2, 3, 4, 5, 6, 7, 8, 1);
            WaitFor(() => readMany != null);
            Assert.Equal(2, readMany.Response.BlockCount);
            Assert.Equal("0102030405060708", readMany.Response.BlockData.ToString());

            hf.WriteBlock(Tag, 3, new CByteArray(new byte[] { 5, 6, 7, 8 }));
            // Length 10 = 5 tag + index 3 + four data bytes.
            Expect(21, 0, 10, 4, 0xD4, 0xC3, 0xB2, 0xA1, 3, 5, 6, 7, 8, 16);
            Reply(21, 0, 16, 26, 12, 13, 10, 30, 0, 4, 0xD4, 0xC3, 0xB2, 0xA1, 3, 5, 6, 7, 8, 5);
            WaitFor(() => written != null);
            Assert.True(written.Successful);
            Assert.Equal(3, written.Response.BlockIndex);

            hf.WriteBlocks(Tag, 3, 2, new CByteArray(new byte[] { 1, 2, 3, 4, 5, 6, 7, 8 }));
            // Length 15 = 5 tag + start 3 + count 2 + eight data bytes.
            Expect(22, 0, 15, 4, 0xD4, 0xC3, 0xB2, 0xA1, 3, 2, 1, 2, 3, 4, 5, 6, 7, 8, 16);
            Reply(22, 0, 21, 26, 12, 13, 10, 30, 0, 4, 0xD4, 0xC3, 0xB2, 0xA1, 3, 2, 1, 2, 3, 4, 5, 6, 7, 8, 5);
            WaitFor(() => writtenMany != null);
            Assert.Equal(2, writtenMany.Response.BlockCount);
        }

        [Fact]
        public void BlockPropertiesAreSetAndRead()
        {
            AlmeLixHfApi hf = new AlmeLixHfApi(Session);
            int set = 0;
            BlockIndexEventArgs index = null;
            BlockCountEventArgs count = null;
            BlockDataEventArgs data = null;
            // A failure adds 100, so reaching exactly 3 needs all three Set replies to succeed.
            hf.SetPropertyEvent += (s, e) => set += e.Successful ? 1 : 100;
            hf.BlockIndexEvent += (s, e) => index = e;
            hf.BlockCountEvent += (s, e) => count = e;
            hf.BlockDataEvent += (s, e) => data = e;

            hf.SetBlockIndex(2);
            // Property ids are 12 for block index, 14 for block count and 13 for block data; the
            // one-byte value follows.
            Expect(8, 0, 3, 0, 12, 2, 5);
            Reply(8, 0, 2, 0, 12, 6);
            hf.SetBlockCount(3);
            Expect(8, 0, 3, 0, 14, 3, 6);
            Reply(8, 0, 2, 0, 14, 4);
            hf.SetBlockData(new byte[] { 1, 2, 3, 4 });
            // Four data bytes after the two-byte id give length 6.
            Expect(8, 0, 6, 0, 13, 1, 2, 3, 4, 7);
            Reply(8, 0, 2, 0, 13, 7);
            WaitFor(() => set == 3);

            hf.GetBlockIndex();
            Expect(9, 0, 2, 0, 12, 7);
            Reply(9, 0, 3, 0, 12, 2, 4);
            hf.GetBlockCount();
            Expect(9, 0, 2, 0, 14, 5);
            Reply(9, 0, 3, 0, 14, 3, 7);
            hf.GetBlockData();
            Expect(9, 0, 2, 0, 13, 6);
            Reply(9, 0, 6, 0, 13, 1, 2, 3, 4, 6);
            WaitFor(() => index != null && count != null && data != null);
            Assert.Equal(2, index.Property.Value);
            Assert.Equal(3, count.Property.Value);
            Assert.Equal("01020304", data.Property.BlockData.ToString());

            // Block data given as a CByteArray counts its bytes as a byte[] does.
            Assert.Equal(10, data.Property.GetPacketSize(new CByteArray(new byte[] { 1, 2, 3, 4 })));
        }

        [Fact]
        public void EpcTagsAreReadWrittenLockedAndKilled()
        {
            AlmeLixUhfApi uhf = new AlmeLixUhfApi(Session);
            EpcReadTagEventArgs read = null;
            int written = 0;
            bool locked = false, password = false;
            EpcKillTagEventArgs killed = null;
            uhf.EpcReadTagEvent += (s, e) => read = e;
            // Each success adds 1 and a failure 100, so a total of 2 means both writes succeeded.
            uhf.EpcWriteTagEvent += (s, e) => written += e.Successful ? 1 : 100;
            uhf.EpcLockEvent += (s, e) => locked = e.Successful;
            uhf.EpcSetKillPasswordEvent += (s, e) => password = e.Successful;
            uhf.EpcKillTagEvent += (s, e) => killed = e;

            uhf.EpcRead(EpcMemoryBank.User, 2, 1);
            // The User bank goes out as 3, then word offset 2 and word count 1.
            Expect(55, 0, 3, 3, 2, 1, 52);
            Reply(55, 0, 2, 0x12, 0x34, 19);
            WaitFor(() => read != null);
            Assert.True(read.Successful);
            // Offset 3 skips the command, zero and length bytes, leaving the two payload bytes.
            Assert.Equal("12-34", BitConverter.ToString(read.Response.Packet.Data, 3, 2));

            uhf.EpcWrite(EpcMemoryBank.User, 0, 1, new CByteArray(new byte[] { 0xAB, 0xCD }));
            Expect(54, 0, 5, 3, 0, 1, 0xAB, 0xCD, 87);
            // The tag id goes to the EPC bank from word 2, most significant byte first.
            uhf.EpcWriteTagId(RfidTag.FromString("D4C3B2A1", Endianness.Lsb));
            // This frame is bank 1, word 2, count 2 words, then the tag bytes. Read from
            // "D4C3B2A1" as least significant first, the tag is sent as A1 B2 C3 D4.
            Expect(54, 0, 7, 1, 2, 2, 0xA1, 0xB2, 0xC3, 0xD4, 52);
            // Both acknowledgements arrive in one read and answer the two pending writes in order.
            Reply(54, 0, 0, 54, 54, 0, 0, 54);
            WaitFor(() => written == 2);

            uhf.EpcLock(0x000C0300);
            // The lock mask goes out as four bytes, high first: 0x000C0300 → 0,0C,03,00.
            Expect(56, 0, 4, 0, 0x0C, 0x03, 0x00, 51);
            Reply(56, 0, 0, 56);
            uhf.EpcSetKillPassword(new CByteArray(new byte[] { 5, 6, 7, 8 }));
            Expect(57, 0, 4, 5, 6, 7, 8, 49);
            Reply(57, 0, 0, 57);
            WaitFor(() => locked && password);

            // A NACK for the kill reaches the kill event as a failure.
            uhf.EpcKill(new CByteArray(new byte[] { 1, 2, 3, 4 }));
            Expect(58, 0, 4, 1, 2, 3, 4, 58);
            // The NACK names command 58 (kill) and status 1; checksum 31^2^58^1 = 38.
            Reply(31, 0, 2, 58, 1, 38);
            WaitFor(() => killed != null);
            Assert.False(killed.Successful);
            Assert.Equal(CommandStatus.Failed, killed.Nack.Status);
        }
    }
}
