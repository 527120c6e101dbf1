/*
 * Describes the block-count property, a byte-valued setting, and dispatches synchronous get and
 * set responses for it to an HF-specific handler. Each notify method first requires the handler to
 * implement IHfResponseHandler. It then sends a NACK to the matching failure callback and the
 * expected response type to the success callback. Any other case returns false without a callback.
 */
namespace AlmeLix.Properties
{
    using AlmeLix.Core;
    using AlmeLix.Commands;


    public class BlockCountProperty : ByteProperty
    {
        public BlockCountProperty()
            : base(PropertyIdentifier.BlockCount)
        { }

        internal override bool NotifySynchronousGetResponse(AlmeLixCommand command, AlmeLix.Responses.AlmeLixResponse response, IResponseHandler handler)
        {
            AlmeLix.Responses.NackResponse nack = response as AlmeLix.Responses.NackResponse;
            // The get path succeeds only when the response object is itself a BlockCountProperty;
            // any other type falls through to false.
            BlockCountProperty property = response as BlockCountProperty;
            IHfResponseHandler hfhandler = handler as IHfResponseHandler;

            // A handler without the HF callbacks yields false before the response is inspected, so
            // no callback fires.
            if (hfhandler == null)
                return false;

            if (nack != null)
            {
                hfhandler.GetBlockCountFailed(command, nack);
            }
            else if (property != null)
            {
                hfhandler.GetBlockCountResponse(command, property);
            }
            else
                return false;

            return true;
        }

        internal override bool NotifySynchronousSetResponse(AlmeLixCommand command, AlmeLix.Responses.AlmeLixResponse response, IResponseHandler handler)
        {
            AlmeLix.Responses.NackResponse nack = response as AlmeLix.Responses.NackResponse;
            // The set path reports the generic SetPropertyResponse instead of this property type.
            AlmeLix.Responses.SetPropertyResponse responseProperty = response as AlmeLix.Responses.SetPropertyResponse;
            IHfResponseHandler hfhandler = handler as IHfResponseHandler;

            if (hfhandler == null)
                return false;

            if (nack != null)
            {
                hfhandler.SetBlockCountFailed(command, nack);
            }
            else if (responseProperty != null)
            {
                hfhandler.SetBlockCountResponse(command, responseProperty);
            }
            else
                return false;

            return true;
        }
    }
}
