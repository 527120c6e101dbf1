using System;
using AlmeLix.Commands;
using AlmeLix.Responses;
using AlmeLix.Properties;

namespace AlmeLix.Core
{
	/// <summary>
	/// Turns responses from the device into events.
	/// </summary>
	public class ResponseHandler : IResponseHandler
	{
		#region Events used to communicate with the API

		// Response events, fired when responses come back from the device
		public event CommandSendEventHandler CommandSentEvent;
		public event PacketReceivedEventHandler PacketReceivedEvent;
		public event ResponseReceivedEventHandler ResponseReceivedEvent;
		public event ButtonPressResponseEventHandler ButtonPressEvent;
		/// <summary>
		/// The events declared as ResponseEventHandler carry a success flag, and each is raised by
		/// both the success and the failure method of its command.
		/// </summary>
		public event ResponseEventHandler NoOpEvent;
		public event ResponseEventHandler HeartBeatEvent;
		public event ResponseEventHandler BeginCommandsEvent;
		public event ResponseEventHandler EndCommandsEvent;
		public event ResponseEventHandler BeepEvent;
		public event ResponseEventHandler ClearEntriesEvent;
		public event ResponseEventHandler SavePropertiesEvent;
		public event ResponseEventHandler LoadPropertiesEvent;
		public event ResponseEventHandler EnableChannelEvent;
		public event ResponseEventHandler SetScanningEvent;
		/// <summary>
		/// The events with their own argument types carry the typed response on success and a
		/// NackResponse on failure.
		/// </summary>
		public event EntryEventHandler EntryEvent;
		public event EntryCountEventHandler EntryCountEvent;
		public event BluetoothNameEventHandler GetBluetoothNameEvent;
		public event ResponseEventHandler SetBluetoothNameEvent;
		public event ResponseEventHandler SetBluetoothPinEvent;
		public event StatusEventHandler StatusEvent;
		public event RfidTagIdEventHandler RfidTagIdEvent;
		public event ActionButtonEnabledEventHandler ActionButtonEnabledEvent;
		public event TimestampEventHandler TimestampEvent;
		public event DuplicateEliminationEventHandler DuplicateEliminationEvent;
		public event RfidTimeoutEventHandler RfidTimeoutEvent;
		public event BluetoothTimeoutEventHandler BluetoothTimeoutEvent;
		public event ContinuousScanTimeoutEventHandler ContinuousScanTimeoutEvent;
		public event DeviceTimeoutEventHandler DeviceTimeoutEvent;
		public event HoldToScanEventHandler HoldToScanEvent;
		public event BuzzerEnabledEventHandler BuzzerEnabledEvent;
		public event ContinuousScanEnabledEventHandler ContinuousScanEnabledEvent;
		public event EnforceTimestampEventHandler EnforceTimestampEvent;
		public event ConnectToHostEventHandler ConnectToHostEvent;
		public event ConnectedModeEventHandler ConnectedModeEvent;
		public event DisconnectedModeEventHandler DisconnectedModeEvent;
		public event RfidProtocolEventHandler RfidProtocolEvent;
		public event BootloaderVersionEventHandler BootloaderVersionEvent;
		public event VersionInfoEventHandler VersionInfoEvent;
		/// <summary>
		/// Receives the replies to all Set property commands, both accepted and refused. The
		/// command in the args tells them apart.
		/// </summary>
		public event SetPropertyEventHandler SetPropertyEvent;
		#endregion

		#region Methods used to respond to commands

		#region Core commands
		/// <summary>
		/// CommandSent - fires the CommandSentEvent event with the given command
		/// </summary>
		/// <param name="command"></param>
		public virtual void CommandSent(AlmeLixCommand command)
		{
			// With no subscribers the reply is dropped and nothing is raised. Handlers run on the
			// calling thread, one after another, and an exception thrown by one of them stops the
			// rest and reaches the caller of this method.
			if (this.CommandSentEvent != null)
			{
				// These methods are virtual. A subclass that overrides one without calling the
				// base method stops this event from being raised.
				this.CommandSentEvent(this, new CommandSendEventArgs(command));
			}
		}

		/// <summary>
		/// Packet Received - fires the PacketReceivedEvent event with the given packet
		/// </summary>
		/// <param name="packet"></param>
		public virtual void PacketReceived(AlmeLixPacket packet)
		{
			if (this.PacketReceivedEvent != null)
			{
				// Raised for every packet with no filtering, so a handler should return quickly.
				this.PacketReceivedEvent(this, new PacketReceivedEventArgs(packet));
			}
		}

		/// <summary>
		/// Response Received - fires the ResponseReceivedEvent event with the given command and response
		/// </summary>
		/// <param name="command"></param>
		/// <param name="response"></param>
		public virtual void ResponseReceived(AlmeLixCommand command, AlmeLixResponse response)
		{
			if (this.ResponseReceivedEvent != null)
			{
				// Raised alongside the more specific per-command events, so one reply may reach
				// subscribers through both.
				this.ResponseReceivedEvent(this, new ResponseReceivedEventArgs(command, response));
			}
		}

		/// <summary>
		/// Button Press - fires the ButtonPressEvent event with the given response
		/// </summary>
		/// <param name="response"></param>
		public virtual void ButtonPressResponse(AlmeLixResponse response)
		{
			if (this.ButtonPressEvent != null)
			{
				// A button press comes with no command, only the response.
				this.ButtonPressEvent(this, new ButtonPressResponseEventArgs(response));
			}
		}
		#endregion


		#region Implement AlmeLix Commands
		/// <summary>
		/// No-op success - fires the No-op event with the given command and response
		/// </summary>
		/// <param name="command"></param>
		/// <param name="response"></param>
		public virtual void NoOpResponse(AlmeLixCommand command, AlmeLixResponse response)
		{
			if (this.NoOpEvent != null)
			{
				// Success and failure share NoOpEvent, and the third argument is the only thing
				// that separates them. Keep it true here and false in the Failed method.
				this.NoOpEvent(this, new ResponseEventArgs(command, response, true));
			}
		}

		/// <summary>
		/// NoOpFailed - fires the No-op event with the given command and response as a failure
		/// </summary>
		/// <param name="command"></param>
		public virtual void NoOpFailed(AlmeLixCommand command, NackResponse response)
		{
			if (this.NoOpEvent != null)
			{
				// Same event as the success path, with the flag set to false. Subscribers must
				// read the flag instead of assuming every NoOpEvent is a success.
				this.NoOpEvent(this, new ResponseEventArgs(command, response, false));
			}
		}


