namespace MivaFen.NetCore {
    /// <summary>
    /// Values 0 to 4 without a gap, so default(FormContext) is syncObjectToken.
    /// </summary>
    internal enum FormContext {
        syncObjectToken = 0,
        optionsList = 1,
        lockToken =  2,
        timerSet = 3,
        wrapperToken = 4,
    }
}
