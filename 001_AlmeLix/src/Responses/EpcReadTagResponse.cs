using AlmeLix.Core;

namespace AlmeLix.Responses
{
	/// <summary>
	/// Adds nothing to AlmeLixResponse; it only gives this reply its own type.
	/// </summary>
	public class EpcReadTagResponse : AlmeLixResponse
	{
		public EpcReadTagResponse()
		{
		}
	}
}
