using AlmeLix.Core;
using AlmeLix.Properties;
using AlmeLix.Responses;

namespace AlmeLix.Commands
{
    internal class EpcLockCommand : ByteArrayCommand
    {
        /// <summary>
        /// Four bytes are always returned, and lockBits does not change their contents.
        /// </summary>
        public static byte[] GetLockBytes(uint lockBits)
        {
            byte[] data = new byte[sizeof (int)];

            return data;
        }

        /// <summary>
        /// Returns a command that locks an epc.
        /// </summary>
        /// <param name="lockbits">Locking bits indicating what to lock.</param>
        public EpcLockCommand(uint lockbits) : base(CommandIdentifier.LOCK_UHF, GetLockBytes(lockbits))
        {
        }

        internal override bool NotifyResponse(IResponseHandler handler, PropertyFactory factory)
        {
            if (handler == null)
                return false;

            IUhfResponseHandler rspHandler = handler as IUhfResponseHandler;
            if (rspHandler == null)
                return false;

            // Every non-Nack reply is reported as a success, and the typed response may be null.
            NackResponse nackRsp = Response as NackResponse;
            if (nackRsp != null)
                rspHandler.EpcLockFailed(this, nackRsp);
            else
                rspHandler.EpcLockResponse(this, Response as EpcLockResponse);

            return true;
        }
    }
}
