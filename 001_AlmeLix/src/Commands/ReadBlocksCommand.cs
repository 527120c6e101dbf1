/*
 * Builds a READ_BLOCKS packet naming a tag and a range of blocks, and passes the reply to an
 * HF-capable handler. The payload holds the tag ID length, the tag ID, the first block index and
 * the block count.
 */
using System;
using AlmeLix.Core;
using AlmeLix.Responses;
using AlmeLix.Properties;

namespace AlmeLix.Commands
{
    internal class ReadBlocksCommand : AlmeLixCommand
    {
        public ReadBlocksCommand(byte[] tagId, byte blockIndex, byte blockCount)
            : base(CommandIdentifier.READ_BLOCKS, (7 + tagId.Length))
        {
            byte tlen = (byte)tagId.Length;

            this[PayloadIndex] = tlen;
            // Example: with an 8-byte tag ID, the ID fills PayloadIndex+1 to +8, the block index
            // goes at +9 and the count at +10.
            Array.Copy(tagId, 0, Data, PayloadIndex + 1, tlen);
            this[PayloadIndex + 1 + tlen] = blockIndex;
            this[PayloadIndex + 2 + tlen] = blockCount;

            // Runs after every payload byte is written, so the size and checksum reflect the
            // finished payload.
            ComputePayloadSizeAndChecksum();
        }

        internal override bool NotifyResponse(IResponseHandler handler, PropertyFactory factory)
        {
            NackResponse nr = Response as NackResponse;
            ReadBlocksResponse rbr = Response as ReadBlocksResponse;
            IHfResponseHandler hfhandler = handler as IHfResponseHandler;

            // Block replies reach only handlers that implement IHfResponseHandler; for any other
            // handler, false marks the reply unhandled.
            if (hfhandler == null)
            {
                return false;
            }

            if (nr != null)
            {
                hfhandler.ReadBlocksFailed(this, nr);
            }
            else if (rbr != null)
            {
                hfhandler.ReadBlocksResponse(this, rbr);
            }
            else
            {
                // A reply that is neither a NACK nor a ReadBlocksResponse is also left unhandled.
                return false;
            }

            return true;
        }
    }
}
