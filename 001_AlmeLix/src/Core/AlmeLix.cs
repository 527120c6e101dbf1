/*
 * Declares the library's shared vocabulary: the delegate shapes used for reader events, the RFID
 * protocol codes, the device property codes, and registry root-key and value-kind constants in a
 * separate namespace.
 */
using System;

using AlmeLix.Commands;
using AlmeLix.Core;
using AlmeLix.Responses;
using AlmeLix.Properties;
using AlmeLix.Utilities;

namespace AlmeLix.Core {
  #region Event Delegates
  /// <summary>
  /// Every delegate here returns void and takes an object plus one specific event-args type, which
  /// is the shape C# event declarations expect.
  /// </summary>
  public delegate void ResponseEventHandler(object sender, ResponseEventArgs e);
  public delegate void StatusEventHandler(object state, StatusEventArgs e);
  public delegate void RfidTagIdEventHandler(object state, RfidTagIdEventArgs e);
  public delegate void SetPropertyEventHandler(object state, SetPropertyEventArgs e);
  public delegate void TimestampEventHandler(object state, TimestampEventArgs e);
  public delegate void RfidTimeoutEventHandler(object state, RfidTimeoutEventArgs e);
  public delegate void RfidProtocolEventHandler(object state, RfidProtocolEventArgs e);
  public delegate void WriteBlockEventHandler(object state, WriteBlockEventArgs e);
  public delegate void ReadBlockEventHandler(object state, ReadBlockEventArgs e);
  public delegate void WriteBlocksEventHandler(object state, WriteBlocksEventArgs e);
  public delegate void ReadBlocksEventHandler(object state, ReadBlocksEventArgs e);
  public delegate void ResponseReceivedEventHandler(object sender, ResponseReceivedEventArgs e);
  public delegate void StatusUpdateEventHandler(object sender, StatusUpdateEventArgs e);
  public delegate void PacketReceivedEventHandler(object sender, PacketReceivedEventArgs e);
  public delegate void VersionInfoEventHandler(object state, VersionInfoEventArgs e);

  #endregion

  #region Enums
  /// <summary>
  /// The values are sparse (0x01, 0x02, 0x20), so code must not use them as contiguous indexes.
  /// Casting an unlisted byte still succeeds and yields an unnamed value.
  /// </summary>
  public enum RfidProtocol {
    ISO15693 = 0x01,
    TAGIT = 0x02,
    EPC_GEN2 = 0x20,
  }

  /// <summary>
  /// The codes jump from 0x0E to 0x17 and again to 0x20, and Undefined is 0xFF. The underlying type
  /// is int, so casting any int succeeds even when no member matches it.
  /// </summary>
  public enum PropertyIdentifier {
    ContinuousScanEnabled = 0x00,
    RequireTimestamp = 0x01,
    DuplicateElimination = 0x02,
    Timestamp = 0x03,
    DisconnectedMode = 0x04,
    ConnectedMode = 0x05,
    RfidProtocol = 0x06,
    BuzzerEnabled = 0x07,
    DeviceTimeout = 0x08,
    RfidTimeout = 0x09,
    BluetoothTimeout = 0x0A,
    ContinuousScanTimeout = 0x0B,
    BlockIndex = 0x0C,
    BlockData = 0x0D,
    BlockCount = 0x0E,
    VersionInfo = 0x17,
    BootloaderVersion = 0x18,
    HoldToScan = 0x19,
    ConnectToHost = 0x20,
    ActionButtonEnabled = 0x21,
    Undefined = 0xFF,
  }

  #endregion
}

namespace OpenNETCF.Win32 {
  /// <summary>
  /// The underlying type must be uint because 0x80000000 and the values above it exceed
  /// int.MaxValue. With no access modifier, this enum is internal.
  /// </summary>
  enum RootKeys : uint {
    ClassesRoot = 0x80000000,
    CurrentUser = 0x80000001,
    LocalMachine = 0x80000002,
    Users = 0x80000003,
  }

  /// <summary>
  /// Values 5 and 6 have no member, so those raw kinds appear as unnamed values rather than as
  /// Unknown.
  /// </summary>
  public enum RegistryValueKind {
    Unknown = 0,
    String = 1,
    ExpandString = 2,
    Binary = 3,
    DWord = 4,
    MultiString = 7,
  }
}
