/*
 * Represents a NACK reply. It records which command failed, the status code the device gave and
 * any extra info bytes that follow those two. Initialize parses these from the payload, and
 * IsResponseFor matches the reply to a command by the failed command id.
 */
namespace AlmeLix.Responses
{
    using AlmeLix.Core;

    public class NackResponse : AlmeLixResponse
    {
        private CommandIdentifier _failedCommand;
        private Utilities.CByteArray _info = null;
        private int _infoLen = 0;

        public CommandIdentifier FailedCommand { get { return this._failedCommand; } set { this._failedCommand = value; } }
        public Utilities.CByteArray Info { get { return this._info; } set { this._info = value; } }
        public int InfoLen { get { return this._infoLen; } set { this._infoLen = value; } }

        /// <summary>
        /// Matches by the command id carried inside the NACK payload.
        /// </summary>
        public override bool IsResponseFor(CommandIdentifier command)
        {
            return this.FailedCommand == command;
        }

        internal override bool Initialize(AlmeLixPacket packet, bool async)
        {
            base.Initialize(packet, async);
            
            // NACK response has two extra bytes for command id and cause
            this.Status = CommandStatus.Failed;
            // With fewer than two payload bytes the status stays Failed, FailedCommand keeps its
            // default and, on a new instance, no info is copied.
            if (packet.PayloadSize >= 2)
            {
                this._failedCommand = (CommandIdentifier)packet[packet.PayloadIndex];
                // The device's status byte overwrites the Failed status set above.
                this.Status = (CommandStatus)packet.Data[packet.PayloadIndex + 1];
                // Example: a 5-byte payload leaves 3 info bytes, copied below from PayloadIndex +
                // 2.
                this._infoLen = packet.PayloadSize - 2;
            }

            if (this._infoLen > 0)
            {
                this._info = new Utilities.CByteArray(this._infoLen);
                this._info.SetData(packet.Data, packet.PayloadIndex + 2, this._infoLen);
            }

            // Returns true even for a short payload, without checking the result of
            // base.Initialize.
            return true;
        }
    }
}