		/// <summary>
		/// HeartBeat Response - fires the HeartBeatEvent with the given parameters
		/// </summary>
		/// <param name="command"></param>
		/// <param name="response"></param>
		public virtual void HeartBeatResponse(AlmeLixCommand command, AlmeLixResponse response)
		{
			if (this.HeartBeatEvent != null)
			{
				// The flag is true for success. HeartBeatFailed raises this same event with false.
				this.HeartBeatEvent(this, new ResponseEventArgs(command, response, true));
			}
		}

		/// <summary>
		/// HeartBeat Failed - fires the HeartBeatEvent with the given failure command and response
		/// </summary>
		/// <param name="command"></param>
		/// <param name="response"></param>
		public virtual void HeartBeatFailed(AlmeLixCommand command, NackResponse response)
		{
			if (this.HeartBeatEvent != null)
			{
				// Same event as the success path, with the flag set to false.
				this.HeartBeatEvent(this, new ResponseEventArgs(command, response, false));
			}
		}


		/// <summary>
		/// BeginCommands Response - fires the BeginCommandsEvent with the success of the start command and the response
		/// </summary>
		/// <param name="command"></param>
		/// <param name="response"></param>
		public virtual void BeginCommandsResponse(AlmeLixCommand command, AlmeLixResponse response)
		{
			if (this.BeginCommandsEvent != null)
			{
				// The flag is true for success. BeginCommandsFailed raises this same event with
				// false.
				this.BeginCommandsEvent(this, new ResponseEventArgs(command, response, true));
			}
		}

		/// <summary>
		/// BeginCommandsFailed - fires the BeginCommandsEvent with the failure of the start command and the response
		/// </summary>
		/// <param name="command"></param>
		/// <param name="response"></param>
		public virtual void BeginCommandsFailed(AlmeLixCommand command, NackResponse response)
		{
			if (this.BeginCommandsEvent != null)
			{
				// Same event as the success path, with the flag set to false.
				this.BeginCommandsEvent(this, new ResponseEventArgs(command, response, false));
			}
		}


		/// <summary>
		/// EndCommands Response - fires the EndCommandsEvent with the success of the start command and the response
		/// </summary>
		/// <param name="command"></param>
		/// <param name="response"></param>
		public virtual void EndCommandsResponse(AlmeLixCommand command, AlmeLixResponse response)
		{
			if (this.EndCommandsEvent != null)
			{
				// The flag is true for success. EndCommandsFailed raises this same event with
				// false.
				this.EndCommandsEvent(this, new ResponseEventArgs(command, response, true));
			}
		}

		/// <summary>
		/// EndCommandsFailed - fires the EndCommandsEvent with the success of the start command and the response
		/// </summary>
		/// <param name="command"></param>
		/// <param name="response"></param>
		public virtual void EndCommandsFailed(AlmeLixCommand command, NackResponse response)
		{
			if (this.EndCommandsEvent != null)
			{
				// Same event as the success path, with the flag set to false.
				this.EndCommandsEvent(this, new ResponseEventArgs(command, response, false));
			}
		}

		/// <summary>
		/// Beep Response - fires the BeepEvent with the given parameters
		/// </summary>
		/// <param name="command"></param>
		/// <param name="response"></param>
		public virtual void BeepResponse(AlmeLixCommand command, AlmeLixResponse response)
		{
			if (this.BeepEvent != null)
			{
				// The flag is true for success. BeepFailed raises this same event with false.
				this.BeepEvent(this, new ResponseEventArgs(command, response, true));
			}
		}

		/// <summary>
		/// Beep Failed - fires the BeepEvent with the given failure command and response
		/// </summary>
		/// <param name="command"></param>
		/// <param name="response"></param>
		public virtual void BeepFailed(AlmeLixCommand command, NackResponse response)
		{
			if (this.BeepEvent != null)
			{
				// Same event as the success path, with the flag set to false.
				this.BeepEvent(this, new ResponseEventArgs(command, response, false));
			}
		}


		/// <summary>
		/// ClearEntries Response - fires the ClearEntriesEvent with the success of the start command and the response
		/// </summary>
		/// <param name="command"></param>
		/// <param name="response"></param>
		public virtual void ClearEntriesResponse(AlmeLixCommand command, AlmeLixResponse response)
		{
			if (this.ClearEntriesEvent != null)
			{
				// The flag is true for success. ClearEntriesFailed raises this same event with
				// false.
				this.ClearEntriesEvent(this, new ResponseEventArgs(command, response, true));
			}
		}

		/// <summary>
		/// ClearEntriesFailed - fires the ClearEntriesEvent with the success of the start command and the response
		/// </summary>
		/// <param name="command"></param>
		/// <param name="response"></param>
		public virtual void ClearEntriesFailed(AlmeLixCommand command, NackResponse response)
		{
			if (this.ClearEntriesEvent != null)
			{
				// Same event as the success path, with the flag set to false.
				this.ClearEntriesEvent(this, new ResponseEventArgs(command, response, false));
			}
		}


		/// <summary>
		/// SavePropertiesResponse Response - fires the SavePropertiesEvent with the success of the start command and the response
		/// </summary>
		/// <param name="command"></param>
		/// <param name="response"></param>
		public virtual void SavePropertiesResponse(AlmeLixCommand command, AlmeLixResponse response)
		{
			if (this.SavePropertiesEvent != null)
			{
				// The flag is true for success. SavePropertiesFailed raises this same event with
				// false.
				this.SavePropertiesEvent(this, new ResponseEventArgs(command, response, true));
			}
		}

		/// <summary>
		/// SavePropertiesFailed - fires the SavePropertiesEvent with the success of the start command and the response
		/// </summary>
		/// <param name="command"></param>
		/// <param name="response"></param>
		public virtual void SavePropertiesFailed(AlmeLixCommand command, NackResponse response)
		{
			if (this.SavePropertiesEvent != null)
			{
				// Same event as the success path, with the flag set to false.
				this.SavePropertiesEvent(this, new ResponseEventArgs(command, response, false));
			}
		}


		/// <summary>
		/// LoadPropertiesResponse Response - fires the LoadPropertiesEvent with the success of the start command and the response
		/// </summary>
		/// <param name="command"></param>
		/// <param name="response"></param>
		public virtual void LoadPropertiesResponse(AlmeLixCommand command, AlmeLixResponse response)
		{
			if (this.LoadPropertiesEvent != null)
			{
				// The flag is true for success. LoadPropertiesFailed raises this same event with
				// false.
				this.LoadPropertiesEvent(this, new ResponseEventArgs(command, response, true));
			}
		}

