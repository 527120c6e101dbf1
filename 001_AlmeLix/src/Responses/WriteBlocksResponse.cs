/*
 * Decodes exactly as BlocksResponse does, giving write-blocks replies their own type.
 */
using AlmeLix.Core;

namespace AlmeLix.Responses
{
	public class WriteBlocksResponse : BlocksResponse
	{
		public WriteBlocksResponse()
		{
		}
	}
}
