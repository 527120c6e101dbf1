/*
 * Builds a one-byte beep command and routes its reply to the handler's failure or success
 * callback.
 */
using AlmeLix.Core;
using AlmeLix.Responses;

namespace AlmeLix.Commands
{
	internal class BeepCommand : ByteCommand
	{
		public BeepCommand (BeepType bt) :
			base(CommandIdentifier.BEEP, (byte)bt)
		{
		}

		/// <summary>
		/// Any reply that is not a NackResponse goes to BeepResponse; the method returns true in
		/// both cases.
		/// </summary>
		internal override bool NotifyResponse (IResponseHandler handler, AlmeLix.Properties.PropertyFactory factory)
		{
			NackResponse nackResponse = Response as NackResponse;

			if (nackResponse != null)
			{
				handler.BeepFailed (this, nackResponse);
			}
			else
			{
				handler.BeepResponse (this, Response);
			}

			return true;
		}
	}
}
