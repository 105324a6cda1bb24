namespace MivaFen.NetCore
{
    /// <summary>
    /// Plain holders with public fields so the JPEG decoder can read and write them directly.
    /// </summary>
    internal class JpegComponent
    {
        internal int id;
        internal int horizontalSampling;
        internal int verticalSampling;
        internal int quantTableIndex;
        internal int dcPrediction;
    }

    internal class JpegScan
    {
        internal int componentCount;
        internal int spectralStart;
        internal int spectralEnd;
        internal int successiveApproximationHigh;
        internal int successiveApproximationLow;

        /// <summary>
        /// These three arrays each hold four entries, one per index 0 to 3.
        /// </summary>
        internal bool[] componentInScan = new bool[4];
        internal int[] dcTableIndex = new int[4];
        internal int[] acTableIndex = new int[4];
    }

    internal class HuffmanTable
    {
        /// <summary>
        /// Each array has 17 entries, apart from the last one, which has 256.
        /// </summary>
        internal int[] valueOffset = new int[17];
        internal short[] firstCode = new short[17];
        internal short[] codeCount = new short[17];
        internal int[] values = new int[256];
    }
}
