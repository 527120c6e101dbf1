/*
 * Builds the UHF lock command, whose payload is the 32-bit lock bits split into four bytes, and
 * hands the reader's reply to a UHF response handler as either a lock failure or a lock response.
 */
using AlmeLix.Core;
using AlmeLix.Properties;
using AlmeLix.Responses;

namespace AlmeLix.Commands
{
    internal class EpcLockCommand : ByteArrayCommand
    {
        /// <summary>
        /// The four bytes of lockBits, high byte first.
        /// </summary>
        public static byte[] GetLockBytes(uint lockBits)
        {
            // Each shift brings the wanted byte into the low eight bits before the cast drops the
            // rest, so 0x12345678 becomes 12 34 56 78.
            byte[] data = new byte[sizeof(uint)];
            data[0] = (byte)(lockBits >> 24);
            data[1] = (byte)(lockBits >> 16);
            data[2] = (byte)(lockBits >> 8);
            data[3] = (byte)lockBits;

            return data;
        }

        /// <summary>
        /// Returns a command that locks an epc.
        /// </summary>
        /// <param name="lockbits">Locking bits indicating what to lock.</param>
        public EpcLockCommand(uint lockbits) : base(CommandIdentifier.LOCK_UHF, GetLockBytes(lockbits))
        {
        }

        /// <summary>
        /// Returns false, with no callback, when the handler is missing or is not a UHF handler;
        /// otherwise one callback runs and the result is true.
        /// </summary>
        internal override bool NotifyResponse(IResponseHandler handler, PropertyFactory factory)
        {
            if (handler == null)
                return false;

            IUhfResponseHandler rspHandler = handler as IUhfResponseHandler;
            if (rspHandler == null)
                return false;

            NackResponse nackRsp = Response as NackResponse;
            if (nackRsp != null)
                rspHandler.EpcLockFailed(this, nackRsp);
            else
                rspHandler.EpcLockResponse(this, Response as EpcLockResponse);

            return true;
        }
    }
}
