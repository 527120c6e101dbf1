/*
 * Maps command identifiers to the class info that builds response objects, and turns received
 * packets into typed responses. Mappings are registered through either AddResponseMap overload.
 * GetResponse uses the packet header as the lookup key, builds the response and copies the
 * packet's command onto it.
 */
using System;
using System.Collections.Generic;

using AlmeLix.Core;
using AlmeLix.Responses;
using AlmeLix.Utilities;

namespace AlmeLix
{
	internal class ResponseFactory
	{
		#region Fields
		private Dictionary<int, CommandIdentifierClassInfo> _responseMap;
		#endregion

		#region Constructors
		public ResponseFactory()
		{
			_responseMap = new Dictionary<int, CommandIdentifierClassInfo>();
		}
		#endregion

		#region Methods
		public bool AddResponseMap(CommandIdentifierClassInfo classInfo)
		{
			if(classInfo == null)
			{
				return false;
			}
			// The first mapping for an identifier wins; a duplicate returns false instead of
			// letting Dictionary.Add throw.
			if(_responseMap.ContainsKey(classInfo.CommandIdentifier))
			{
				return false;
			}
			_responseMap.Add(classInfo.CommandIdentifier, classInfo);
			return true;
		}

		public bool AddResponseMap(int commandIdentifier, Type responseType)
		{
			if(responseType == null)
			{
				return false;
			}
			if(_responseMap.ContainsKey(commandIdentifier))
			{
				return false;
			}
			_responseMap.Add(commandIdentifier, new CommandIdentifierClassInfo(commandIdentifier, responseType));
			return true;
		}

		public CommandIdentifierClassInfo GetClassInfo(int commandIdentifier)
		{
			if(_responseMap.ContainsKey(commandIdentifier))
			{
				return _responseMap[commandIdentifier];
			}
			return null;
		}

		public AlmeLixResponse GetResponse(AlmeLixPacket packet, bool async)
		{
			if(packet == null)
			{
				return null;
			}
			// The header doubles as the key; for example, header 0x10 finds the entry registered
			// for 16.
			int commandIdentifier = packet.Header;
			CommandIdentifierClassInfo classInfo = GetClassInfo(commandIdentifier);
			if(classInfo == null)
			{
				// Unregistered headers give null, as a null packet does, so callers must check the
				// result.
				return null;
			}
			AlmeLixResponse response = classInfo.GetResponse(packet, async);
			response.Command = packet.Command;
			return response;
		}
		#endregion
	};
}
