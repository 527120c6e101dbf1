using AlmeLix.Utilities;
using AlmeLix.Responses;
using AlmeLix.Commands;
using AlmeLix.Properties;

namespace AlmeLix.Core
{
	/// <summary>
	/// This class implements commands associated with a High-Frequency (HF) class tag reader.
	/// </summary>
	public partial class AlmeLixHfApi : AlmeLixCoreApi, IHfResponseHandler
	{
		/// <summary>
		/// This is the constructor for the AlmeLixHfApi class.
		/// </summary>
		/// <param name="session">The session object allocated by the user.</param>
		public AlmeLixHfApi(AlmeLixSession session) : base(session)
		{
			// Registers the block commands with the response types used to parse their replies;
			// LOCK_BLOCK replies are parsed only as a plain AlmeLixResponse.
			AddSupportedCommand(CommandIdentifier.READ_BLOCK, typeof(ReadBlockResponse));
            AddSupportedCommand(CommandIdentifier.READ_BLOCKS, typeof(ReadBlocksResponse));
            AddSupportedCommand(CommandIdentifier.WRITE_BLOCK, typeof(WriteBlockResponse));
			AddSupportedCommand(CommandIdentifier.WRITE_BLOCKS, typeof(WriteBlocksResponse));
            AddSupportedCommand(CommandIdentifier.LOCK_BLOCK, typeof(AlmeLixResponse));
			// Registers the HF properties so get replies are parsed into their typed property
			// classes.
			AddSupportedProperty(PropertyIdentifier.BlockIndex, typeof(BlockIndexProperty));
			AddSupportedProperty(PropertyIdentifier.BlockData, typeof(BlockDataProperty));
			AddSupportedProperty(PropertyIdentifier.BlockCount, typeof(BlockCountProperty));
		}

		/// <summary>
		/// This event is triggered when a CI_GET_BLOCK_INDEX command has completed.
		/// </summary>
		public event BlockIndexEventHandler BlockIndexEvent;
		
		/// <summary>
		/// This event is triggered when a CI_GET_BLOCK_COUNT command has completed.
		/// </summary>
		public event BlockCountEventHandler BlockCountEvent;
		
		/// <summary>
		/// This event is triggered when a CI_GET_BLOCK_DATA command has completed.
		/// </summary>
		public event BlockDataEventHandler BlockDataEvent;

		/// <summary>
		/// This event is triggered when a CI_GET_TAG_INFO command has completed.
		/// </summary>
		public event GetTagInfoEventHandler GetTagInfoEvent;

		/// <summary>
		/// This event is triggered when a CI_READ_BLOCK command has completed.
		/// </summary>
		public event ReadBlockEventHandler ReadBlockEvent;

		/// <summary>
		/// This event is triggered when a CI_READ_BLOCKS command has completed.
		/// </summary>
		public event ReadBlocksEventHandler ReadBlocksEvent;

		/// <summary>
		/// This event is triggered when a CI_WRITE_BLOCK command has completed.
		/// </summary>
		public event WriteBlockEventHandler WriteBlockEvent;

		/// <summary>
		/// This event is triggered when a CI_WRITE_BLOCKS command has completed.
		/// </summary>
		public event WriteBlocksEventHandler WriteBlocksEvent;

		#region Tag vs stand-alone commands

		/// <summary>
		/// This command reads the specified block from a HF tag.
		/// </summary>
		/// <param name="tag">The tag object that contains the tag identifier.</param>
		/// <param name="blockIndex">The 0-based index of the data block to read.</param>
		/// <returns>The send status of the request.</returns>
		public SendStatus ReadBlock(RfidTag tag, byte blockIndex)
		{
			// The overloads without a handler pass this object, so replies are raised through this
			// class's events.
			return ReadBlock(tag, blockIndex, this);
		}

