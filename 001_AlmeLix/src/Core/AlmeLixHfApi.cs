using AlmeLix.Commands;
using AlmeLix.Core;
using AlmeLix.Properties;
using AlmeLix.Radio;
using AlmeLix.Responses;
using AlmeLix.Utilities;
using AlmeLix.Responses;

namespace AlmeLix.Core
{
    /// <summary>
    /// A class used to perform HF commands.
    /// </summary>
    public class AlmeLixHfApi : AlmeLixCoreApi, IHfResponseHandler
    {
        #region Constructors
        //------------------------------------------

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="session">The AlmeLix session to work with.</param>
        public AlmeLixHfApi(AlmeLixSession session) : base(session)
        {
            // Each supported property type is listed under the get or set command it can reply to.
            AddSupportedCommand(CommandIdentifier.GET_PROPERTY, Reflector.GetType(PropertyIdentifier.BlockData));
            AddSupportedCommand(CommandIdentifier.GET_PROPERTY, Reflector.GetType(PropertyIdentifier.AntennaPower));
            AddSupportedCommand(CommandIdentifier.SET_PROPERTY, Reflector.GetType(PropertyIdentifier.AntennaPower));
            AddSupportedCommand(CommandIdentifier.GET_PROPERTY, Reflector.GetType(PropertyIdentifier.ReaderCapabilities));
            AddSupportedCommand(CommandIdentifier.GET_PROPERTY, Reflector.GetType(PropertyIdentifier.RfidProtocol));
            AddSupportedCommand(CommandIdentifier.SET_PROPERTY, Reflector.GetType(PropertyIdentifier.RfidProtocol));
            // Block data supports set as well as get.
            AddSupportedCommand(CommandIdentifier.SET_PROPERTY, Reflector.GetType(PropertyIdentifier.BlockData));
        }
        #endregion

        #region Public Methods
        //------------------------------------------

        /// <summary>
        /// Sends a 'Read Block Data' command to the reader.
        /// </summary>
        /// <returns>One of <see cref="SendStatus">SendStatus</see>.</returns>
        public SendStatus GetBlockData()
        {
            return GetBlockData(this);
        }

        /// <summary>
        /// Sends a 'Read Block Data' command to the reader.
        /// </summary>
        /// <param name="handler">Used to respond to events.</param>
        /// <returns>One of <see cref="SendStatus">SendStatus</see>.</returns>
        public SendStatus GetBlockData(IHfResponseHandler handler)
        {
            BlockDataProperty p = (BlockDataProperty)PropertyFactory.GetProperty(PropertyIdentifier.BlockData);
            // The get runs through the property, which sends the request and gives the reply to
            // the handler.
            return p.GetValueSynchronously(Session, handler);
        }

        /// <summary>
        /// Sends a 'Write Block Data' command to the reader.
        /// </summary>
        /// <param name="args">Written to the tag</param>
        /// <returns>One of <see cref="SendStatus">SendStatus</see>.</returns>
        public SendStatus SetBlockData(byte[] args)
        {
            return SetBlockData(args, this);
        }

        /// <summary>
        /// Sends a 'Write Block Data' command to the reader.
        /// </summary>
        /// <param name="args">Bytes to write to the tag.</param>
        /// <param name="handler">Used to respond to events.</param>
        /// <returns>One of <see cref="SendStatus">SendStatus</see>.</returns>
        public SendStatus SetBlockData(byte[] args, IHfResponseHandler handler)
        {
            BlockDataProperty p = (BlockDataProperty)PropertyFactory.GetProperty(PropertyIdentifier.BlockData);
            // A null args builds no set command.
            return p.SetValueSynchronously(Session, args, handler);
        }

        /// <summary>
        /// Sends a 'Write Block Data' command to the reader.
        /// </summary>
        /// <param name="args">Bytes to write to the tag.</param>
        /// <returns>One of <see cref="SendStatus">SendStatus</see>.</returns>
        public SendStatus SetBlockData(CByteArray args)
        {
            return SetBlockData(args, this);
        }

        /// <summary>
        /// Sends a 'Write Block Data' command to the reader.
        /// </summary>
        /// <param name="args">Bytes to write to the tag.</param>
        /// <param name="handler">Used to respond to events.</param>
        /// <returns>One of <see cref="SendStatus">SendStatus</see>.</returns>
        public SendStatus SetBlockData(CByteArray args, IHfResponseHandler handler)
        {
            BlockDataProperty p = (BlockDataProperty)PropertyFactory.GetProperty(PropertyIdentifier.BlockData);
            // The CByteArray is turned into bytes when the set request is built.
            return p.SetValueSynchronously(Session, args, handler);
        }

        /// <summary>
        /// Sends a 'Get Antenna Power' command to the reader.
        /// </summary>
        /// <returns>One of <see cref="SendStatus">SendStatus</see>.</returns>
        public SendStatus GetAntennaPower()
        {
            return GetAntennaPower(this);
        }

