namespace MivaFen.NetCore {
    /// <summary>
    /// Numbering skips 7, so casting 7 gives an unnamed value. nodeToken is 8.
    /// </summary>
    internal enum DirectoryProvider {
        syncObjectToken = 0,
        optionsList = 1,
        lockToken = 2,
        timerSet = 3,
        wrapperToken = 4,
        windowToken = 5,
        sessionCollection = 6,
        nodeToken = 8,
    }
}
