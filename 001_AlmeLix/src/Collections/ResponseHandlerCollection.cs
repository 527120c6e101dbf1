/*
 * Broadcasts each protocol event to every IResponseHandler in the collection, in enumeration
 * order. Synchronous responses reach handlers together with the command that produced them.
 * Asynchronous responses reach handlers with a null command. The two Notify methods hand each
 * handler in turn to the command or response, which picks the typed handler method to call.
 */
using AlmeLix.Responses;
using AlmeLix.Core;
using AlmeLix.Commands;
using AlmeLix.Properties;

namespace AlmeLix.Collections
{
	internal class ResponseHandlerCollection : GenericObjectCollection<IResponseHandler>
	{
		public void ButtonPressResponse(AlmeLixResponse response)
		{
			foreach(IResponseHandler handler in this)
			{
				handler.ButtonPressResponse(response);
			}
		}

		public void CommandSent(AlmeLixCommand command)
		{
			foreach(IResponseHandler handler in this)
			{
				handler.CommandSent(command);
			}
		}

		public void PacketReceived(AlmeLixPacket packet)
		{
			foreach(IResponseHandler handler in this)
			{
				handler.PacketReceived(packet);
			}
		}

		public void SynchronousResponseReceived(AlmeLixCommand command)
		{
			foreach(IResponseHandler handler in this)
			{
				handler.ResponseReceived(command, command.Response);
			}
		}

		public void AsynchronousResponseReceived(AlmeLixResponse response)
		{
			foreach(IResponseHandler handler in this)
			{
				// No command is tied to an asynchronous response, so handlers get null here and
				// must accept it.
				handler.ResponseReceived(null, response);
			}
		}

		public void NotifySynchronousResponse(AlmeLixCommand command, PropertyFactory factory)
		{
			foreach(IResponseHandler handler in this)
			{
				command.NotifyResponse(handler, factory);
			}
		}

		public void NotifyAsynchronousResponse(AlmeLixResponse response)
		{
			foreach(IResponseHandler handler in this)
			{
				response.NotifyResponse(handler);
			}
		}
	};
}
