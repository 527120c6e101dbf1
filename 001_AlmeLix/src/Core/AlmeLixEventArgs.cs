/*
 * Defines the event-argument types that carry reader replies to subscribers. The generic base
 * holds the command, a typed reply, a NACK and a success flag, all set once by its constructors. A
 * success constructor leaves the NACK null, and a failure constructor leaves the reply null.
 * PropertyEventArgs narrows the reply to a property and exposes it as Property, and the concrete
 * classes fix the type argument for one reply or property kind. Two types, for raw packets and
 * status updates, derive from EventArgs directly and carry no reply.
 */
using System;
using AlmeLix.Commands;
using AlmeLix.Properties;
using AlmeLix.Responses;

namespace AlmeLix.Core
{
	/// <summary>
	/// Shared base of the reply events: the command, whether it succeeded, and the typed reply on
	/// success or the NACK on failure.
	/// </summary>
	public class AlmeLixEventArgs<T> : EventArgs where T : AlmeLixResponse
	{
		/// <summary>
		/// These fields are assigned only in the protected constructor and never reassigned
		/// afterwards.
		/// </summary>
		private AlmeLixCommand _command;
		private T _response;
		private NackResponse _nack;
		private bool _successful;

		/// <summary>
		/// This constructor is protected so subclasses can set the NACK and the flag independently;
		/// the public constructors below fix the pairing as reply with true or NACK with false.
		/// </summary>
		protected AlmeLixEventArgs(AlmeLixCommand command, T response, NackResponse nack, bool successful)
		{
			_command = command;
			_response = response;
			_nack = nack;
			_successful = successful;
		}

		/// <summary>
		/// On success, Nack is null and Successful is true; a null response is accepted unchanged,
		/// as CommandSendEventArgs relies on.
		/// </summary>
		public AlmeLixEventArgs(AlmeLixCommand command, T response) : this(command, response, null, true) {}

		/// <summary>
		/// On failure, Response is null and Successful is false, even when the nack passed in is
		/// itself null.
		/// </summary>
		public AlmeLixEventArgs(AlmeLixCommand command, NackResponse nack) : this(command, null, nack, false) {}

		/// <summary>
		/// Null for a reply the reader sent on its own.
		/// </summary>
		public AlmeLixCommand Command { get { return _command; } }

		/// <summary>
		/// This is null after a failure; after success it is whatever reply was given, which may be
		/// null.
		/// </summary>
		public T Response { get { return _response; } }

		/// <summary>
		/// The reader's refusal; null on success.
		/// </summary>
		public NackResponse Nack { get { return _nack; } }

		/// <summary>
		/// The flag is taken as given rather than derived from Response or Nack; ResponseEventArgs
		/// passes it straight through from its caller.
		/// </summary>
		public bool Successful { get { return _successful; } }
	}

	/// <summary>
	/// A property read: Property is the value the reader gave.
	/// </summary>
	public class PropertyEventArgs<T> : AlmeLixEventArgs<T> where T : AlmeLixProperty
	{
		/// <summary>
		/// The property is passed to the base as its reply, so Property and Response return the
		/// same object.
		/// </summary>
		public PropertyEventArgs(AlmeLixCommand command, T property) : base(command, property) {}
		public PropertyEventArgs(AlmeLixCommand command, NackResponse nack) : base(command, nack) {}

		/// <summary>
		/// This is the same reference as Response, already typed as T, and it is null on failure.
		/// </summary>
		public T Property { get { return Response; } }
	}

	/// <summary>
	/// Response always holds the reply, and Nack holds the same object when that reply is a
	/// NackResponse; Successful is whatever the caller says.
	/// </summary>
	public class ResponseEventArgs : AlmeLixEventArgs<AlmeLixResponse>
	{
		public ResponseEventArgs(AlmeLixCommand command, AlmeLixResponse response, bool successful)
			: base(command, response, response as NackResponse, successful) {}
	}

