using System;
using AlmeLix.Collections;
using AlmeLix.Responses;
using AlmeLix.Commands;
using AlmeLix.Utilities;
using AlmeLix.Properties;
using System.Reflection;

namespace AlmeLix.Core
{
	/// <summary>
	///  This class allows sending commands to a device and registering handlers for responses.
	/// </summary>
	public class AlmeLixCoreApi : AlmeLix.Core.ResponseHandler
	{
		/// <summary>
		/// The session is the only transport; SendCommand refuses to send while it is null, and
		/// Enable, Disable and the session members use it without a null check.
		/// </summary>
		private AlmeLixSession _session;
		private AlmeLixResponseProcessor _processor;
		private CommandQueue _commandQueue;
		/// <summary>
		/// Incoming packets are parsed with the same response factory that holds the command and
		/// property maps, so a type registered in the constructor is also what this buffer can
		/// decode.
		/// </summary>
		private PacketQueue _receiveBuffer;
		private DataHandlerCollection _dataHandlers;
		private ResponseHandlerCollection _responseHandlers;
		private PropertyFactory _propertyFactory;
		private ResponseFactory _responseFactory;
		private GetPropertyClassInfo _supportedProperties;
		/// <summary>
		/// Tracks whether the response processor is attached to the session. Enable and Disable
		/// keep this flag in step with the session's data handler list.
		/// </summary>
		private bool _enabled = false;
		/// <summary>
		/// Counts only commands whose bytes were all written. Partly written commands are still
		/// queued but not counted here.
		/// </summary>
		private int _commandsSent;

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="session"></param>
		public AlmeLixCoreApi(AlmeLixSession session)
		{
			// Order matters in this constructor. The response factory and property class info must
			// exist before any AddSupportedCommand or AddSupportedProperty call. The processor
			// must exist before AddResponseHandler, which forwards to it. Enable must come last
			// because it attaches the processor to the session.
			_commandsSent = 0;
			_enabled = false;
			this._session = session;
			_responseHandlers = new ResponseHandlerCollection();
			this._responseFactory = new ResponseFactory();
			_supportedProperties = new GetPropertyClassInfo();
			// The property class info is registered as a map inside the response factory, so
			// property types added later to _supportedProperties are also reachable from the
			// response factory.
			_responseFactory.AddResponseMap(_supportedProperties);
			// Each command identifier maps to the response type built when the device answers it.
			// A command with no entry here has no response type in this factory.
			AddSupportedCommand(CommandIdentifier.NACK, typeof(NackResponse));
			AddSupportedCommand(CommandIdentifier.SET_PROPERTY, typeof(SetPropertyResponse));
			AddSupportedCommand(CommandIdentifier.GET_STATUS, typeof(GetStatusResponse));
			AddSupportedCommand(CommandIdentifier.GET_BT_NAME, typeof(GetBluetoothNameResponse));
			AddSupportedCommand(CommandIdentifier.GET_ENTRY_COUNT, typeof(GetEntryCountResponse));
			AddSupportedCommand(CommandIdentifier.GET_ENTRY, typeof(GetEntryResponse));
			AddSupportedCommand(CommandIdentifier.GET_TAG_ID, typeof(ReadTagIdResponse));
			AddSupportedCommand(CommandIdentifier.GET_TAG_INFO, typeof(GetTagInfoResponse));
			AddSupportedCommand(CommandIdentifier.NO_OP, typeof(SimpleResponse));
			AddSupportedCommand(CommandIdentifier.BEEP, typeof(SimpleResponse));
			AddSupportedCommand(CommandIdentifier.SAVE_PROPERTIES, typeof(SimpleResponse));
			AddSupportedCommand(CommandIdentifier.LOAD_PROPERTIES, typeof(SimpleResponse));
			AddSupportedCommand(CommandIdentifier.SET_SCANNING, typeof(SimpleResponse));
			AddSupportedCommand(CommandIdentifier.SET_BT_PIN, typeof(SimpleResponse));
			AddSupportedCommand(CommandIdentifier.SET_BT_NAME, typeof(SimpleResponse));
			AddSupportedCommand(CommandIdentifier.CLEAR_ENTRIES, typeof(SimpleResponse));
			AddSupportedCommand(CommandIdentifier.ASYNC_PACKET, typeof(SimpleResponse));
			AddSupportedCommand(CommandIdentifier.FACTORY_RESET, typeof(SimpleResponse));
			AddSupportedCommand(CommandIdentifier.BEGIN_COMMANDS, typeof(SimpleResponse));
			AddSupportedCommand(CommandIdentifier.END_COMMANDS, typeof(SimpleResponse));
			AddSupportedCommand(CommandIdentifier.POWER_DOWN, typeof(SimpleResponse));
			AddSupportedCommand(CommandIdentifier.TURN_OFF_BT, typeof(SimpleResponse));
			AddSupportedCommand(CommandIdentifier.TURN_ON_BT, typeof(SimpleResponse));
			AddSupportedCommand(CommandIdentifier.HEARTBEAT, typeof(SimpleResponse));
			AddSupportedCommand(CommandIdentifier.ENABLE_CHANNEL, typeof(SimpleResponse));
			AddSupportedCommand(CommandIdentifier.BUTTON, typeof(ButtonPressResponse));
			AddSupportedCommand(CommandIdentifier.BOOTLOADER_ACTIVE, typeof(AlmeLixResponse));
			AddSupportedCommand(CommandIdentifier.BOOTLOADER_MODE, typeof(AlmeLixResponse));
			// Property identifiers map to the property classes used to build set requests and to
			// decode property replies. These must all be added before the PropertyFactory below is
			// created from this map.
			AddSupportedProperty(PropertyIdentifier.DeviceTimeout, typeof(DeviceTimeoutProperty));
			AddSupportedProperty(PropertyIdentifier.RfidTimeout, typeof(RfidTimeoutProperty));
			AddSupportedProperty(PropertyIdentifier.BluetoothTimeout, typeof(BluetoothTimeoutProperty));
			AddSupportedProperty(PropertyIdentifier.ContinuousScanTimeout, typeof(ContinuousScanTimeoutProperty));
			AddSupportedProperty(PropertyIdentifier.RfidProtocol, typeof(RfidProtocolProperty));
			AddSupportedProperty(PropertyIdentifier.ConnectedMode, typeof(ConnectedModeProperty));
			AddSupportedProperty(PropertyIdentifier.DisconnectedMode, typeof(DisconnectedModeProperty));
			AddSupportedProperty(PropertyIdentifier.DuplicateElimination, typeof(DuplicateEliminationProperty));
			AddSupportedProperty(PropertyIdentifier.HoldToScan, typeof(HoldToScanEnabledProperty));
			AddSupportedProperty(PropertyIdentifier.ContinuousScanEnabled, typeof(ContinuousScanEnabledProperty));
			AddSupportedProperty(PropertyIdentifier.RequireTimestamp, typeof(EnforceTimestampProperty));
			AddSupportedProperty(PropertyIdentifier.BuzzerEnabled, typeof(BuzzerEnabledProperty));
			AddSupportedProperty(PropertyIdentifier.ConnectToHost, typeof(ConnectToHostProperty));
			AddSupportedProperty(PropertyIdentifier.ActionButtonEnabled, typeof(ActionButtonEnabledProperty));
			AddSupportedProperty(PropertyIdentifier.BootloaderVersion, typeof(BootloaderVersionProperty));
			AddSupportedProperty(PropertyIdentifier.VersionInfo, typeof(VersionInfoProperty));
			AddSupportedProperty(PropertyIdentifier.Timestamp, typeof(TimestampProperty));

			// Built only after every property is registered, so SetProperty can build requests for
			// all of them.
			_propertyFactory = new PropertyFactory(_supportedProperties);
			_commandQueue = new CommandQueue();
			_receiveBuffer = new PacketQueue(_responseFactory);
			// The processor shares the command queue with SendCommand, which pushes each sent
			// command onto it, so replies can be matched to the commands that produced them.
			_processor = new AlmeLixResponseProcessor(_commandQueue, _receiveBuffer, _responseFactory, _propertyFactory);
			// The API registers itself as a handler. The parameterless overloads below pass this
			// instance, so their replies reach the API's own handler methods.
			AddResponseHandler(this);
			// Attaches the processor to the session, so responses are handled as soon as
			// construction ends.
			Enable();
		}

