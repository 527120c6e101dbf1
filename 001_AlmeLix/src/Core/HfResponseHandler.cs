using AlmeLix.Commands;
using AlmeLix.Properties;
using AlmeLix.Responses;

namespace AlmeLix.Core
{
    /// <summary>
    /// Turns HF replies into events. Each success and failure pair raises the same event, so a
    /// subscriber has to tell a Nack from a result by looking inside the event args. Set replies
    /// are routed through the shared set-property path instead of an HF event.
    /// </summary>
    public class HfResponseHandler : ResponseHandler, IHfResponseHandler
    {
        #region neuter resharper

        // resharper will add these when an interface is added
        // this tag prevents it from happening.
        // ReSharper disable RedundantNameQualifier
        // ReSharper disable RedundantThisQualifier
        // ReSharper disable RedundantCast
        // ReSharper disable RedundantOverridenMember


        #endregion

        // there is no synchronous get/set with async flag for HF (no HF Hal)
        #region IHfResponseHandler Members

        /// <summary>
        /// Event for getting/setting block index.
        /// </summary>
        public event BlockIndexEventHandler BlockIndexEvent;
        /// <summary>
        /// Event for getting/setting the # of block.
        /// </summary>
        public event BlockCountEventHandler BlockCountEvent;
        /// <summary>
        /// Event for getting/setting block data.
        /// </summary>
        public event BlockDataEventHandler BlockDataEvent;
        /// <summary>
        /// Event for getting tag info.
        /// </summary>
        public event GetTagInfoEventHandler GetTagInfoEvent;
        /// <summary>
        /// Event for reading a block.
        /// </summary>
        public event ReadBlockEventHandler ReadBlockEvent;
        /// <summary>
        /// Event for reading blocks.
        /// </summary>
        public event ReadBlocksEventHandler ReadBlocksEvent;
        /// <summary>
        /// Event for writing a block.
        /// </summary>
        public event WriteBlockEventHandler WriteBlockEvent;
        /// <summary>
        /// Event for writing blocks.
        /// </summary>
        public event WriteBlocksEventHandler WriteBlocksEvent;

        /// <summary>
        /// Returns the results of the request to get tag information.
        /// </summary>
        /// <param name="command">Command used to request tag info.</param>
        /// <param name="response">Response from the tag info request.</param>
        public virtual void GetTagInfoResponse(AlmeLixCommand command, GetTagInfoResponse response)
        {
            // With no subscriber the reply is dropped without any notice. The null check is done
            // on the field itself, so a subscriber that detaches between the check and the call
            // could cause a null reference on another thread.
            if (GetTagInfoEvent != null)
                GetTagInfoEvent(this, new GetTagInfoEventArgs(command, response));
        }

        /// <summary>
        /// Returns a Nack response indicating the request to get tag info failed.
        /// </summary>
        /// <param name="command">Command used to request tag info.</param>
        /// <param name="response">Nack response.</param>
        public virtual void GetTagInfoFailed(AlmeLixCommand command, NackResponse response)
        {
            // A failure raises the same GetTagInfoEvent as a success, and its args carry the Nack
            // response in place of the tag info.
            if (GetTagInfoEvent != null)
                GetTagInfoEvent(this, new GetTagInfoEventArgs(command, response));
        }

        /// <summary>
        /// Returns the results of the request to read a block.
        /// </summary>
        /// <param name="command">Read block command.</param>
        /// <param name="response">Response.</param>
        public virtual void ReadBlockResponse(AlmeLixCommand command, ReadBlockResponse response)
        {
            // Success and failure both raise ReadBlockEvent, and the args are built from either
            // the block response or the Nack.
            if (ReadBlockEvent != null)
                ReadBlockEvent(this, new ReadBlockEventArgs(command, response));
        }

        /// <summary>
        /// Returns a Nack response indicating that the read block request failed.
        /// </summary>
        /// <param name="command">Read block command.</param>
        /// <param name="response">Nack response.</param>
        public virtual void ReadBlockFailed(AlmeLixCommand command, NackResponse response)
        {
            // This raises the same event as ReadBlockResponse, so handlers must check which kind
            // of response the args carry.
            if (ReadBlockEvent != null)
                ReadBlockEvent(this, new ReadBlockEventArgs(command, response));
        }