		/// <summary>
		/// This command reads the specified block from a HF tag.
		/// </summary>
		/// <param name="tag">The tag object that contains the tag identifier.</param>
		/// <param name="blockIndex">The 0-based index of the data block to read.</param>
		/// <param name="handler">This parameter specifies the object to handler responses.</param>
		/// <returns>The send status of the request.</returns>
		public SendStatus ReadBlock(RfidTag tag, byte blockIndex, IHfResponseHandler handler)
		{
			SendStatus status = null;
			// Validation failures return a failed status without sending anything; the handler is
			// never called in that case.
			if(tag == null || tag.TagIdLength <= 0)
			{
                status = new SendStatus(CommandIdentifier.READ_BLOCK, false);
				status.Message = "CI_READ_BLOCK failed. No tag specified";
				return status;
			}
			// The tag id is read in least-significant-byte-first order for the command, then the
			// caller's byte order is restored, so the tag object is left as it was found.
			Endianness order = tag.ByteOrder;
			tag.ByteOrder = Endianness.Lsb;
			byte[] tagId = tag.Data;
			ReadBlockCommand command = new ReadBlockCommand(tagId, blockIndex);
			// Restore before sending so the caller's tag is unchanged even if SendCommand throws.
			tag.ByteOrder = order;
			return SendCommand(command, handler);
		}

		/// <summary>
		/// This command reads the specified range of blocks from a HF tag.
		/// </summary>
		/// <param name="tag">The tag object that contains the tag identifier.</param>
		/// <param name="blockIndex">The 0-based index of the first data block to read.</param>
		/// <param name="blockCount">The number of data blocks to read (usually starting at blockIndex.)</param>
		/// <returns>The send status of the request.</returns>
		public SendStatus ReadBlocks(RfidTag tag, byte blockIndex, byte blockCount)
		{
			return ReadBlocks(tag, blockIndex, blockCount, this);
		}

		/// <summary>
		/// This command reads the specified range of blocks from a HF tag.
		/// </summary>
		/// <param name="tag">The tag object that contains the tag identifier.</param>
		/// <param name="blockIndex">The 0-based index of the first data block to read.</param>
		/// <param name="blockCount">The number of data blocks to read (usually starting at blockIndex.)</param>
		/// <param name="handler">This parameter specifies the object to handler responses.</param>
		/// <returns>The send status of the request.</returns>
		public SendStatus ReadBlocks(RfidTag tag, byte blockIndex, byte blockCount, IHfResponseHandler handler)
		{
			SendStatus status = null;
			// Same guard as ReadBlock: a null tag or a zero-length id is rejected before any
			// byte-order change.
			if(tag == null || tag.TagIdLength <= 0)
			{
                status = new SendStatus(CommandIdentifier.READ_BLOCKS, false);
				status.Message = "CI_READ_BLOCKS failed. No tag specified";
				return status;
			}
			// Same temporary switch to Lsb as in ReadBlock; blockCount is passed through
			// unchecked.
			Endianness order = tag.ByteOrder;
			tag.ByteOrder = Endianness.Lsb;
			byte[] tagId = tag.Data;
			ReadBlocksCommand command = new ReadBlocksCommand(tagId, blockIndex, blockCount);
			tag.ByteOrder = order;
			return SendCommand(command, handler);
		}

		/// <summary>
		/// This command writes the specified block to a HF tag.
		/// </summary>
		/// <param name="tag">The tag object that contains the tag identifier.</param>
		/// <param name="blockIndex">The 0-based index of the first data block to write.</param>
		/// <param name="block">A byte array that contains the data for the blocks to be written.</param>
		/// <returns>The send status of the request.</returns>
		public SendStatus WriteBlock(RfidTag tag, byte blockIndex, CByteArray block)
		{
			return WriteBlock(tag, blockIndex, block, this);
		}

		/// <summary>
		/// This command writes the specified block to a HF tag.
		/// </summary>
		/// <param name="tag">The tag object that contains the tag identifier.</param>
		/// <param name="blockIndex">The 0-based index of the first data block to write.</param>
		/// <param name="block">A byte array that contains the data for the blocks to be written.</param>
		/// <param name="handler">This parameter specifies the object to handler responses.</param>
		/// <returns>The send status of the request.</returns>
		public SendStatus WriteBlock(RfidTag tag, byte blockIndex, CByteArray block, IHfResponseHandler handler)
		{
			SendStatus status = null;
			if(tag == null || tag.TagIdLength <= 0)
			{
				status = new SendStatus(CommandIdentifier.WRITE_BLOCK, false);
				status.Message = "CI_WRITE_BLOCK failed. No tag specified";
				return status;
			}
			// Empty block data is rejected locally rather than sent to the reader.
			if(block == null || block.Length <= 0)
			{
				status = new SendStatus(CommandIdentifier.WRITE_BLOCK, false);
				status.Message = "CI_WRITE_BLOCK failed. No block data specified";
				return status;
			}
			// The tag is checked first, so a missing tag is reported even when the block data is
			// also missing.
			Endianness order = tag.ByteOrder;
			tag.ByteOrder = Endianness.Lsb;
			byte[] tagId = tag.Data;
			byte[] data = block.Data;
			WriteBlockCommand command = new WriteBlockCommand(tagId, blockIndex, data);
			tag.ByteOrder = order;
			return SendCommand(command, handler);
		}

