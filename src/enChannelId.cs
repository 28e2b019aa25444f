namespace weldatix.qmaze
{
    /// <summary>
    /// The store the build ships to; its name is the analytics channel.
    /// </summary>
    public enum enChannelId
    {
        TapTap
    }
}
