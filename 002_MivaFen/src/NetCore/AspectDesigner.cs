namespace MivaFen.NetCore {
    /// <summary>
    /// Values run 0 to 4 with no gap, so default(AspectDesigner) is syncObjectToken.
    /// </summary>
    internal enum AspectDesigner {
        syncObjectToken = 0,
        optionsList = 1,
        lockToken = 2,
        timerSet = 3,
        wrapperToken = 4,
    }
}
