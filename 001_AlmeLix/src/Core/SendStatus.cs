using AlmeLix.Commands;

namespace AlmeLix.Core
{
	/// <summary>
	/// Represents an acknowledgement from the Tag Reader itself, after a <c>Send</c> command is issued by AlmeLix.
	/// This confirms that the Tag Reader successfully sent a command; it DOES NOT mean that it was successfully executed by the reader.
	/// </summary>
	public class SendStatus : AlmeLixPacket
	{
		/// <summary>
		/// Neither constructor assigns this field, so CommandSent stays null until a caller sets
		/// it.
		/// </summary>
		private AlmeLixCommand _commandSent;

		/// <summary>
		/// Gets the command <c>AlmeLix</c> attempted to send to the <c>Reader</c>.
		/// </summary>
		public AlmeLixCommand CommandSent
		{
			get { return _commandSent; }
			// No null check, and each set overwrites the previous command. The CommandIdentifier
			// given to the constructor goes to the base packet and never sets this property.
			set { _commandSent = value; }
		}

		/// <summary>
		/// Constructs a new <c>SendStatus</c> packet.
		/// </summary>
		/// <param name="packet">The underlying packet received from the <c>Reader</c>.</param>
		public SendStatus(AlmeLixPacket packet)
			: base(packet)
		{
		}

		/// <summary>
		/// Constructs a new <c>SendStatus</c> packet using the command parameters of the command just sent.
		/// </summary>
		/// <param name="cmd">The type of command sent.</param>
		/// <param name="success">True if the command was successfully sent; false otherwise.</param>
		public SendStatus(CommandIdentifier cmd, bool success)
			: base(cmd, success)
		{

		}
	}
}
