using AlmeLix.Core;

namespace AlmeLix.Commands
{
    /// <summary>
    /// A command with no payload: [cmd, 0, 0, cmd].
    /// </summary>
    internal class SimpleCommand : AlmeLixCommand
    {
        public SimpleCommand(CommandIdentifier cmd)
            : base(AlmeLixPacket.CreateSimpleCommandPacket(cmd))
        {
        }
    }
}