		/// <summary>
		/// LoadPropertiesFailed - fires the LoadPropertiesEvent with the success of the start command and the response
		/// </summary>
		/// <param name="command"></param>
		/// <param name="response"></param>
		public virtual void LoadPropertiesFailed(AlmeLixCommand command, NackResponse response)
		{
			if (this.LoadPropertiesEvent != null)
			{
				// Same event as the success path, with the flag set to false.
				this.LoadPropertiesEvent(this, new ResponseEventArgs(command, response, false));
			}
		}

		/// <summary>
		/// EnableChannelResponse Response - fires the EnableChannelEvent with the success of the start command and the response
		/// </summary>
		/// <param name="command"></param>
		/// <param name="response"></param>
		public virtual void EnableChannelResponse(AlmeLixCommand command, AlmeLixResponse response)
		{
			if (this.EnableChannelEvent != null)
			{
				// The flag is true for success. EnableChannelFailed raises this same event with
				// false.
				this.EnableChannelEvent(this, new ResponseEventArgs(command, response, true));
			}
		}

		/// <summary>
		/// EnableChannelFailed - fires the EnableChannelEvent with the success of the start command and the response
		/// </summary>
		/// <param name="command"></param>
		/// <param name="response"></param>
		public virtual void EnableChannelFailed(AlmeLixCommand command, NackResponse response)
		{
			if (this.EnableChannelEvent != null)
			{
				// Same event as the success path, with the flag set to false.
				this.EnableChannelEvent(this, new ResponseEventArgs(command, response, false));
			}
		}


		/// <summary>
		/// Response from command to set if scanning
		/// </summary>
		/// <param name="command"></param>
		/// <param name="response"></param>
		public virtual void SetScanningResponse(AlmeLixCommand command, AlmeLixResponse response)
		{
			if (this.SetScanningEvent != null)
			{
				// The flag is true for success. SetScanningFailed raises this same event with
				// false.
				this.SetScanningEvent(this, new ResponseEventArgs(command, response, true));
			}
		}

		/// <summary>
		/// Response from command to set if scanning failed
		/// </summary>
		/// <param name="command"></param>
		/// <param name="response"></param>
		public virtual void SetScanningFailed(AlmeLixCommand command, AlmeLixResponse response)
		{
			// Unlike the other Failed methods, this one takes any AlmeLixResponse rather than a
			// NackResponse. The false flag is what marks it as a failure.
			if (this.SetScanningEvent != null)
			{
				this.SetScanningEvent(this, new ResponseEventArgs(command, response, false));
			}
		}
		


		/// <summary>
		/// GetEntry Response - fires the EntryEvent with the success of the start command and the GetEntryResponse
		/// </summary>
		/// <param name="command"></param>
		/// <param name="response"></param>
		public virtual void GetEntryResponse(AlmeLixCommand command, GetEntryResponse response)
		{
			if (this.EntryEvent != null)
			{
				// The same EntryEvent is raised for a GetEntryResponse and, from GetEntryFailed,
				// for a NackResponse. The args carry no separate flag here, so subscribers tell
				// the two apart by the response they carry.
				this.EntryEvent(this, new EntryEventArgs(command, response));
			}
		}

		/// <summary>
		/// GetEntryFailed - fires the EntryEvent with the success of the start command and the response
		/// </summary>
		/// <param name="command"></param>
		/// <param name="response"></param>
		public virtual void GetEntryFailed(AlmeLixCommand command, NackResponse response)
		{
			if (this.EntryEvent != null)
			{
				// A failed read reuses EntryEvent, with the NackResponse in place of the entry.
				this.EntryEvent(this, new EntryEventArgs(command, response));
			}
		}



		/// <summary>
		/// GetEntryCountResponse Response - fires the EntryCountEvent with the success of the start command and the GetEntryCountResponse
		/// </summary>
		/// <param name="command"></param>
		/// <param name="response"></param>
		public virtual void GetEntryCountResponse(AlmeLixCommand command, GetEntryCountResponse response)
		{
			if (this.EntryCountEvent != null)
			{
				// A failure also arrives on EntryCountEvent, with a NackResponse instead of a
				// count.
				this.EntryCountEvent(this, new EntryCountEventArgs(command, response));
			}
		}

		/// <summary>
		/// GetEntryCountFailed - fires the EntryCountEvent with the success of the start command and the response
		/// </summary>
		/// <param name="command"></param>
		/// <param name="response"></param>
		public virtual void GetEntryCountFailed(AlmeLixCommand command, NackResponse response)
		{
			if (this.EntryCountEvent != null)
			{
				// A failed count reuses EntryCountEvent, with the NackResponse in place of the
				// count.
				this.EntryCountEvent(this, new EntryCountEventArgs(command, response));
			}
		}
		

		/// <summary>
		/// GetBluetoothNameResponse Response - fires the GetBluetoothNameEvent with the success of the start command and the GetBluetoothNameResponse
		/// </summary>
		/// <param name="command"></param>
		/// <param name="response"></param>
		public virtual void GetBluetoothNameResponse(AlmeLixCommand command, GetBluetoothNameResponse response)
		{
			if (this.GetBluetoothNameEvent != null)
			{
				// A failure also arrives on GetBluetoothNameEvent, carrying a NackResponse.
				this.GetBluetoothNameEvent(this, new BluetoothNameEventArgs(command, response));
			}
		}

		/// <summary>
		/// GetBluetoothNameFailed - fires the GetBluetoothNameEvent with the success of the start command and the response
		/// </summary>
		/// <param name="command"></param>
		/// <param name="response"></param>
		public virtual void GetBluetoothNameFailed(AlmeLixCommand command, NackResponse response)
		{
			if (this.GetBluetoothNameEvent != null)
			{
				this.GetBluetoothNameEvent(this, new BluetoothNameEventArgs(command, response));
			}
		}


		/// <summary>
		/// GetStatusResponse Response - fires the StatusEvent with the success of the start command and the GetStatusResponse
		/// </summary>
		/// <param name="command"></param>
		/// <param name="response"></param>
		public virtual void GetStatusResponse(AlmeLixCommand command, GetStatusResponse response)
		{
			if (this.StatusEvent != null)
			{
				// A failure also arrives on StatusEvent, carrying a NackResponse instead of a
				// GetStatusResponse.
				this.StatusEvent(this, new StatusEventArgs(command, response));
			}
		}

