namespace MivaFen.NetCore {
    /// <summary>
    /// Two values only, so default(CompressionMode) is Compress.
    /// </summary>
    internal enum CompressionMode {
        Compress = 0,
        Decompress = 1,
    }
}
