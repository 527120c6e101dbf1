// Stand-in for the RFID reader device. The library reaches the real reader over a Bluetooth serial
// link; here the reader listens on TCP instead and answers the same packet protocol.
//
// Usage: mono AlmeLixReader.exe HOST:PORT
// A hex tag id typed on standard input (most significant byte first, e.g. E0040100A1B2C3D4) is a
// scan: it becomes the tag in the field, is kept as an entry, and is sent to the connected client
// as the async marker followed by a GET_TAG_ID reply. A line "button" sends a button press.
//
// Each tag scanned keeps its memory while the stand-in runs: 28 HF blocks of 4 bytes, all zero at
// first, which GET_TAG_INFO and the block commands name by tag id; and the EPC banks (reserved:
// kill and access password; EPC: the tag's id from word 2; TID; user), which the EPC commands read
// and write on the tag in the field. Writing the EPC bank from word 2 changes the tag's id. KILL
// with the stored kill password takes the tag out of the field until it is scanned again.
//
// Packet: [0] command id, [1..2] payload size big-endian, payload, last byte the XOR of every byte
// before it.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace AlmeLixReader
{
    internal static class Reader
    {
        // Command ids (CommandIdentifier.cs).
        const byte NO_OP = 0, GET_TAG_ID = 1, BEEP = 3, SET_PROPERTY = 8, GET_PROPERTY = 9,
            SAVE_PROPERTIES = 16, LOAD_PROPERTIES = 17, READ_BLOCK = 18, READ_BLOCKS = 19,
            WRITE_BLOCK = 21, WRITE_BLOCKS = 22, GET_TAG_INFO = 24, NACK = 31, GET_STATUS = 35,
            SET_SCANNING = 50, WRITE_UHF = 54, READ_UHF = 55, LOCK_UHF = 56, SET_KILL_PWD = 57, KILL = 58,
            SET_BT_PIN = 64, SET_BT_NAME = 66, GET_BT_NAME = 67, GET_ENTRY_COUNT = 96, GET_ENTRY = 97,
            CLEAR_ENTRIES = 98, ASYNC_PACKET = 112, FACTORY_RESET = 116, BEGIN_COMMANDS = 128,
            END_COMMANDS = 136, POWER_DOWN = 145, TURN_OFF_BT = 146, TURN_ON_BT = 147,
            HEARTBEAT = 150, ENABLE_CHANNEL = 151, BUTTON = 255;

        // Status codes (CommandStatus.cs).
        const byte ST_FAILED = 0x01, ST_NOT_IMPLEMENTED = 0x03, ST_NOT_PERMITTED = 0x06,
            ST_CHECKSUM_FAILED = 0x07, ST_INVALID_PROPERTY = 0x51, ST_INVALID_VALUE = 0x52,
            ST_INVALID_INDEX = 0x53, ST_TAG_BLOCK_COUNT_EXCEEDED = 0x54;

        // Property ids (PropertyIdentifier in AlmeLix.cs).
        const ushort PROP_VERSION_INFO = 0x17, PROP_BOOTLOADER_VERSION = 0x18;

        // The reader's own fields.
        const byte BATTERY = 100;
        const byte HW_MAJOR = 1, HW_MINOR = 0;
        const byte FW_MAJOR = 2, FW_MINOR = 1, FW_BRANCH = 0;
        const ushort FW_BUILD = 15;
        const byte BL_MAJOR = 1, BL_MINOR = 0, BL_BRANCH = 0;
        const ushort BL_BUILD = 3;

        // A tag's memory.
        const byte BYTES_PER_BLOCK = 4, BLOCK_COUNT = 28;
        const int RESERVED_BANK = 0, EPC_BANK = 1, EPC_ID_AT = 4; // the id from word 2, MSB first
        static readonly int[] BankSizes = { 8, 0, 8, 64 };       // the EPC bank is sized to the id

        class Tag
        {
            public readonly int IdLength;
            public readonly byte[] Blocks = new byte[BYTES_PER_BLOCK * BLOCK_COUNT];
            public readonly byte[][] Banks = new byte[BankSizes.Length][];

            public Tag(byte[] idMsbFirst)
            {
                IdLength = idMsbFirst.Length;
                for (int b = 0; b < Banks.Length; b++) Banks[b] = new byte[BankSizes[b]];
                Banks[EPC_BANK] = new byte[EPC_ID_AT + (IdLength + 1) / 2 * 2];
                Array.Copy(idMsbFirst, 0, Banks[EPC_BANK], EPC_ID_AT, IdLength);
            }

            // The id as the packets carry it, least significant byte first.
            public byte[] IdLsbFirst()
            {
                byte[] id = Slice(Banks[EPC_BANK], EPC_ID_AT, IdLength);
                Array.Reverse(id);
                return id;
            }
        }

        class Entry
        {
            public byte[] Timestamp; // 6 bytes: year within century, month, day, hour, minute, second
            public Tag Tag;
        }

        static readonly object _lock = new object();
        static Stream _client;                       // the connected client, or null
        static string _btName = "AlmeLixReader";
        static string _btPin = "0000";
        static readonly Dictionary<ushort, byte[]> _properties = new Dictionary<ushort, byte[]>();
        static readonly List<Entry> _entries = new List<Entry>();
        static readonly List<Tag> _tags = new List<Tag>();
        static Entry _lastScan;                      // the last scan, while its tag is in the field
        static string _reply;                        // what the current request was answered with

        static int Main(string[] args)
        {
            IPEndPoint endPoint;
            if (args.Length != 1 || (endPoint = ParseEndPoint(args[0])) == null)
            {
                Console.Error.WriteLine("usage: AlmeLixReader HOST:PORT");
                return 2;
            }

            // Read-only properties a reader has from the factory, in the layout their property
            // classes read (value bytes after the 2-byte property id).
            _properties[PROP_VERSION_INFO] = new byte[] {
                HW_MAJOR, HW_MINOR, FW_MAJOR, FW_MINOR, FW_BRANCH, (byte)(FW_BUILD >> 8), (byte)FW_BUILD };
            _properties[PROP_BOOTLOADER_VERSION] = new byte[] {
                BL_MAJOR, BL_MINOR, BL_BRANCH, (byte)(BL_BUILD >> 8), (byte)BL_BUILD };

            TcpListener listener = new TcpListener(endPoint);
            listener.Start();
            Console.WriteLine("listening on {0}", endPoint);

            Thread input = new Thread(ReadInput);
            input.IsBackground = true;
            input.Start();

            while (true)
            {
                TcpClient tcp = listener.AcceptTcpClient();
                tcp.NoDelay = true;
                Console.WriteLine("connected {0}", tcp.Client.RemoteEndPoint);
                try
                {
                    Serve(tcp.GetStream());
                }
                catch (IOException) { }
                catch (SocketException) { }
                catch (ObjectDisposedException) { }
                lock (_lock) { _client = null; }
                tcp.Close();
                Console.WriteLine("disconnected");
            }
        }

        static IPEndPoint ParseEndPoint(string s)
        {
            int colon = s.LastIndexOf(':');
            if (colon <= 0) return null;
            IPAddress address;
            int port;
            string host = s.Substring(0, colon);
            if (!int.TryParse(s.Substring(colon + 1), out port) || port <= 0 || port > 65535) return null;
            if (!IPAddress.TryParse(host, out address))
            {
                try
                {
                    IPAddress[] all = Dns.GetHostAddresses(host);
                    if (all.Length == 0) return null;
                    address = all[0];
                }
                catch (SocketException) { return null; }
            }
            return new IPEndPoint(address, port);
        }

        // ---------------------------------------------------------------- connection

        static void Serve(NetworkStream stream)
        {
            lock (_lock) { _client = stream; }
            List<byte> buffer = new List<byte>();
            byte[] chunk = new byte[1024];
            while (true)
            {
                int n = stream.Read(chunk, 0, chunk.Length);
                if (n <= 0) return;
                for (int i = 0; i < n; i++) buffer.Add(chunk[i]);

                // Take every complete packet out of the buffer.
                while (buffer.Count >= 4)
                {
                    int total = 4 + ((buffer[1] << 8) | buffer[2]);
                    if (buffer.Count < total) break;
                    byte[] packet = buffer.GetRange(0, total).ToArray();
                    buffer.RemoveRange(0, total);
                    Handle(packet);
                }
            }
        }

        static void Handle(byte[] packet)
        {
            byte cmd = packet[0];
            byte[] payload = new byte[packet.Length - 4];
            Array.Copy(packet, 3, payload, 0, payload.Length);
            lock (_lock)
            {
                _reply = "no reply";
                try { Answer(cmd, payload, Checksum(packet, packet.Length - 1) == packet[packet.Length - 1]); }
                finally { Console.WriteLine("request {0} payload {1}: {2}", cmd, Hex(payload), _reply); }
            }
        }

        // Call with _lock held.
        static void Answer(byte cmd, byte[] payload, bool checksumOk)
        {
            if (!checksumOk)
            {
                Nack(cmd, ST_CHECKSUM_FAILED);
                return;
            }

            switch (cmd)
            {
                case NO_OP: case HEARTBEAT: case BEGIN_COMMANDS: case END_COMMANDS: case BEEP:
                case FACTORY_RESET: case POWER_DOWN: case SAVE_PROPERTIES: case LOAD_PROPERTIES:
                case TURN_ON_BT: case TURN_OFF_BT: case ENABLE_CHANNEL: case SET_SCANNING:
                    Send(cmd);
                    break;

                case GET_PROPERTY:
                    {
                        byte[] value;
                        if (payload.Length != 2)
                            Nack(cmd, ST_INVALID_VALUE, payload);
                        else if (!_properties.TryGetValue(Word(payload), out value))
                            Nack(cmd, ST_INVALID_PROPERTY, payload);
                        else
                            Send(cmd, Concat(payload, value));
                    }
                    break;

                case SET_PROPERTY:
                    if (payload.Length < 2)
                        Nack(cmd, ST_INVALID_VALUE, payload);
                    else
                    {
                        byte[] value = new byte[payload.Length - 2];
                        Array.Copy(payload, 2, value, 0, value.Length);
                        _properties[Word(payload)] = value;
                        Send(cmd, payload[0], payload[1]);
                    }
                    break;

                case GET_TAG_ID:
                    if (_lastScan == null) Nack(cmd, ST_FAILED);
                    else Send(cmd, TagPayload(_lastScan));
                    break;

                case GET_STATUS:
                    Send(cmd, BATTERY, HW_MAJOR, HW_MINOR, FW_MAJOR, FW_MINOR, FW_BRANCH,
                        (byte)(FW_BUILD >> 8), (byte)FW_BUILD);
                    break;

                case GET_BT_NAME:
                    Send(cmd, Encoding.ASCII.GetBytes(_btName));
                    break;

                case SET_BT_NAME:
                    _btName = Encoding.ASCII.GetString(payload);
                    Send(cmd);
                    break;

                case SET_BT_PIN:
                    _btPin = Encoding.ASCII.GetString(payload);
                    Send(cmd);
                    break;

                case GET_ENTRY_COUNT:
                    Send(cmd, (byte)(_entries.Count >> 8), (byte)_entries.Count);
                    break;

                case GET_ENTRY:
                    {
                        // one-based, as AlmeLixCoreApi.GetEntry documents it
                        int index = payload.Length == 2 ? Word(payload) : 0;
                        if (index < 1 || index > _entries.Count)
                            Nack(cmd, ST_INVALID_INDEX, payload);
                        else // the entry as GET_TAG_ID sends it, then one block-data byte (0)
                            Send(cmd, Concat(TagPayload(_entries[index - 1]), new byte[] { 0 }));
                    }
                    break;

                case CLEAR_ENTRIES:
                    _entries.Clear();
                    Send(cmd);
                    break;

                case GET_TAG_INFO: case READ_BLOCK: case READ_BLOCKS: case WRITE_BLOCK: case WRITE_BLOCKS:
                    AnswerBlocks(cmd, payload);
                    break;

                case READ_UHF: case WRITE_UHF: case LOCK_UHF: case SET_KILL_PWD: case KILL:
                    AnswerEpc(cmd, payload, _lastScan == null ? null : _lastScan.Tag);
                    break;

                default:
                    Nack(cmd, ST_NOT_IMPLEMENTED);
                    break;
            }
        }

        // ---------------------------------------------------------------- tag memory

        // Payload: tag id length, tag id least significant byte first, then but for GET_TAG_INFO the
        // block index, the block count (READ_BLOCKS, WRITE_BLOCKS) and the data (writes). The reply:
        // timestamp, tag id length, tag id, then bytes per block and block count (GET_TAG_INFO), or
        // block index, block count (several blocks) and the blocks read or written.
        // Call with _lock held.
        static void AnswerBlocks(byte cmd, byte[] payload)
        {
            bool several = cmd == READ_BLOCKS || cmd == WRITE_BLOCKS;
            bool write = cmd == WRITE_BLOCK || cmd == WRITE_BLOCKS;
            int at = payload.Length == 0 ? 1 : 1 + payload[0];
            int head = cmd == GET_TAG_INFO ? 0 : several ? 2 : 1;
            if (payload.Length < at + head)
            {
                Nack(cmd, ST_INVALID_VALUE);
                return;
            }
            byte[] id = Slice(payload, 1, payload[0]);
            Tag tag = FindTag(id);
            if (tag == null)
            {
                Nack(cmd, ST_FAILED);
                return;
            }
            byte[] reply = TagPayload(Now(), tag);
            if (cmd == GET_TAG_INFO)
            {
                Send(cmd, Concat(reply, new byte[] { BYTES_PER_BLOCK, BLOCK_COUNT }));
                return;
            }
            int index = payload[at], count = several ? payload[at + 1] : 1;
            int start = index * BYTES_PER_BLOCK, size = count * BYTES_PER_BLOCK;
            if (index >= BLOCK_COUNT)
                Nack(cmd, ST_INVALID_INDEX);
            else if (index + count > BLOCK_COUNT)
                Nack(cmd, ST_TAG_BLOCK_COUNT_EXCEEDED);
            else if (count == 0 || (write && payload.Length - at - head != size))
                Nack(cmd, ST_INVALID_VALUE);
            else
            {
                if (write) Array.Copy(payload, at + head, tag.Blocks, start, size);
                Send(cmd, Concat(reply, Slice(payload, at, head), Slice(tag.Blocks, start, size)));
            }
        }

        // READ_UHF payload: bank, word address, word count; WRITE_UHF the same, then the words.
        // SET_KILL_PWD and KILL: the 4-byte kill password. Call with _lock held.
        static void AnswerEpc(byte cmd, byte[] payload, Tag tag)
        {
            if (tag == null)
                Nack(cmd, ST_FAILED);
            else if (cmd == LOCK_UHF)
                Send(cmd);
            else if (cmd == SET_KILL_PWD || cmd == KILL)
            {
                byte[] reserved = tag.Banks[RESERVED_BANK];
                if (payload.Length != 4)
                    Nack(cmd, ST_INVALID_VALUE);
                else if (cmd == SET_KILL_PWD)
                {
                    Array.Copy(payload, 0, reserved, 0, 4);
                    Send(cmd);
                }
                else if (Hex(payload) != Hex(Slice(reserved, 0, 4)))
                    Nack(cmd, ST_NOT_PERMITTED);
                else
                {
                    _lastScan = null; // out of the field
                    Send(cmd);
                }
            }
            else if (payload.Length < 3 || payload[0] >= tag.Banks.Length)
                Nack(cmd, ST_INVALID_VALUE);
            else
            {
                byte[] bank = tag.Banks[payload[0]];
                int start = payload[1] * 2, size = payload[2] * 2;
                if (start + size > bank.Length)
                    Nack(cmd, ST_INVALID_INDEX);
                else if (cmd == READ_UHF)
                    Send(cmd, Slice(bank, start, size));
                else if (payload.Length - 3 < size)
                    Nack(cmd, ST_INVALID_VALUE);
                else
                {
                    Array.Copy(payload, 3, bank, start, size);
                    Send(cmd);
                }
            }
        }

        // The tag of that id (least significant byte first), or null if none was scanned.
        static Tag FindTag(byte[] idLsbFirst)
        {
            foreach (Tag tag in _tags)
                if (Hex(tag.IdLsbFirst()) == Hex(idLsbFirst)) return tag;
            return null;
        }

        // ---------------------------------------------------------------- scans

        static void ReadInput()
        {
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                line = line.Trim();
                if (line.Length == 0) continue;
                if (line == "button")
                {
                    lock (_lock)
                    {
                        bool pressed = Push(Build(BUTTON, new byte[0]));
                        Console.WriteLine("button{0}", pressed ? "" : " (no client)");
                    }
                    continue;
                }
                byte[] id = ParseHex(line);
                if (id == null)
                {
                    Console.Error.WriteLine("not a hex tag id: {0}", line);
                    continue;
                }
                byte[] idLsbFirst = (byte[])id.Clone();
                Array.Reverse(idLsbFirst);
                lock (_lock)
                {
                    Entry entry = new Entry();
                    entry.Timestamp = Now();
                    entry.Tag = FindTag(idLsbFirst);
                    if (entry.Tag == null) _tags.Add(entry.Tag = new Tag(id));
                    _lastScan = entry;
                    _entries.Add(entry);
                    bool sent = Push(Build(ASYNC_PACKET, new byte[0]), Build(GET_TAG_ID, TagPayload(entry)));
                    Console.WriteLine("scan {0}{1}", line.ToUpperInvariant(), sent ? "" : " (no client)");
                }
            }
        }

        static byte[] ParseHex(string s)
        {
            if (s.Length % 2 != 0 || s.Length / 2 > 255) return null;
            byte[] data = new byte[s.Length / 2];
            for (int i = 0; i < data.Length; i++)
            {
                if (!byte.TryParse(s.Substring(2 * i, 2), NumberStyles.AllowHexSpecifier,
                        CultureInfo.InvariantCulture, out data[i]))
                    return null;
            }
            return data;
        }

        static byte[] Now()
        {
            DateTime t = DateTime.Now;
            return new byte[] { (byte)(t.Year % 100), (byte)t.Month, (byte)t.Day,
                (byte)t.Hour, (byte)t.Minute, (byte)t.Second };
        }

        // timestamp (6), tag length, tag id least significant byte first
        static byte[] TagPayload(Entry e)
        {
            return TagPayload(e.Timestamp, e.Tag);
        }

        static byte[] TagPayload(byte[] timestamp, Tag tag)
        {
            return Concat(timestamp, new byte[] { (byte)tag.IdLength }, tag.IdLsbFirst());
        }

        // Sends packets the reader makes on its own; false when no client takes them.
        // Call with _lock held.
        static bool Push(params byte[][] packets)
        {
            if (_client == null) return false;
            try
            {
                foreach (byte[] packet in packets) Write(packet);
                return true;
            }
            catch (IOException) { }
            catch (ObjectDisposedException) { }
            return false;
        }

        // ---------------------------------------------------------------- packets

        // Call with _lock held.
        static void Send(byte cmd, params byte[] payload)
        {
            if (cmd != NACK) _reply = payload.Length == 0 ? "ack" : "reply " + Hex(payload);
            if (_client != null) Write(Build(cmd, payload));
        }

        // NACK: [31, size, failed command, status, info..., cs]. Call with _lock held.
        static void Nack(byte failed, byte status, params byte[] info)
        {
            _reply = string.Format("nack status 0x{0:X2}", status);
            Send(NACK, Concat(new byte[] { failed, status }, info));
        }

        static void Write(byte[] packet)
        {
            _client.Write(packet, 0, packet.Length);
        }

        static byte[] Build(byte cmd, byte[] payload)
        {
            byte[] packet = new byte[payload.Length + 4];
            packet[0] = cmd;
            packet[1] = (byte)(payload.Length >> 8);
            packet[2] = (byte)payload.Length;
            Array.Copy(payload, 0, packet, 3, payload.Length);
            packet[packet.Length - 1] = Checksum(packet, packet.Length - 1);
            return packet;
        }

        // Big-endian word at the payload start.
        static ushort Word(byte[] payload)
        {
            return (ushort)((payload[0] << 8) | payload[1]);
        }

        static byte Checksum(byte[] data, int count)
        {
            byte x = 0;
            for (int i = 0; i < count; i++) x ^= data[i];
            return x;
        }

        static byte[] Slice(byte[] data, int at, int count)
        {
            byte[] part = new byte[count];
            Array.Copy(data, at, part, 0, count);
            return part;
        }

        static byte[] Concat(params byte[][] parts)
        {
            int length = 0;
            foreach (byte[] p in parts) length += p.Length;
            byte[] all = new byte[length];
            int at = 0;
            foreach (byte[] p in parts) { Array.Copy(p, 0, all, at, p.Length); at += p.Length; }
            return all;
        }

        static string Hex(byte[] data)
        {
            return data.Length == 0 ? "-" : BitConverter.ToString(data).Replace("-", "");
        }
    }
}