		/// <summary>
		/// Sets the logger shared through Logging.Instance, so it affects every instance, not only
		/// one API object.
		/// </summary>
		public static void SetLog(ILogger log) {
			Logging.Instance.Log = log;
		}

		/// <summary>
		/// Static wrapper function for System.Threading.Thread.Sleep and System.Windows.Forms.Application.DoEvents
		/// </summary>
		/// <param name="time">Time to sleep in milliseconds.</param>
		public static void Sleep(int time)
		{
			Sleep(time, true);
		}

		/// <summary>
		/// Static wrapper function for System.Threading.Thread.Sleep and System.Windows.Forms.Application.DoEvents
		/// </summary>
		/// <param name="time">Time to sleep in milliseconds.</param>
		/// <param name="doEvents">True to call Application.DoEvents() after sleeping.</param>
		public static void Sleep(int time, bool doEvents)
		{
			// Blocks the calling thread for the whole interval. When doEvents is true, the Windows
			// Forms message queue is pumped once afterwards so a UI thread can still repaint and
			// handle input.
			System.Threading.Thread.Sleep(time);
			if (doEvents)
				System.Windows.Forms.Application.DoEvents();
		}

		internal bool AddSupportedCommand(CommandIdentifier commandIdentifier, Type classInfo)
		{
			// The identifier is stored as its integer value, the same key the response factory
			// uses when decoding replies.
			return _responseFactory.AddResponseMap((int)commandIdentifier, classInfo);
		}

		internal bool AddSupportedProperty(PropertyIdentifier property, Type classInfo)
		{
			// Adds to the property class info that the response factory also holds, so the new
			// property becomes decodable without registering it again.
			return _supportedProperties.AddResponseMap((int)property, classInfo);
		}

		/// <summary>
		/// Builds a set request from the registered property class for this identifier, then sends
		/// it like any other command. Args must be a value that class accepts.
		/// </summary>
		internal SendStatus SetProperty(PropertyIdentifier property, Object args, IResponseHandler handler)
		{
			SetPropertyCommand command = _propertyFactory.BuildSetRequest(property, args);
			return SendCommand(command, handler);
		}