		/// <summary>
		/// This command writes the specified blocks to a HF tag.
		/// </summary>
		/// <param name="tag">The tag object that contains the tag identifier.</param>
		/// <param name="blockIndex">The 0-based index of the first data block to write.</param>
		/// <param name="blockCount">The number of data blocks to write (usually starting at blockIndex.)</param>
		/// <param name="blocks">A byte array that contains the data for the blocks to be written.</param>
		/// <returns>The send status of the request.</returns>
		public SendStatus WriteBlocks(RfidTag tag, byte blockIndex, byte blockCount, CByteArray blocks)
		{
			return WriteBlocks(tag, blockIndex, blockCount, blocks, this);
		}

		/// <summary>
		/// This command writes the specified blocks to a HF tag.
		/// </summary>
		/// <param name="tag">The tag object that contains the tag identifier.</param>
		/// <param name="blockIndex">The 0-based index of the first data block to write.</param>
		/// <param name="blockCount">The number of data blocks to write (usually starting at blockIndex.)</param>
		/// <param name="blocks">A byte array that contains the data for the blocks to be written.</param>
		/// <param name="handler">This parameter specifies the object to handler responses.</param>
		/// <returns>The send status of the request.</returns>
		public SendStatus WriteBlocks(RfidTag tag, byte blockIndex, byte blockCount, CByteArray blocks, IHfResponseHandler handler)
		{
			SendStatus status = null;
			if(tag == null || tag.TagIdLength <= 0)
			{
				status = new SendStatus(CommandIdentifier.WRITE_BLOCKS, false);
				status.Message = "CI_WRITE_BLOCKS failed. No tag specified";
				return status;
			}
			// blockCount is not checked against the length of blocks; the command receives both as
			// given.
			if(blocks == null || blocks.Length <= 0)
			{
				status = new SendStatus(CommandIdentifier.WRITE_BLOCKS, false);
				status.Message = "CI_WRITE_BLOCKS failed. No block data specified";
				return status;
			}
			// Byte order is switched to Lsb only while the tag id is read, then restored before
			// the send.
			Endianness order = tag.ByteOrder;
			tag.ByteOrder = Endianness.Lsb;
			byte[] tagId = tag.Data;
			byte[] data = blocks.Data;
			WriteBlocksCommand command = new WriteBlocksCommand(tagId, blockIndex, blockCount, data);
			tag.ByteOrder = order;
			return SendCommand(command, handler);
		}
		#endregion

		#region Stand-alone Property commands
		/// <summary>
		/// This command retrieves the contents of the data block index property of the reader.
		/// </summary>
		/// <returns>The send status of the request.</returns>
		public SendStatus GetBlockIndex()
		{
			return GetBlockIndex(this);
		}

		/// <summary>
		/// This command retrieves the contents of the data block index property of the reader.
		/// </summary>
		/// <param name="handler">This parameter specifies the object to handler responses.</param>
		/// <returns>The send status of the request.</returns>
		public SendStatus GetBlockIndex(IHfResponseHandler handler)
		{
			return GetProperty(PropertyIdentifier.BlockIndex, handler);
		}

		/// <summary>
		/// This command retrieves the contents of the data block count property of the reader.
		/// </summary>
		/// <returns>The send status of the request.</returns>
		public SendStatus GetBlockCount()
		{
			return GetBlockCount(this);
		}

		/// <summary>
		/// This command retrieves the contents of the data block count property of the reader.
		/// </summary>
		/// <param name="handler">This parameter specifies the object to handler responses.</param>
		/// <returns>The send status of the request.</returns>
		public SendStatus GetBlockCount(IHfResponseHandler handler)
		{
			return GetProperty(PropertyIdentifier.BlockCount, handler);
		}