		/// <summary>
		/// GetStatusFailed - fires the StatusEvent with the success of the start command and the response
		/// </summary>
		/// <param name="command"></param>
		/// <param name="response"></param>
		public virtual void GetStatusFailed(AlmeLixCommand command, NackResponse response)
		{
			if (this.StatusEvent != null)
			{
				this.StatusEvent(this, new StatusEventArgs(command, response));
			}
		}
		

		/// <summary>
		/// ReadTagIdResponse Response - fires the RfidTagIdEvent with the success of the start command and the ReadTagIdResponse
		/// </summary>
		/// <param name="command"></param>
		/// <param name="response"></param>
		public virtual void ReadTagIdResponse(AlmeLixCommand command, ReadTagIdResponse response)
		{
			if (this.RfidTagIdEvent != null)
			{
				// Tag reads and failed tag reads share RfidTagIdEvent. Subscribers must check
				// which response type the args hold.
				this.RfidTagIdEvent(this, new RfidTagIdEventArgs(command, response));
			}
		}

		/// <summary>
		/// ReadTagIdFailed - fires the RfidTagIdEvent with the success of the start command and the response
		/// </summary>
		/// <param name="command"></param>
		/// <param name="response"></param>
		public virtual void ReadTagIdFailed(AlmeLixCommand command, NackResponse response)
		{
			if (this.RfidTagIdEvent != null)
			{
				// A failed tag read reuses RfidTagIdEvent, with the NackResponse in place of the
				// tag data.
				this.RfidTagIdEvent(this, new RfidTagIdEventArgs(command, response));
			}
		}
		

		/// <summary>
		/// SetBluetoothNameResponse Response - fires the SetBluetoothNameEvent with the success of the start command and the response
		/// </summary>
		/// <param name="command"></param>
		/// <param name="response"></param>
		public virtual void SetBluetoothNameResponse(AlmeLixCommand command, AlmeLixResponse response)
		{
			if (this.SetBluetoothNameEvent != null)
			{
				// The flag is true for success. SetBluetoothNameFailed raises this same event with
				// false.
				this.SetBluetoothNameEvent(this, new ResponseEventArgs(command, response, true));
			}
		}

		/// <summary>
		/// SetBluetoothNameFailed - fires the SetBluetoothNameEvent with the success of the start command and the response
		/// </summary>
		/// <param name="command"></param>
		/// <param name="response"></param>
		public virtual void SetBluetoothNameFailed(AlmeLixCommand command, NackResponse response)
		{
			if (this.SetBluetoothNameEvent != null)
			{
				// Same event as the success path, with the flag set to false.
				this.SetBluetoothNameEvent(this, new ResponseEventArgs(command, response, false));
			}
		}


		/// <summary>
		/// SetBluetoothPinResponse Response - fires the SetBluetoothPinEvent with the success of the start command and the response
		/// </summary>
		/// <param name="command"></param>
		/// <param name="response"></param>
		public virtual void SetBluetoothPinResponse(AlmeLixCommand command, AlmeLixResponse response)
		{
			if (this.SetBluetoothPinEvent != null)
			{
				// The flag is true for success. SetBluetoothPinFailed raises this same event with
				// false.
				this.SetBluetoothPinEvent(this, new ResponseEventArgs(command, response, true));
			}
		}

		/// <summary>
		/// SetBluetoothPinFailed - fires the SetBluetoothPinEvent with the success of the start command and the response
		/// </summary>
		/// <param name="command"></param>
		/// <param name="response"></param>
		public virtual void SetBluetoothPinFailed(AlmeLixCommand command, NackResponse response)
		{
			if (this.SetBluetoothPinEvent != null)
			{
				// Same event as the success path, with the flag set to false.
				this.SetBluetoothPinEvent(this, new ResponseEventArgs(command, response, false));
			}
		}
		#endregion

		#region Properties
		#region ActionButtonEnabled
		/// <summary>
		/// GetActionButtonEnabled response
		/// </summary>
		/// <param name="command"></param>
		/// <param name="response"></param>
		public virtual void GetActionButtonEnabledResponse(AlmeLixCommand command, ActionButtonEnabledProperty response)
		{
			if (this.ActionButtonEnabledEvent != null)
			{
				// A Get property event carries either the property value or, from the Failed
				// method, a NackResponse. This holds for every Get property pair below.
				this.ActionButtonEnabledEvent(this, new ActionButtonEnabledEventArgs(command, response));
			}
		}

		/// <summary>
		/// GetActionButtonEnabled failed
		/// </summary>
		/// <param name="command"></param>
		/// <param name="response"></param>
		public virtual void GetActionButtonEnabledFailed(AlmeLixCommand command, NackResponse response)
		{
			if (this.ActionButtonEnabledEvent != null)
			{
				// A failed Get reuses the same event as a successful one, with the NackResponse in
				// place of the property value.
				this.ActionButtonEnabledEvent(this, new ActionButtonEnabledEventArgs(command, response));
			}
		}
		#endregion

		#region Timestamp
		/// <summary>
		/// GetTimestamp response
		/// </summary>
		/// <param name="command"></param>
		/// <param name="response"></param>
		public virtual void GetTimestampResponse(AlmeLixCommand command, TimestampProperty response)
		{
			if (this.TimestampEvent != null)
			{
				this.TimestampEvent(this, new TimestampEventArgs(command, response));
			}
		}


		/// <summary>
		/// GetTimestamp failed
		/// </summary>
		/// <param name="command"></param>
		/// <param name="response"></param>
		public virtual void GetTimestampFailed(AlmeLixCommand command, NackResponse response)
		{
			if (this.TimestampEvent != null)
			{
				this.TimestampEvent(this, new TimestampEventArgs(command, response));
			}
		}
		#endregion

		#region DuplicateElimination
		/// <summary>
		/// GetDuplicateElimination response
		/// </summary>
		/// <param name="command"></param>
		/// <param name="response"></param>
		public virtual void GetDuplicateEliminationResponse(AlmeLixCommand command, DuplicateEliminationProperty response)
		{
			if (this.DuplicateEliminationEvent != null)
			{
				this.DuplicateEliminationEvent(this, new DuplicateEliminationEventArgs(command, response));
			}
		}


		/// <summary>
		/// GetDuplicateElimination failed
		/// </summary>
		/// <param name="command"></param>
		/// <param name="response"></param>
		public virtual void GetDuplicateEliminationFailed(AlmeLixCommand command, NackResponse response)
		{
			if (this.DuplicateEliminationEvent != null)
			{
				this.DuplicateEliminationEvent(this, new DuplicateEliminationEventArgs(command, response));
			}
		}
		#endregion

