/*
 * Extends IResponseHandler with callbacks for block-level tag operations and block-related
 * properties. Each operation has a paired success and failure method. Command classes such as
 * ReadBlocksCommand cast the general handler to this interface, then call the Failed method for a
 * NackResponse and the Response method for the matching reply type.
 */
using AlmeLix.Commands;
using AlmeLix.Responses;
using AlmeLix.Properties;

namespace AlmeLix.Core
{
    public interface IHfResponseHandler : IResponseHandler
    {
        void GetTagInfoResponse(AlmeLixCommand command, GetTagInfoResponse response);
        void GetTagInfoFailed(AlmeLixCommand command, NackResponse response);

        void ReadBlockResponse(AlmeLixCommand command, ReadBlockResponse response);
        void ReadBlockFailed(AlmeLixCommand command, NackResponse response);

        void ReadBlocksResponse(AlmeLixCommand command, ReadBlocksResponse response);
        void ReadBlocksFailed(AlmeLixCommand command, NackResponse response);

        void WriteBlockResponse(AlmeLixCommand command, WriteBlockResponse response);
        void WriteBlockFailed(AlmeLixCommand command, NackResponse response);

        void WriteBlocksResponse(AlmeLixCommand command, WriteBlocksResponse response);
        void WriteBlocksFailed(AlmeLixCommand command, NackResponse response);

        /// <summary>
        /// Property reads deliver the parsed property object itself as the response.
        /// </summary>
        void GetBlockIndexResponse(AlmeLixCommand command, BlockIndexProperty response);
        void GetBlockIndexFailed(AlmeLixCommand command, NackResponse response);

        void GetBlockCountResponse(AlmeLixCommand command, BlockCountProperty response);
        void GetBlockCountFailed(AlmeLixCommand command, NackResponse response);

        void GetBlockDataResponse(AlmeLixCommand command, BlockDataProperty response);
        void GetBlockDataFailed(AlmeLixCommand command, NackResponse response);

        /// <summary>
        /// Property writes get only a SetPropertyResponse confirmation; the new value is not passed
        /// back through these callbacks.
        /// </summary>
        void SetBlockIndexResponse(AlmeLixCommand command, SetPropertyResponse response);
        void SetBlockIndexFailed(AlmeLixCommand command, NackResponse response);

        void SetBlockCountResponse(AlmeLixCommand command, SetPropertyResponse response);
        void SetBlockCountFailed(AlmeLixCommand command, NackResponse response);

        void SetBlockDataResponse(AlmeLixCommand command, SetPropertyResponse response);
        void SetBlockDataFailed(AlmeLixCommand command, NackResponse response);
    }
}
