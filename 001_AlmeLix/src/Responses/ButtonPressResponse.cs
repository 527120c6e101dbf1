/*
 * Declares a button-press response type with no members of its own, so all of its behaviour comes
 * from AlmeLixResponse.
 */
namespace AlmeLix.Responses
{
    using AlmeLix.Core;

    public class ButtonPressResponse : AlmeLixResponse
    {

    }
}