		/// <summary>
		/// This command retrieves the contents of the data block property of the reader.
		/// </summary>
		/// <returns>The send status of the request.</returns>
		public SendStatus GetBlockData()
		{
			return GetBlockData(this);
		}

		/// <summary>
		/// This command retrieves the contents of the data block property of the reader.
		/// </summary>
		/// <param name="handler">This parameter specifies the object to handler responses.</param>
		/// <returns>The send status of the request.</returns>
		public SendStatus GetBlockData(IHfResponseHandler handler)
		{
			return GetProperty(PropertyIdentifier.BlockData, handler);
		}

		/// <summary>
		/// This command sets the value of the block index specified as a parameter.
		/// </summary>
		/// <param name="blockIndex">The 0-based index of the first data block to write.</param>
		/// <returns>The send status of the request.</returns>
		public SendStatus SetBlockIndex(byte blockIndex)
		{
			return SetBlockIndex(blockIndex, this);
		}

		/// <summary>
		/// This command sets the value of the block index specified as a parameter.
		/// </summary>
		/// <param name="blockIndex">The 0-based index of the first data block to write.</param>
		/// <param name="handler">This parameter specifies the object to handler responses.</param>
		/// <returns>The send status of the request.</returns>
		public SendStatus SetBlockIndex(byte blockIndex, IHfResponseHandler handler)
		{
			return SetProperty(PropertyIdentifier.BlockIndex, blockIndex, handler);
		}

		/// <summary>
		/// This command sets the value of the block count specified as a parameter.
		/// </summary>
		/// <param name="blockCount">The number of data blocks to write (usually starting at blockIndex.)</param>
		/// <returns>The send status of the request.</returns>
		public SendStatus SetBlockCount(byte blockCount)
		{
			return SetBlockCount(blockCount, this);
		}

		/// <summary>
		/// This command sets the value of the block count specified as a parameter.
		/// </summary>
		/// <param name="blockCount">The number of data blocks to write (usually starting at blockIndex.)</param>
		/// <param name="handler">This parameter specifies the object to handler responses.</param>
		/// <returns>The send status of the request.</returns>
		public SendStatus SetBlockCount(byte blockCount, IHfResponseHandler handler)
		{
			return SetProperty(PropertyIdentifier.BlockCount, blockCount, handler);
		}

		/// <summary>
		/// This command sets the value of the block data specified as a parameter.
		/// </summary>
		/// <param name="blockData">The data to be written.</param>
		/// <returns>The send status of the request.</returns>
		public SendStatus SetBlockData(CByteArray blockData)
		{
			return SetBlockData(blockData, this);
		}

		/// <summary>
		/// This command sets the value of the block data specified as a parameter.
		/// </summary>
		/// <param name="blockData">The data to be written.</param>
		/// <param name="handler">This parameter specifies the object to handler responses.</param>
		/// <returns>The send status of the request.</returns>
		public SendStatus SetBlockData(CByteArray blockData, IHfResponseHandler handler)
		{
			SendStatus status = null;
			// The failure status carries SET_PROPERTY as its command identifier because block data
			// is set through the generic property command.
			if(blockData == null || blockData.Length <= 0)
			{
				status = new SendStatus(CommandIdentifier.SET_PROPERTY, false);
				status.Message = "SetBlockDataAsync failed. No block data specified";
				return status;
			}
			return SetProperty(PropertyIdentifier.BlockData, blockData, handler);
		}
		#endregion

		#region IHfResponseHandler members
		/// <summary>
		/// Success and nack both raise the same event; handlers tell them apart through the event
		/// args.
		/// </summary>
		public virtual void GetTagInfoResponse(AlmeLixCommand command, GetTagInfoResponse response)
		{
			if(GetTagInfoEvent != null)
			{
				GetTagInfoEvent(this, new GetTagInfoEventArgs(command, response));	
			}
		}

		public virtual void GetTagInfoFailed(AlmeLixCommand command, NackResponse response)
		{
			if(GetTagInfoEvent != null)
			{
				GetTagInfoEvent(this, new GetTagInfoEventArgs(command, response));	
			}
		}
		public virtual void ReadBlockResponse(AlmeLixCommand command, ReadBlockResponse response)
		{
			if(ReadBlockEvent != null)
			{
				ReadBlockEvent(this, new ReadBlockEventArgs(command, response));
			}
		}

