namespace MivaFen.Wpf
{
    /// <summary> Holds the data bytes and the error correction bytes of one block.</summary>
    internal sealed class BlockPair
    {
        private ByteArray dataBytes;
        private ByteArray errorCorrectionBytes;

        /// <summary> Initializes a new instance of the <see cref="BlockPair"/> class.</summary>
        /// <param name="dataBytes">data bytes of the block.</param>
        /// <param name="errorCorrectionBytes">error correction bytes of the block.</param>
        internal BlockPair(ByteArray dataBytes, ByteArray errorCorrectionBytes)
        {
            // The given arrays are kept by reference, so later changes to them show through this
            // pair.
            this.dataBytes = dataBytes;
            this.errorCorrectionBytes = errorCorrectionBytes;
        }

        internal ByteArray GetDataBytes()
        {
            return dataBytes;
        }

        internal ByteArray GetErrorCorrectionBytes()
        {
            return errorCorrectionBytes;
        }
    }
}
