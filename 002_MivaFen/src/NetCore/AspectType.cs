namespace MivaFen.NetCore {
    /// <summary>
    /// Same values as Jbig2PageState up to Returned (3). Converting between the two needs an
    /// explicit cast that keeps the number, so Released (4) becomes an unnamed AspectType.
    /// </summary>
    internal enum AspectType {
        syncObjectToken = 0,
        optionsList = 1,
        lockToken = 2,
        timerSet = 3,
    }
}