	/// <summary>
	/// Success is derived from the reply type. A NackResponse gives Successful false with Nack set
	/// to it, and any other reply gives true with Nack null. A null reply counts as success,
	/// because the is test is false for null.
	/// </summary>
	public class ResponseReceivedEventArgs : AlmeLixEventArgs<AlmeLixResponse>
	{
		public ResponseReceivedEventArgs(AlmeLixCommand command, AlmeLixResponse response)
			: base(command, response, response as NackResponse, !(response is NackResponse)) {}
	}

	public class CommandSendEventArgs : AlmeLixEventArgs<AlmeLixResponse>
	{
		/// <summary>
		/// The cast selects the success constructor, because a bare null would match both public
		/// constructors ambiguously. The result has no reply and no NACK, and Successful is true.
		/// </summary>
		public CommandSendEventArgs(AlmeLixCommand command) : base(command, (AlmeLixResponse)null) {}
	}

	public class ButtonPressResponseEventArgs : AlmeLixEventArgs<AlmeLixResponse>
	{
		/// <summary>
		/// Command is null because the reader sends a button press without any request; Successful
		/// is always true here.
		/// </summary>
		public ButtonPressResponseEventArgs(AlmeLixResponse response) : base(null, response) {}
	}

	/// <summary>
	/// This carries only the raw packet, with no command, reply or success flag.
	/// </summary>
	public class PacketReceivedEventArgs : EventArgs
	{
		private AlmeLixPacket _packet;

		public PacketReceivedEventArgs(AlmeLixPacket packet)
		{
			_packet = packet;
		}

		public AlmeLixPacket Packet { get { return _packet; } }
	}

	/// <summary>
	/// It has no members, so subscribers receive nothing beyond the base EventArgs.
	/// </summary>
	public class StatusUpdateEventArgs : EventArgs
	{
	}

	/// <summary>
	/// The reply-typed classes from here on share one shape: a success constructor takes the typed
	/// reply and a failure constructor takes the NACK, and both forward unchanged to the base.
	/// </summary>
	public class EntryEventArgs : AlmeLixEventArgs<GetEntryResponse>
	{
		public EntryEventArgs(AlmeLixCommand command, GetEntryResponse response) : base(command, response) {}
		public EntryEventArgs(AlmeLixCommand command, NackResponse nack) : base(command, nack) {}
	}

	/// <summary>
	/// This has the same shape as EntryEventArgs but is typed for the count reply, so on success
	/// Response is a GetEntryCountResponse.
	/// </summary>
	public class EntryCountEventArgs : AlmeLixEventArgs<GetEntryCountResponse>
	{
		public EntryCountEventArgs(AlmeLixCommand command, GetEntryCountResponse response) : base(command, response) {}
		public EntryCountEventArgs(AlmeLixCommand command, NackResponse nack) : base(command, nack) {}
	}

	public class BluetoothNameEventArgs : AlmeLixEventArgs<GetBluetoothNameResponse>
	{
		public BluetoothNameEventArgs(AlmeLixCommand command, GetBluetoothNameResponse response) : base(command, response) {}
		public BluetoothNameEventArgs(AlmeLixCommand command, NackResponse nack) : base(command, nack) {}
	}

	public class StatusEventArgs : AlmeLixEventArgs<GetStatusResponse>
	{
		public StatusEventArgs(AlmeLixCommand command, GetStatusResponse response) : base(command, response) {}
		public StatusEventArgs(AlmeLixCommand command, NackResponse nack) : base(command, nack) {}
	}

	public class RfidTagIdEventArgs : AlmeLixEventArgs<ReadTagIdResponse>
	{
		public RfidTagIdEventArgs(AlmeLixCommand command, ReadTagIdResponse response) : base(command, response) {}
		public RfidTagIdEventArgs(AlmeLixCommand command, NackResponse nack) : base(command, nack) {}
	}

