using AlmeLix.Core;

namespace AlmeLix.Commands
{
    /// <summary>
    /// Represents a command on the AlmeLix that takes a boolean as a parameter.
    /// </summary>
    class BooleanCommand : ByteCommand
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="cmd">The command identifier to send.</param>
        /// <param name="v">The boolean value to send.</param>
        public BooleanCommand(CommandIdentifier cmd, bool v)
            : base(cmd, v ? (byte)0x01 : (byte)0x00)
        {            
        }
    }
}
