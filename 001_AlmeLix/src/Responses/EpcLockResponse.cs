/*
 * Response type for EPC lock replies, adding nothing to AlmeLixResponse.
 */
namespace AlmeLix.Responses
{
	public class EpcLockResponse : AlmeLixResponse
	{
		public EpcLockResponse() : base()
		{
		}
	};
};
