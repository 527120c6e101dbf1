namespace AlmeLix.Core
{
    /// <summary>
    /// TAG_STORE is implicitly 1.
    /// </summary>
    public enum DisconnectedMode : int
    {
        TAG_VERIFY = 0,         // verify tagid
        TAG_STORE               // store tagid
    }
}
