/*
 * Builds a WRITE_BLOCK packet that writes one block of data to a tag, and routes the reply to an
 * HF-capable handler. The payload holds the tag ID length byte, the tag ID, the block index, and
 * then the block data bytes.
 */
using System;
using AlmeLix.Core;
using AlmeLix.Responses;
using AlmeLix.Properties;

namespace AlmeLix.Commands
{
    internal class WriteBlockCommand : AlmeLixCommand
    {
        public WriteBlockCommand(byte[] tagId, byte blockIndex, byte[] blockData)
            : base(CommandIdentifier.WRITE_BLOCK, (6 + tagId.Length + blockData.Length))
        {
            byte tlen = (byte)tagId.Length;
            byte dlen = (byte) blockData.Length;

            this[PayloadIndex] = tlen;
            Array.Copy(tagId, 0, Data, PayloadIndex + 1, tlen);
            this[PayloadIndex + 1 + tlen] = blockIndex;
            // Example: with an 8-byte tag ID the block index sits at PayloadIndex+9 and the data
            // starts at PayloadIndex+10.
            Array.Copy(blockData, 0, Data, PayloadIndex + 2 + tlen, dlen);

            // Called last so the size and checksum cover the data copied above.
            ComputePayloadSizeAndChecksum();
        }

        internal override bool NotifyResponse(IResponseHandler handler, PropertyFactory factory)
        {
            NackResponse nr = Response as NackResponse;
            WriteBlockResponse wbr = Response as WriteBlockResponse;
            IHfResponseHandler hfhandler = handler as IHfResponseHandler;

            // False is returned when the handler lacks IHfResponseHandler, or when the reply is
            // neither a NACK nor a WriteBlockResponse.
            if (hfhandler == null)
            {
                return false;
            }

            if (nr != null)
            {
                hfhandler.WriteBlockFailed(this, nr);
            }
            else if (wbr != null)
            {
                hfhandler.WriteBlockResponse(this, wbr);
            }
            else
            {
                return false;
            }

            return true;
        }
    }
}