	/// <summary>
	/// A property write is reported with SetPropertyResponse, which names the property written,
	/// rather than through one of the property-typed classes below.
	/// </summary>
	public class SetPropertyEventArgs : AlmeLixEventArgs<SetPropertyResponse>
	{
		public SetPropertyEventArgs(AlmeLixCommand command, SetPropertyResponse response) : base(command, response) {}
		public SetPropertyEventArgs(AlmeLixCommand command, NackResponse nack) : base(command, nack) {}
	}

	public class GetTagInfoEventArgs : AlmeLixEventArgs<GetTagInfoResponse>
	{
		public GetTagInfoEventArgs(AlmeLixCommand command, GetTagInfoResponse response) : base(command, response) {}
		public GetTagInfoEventArgs(AlmeLixCommand command, NackResponse nack) : base(command, nack) {}
	}

	public class ReadBlockEventArgs : AlmeLixEventArgs<ReadBlockResponse>
	{
		public ReadBlockEventArgs(AlmeLixCommand command, ReadBlockResponse response) : base(command, response) {}
		public ReadBlockEventArgs(AlmeLixCommand command, NackResponse nack) : base(command, nack) {}
	}

	/// <summary>
	/// This differs from ReadBlockEventArgs only in its reply type, so the two are told apart by
	/// the response class the handler receives.
	/// </summary>
	public class ReadBlocksEventArgs : AlmeLixEventArgs<ReadBlocksResponse>
	{
		public ReadBlocksEventArgs(AlmeLixCommand command, ReadBlocksResponse response) : base(command, response) {}
		public ReadBlocksEventArgs(AlmeLixCommand command, NackResponse nack) : base(command, nack) {}
	}

	public class WriteBlockEventArgs : AlmeLixEventArgs<WriteBlockResponse>
	{
		public WriteBlockEventArgs(AlmeLixCommand command, WriteBlockResponse response) : base(command, response) {}
		public WriteBlockEventArgs(AlmeLixCommand command, NackResponse nack) : base(command, nack) {}
	}

	public class WriteBlocksEventArgs : AlmeLixEventArgs<WriteBlocksResponse>
	{
		public WriteBlocksEventArgs(AlmeLixCommand command, WriteBlocksResponse response) : base(command, response) {}
		public WriteBlocksEventArgs(AlmeLixCommand command, NackResponse nack) : base(command, nack) {}
	}

	/// <summary>
	/// Each Epc class keeps its own response type, so kill, lock, read, password and write replies
	/// reach handlers already typed.
	/// </summary>
	public class EpcKillTagEventArgs : AlmeLixEventArgs<EpcKillResponse>
	{
		public EpcKillTagEventArgs(AlmeLixCommand command, EpcKillResponse response) : base(command, response) {}
		public EpcKillTagEventArgs(AlmeLixCommand command, NackResponse nack) : base(command, nack) {}
	}

	public class EpcLockEventArgs : AlmeLixEventArgs<EpcLockResponse>
	{
		public EpcLockEventArgs(AlmeLixCommand command, EpcLockResponse response) : base(command, response) {}
		public EpcLockEventArgs(AlmeLixCommand command, NackResponse nack) : base(command, nack) {}
	}

	public class EpcReadTagEventArgs : AlmeLixEventArgs<EpcReadTagResponse>
	{
		public EpcReadTagEventArgs(AlmeLixCommand command, EpcReadTagResponse response) : base(command, response) {}
		public EpcReadTagEventArgs(AlmeLixCommand command, NackResponse nack) : base(command, nack) {}
	}

	public class EpcSetKillPasswordEventArgs : AlmeLixEventArgs<EpcSetKillPasswordResponse>
	{
		public EpcSetKillPasswordEventArgs(AlmeLixCommand command, EpcSetKillPasswordResponse response) : base(command, response) {}
		public EpcSetKillPasswordEventArgs(AlmeLixCommand command, NackResponse nack) : base(command, nack) {}
	}

