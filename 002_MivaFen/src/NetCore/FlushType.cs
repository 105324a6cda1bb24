namespace MivaFen.NetCore {
    /// <summary>
    /// Values 0 to 4 without a gap, so default(FlushType) is None.
    /// </summary>
    internal enum FlushType {
        None = 0,
        Partial = 1,
        Sync =  2,
        Full = 3,
        Finish = 4,
    }
}
