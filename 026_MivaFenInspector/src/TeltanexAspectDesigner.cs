namespace MivaFen.Inspector {
    /// <summary>
    /// This has the same three values as TeltanexCollection, but it is a distinct type that needs a
    /// cast to convert.
    /// </summary>
    internal enum TeltanexAspectDesigner {
        firstContainer = 0,
        activeAddress = 1,
        userDataDisposed = 2,
    }
}
