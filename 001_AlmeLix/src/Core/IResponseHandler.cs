/*
 * Defines the callback contract a consumer implements to receive the outcome of reader commands.
 * For most commands there is a pair of members. The success member takes the command and its
 * reply. The Failed member takes the command and a NackResponse, so every outcome can be matched
 * to the command that produced it. Property reads deliver a dedicated property type, while every
 * property write reports back with the same SetPropertyResponse. A derived interface adds EPC tag
 * operations, so a handler for those must implement both sets.
 */
using AlmeLix.Core;
using AlmeLix.Commands;
using AlmeLix.Properties;
using AlmeLix.Responses;
using AlmeLix.Utilities;

namespace AlmeLix.Core {
  /// <summary>
  /// There are no default bodies, so every member must be implemented, even for commands a consumer
  /// never sends. Adding a member here breaks every existing implementer, including implementers of
  /// IUhfResponseHandler.
  /// </summary>
  public interface IResponseHandler {
    /// <summary>
    /// This member takes only the command and no response object, so it carries nothing about the
    /// reader's reply.
    /// </summary>
    void CommandSent(AlmeLixCommand command);
    /// <summary>
    /// This member takes the raw packet without a command, so nothing in its signature links the
    /// packet to a request. Any such matching is up to the implementer.
    /// </summary>
    void PacketReceived(AlmeLixPacket packet);
    /// <summary>
    /// This is the general pairing of a command with a reply typed as the base AlmeLixResponse. To
    /// reach subtype members, use the specific members below or cast. Casting to a subtype the
    /// object is not throws InvalidCastException.
    /// </summary>
    void ResponseReceived(AlmeLixCommand command, AlmeLixResponse response);
    /// <summary>
    /// This is the only member that takes a response but no command. A button press therefore
    /// arrives without being tied to any sent command.
    /// </summary>
    void ButtonPressResponse(AlmeLixResponse response);
    /// <summary>
    /// From here on, commands come in success/Failed pairs. The success member receives
    /// AlmeLixResponse or a typed subclass, and the Failed member receives a NackResponse. Only the
    /// failure path can use NackResponse members directly.
    /// </summary>
    void NoOpResponse(AlmeLixCommand command, AlmeLixResponse response);
    void NoOpFailed(AlmeLixCommand command, NackResponse response);
    void HeartBeatResponse(AlmeLixCommand command, AlmeLixResponse response);
    void HeartBeatFailed(AlmeLixCommand command, NackResponse response);
    void BeginCommandsResponse(AlmeLixCommand command, AlmeLixResponse response);
    void BeginCommandsFailed(AlmeLixCommand command, NackResponse response);
    void EndCommandsResponse(AlmeLixCommand command, AlmeLixResponse response);
    void EndCommandsFailed(AlmeLixCommand command, NackResponse response);
    void BeepResponse(AlmeLixCommand command, AlmeLixResponse response);
    void BeepFailed(AlmeLixCommand command, NackResponse response);
    void ClearEntriesResponse(AlmeLixCommand command, AlmeLixResponse response);
    void ClearEntriesFailed(AlmeLixCommand command, NackResponse response);
    void SavePropertiesResponse(AlmeLixCommand command, AlmeLixResponse response);
    void SavePropertiesFailed(AlmeLixCommand command, NackResponse response);
    void LoadPropertiesResponse(AlmeLixCommand command, AlmeLixResponse response);
    void LoadPropertiesFailed(AlmeLixCommand command, NackResponse response);
    void EnableChannelResponse(AlmeLixCommand command, AlmeLixResponse response);
    void EnableChannelFailed(AlmeLixCommand command, NackResponse response);
    /// <summary>
    /// The success member also takes the plain AlmeLixResponse, so both outcomes of this command
    /// share one type. Only the member that is called tells them apart.
    /// </summary>
    void SetScanningResponse(AlmeLixCommand command, AlmeLixResponse response);
    /// <summary>
    /// Takes AlmeLixResponse here, unlike the other Failed members, so implementers cannot rely on
    /// NackResponse members in this callback.
    /// </summary>
    void SetScanningFailed(AlmeLixCommand command, AlmeLixResponse response);
    /// <summary>
    /// Entry, count, name, status and tag-ID queries deliver their own response subclasses, so
    /// handlers can read the results without casting from the base type.
    /// </summary>
    void GetEntryResponse(AlmeLixCommand command, GetEntryResponse response);
    void GetEntryFailed(AlmeLixCommand command, NackResponse response);
    void GetEntryCountResponse(AlmeLixCommand command, GetEntryCountResponse response);
    void GetEntryCountFailed(AlmeLixCommand command, NackResponse response);
    void GetBluetoothNameResponse(AlmeLixCommand command, GetBluetoothNameResponse response);
    void GetBluetoothNameFailed(AlmeLixCommand command, NackResponse response);
    void GetStatusResponse(AlmeLixCommand command, GetStatusResponse response);
    void GetStatusFailed(AlmeLixCommand command, NackResponse response);
    void ReadTagIdResponse(AlmeLixCommand command, ReadTagIdResponse response);
    void ReadTagIdFailed(AlmeLixCommand command, NackResponse response);
    /// <summary>
    /// The Bluetooth name and PIN writes report success with the plain base response. This differs
    /// from the name read above, which receives GetBluetoothNameResponse.
    /// </summary>
    void SetBluetoothNameResponse(AlmeLixCommand command, AlmeLixResponse response);
    void SetBluetoothNameFailed(AlmeLixCommand command, NackResponse response);
    void SetBluetoothPinResponse(AlmeLixCommand command, AlmeLixResponse response);
    void SetBluetoothPinFailed(AlmeLixCommand command, NackResponse response);

