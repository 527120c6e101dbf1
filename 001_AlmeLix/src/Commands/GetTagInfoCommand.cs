/*
 * Builds the HF tag-info command, whose payload is the tag id preceded by its length byte, and
 * passes a NACK or tag-info reply to an HF handler.
 */
using System;
using AlmeLix.Core;
using AlmeLix.Properties;
using AlmeLix.Responses;

namespace AlmeLix.Commands
{
    internal class GetTagInfoCommand : AlmeLixCommand
    {
        public GetTagInfoCommand(byte[] tagId) : base(CommandIdentifier.GET_TAG_INFO, 5 + tagId.Length)
        {
            // First byte is the tag id length
            this[PayloadIndex] = (byte) tagId.Length;

            // The id follows the length byte, so an 8-byte id fills payload bytes 1 through 8.
            Array.Copy(tagId, 0, Data, PayloadIndex + 1, tagId.Length);

            ComputePayloadSizeAndChecksum();
        }

        internal override bool NotifyResponse(IResponseHandler handler, PropertyFactory factory)
        {
            NackResponse nackresponse = Response as NackResponse;
            GetTagInfoResponse tagInfo = Response as GetTagInfoResponse;
            IHfResponseHandler rspHandler = handler as IHfResponseHandler;
            // Returns false when the handler is not an HF handler or the reply is neither a NACK
            // nor a tag-info response, so no callback runs.
            if (rspHandler == null)
                return false;
            if (nackresponse != null)
                rspHandler.GetTagInfoFailed(this, nackresponse);
            else if (tagInfo != null)
                rspHandler.GetTagInfoResponse(this, tagInfo);
            else
                return false;

            return true;
        }
    }
}