        /// <summary>
        /// Sends a 'Get Antenna Power' command to the reader.
        /// </summary>
        /// <param name="handler">Used to respond to events.</param>
        /// <returns>One of <see cref="SendStatus">SendStatus</see>.</returns>
        public SendStatus GetAntennaPower(IHfResponseHandler handler)
        {
            AntennaPowerProperty p = (AntennaPowerProperty)PropertyFactory.GetProperty(PropertyIdentifier.AntennaPower);
            return p.GetValueSynchronously(Session, handler);
        }

        /// <summary>
        /// Sends a 'Set Antennas Power' command to the reader.
        /// </summary>
        /// <param name="args">The antenna power value to set.</param>
        /// <returns>One of <see cref="SendStatus">SendStatus</see>.</returns>
        public SendStatus SetAntennaPower(byte args)
        {
            return SetAntennaPower(args, this);
        }

        /// <summary>
        /// Sends a 'Set Antennas Power' command to the reader.
        /// </summary>
        /// <param name="args">The antenna power value to set.</param>
        /// <param name="handler">Used to respond to events.</param>
        /// <returns>One of <see cref="SendStatus">SendStatus</see>.</returns>
        public SendStatus SetAntennaPower(byte args, IHfResponseHandler handler)
        {
            AntennaPowerProperty p = (AntennaPowerProperty)PropertyFactory.GetProperty(PropertyIdentifier.AntennaPower);
            // The byte is passed on as an object, so the property has to accept a byte value.
            return p.SetValueSynchronously(Session, args, handler);
        }

        /// <summary>
        /// Sends a 'Get Rfid Protocol' command to the reader.
        /// </summary>
        /// <returns>One of <see cref="SendStatus">SendStatus</see>.</returns>
        public SendStatus GetRfidProtocol()
        {
            return GetRfidProtocol(this);
        }

        /// <summary>
        /// Sends a 'Get Rfid Protocol' command to the reader.
        /// </summary>
        /// <param name="handler">Used to respond to events.</param>
        /// <returns>One of <see cref="SendStatus">SendStatus</see>.</returns>
        public SendStatus GetRfidProtocol(IHfResponseHandler handler)
        {
            RfidProtocolProperty p = (RfidProtocolProperty)PropertyFactory.GetProperty(PropertyIdentifier.RfidProtocol);
            return p.GetValueSynchronously(Session, handler);
        }

        /// <summary>
        /// Sends a 'Set Rfid Protocol' command to the reader.
        /// </summary>
        /// <param name="args">Enumeration value that indicates the protocol of the tag to find.</param>
        /// <returns>One of <see cref="SendStatus">SendStatus</see>.</returns>
        public SendStatus SetRfidProtocol(RfidProtocol args)
        {
            return SetRfidProtocol(args, this);
        }

        /// <summary>
        /// Sends a 'Set Rfid Protocol' command to the reader.
        /// </summary>
        /// <param name="args">Enumeration value that indicates the protocol of the tag to find.</param>
        /// <param name="handler">Used to respond to events.</param>
        /// <returns>One of <see cref="SendStatus">SendStatus</see>.</returns>
        public SendStatus SetRfidProtocol(RfidProtocol args, IHfResponseHandler handler)
        {
            RfidProtocolProperty p = (RfidProtocolProperty)PropertyFactory.GetProperty(PropertyIdentifier.RfidProtocol);
            // The protocol enum goes to the property as the value of the set.
            return p.SetValueSynchronously(Session, args, handler);
        }

        #endregion


        #region Events
        //------------------------------------------

        #region GetBlockData

        /// <summary>
        /// Fired when the Get Block Data command finishes successfully.
        /// </summary>
        public event BlockDataEventHandler GetBlockDataEvent;
        /// <summary>
        /// <see cref="IHfResponseHandler">IHfResponseHandler.GetBlockDataResponse</see>
        /// </summary>
        public virtual void GetBlockDataResponse(AlmeLixCommand command, BlockDataProperty property)
        {
            if (GetBlockDataEvent != null)
            {
                // Gets and get failures share GetBlockDataEvent, so subscribers check the args for
                // a NACK.
                GetBlockDataEvent(this, new BlockDataEventArgs(command, property));
            }
        }

        /// <summary>
        /// <see cref="IHfResponseHandler">IHfResponseHandler.GetBlockDataFailed</see>
        /// </summary>
        public virtual void GetBlockDataFailed(AlmeLixCommand command, NackResponse error)
        {
            if (GetBlockDataEvent != null)
            {
                // A NACK raises the same event as a success.
                GetBlockDataEvent(this, new BlockDataEventArgs(command, error));
            }
        }
        #endregion

        #region SetBlockData

        /// <summary>
        /// Fired when the Set Block Data command finishes successfully.
        /// </summary>
        public event BlockDataEventHandler SetBlockDataEvent;
        /// <summary>
        /// <see cref="IHfResponseHandler">IHfResponseHandler.SetBlockDataResponse</see>
        /// </summary>
        public virtual void SetBlockDataResponse(AlmeLixCommand command, SetPropertyResponse response)
        {
            if (SetBlockDataEvent != null)
            {
                // Sets and set failures share SetBlockDataEvent.
                SetBlockDataEvent(this, new BlockDataEventArgs(command, response));
            }
        }

