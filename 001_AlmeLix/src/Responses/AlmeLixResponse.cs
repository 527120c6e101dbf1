using System;
using AlmeLix.Core;

namespace AlmeLix.Responses
{
    /// <summary>
    /// Root response class.  Provides a Command identifier, CommandStatus code,
    /// and a text notification message. 
    /// </summary>
    public class AlmeLixResponse
    {
        /* private instance variables */
        private DateTime? _timeReceived = null;
        private CommandStatus _status = CommandStatus.Ok;
        private CommandIdentifier _command;
        private string _message;
        private bool _async;
        /// <summary>
        /// Set only by Initialize. There is no public setter, so this stays null for a response
        /// built without a packet.
        /// </summary>
        private AlmeLixPacket _packet = null;

        /* public properties */
        /// <summary>
        /// The time this response was received by the module.
        /// </summary>
        public DateTime? TimeReceived
        {
            get { return this._timeReceived; }
            set { this._timeReceived = value; }
        }

        /// <summary>
        /// The indicated completion status of the command
        /// </summary>
        public CommandStatus Status
        {
            get { return this._status; }
            set { this._status = value; }
        }

        /// <summary>
        /// The Command Identifier this response is reflecting.
        /// </summary>
        public CommandIdentifier Command
        {
            get { return this._command; }
            set { this._command = value; }
        }

        /// <summary>
        /// The text notification message of the response.
        /// </summary>
        public string Message
        {
            get { return this._message; }
            set { this._message = value; }
        }

        /// <summary>
        /// Indicated whether this response was dispatched out-of-band
        /// or asynchronously.
        /// </summary>
        public bool Async
        {
            get { return this._async; }
            set { this._async = value; }
        }

        /// <summary>
        /// Returns the original packet this response was built
        /// from.
        /// </summary>
        public AlmeLixPacket Packet
        {
            get { return this._packet; }
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public AlmeLixResponse() { this._status = CommandStatus.Ok; }

        /// <summary>
        /// Indicated whether the response is one of success or
        /// error
        /// </summary>
        /// <returns>true if status is Ok, false otherwise</returns>
        public bool Successful() { return Status == CommandStatus.Ok; }

        /// <summary>
        /// Indicates whether this response is for the suppled
        /// command identifier.  This function is provided to be
        /// overridden by subclasses to perform other types of checks as well.
        /// </summary>
        public virtual bool IsResponseFor(CommandIdentifier command) { return this.Command == command; }

        /// <summary>
        /// Initializes this response from the supplied reponse packet.
        /// </summary>
        /// <param name="packet">the base packet</param>
        /// <param name="async">Indicates whether the packet was received out of band</param>
        internal virtual bool Initialize(AlmeLixPacket packet, bool async)
        {
            // A null packet leaves every field as it was and reports failure.
            if (packet == null) return false;
            // initialize response attributes from the packet
            this._command = (CommandIdentifier)packet.Header;
            this._packet = packet;
            this._async = async;
            // Status is reset to Ok on every call, so a subclass that decodes a failure code must
            // set it after calling this base.
            this._status = CommandStatus.Ok;
            return true;
        }

        /// <summary>
        /// The base response delivers nothing to the handler and always returns false.
        /// </summary>
        internal virtual bool NotifyResponse(IResponseHandler handler) { return false; }
    }
}