		private void OnCommandSent(AlmeLixCommand command)
		{
			// A null command is ignored, so no handler is notified.
			if (command == null) {
				return;
			}
			// Every registered handler hears about every sent command, whichever handler the
			// command carries.
			_responseHandlers.CommandSent(command);
			IResponseHandler handler = command.Handler;
			// The command's own handler is notified separately only when it is not registered. A
			// registered handler, including this API, already heard about the command above, so it
			// is not told twice.
			if (handler != null && !HasResponseHandler(handler)) {
				handler.CommandSent(command);
			}
		}

		protected SendStatus SendCommand(AlmeLixCommand command, IResponseHandler handler)
		{
			// Checks run in order: command, then handler, then session. Each failure returns a
			// status without writing to the session or touching the command queue.
			SendStatus status = null;
			// Make sure the command was specified
			if (command == null) {
				// With no command there is no identifier to report, so the status uses NO_OP.
				status = new SendStatus(CommandIdentifier.NO_OP, false);
				status.Message = "SendCommandAsync failed. Command not specified";
				return status;
			}
			// Make sure the handler was specified
			if (handler == null) {
				status = new SendStatus(command.Command, false);
				status.Message = "SendCommandAsync failed. Handler not specified";
				return status;
			}
			// Make sure we have a valid session
			if (_session == null) {
				status = new SendStatus(command.Command, false);
				status.Message = "sendCommandAsync failed. No session";
				return status;
			}

			// The handler is set before OnCommandSent so that the notification, and later response
			// matching, see the right handler.
			command.Handler = handler;
			// Handlers are notified before the write, so they are told about the command even if
			// the write then fails.
			OnCommandSent(command);

			string trace = null;
			// Send command
			int bytesSent = _session.Write(command.Data);

			// Success means every byte of the command was written. For example, a 10-byte command
			// with 7 bytes written reports failure.
			status = new SendStatus(command.Command, bytesSent == command.Length);
			string commandName = command.Command.ToString();
			String commandInfo = command.ToString();

			// Were all bytes sent?
			if (bytesSent == command.Length) {
				_commandsSent++;
				trace = System.String.Format("Sent {0} command ({1})", commandName, commandInfo);
			} else {
				trace = System.String.Format("Send {0} command failed! ({1})", commandName, commandInfo);
			}
			Logging.Instance.Trace("{0}", trace);
			status.Message = trace;
			status.CommandSent = command;
			// The command is queued even when the write was partial, so the processor can still
			// match or discard a reply for it. TimeSent is set after queuing.
			_commandQueue.Push(command);
			command.TimeSent = System.DateTime.Now;
			return status;
		}

		internal SendStatus GetProperty(PropertyIdentifier property, IResponseHandler handler)
		{
			// Get requests need only the identifier, so no property factory lookup is made here.
			// Decoding the reply relies on the property map.
			GetPropertyCommand command = new GetPropertyCommand(property);
			return SendCommand(command, handler);
		}

		public bool Enabled
		{
			get
			{
				return _enabled;
			}
		}


		public bool Disable()
		{
			// Returns false without changing anything when already disabled.
			if (!_enabled) {
				Logging.Instance.Warn("disable failed. already disabled");
				return false;
			}
			if (_dataHandlers == null) {
				_dataHandlers = new DataHandlerCollection();
			}
			// Saves every data handler currently on the session, including the processor, into
			// _dataHandlers before clearing the session, so Enable can attach them again.
			_dataHandlers.AddItems(_session.DataHandlers);
			_session.RemoveAllDataHandlers();
			_enabled =  false;
			Logging.Instance.Trace("AlmeLixCoreAPI disabled");
			return true;
		}

		public bool Enable()
		{
			// Enabling while already enabled only logs a warning and then continues. The Disable
			// call below detaches and saves the current handlers first.
			if (_enabled) {
				Logging.Instance.Warn("enable failed. already enabled");
			}
			Disable();
			// The processor is added before the saved handlers so it is first in the session's
			// handler list.
			_session.AddDataHandler(_processor);
			_session.AddDataHandlers(_dataHandlers);
			_enabled = true;
			Logging.Instance.Trace("AlmeLixCoreApi enabled");
			return true;
		}

		/// <summary>
		/// Get the current API version
		/// </summary>
		public Version Version
		{
			get
			{
				// The executing assembly is this library, so this reports the API version, not the
				// application's version.
				return System.Reflection.Assembly.GetExecutingAssembly().GetName().Version;
			}
		}

		/// <summary>
		/// Get the bound session
		/// </summary>
		public AlmeLixSession Session
		{
			get
			{
				return _session;
			}
		}

		public void AddResponseHandler(IResponseHandler handler)
		{
			_responseHandlers.Add(handler);
			_processor.AddHandler(handler);
		}

		public void RemoveResponseHandler(IResponseHandler handler)
		{
			_responseHandlers.Remove(handler);
			_processor.RemoveHandler(handler);
		}

		public bool HasResponseHandler(IResponseHandler handler)
		{
			return _responseHandlers.HasItem(handler);
		}

		public bool IsSessionOpen
		{
			get
			{
				// Reads straight from the session, so it throws if the session is null.
				return _session.IsOpen;
			}
		}

		/// <summary>
		/// Open a device session
		/// </summary>
		public bool OpenSession()
		{
			return _session.Open();
		}

