/*
 * Builds a command with a one-byte payload; the size 5 is the payload length plus four, as in
 * ReadBlockCommand.
 */
using AlmeLix.Core;

namespace AlmeLix.Commands
{
	internal class ByteCommand : AlmeLixCommand
	{
		public ByteCommand (CommandIdentifier cmd, byte val) :
			base(cmd, 5)
		{
			this[PayloadIndex] = val;
			
			ComputePayloadSizeAndChecksum();
		}
	}
}
