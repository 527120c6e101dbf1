/*
 * Reply type for an EPC write command; it adds nothing to its base class.
 */
namespace AlmeLix.Responses
{
    public class EpcWriteTagResponse : AlmeLixResponse
    {
        public EpcWriteTagResponse()
            : base()
        {

        }
    }

}