		/// <summary>
		/// Close the device session
		/// </summary>
		public bool CloseSession()
		{
			return _session.Close();
		}

		/// <summary>
		/// Performs no operation
		/// </summary>
		public SendStatus NoOp()
		{
			// The parameterless overloads throughout this class send with this API as the handler,
			// so replies go to the API's own response handling.
			return NoOp(this);
		}

		/// <summary>
		/// Performs no operation
		/// </summary>
		public SendStatus NoOp(IResponseHandler handler)
		{
			NoOpCommand command = new NoOpCommand();
			return SendCommand(command, handler);
		}

		/// <summary>
		/// Performs no operation and resets the session timeout
		/// </summary>
		public SendStatus HeartBeat() {
			return HeartBeat(this);
		}

		/// <summary>
		/// Performs no operation and resets the session timeout
		/// </summary>
		public SendStatus HeartBeat(IResponseHandler handler) {
			HeartBeatCommand command = new HeartBeatCommand();
			return SendCommand(command, handler);
		}

		/// <summary>
		/// Begins a group of commands
		/// </summary>
		public SendStatus 	BeginCommands() {
			return BeginCommands(this);
		}

		/// <summary>
		/// Begins a group of commands
		/// </summary>
		public SendStatus BeginCommands(IResponseHandler handler) {
			BeginCommand command = new BeginCommand();
			return SendCommand(command, handler);
		}

		/// <summary>
		/// Ends a group of commands
		/// </summary>
		/// <param name="success">True if commands in the group completed successfully</param>
		public SendStatus EndCommands(bool success) {
			return EndCommands(success, this);
		}

		/// <summary>
		/// Ends a group of commands
		/// </summary>
		/// <param name="success">True if commands in the group completed successfully</param>
		public SendStatus 	EndCommands(bool success, IResponseHandler handler) {
			EndCommand command = new EndCommand(success);
			return SendCommand(command, handler);
		}

		/// <summary>
		/// Plays a beep sound on the device
		/// </summary>
		public SendStatus Beep(BeepType bt) {
			return Beep(bt, this);
		}

		/// <summary>
		/// Plays a beep sound on the device
		/// </summary>
		public SendStatus Beep(BeepType bt, IResponseHandler handler) {
			BeepCommand command = new BeepCommand(bt);
			return SendCommand(command, handler);
		}

		/// <summary>
		/// Clears all stored entries from the device
		/// </summary>
		public SendStatus ClearEntries() {
			return ClearEntries(this);
		}

		/// <summary>
		/// Clears all stored entries from the device
		/// </summary>
		public SendStatus ClearEntries(IResponseHandler handler) {
			ClearEntriesCommand command = new ClearEntriesCommand();
			return SendCommand(command, handler);
		}

		/// <summary>
		/// Sets various properties to default values
		/// </summary>
		public SendStatus FactoryReset() {
			return FactoryReset(this);
		}

		/// <summary>
		/// Sets various properties to default values
		/// </summary>
		public SendStatus FactoryReset(IResponseHandler handler) {
			FactoryResetCommand command = new FactoryResetCommand();
			return SendCommand(command, handler);
		}

		/// <summary>
		/// Powers the device off and turns off the Bluetooth radio
		/// </summary>
		public SendStatus PowerDown() {
			return PowerDown(this);
		}

		/// <summary>
		/// Powers the device off and turns off the Bluetooth radio
		/// </summary>
		public SendStatus PowerDown(IResponseHandler handler) {
			PowerDownCommand command = new PowerDownCommand();
			return SendCommand(command, handler);
		}

		/// <summary>
		/// Saves the current property values to non-volatile memory
		/// </summary>
		public SendStatus SaveProperties() {
			return SaveProperties(this);
		}

		/// <summary>
		/// Saves the current property values to non-volatile memory
		/// </summary>
		public SendStatus SaveProperties(IResponseHandler handler) {
			SavePropertiesCommand command = new SavePropertiesCommand();
			return SendCommand(command, handler);
		}

		/// <summary>
		/// Loads property values from non-volatile memory
		/// </summary>
		public SendStatus LoadProperties() {
			return LoadProperties(this);
		}

		/// <summary>
		/// Loads property values from non-volatile memory
		/// </summary>
		public SendStatus LoadProperties(IResponseHandler handler) {
			LoadPropertiesCommand command = new LoadPropertiesCommand();
			return SendCommand(command, handler);
		}

		/// <summary>
		/// Turns off the Bluetooth radio
		/// </summary>
		public SendStatus TurnOffBluetooth() {
			return TurnOffBluetooth(this);
		}

		/// <summary>
		/// Turns off the Bluetooth radio
		/// </summary>
		public SendStatus TurnOffBluetooth(IResponseHandler handler) {
			TurnOffBluetoothCommand command = new TurnOffBluetoothCommand();
			return SendCommand(command, handler);
		}

		/// <summary>
		/// Turns the Bluetooth radio back on after TurnOffBluetooth command was received
		/// </summary>
		public SendStatus TurnOnBluetooth() {
			return TurnOnBluetooth(this);
		}

		/// <summary>
		/// Turns the Bluetooth radio back on after TurnOffBluetooth command was received
		/// </summary>
		public SendStatus TurnOnBluetooth(IResponseHandler handler) {
			TurnOnBluetoothCommand command = new TurnOnBluetoothCommand();
			return SendCommand(command, handler);
		}