		public virtual void ReadBlockFailed(AlmeLixCommand command, NackResponse response)
		{
			if(ReadBlockEvent != null)
			{
				ReadBlockEvent(this, new ReadBlockEventArgs(command, response));
			}
		}
		
		public virtual void ReadBlocksResponse(AlmeLixCommand command, ReadBlocksResponse response)
		{
			if(ReadBlocksEvent != null)
			{
				ReadBlocksEvent(this, new ReadBlocksEventArgs(command, response));
			}
		}

		public virtual void ReadBlocksFailed(AlmeLixCommand command, NackResponse response)
		{
			if(ReadBlocksEvent != null)
			{
				ReadBlocksEvent(this, new ReadBlocksEventArgs(command, response));
			}
		}

		public virtual void WriteBlockResponse(AlmeLixCommand command, WriteBlockResponse response)
		{
			if(WriteBlockEvent != null)
			{
				WriteBlockEvent(this, new WriteBlockEventArgs(command, response));
			}
		}

		public virtual void WriteBlockFailed(AlmeLixCommand command, NackResponse response)
		{
			if(WriteBlockEvent != null)
			{
				WriteBlockEvent(this, new WriteBlockEventArgs(command, response));
			}
		}

		public virtual void WriteBlocksResponse(AlmeLixCommand command, WriteBlocksResponse response)
		{
			if(WriteBlocksEvent != null)
			{
				WriteBlocksEvent(this, new WriteBlocksEventArgs(command, response));
			}
		}

		public virtual void WriteBlocksFailed(AlmeLixCommand command, NackResponse response)
		{
			if(WriteBlocksEvent != null)
			{
				WriteBlocksEvent(this, new WriteBlocksEventArgs(command, response));
			}
		}

		public virtual void GetBlockIndexResponse(AlmeLixCommand command, BlockIndexProperty response)
		{
			if(BlockIndexEvent != null)
			{
				BlockIndexEvent(this, new BlockIndexEventArgs(command, response));
			}
		}

		public virtual void GetBlockIndexFailed(AlmeLixCommand command, NackResponse response)
		{
			if(BlockIndexEvent != null)
			{
				BlockIndexEvent(this, new BlockIndexEventArgs(command, response));
			}
		}

		public virtual void GetBlockCountResponse(AlmeLixCommand command, BlockCountProperty response)
		{
			if(BlockCountEvent != null)
			{
				BlockCountEvent(this, new BlockCountEventArgs(command, response));
			}
		}

		public virtual void GetBlockCountFailed(AlmeLixCommand command, NackResponse response)
		{
			if(BlockCountEvent != null)
			{
				BlockCountEvent(this, new BlockCountEventArgs(command, response));
			}
		}

		public virtual void GetBlockDataResponse(AlmeLixCommand command, BlockDataProperty response)
		{
			if(BlockDataEvent != null)
			{
				BlockDataEvent(this, new BlockDataEventArgs(command, response));
			}
		}

		public virtual void GetBlockDataFailed(AlmeLixCommand command, NackResponse response)
		{
			if(BlockDataEvent != null)
			{
				BlockDataEvent(this, new BlockDataEventArgs(command, response));
			}
		}

		/// <summary>
		/// Set replies for block properties have no dedicated events and go to the shared
		/// set-property handling.
		/// </summary>
		public virtual void SetBlockIndexResponse(AlmeLixCommand command, SetPropertyResponse response)
		{
			OnSetPropertyResponse(command, response);
		}

		public virtual void SetBlockIndexFailed(AlmeLixCommand command, NackResponse response)
		{
			OnSetPropertyFailed(command, response);
		}

		public virtual void SetBlockCountResponse(AlmeLixCommand command, SetPropertyResponse response)
		{
			OnSetPropertyResponse(command, response);
		}

		public virtual void SetBlockCountFailed(AlmeLixCommand command, NackResponse response)
		{
			OnSetPropertyFailed(command, response);
		}

		public virtual void SetBlockDataResponse(AlmeLixCommand command, SetPropertyResponse response)
		{
			OnSetPropertyResponse(command, response);
		}

		public virtual void SetBlockDataFailed(AlmeLixCommand command, NackResponse response)
		{
			OnSetPropertyFailed(command, response);
		}
		#endregion
	}
}
