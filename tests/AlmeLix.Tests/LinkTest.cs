using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using AlmeLix.Communication;
using AlmeLix.Core;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace AlmeLix.Tests
{
    /// <summary>
    /// The test is the reader: it listens on a loopback port that ALMELIX_BT_DEVICES names, and a
    /// real BluetoothSession reaches it through the Bluetooth stand-in.
    /// </summary>
    public abstract class LinkTest : IDisposable
    {
        public const string Address = "00:11:22:33:44:55";
        /// <summary>
        /// The reader's GET_TAG_ID reply for tag A1B2C3D4, read on 2026-12-13 at 10:30:00.
        /// </summary>
        protected static readonly byte[] TagReply = { 1, 0, 11, 26, 12, 13, 10, 30, 0, 4, 0xD4, 0xC3, 0xB2, 0xA1, 0x05 };
        private readonly TcpListener _listener;
        private Task<TcpClient> _accept;
        private NetworkStream _stream;
        protected readonly BluetoothSession Session;

        protected LinkTest()
        {
            _listener = new TcpListener(IPAddress.Loopback, 0);
            _listener.Start();
            _accept = _listener.AcceptTcpClientAsync();
            Environment.SetEnvironmentVariable("ALMELIX_BT_DEVICES", "Reader=" + Address + "@127.0.0.1:" + Port);
            Session = new BluetoothSession();
        }

        protected int Port { get { return ((IPEndPoint)_listener.LocalEndpoint).Port; } }

        /// <summary>
        /// Waits, pumping the UI thread's messages, until the condition holds.
        /// </summary>
        public static void WaitFor(Func<bool> condition)
        {
            DateTime end = DateTime.Now.AddSeconds(10);
            while (!condition())
            {
                Assert.True(DateTime.Now < end, "timed out");
                AlmeLixCoreApi.Sleep(5);
            }
        }

        protected Device Search()
        {
            bool complete = false;
            Session.SearchComplete += delegate { complete = true; };
            Assert.True(Session.StartDeviceSearch());
            WaitFor(() => complete);
            return Session.GetDevices()[0];
        }

        /// <summary>
        /// Searches, picks the reader, opens the link and accepts it.
        /// </summary>
        protected void Connect()
        {
            bool opened = false;
            Session.Opened += delegate { opened = true; };
            Assert.True(Session.SetDevice(Search()));
            Assert.True(Session.Open());
            WaitFor(() => opened);
            Accept();
        }

        /// <summary>
        /// Accepts the link a session opened to the reader.
        /// </summary>
        protected void Accept()
        {
            Assert.True(_accept.Wait(10000));
            _stream = _accept.Result.GetStream();
            _stream.ReadTimeout = 10000;
        }

        /// <summary>
        /// Accepts the next link the session opens, after the first one was closed.
        /// </summary>
        protected void AcceptAgain()
        {
            _accept = _listener.AcceptTcpClientAsync();
            Accept();
        }

        /// <summary>
        /// The bytes the library sent, exactly.
        /// </summary>
        protected void Expect(params byte[] request)
        {
            byte[] got = new byte[request.Length];
            for (int n = 0; n < got.Length; )
            {
                int read = _stream.Read(got, n, got.Length - n);
                Assert.True(read > 0, "link closed");
                n += read;
            }
            Assert.Equal(BitConverter.ToString(request), BitConverter.ToString(got));
        }

        /// <summary>
        /// The library ended the link.
        /// </summary>
        protected void ExpectHangUp()
        {
            Assert.Equal(0, _stream.Read(new byte[1], 0, 1));
        }

        protected void Reply(params byte[] bytes)
        {
            _stream.Write(bytes, 0, bytes.Length);
            _stream.Flush();
        }

        protected void HangUp()
        {
            _accept.Result.Close();
        }

        public virtual void Dispose()
        {
            if (Session.IsOpen)
                Session.Close();
            Session.Dispose();
            if (_accept.Status == TaskStatus.RanToCompletion)
                _accept.Result.Close();
            _listener.Stop();
        }
    }
}