        /// <summary>
        /// Returns the results of the request to read blocks.
        /// </summary>
        /// <param name="command">Read blocks command.</param>
        /// <param name="response">Response.</param>
        public virtual void ReadBlocksResponse(AlmeLixCommand command, ReadBlocksResponse response)
        {
            // Reading several blocks has its own event, separate from the single-block read.
            if (ReadBlocksEvent != null)
                ReadBlocksEvent(this, new ReadBlocksEventArgs(command, response));
        }

        /// <summary>
        /// Returns a Nack response indicating that the read blocks request failed.
        /// </summary>
        /// <param name="command">Read blocks command.</param>
        /// <param name="response">Nack response.</param>
        public virtual void ReadBlocksFailed(AlmeLixCommand command, NackResponse response)
        {
            // A Nack is reported through ReadBlocksEvent, the same event as a successful read.
            if (ReadBlocksEvent != null)
                ReadBlocksEvent(this, new ReadBlocksEventArgs(command, response));
        }

        /// <summary>
        /// Returns the results of a request to write a block of data.
        /// </summary>
        /// <param name="command">Write block command.</param>
        /// <param name="response">Response.</param>
        public virtual void WriteBlockResponse(AlmeLixCommand command, WriteBlockResponse response)
        {
            // Writing a single block raises WriteBlockEvent, whether the write succeeded or
            // failed.
            if (WriteBlockEvent != null)
                WriteBlockEvent(this, new WriteBlockEventArgs(command, response));
        }

        /// <summary>
        /// Returns a Nack response indicating that the request to write a block of data failed.
        /// </summary>
        /// <param name="command">Write block command.</param>
        /// <param name="response">Nack response.</param>
        public virtual void WriteBlockFailed(AlmeLixCommand command, NackResponse response)
        {
            // A failed single-block write is reported on WriteBlockEvent along with its Nack.
            if (WriteBlockEvent != null)
                WriteBlockEvent(this, new WriteBlockEventArgs(command, response));
        }

        /// <summary>
        /// Returns the results of a request to write blocks of data.
        /// </summary>
        /// <param name="command">Write blocks command.</param>
        /// <param name="response">Response.</param>
        public virtual void WriteBlocksResponse(AlmeLixCommand command, WriteBlocksResponse response)
        {
            // Writing several blocks uses WriteBlocksEvent, which is separate from the
            // single-block write.
            if (WriteBlocksEvent != null)
                WriteBlocksEvent(this, new WriteBlocksEventArgs(command, response));
        }

        /// <summary>
        /// Returns a Nack response to a request to write blocks of data.
        /// </summary>
        /// <param name="command">Write blocks command.</param>
        /// <param name="response">Nack response.</param>
        public virtual void WriteBlocksFailed(AlmeLixCommand command, NackResponse response)
        {
            // A Nack for a multi-block write is reported on WriteBlocksEvent.
            if (WriteBlocksEvent != null)
                WriteBlocksEvent(this, new WriteBlocksEventArgs(command, response));
        }

        /// <summary>
        /// Returns the results of a request to get block index.
        /// </summary>
        /// <param name="command">Get command.</param>
        /// <param name="response">Response.</param>
        public virtual void GetBlockIndexResponse(AlmeLixCommand command, BlockIndexProperty response)
        {
            // A get reply carries the property object itself as the response and passes it
            // straight into the args.
            if (BlockIndexEvent != null)
                BlockIndexEvent(this, new BlockIndexEventArgs(command, response));
        }

        /// <summary>
        /// Returns a Nack response to a request to get block index.
        /// </summary>
        /// <param name="command">Get command.</param>
        /// <param name="response">Nack response.</param>
        public virtual void GetBlockIndexFailed(AlmeLixCommand command, NackResponse response)
        {
            // A failed get of the block index raises the same BlockIndexEvent as a successful one.
            if (BlockIndexEvent != null)
                BlockIndexEvent(this, new BlockIndexEventArgs(command, response));
        }

