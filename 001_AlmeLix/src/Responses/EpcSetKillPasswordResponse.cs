namespace AlmeLix.Responses
{
    /// <summary>
    /// Declares no members, so all its behaviour comes from AlmeLixResponse.
    /// </summary>
    public class EpcSetKillPasswordResponse : AlmeLixResponse
    {

    }
}
