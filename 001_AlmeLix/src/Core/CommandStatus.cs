namespace AlmeLix.Core
{
	/// <summary>
	/// Enumeration of command status codes.  These codes
	/// are sent in response to commands and also returned
	/// in exceptions created when commands fail.
	/// </summary>
    public enum CommandStatus :int
    {
        /// <summary>
        /// Codes up to 0x57 come from the device; 0x1000 and above are set by the library and never
        /// sent by the device.
        /// </summary>
        Ok = 0x00,
        Failed = 0x01,
        Error = 0x02,
        NotImplemented = 0x03,
        Timeout = 0x04,
        InvalidCommandIdentifier = 0x05,
        NotPermitted = 0x06,
        ChecksumFailed = 0x07,
        Deprecated = 0x08,
        InvalidProperty = 0x51,
        InvalidValue = 0x52,
        InvalidIndex = 0x53,
        TagBlockCountExceeded = 0x54,
        BufferOverflow = 0x55,
        IncompleteOperation = 0x56,
        Muted = 0x57,

        // INFO
        NoData = 0x1000,
        Bootloader = 0x1002,
        AlmeLixDriverDisposing = 0x1003,
        AlmeLixDriverNotReady = 0x1004,
        NoResponseRequired = 0x1005,
        RawCommunicationMode = 0x1006,
        InvalidData = 0x1007,

        // ERROR
        InvalidPacket = 0xF000
    }
}
