/*
 * Builds a read-block request for one tag and passes its reply to an HF response handler.
 */
using System;
using AlmeLix.Core;
using AlmeLix.Responses;

namespace AlmeLix.Commands
{
	internal class ReadBlockCommand : AlmeLixCommand
	{
		/// <summary>
		/// The payload is the id length byte, then the id, then the block index; for an 8-byte id
		/// the size is 14 and the block index lands at PayloadIndex + 9.
		/// </summary>
		public ReadBlockCommand (byte[] tagId, byte blockIndex) :
			base(CommandIdentifier.READ_BLOCK, 6 + tagId.Length)
		{
			byte tagIdLen = (byte)tagId.Length;
			
			this[PayloadIndex] = tagIdLen;
			Array.Copy (tagId, 0, Data, PayloadIndex + 1, tagIdLen);
			this[PayloadIndex + 1 + tagIdLen] = blockIndex; // Block index
			
			ComputePayloadSizeAndChecksum();
		}

		/// <summary>
		/// Returns false without notifying anyone when the handler is not an IHfResponseHandler or
		/// the reply is neither a NACK nor a ReadBlockResponse.
		/// </summary>
		internal override bool NotifyResponse (IResponseHandler handler, Properties.PropertyFactory factory)
		{
			NackResponse nackResponse = Response as NackResponse;
			ReadBlockResponse readBlockResponse = Response as ReadBlockResponse;
			IHfResponseHandler hfResponseHandler = handler as IHfResponseHandler;

			if (hfResponseHandler == null)
				return false;

			if (nackResponse != null)
			{
				hfResponseHandler.ReadBlockFailed (this, nackResponse);
			}
			else if (readBlockResponse != null)
			{
				hfResponseHandler.ReadBlockResponse (this, readBlockResponse);
			}
			else return false;

			return true;
		}	
	}
}
