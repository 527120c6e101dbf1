/*
 * Empty subclass of AlmeLixResponse that adds no members or behavior.
 */
using AlmeLix.Core;

namespace AlmeLix.Responses
{
	public class EpcKillResponse : AlmeLixResponse
	{
		public EpcKillResponse()
		{
		}
	}
}
