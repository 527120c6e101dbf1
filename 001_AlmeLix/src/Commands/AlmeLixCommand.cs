using System;
namespace AlmeLix.Commands
{
    using AlmeLix.Core;
    using AlmeLix.Responses;
    using System.Reflection;
    /// <summary>
    /// The base class for all AlmeLix commands. 
    /// </summary>
    public class AlmeLixCommand : AlmeLixPacket
    {
        /*
         * Performance issue:
         * 
         * This caches the available AlmeLix command identifiers.
         */
        private static Array CommandIdentifierValues = null;

        /// <summary>
        /// Indicates whether a given command identifier is 
        /// a member of the CommandIdentifier enumeration.
        /// </summary>
        /// <param name="header">byte to test</param>
        /// <returns>true if valid command identifier.</returns>
        public static bool IsValidCommand(byte header)
        {
            // The cache is built on the first call and reused afterwards. Enum.GetValues is not
            // available on the Compact Framework, so the members are read as public static fields.
            if (CommandIdentifierValues == null)
            {
                Type t = typeof(CommandIdentifier);
                FieldInfo[] flds = t.GetFields(BindingFlags.Public | BindingFlags.Static);
                // This instance only serves as the target for GetValue; static fields ignore it.
                object instance = Activator.CreateInstance(t);
                CommandIdentifierValues = Array.CreateInstance(t, flds.Length);

                // build command id array.
                for (int i = 0; i < flds.Length; i++)
                {
                    FieldInfo fld = flds[i];
                    object val = fld.GetValue(instance);
                    CommandIdentifierValues.SetValue(val, i);
                }
            }

            foreach (object o in CommandIdentifierValues)
            {
                // Converting to int makes the comparison independent of the enum's underlying
                // type. Members above 255 can never match a byte header.
                int checkCmd = Convert.ToInt32(o);
                if (checkCmd == header)
                    return true;
            }
            return false;
        }
        
        /* Instance Variables */
        private IResponseHandler _handler;
        private AlmeLixResponse _response;
        private DateTime? _timeSent = null;

        /// <summary>
        /// The time the command was sent to the module.
        /// </summary>
        public DateTime? TimeSent
        {
            get { return this._timeSent; }
            set { this._timeSent = value; }
        }

        /* Constructors */
        public AlmeLixCommand(int length)
            : base(length)
        {
        }

        /// <summary>
        /// Produces a bare four-byte packet with only the header set.
        /// </summary>
        public AlmeLixCommand(CommandIdentifier cmd)
            : base(cmd, true)
        {
        }

        /// <summary>
        /// length is the whole packet length, not the payload length.
        /// </summary>
        public AlmeLixCommand(CommandIdentifier cmd, int length)
            : base(cmd, length) {}

        public AlmeLixCommand(AlmeLixPacket data)
            : base(data) 
        {
        }

        public IResponseHandler Handler
        {
            get { return this._handler; }
            set { this._handler = value; }
        }

        public AlmeLixResponse Response
        {
            get { return this._response; }
            set { this._response = value; }
        }

        /// <summary>
        /// Checks whether the response issued is a valid response for
        /// the command issued.  Note that this does not return a response type--
        /// IsValidResponse indicates simply whether the response is of the right
        /// type for the given command issued.
        /// </summary>
        /// <param name="response">The response.</param>
        /// <returns>true if the response appears to be a valid response for the command.</returns>
        public virtual bool IsValidResponse(AlmeLixResponse response)
        {
            // A missing response never matches.
            if (response == null)
                return false;
            CommandIdentifier cmd = this.Command;
            CommandIdentifier respCmd = response.Command;
            // A NACK is matched by the command it reports as failed, not by its own identifier.
            NackResponse nack = response as NackResponse;
            if (nack != null)
            {
                return nack.FailedCommand == cmd;
            }
            return cmd == respCmd;
        }

        /// <summary>
        /// The base command handles no response and always returns false.
        /// </summary>
        internal virtual bool NotifyResponse(IResponseHandler handler, AlmeLix.Properties.PropertyFactory factory)
        {
            return false;
        }
    }
}
