using AlmeLix.Commands;
using AlmeLix.Core;
using AlmeLix.Properties;
using AlmeLix.Responses;
using AlmeLix.Utilities;

namespace AlmeLix.Core
{
    /// <summary>
    /// A class used to perform HF commands.
    /// </summary>
    public partial class AlmeLixHfApi : AlmeLixCoreApi, IHfResponseHandler
    {
        #region Public Methods
        //------------------------------------------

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
            // Sent as SetBlockData(CByteArray) sends; null or empty args are refused there.
            return SetBlockData(args != null ? new CByteArray(args) : null, handler);
        }
        #endregion
    }
}
