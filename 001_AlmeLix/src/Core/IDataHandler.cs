namespace AlmeLix.Core
{
    /// <summary>
    /// Receiver for raw incoming bytes; len gives how many bytes of data are valid.
    /// </summary>
    public interface IDataHandler
    {
        /// <summary>
        /// Called when data is received from a connected device.
        /// </summary>
        /// <param name="data">The buffer containing the data.</param>
        /// <param name="len">The length of the buffer.</param>
        void OnDataReceived(byte[] data, int len);
    }
}
