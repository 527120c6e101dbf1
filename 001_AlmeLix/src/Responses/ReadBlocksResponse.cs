/*
 * Response type for block reads, adding nothing to its BlocksResponse base.
 */
using AlmeLix.Core;

namespace AlmeLix.Responses
{
    public class ReadBlocksResponse : BlocksResponse
    {
        public ReadBlocksResponse() : base() { }
    }
}
