/*
 * Response type for block reads, adding no members to BlockResponse.
 */
namespace AlmeLix.Responses
{
	public class ReadBlockResponse : BlockResponse
	{
		public ReadBlockResponse() : base()
		{
		}
	};
};