		#region RfidTimeout
		/// <summary>
		/// GetRfidTimeout response
		/// </summary>
		/// <param name="command"></param>
		/// <param name="response"></param>
		public virtual void GetRfidTimeoutResponse(AlmeLixCommand command, RfidTimeoutProperty response)
		{
			if (this.RfidTimeoutEvent != null)
			{
				this.RfidTimeoutEvent(this, new RfidTimeoutEventArgs(command, response));
			}
		}


		/// <summary>
		/// GetRfidTimeout failed
		/// </summary>
		/// <param name="command"></param>
		/// <param name="response"></param>
		public virtual void GetRfidTimeoutFailed(AlmeLixCommand command, NackResponse response)
		{
			if (this.RfidTimeoutEvent != null)
			{
				this.RfidTimeoutEvent(this, new RfidTimeoutEventArgs(command, response));
			}
		}
		#endregion

		#region BluetoothTimeout
		/// <summary>
		/// GetBluetoothTimeout response
		/// </summary>
		/// <param name="command"></param>
		/// <param name="response"></param>
		public virtual void GetBluetoothTimeoutResponse(AlmeLixCommand command, BluetoothTimeoutProperty response)
		{
			if (this.BluetoothTimeoutEvent != null)
			{
				this.BluetoothTimeoutEvent(this, new BluetoothTimeoutEventArgs(command, response));
			}
		}


		/// <summary>
		/// GetBluetoothTimeout failed
		/// </summary>
		/// <param name="command"></param>
		/// <param name="response"></param>
		public virtual void GetBluetoothTimeoutFailed(AlmeLixCommand command, NackResponse response)
		{
			if (this.BluetoothTimeoutEvent != null)
			{
				this.BluetoothTimeoutEvent(this, new BluetoothTimeoutEventArgs(command, response));
			}
		}
		#endregion

		#region ContinuousScanTimeout
		/// <summary>
		/// GetContinuousScanTimeout response
		/// </summary>
		/// <param name="command"></param>
		/// <param name="response"></param>
		public virtual void GetContinuousScanTimeoutResponse(AlmeLixCommand command, ContinuousScanTimeoutProperty response)
		{
			if (this.ContinuousScanTimeoutEvent != null)
			{
				this.ContinuousScanTimeoutEvent(this, new ContinuousScanTimeoutEventArgs(command, response));
			}
		}


		/// <summary>
		/// GetContinuousScanTimeout failed
		/// </summary>
		/// <param name="command"></param>
		/// <param name="response"></param>
		public virtual void GetContinuousScanTimeoutFailed(AlmeLixCommand command, NackResponse response)
		{
			if (this.ContinuousScanTimeoutEvent != null)
			{
				this.ContinuousScanTimeoutEvent(this, new ContinuousScanTimeoutEventArgs(command, response));
			}
		}
		#endregion

		#region DeviceTimeout
		/// <summary>
		/// GetDeviceTimeout response
		/// </summary>
		/// <param name="command"></param>
		/// <param name="response"></param>
		public virtual void GetDeviceTimeoutResponse(AlmeLixCommand command, DeviceTimeoutProperty response)
		{
			if (this.DeviceTimeoutEvent != null)
			{
				this.DeviceTimeoutEvent(this, new DeviceTimeoutEventArgs(command, response));
			}
		}


		/// <summary>
		/// GetDeviceTimeout failed
		/// </summary>
		/// <param name="command"></param>
		/// <param name="response"></param>
		public virtual void GetDeviceTimeoutFailed(AlmeLixCommand command, NackResponse response)
		{
			if (this.DeviceTimeoutEvent != null)
			{
				this.DeviceTimeoutEvent(this, new DeviceTimeoutEventArgs(command, response));
			}
		}
		#endregion

		#region HoldToScan
		/// <summary>
		/// GetHoldToScan response
		/// </summary>
		/// <param name="command"></param>
		/// <param name="response"></param>
		public virtual void GetHoldToScanResponse(AlmeLixCommand command, HoldToScanEnabledProperty response)
		{
			if (this.HoldToScanEvent != null)
			{
				this.HoldToScanEvent(this, new HoldToScanEventArgs(command, response));
			}
		}


		/// <summary>
		/// GetHoldToScan failed
		/// </summary>
		/// <param name="command"></param>
		/// <param name="response"></param>
		public virtual void GetHoldToScanFailed(AlmeLixCommand command, NackResponse response)
		{
			if (this.HoldToScanEvent != null)
			{
				this.HoldToScanEvent(this, new HoldToScanEventArgs(command, response));
			}
		}
		#endregion

		#region BuzzerEnabled
		/// <summary>
		/// GetBuzzerEnabled response
		/// </summary>
		/// <param name="command"></param>
		/// <param name="response"></param>
		public virtual void GetBuzzerEnabledResponse(AlmeLixCommand command, BuzzerEnabledProperty response)
		{
			if (this.BuzzerEnabledEvent != null)
			{
				this.BuzzerEnabledEvent(this, new BuzzerEnabledEventArgs(command, response));
			}
		}


		/// <summary>
		/// GetBuzzerEnabled failed
		/// </summary>
		/// <param name="command"></param>
		/// <param name="response"></param>
		public virtual void GetBuzzerEnabledFailed(AlmeLixCommand command, NackResponse response)
		{
			if (this.BuzzerEnabledEvent != null)
			{
				this.BuzzerEnabledEvent(this, new BuzzerEnabledEventArgs(command, response));
			}
		}
		#endregion

		#region ContinuousScanEnabled
		/// <summary>
		/// GetContinuousScanEnabled response
		/// </summary>
		/// <param name="command"></param>
		/// <param name="response"></param>
		public virtual void GetContinuousScanEnabledResponse(AlmeLixCommand command, ContinuousScanEnabledProperty response)
		{
			if (this.ContinuousScanEnabledEvent != null)
			{
				this.ContinuousScanEnabledEvent(this, new ContinuousScanEnabledEventArgs(command, response));
			}
		}


		/// <summary>
		/// GetContinuousScanEnabled failed
		/// </summary>
		/// <param name="command"></param>
		/// <param name="response"></param>
		public virtual void GetContinuousScanEnabledFailed(AlmeLixCommand command, NackResponse response)
		{
			if (this.ContinuousScanEnabledEvent != null)
			{
				this.ContinuousScanEnabledEvent(this, new ContinuousScanEnabledEventArgs(command, response));
			}
		}
		#endregion

