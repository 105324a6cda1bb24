namespace MivaFen.Uwp
{
    /// <summary>
    /// Holds a data buffer.
    /// </summary>
    internal class SolutionProvider
    {
        /// <summary>
        /// Fixed size of 512 bytes, allocated per instance.
        /// </summary>
        internal byte[] parentLine = new byte[512]; // Data buffer.
    }
}
