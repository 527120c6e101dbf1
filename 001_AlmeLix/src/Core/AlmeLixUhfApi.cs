using System;
using AlmeLix.Commands;
using AlmeLix.Core;
using AlmeLix.Utilities;
using AlmeLix.Responses;

namespace AlmeLix.Core
{
    /// <summary>
    /// A class used to perform UHF EPC commands.
    /// </summary>
    public class AlmeLixUhfApi : AlmeLixCoreApi, IUhfResponseHandler
    {

        
        #region Constructors
        //------------------------------------------

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="session">The AlmeLix session to work with.</param>
        public AlmeLixUhfApi(AlmeLixSession session) : base(session)
        {
            // Each UHF command id is tied to the response type that its reply packet is parsed
            // into, so a new command needs its own entry here.
            AddSupportedCommand(CommandIdentifier.WRITE_UHF, typeof(EpcWriteTagResponse));
            AddSupportedCommand(CommandIdentifier.READ_UHF, typeof(EpcReadTagResponse));
            AddSupportedCommand(CommandIdentifier.LOCK_UHF, typeof(EpcLockResponse));
            AddSupportedCommand(CommandIdentifier.SET_KILL_PWD, typeof(EpcSetKillPasswordResponse));
            AddSupportedCommand(CommandIdentifier.KILL, typeof(EpcKillResponse));
        }
        
        #endregion
        

        #region Public Methods
        //------------------------------------------

        /// <summary>
        /// Sends an 'KILL' command to the reader.
        /// </summary>
        /// <param name="password">A password to kill the transponder.</param>
        /// <returns>One of <see cref="SendStatus">SendStatus</see>.</returns>
        public SendStatus EpcKill(CByteArray password)
        {
            // Passing this makes the events on this class carry the result, since this class is
            // its own response handler.
            return EpcKill(password, this);
        }

        /// <summary>
        /// Sends an 'KILL' command to the reader.
        /// </summary>
        /// <param name="password">A password to kill the transponder.</param>
        /// <returns>One of <see cref="SendStatus">SendStatus</see>.</returns>
        public SendStatus EpcKill(CByteArray password, IUhfResponseHandler handler)
        {
            // The password bytes are handed over as they are, so their length and byte order must
            // already be what the reader expects.
            EpcKillTagCommand command = new EpcKillTagCommand(password.Data);
            return SendCommand(command, handler); 
        }

        /// <summary>
        /// Sends a 'Set Kill Password' command to the reader.
        /// </summary>
        /// <param name="password">A new password for the transponder.</param>
        /// <returns>One of <see cref="SendStatus">SendStatus</see>.</returns>
        public SendStatus EpcSetKillPassword(CByteArray password)
        {
            // Passing this routes the result to EpcSetKillPasswordEvent on this class.
            return EpcSetKillPassword(password, this);
        }


        /// <summary>
        /// Sends a 'Set Kill Password' command to the reader.
        /// </summary>
        /// <param name="password">A new password for the transponder.</param>
        /// <returns>One of <see cref="SendStatus">SendStatus</see>.</returns>
        public SendStatus EpcSetKillPassword(CByteArray password, IUhfResponseHandler handler)
        {
            EpcSetKillPasswordCommand command = new EpcSetKillPasswordCommand(password.Data);
            return SendCommand(command, handler);
        }

        /// <summary>
        /// Sends an 'EPC READ' command to the reader.
        /// </summary>
        /// <param name="bank">One of <see cref="Core.EpcMemoryBank">EpcMemoryBank</see></param>
        /// <param name="addr">Place to start reading in the memory</param>
        /// <param name="numWords">Number of 16-bit words 1 == 1 word etc</param>
        /// <returns>One of <see cref="SendStatus">SendStatus</see>.</returns>
        public SendStatus EpcRead(EpcMemoryBank bank, byte addr, byte numWords)
        {
            // Passing this routes the result to EpcReadTagEvent on this class.
            return EpcRead(bank, addr, numWords, this);
        }


        /// <summary>
        /// Sends an 'EPC READ' command to the reader.
        /// </summary>
        /// <param name="bank">One of <see cref="Core.EpcMemoryBank">EpcMemoryBank</see></param>
        /// <param name="addr">Place to start reading in the memory</param>
        /// <param name="numWords">Number of 16-bit words 1 == 1 word etc</param>
        /// <returns>One of <see cref="SendStatus">SendStatus</see>.</returns>
        public SendStatus EpcRead(EpcMemoryBank bank, byte addr, byte numWords, IUhfResponseHandler handler)
        {
            // The bank enum is cast to a byte, so its numeric values must match the reader's bank
            // numbers.
            EpcReadTagCommand command = new EpcReadTagCommand((byte)bank, addr, numWords);
            return SendCommand(command, handler);
        }


