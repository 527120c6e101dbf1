using System;
using AlmeLix.Commands;
using AlmeLix.Core;
using AlmeLix.Properties;
using AlmeLix.Responses;

namespace AlmeLix.Commands
{
    // setting an epc killpassword
    /// <summary>
    /// This class represents a kill password comand. 
    /// </summary>
    internal class EpcSetKillPasswordCommand : ByteArrayCommand
    {
        /// <summary>
        /// Returns a command that sets the killpw.
        /// </summary>
        /// <param name="pwd">Array of bytes to set the killpw.</param>
        public EpcSetKillPasswordCommand(byte[] pwd) : base(CommandIdentifier.SET_KILL_PWD, pwd)
        {
        }

        /// <summary>
        /// Every non-Nack reply is passed on as a success, even when the cast gives null because
        /// the response is of another type.
        /// </summary>
        internal override bool NotifyResponse(IResponseHandler handler, PropertyFactory factory)
        {
            if (handler == null)
                return false;

            IUhfResponseHandler rspHandler = handler as IUhfResponseHandler;
            if (rspHandler == null)
                return false;

            NackResponse nackresponse = Response as NackResponse;
            if (nackresponse != null)
                rspHandler.EpcSetKillPasswordFailed(this, nackresponse);
            else
                rspHandler.EpcSetKillPasswordResponse(this, Response as EpcSetKillPasswordResponse);

            return true;
        }
    }
}
