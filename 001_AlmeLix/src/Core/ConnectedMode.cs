namespace AlmeLix.Core
{
    /// <summary>
    /// Values are the device's numeric codes; 2 is unused.
    /// </summary>
    public enum ConnectedMode : int
    {
        REACTIVE = 1,    // store entries in memory
        TAGID = 3,    // output tagid packets
        READ_BLOCK = 4,
        WRITE_BLOCK = 5,
        READ_BLOCKS = 6
    }
}
