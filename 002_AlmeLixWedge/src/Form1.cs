/*
 * Turns RFID tag reads from a Bluetooth reader into typed keystrokes or clipboard text, with
 * optional text added before and after each tag. Form1_Load restores the saved prefix, suffix and
 * last device, creates the BluetoothSession, wires its events and builds the core API on it.
 * Choosing the first combo entry starts a device search, choosing a device sets it on the session
 * and saves it, and Connect opens the session; the Opening, Opened, OpenFailed and Closed handlers
 * then enable or lock the controls. Each successful tag read is moved onto the UI thread, wrapped
 * with the prefix and suffix, and sent out. The wedgeEnabled flag is shared with the continuous
 * scanning form: it is cleared when that form is shown and set again when it deactivates.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Text;
using AlmeLix.Core;
using AlmeLix.Communication;



namespace AlmeLixWedge
{
    /// <summary>
    /// Summary description for Form1.
    /// </summary>
    public partial class Form1 : Form
    {
        /// <summary>
        /// Short markers the user types in the prefix and suffix boxes; keyboard mode swaps them
        /// for the long SendKeys tokens below, clipboard mode for a real tab or CR LF, so "[t]"
        /// becomes "{TAB}" or "\t".
        /// </summary>
        private const string tabShortString = "[t]";
        private const string tabLongString = "{TAB}";
        private const string enterShortString = "[r]";
        private const string enterLongString = "{ENTER}";

        /// <summary>
        /// Flips on each focus of either prefix or suffix box, so the hint notification is raised
        /// on every other focus rather than every time.
        /// </summary>
        private bool notificationShown = false;

        // Device Info Form
        private DeviceInfoForm infoForm;

        // About Form
        private AboutForm aboutForm;

        // Continuous Scanning Form
        private ContinuousScanningForm conScanForm;

        // API for accessing methods
        private AlmeLixCoreApi _api;

        // Bluetooth session, implements AlmeLixSession
        private BluetoothSession _session;
        /// <summary>
        /// Holds the prefix, suffix and last device; each change is saved at once.
        /// </summary>
        private ConfigSettings configSettings = ConfigSettings.Instance;
        /// <summary>
        /// False while the continuous scanning form is in use, so tag reads then are neither typed
        /// nor copied.
        /// </summary>
        private bool wedgeEnabled = true;

        public Form1()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
            // Built from the marker constants so the hint always names the markers the replacement
            // code looks for.
            notification1.Text = String.Format("Use \"{0}\" for TAB or \"{1}\" for ENTER", tabShortString, enterShortString);
        }
        #region Helper Methods
        private Device SelectedAlmeLixDevice
        {
            get
            {
                // Index 0 is always the "Search..." entry and -1 means no selection, so both give
                // null; any other entry yields a Device, or null through "as" if it is not one.
                int index = cbDevices.SelectedIndex;
                if (index <= 0 || index >= cbDevices.Items.Count)
                {
                    return null;
                }
                return cbDevices.Items[index] as Device;
            }
        }
        private void resetDeviceList()
        {
            cbDevices.Items.Clear();
            // Puts "Search..." back at index 0, which both the selection handler and
            // SelectedAlmeLixDevice depend on.
            cbDevices.Items.Add("Search...");
        }
        #endregion

        private void insertChars_GotFocus(object sender, EventArgs e)
        {
            // First focus shows the hint; the next focus only resets the flag, so the one after
            // that shows it again.
            if (!notificationShown)
            {
                notificationShown = true;
                notification1.Visible = true;
            }
            else
            {
                notificationShown = false;
            }
        }
        #region Button and Event Handlers For Main Form
        private void cbDevices_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Index 0 starts a search; the form stays disabled with a wait cursor until
            // _session_SearchComplete re-enables it. If the search cannot start, nothing changes.
            if (cbDevices.SelectedIndex == 0)
            {
                if (_session != null)
                {
                    if (_session.StartDeviceSearch())
                    {
                        rbConnectAuto.Enabled = false;
                        Cursor.Current = Cursors.WaitCursor;
                        this.Enabled = false;
                    }
                }
            }
            else
            {
                // Auto connect is only offered once a device is set on the session; the Connect
                // button is enabled only in manual mode.
                if (SetDevice())
                {
                    rbConnectAuto.Enabled = true;
                    if (rbConnectManual.Checked)
                    {
                        bConnect.Enabled = true;
                    }
                }
            }
        }

        private void bConnect_Click(object sender, EventArgs e)
        {
            Connect();
        }

        private void tabControl1_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Index 1 is the Test tab; focusing its text box lets the wedge output land there.
            if (tabControl1.SelectedIndex == 1)
            {
                tbTestField.Focus();
            }
        }

        private void inputPanel1_EnabledChanged(object sender, EventArgs e)
        {
            resizeForKeyboard();
        }

        private void connectionMode_CheckedChanged(object sender, EventArgs e)
        {
            // Auto mode leaves connecting to the session and disables the button; manual mode
            // re-enables it only when a session exists and is not already opening.
            if (rbConnectAuto.Checked)
            {
                if (_session != null)
                {
                    _session.AutoConnect = true;
                }
                bConnect.Enabled = false;
            }
            else if (rbConnectManual.Checked)
            {
                if (_session != null)
                {
                    _session.AutoConnect = false;
                }
                if (_session != null && !_session.IsOpening)
                {
                    bConnect.Enabled = true;
                }
            }
        }

        private void mnuExit_Click(object sender, EventArgs e)
        {
            if (_session != null)
            {
                // An open session is closed before the application exits.
                if (_session.IsOpen)
                {
                    _session.Close();
                }
            }
            Application.Exit();
        }

        private void resizeForKeyboard()
        {
            if (inputPanel1.Enabled)
            {

                // While the soft keyboard is up, the tabs dock to the top and shrink to the
                // visible desktop so they are not covered; otherwise they fill the form again.
                tabControl1.Dock = DockStyle.Top;
                tabControl1.Size = inputPanel1.VisibleDesktop.Size;
            }
            else
            {
                tabControl1.Dock = DockStyle.Fill;
            }

        }
        #endregion

        #region Session Related Methods
        private void SearchForDevices()
        {
            // _session is null when the BluetoothSession constructor threw in Form1_Load.
            if (_session == null)
            {
                return;
            }
            if (!_session.StartDeviceSearch())
            {
                MessageBox.Show("Could not search");
                return;
            }
            Cursor.Current = Cursors.WaitCursor;
        }

        /// <summary>
        /// Sets the current device using the address in the devices combobox.
        /// </summary>
        /// <returns></returns>
        private bool SetDevice()
        {
            // Fails when nothing real is selected, no session exists, or the session rejects the
            // device. Only on success are the name and address saved, so the next start lists this
            // device again.
            Device device = SelectedAlmeLixDevice;
            if (device == null || _session == null)
            {
                return false;
            }
            if (!_session.SetDevice(device))
            {
                return false;
            }
            configSettings.LastConnectedDeviceName = device.Name;
            configSettings.LastConnectedDeviceAddress = device.AddressStr;
            configSettings.Save();
            return true;
        }

        /// <summary>
        /// Attempts to connect to the specified device address in the devices combo box.
        /// </summary>
        private void Connect()
        {
            if (_session == null)
            {
                return;
            }
            // Ignores the request while the session is open or between states; progress and
            // failure are reported through the session events, not through the result of Open.
            if (_session.IsOpen || _session.IsOpening || _session.IsClosing)
            {
                return;
            }
            if (!SetDevice())
            {
                return;
            }
            if (!_session.Open())
            {
                return;
            }
        }
        #endregion

        #region AlmeLix Events
        private void Form1_Load(object sender, EventArgs e)
        {
            if (configSettings != null)
            {
                tbCharsPost.Text = configSettings.PostCharString;
                tbCharsPre.Text = configSettings.PreCharString;
                // Added only when both name and address are non-empty, and lands at index 1 after
                // "Search...".
                if (configSettings.LastConnectedDeviceAddress != "" && configSettings.LastConnectedDeviceName != "")
                {
                    cbDevices.Items.Add(new Device(configSettings.LastConnectedDeviceName, configSettings.LastConnectedDeviceAddress));
                }
            }
            // If the session cannot be created, _session stays null and every handler that uses it
            // checks for that.
            try
            {
                _session = new BluetoothSession();
            }
            catch
            {
                _session = null;
            }
            if (_session != null)
            {
                // Session events are wired before the API is built on the session, so no state
                // change is missed.
                _session.Opening += new EventHandler(_session_Opening);
                _session.Opened += new EventHandler(_session_Opened);
                _session.OpenFailed += new EventHandler(_session_OpenFailed);
                _session.Closing += new EventHandler(_session_Closing);
                _session.Closed += new EventHandler(_session_Closed);
                _session.SearchComplete += new EventHandler(_session_SearchComplete);
                _api = new AlmeLixCoreApi(_session);
                _api.RfidTagIdEvent += new RfidTagIdEventHandler(_api_RfidTagIdEvent);
            }
            resizeForKeyboard();
        }
        private void _api_DuplicateEliminationEvent(object state, DuplicateEliminationEventArgs e)
        {
            MessageBox.Show(e.Property.Value.ToString());
        }
        private void Form1_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Disposing the session ends the Bluetooth connection when the form closes.
            if (_session != null)
            {
                _session.Dispose();
            }
            _api = null;
        }
        private void _api_RfidTagIdEvent(object state, RfidTagIdEventArgs e)
        {
            // Failed reads, and reads while wedgeEnabled is false, are dropped; the tag is
            // rendered most significant byte first.
            if (e.Successful)
            {
                if (wedgeEnabled)
                {
                    HandleAsyncTagId(e.Response.RfidTag.ToString(Endianness.Msb));
                }
            }
        }
        private delegate void HandleAsyncTagIdDelegate(string tagId);
        private void HandleAsyncTagId(string tagId)
        {
            // Tag events may be raised off the UI thread; the call re-enters itself through Invoke
            // because it reads controls and uses SendKeys and the clipboard.
            if (this.InvokeRequired)
            {
                this.Invoke(new HandleAsyncTagIdDelegate(HandleAsyncTagId), tagId);
            }
            else
            {
                try
                {
                    // Example: prefix "ID:[t]", tag "ABC", suffix "[r]" sends "ID:{TAB}ABC{ENTER}"
                    // as keys, or puts "ID:\tABC\r\n" on the clipboard. Both radio buttons sit in
                    // pnlMode, so only one branch runs.
                    if (this.rbModeKeyboard.Checked)
                    {
                        StringBuilder sendKeyBuilder = new StringBuilder();
                        if (tbCharsPre.Text.Length > 0)
                        {
                            string data = tbCharsPre.Text.Replace(tabShortString, tabLongString);
                            data = data.Replace(enterShortString, enterLongString);
                            sendKeyBuilder.Append(data);
                        }
                        sendKeyBuilder.Append(tagId);
                        if (tbCharsPost.Text.Length > 0)
                        {
                            string data = tbCharsPost.Text.Replace(tabShortString, tabLongString);
                            data = data.Replace(enterShortString, enterLongString);
                            sendKeyBuilder.Append(data);
                        }
                        OpenNETCF.Windows.Forms.SendKeys.Send(sendKeyBuilder.ToString());
                    }
                    if (this.rbModeClipboard.Checked)
                    {
                        StringBuilder clipBoardBuilder = new StringBuilder();
                        if (tbCharsPre.Text.Length > 0)
                        {
                            string data = tbCharsPre.Text.Replace(tabShortString, "\t");
                            data = data.Replace(enterShortString, "\r\n");
                            clipBoardBuilder.Append(data);
                        }
                        clipBoardBuilder.Append(tagId);
                        if (tbCharsPost.Text.Length > 0)
                        {
                            string data = tbCharsPost.Text.Replace(tabShortString, "\t");
                            data = data.Replace(enterShortString, "\r\n");
                            clipBoardBuilder.Append(data);
                        }
                        Clipboard.SetDataObject(clipBoardBuilder.ToString());
                    }
                }
                catch (Exception)
                {
                }
            }
        }
        private void _session_SearchComplete(object sender, EventArgs e)
        {
            // Undoes the wait cursor and disabled form set when the search began. With no results
            // the old list is kept; otherwise it is rebuilt with "Search..." first.
            Cursor.Current = Cursors.Default;
            this.Enabled = true;
            Device[] devices = _session.GetDevices();
            if (devices == null || devices.Length == 0)
            {
                MessageBox.Show("No devices found");
            }
            else
            {
                resetDeviceList();
                foreach (Device device in devices)
                {
                    cbDevices.Items.Add(device);
                }
            }
        }
        private void _session_Closed(object sender, EventArgs e)
        {
            // Child forms that use the connection are closed and device selection is unlocked; the
            // Connect button returns only in manual mode.
            if (infoForm != null && infoForm.Visible)
            {
                infoForm.Close();
            }
            if (conScanForm != null && conScanForm.Visible)
            {
                conScanForm.Close();
            }
            mnuDeviceInfo.Enabled = false;
            mnuContinuousScan.Enabled = false;
            cbDevices.Enabled = true;
            pnlConnect.Enabled = true;
            bConnect.Text = "Connect";
            if (rbConnectManual.Checked)
            {
                bConnect.Enabled = true;
            }
        }
        private void _session_Closing(object sender, EventArgs e)
        {
        }
        private void _session_OpenFailed(object sender, EventArgs e)
        {
            // In auto mode the button stays disabled after a failed open.
            bConnect.Text = "Connect";
            if (rbConnectManual.Checked)
            {
                bConnect.Enabled = true;
            }
        }
        private void _session_Opened(object sender, EventArgs e)
        {
            // Device and connect mode are locked while connected so the session is not changed
            // under an open link.
            cbDevices.Enabled = false;
            pnlConnect.Enabled = false;
            mnuDeviceInfo.Enabled = true;
            mnuContinuousScan.Enabled = true;
            bConnect.Text = "Connected";
        }
        private void _session_Opening(object sender, EventArgs e)
        {
            bConnect.Enabled = false;
            bConnect.Text = "Connecting";
        }
        #endregion
        private void mnuDeviceInfo_Click(object sender, EventArgs e)
        {
            // A shown modeless form is disposed when closed, so a new one is made in that case and
            // reused otherwise.
            if (infoForm == null || infoForm.IsDisposed)
            {
                infoForm = new DeviceInfoForm(_api);
            }
            infoForm.Show();
        }

        private void mnuContinuousScan_Click(object sender, EventArgs e)
        {
            // The form and its Deactivate handler are created together and reused until the form is
            // closed, so the handler is attached once per form.
            if (conScanForm == null || conScanForm.IsDisposed)
            {
                conScanForm = new ContinuousScanningForm(_api);
                conScanForm.Deactivate += new EventHandler(conScanForm_Deactivate);
            }
            wedgeEnabled = false;
            conScanForm.Show();
        }

        private void conScanForm_Deactivate(object sender, EventArgs e)
        {
            wedgeEnabled = true;
        }

        /// <summary>
        /// Shows about form dialog
        /// </summary>
        private void mnuAbout_Click(object sender, EventArgs e)
        {
            if (aboutForm == null || aboutForm.IsDisposed)
            {
                aboutForm = new AboutForm();
            }
            aboutForm.Show();
        }

        private void mnuPaste_Click(object sender, EventArgs e)
        {
            // Replaces the selection with the clipboard text and puts the caret after it: "abcd"
            // with start 1 and length 2, pasting "XY", gives "aXYd" with the caret at 3.
            if (Clipboard.GetDataObject().GetDataPresent(DataFormats.StringFormat))
            {
                string dirtyString = (string)Clipboard.GetDataObject().GetData(DataFormats.StringFormat);
                int index = tbTestField.SelectionStart;
                if (tbTestField.SelectionLength > 0)
                {
                    tbTestField.Text = tbTestField.Text.Remove(tbTestField.SelectionStart, tbTestField.SelectionLength);
                }
                tbTestField.Text = tbTestField.Text.Insert(index, dirtyString);
                tbTestField.SelectionStart = index + dirtyString.Length;
            }
        }

        private void contextMenu1_Popup(object sender, EventArgs e)
        {
            // Paste is offered only when the clipboard holds text, which mnuPaste_Click also
            // checks.
            if (Clipboard.GetDataObject().GetDataPresent(DataFormats.StringFormat))
            {
                mnuPaste.Enabled = true;
            }
            else
            {
                mnuPaste.Enabled = false;
            }
        }

        private void tbCharsPre_Validated(object sender, EventArgs e)
        {
            // Saves only when the text really changed, so leaving the box unchanged writes
            // nothing.
            if (!tbCharsPre.Text.Equals(configSettings.PreCharString))
            {
                configSettings.PreCharString = tbCharsPre.Text;
                configSettings.Save();
            }
        }

        private void tbCharsPost_Validated(object sender, EventArgs e)
        {
            // Same rule as the prefix box: the suffix is stored and saved only when it differs
            // from the saved value.
            if (!tbCharsPost.Text.Equals(configSettings.PostCharString))
            {
                configSettings.PostCharString = tbCharsPost.Text;
                configSettings.Save();

            }
        }
    }
}
