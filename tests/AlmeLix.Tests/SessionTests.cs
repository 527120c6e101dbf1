/*
 * Runs a real BluetoothSession against the loopback listener from LinkTest, with
 * ALMELIX_BT_DEVICES deciding which readers a search finds; a test may rewrite that variable
 * before searching. Each test waits on session events or properties through WaitFor, and Connect
 * keeps the order search, SetDevice, Open, then accept. Some tests wrap the session in an
 * AlmeLixCoreApi to send and receive NO_OP frames over the accepted link, or swap the library's
 * static logger.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using AlmeLix.Communication;
using AlmeLix.Core;
using AlmeLix.Utilities;
using Xunit;

namespace AlmeLix.Tests
{
    /// <summary>
    /// Finding, connecting to and pairing with a reader through BluetoothSession.
    /// </summary>
    public class SessionTests : LinkTest
    {
        [Fact]
        public void ASearchListsTheReadersInRange()
        {
            Device device = Search();
            Assert.Equal(1, Session.GetDeviceCount());
            Assert.Equal("Reader", device.Name);
            Assert.Equal(Address, Device.FromBluetoothAddress(device.Address));

            // With no readers the search still completes, and lists none.
            Environment.SetEnvironmentVariable("ALMELIX_BT_DEVICES", "");
            // The variable was emptied just above, so this second search finds no readers; a flag
            // separate from the one Search used shows that this search completed.
            bool complete = false;
            Session.SearchComplete += delegate { complete = true; };
            Assert.True(Session.StartDeviceSearch());
            WaitFor(() => complete);
            Assert.Empty(Session.GetDevices());
        }

        [Fact]
        public void ASearchCanBeStopped()
        {
            // Nothing listens on port 1, but the search is stopped before it finishes, so only
            // SearchCancelled and IsSearching are checked, not the list.
            Environment.SetEnvironmentVariable("ALMELIX_BT_DEVICES", "A=00:00:00:00:00:01@127.0.0.1:1;B=00:00:00:00:00:02@127.0.0.1:1;C=00:00:00:00:00:03@127.0.0.1:1");
            bool cancelled = false;
            Session.SearchCancelled += delegate { cancelled = true; };
            Assert.True(Session.StartDeviceSearch());
            Assert.True(Session.StopDeviceSearch());
            WaitFor(() => cancelled);
            Assert.False(Session.IsSearching);
        }

        [Fact]
        public void TheLinkOpensAndCloses()
        {
            // Opened is not recorded here, so the exact order asserted below is Opening, Closing,
            // Closed; any extra event would fail it.
            List<string> events = new List<string>();
            Session.Opening += delegate { events.Add("Opening"); };
            Session.Closing += delegate { events.Add("Closing"); };
            Session.Closed += delegate { events.Add("Closed"); };
            Connect();
            Assert.True(Session.IsOpen);
            Assert.False(Session.IsOpening);

            Assert.True(Session.Close());
            WaitFor(() => events.Contains("Closed"));
            Assert.False(Session.IsOpen);
            Assert.False(Session.IsClosing);
            Assert.Equal(new[] { "Opening", "Closing", "Closed" }, events);

            // Closed and opened again while the reader thread still hands on bytes, it receives.
            Assert.True(Session.Open());
            // No Opened handler is attached here, so the test polls IsOpen; AcceptAgain is needed
            // because the first accepted client is closed and the listener must take the new link.
            WaitFor(() => Session.IsOpen);
            AcceptAgain();
            AlmeLixCoreApi api = new AlmeLixCoreApi(Session);
            int noOps = 0;
            api.NoOpEvent += (s, e) => noOps++;
            // These four bytes reach the session before it is closed; the sleep gives the reading
            // side time to hand them on.
            Reply(0, 0, 0, 0);
            Thread.Sleep(200);
            Assert.True(Session.Close());
            // Waits at most 100 × 10 ms for closing to finish; if it is still closing the loop
            // just ends and Open is asserted anyway.
            for (int i = 0; i < 100 && Session.IsClosing; i++)
                Thread.Sleep(10);
            Assert.True(Session.Open());
            WaitFor(() => Session.IsOpen);
            AcceptAgain();
            api.NoOp();
            Expect(0, 0, 0, 0);
            Reply(0, 0, 0, 0);
            WaitFor(() => noOps == 1);
        }

        [Fact]
        public void AutoConnectOpensTheLinkByItself()
        {
            // Subscribed before the search so that the open started by AutoConnect alone, with no
            // Open call, is caught.
            bool opened = false;
            Session.Opened += delegate { opened = true; };
            Device device = Search();
            Assert.True(Session.SetDevice(device));
            Session.AutoConnect = true;
            WaitFor(() => opened);
            Assert.True(Session.IsOpen);

            // Turned off and on again at once, it still opens a link the reader dropped.
            Session.AutoConnect = false;
            // After the quick off and on, the first link is accepted and then dropped; resetting
            // the flag makes the test wait for a fresh Opened from the reconnect.
            Session.AutoConnect = true;
            Accept();
            HangUp();
            opened = false;
            WaitFor(() => opened);

            // Disposed, it opens no link for a session made after it, which has its handle.
            Session.Dispose();
            // After the first session is disposed, this session is given the same device, and
            // after 300 ms it must not be open.
            using (BluetoothSession next = new BluetoothSession())
            {
                Assert.True(next.SetDevice(device));
                AlmeLixCoreApi.Sleep(300);
                Assert.False(next.IsOpen);
            }
        }

        [Fact]
        public void AReaderThatHangsUpClosesTheLink()
        {
            bool closed = false;
            Session.Closed += delegate { closed = true; };
            Connect();
            // Closing the accepted client ends the stream, which the session must see and report
            // as Closed.
            HangUp();
            WaitFor(() => closed);
            Assert.False(Session.IsOpen);
        }

        [Fact]
        public void AReaderThatIsNotListeningFailsToOpen()
        {
            bool failed = false;
            Session.OpenFailed += delegate { failed = true; };
            // The search still lists the reader; Open returns true and the failure arrives later
            // through OpenFailed.
            Environment.SetEnvironmentVariable("ALMELIX_BT_DEVICES", "Reader=" + Address + "@127.0.0.1:1");
            Assert.True(Session.SetDevice(Search()));
            Assert.True(Session.Open());
            WaitFor(() => failed);
            Assert.False(Session.IsOpen);
            Assert.False(Session.IsOpening);
        }

        [Fact]
        public void TheReaderIsPairedAndTheStackDescribed()
        {
            Assert.True(Session.SetDevice(Search()));
            Assert.False(Session.IsBonded);
            Assert.True(Session.Bond("0000"));
            Assert.True(Session.IsBonded);
            Assert.True(Session.UnBond());
            Assert.False(Session.IsBonded);
            Assert.NotEqual("Unknown", Session.StackInformation);
            Assert.NotEqual("Unknown", Session.BtSdkVersion);

            // Logging goes to a temp file; its size is taken after DisableLogging, and the UnBond
            // that follows must not make it grow.
            string log = Path.GetTempFileName();
            Assert.True(AlmeLix.Communication.BluetoothSession.EnableLogging(LogLevel.Trace, log, 65536));
            Session.Bond("0000");
            Assert.True(AlmeLix.Communication.BluetoothSession.DisableLogging());
            long size = new FileInfo(log).Length;
            Assert.True(size > 0);
            Session.UnBond();
            Assert.Equal(size, new FileInfo(log).Length);
            File.Delete(log);
        }

        [Fact]
        public void RememberedDevicesAreSavedAndLoaded()
        {
            string file = Path.GetTempFileName();
            // The file path is set after construction and before Save; the loaded copy comes from
            // the constructor that takes the path.
            RememberedDevices saved = new RememberedDevices(new[] { new Device("Reader", Address) });
            saved.File = file;
            Assert.True(saved.Save());

            RememberedDevices loaded = new RememberedDevices(file);
            Assert.True(loaded.Load());
            Device device = loaded.GetDevices()[0];
            Assert.Equal("Reader", device.Name);
            Assert.Equal(Address, Device.FromBluetoothAddress(device.Address));
            File.Delete(file);

            // Addresses that differ only in case name one device, in a set as well.
            Device upper = new Device("Reader", "00:11:22:33:44:AA");
            // Equal goes through Device.Equals, while the HashSet lookup below also needs
            // GetHashCode to ignore the case of the address.
            Assert.Equal(upper, new Device("Reader", "00:11:22:33:44:aa"));
            Assert.Contains(new Device("Reader", "00:11:22:33:44:aa"), new HashSet<Device> { upper });
        }

        /// <summary>
        /// Collects each message formatted with its arguments, so tests can match on the text the
        /// library logs.
        /// </summary>
        private class ListLogger : ILogger
        {
            public readonly List<string> Lines = new List<string>();

            public void Log(LogLevel level, string format, params object[] args)
            {
                Lines.Add(string.Format(format, args));
            }
        }

        [Fact]
        public void DiagnosticsGoToTheLoggerAndDisableStopsReplies()
        {
            ListLogger logger = new ListLogger();
            // The logger is static, so the finally block sets it back to null and later tests do
            // not write into this list.
            AlmeLixCoreApi.SetLog(logger);
            try
            {
                Connect();
                AlmeLixCoreApi api = new AlmeLixCoreApi(Session);
                int noOps = 0;
                api.NoOpEvent += (s, e) => noOps++;
                api.NoOp();
                Assert.Contains(logger.Lines, l => l.StartsWith("Sent NO_OP command"));

                // While disabled, a reply must raise no NoOpEvent within 200 ms; after Enable, a
                // new NO_OP and reply bring the count to exactly 1.
                Assert.True(api.Disable());
                Reply(0, 0, 0, 0);
                AlmeLixCoreApi.Sleep(200);
                Assert.Equal(0, noOps);

                Assert.True(api.Enable());
                api.NoOp();
                Reply(0, 0, 0, 0);
                WaitFor(() => noOps == 1);
            }
            finally
            {
                AlmeLixCoreApi.SetLog(null);
            }
        }
    }
}
