namespace AlmeLix.Core
{
	/// <summary>
	/// Enumeration of command identifiers for their 
	/// corresponding name and integer value.  The integer 
	/// values are the actual values that will be used in a 
	/// communication packet.
	/// </summary>
    public enum CommandIdentifier : int
    {
        /// <summary>
        /// These values go in the packet header, so they must not be renumbered; they are not in
        /// numeric order, e.g. GET_STATUS is 35 and NACK is 31.
        /// </summary>
        NO_OP = 0,
        GET_TAG_ID = 1,
        BEEP = 3,
        SET_PROPERTY = 8,
        GET_PROPERTY = 9,
        SAVE_PROPERTIES = 16,
        LOAD_PROPERTIES = 17,
        READ_BLOCK = 18,
        READ_BLOCKS = 19,
        WRITE_BLOCK = 21,
        WRITE_BLOCKS = 22,
        GET_TAG_INFO = 24,
        LOCK_BLOCK = 25,
        WRITE_UHF = 54,
        READ_UHF = 55,
        LOCK_UHF = 56,
        SET_KILL_PWD = 57,
        KILL = 58,
        GET_STATUS = 35,
        SET_SCANNING = 50,
        BOOTLOADER_MODE = 60,
        SET_BT_PIN = 64,
        GET_BT_PIN = 65,
        SET_BT_NAME = 66,
        GET_BT_NAME = 67,
        BOOTLOADER_ACTIVE = 94,
        GET_ENTRY_COUNT = 96,   // REACTIVE MODE ONLY
        GET_ENTRY = 97,   // REACTIVE MODE ONLY
        CLEAR_ENTRIES = 98,   // REACTIVE MODE ONLY
        ASYNC_PACKET = 112,
        FACTORY_RESET = 116,
        BEGIN_COMMANDS = 128,
        END_COMMANDS = 136,
        POWER_DOWN = 145,
        TURN_OFF_BT = 146,
        TURN_ON_BT = 147,
        HEARTBEAT = 150,
        ENABLE_CHANNEL = 151,
        ACK = 241,
        /// <summary>
        /// Property parsing compares the packet header with this value to detect a refusal.
        /// </summary>
        NACK = 31,
        BUTTON = 255
    }
}