		#region EnforceTimestamp
		/// <summary>
		/// GetEnforceTimestamp response
		/// </summary>
		/// <param name="command"></param>
		/// <param name="response"></param>
		public virtual void GetEnforceTimestampResponse(AlmeLixCommand command, EnforceTimestampProperty response)
		{
			if (this.EnforceTimestampEvent != null)
			{
				this.EnforceTimestampEvent(this, new EnforceTimestampEventArgs(command, response));
			}
		}


		/// <summary>
		/// GetEnforceTimestamp failed
		/// </summary>
		/// <param name="command"></param>
		/// <param name="response"></param>
		public virtual void GetEnforceTimestampFailed(AlmeLixCommand command, NackResponse response)
		{
			if (this.EnforceTimestampEvent != null)
			{
				this.EnforceTimestampEvent(this, new EnforceTimestampEventArgs(command, response));
			}
		}
		#endregion

		#region ConnectToHost
		/// <summary>
		/// Handles the response from a get ConnectToHost command
		/// </summary>
		/// <param name="command"></param>
		/// <param name="response"></param>
		public virtual void GetConnectToHostResponse(AlmeLixCommand command, ConnectToHostProperty response)
		{
			if (this.ConnectToHostEvent != null)
			{
				this.ConnectToHostEvent(this, new ConnectToHostEventArgs(command, response));
			}
		}


		/// <summary>
		/// Failed get ConnectToHost
		/// </summary>
		/// <param name="command"></param>
		/// <param name="response"></param>
		public virtual void GetConnectToHostFailed(AlmeLixCommand command, NackResponse response)
		{
			if (this.ConnectToHostEvent != null)
			{
				this.ConnectToHostEvent(this, new ConnectToHostEventArgs(command, response));
			}
		}
		#endregion

		#region ConnectedMode
		/// <summary>
		/// Handles the response from a get ConnectedMode command
		/// </summary>
		/// <param name="command"></param>
		/// <param name="response"></param>
		public virtual void GetConnectedModeResponse(AlmeLixCommand command, ConnectedModeProperty response)
		{
			if (this.ConnectedModeEvent != null)
			{
				this.ConnectedModeEvent(this, new ConnectedModeEventArgs(command, response));
			}
		}


		/// <summary>
		/// Failed get ConnectedMode
		/// </summary>
		/// <param name="command"></param>
		/// <param name="response"></param>
		public virtual void GetConnectedModeFailed(AlmeLixCommand command, NackResponse response)
		{
			if (this.ConnectedModeEvent != null)
			{
				this.ConnectedModeEvent(this, new ConnectedModeEventArgs(command, response));
			}
		}
		#endregion

		#region DisconnectedMode
		/// <summary>
		/// Handles the response from a get DisconnectedMode command
		/// </summary>
		/// <param name="command"></param>
		/// <param name="response"></param>
		public virtual void GetDisconnectedModeResponse(AlmeLixCommand command, DisconnectedModeProperty response)
		{
			if (this.DisconnectedModeEvent != null)
			{
				this.DisconnectedModeEvent(this, new DisconnectedModeEventArgs(command, response));
			}
		}


		/// <summary>
		/// Failed get DisconnectedMode
		/// </summary>
		/// <param name="command"></param>
		/// <param name="response"></param>
		public virtual void GetDisconnectedModeFailed(AlmeLixCommand command, NackResponse response)
		{
			if (this.DisconnectedModeEvent != null)
			{
				this.DisconnectedModeEvent(this, new DisconnectedModeEventArgs(command, response));
			}
		}
		#endregion

		#region RFIDProtocol

		/// <summary>
		/// Handles the response from a get RfidProtocol command
		/// </summary>
		/// <param name="command"></param>
		/// <param name="response"></param>
		public virtual void GetRfidProtocolResponse(AlmeLixCommand command, RfidProtocolProperty response)
		{
			if (this.RfidProtocolEvent != null)
			{
				this.RfidProtocolEvent(this, new RfidProtocolEventArgs(command, response));
			}
		}


		/// <summary>
		/// Failed get RfidProtocol
		/// </summary>
		/// <param name="command"></param>
		/// <param name="response"></param>
		public virtual void GetRfidProtocolFailed(AlmeLixCommand command, NackResponse response)
		{
			if (this.RfidProtocolEvent != null)
			{
				this.RfidProtocolEvent(this, new RfidProtocolEventArgs(command, response));
			}
		}
		#endregion

		#region BootloaderVersion
		/// <summary>
		/// Handles the response from a get BootloaderVersion command
		/// </summary>
		/// <param name="command"></param>
		/// <param name="response"></param>
		public virtual void GetBootloaderVersionResponse(AlmeLixCommand command, BootloaderVersionProperty response)
		{
			if (this.BootloaderVersionEvent != null)
			{
				this.BootloaderVersionEvent(this, new BootloaderVersionEventArgs(command, response));
			}
		}


		/// <summary>
		/// Failed get BootloaderVersion
		/// </summary>
		/// <param name="command"></param>
		/// <param name="response"></param>
		public virtual void GetBootloaderVersionFailed(AlmeLixCommand command, NackResponse response)
		{
			if (this.BootloaderVersionEvent != null)
			{
				this.BootloaderVersionEvent(this, new BootloaderVersionEventArgs(command, response));
			}
		}


		#endregion

		#region VersionInfo
		/// <summary>
		/// Handles the response from a get Version Info command
		/// </summary>
		/// <param name="command"></param>
		/// <param name="response"></param>
		public virtual void GetVersionInfoResponse(AlmeLixCommand command, VersionInfoProperty response)
		{
			if (this.VersionInfoEvent != null)
			{
				this.VersionInfoEvent(this, new VersionInfoEventArgs(command, response));
			}
		}


		/// <summary>
		/// Failed get VersionInfo
		/// </summary>
		/// <param name="command"></param>
		/// <param name="response"></param>
		public virtual void GetVersionInfoFailed(AlmeLixCommand command, NackResponse response)
		{
			if (this.VersionInfoEvent != null)
			{
				this.VersionInfoEvent(this, new VersionInfoEventArgs(command, response));
			}
		}
		#endregion
		#endregion

		#region Set Properties

		#region Property Responses
		/// <summary>
		/// Responses from Set actions - several types simply return a response with "success" set to true or false.
		/// In this case, one method here can be used to handle responses for all of them
		/// </summary>
		/// <param name="command"></param>
		/// <param name="response"></param>
		public virtual void SetActionButtonEnabledResponse(AlmeLixCommand command, SetPropertyResponse response)
		{
			// There is no per-property event for Set replies. This forwards to the shared
			// SetPropertyEvent, so a subscriber to ActionButtonEnabledEvent does not see it.
			this.OnSetPropertyResponse(command, response);
		}

