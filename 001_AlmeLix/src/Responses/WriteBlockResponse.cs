using AlmeLix.Core;

namespace AlmeLix.Responses
{
    /// <summary>
    /// Response for an HF write block request
    /// </summary>
    public class WriteBlockResponse : BlockResponse
    {
    }
}