    /// <summary>
    /// Each property read delivers its own property type as the success argument, even though the
    /// parameter is still named response. For example, GetRfidTimeoutResponse receives
    /// RfidTimeoutProperty and GetRfidProtocolResponse receives RfidProtocolProperty. All failures
    /// share NackResponse.
    /// </summary>
    void GetActionButtonEnabledResponse(AlmeLixCommand command, ActionButtonEnabledProperty response);
    void GetActionButtonEnabledFailed(AlmeLixCommand command, NackResponse response);
    void GetTimestampResponse(AlmeLixCommand command, TimestampProperty response);
    void GetTimestampFailed(AlmeLixCommand command, NackResponse response);
    void GetDuplicateEliminationResponse(AlmeLixCommand command, DuplicateEliminationProperty response);
    void GetDuplicateEliminationFailed(AlmeLixCommand command, NackResponse response);
    void GetRfidTimeoutResponse(AlmeLixCommand command, RfidTimeoutProperty response);
    void GetRfidTimeoutFailed(AlmeLixCommand command, NackResponse response);
    void GetBluetoothTimeoutResponse(AlmeLixCommand command, BluetoothTimeoutProperty response);
    void GetBluetoothTimeoutFailed(AlmeLixCommand command, NackResponse response);
    void GetContinuousScanTimeoutResponse(AlmeLixCommand command, ContinuousScanTimeoutProperty response);
    void GetContinuousScanTimeoutFailed(AlmeLixCommand command, NackResponse response);
    void GetDeviceTimeoutResponse(AlmeLixCommand command, DeviceTimeoutProperty response);
    void GetDeviceTimeoutFailed(AlmeLixCommand command, NackResponse response);
    /// <summary>
    /// Member and type names diverge here: HoldToScan is paired with HoldToScanEnabledProperty.
    /// When tracing a callback, search by the parameter type rather than by the member name.
    /// </summary>
    void GetHoldToScanResponse(AlmeLixCommand command, HoldToScanEnabledProperty response);
    void GetHoldToScanFailed(AlmeLixCommand command, NackResponse response);
    void GetBuzzerEnabledResponse(AlmeLixCommand command, BuzzerEnabledProperty response);
    void GetBuzzerEnabledFailed(AlmeLixCommand command, NackResponse response);
    void GetContinuousScanEnabledResponse(AlmeLixCommand command, ContinuousScanEnabledProperty response);
    void GetContinuousScanEnabledFailed(AlmeLixCommand command, NackResponse response);
    void GetEnforceTimestampResponse(AlmeLixCommand command, EnforceTimestampProperty response);
    void GetEnforceTimestampFailed(AlmeLixCommand command, NackResponse response);
    void GetConnectToHostResponse(AlmeLixCommand command, ConnectToHostProperty response);
    void GetConnectToHostFailed(AlmeLixCommand command, NackResponse response);
    void GetConnectedModeResponse(AlmeLixCommand command, ConnectedModeProperty response);
    void GetConnectedModeFailed(AlmeLixCommand command, NackResponse response);
    void GetDisconnectedModeResponse(AlmeLixCommand command, DisconnectedModeProperty response);
    void GetDisconnectedModeFailed(AlmeLixCommand command, NackResponse response);
    void GetRfidProtocolResponse(AlmeLixCommand command, RfidProtocolProperty response);
    void GetRfidProtocolFailed(AlmeLixCommand command, NackResponse response);
    /// <summary>
    /// The two version reads are the only reads with no matching Set pair below. Through this
    /// interface, both values are read-only.
    /// </summary>
    void GetBootloaderVersionResponse(AlmeLixCommand command, BootloaderVersionProperty response);
    void GetBootloaderVersionFailed(AlmeLixCommand command, NackResponse response);
    void GetVersionInfoResponse(AlmeLixCommand command, VersionInfoProperty response);
    void GetVersionInfoFailed(AlmeLixCommand command, NackResponse response);

