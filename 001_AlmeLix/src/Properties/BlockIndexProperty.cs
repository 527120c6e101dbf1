/*
 * Represents the block-index byte property and routes its get and set replies to
 * IHfResponseHandler methods. For both directions, a NACK goes to the Failed callback, and a
 * BlockIndexProperty or SetPropertyResponse goes to the Response callback. Any other reply type
 * returns false.
 */
using AlmeLix.Core;
using AlmeLix.Commands;
using AlmeLix.Responses;

namespace AlmeLix.Properties
{
	public class BlockIndexProperty : ByteProperty
	{
		public BlockIndexProperty()
			: base(PropertyIdentifier.BlockIndex)
		{
		}

		#region ByteProperty members
		internal override bool NotifySynchronousGetResponse(AlmeLixCommand command, AlmeLixResponse response, IResponseHandler handler)
		{
			NackResponse nack = response as NackResponse;
			BlockIndexProperty property = response as BlockIndexProperty;
			IHfResponseHandler hfHandler = handler as IHfResponseHandler;
			// This check comes before the reply is examined, so a handler without
			// IHfResponseHandler gets no block-index callback, not even for a NACK.
			if(hfHandler == null)
			{
				return false;
			}
			if(nack != null)
			{
				hfHandler.GetBlockIndexFailed(command, nack);
			}
			else if(property != null)
			{
				hfHandler.GetBlockIndexResponse(command, property);
			}
			else
			{
				return false;
			}
			return true;
		}

		internal override bool NotifySynchronousSetResponse(AlmeLixCommand command, AlmeLixResponse response, IResponseHandler handler)
		{
			NackResponse nack = response as NackResponse;
			SetPropertyResponse property = response as SetPropertyResponse;
			IHfResponseHandler hfHandler = handler as IHfResponseHandler;
			// Same rule as the get path: only HF handlers are notified of set results.
			if(hfHandler == null)
			{
				return false;
			}
			if(nack != null)
			{
				hfHandler.SetBlockIndexFailed(command, nack);
			}
			else if(property != null)
			{
				hfHandler.SetBlockIndexResponse(command, property);
			}
			else
			{
				return false;
			}
			return true;
		}
		#endregion
	}
}
