using System;
using AlmeLix.Collections;
using AlmeLix.Commands;
using AlmeLix.Properties;
using AlmeLix.Responses;
using AlmeLix.Utilities;

namespace AlmeLix.Core
{
	/// <summary>
	/// Turns the bytes a session receives into packets and hands each reply to the handlers: a
	/// reply to a sent command with that command, a packet the reader made itself (after the async
	/// marker, or a button press) without one.
	/// </summary>
	internal class AlmeLixResponseProcessor : IDataHandler
	{
		private CommandQueue _commandQueue;
		private PacketQueue _packetQueue;
		private ResponseFactory _responseFactory;
		private PropertyFactory _propertyFactory;
		private ResponseHandlerCollection _handlers = new ResponseHandlerCollection();
		/// <summary>
		/// Set by the async marker: the next packet was not sent in reply to a command.
		/// </summary>
		private bool _nextIsAsync = false;

		public AlmeLixResponseProcessor(CommandQueue commandQueue, PacketQueue packetQueue, ResponseFactory responseFactory, PropertyFactory propertyFactory)
		{
			_commandQueue = commandQueue;
			_packetQueue = packetQueue;
			_responseFactory = responseFactory;
			_propertyFactory = propertyFactory;
		}

		public void AddHandler(IResponseHandler handler)
		{
			_handlers.AddItem(handler);
		}

		public void RemoveHandler(IResponseHandler handler)
		{
			_handlers.RemoveItem(handler);
		}

		/// <summary>
		/// The session reuses its buffer, so the bytes are copied into the queue before any packet
		/// is cut from it. Nothing is popped until a packet is whole.
		/// </summary>
		public void OnDataReceived(byte[] data, int len)
		{
			byte[] copy = new byte[len];
			Array.Copy(data, copy, len);
			_packetQueue.Append(copy, len);
			while (_packetQueue.Count > 0)
			{
				AlmeLixPacket packet = _packetQueue.PopNextPacket();
				if (packet != null)
				{
					ProcessPacket(packet);
					continue;
				}
				int unusable = UnusableHeadSize();
				if (unusable == 0)
				{
					// The rest of the packet at the head has not arrived yet.
					break;
				}
				if (_packetQueue.Recover() == 0)
				{
					// Not even Recover finds a packet to keep, so the head goes.
					_packetQueue.Pop(unusable);
				}
			}
		}

		/// <summary>
		/// How many bytes at the head can't be used when no packet could be popped: 1 for a byte
		/// that begins no packet, the whole packet for one that arrived but is not valid (a bad
		/// checksum, an unknown reply), and 0 while the head can still be a packet that is arriving.
		/// </summary>
		private int UnusableHeadSize()
		{
			byte cmd, sizeHigh, sizeLow;
			_packetQueue.Peek(0, out cmd);
			if (AlmeLixCommand.IsValidCommand(cmd) == false)
				return 1;
			if (_packetQueue.Peek(1, out sizeHigh) == false || _packetQueue.Peek(2, out sizeLow) == false)
				return 0;
			int packetSize = AlmeLixPacket.MakeWord(sizeHigh, sizeLow) + AlmeLixPacket.MIN_PACKET_SIZE;
			if (packetSize > AlmeLixPacket.MAX_PACKET_SIZE)
				return 1;
			if (_packetQueue.Count < packetSize)
				return 0;
			return packetSize;
		}

		private void ProcessPacket(AlmeLixPacket packet)
		{
			_handlers.PacketReceived(packet);
			if (packet.IsAsyncPacket)
			{
				_nextIsAsync = true;
				return;
			}
			bool isButton = packet.Header == (byte)CommandIdentifier.BUTTON;
			bool async = _nextIsAsync || isButton;
			_nextIsAsync = false;

			AlmeLixResponse response = _responseFactory.GetResponse(packet, async);
			if (response == null)
			{
				Logging.Instance.Warn("No response type for packet {0}", packet.ToString());
				return;
			}
			response.TimeReceived = DateTime.Now;

			if (async)
			{
				if (isButton)
				{
					_handlers.ButtonPressResponse(response);
				}
				_handlers.AsynchronousResponseReceived(response);
				_handlers.NotifyAsynchronousResponse(response);
				return;
			}

			AlmeLixCommand command = _commandQueue.GetCommand(response);
			if (command == null)
			{
				Logging.Instance.Warn("No command waits for the reply {0}", packet.ToString());
				return;
			}
			_commandQueue.RemoveItem(command);
			command.Response = response;
			_handlers.SynchronousResponseReceived(command);
			// A command sent with a handler of its own that is not registered gives its reply to
			// that handler instead of the registered ones.
			IResponseHandler handler = command.Handler;
			if (handler != null && _handlers.HasItem(handler) == false)
			{
				handler.ResponseReceived(command, response);
				command.NotifyResponse(handler, _propertyFactory);
			}
			else
			{
				_handlers.NotifySynchronousResponse(command, _propertyFactory);
			}
		}
	}
}
