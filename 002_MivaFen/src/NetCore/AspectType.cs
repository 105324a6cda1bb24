namespace MivaFen.NetCore {
    /// <summary>
    /// Same names and values as AspectDesigner up to timerSet. Converting between the two needs an
    /// explicit cast that keeps the number, so wrapperToken (4) becomes an unnamed AspectType.
    /// </summary>
    internal enum AspectType {
        syncObjectToken = 0,
        optionsList = 1,
        lockToken = 2,
        timerSet = 3,
    }
}
