namespace MivaFen.NetCore {
    /// <summary>
    /// Two values only, so default(Deployment) is syncObjectToken.
    /// </summary>
    internal enum Deployment {
        syncObjectToken = 0,
        optionsList = 1,
    }
}
