/*
 * Response that passes itself to the handler's ReadTagIdResponse callback, with null as the first
 * argument, and reports whether a handler received it.
 */
using AlmeLix;
using AlmeLix.Core;

namespace AlmeLix.Responses
{
	public class ReadTagIdResponse : RfidResponse
	{
		#region Constructor
		public ReadTagIdResponse()
		{
		}
		#endregion

		#region NotifyResponse
		internal override bool NotifyResponse(IResponseHandler handler)
		{
			if(handler == null)
				return false;
			handler.ReadTagIdResponse(null, this);
			return true;
		}
		#endregion
	}
}
