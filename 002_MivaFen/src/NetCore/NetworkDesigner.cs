namespace MivaFen.NetCore {
    /// <summary>
    /// Three consecutive values from 0, so default(NetworkDesigner) is syncObjectToken.
    /// </summary>
    internal enum NetworkDesigner {
        syncObjectToken = 0,
        optionsList = 1,
        lockToken = 2,
    }
}
