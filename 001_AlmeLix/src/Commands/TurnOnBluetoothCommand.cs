/*
 * Sends TURN_ON_BT; NotifyResponse always returns false, so no handler method receives its reply.
 */
using AlmeLix.Core;
using AlmeLix.Responses;
using AlmeLix.Properties;

namespace AlmeLix.Commands
{
	internal class TurnOnBluetoothCommand : SimpleCommand
	{
		public TurnOnBluetoothCommand() : base(CommandIdentifier.TURN_ON_BT)
		{
		}

		internal override bool NotifyResponse(IResponseHandler handler, PropertyFactory factory)
		{
			return false;
		}
	};
}
