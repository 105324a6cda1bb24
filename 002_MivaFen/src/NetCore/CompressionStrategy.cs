namespace MivaFen.NetCore {
    /// <summary>
    /// Three consecutive values from 0, so default(CompressionStrategy) is Default.
    /// </summary>
    internal enum CompressionStrategy {
        Default = 0,
        Filtered = 1,
        HuffmanOnly = 2,
    }
}