		/// <summary>
		/// Disables or enables the active communications channel
		/// </summary>
		/// <param name="enable">True to enable the channel</param>
		public SendStatus EnableChannel(bool enable) {
			return EnableChannel(enable, this);
		}

		/// <summary>
		/// Disables or enables the active communications channel
		/// </summary>
		/// <param name="enable">True to enable the channel</param>
		public SendStatus EnableChannel(bool enable, IResponseHandler handler) {
			EnableChannelCommand command = new EnableChannelCommand(enable);
			return SendCommand(command, handler);
		}

		/// <summary>
		/// Starts or stops scanning for tags
		/// </summary>
		/// <param name="enable">True to start scanning</param>
		public SendStatus SetScanning(bool enable) {
			return SetScanning(enable, this);
		}

		/// <summary>
		/// Starts or stops scanning for tags
		/// </summary>
		/// <param name="enable">True to start scanning</param>
		public SendStatus SetScanning(bool enable, IResponseHandler handler) {
			SetScanningCommand command = new SetScanningCommand(enable);
			return SendCommand(command, handler);
		}

		/// <summary>
		/// Retrieves a stored entry from the device
		/// </summary>
		/// <param name="index">Index to start retrieving entries (one-based)</param>
		public SendStatus GetEntry(ushort index) {
			return GetEntry(index, this);
		}

		/// <summary>
		/// Retrieves a stored entry from the device
		/// </summary>
		/// <param name="index">Index to start retrieving entries (one-based)</param>
		public SendStatus GetEntry(ushort index, IResponseHandler handler) {
			SendStatus status = null;
			// Check for a valid index
			if (index < 1) {
				status = new SendStatus(CommandIdentifier.GET_ENTRY, false);
				status.Message = "CI_GET_ENTRY failed. Index must be greater than zero";
				return status;
			}
			GetEntryCommand command = new GetEntryCommand(index);
			return SendCommand(command, handler);
		}

		/// <summary>
		/// Retrieves the number of entries on the device
		/// </summary>
		public SendStatus GetEntryCount() {
			return GetEntryCount(this);
		}

		/// <summary>
		/// Retrieves the number of entries on the device
		/// </summary>
		public SendStatus GetEntryCount(IResponseHandler handler) {
			GetEntryCountCommand command = new GetEntryCountCommand();
			return SendCommand(command, handler);
		}

		/// <summary>
		/// Retrieves the current Bluetooth name
		/// </summary>
		public SendStatus GetBluetoothName() {
			return GetBluetoothName(this);
		}

		/// <summary>
		/// Retrieves the current Bluetooth name
		/// </summary>
		public SendStatus GetBluetoothName(IResponseHandler handler) {
			GetBluetoothNameCommand command = new GetBluetoothNameCommand();
			return SendCommand(command, handler);
		}

		/// <summary>
		/// Retrieves information about the device
		/// </summary>
		public SendStatus GetStatus() {
			return GetStatus(this);
		}

		/// <summary>
		/// Retrieves information about the device
		/// </summary>
		public SendStatus GetStatus(IResponseHandler handler) {
			GetStatusCommand command = new GetStatusCommand();
			return SendCommand(command, handler);
		}

		/// <summary>
		/// Retrieves the currently scanned tag
		/// </summary>
		public SendStatus ReadTagId() {
			return ReadTagId(this);
		}

		/// <summary>
		/// Retrieves the currently scanned tag
		/// </summary>
		public SendStatus ReadTagId(IResponseHandler handler) {
			ReadTagIdCommand command = new ReadTagIdCommand();
			return SendCommand(command, handler);
		}

		/// <summary>
		/// Retrieves information about a tag
		/// </summary>
		/// <param name="tag">Tag to retrieve information about</param>
		public SendStatus GetTagInfo(RfidTag tag) {
			return GetTagInfo(tag, this);
		}

		/// <summary>
		/// Retrieves information about a tag
		/// </summary>
		/// <param name="tag">Tag to retrieve information about</param>
		public SendStatus GetTagInfo(RfidTag tag, IResponseHandler handler) {
			SendStatus status = null;
			// Null or an empty tag ID fails before anything is sent, reporting GET_TAG_INFO.
			if ((tag == null) || (tag.TagIdLength <= 0)) {
				status = new SendStatus(CommandIdentifier.GET_TAG_INFO, false);
				status.Message = "CI_GET_TAG_INFO failed. No tag specified";
				return status;
			}
			// Commands always take tags in Lsb byte order
			Endianness originalByteOrder = tag.ByteOrder;
			tag.ByteOrder = Endianness.Lsb;
			// Data is read after the byte order change so the command gets Lsb-ordered bytes.
			byte[] data = tag.Data;
			GetTagInfoCommand command = new GetTagInfoCommand(data);
			tag.ByteOrder = originalByteOrder;
			return SendCommand(command, handler);
		}

		/// <summary>
		/// Sets the Bluetooth name
		/// </summary>
		/// <param name="btName">New Bluetooth name. Must be less than or equal to 16 characters</param>
		public SendStatus SetBluetoothName(string btName) {
			return SetBluetoothName(btName, this);
		}