	public class EpcWriteTagEventArgs : AlmeLixEventArgs<EpcWriteTagResponse>
	{
		public EpcWriteTagEventArgs(AlmeLixCommand command, EpcWriteTagResponse response) : base(command, response) {}
		public EpcWriteTagEventArgs(AlmeLixCommand command, NackResponse nack) : base(command, nack) {}
	}

	/// <summary>
	/// From here, each class narrows PropertyEventArgs to one property type, so Property comes back
	/// typed; the failure constructor leaves it null and sets Nack.
	/// </summary>
	public class ActionButtonEnabledEventArgs : PropertyEventArgs<ActionButtonEnabledProperty>
	{
		public ActionButtonEnabledEventArgs(AlmeLixCommand command, ActionButtonEnabledProperty property) : base(command, property) {}
		public ActionButtonEnabledEventArgs(AlmeLixCommand command, NackResponse nack) : base(command, nack) {}
	}

	public class TimestampEventArgs : PropertyEventArgs<TimestampProperty>
	{
		public TimestampEventArgs(AlmeLixCommand command, TimestampProperty property) : base(command, property) {}
		public TimestampEventArgs(AlmeLixCommand command, NackResponse nack) : base(command, nack) {}
	}

	public class DuplicateEliminationEventArgs : PropertyEventArgs<DuplicateEliminationProperty>
	{
		public DuplicateEliminationEventArgs(AlmeLixCommand command, DuplicateEliminationProperty property) : base(command, property) {}
		public DuplicateEliminationEventArgs(AlmeLixCommand command, NackResponse nack) : base(command, nack) {}
	}

	public class RfidTimeoutEventArgs : PropertyEventArgs<RfidTimeoutProperty>
	{
		public RfidTimeoutEventArgs(AlmeLixCommand command, RfidTimeoutProperty property) : base(command, property) {}
		public RfidTimeoutEventArgs(AlmeLixCommand command, NackResponse nack) : base(command, nack) {}
	}

	public class BluetoothTimeoutEventArgs : PropertyEventArgs<BluetoothTimeoutProperty>
	{
		public BluetoothTimeoutEventArgs(AlmeLixCommand command, BluetoothTimeoutProperty property) : base(command, property) {}
		public BluetoothTimeoutEventArgs(AlmeLixCommand command, NackResponse nack) : base(command, nack) {}
	}

	public class ContinuousScanTimeoutEventArgs : PropertyEventArgs<ContinuousScanTimeoutProperty>
	{
		public ContinuousScanTimeoutEventArgs(AlmeLixCommand command, ContinuousScanTimeoutProperty property) : base(command, property) {}
		public ContinuousScanTimeoutEventArgs(AlmeLixCommand command, NackResponse nack) : base(command, nack) {}
	}

	public class DeviceTimeoutEventArgs : PropertyEventArgs<DeviceTimeoutProperty>
	{
		public DeviceTimeoutEventArgs(AlmeLixCommand command, DeviceTimeoutProperty property) : base(command, property) {}
		public DeviceTimeoutEventArgs(AlmeLixCommand command, NackResponse nack) : base(command, nack) {}
	}

	public class HoldToScanEventArgs : PropertyEventArgs<HoldToScanEnabledProperty>
	{
		public HoldToScanEventArgs(AlmeLixCommand command, HoldToScanEnabledProperty property) : base(command, property) {}
		public HoldToScanEventArgs(AlmeLixCommand command, NackResponse nack) : base(command, nack) {}
	}

	public class BuzzerEnabledEventArgs : PropertyEventArgs<BuzzerEnabledProperty>
	{
		public BuzzerEnabledEventArgs(AlmeLixCommand command, BuzzerEnabledProperty property) : base(command, property) {}
		public BuzzerEnabledEventArgs(AlmeLixCommand command, NackResponse nack) : base(command, nack) {}
	}

