using AlmeLix.Commands;
using AlmeLix.Responses;

namespace AlmeLix.Core
{
    /// <summary>
    /// A class specfically for receiving UHF responses.
    /// </summary>
    public class UhfResponseHandler : ResponseHandler, IUhfResponseHandler
    {


        #region EpcKillTag
        /// <summary>
        /// Fired when the Epc Kill Tag command finishes successfully.
        /// </summary>
        public event EpcKillTagEventHandler EpcKillTagEvent;
        /// <summary>
        /// <see cref="IUhfResponseHandler.EpcKillTagResponse">IUhfResponseHandler.EpcKillTagResponse</see>
        /// </summary>
        public virtual void EpcKillTagResponse(AlmeLixCommand command, EpcKillResponse response)
        {
            // This class gives UHF callbacks without an API object; each success and its failure
            // share one event.
            if (EpcKillTagEvent != null)
            {
                EpcKillTagEvent(this, new EpcKillTagEventArgs(command, response));
            }
        }

        /// <summary>
        /// <see cref="IUhfResponseHandler.EpcKillTagFailed">IUhfResponseHandler.EpcKillTagFailed</see>
        /// </summary>
        public virtual void EpcKillTagFailed(AlmeLixCommand command, NackResponse response)
        {
            if (EpcKillTagEvent != null)
            {
                // A NACK raises the same event as a success, with the NACK in the args.
                EpcKillTagEvent(this, new EpcKillTagEventArgs(command, response));
            }
        }

        #endregion

        #region EpcSetKillPassword
        /// <summary>
        /// Fired when the Epc Set Kill Password command finishes successfully.
        /// </summary>
        public event EpcSetKillPasswordEventHandler EpcSetKillPasswordEvent;

        /// <summary>
        /// <see cref="IUhfResponseHandler.EpcSetKillPasswordResponse">IUhfResponseHandler.EpcSetKillPasswordResponse</see>
        /// </summary>
        public virtual void EpcSetKillPasswordResponse(AlmeLixCommand command, EpcSetKillPasswordResponse response)
        {
            if (EpcSetKillPasswordEvent != null)
            {
                // Both outcomes share one event; subscribers check the args.
                EpcSetKillPasswordEvent(this, new EpcSetKillPasswordEventArgs(command, response));
            }
        }

        /// <summary>
        /// <see cref="IUhfResponseHandler.EpcSetKillPasswordFailed">IUhfResponseHandler.EpcSetKillPasswordFailed</see>
        /// </summary>
        public virtual void EpcSetKillPasswordFailed(AlmeLixCommand command, NackResponse response)
        {
            if (EpcSetKillPasswordEvent != null)
            {
                EpcSetKillPasswordEvent(this, new EpcSetKillPasswordEventArgs(command, response));
            }
        }
        #endregion

        #region EpcLock
        /// <summary>
        /// Fired when the Epc Lock command finishes successfully.
        /// </summary>
        public event EpcLockEventHandler EpcLockEvent;
        /// <summary>
        /// <see cref="IUhfResponseHandler.EpcLockResponse">IUhfResponseHandler.EpcLockResponse</see>
        /// </summary>
        public virtual void EpcLockResponse(AlmeLixCommand command, EpcLockResponse response)
        {
            if (EpcLockEvent != null)
            {
                // Both outcomes share one event; subscribers check the args.
                EpcLockEvent(this, new EpcLockEventArgs(command, response));
            }
        }

        /// <summary>
        /// <see cref="IUhfResponseHandler.EpcLockFailed">IUhfResponseHandler.EpcLockFailed</see>
        /// </summary>
        public virtual void EpcLockFailed(AlmeLixCommand command, NackResponse response)
        {
            if (EpcLockEvent != null)
            {
                EpcLockEvent(this, new EpcLockEventArgs(command, response));
            }
        }

        #endregion

        #region EpcWriteTag
        /// <summary>
        /// Fired when the Epc Write Tag command finishes successfully.
        /// </summary>
        public event EpcWriteTagEventHandler EpcWriteTagEvent;
        /// <summary>
        /// <see cref="IUhfResponseHandler.EpcWriteTagResponse">IUhfResponseHandler.EpcWriteTagResponse</see>
        /// </summary>
        public virtual void EpcWriteTagResponse(AlmeLixCommand command, EpcWriteTagResponse response)
        {
            if (EpcWriteTagEvent != null)
            {
                // Both outcomes share one event; subscribers check the args.
                EpcWriteTagEvent(this, new EpcWriteTagEventArgs(command, response));
            }
        }

        /// <summary>
        /// <see cref="IUhfResponseHandler.EpcWriteTagFailed">IUhfResponseHandler.EpcWriteTagFailed</see>
        /// </summary>
        public virtual void EpcWriteTagFailed(AlmeLixCommand command, NackResponse response)
        {
            if (EpcWriteTagEvent != null)
            {
                EpcWriteTagEvent(this, new EpcWriteTagEventArgs(command, response));
            }
        }
        #endregion

        #region EpcReadTag
        /// <summary>
        /// Fired when the Epc Read Tag command finishes successfully.
        /// </summary>
        public event EpcReadTagEventHandler EpcReadTagEvent;
        /// <summary>
        /// <see cref="IUhfResponseHandler.EpcReadTagResponse">IUhfResponseHandler.EpcReadTagResponse</see>
        /// </summary>
        public virtual void EpcReadTagResponse(AlmeLixCommand command, EpcReadTagResponse response)
        {
            if (EpcReadTagEvent != null)
            {
                // Both outcomes share one event; subscribers check the args.
                EpcReadTagEvent(this, new EpcReadTagEventArgs(command, response));
            }
        }

        /// <summary>
        /// <see cref="IUhfResponseHandler.EpcReadTagFailed">IUhfResponseHandler.EpcReadTagFailed</see>
        /// </summary>
        public virtual void EpcReadTagFailed(AlmeLixCommand command, NackResponse response)
        {
            if (EpcReadTagEvent != null)
            {
                EpcReadTagEvent(this, new EpcReadTagEventArgs(command, response));
            }
        }

        #endregion
    }
}
