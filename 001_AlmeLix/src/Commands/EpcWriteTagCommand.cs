/*
 * Builds the UHF write command, placing bank, address and word count ahead of the data bytes, and
 * passes a NACK or write reply to a UHF handler.
 */
using System;
using AlmeLix.Core;
using AlmeLix.Properties;
using AlmeLix.Responses;

namespace AlmeLix.Commands
{
    internal class EpcWriteTagCommand : AlmeLixCommand
    {
        public EpcWriteTagCommand(byte bank, byte addr, byte numWords, byte[] data)
            : base(CommandIdentifier.WRITE_UHF, (7 + data.Length))
        {
            // Data is the packet buffer and PayloadIndex is where the payload starts; the size
            // given to the base, data.Length plus 7, leaves room for the three leading fields.
            byte[] buf = Data;
            int offset = PayloadIndex;
            buf[offset] = bank;
            buf[offset + 1] = addr;
            buf[offset + 2] = numWords;
            Array.Copy(data, 0, buf, offset + 3, data.Length);
            // Runs only after every payload byte is written, so the size and checksum it computes
            // cover the filled buffer.
            ComputePayloadSizeAndChecksum();
        }

        internal override bool NotifyResponse(IResponseHandler handler, PropertyFactory factory)
        {
            if (handler == null)
                return false;

            IUhfResponseHandler uhfResponseHandler = handler as IUhfResponseHandler;
            if (uhfResponseHandler == null)
                return false;

            NackResponse nackResponse = Response as NackResponse;
            if (nackResponse != null)
                uhfResponseHandler.EpcWriteTagFailed(this, nackResponse);
            else
                uhfResponseHandler.EpcWriteTagResponse(this, Response as EpcWriteTagResponse);
            return true;
        }
    }
}