		/// <summary>
		/// Sets the Bluetooth name
		/// </summary>
		/// <param name="btName">New Bluetooth name. Must be less than or equal to 16 characters</param>
		public SendStatus SetBluetoothName(string btName, IResponseHandler handler) {
			SendStatus status = null;
			// Only null or empty names are refused here. The 16-character limit in the summary is
			// not checked in this method.
			if ((btName == null) || (btName.Length <= 0)) {
				status = new SendStatus(CommandIdentifier.SET_BT_NAME, false);
				status.Message = "storeNameAsync failed. No Bluetooth name specifed";
				return status;
			}
			SetBluetoothNameCommand command = new SetBluetoothNameCommand(btName);
			return SendCommand(command, handler);
		}

		/// <summary>
		/// Sets the Bluetooth PIN
		/// </summary>
		/// <param name="pin">Four digit Bluetooth PIN</param>
		public SendStatus SetBluetoothPin(string pin) {
			return SetBluetoothPin(pin, this);
		}

		/// <summary>
		/// Sets the Bluetooth PIN
		/// </summary>
		/// <param name="pin">Four digit Bluetooth PIN</param>
		public SendStatus SetBluetoothPin(string pin, IResponseHandler handler) {
			SendStatus status = null;
			// Only null or empty PINs are refused here. The four-digit form in the summary is not
			// checked in this method.
			if ((pin == null) || (pin.Length <= 0)) {
				status = new SendStatus(CommandIdentifier.SET_BT_PIN, false);
				status.Message = "storePinAsync failed. No PIN specifed";
				return status;
			}
			SetBluetoothPinCommand command = new SetBluetoothPinCommand(pin);
			return SendCommand(command, handler);
		}


		public SendStatus SetTimestamp(AlmeLixTimestamp timestamp) {
			return SetTimestamp(timestamp, this);
		}

		/// <summary>
		/// Sets the device timestamp
		/// </summary>
		public SendStatus SetTimestamp(AlmeLixTimestamp timestamp, IResponseHandler handler)
		{
			SendStatus status = null;
			// A null timestamp fails as a SET_PROPERTY status, since setting the timestamp is a
			// property write.
			if (timestamp == null) {
				status = new SendStatus(CommandIdentifier.SET_PROPERTY, false);
				status.Message = "SetTimestampAsync failed. No timestamp specifed";
				return status;
			}
			return SetProperty(PropertyIdentifier.Timestamp, timestamp, handler);
		}



		public SendStatus SetDuplicateElimination(ushort dupElim)
		{
			return SetDuplicateElimination(dupElim, this);
		}

		/// <summary>
		/// Sets the time between scanning stored entries. To disable the duplicate
		/// elimination feature, set this property to zero
		/// </summary>
		/// <param name="dupElim">Time between scanning entries in milliseconds. Range is 0-65535</param>
		public SendStatus SetDuplicateElimination(ushort dupElim, IResponseHandler handler)
		{
			// A value of zero turns duplicate elimination off. The ushort type keeps the value
			// within 0 to 65535.
			return SetProperty(PropertyIdentifier.DuplicateElimination, dupElim, handler);
		}

		public SendStatus SetRfidTimeout(byte timeout)
		{
			return SetRfidTimeout(timeout, this);
		}


		/// <summary>
		/// Sets the time after an RFID tag has been read to wait before scanning again
		/// </summary>
		/// <param name="timeout">Time between scanning rfid tags</param>
		public SendStatus SetRfidTimeout(byte timeout, IResponseHandler handler)
		{
			// The byte type limits the timeout to 0 to 255. The same holds for the other byte
			// timeout setters below.
			return SetProperty(PropertyIdentifier.RfidTimeout, timeout, handler);
		}

		public SendStatus SetBluetoothTimeout(byte timeout)
		{
			return SetBluetoothTimeout(timeout, this);
		}


		/// <summary>
		/// Sets the Bluetooth connection ending timeout.
		/// </summary>
		/// <param name="timeout">Timeout to end an inactive connection.</param>
		public SendStatus SetBluetoothTimeout(byte timeout, IResponseHandler handler)
		{
			return SetProperty(PropertyIdentifier.BluetoothTimeout, timeout, handler);
		}

		public SendStatus SetContinuousScanTimeout(byte timeout)
		{
			return SetContinuousScanTimeout(timeout, this);
		}


		/// <summary>
		/// Sets the time to wait between continuous scanning states where the device does not scan for tags.
		///  To disable the timeout, set this property to zero;
		/// </summary>
		/// <param name="timeout">Timeout to wait between continuous scanning cycles.</param>
		public SendStatus SetContinuousScanTimeout(byte timeout, IResponseHandler handler)
		{
			// A value of zero turns the continuous scan timeout off.
			return SetProperty(PropertyIdentifier.ContinuousScanTimeout, timeout, handler);
		}

		public SendStatus SetDeviceTimeout(byte timeout)
		{
			return SetDeviceTimeout(timeout, this);
		}


		/// <summary>
		/// Sets the inactive device timeout
		/// </summary>
		/// <param name="timeout">Time to power off the device with no communication.</param>
		public SendStatus SetDeviceTimeout(byte timeout, IResponseHandler handler)
		{
			return SetProperty(PropertyIdentifier.DeviceTimeout, timeout, handler);
		}

		public SendStatus SetHoldToScan(bool enabled)
		{
			return SetHoldToScan(enabled, this);
		}


