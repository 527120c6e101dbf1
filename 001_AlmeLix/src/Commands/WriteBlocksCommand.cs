/*
 * Builds a WRITE_BLOCKS packet that writes a run of blocks to a tag, and routes the reply to an
 * HF-capable handler. The payload holds the tag ID length byte, the tag ID, the first block index,
 * the block count, and then the data for all blocks.
 */
using System;
using AlmeLix.Core;
using AlmeLix.Responses;
using AlmeLix.Properties;

namespace AlmeLix.Commands
{
    internal class WriteBlocksCommand : AlmeLixCommand
    {
        public WriteBlocksCommand(byte[] tagId, byte blockIndex, byte blockCount, byte[] blockData)
            : base(CommandIdentifier.WRITE_BLOCKS, (7 + tagId.Length + blockData.Length))
        {
            byte tlen = (byte)tagId.Length;
            byte dlen = (byte) blockData.Length;

            this[PayloadIndex] = tlen;
            Array.Copy(tagId, 0, Data, PayloadIndex + 1, tlen);
            this[PayloadIndex + 1 + tlen] = blockIndex;
            this[PayloadIndex + 2 + tlen] = blockCount;
            // Example: with a 4-byte tag ID the index sits at PayloadIndex+5, the count at +6, and
            // the data starts at +7.
            Array.Copy(blockData, 0, Data, PayloadIndex + 3 + tlen, dlen);

            // Called after the data copy so the size and checksum include every written byte.
            ComputePayloadSizeAndChecksum();
        }

        internal override bool NotifyResponse(IResponseHandler handler, PropertyFactory factory)
        {
            NackResponse nr = Response as NackResponse;
            WriteBlocksResponse wbr = Response as WriteBlocksResponse;
            IHfResponseHandler hfhandler = handler as IHfResponseHandler;

            // Only IHfResponseHandler implementations get the reply; otherwise, or for an
            // unexpected reply type, false marks it unhandled.
            if (hfhandler == null)
            {
                return false;
            }

            if (nr != null)
            {
                hfhandler.WriteBlocksFailed(this, nr);
            }
            else if (wbr != null)
            {
                hfhandler.WriteBlocksResponse(this, wbr);
            }
            else
            {
                return false;
            }

            return true;
        }
    }
}
