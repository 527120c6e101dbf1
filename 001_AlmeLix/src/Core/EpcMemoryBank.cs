namespace AlmeLix.Core
{
    /// <summary>
    /// Numbers are the standard EPC Gen2 bank codes, 0 to 3.
    /// </summary>
    public enum EpcMemoryBank : int
    {
        /// <summary>
        /// Reserved memory bank containing Kill and Access passwords.
        /// </summary>
        Reserved = 0,
        /// <summary>
        /// EPC memory bank containing the tag ID and related data.
        /// </summary>
        Epc = 1,
        /// <summary>
        /// TID memory bank containing product information.
        /// </summary>
        Tid = 2,
        /// <summary>
        /// User memory bank containing user data.
        /// </summary>
        User = 3
    }
}