	public class ContinuousScanEnabledEventArgs : PropertyEventArgs<ContinuousScanEnabledProperty>
	{
		public ContinuousScanEnabledEventArgs(AlmeLixCommand command, ContinuousScanEnabledProperty property) : base(command, property) {}
		public ContinuousScanEnabledEventArgs(AlmeLixCommand command, NackResponse nack) : base(command, nack) {}
	}

	public class EnforceTimestampEventArgs : PropertyEventArgs<EnforceTimestampProperty>
	{
		public EnforceTimestampEventArgs(AlmeLixCommand command, EnforceTimestampProperty property) : base(command, property) {}
		public EnforceTimestampEventArgs(AlmeLixCommand command, NackResponse nack) : base(command, nack) {}
	}

	public class ConnectToHostEventArgs : PropertyEventArgs<ConnectToHostProperty>
	{
		public ConnectToHostEventArgs(AlmeLixCommand command, ConnectToHostProperty property) : base(command, property) {}
		public ConnectToHostEventArgs(AlmeLixCommand command, NackResponse nack) : base(command, nack) {}
	}

	public class ConnectedModeEventArgs : PropertyEventArgs<ConnectedModeProperty>
	{
		public ConnectedModeEventArgs(AlmeLixCommand command, ConnectedModeProperty property) : base(command, property) {}
		public ConnectedModeEventArgs(AlmeLixCommand command, NackResponse nack) : base(command, nack) {}
	}

	public class DisconnectedModeEventArgs : PropertyEventArgs<DisconnectedModeProperty>
	{
		public DisconnectedModeEventArgs(AlmeLixCommand command, DisconnectedModeProperty property) : base(command, property) {}
		public DisconnectedModeEventArgs(AlmeLixCommand command, NackResponse nack) : base(command, nack) {}
	}

	public class RfidProtocolEventArgs : PropertyEventArgs<RfidProtocolProperty>
	{
		public RfidProtocolEventArgs(AlmeLixCommand command, RfidProtocolProperty property) : base(command, property) {}
		public RfidProtocolEventArgs(AlmeLixCommand command, NackResponse nack) : base(command, nack) {}
	}

	public class BootloaderVersionEventArgs : PropertyEventArgs<BootloaderVersionProperty>
	{
		public BootloaderVersionEventArgs(AlmeLixCommand command, BootloaderVersionProperty property) : base(command, property) {}
		public BootloaderVersionEventArgs(AlmeLixCommand command, NackResponse nack) : base(command, nack) {}
	}

	public class VersionInfoEventArgs : PropertyEventArgs<VersionInfoProperty>
	{
		public VersionInfoEventArgs(AlmeLixCommand command, VersionInfoProperty property) : base(command, property) {}
		public VersionInfoEventArgs(AlmeLixCommand command, NackResponse nack) : base(command, nack) {}
	}

	public class BlockCountEventArgs : PropertyEventArgs<BlockCountProperty>
	{
		public BlockCountEventArgs(AlmeLixCommand command, BlockCountProperty property) : base(command, property) {}
		public BlockCountEventArgs(AlmeLixCommand command, NackResponse nack) : base(command, nack) {}
	}

	/// <summary>
	/// BlockData, BlockIndex and BlockCount each have their own args class, so a handler can tell
	/// these three property reads apart by type alone.
	/// </summary>
	public class BlockDataEventArgs : PropertyEventArgs<BlockDataProperty>
	{
		public BlockDataEventArgs(AlmeLixCommand command, BlockDataProperty property) : base(command, property) {}
		public BlockDataEventArgs(AlmeLixCommand command, NackResponse nack) : base(command, nack) {}
	}

	/// <summary>
	/// Like every property event, a failed read gives a null Property, so Successful must be
	/// checked before Property is used.
	/// </summary>
	public class BlockIndexEventArgs : PropertyEventArgs<BlockIndexProperty>
	{
		public BlockIndexEventArgs(AlmeLixCommand command, BlockIndexProperty property) : base(command, property) {}
		public BlockIndexEventArgs(AlmeLixCommand command, NackResponse nack) : base(command, nack) {}
	}
}
