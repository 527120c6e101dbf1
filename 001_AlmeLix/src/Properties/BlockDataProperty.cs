using AlmeLix.Commands;
using AlmeLix.Core;
using AlmeLix.Responses;
using AlmeLix.Utilities;

namespace AlmeLix.Properties
{
    /// <summary>
    /// Represents an AlmeLix BlockData property.
    /// </summary>
    public class BlockDataProperty : AlmeLixProperty
    {
        #region Private members
        //----------------------------------------------------

        private CByteArray _blockData;
        #endregion

        #region Public properties
        //----------------------------------------------------

        /// <summary>
        /// Bytes retrieved by a read.
        /// </summary>
        public CByteArray BlockData
        {
            get { return _blockData; }
            set { _blockData = value; }
        }
        #endregion

        /// <summary>
        /// Constructor
        /// </summary>
        public BlockDataProperty()
            : base(PropertyIdentifier.BlockData)
        {
        }

        /// <summary>
        /// <see cref="AlmeLixProperty.Initialize">AlmeLixProperty.Initialize</see>
        /// </summary>
        internal override bool Initialize(AlmeLixPacket packet, bool async)
        {
            // A packet with a NACK header is rejected before its payload is read.
            if (packet == null || packet.Header == (byte)CommandIdentifier.NACK)
            {
                return false;
            }

            // the packet should contain 2 bytes of parameters and at least one byte of data.
            if (packet.PayloadSize <= 2)
            {
                return false;
            }

            // if we get here, then everything is fine.  
            // The first two bytes are just property id  ignore for now
            int dataLen = packet.PayloadSize - 2;

            if (dataLen > 0)
            {
                _blockData = new CByteArray(dataLen);
                // The copy starts 2 bytes past PayloadIndex so the property id is left out.
                _blockData.SetData(packet.Data, packet.PayloadIndex + 2, dataLen);
                return true;
            }

            return false;
        }


        /// <summary>
        /// <see cref="AlmeLixProperty.GetPacketSize">AlmeLixProperty.GetPacketSize</see>
        /// </summary>
        public override int GetPacketSize(object val)
        {
            int valSize = 0;
            CByteArray array = val as CByteArray;
            byte[] data = val as byte[];

            if (array != null)
            {
                valSize = array.Length;
            }
            else if (data != null)
            {
                valSize = data.Length;
            }
            // header (1) + size (2) + property (2) + checksum (1) on top of the data, so 4 bytes
            // of data give 10.
            return 6 + valSize;
        }

        /// <summary>
        /// <see cref="AlmeLixProperty.GetValue">AlmeLixProperty.GetValue</see>
        /// </summary>
        public override object GetValue()
        {
            return _blockData;
        }

        /// <summary>
        /// <see cref="AlmeLixProperty.BuildSetRequest">AlmeLixProperty.BuildSetRequest</see>
        /// </summary>
        internal override SetPropertyCommand BuildSetRequest(object args)
        {
            byte[] data = args as byte[];
            CByteArray array = args as CByteArray;

            // A byte[] is used as is, and a CByteArray is turned into its bytes.
            if (data == null && array != null)
            {
                data = array.Data;
            }
            if (data == null)
            {
                // Any other argument type builds no command, and this null reaches the caller.
                return null;
            }

            return new SetPropertyCommand(Property, data);
        }
        /// <summary>
        /// <see cref="AlmeLixProperty.NotifySynchronousGetResponse">AlmeLixProperty.NotifySynchronousGetResponse</see>
        /// </summary>
        internal override bool NotifySynchronousGetResponse(AlmeLixCommand command, AlmeLixResponse response, IResponseHandler handler)
        {
            NackResponse nack = response as NackResponse;
            BlockDataProperty readValue = response as BlockDataProperty;
            IHfResponseHandler hfHandler = handler as IHfResponseHandler;

            // The callbacks exist only on IHfResponseHandler, so any other handler counts as not
            // handled.
            if (hfHandler == null)
            {
                return false;
            }

            if (nack != null)
            {
                hfHandler.GetBlockDataFailed(command, nack);
            }
            else if (readValue != null)
            {
                // A successful get reply is the parsed property itself, not a separate response
                // object.
                hfHandler.GetBlockDataResponse(command, readValue);
            }
            else
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// <see cref="AlmeLixProperty.NotifySynchronousSetResponse">AlmeLixProperty.NotifySynchronousSetResponse</see>
        /// </summary>
        internal override bool NotifySynchronousSetResponse(AlmeLixCommand command, AlmeLixResponse response, IResponseHandler handler)
        {
            // A set succeeds with a SetPropertyResponse, not with the property.
            NackResponse nack = response as NackResponse;
            SetPropertyResponse success = response as SetPropertyResponse;
            IHfResponseHandler hfHandler = handler as IHfResponseHandler;

            if (hfHandler == null)
            {
                return false;
            }

            if (nack != null)
            {
                hfHandler.SetBlockDataFailed(command, nack);
            }
            else if (success != null)
            {
                hfHandler.SetBlockDataResponse(command, success);
            }
            else
            {
                return false;
            }
            return true;
        }

    }
}
