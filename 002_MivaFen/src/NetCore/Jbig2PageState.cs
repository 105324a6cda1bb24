namespace MivaFen.NetCore {
    /// <summary>
    /// Values run 0 to 4 with no gap, so default(Jbig2PageState) is Free.
    /// </summary>
    internal enum Jbig2PageState {
        Free = 0,
        New = 1,
        Complete = 2,
        Returned = 3,
        Released = 4,
    }
}