		/// <summary>
		/// Responses from Set actions - several types simply return a response with "success" set to true or false.
		/// In this case, one method here can be used to handle responses for all of them
		/// </summary>
		/// <param name="command"></param>
		/// <param name="response"></param>
		public virtual void SetActionButtonEnabledFailed(AlmeLixCommand command, NackResponse response)
		{
			// A refused Set goes to the shared SetPropertyEvent, not to ActionButtonEnabledEvent.
			this.OnSetPropertyFailed(command, response);
		}


		/// <summary>
		/// Responses from Set actions - several types simply return a response with "success" set to true or false.
		/// In this case, one method here can be used to handle responses for all of them
		/// </summary>
		/// <param name="command"></param>
		/// <param name="response"></param>
		public virtual void SetTimestampResponse(AlmeLixCommand command, SetPropertyResponse response)
		{
			this.OnSetPropertyResponse(command, response);
		}

		/// <summary>
		/// Responses from Set actions - several types simply return a response with "success" set to true or false.
		/// In this case, one method here can be used to handle responses for all of them
		/// </summary>
		/// <param name="command"></param>
		/// <param name="response"></param>
		public virtual void SetTimestampFailed(AlmeLixCommand command, NackResponse response)
		{
			this.OnSetPropertyFailed(command, response);
		}


		/// <summary>
		/// Responses from Set actions - several types simply return a response with "success" set to true or false.
		/// In this case, one method here can be used to handle responses for all of them
		/// </summary>
		/// <param name="command"></param>
		/// <param name="response"></param>
		public virtual void SetDuplicateEliminationResponse(AlmeLixCommand command, SetPropertyResponse response)
		{
			this.OnSetPropertyResponse(command, response);
		}

		/// <summary>
		/// Responses from Set actions - several types simply return a response with "success" set to true or false.
		/// In this case, one method here can be used to handle responses for all of them
		/// </summary>
		/// <param name="command"></param>
		/// <param name="response"></param>
		public virtual void SetDuplicateEliminationFailed(AlmeLixCommand command, NackResponse response)
		{
			this.OnSetPropertyFailed(command, response);
		}


		/// <summary>
		/// Responses from Set actions - several types simply return a response with "success" set to true or false.
		/// In this case, one method here can be used to handle responses for all of them
		/// </summary>
		/// <param name="command"></param>
		/// <param name="response"></param>
		public virtual void SetRfidTimeoutResponse(AlmeLixCommand command, SetPropertyResponse response)
		{
			this.OnSetPropertyResponse(command, response);
		}

		/// <summary>
		/// Responses from Set actions - several types simply return a response with "success" set to true or false.
		/// In this case, one method here can be used to handle responses for all of them
		/// </summary>
		/// <param name="command"></param>
		/// <param name="response"></param>
		public virtual void SetRfidTimeoutFailed(AlmeLixCommand command, NackResponse response)
		{
			this.OnSetPropertyFailed(command, response);
		}


		/// <summary>
		/// Responses from Set actions - several types simply return a response with "success" set to true or false.
		/// In this case, one method here can be used to handle responses for all of them
		/// </summary>
		/// <param name="command"></param>
		/// <param name="response"></param>
		public virtual void SetBluetoothTimeoutResponse(AlmeLixCommand command, SetPropertyResponse response)
		{
			this.OnSetPropertyResponse(command, response);
		}

		/// <summary>
		/// Responses from Set actions - several types simply return a response with "success" set to true or false.
		/// In this case, one method here can be used to handle responses for all of them
		/// </summary>
		/// <param name="command"></param>
		/// <param name="response"></param>
		public virtual void SetBluetoothTimeoutFailed(AlmeLixCommand command, NackResponse response)
		{
			this.OnSetPropertyFailed(command, response);
		}


		/// <summary>
		/// Responses from Set actions - several types simply return a response with "success" set to true or false.
		/// In this case, one method here can be used to handle responses for all of them
		/// </summary>
		/// <param name="command"></param>
		/// <param name="response"></param>
		public virtual void SetContinuousScanTimeoutResponse(AlmeLixCommand command, SetPropertyResponse response)
		{
			this.OnSetPropertyResponse(command, response);
		}

		/// <summary>
		/// Responses from Set actions - several types simply return a response with "success" set to true or false.
		/// In this case, one method here can be used to handle responses for all of them
		/// </summary>
		/// <param name="command"></param>
		/// <param name="response"></param>
		public virtual void SetContinuousScanTimeoutFailed(AlmeLixCommand command, NackResponse response)
		{
			this.OnSetPropertyFailed(command, response);
		}


		/// <summary>
		/// Responses from Set actions - several types simply return a response with "success" set to true or false.
		/// In this case, one method here can be used to handle responses for all of them
		/// </summary>
		/// <param name="command"></param>
		/// <param name="response"></param>
		public virtual void SetDeviceTimeoutResponse(AlmeLixCommand command, SetPropertyResponse response)
		{
			this.OnSetPropertyResponse(command, response);
		}

		/// <summary>
		/// Responses from Set actions - several types simply return a response with "success" set to true or false.
		/// In this case, one method here can be used to handle responses for all of them
		/// </summary>
		/// <param name="command"></param>
		/// <param name="response"></param>
		public virtual void SetDeviceTimeoutFailed(AlmeLixCommand command, NackResponse response)
		{
			this.OnSetPropertyFailed(command, response);
		}


		/// <summary>
		/// Responses from Set actions - several types simply return a response with "success" set to true or false.
		/// In this case, one method here can be used to handle responses for all of them
		/// </summary>
		/// <param name="command"></param>
		/// <param name="response"></param>
		public virtual void SetHoldToScanResponse(AlmeLixCommand command, SetPropertyResponse response)
		{
			this.OnSetPropertyResponse(command, response);
		}

		/// <summary>
		/// Responses from Set actions - several types simply return a response with "success" set to true or false.
		/// In this case, one method here can be used to handle responses for all of them
		/// </summary>
		/// <param name="command"></param>
		/// <param name="response"></param>
		public virtual void SetHoldToScanFailed(AlmeLixCommand command, NackResponse response)
		{
			this.OnSetPropertyFailed(command, response);
		}


		/// <summary>
		/// Responses from Set actions - several types simply return a response with "success" set to true or false.
		/// In this case, one method here can be used to handle responses for all of them
		/// </summary>
		/// <param name="command"></param>
		/// <param name="response"></param>
		public virtual void SetBuzzerEnabledResponse(AlmeLixCommand command, SetPropertyResponse response)
		{
			this.OnSetPropertyResponse(command, response);
		}