    /// <summary>
    /// Every property write reports success with the same SetPropertyResponse type, whatever
    /// property was written. The member that is called is what identifies the property, so handlers
    /// must not infer it from the argument type.
    /// </summary>
    void SetActionButtonEnabledResponse(AlmeLixCommand command, SetPropertyResponse response);
    void SetActionButtonEnabledFailed(AlmeLixCommand command, NackResponse response);
    void SetTimestampResponse(AlmeLixCommand command, SetPropertyResponse response);
    void SetTimestampFailed(AlmeLixCommand command, NackResponse response);
    void SetDuplicateEliminationResponse(AlmeLixCommand command, SetPropertyResponse response);
    void SetDuplicateEliminationFailed(AlmeLixCommand command, NackResponse response);
    void SetRfidTimeoutResponse(AlmeLixCommand command, SetPropertyResponse response);
    void SetRfidTimeoutFailed(AlmeLixCommand command, NackResponse response);
    void SetBluetoothTimeoutResponse(AlmeLixCommand command, SetPropertyResponse response);
    void SetBluetoothTimeoutFailed(AlmeLixCommand command, NackResponse response);
    void SetContinuousScanTimeoutResponse(AlmeLixCommand command, SetPropertyResponse response);
    void SetContinuousScanTimeoutFailed(AlmeLixCommand command, NackResponse response);
    void SetDeviceTimeoutResponse(AlmeLixCommand command, SetPropertyResponse response);
    void SetDeviceTimeoutFailed(AlmeLixCommand command, NackResponse response);
    void SetHoldToScanResponse(AlmeLixCommand command, SetPropertyResponse response);
    void SetHoldToScanFailed(AlmeLixCommand command, NackResponse response);
    void SetBuzzerEnabledResponse(AlmeLixCommand command, SetPropertyResponse response);
    void SetBuzzerEnabledFailed(AlmeLixCommand command, NackResponse response);
    void SetContinuousScanEnabledResponse(AlmeLixCommand command, SetPropertyResponse response);
    void SetContinuousScanEnabledFailed(AlmeLixCommand command, NackResponse response);
    void SetEnforceTimestampResponse(AlmeLixCommand command, SetPropertyResponse response);
    void SetEnforceTimestampFailed(AlmeLixCommand command, NackResponse response);
    void SetConnectToHostResponse(AlmeLixCommand command, SetPropertyResponse response);
    void SetConnectToHostFailed(AlmeLixCommand command, NackResponse response);
    void SetConnectedModeResponse(AlmeLixCommand command, SetPropertyResponse response);
    void SetConnectedModeFailed(AlmeLixCommand command, NackResponse response);
    void SetDisconnectedModeResponse(AlmeLixCommand command, SetPropertyResponse response);
    void SetDisconnectedModeFailed(AlmeLixCommand command, NackResponse response);
    void SetRfidProtocolResponse(AlmeLixCommand command, SetPropertyResponse response);
    void SetRfidProtocolFailed(AlmeLixCommand command, NackResponse response);
  }

  /// <summary>
  /// This interface extends the base contract with EPC tag operations. An implementer must also
  /// supply every IResponseHandler member, and an instance can be passed wherever an
  /// IResponseHandler is expected.
  /// </summary>
  public interface IUhfResponseHandler : IResponseHandler {
    /// <summary>
    /// Kill, kill password, lock, write and read follow the same success/Failed pairing. Each has a
    /// dedicated success response type, and every failure receives NackResponse.
    /// </summary>
    void EpcKillTagResponse(AlmeLixCommand command, EpcKillResponse response);
    void EpcKillTagFailed(AlmeLixCommand command, NackResponse response);
    void EpcSetKillPasswordResponse(AlmeLixCommand command, EpcSetKillPasswordResponse response);
    void EpcSetKillPasswordFailed(AlmeLixCommand command, NackResponse response);
    void EpcLockResponse(AlmeLixCommand command, EpcLockResponse response);
    void EpcLockFailed(AlmeLixCommand command, NackResponse response);
    void EpcWriteTagResponse(AlmeLixCommand command, EpcWriteTagResponse response);
    void EpcWriteTagFailed(AlmeLixCommand command, NackResponse response);
    void EpcReadTagResponse(AlmeLixCommand command, EpcReadTagResponse response);
    void EpcReadTagFailed(AlmeLixCommand command, NackResponse response);
  }
}