		/// <summary>
		/// Enables or disables the triggered button hold scanning method
		/// </summary>
		/// <param name="enabled">True to enable triggered button hold scanning</param>
		public SendStatus SetHoldToScan(bool enabled, IResponseHandler handler)
		{
			return SetProperty(PropertyIdentifier.HoldToScan, enabled, handler);
		}

		public SendStatus SetBuzzerEnabled(bool enabled)
		{
			return SetBuzzerEnabled(enabled, this);
		}


		/// <summary>
		/// Enables or disables the device buzzer
		/// </summary>
		/// <param name="enabled">True to enable the buzzer</param>
		public SendStatus SetBuzzerEnabled(bool enabled, IResponseHandler handler)
		{
			return SetProperty(PropertyIdentifier.BuzzerEnabled, enabled, handler);
		}

		public SendStatus SetConnectToHost(bool connectToHost)
		{
			return SetConnectToHost(connectToHost, this);
		}


		/// <summary>
		/// Enables or disables the device from automatically connecting with a host PC when on Bluetooth
		/// </summary>
		/// <param name="connectToHost">True to enable connecting to host on Bluetooth connections</param>
		public SendStatus SetConnectToHost(bool connectToHost, IResponseHandler handler)
		{
			return SetProperty(PropertyIdentifier.ConnectToHost, connectToHost, handler);
		}

		public SendStatus SetActionButtonEnabled(bool actionButtonEnabled)
		{
			return SetActionButtonEnabled(actionButtonEnabled, this);
		}


		/// <summary>
		/// Enables or disables the device action button
		/// </summary>
		/// <param name="actionButtonEnabled">True to enable the action button</param>
		public SendStatus SetActionButtonEnabled(bool actionButtonEnabled, IResponseHandler handler)
		{
			return SetProperty(PropertyIdentifier.ActionButtonEnabled, actionButtonEnabled, handler);
		}

		public SendStatus SetContinuousScanEnabled(bool enabled)
		{
			return SetContinuousScanEnabled(enabled, this);
		}


		/// <summary>
		/// Enables or disables the continuous scanning
		/// </summary>
		/// <param name="enabled">True to enable continuous scanning</param>
		public SendStatus SetContinuousScanEnabled(bool enabled, IResponseHandler handler)
		{
			return SetProperty(PropertyIdentifier.ContinuousScanEnabled, enabled, handler);
		}

		public SendStatus SetEnforceTimestamp(bool enforce)
		{
			return SetEnforceTimestamp(enforce, this);
		}


		/// <summary>
		/// Enables or disables verifying the time on the handheld matches the time
		///  on the host PC when on Bluetooth
		/// </summary>
		/// <param name="enforce">True to enable timestamp verification</param>
		public SendStatus SetEnforceTimestamp(bool enforce, IResponseHandler handler)
		{
			return SetProperty(PropertyIdentifier.RequireTimestamp, enforce, handler);
		}

		public SendStatus SetConnectedMode(ConnectedMode mode)
		{
			return SetConnectedMode(mode, this);
		}


		/// <summary>
		/// Sets the device mode to use when on Bluetooth
		/// </summary>
		/// <param name="mode">Enumeration type containing all Bluetooth modes</param>
		public SendStatus SetConnectedMode(ConnectedMode mode, IResponseHandler handler)
		{
			// The enum value is passed as an object, and the ConnectedMode property class converts
			// it for the request. Any value outside the enum reaches that class unchecked.
			return SetProperty(PropertyIdentifier.ConnectedMode, mode, handler);
		}

		public SendStatus SetDisconnectedMode(DisconnectedMode mode)
		{
			return SetDisconnectedMode(mode, this);
		}


		/// <summary>
		/// Sets the device mode to use when not on Bluetooth
		/// </summary>
		/// <param name="mode">Enumeration type containing all modes</param>
		public SendStatus SetDisconnectedMode(DisconnectedMode mode, IResponseHandler handler)
		{
			return SetProperty(PropertyIdentifier.DisconnectedMode, mode, handler);
		}

		public SendStatus SetRfidProtocol(RfidProtocol protocol)
		{
			return SetRfidProtocol(protocol, this);
		}


		/// <summary>
		/// Sets the RFID device protocol
		/// </summary>
		/// <param name="protocol">Enumeration type containing all RFID protocols</param>
		public SendStatus SetRfidProtocol(RfidProtocol protocol, IResponseHandler handler)
		{
			return SetProperty(PropertyIdentifier.RfidProtocol, protocol, handler);
		}

		public SendStatus GetTimestamp()
		{
			return GetTimestamp(this);
		}


		/// <summary>
		/// Retrieves the device timestamp
		/// </summary>
		public SendStatus GetTimestamp(IResponseHandler handler)
		{
			return GetProperty(PropertyIdentifier.Timestamp, handler);
		}

		public SendStatus GetDuplicateElimination()
		{
			return GetDuplicateElimination(this);
		}


		/// <summary>
		/// Retrieves the time between scanning stored entries.
		/// </summary>
		public SendStatus GetDuplicateElimination(IResponseHandler handler)
		{
			return GetProperty(PropertyIdentifier.DuplicateElimination, handler);
		}

		public SendStatus GetRfidTimeout()
		{
			return GetRfidTimeout(this);
		}