		/// <summary>
		/// Responses from Set actions - several types simply return a response with "success" set to true or false.
		/// In this case, one method here can be used to handle responses for all of them
		/// </summary>
		/// <param name="command"></param>
		/// <param name="response"></param>
		public virtual void SetBuzzerEnabledFailed(AlmeLixCommand command, NackResponse response)
		{
			this.OnSetPropertyFailed(command, response);
		}


		/// <summary>
		/// Responses from Set actions - several types simply return a response with "success" set to true or false.
		/// In this case, one method here can be used to handle responses for all of them
		/// </summary>
		/// <param name="command"></param>
		/// <param name="response"></param>
		public virtual void SetContinuousScanEnabledResponse(AlmeLixCommand command, SetPropertyResponse response)
		{
			this.OnSetPropertyResponse(command, response);
		}

		/// <summary>
		/// Responses from Set actions - several types simply return a response with "success" set to true or false.
		/// In this case, one method here can be used to handle responses for all of them
		/// </summary>
		/// <param name="command"></param>
		/// <param name="response"></param>
		public virtual void SetContinuousScanEnabledFailed(AlmeLixCommand command, NackResponse response)
		{
			this.OnSetPropertyFailed(command, response);
		}


		/// <summary>
		/// Responses from Set actions - several types simply return a response with "success" set to true or false.
		/// In this case, one method here can be used to handle responses for all of them
		/// </summary>
		/// <param name="command"></param>
		/// <param name="response"></param>
		public virtual void SetEnforceTimestampResponse(AlmeLixCommand command, SetPropertyResponse response)
		{
			this.OnSetPropertyResponse(command, response);
		}

		/// <summary>
		/// Responses from Set actions - several types simply return a response with "success" set to true or false.
		/// In this case, one method here can be used to handle responses for all of them
		/// </summary>
		/// <param name="command"></param>
		/// <param name="response"></param>
		public virtual void SetEnforceTimestampFailed(AlmeLixCommand command, NackResponse response)
		{
			this.OnSetPropertyFailed(command, response);
		}


		/// <summary>
		/// Responses from Set actions - several types simply return a response with "success" set to true or false.
		/// In this case, one method here can be used to handle responses for all of them
		/// </summary>
		/// <param name="command"></param>
		/// <param name="response"></param>
		public virtual void SetConnectToHostResponse(AlmeLixCommand command, SetPropertyResponse response)
		{
			this.OnSetPropertyResponse(command, response);
		}

		/// <summary>
		/// Responses from Set actions - several types simply return a response with "success" set to true or false.
		/// In this case, one method here can be used to handle responses for all of them
		/// </summary>
		/// <param name="command"></param>
		/// <param name="response"></param>
		public virtual void SetConnectToHostFailed(AlmeLixCommand command, NackResponse response)
		{
			this.OnSetPropertyFailed(command, response);
		}


		/// <summary>
		/// Responses from Set actions - several types simply return a response with "success" set to true or false.
		/// In this case, one method here can be used to handle responses for all of them
		/// </summary>
		/// <param name="command"></param>
		/// <param name="response"></param>
		public virtual void SetConnectedModeResponse(AlmeLixCommand command, SetPropertyResponse response)
		{
			this.OnSetPropertyResponse(command, response);
		}

		/// <summary>
		/// Responses from Set actions - several types simply return a response with "success" set to true or false.
		/// In this case, one method here can be used to handle responses for all of them
		/// </summary>
		/// <param name="command"></param>
		/// <param name="response"></param>
		public virtual void SetConnectedModeFailed(AlmeLixCommand command, NackResponse response)
		{
			this.OnSetPropertyFailed(command, response);
		}


		/// <summary>
		/// Responses from Set actions - several types simply return a response with "success" set to true or false.
		/// In this case, one method here can be used to handle responses for all of them
		/// </summary>
		/// <param name="command"></param>
		/// <param name="response"></param>
		public virtual void SetDisconnectedModeResponse(AlmeLixCommand command, SetPropertyResponse response)
		{
			this.OnSetPropertyResponse(command, response);
		}

		/// <summary>
		/// Responses from Set actions - several types simply return a response with "success" set to true or false.
		/// In this case, one method here can be used to handle responses for all of them
		/// </summary>
		/// <param name="command"></param>
		/// <param name="response"></param>
		public virtual void SetDisconnectedModeFailed(AlmeLixCommand command, NackResponse response)
		{
			this.OnSetPropertyFailed(command, response);
		}


		/// <summary>
		/// Responses from Set actions - several types simply return a response with "success" set to true or false.
		/// In this case, one method here can be used to handle responses for all of them
		/// </summary>
		/// <param name="command"></param>
		/// <param name="response"></param>
		public virtual void SetRfidProtocolResponse(AlmeLixCommand command, SetPropertyResponse response)
		{
			this.OnSetPropertyResponse(command, response);
		}

		/// <summary>
		/// Responses from Set actions - several types simply return a response with "success" set to true or false.
		/// In this case, one method here can be used to handle responses for all of them
		/// </summary>
		/// <param name="command"></param>
		/// <param name="response"></param>
		public virtual void SetRfidProtocolFailed(AlmeLixCommand command, NackResponse response)
		{
			this.OnSetPropertyFailed(command, response);
		}

		#region Event Handling
		/// <summary>
		/// Generic response event handler
		/// </summary>
		/// <param name="command"></param>
		/// <param name="response"></param>
		internal void OnSetPropertyResponse(AlmeLixCommand command, SetPropertyResponse response)
		{
			// Every Set property reply ends up on this one event, whatever property it was for.
			// Subscribers must look at the command in the event args to tell which property the
			// reply belongs to.
			if (this.SetPropertyEvent != null)
			{
				this.SetPropertyEvent(this, new SetPropertyEventArgs(command, response));
			}
		}

		/// <summary>
		/// Generic failure event handler
		/// </summary>
		/// <param name="command"></param>
		/// <param name="response"></param>
		internal void OnSetPropertyFailed(AlmeLixCommand command, NackResponse response)
		{
			// A refused Set uses the same SetPropertyEvent as an accepted one. The args are built
			// from the NackResponse instead of a SetPropertyResponse, so subscribers must check
			// which kind they got before reading values.
			if (this.SetPropertyEvent != null)
			{
				this.SetPropertyEvent(this, new SetPropertyEventArgs(command, response));
			}
		}
		#endregion
		#endregion
		#endregion
		#endregion

	}
}
