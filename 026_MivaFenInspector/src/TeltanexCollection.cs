namespace MivaFen.Inspector {
    /// <summary>
    /// Unlike TeltanexAspectDesigner this enum is public. Its values run 0 to 2, with 0 as the
    /// default.
    /// </summary>
    public enum TeltanexCollection {
        firstContainer = 0,
        activeAddress = 1,
        userDataDisposed = 2,
    }
}
