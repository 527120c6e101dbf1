/*
 * Holds pending commands and finds the command a synchronous response belongs to by asking each
 * stored command, in index order, whether it accepts the response.
 */
using AlmeLix.Core;
using AlmeLix.Commands;
using AlmeLix.Responses;
using AlmeLix.Collections;

namespace AlmeLix.Utilities
{
	internal class CommandQueue : GenericObjectCollection<AlmeLixCommand>
	{
		#region Constructor
		public CommandQueue()
		{
		}
		#endregion

		#region Push
		public void Push(AlmeLixCommand command)
		{
			AddItem(command);
		}
		#endregion

		#region GetCommand
		public AlmeLixCommand GetCommand(AlmeLixResponse response)
		{
			if(response == null)
				return null;
			// Async responses are never paired with a queued command.
			if(response.Async)
				return null;
			int count = this.Count;
			if(count == 0)
				return null;
			for(int i=0;i<count;i++)
			{
				AlmeLixCommand command = this[i];
				// The first match wins, and it stays in the queue.
				if(command.IsValidResponse(response))
					return command;
			}
			return null;
		}
		#endregion

		#region Command
		public int CommandCount
		{
			get
			{
				return Count;
			}
		}
		#endregion
	}
}
