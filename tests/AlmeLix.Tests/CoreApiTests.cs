/*
 * Drives the core reader API end to end. Each test subscribes to API events, issues a command,
 * matches the request frame, feeds reply bytes and waits for the event. The frames share one
 * layout: a command byte, a zero, a payload length, the payload, and a checksum equal to the XOR
 * of every earlier byte. For example, 35,0,8,100,1,0,2,1,0,0,15 XORs to 66. The tests cover how
 * replies reach events, including NACKs, unsolicited replies and replies split or joined across
 * reads.
 */
using System;
using AlmeLix.Core;
using AlmeLix.Responses;
using AlmeLix.Utilities;
using Xunit;

namespace AlmeLix.Tests
{
    /// <summary>
    /// Reader commands, replies and settings through AlmeLixCoreApi over the Bluetooth stand-in.
    /// </summary>
    public class CoreApiTests : LinkTest
    {
        protected readonly AlmeLixCoreApi Api;

        /// <summary>
        /// xUnit builds a new instance for each test, so every test gets its own connection and its
        /// own API.
        /// </summary>
        public CoreApiTests()
        {
            Connect();
            Api = new AlmeLixCoreApi(Session);
        }

        [Fact]
        public void CommandRepliesReachTheirEvents()
        {
            // Each handler keeps its event args, so the WaitFor condition and the asserts can read
            // them after the reply arrives.
            ResponseEventArgs noOp = null, heartBeat = null;
            Api.NoOpEvent += (s, e) => noOp = e;
            Api.HeartBeatEvent += (s, e) => heartBeat = e;

            // Successful here is the send status, which is known before any reply; the reply's own
            // success is checked on noOp below.
            Assert.True(Api.NoOp().Successful);
            Expect(0, 0, 0, 0);
            Reply(0, 0, 0, 0);
            WaitFor(() => noOp != null);
            Assert.True(noOp.Successful);

            // A NACK for the pending command reaches the same event as a failure.
            Api.HeartBeat();
            Expect(150, 0, 0, 150);
            // The NACK carries the refused command byte (150, HeartBeat) and a status byte, 1,
            // which the assert checks as Failed. Checksum: 31^2^150^1 = 138.
            Reply(31, 0, 2, 150, 1, 138);
            WaitFor(() => heartBeat != null);
            Assert.False(heartBeat.Successful);
            Assert.Equal(CommandStatus.Failed, heartBeat.Nack.Status);
        }

        [Fact]
        public void AHandlerPassedWithTheCommandGetsTheReplyInsteadOfTheApi()
        {
            // The handler is given to NoOp directly, so its NoOpEvent must fire while the
            // API-level subscriber stays silent.
            ResponseHandler handler = new ResponseHandler();
            bool toHandler = false, toApi = false;
            handler.NoOpEvent += (s, e) => toHandler = e.Successful;
            Api.NoOpEvent += (s, e) => toApi = true;

            Api.NoOp(handler);
            Expect(0, 0, 0, 0);
            Reply(0, 0, 0, 0);
            WaitFor(() => toHandler);
            // toApi is read only after toHandler is true, so the API event has had the same chance
            // to fire.
            Assert.False(toApi);
        }

        [Fact]
        public void ARefusedSendReportsFailure()
        {
            // With a null handler nothing is sent, so there is no Expect, and the status carries
            // the refusal text.
            SendStatus status = Api.NoOp(null);
            Assert.False(status.Successful);
            Assert.Equal("SendCommandAsync failed. Handler not specified", status.Message);
        }

        [Fact]
        public void ReadTagIdGivesTheTag()
        {
            RfidTagIdEventArgs got = null;
            Api.RfidTagIdEvent += (s, e) => got = e;
            Api.ReadTagId();
            Expect(1, 0, 0, 1);
            Reply(TagReply);
            WaitFor(() => got != null);
            Assert.True(got.Successful);
            // Command is set because the reply answers a pending ReadTagId; compare the
            // unsolicited case below, where it is null.
            Assert.NotNull(got.Command);
            Assert.Equal("A1B2C3D4", got.Response.RfidTag.ToString(Endianness.Msb));
            Assert.Equal(new DateTime(2026, 12, 13, 10, 30, 0), got.Response.Timestamp.ToDateTime());
        }

        [Fact]
        public void AScanOrAButtonTheReaderMakesItselfArrivesWithNoCommand()
        {
            RfidTagIdEventArgs scan = null;
            ButtonPressResponseEventArgs button = null;
            Api.RfidTagIdEvent += (s, e) => scan = e;
            Api.ButtonPressEvent += (s, e) => button = e;

            // Frame 112 is fed with no command pending, then the tag reply follows it.
            Reply(112, 0, 0, 112);
            Reply(TagReply);
            WaitFor(() => scan != null);
            // No command was pending, so the tag event arrives with a null Command.
            Assert.Null(scan.Command);
            Assert.Equal("A1B2C3D4", scan.Response.RfidTag.ToString(Endianness.Msb));

            // A frame with command byte 255 arriving on its own raises ButtonPressEvent.
            Reply(255, 0, 0, 255);
            WaitFor(() => button != null);
            Assert.IsType<ButtonPressResponse>(button.Response);
        }