		/// <summary>
		/// Retrieves the time between scanning rfid tags.
		/// </summary>
		public SendStatus GetRfidTimeout(IResponseHandler handler)
		{
			return GetProperty(PropertyIdentifier.RfidTimeout, handler);
		}

		public SendStatus GetBluetoothTimeout()
		{
			return GetBluetoothTimeout(this);
		}


		/// <summary>
		/// Retrieves the time in which to maintain the Bluetooth connection.
		/// </summary>
		public SendStatus GetBluetoothTimeout(IResponseHandler handler)
		{
			return GetProperty(PropertyIdentifier.BluetoothTimeout, handler);
		}

		public SendStatus GetContinuousScanTimeout()
		{
			return GetContinuousScanTimeout(this);
		}


		/// <summary>
		/// Retrieves the time to wait between continuous scanning states where the device does not scan for tags.
		/// </summary>
		public SendStatus GetContinuousScanTimeout(IResponseHandler handler)
		{
			return GetProperty(PropertyIdentifier.ContinuousScanTimeout, handler);
		}

		public SendStatus GetDeviceTimeout()
		{
			return GetDeviceTimeout(this);
		}


		/// <summary>
		/// Retrieves the time to power off the device with no communication.
		/// </summary>
		public SendStatus GetDeviceTimeout(IResponseHandler handler)
		{
			return GetProperty(PropertyIdentifier.DeviceTimeout, handler);
		}

		public SendStatus GetHoldToScan()
		{
			return GetHoldToScan(this);
		}


		/// <summary>
		/// Determines if the using triggered button hold scanning method
		/// </summary>
		public SendStatus GetHoldToScan(IResponseHandler handler)
		{
			return GetProperty(PropertyIdentifier.HoldToScan, handler);
		}

		public SendStatus GetBuzzerEnabled()
		{
			return GetBuzzerEnabled(this);
		}


		/// <summary>
		/// Determines if the buzzer is enabled
		/// </summary>
		public SendStatus GetBuzzerEnabled(IResponseHandler handler)
		{
			return GetProperty(PropertyIdentifier.BuzzerEnabled, handler);
		}

		public SendStatus GetContinuousScanEnabled()
		{
			return GetContinuousScanEnabled(this);
		}


		/// <summary>
		/// Determines if the device is in continuous scanning mode
		/// </summary>
		public SendStatus GetContinuousScanEnabled(IResponseHandler handler)
		{
			return GetProperty(PropertyIdentifier.ContinuousScanEnabled, handler);
		}

		public SendStatus GetConnectToHost()
		{
			return GetConnectToHost(this);
		}


		/// <summary>
		/// Determines if device will connect with a host PC over Bluetooth
		/// </summary>
		public SendStatus GetConnectToHost(IResponseHandler handler)
		{
			return GetProperty(PropertyIdentifier.ConnectToHost, handler);
		}

		public SendStatus GetActionButtonEnabled()
		{
			return GetActionButtonEnabled(this);
		}


		/// <summary>
		/// Determines if action button is enabled
		/// </summary>
		public SendStatus GetActionButtonEnabled(IResponseHandler handler)
		{
			return GetProperty(PropertyIdentifier.ActionButtonEnabled, handler);
		}

		public SendStatus GetEnforceTimestamp()
		{
			return GetEnforceTimestamp(this);
		}


		/// <summary>
		/// Determines if device will enforce timestamp when on Bluetooth.
		/// </summary>
		public SendStatus GetEnforceTimestamp(IResponseHandler handler)
		{
			return GetProperty(PropertyIdentifier.RequireTimestamp, handler);
		}

		public SendStatus GetConnectedMode()
		{
			return GetConnectedMode(this);
		}


		/// <summary>
		/// Determines the mode used when on Bluetooth
		/// </summary>
		public SendStatus GetConnectedMode(IResponseHandler handler)
		{
			return GetProperty(PropertyIdentifier.ConnectedMode, handler);
		}

		public SendStatus GetDisconnectedMode()
		{
			return GetDisconnectedMode(this);
		}


		/// <summary>
		/// Determines the mode used when not on Bluetooth
		/// </summary>
		public SendStatus GetDisconnectedMode(IResponseHandler handler)
		{
			return GetProperty(PropertyIdentifier.DisconnectedMode, handler);
		}

		public SendStatus GetRfidProtocol()
		{
			return GetRfidProtocol(this);
		}


		/// <summary>
		/// Determines the RFID protocol the device is using
		/// </summary>
		public SendStatus GetRfidProtocol(IResponseHandler handler)
		{
			return GetProperty(PropertyIdentifier.RfidProtocol, handler);
		}

		public SendStatus GetBootloaderVersion()
		{
			return GetBootloaderVersion(this);
		}


		/// <summary>
		/// Retrieves the current bootloader version
		/// </summary>
		public SendStatus GetBootloaderVersion(IResponseHandler handler)
		{
			return GetProperty(PropertyIdentifier.BootloaderVersion, handler);
		}

		public SendStatus GetVersionInfo()
		{
			return GetVersionInfo(this);
		}


		/// <summary>
		/// Retrieves the current version info
		/// </summary>
		public SendStatus GetVersionInfo(IResponseHandler handler)
		{
			return GetProperty(PropertyIdentifier.VersionInfo, handler);
		}
	}
}