        /// <summary>
        /// Sends an 'EPC WRITE' command to the reader.
        /// </summary>
        /// <param name="bank">One of <see cref="Core.EpcMemoryBank">EpcMemoryBank</see></param>
        /// <param name="addr">Place to start writing in the memory</param>
        /// <param name="numWords">Number of 16-bit words 1 == 1 word etc</param>
        /// <returns>One of <see cref="SendStatus">SendStatus</see>.</returns>
        public SendStatus EpcWrite(EpcMemoryBank bank, byte addr, byte numWords, CByteArray data)
        {
            // Passing this routes the result to EpcWriteTagEvent on this class.
            return EpcWrite(bank, addr, numWords, data, this);
        }

        /// <summary>
        /// Sends an 'EPC WRITE' command to the reader.
        /// </summary>
        /// <param name="bank">One of <see cref="Core.EpcMemoryBank">EpcMemoryBank</see></param>
        /// <param name="addr">Place to start writing in the memory</param>
        /// <param name="numWords">Number of 16-bit words 1 == 1 word etc</param>
        /// <returns>One of <see cref="SendStatus">SendStatus</see>.</returns>
        public SendStatus EpcWrite(EpcMemoryBank bank, byte addr, byte numWords, CByteArray data, IUhfResponseHandler handler)
        {
            EpcWriteTagCommand command = new EpcWriteTagCommand((byte)bank, addr, numWords, data.Data);
            return SendCommand(command, handler);
        }

        /// <summary>
        /// Sends an 'EPC LOCK' command to the reader.
        /// </summary>
        /// <param name="lockbits">Flags passed to lock command</param>
        public SendStatus EpcLock(uint lockbits)
        {
            // Passing this routes the result to EpcLockEvent on this class.
            return EpcLock(lockbits, this);
        }

        /// <summary>
        /// Sends an 'EPC LOCK' command to the reader.
        /// </summary>
        /// <param name="lockbits">Flags passed to lock command</param>
        public SendStatus EpcLock(uint lockbits, IUhfResponseHandler handler)
        {
            EpcLockCommand command = new EpcLockCommand(lockbits);
            return SendCommand(command, handler);
        }


        /// <summary>
        /// <see cref="IUhfApi.EpcWriteTagId">IUhfApi.EpcWriteTagId</see>
        /// </summary>
        public SendStatus EpcWriteTagId(RfidTag tag)
        {
            // Passing this routes the result to EpcWriteTagEvent on this class.
            return EpcWriteTagId(tag, this);
        }

        /// <summary>
        /// <see cref="IUhfApi.EpcWriteTagId">IUhfApi.EpcWriteTagId</see>
        /// </summary>
        public SendStatus EpcWriteTagId(RfidTag tag, IUhfResponseHandler handler)
        {
            // The caller's byte order is saved so the tag can be handed back in the order it came
            // in.
            Endianness order = tag.ByteOrder;
            // Set to MSB
            tag.ByteOrder = Endianness.Msb;
            // The bytes are read only after the switch to Msb, so the tag is always written in Msb
            // order.
            int len = tag.Length; // length in bytes
            // An odd byte count drops the last byte, for example 13 bytes give 6 words.
            int wordCount = len / 2; // length in words
            // The data is written to bank 1 starting at word address 2.
            EpcWriteTagCommand command = new EpcWriteTagCommand((byte)EpcMemoryBank.Epc, 2, (byte)wordCount, tag.Data);
            // Restore byte order
            tag.ByteOrder = order;
            // The tag is restored before the send, so the command must already hold its own copy
            // of the data.
            return SendCommand(command, handler);
        }


        /// <summary>
        /// <see cref="IUhfApi.EpcReadTagId">IUhfApi.EpcReadTagId</see>
        /// </summary>
        public SendStatus EpcReadTagId()
        {
            return EpcReadTagId(this);
        }

        /// <summary>
        /// <see cref="IUhfApi.EpcReadTagId">IUhfApi.EpcReadTagId</see>
        /// </summary>
        public SendStatus EpcReadTagId(IUhfResponseHandler handler)
        {
            // The tag id read goes through the base class read, with the given handler.
            return ReadTagId(handler);
        }

        #endregion


        #region Events
        //------------------------------------------
        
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
            // Both success and NACK raise this same event, so subscribers must tell them apart
            // from the event args.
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
            // A NACK raises the same event as a success, with the NackResponse in the event args.
            if (EpcKillTagEvent != null)
            {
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
            // Both outcomes share one event, so subscribers check the args to see which happened.
            if (EpcSetKillPasswordEvent != null)
            {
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
            // Both outcomes share one event, so subscribers check the args to see which happened.
            if (EpcLockEvent != null)
            {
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
            // Both outcomes share one event, so subscribers check the args to see which happened.
            if (EpcWriteTagEvent != null)
            {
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
            // Both outcomes share one event, so subscribers check the args to see which happened.
            if (EpcReadTagEvent != null)
            {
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
        
        #endregion
    
    }


}