        [Fact]
        public void StatusAndBluetoothNameComeFromTheReader()
        {
            StatusEventArgs status = null;
            BluetoothNameEventArgs name = null;
            bool nameSet = false, pinSet = false;
            Api.StatusEvent += (s, e) => status = e;
            Api.GetBluetoothNameEvent += (s, e) => name = e;
            Api.SetBluetoothNameEvent += (s, e) => nameSet = e.Successful;
            Api.SetBluetoothPinEvent += (s, e) => pinSet = e.Successful;

            Api.GetStatus();
            Expect(35, 0, 0, 35);
            Reply(35, 0, 8, 100, 1, 0, 2, 1, 0, 0, 15, 66);
            WaitFor(() => status != null);
            Assert.Equal(100, status.Response.BatteryLevel);
            Assert.Equal("1.0", status.Response.HardwareVersion);
            Assert.Equal("2.1.0.15", status.Response.FirmwareVersion);

            Api.GetBluetoothName();
            Expect(67, 0, 0, 67);
            // The six payload bytes become the name; 96 is their XOR with 67 and 6.
            Reply(67, 0, 6, 82, 101, 97, 100, 101, 114, 96);
            WaitFor(() => name != null);
            Assert.Equal("Reader", name.Response.Name);

            Api.SetBluetoothName("Wedge");
            // The name goes out as length 5 with one byte per character, and likewise the PIN
            // below as length 4.
            Expect(66, 0, 5, 87, 101, 100, 103, 101, 19);
            Reply(66, 0, 0, 66);
            Api.SetBluetoothPin("1234");
            Expect(64, 0, 4, 49, 50, 51, 52, 64);
            Reply(64, 0, 0, 64);
            WaitFor(() => nameSet && pinSet);
        }

        [Fact]
        public void APropertyIsSetAndReadBack()
        {
            SetPropertyEventArgs set = null;
            DuplicateEliminationEventArgs got = null;
            Api.SetPropertyEvent += (s, e) => set = e;
            Api.DuplicateEliminationEvent += (s, e) => got = e;

            Api.SetDuplicateElimination(1500);
            // The payload is property id 0,2 and then 1500 as two bytes, high first: 5*256+220 =
            // 1500.
            Expect(8, 0, 4, 0, 2, 5, 220, 215);
            // The SetProperty acknowledgement echoes only the property id, which is how Property
            // is filled.
            Reply(8, 0, 2, 0, 2, 8);
            WaitFor(() => set != null);
            Assert.True(set.Successful);
            Assert.Equal(PropertyIdentifier.DuplicateElimination, set.Response.Property);

            Api.GetDuplicateElimination();
            Expect(9, 0, 2, 0, 2, 9);
            // The Get reply repeats the property id and value. Its checksum differs from the Set
            // request (214 vs 215) only because the command byte is 9, not 8.
            Reply(9, 0, 4, 0, 2, 5, 220, 214);
            WaitFor(() => got != null);
            Assert.Equal(1500, got.Property.Value);
        }

        [Fact]
        public void TwoPendingGetsDoNotTakeEachOthersReplies()
        {
            DuplicateEliminationEventArgs duplicate = null;
            ContinuousScanEnabledEventArgs scanning = null;
            Api.DuplicateEliminationEvent += (s, e) => duplicate = e;
            Api.ContinuousScanEnabledEvent += (s, e) => scanning = e;

            Api.GetDuplicateElimination();
            Api.GetContinuousScanEnabled();
            // Both requests are written back to back, so their frames are matched as one run of
            // bytes.
            Expect(9, 0, 2, 0, 2, 9, 9, 0, 2, 0, 0, 11);
            // The second get is answered first; then the first is refused with its id.
            Reply(9, 0, 3, 0, 0, 1, 11);
            // The NACK names command 9, status 0x51 and property 0,2. The property id is what
            // routes the failure to the duplicate-elimination event, not the continuous-scan one.
            Reply(31, 0, 4, 9, 0x51, 0, 2, 65);
            WaitFor(() => duplicate != null && scanning != null);
            Assert.True(scanning.Property.BooleanValue);
            Assert.False(duplicate.Successful);
            Assert.Equal(CommandStatus.InvalidProperty, duplicate.Nack.Status);
        }