        /// <summary>
        /// Returns the results of a request to get block count.
        /// </summary>
        /// <param name="command">Get command.</param>
        /// <param name="response">Response.</param>
        public virtual void GetBlockCountResponse(AlmeLixCommand command, BlockCountProperty response)
        {
            // A get of the block count passes the property straight through as its response.
            if (BlockCountEvent != null)
                BlockCountEvent(this, new BlockCountEventArgs(command, response));
        }

        /// <summary>
        /// Returns a Nack response indicating a request to get block count failed.
        /// </summary>
        /// <param name="command">Get command.</param>
        /// <param name="response">Nack response</param>
        public virtual void GetBlockCountFailed(AlmeLixCommand command, NackResponse response)
        {
            // A failed get of the block count is reported on BlockCountEvent.
            if (BlockCountEvent != null)
                BlockCountEvent(this, new BlockCountEventArgs(command, response));
        }

        /// <summary>
        /// Returns the results of a request to get block data.
        /// </summary>
        /// <param name="command">Get command.</param>
        /// <param name="response">Response.</param>
        public virtual void GetBlockDataResponse(AlmeLixCommand command, BlockDataProperty response)
        {
            // A get of the block data passes the property straight through as its response.
            if (BlockDataEvent != null)
                BlockDataEvent(this, new BlockDataEventArgs(command, response));
        }

        /// <summary>
        /// Returns a Nack response indicating that the request to get block data failed.
        /// </summary>
        /// <param name="command">Get command.</param>
        /// <param name="response">Nack response.</param>
        public virtual void GetBlockDataFailed(AlmeLixCommand command, NackResponse response)
        {
            // A failed get of the block data is reported on BlockDataEvent.
            if (BlockDataEvent != null)
                BlockDataEvent(this, new BlockDataEventArgs(command, response));
        }

        /// <summary>
        /// Returns a Response to a request to set block index.
        /// </summary>
        /// <param name="command">Set command.</param>
        /// <param name="response">Response</param>
        public virtual void SetBlockIndexResponse(AlmeLixCommand command, SetPropertyResponse response)
        {
            // Set replies raise no HF-specific event. They share the general set-property
            // notification with every other property.
            OnSetPropertyResponse(command, response);
        }

        /// <summary>
        /// returns a nack response for a request to set block index.
        /// </summary>
        /// <param name="command">Set command.</param>
        /// <param name="response">Nack response.</param>
        public virtual void SetBlockIndexFailed(AlmeLixCommand command, NackResponse response)
        {
            // A failed set goes to the shared set-property failure path, not to BlockIndexEvent.
            OnSetPropertyFailed(command, response);
        }

        /// <summary>
        /// Returns a Response to a request to set block count.
        /// </summary>
        /// <param name="command">Set command.</param>
        /// <param name="response">Response/</param>
        public virtual void SetBlockCountResponse(AlmeLixCommand command, SetPropertyResponse response)
        {
            // A successful set of the block count goes through the shared set-property
            // notification.
            OnSetPropertyResponse(command, response);
        }

        /// <summary>
        /// returns a nack response for a request to set block count.
        /// </summary>
        /// <param name="command">Set command.</param>
        /// <param name="response">Nack response.</param>
        public virtual void SetBlockCountFailed(AlmeLixCommand command, NackResponse response)
        {
            // A failed set of the block count goes through the shared failure path.
            OnSetPropertyFailed(command, response);
        }

        /// <summary>
        /// Returns a Response to a request to set block data.
        /// </summary>
        /// <param name="command">Set command.</param>
        /// <param name="response">Response</param>
        public virtual void SetBlockDataResponse(AlmeLixCommand command, SetPropertyResponse response)
        {
            // A successful set of the block data goes through the shared set-property
            // notification.
            OnSetPropertyResponse(command, response);
        }

        /// <summary>
        /// returns a nack response for a request to set block data.
        /// </summary>
        /// <param name="command">Set command.</param>
        /// <param name="response">Nack response.</param>
        public virtual void SetBlockDataFailed(AlmeLixCommand command, NackResponse response)
        {
            // A failed set of the block data goes through the shared failure path.
            OnSetPropertyFailed(command, response);
        }

        #endregion
    }
}
