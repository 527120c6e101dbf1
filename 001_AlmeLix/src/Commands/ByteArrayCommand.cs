using AlmeLix.Core;

namespace AlmeLix.Commands
{
    /// <summary>
    /// A command whose payload is the given bytes.
    /// </summary>
    internal class ByteArrayCommand : AlmeLixCommand
    {
        public ByteArrayCommand(CommandIdentifier cmd, byte[] data)
            : base(AlmeLixPacket.CreateByteArrayPacket(cmd, data, data.Length))
        {
        }
    }
}