        [Fact]
        public void TheClockIsSetAndRead()
        {
            bool set = false;
            TimestampEventArgs got = null;
            Api.SetPropertyEvent += (s, e) => set = e.Successful;
            Api.TimestampEvent += (s, e) => got = e;

            Api.SetTimestamp(new AlmeLixTimestamp(new DateTime(2026, 12, 13, 10, 30, 0)));
            // The timestamp is six bytes, in the order year within the century (26), month, day,
            // hour, minute, second, after property id 0,3.
            Expect(8, 0, 8, 0, 3, 26, 12, 13, 10, 30, 0, 12);
            Reply(8, 0, 2, 0, 3, 9);
            WaitFor(() => set);

            Api.GetTimestamp();
            Expect(9, 0, 2, 0, 3, 8);
            Reply(9, 0, 8, 0, 3, 26, 12, 13, 10, 30, 0, 13);
            WaitFor(() => got != null);
            Assert.Equal(new DateTime(2026, 12, 13, 10, 30, 0), got.Property.Timestamp.ToDateTime());
        }

        [Fact]
        public void StoredEntriesAreCountedReadAndCleared()
        {
            EntryCountEventArgs count = null;
            EntryEventArgs entry = null;
            bool cleared = false;
            Api.EntryCountEvent += (s, e) => count = e;
            Api.EntryEvent += (s, e) => entry = e;
            Api.ClearEntriesEvent += (s, e) => cleared = e.Successful;

            Api.GetEntryCount();
            Expect(96, 0, 0, 96);
            // The count is two bytes, high first: 0,3 is 3.
            Reply(96, 0, 2, 0, 3, 97);
            WaitFor(() => count != null);
            Assert.Equal(3, count.Response.Count);

            Api.GetEntry(1);
            Expect(97, 0, 2, 0, 1, 98);
            // The entry payload is a six-byte timestamp, tag length 4, the tag bytes least
            // significant first (D4 C3 B2 A1 reads as A1B2C3D4), then block data 7.
            Reply(97, 0, 12, 26, 12, 13, 10, 30, 0, 4, 0xD4, 0xC3, 0xB2, 0xA1, 7, 101);
            WaitFor(() => entry != null);
            Assert.Equal("A1B2C3D4", entry.Response.RfidTag.ToString(Endianness.Msb));
            Assert.Equal(7, entry.Response.BlockData);

            Api.ClearEntries();
            Expect(98, 0, 0, 98);
            Reply(98, 0, 0, 98);
            WaitFor(() => cleared);
        }

        [Fact]
        public void RepliesAreCutFromTheByteStreamWhole()
        {
            int noOps = 0, beeps = 0, heartBeats = 0;
            StatusEventArgs status = null;
            Api.NoOpEvent += (s, e) => noOps++;
            Api.BeepEvent += (s, e) => beeps++;
            // A failed heartbeat adds 100, so the count equals exactly 1 only if a single
            // successful reply was handled.
            Api.HeartBeatEvent += (s, e) => heartBeats += e.Successful ? 1 : 100;
            Api.StatusEvent += (s, e) => status = e;

            // A reply split over two reads is handled once it is whole.
            Api.GetStatus();
            Expect(35, 0, 0, 35);
            // Only 5 of the 12 bytes arrive, so after the sleep the status must still be null.
            Reply(35, 0, 8, 100, 1);
            AlmeLixCoreApi.Sleep(200);
            Assert.Null(status);
            Reply(0, 2, 1, 0, 0, 15, 66);
            WaitFor(() => status != null);

            // Two replies in one read, after bytes that begin no packet.
            Api.NoOp();
            Api.Beep(BeepType.High);
            // The two 0xEE bytes are skipped, then 0,0,0,0 answers NoOp and 3,0,0,3 answers Beep
            // in the same read.
            Reply(0xEE, 0xEE, 0, 0, 0, 0, 3, 0, 0, 3);
            WaitFor(() => noOps == 1 && beeps == 1);

            // A reply with a bad checksum is dropped; the good one after it is handled.
            Api.HeartBeat();
            // The last byte is 0, not the XOR 150, so this frame is dropped and only the next one
            // counts.
            Reply(150, 0, 0, 0);
            Reply(150, 0, 0, 150);
            WaitFor(() => heartBeats == 1);
            AlmeLixCoreApi.Sleep(100);
            Assert.Equal(1, heartBeats);

            // A full-size reply spoilt on the way, its last part read with fifty NoOp replies: every
            // zero starts a packet, and the queue recovers from more than 256 of them.
            byte[] spoilt = new byte[200], rest = new byte[256];
            // Command 19 with length 252 makes one frame of 3+252+1 = 256 bytes. It spans all 200
            // spoilt bytes and rest[0..55].
            spoilt[0] = 19;
            spoilt[2] = 252;
            // This is the frame's last byte. Its checksum is 1 while the XOR is 19^252 = 239, so
            // the frame fails, and rest[56..255] leaves 200 zeros, fifty 0,0,0,0 frames.
            rest[55] = 1;
            Reply(spoilt);
            AlmeLixCoreApi.Sleep(100);
            Reply(rest);
            Api.NoOp();
            Expect(0, 0, 0, 0);
            Reply(0, 0, 0, 0);
            // The count must still reach exactly 2 after the earlier single NoOp, proving the
            // reader keeps matching replies after the spoilt run.
            WaitFor(() => noOps == 2);
        }
    }
}
