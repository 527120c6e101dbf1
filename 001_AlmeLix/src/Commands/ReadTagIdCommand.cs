/*
 * Sends GET_TAG_ID and routes the reply to a handler. A NACK goes to ReadTagIdFailed and a tag-id
 * reply goes to ReadTagIdResponse. Any other reply type returns false.
 */
using AlmeLix.Core;
using AlmeLix.Responses;
using AlmeLix.Properties;

namespace AlmeLix.Commands
{
	internal class ReadTagIdCommand : SimpleCommand
	{
		public ReadTagIdCommand() : base(CommandIdentifier.GET_TAG_ID)
		{
		}

		internal override bool NotifyResponse(IResponseHandler handler, PropertyFactory factory)
		{
			NackResponse nack = Response as NackResponse;
			ReadTagIdResponse tagId = Response as ReadTagIdResponse;
			if(nack != null)
			{
				handler.ReadTagIdFailed(this, nack);
			}
			else if(tagId != null)
			{
				handler.ReadTagIdResponse(this, tagId);
			}
			else
			{
				return false;
			}
			return true;
		}
	};
}
