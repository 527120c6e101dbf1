/*
 * Drives the wedge program's main window, Form1, through its private controls read by reflection,
 * while the listener from LinkTest answers as the reader. Each test starts from a deleted settings
 * file and a fresh Form1, and Dispose closes every open form before the base class disposes the
 * session and listener. The helpers build on each other: WedgeSearch sets the device list to its
 * first item and waits until the reader shows as a second item, WedgeConnect picks that item,
 * clicks Connect and accepts the link, and Scan writes reader frames onto it. Activate and
 * GiveKeyboard stand in for window activation and keyboard focus.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using AlmeLix.Communication;
using AlmeLix.Core;
using AlmeLixWedge;
using Xunit;

namespace AlmeLix.Tests
{
    /// <summary>
    /// The wedge program's jobs through Form1 as the program builds it, with the test as the reader.
    /// </summary>
    public class WedgeTests : LinkTest
    {
        /// <summary>
        /// Replaced by each call to Start, so after a restart Get reads the controls of the new
        /// window.
        /// </summary>
        private Form1 _form;

        public WedgeTests()
        {
            // ConfigSettings is static and backed by this file; deleting it before Load gives
            // every test the default settings.
            File.Delete(ConfigSettings.fileName);
            ConfigSettings.Load();
            Start();
        }

        private void Start()
        {
            _form = new Form1();
            _form.Show();
        }

        /// <summary>
        /// Reads a private instance field of Form1 by name; a wrong name makes GetField return null
        /// and the call throw, and a wrong T fails the cast.
        /// </summary>
        private T Get<T>(string name)
        {
            return (T)typeof(Form1).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(_form);
        }

        [DllImport("libX11")]
        private static extern IntPtr XOpenDisplay(IntPtr name);
        [DllImport("libX11")]
        private static extern int XSetInputFocus(IntPtr display, IntPtr window, int revertTo, IntPtr time);
        [DllImport("libX11")]
        private static extern int XCloseDisplay(IntPtr display);

        /// <summary>
        /// Xvfb has no window manager, so no window is ever activated or given the keyboard: the test
        /// does what the window manager would.
        /// </summary>
        private static void Activate(Form form)
        {
            // Calls the protected OnActivated directly, which raises the form's Activated handlers
            // as a real activation would.
            typeof(Form).GetMethod("OnActivated", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, new object[] { EventArgs.Empty });
        }

        private static void GiveKeyboard(Form form)
        {
            // A null name opens the display named by the DISPLAY variable; the display is closed
            // again once focus is set, and the sleep lets the focus change arrive while messages
            // are pumped.
            IntPtr display = XOpenDisplay(IntPtr.Zero);
            XSetInputFocus(display, form.Handle, 1, IntPtr.Zero);
            XCloseDisplay(display);
            AlmeLixCoreApi.Sleep(200);
        }

        private void WedgeSearch()
        {
            ComboBox devices = Get<ComboBox>("cbDevices");
            devices.SelectedIndex = 0;
            WaitFor(() => devices.Items.Count == 2);
        }

        private void WedgeConnect()
        {
            WedgeSearch();
            // Item 1 is the reader found by the search; the link is accepted only once the button
            // reads Connected.
            Get<ComboBox>("cbDevices").SelectedIndex = 1;
            Button connect = Get<Button>("bConnect");
            connect.PerformClick();
            WaitFor(() => connect.Text == "Connected");
            Accept();
        }

        /// <summary>
        /// Connects with prefix "A[t]" and suffix "[r]".
        /// </summary>
        private void WedgeConnectWithPrefixAndSuffix()
        {
            // The later tests show how the brackets expand: "A[t]" before the tag gives "A" and a
            // tab, and "[r]" after it gives a line break.
            Get<TextBox>("tbCharsPre").Text = "A[t]";
            Get<TextBox>("tbCharsPost").Text = "[r]";
            WedgeConnect();
        }

        private void Scan()
        {
            // Two frames: a four-byte one, then the tag reply whose tag ID is typed or copied out
            // by the wedge.
            Reply(112, 0, 0, 112);
            Reply(TagReply);
        }

        [Fact]
        public void SearchListsTheReader()
        {
            Assert.Equal("Setup", Get<TabPage>("tabSetup").Text);
            Assert.Equal("Test", Get<TabPage>("tabTest").Text);
            WedgeSearch();
            // The combo box holds Device objects, so the item is cast and its fields compared.
            Device device = (Device)Get<ComboBox>("cbDevices").Items[1];
            Assert.Equal("Reader", device.Name);
            Assert.Equal(Address, device.AddressStr);
        }

        [Fact]
        public void ConnectShowsConnectedAndADroppedLinkGivesConnectBack()
        {
            WedgeConnect();
            Button connect = Get<Button>("bConnect");
            HangUp();
            // After the drop the button must read Connect and be enabled again, so a new
            // connection can be started.
            WaitFor(() => connect.Text == "Connect" && connect.Enabled);

            // Auto connects again by itself.
            Get<RadioButton>("rbConnectAuto").Checked = true;
            // Choosing the auto mode alone reconnects; the mode is set back to manual before the
            // test ends.
            WaitFor(() => connect.Text == "Connected");
            Get<RadioButton>("rbConnectManual").Checked = true;
        }

        [Fact]
        public void WithNoBluetoothSessionModeAndReaderCanStillBeChosen()
        {
            WedgeSearch();
            Get<ComboBox>("cbDevices").SelectedIndex = 1;
            _form.Close();
            // Every handle is taken, so the window at the next start gets no session.
            List<BluetoothSession> taken = new List<BluetoothSession>();
            try
            {
                // Creates sessions until the constructor throws; the empty catch just ends the
                // loop, and the finally below disposes every one.
                while (true)
                    taken.Add(new BluetoothSession());
            }
            catch (Exception)
            {
            }
            try
            {
                // The new window gets no session, so switching modes and picking the reader must
                // not throw, and Connect stays disabled.
                Start();
                Get<RadioButton>("rbConnectAuto").Checked = true;
                Get<RadioButton>("rbConnectManual").Checked = true;
                Get<ComboBox>("cbDevices").SelectedIndex = 1;
                Assert.False(Get<Button>("bConnect").Enabled);
            }
            finally
            {
                foreach (BluetoothSession session in taken)
                    session.Dispose();
            }
        }

        [Fact]
        public void KeyboardModeTypesTheScanIntoTheTestField()
        {
            WedgeConnectWithPrefixAndSuffix();
            // The keyboard mode types into the focused window, so the form gets X focus and the
            // Test tab is shown before the scan.
            GiveKeyboard(_form);
            Get<TabControl>("tabControl1").SelectedIndex = 1;
            Scan();
            TextBox field = Get<TextBox>("tbTestField");
            // The text box keeps ENTER as the platform's line break.
            WaitFor(() => field.Text == "A\tA1B2C3D4" + Environment.NewLine);
        }

        [Fact]
        public void ClipboardModePutsTheScanOnTheClipboardAndPasteTakesItOff()
        {
            Get<RadioButton>("rbModeClipboard").Checked = true;
            WedgeConnectWithPrefixAndSuffix();
            Scan();
            // With "A[t]" and "[r]", the clipboard holds "A\tA1B2C3D4\r\n", with CRLF whatever the
            // platform.
            WaitFor(() => Clipboard.GetText() == "A\tA1B2C3D4\r\n");

            TextBox field = Get<TextBox>("tbTestField");
            // The caret sits between "<" and ">", so Paste inserts the scanned text there, giving
            // "<A\tA1B2C3D4\r\n>".
            field.Text = "<>";
            field.SelectionStart = 1;
            Get<MenuItem>("mnuPaste").PerformClick();
            Assert.Equal("<A\tA1B2C3D4\r\n>", field.Text);
        }

        [Fact]
        public void PrefixSuffixAndLastReaderComeBackAtTheNextStart()
        {
            WedgeSearch();
            Get<ComboBox>("cbDevices").SelectedIndex = 1;
            Get<TextBox>("tbCharsPre").Text = "A[t]";
            Get<TextBox>("tbCharsPost").Text = "[r]";
            // ValidateChildren runs the controls' validation before the window closes; the file is
            // not deleted before the reload, so the values must come back from it.
            _form.ValidateChildren();

            _form.Close();
            ConfigSettings.Load();
            Start();
            Assert.Equal("A[t]", Get<TextBox>("tbCharsPre").Text);
            Assert.Equal("[r]", Get<TextBox>("tbCharsPost").Text);
            Device device = (Device)Get<ComboBox>("cbDevices").Items[1];
            Assert.Equal("Reader", device.Name);
            Assert.Equal(Address, device.AddressStr);
        }

        [Fact]
        public void DeviceInfoShowsTheReadersDetailsAndClosesWhenTheLinkDrops()
        {
            WedgeConnect();
            Get<MenuItem>("mnuDeviceInfo").PerformClick();
            Form info = Get<Form>("infoForm");
            // The reader is queried only after the window is activated; each label is checked once
            // the reply has been shown.
            Activate(info);
            Expect(35, 0, 0, 35);
            Reply(35, 0, 8, 100, 1, 0, 2, 1, 0, 0, 15, 66);
            WaitFor(() => info.Controls.Find("lblFirmware", false)[0].Text == "Firmware: 2.1.0.15");
            Assert.Equal("Name: Reader", info.Controls.Find("lblName", false)[0].Text);
            Assert.Equal("Address: " + Address, info.Controls.Find("lblAddress", false)[0].Text);
            Assert.Equal("Battery: 100", info.Controls.Find("lblBattery", false)[0].Text);
            Assert.Equal("Hardware: 1.0", info.Controls.Find("lblHardware", false)[0].Text);

            // Dropping the link must hide the info window.
            HangUp();
            WaitFor(() => !info.Visible);
        }

        [Fact]
        public void ContinuousScanningSetsScanningAndTheDuplicateWindowOnTheReader()
        {
            WedgeConnect();
            Get<MenuItem>("mnuContinuousScan").PerformClick();
            Form scanning = Get<Form>("conScanForm");
            CheckBox enabled = (CheckBox)scanning.Controls.Find("cbConScanEnabled", false)[0];
            ComboBox window = (ComboBox)scanning.Controls.Find("cbDupElim", false)[0];

            // Each change on the form sends one write to the reader, which must match these bytes
            // before the reply is sent.
            enabled.CheckState = CheckState.Checked;
            Expect(8, 0, 3, 0, 0, 1, 10);
            Reply(8, 0, 2, 0, 0, 10);
            window.SelectedIndex = 2;
            Expect(8, 0, 4, 0, 2, 7, 208, 217);
            Reply(8, 0, 2, 0, 2, 8);

            // Shown again, it reads both back; values it already shows do not stop the next change.
            int read = 0;
            // Counts both read events on the form's own private API object, so the test can wait
            // for each reply in turn.
            AlmeLixCoreApi api = Get<AlmeLixCoreApi>("_api");
            api.ContinuousScanEnabledEvent += (s, e) => read++;
            api.DuplicateEliminationEvent += (s, e) => read++;
            // Activation sends the two reads one after the other; each one is answered before the
            // next request is expected.
            Activate(scanning);
            Expect(9, 0, 2, 0, 0, 11);
            Reply(9, 0, 3, 0, 0, 1, 11);
            WaitFor(() => read == 1);
            Expect(9, 0, 2, 0, 2, 9);
            Reply(9, 0, 4, 0, 2, 7, 208, 216);
            WaitFor(() => read == 2);
            // Even though the values were just set from the reads, changing them must still send
            // both writes.
            enabled.CheckState = CheckState.Unchecked;
            Expect(8, 0, 3, 0, 0, 0, 11);
            window.SelectedIndex = 0;
            Expect(8, 0, 4, 0, 2, 0, 0, 14);
        }

        [Fact]
        public void AboutGivesTheProgramAndLibraryVersions()
        {
            // About needs no link, so no connection is made first.
            Get<MenuItem>("mnuAbout").PerformClick();
            Form about = Get<Form>("aboutForm");
            Assert.True(about.Visible);
            Assert.Equal("ALMELIX Wedge 1.0.0.0", about.Controls.Find("lblProgram", false)[0].Text);
            Assert.Equal("AlmeLix library 1.0.0.0", about.Controls.Find("lblLibrary", false)[0].Text);
        }

        [Fact]
        public void ExitClosesTheLinkAndTheWindow()
        {
            WedgeConnect();
            // Exit must dispose the window and close the link, which the listener sees as a read
            // of zero bytes.
            Get<MenuItem>("mnuExit").PerformClick();
            WaitFor(() => _form.IsDisposed);
            ExpectHangUp();
        }

        public override void Dispose()
        {
            // Closing a form removes it from Application.OpenForms, so the forms are copied to an
            // array before the loop; the base class is disposed last.
            Form[] forms = new Form[Application.OpenForms.Count];
            ((System.Collections.ICollection)Application.OpenForms).CopyTo(forms, 0);
            foreach (Form form in forms)
                form.Close();
            base.Dispose();
        }
    }
}
