/*
 * Response type for timestamp replies, adding nothing to AlmeLixResponse.
 */
namespace AlmeLix.Responses
{
	public class TimestampResponse : AlmeLixResponse
	{
		public TimestampResponse() : base()
		{
		}
	};
};