        /// <summary>
        /// <see cref="IHfResponseHandler">IHfResponseHandler.SetBlockDataFailed</see>
        /// </summary>
        public virtual void SetBlockDataFailed(AlmeLixCommand command, NackResponse response)
        {
            if (SetBlockDataEvent != null)
            {
                SetBlockDataEvent(this, new BlockDataEventArgs(command, response));
            }
        }
        #endregion

        #region GetRfidProtocol
        /// <summary>
        /// Fired when the Get Rfid Protocol command finishes successfully.
        /// </summary>
        public event RfidProtocolEventHandler GetRfidProtocolEvent;
        /// <summary>
        /// <see cref="IHfResponseHandler.GetRfidProtocolResponse">IHfResponseHandler.GetRfidProtocolResponse</see>
        /// </summary>
        public virtual void GetRfidProtocolResponse(AlmeLixCommand command, RfidProtocolProperty property)
        {
            if (GetRfidProtocolEvent != null)
            {
                // Both outcomes of a get share one event.
                GetRfidProtocolEvent(this, new RfidProtocolEventArgs(command, property));
            }
        }

        /// <summary>
        /// <see cref="IHfResponseHandler.GetRfidProtocolFailed">IHfResponseHandler.GetRfidProtocolFailed</see>
        /// </summary>
        public virtual void GetRfidProtocolFailed(AlmeLixCommand command, NackResponse error)
        {
            if (GetRfidProtocolEvent != null)
            {
                GetRfidProtocolEvent(this, new RfidProtocolEventArgs(command, error));
            }
        }
        #endregion

        #region SetRfidProtocol
        /// <summary>
        /// Fired when the Set Rfid Protocol command finishes successfully.
        /// </summary>
        public event RfidProtocolEventHandler SetRfidProtocolEvent;
        /// <summary>
        /// <see cref="IHfResponseHandler.SetRfidProtocolResponse">IHfResponseHandler.SetRfidProtocolResponse</see>
        /// </summary>
        public virtual void SetRfidProtocolResponse(AlmeLixCommand command, SetPropertyResponse response)
        {
            if (SetRfidProtocolEvent != null)
            {
                // Both outcomes of a set share one event.
                SetRfidProtocolEvent(this, new RfidProtocolEventArgs(command, response));
            }
        }

        /// <summary>
        /// <see cref="IHfResponseHandler.SetRfidProtocolFailed">IHfResponseHandler.SetRfidProtocolFailed</see>
        /// </summary>
        public virtual void SetRfidProtocolFailed(AlmeLixCommand command, NackResponse response)
        {
            if (SetRfidProtocolEvent != null)
            {
                SetRfidProtocolEvent(this, new RfidProtocolEventArgs(command, response));
            }
        }
        #endregion

        #region GetAntennaPower

        /// <summary>
        /// Fired when the Get Antenna Power command finishes successfully.
        /// </summary>
        public event AntennaPowerEventHandler GetAntennaPowerEvent;
        /// <summary>
        /// <see cref="IHfResponseHandler.GetAntennaPowerResponse">IHfResponseHandler.GetAntennaPowerResponse</see>
        /// </summary>
        public virtual void GetAntennaPowerResponse(AlmeLixCommand command, AntennaPowerProperty property)
        {
            if (GetAntennaPowerEvent != null)
            {
                // Both outcomes of a get share one event.
                GetAntennaPowerEvent(this, new AntennaPowerEventArgs(command, property));
            }
        }

        /// <summary>
        /// <see cref="IHfResponseHandler.GetAntennaPowerFailed">IHfResponseHandler.GetAntennaPowerFailed</see>
        /// </summary>
        public virtual void GetAntennaPowerFailed(AlmeLixCommand command, NackResponse response)
        {
            if (GetAntennaPowerEvent != null)
            {
                GetAntennaPowerEvent(this, new AntennaPowerEventArgs(command, response));
            }
        }
        #endregion

        #region SetAntennaPower
        /// <summary>
        /// Fired when the Set Antenna Power command finishes successfully.
        /// </summary>
        public event AntennaPowerEventHandler SetAntennaPowerEvent;
        /// <summary>
        /// <see cref="IHfResponseHandler.SetAntennaPowerResponse">IHfResponseHandler.SetAntennaPowerResponse</see>
        /// </summary>
        public virtual void SetAntennaPowerResponse(AlmeLixCommand command, SetPropertyResponse response)
        {
            if (SetAntennaPowerEvent != null)
            {
                // Both outcomes of a set share one event.
                SetAntennaPowerEvent(this, new AntennaPowerEventArgs(command, response));
            }
        }

        /// <summary>
        /// <see cref="IHfResponseHandler.SetAntennaPowerFailed">IHfResponseHandler.SetAntennaPowerFailed</see>
        /// </summary>
        public virtual void SetAntennaPowerFailed(AlmeLixCommand command, NackResponse response)
        {
            if (SetAntennaPowerEvent != null)
            {
                SetAntennaPowerEvent(this, new AntennaPowerEventArgs(command, response));
            }
        }
        #endregion


        #endregion
    }
}
