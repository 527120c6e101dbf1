using AlmeLix.Core;

namespace AlmeLix.Commands
{
    /// <summary>
    /// A command whose payload is an ASCII string.
    /// </summary>
    internal class StringCommand : AlmeLixCommand
    {
        public StringCommand(CommandIdentifier cmd, string s)
            : base(AlmeLixPacket.CreateStringPacket(cmd, s))
        {
        }
    }
}
