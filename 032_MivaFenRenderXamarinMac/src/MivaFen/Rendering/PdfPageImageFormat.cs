namespace MivaFen.Rendering
{
    /// <summary>
    /// Specifies image types that can be generated.
    /// </summary>
    public enum PdfPageImageFormat
    {
        /// <summary>
        /// Tiff Image.
        /// </summary>
        Tiff = 0,

        /// <summary>
        /// Tiff Zip compressed Image.
        /// </summary>
        TiffZipCompressed = 1,

        /// <summary>
        /// Tiff Lzw compressed Image.
        /// </summary>
        TiffLzwCompressed = 2,

        /// <summary>
        /// Png Image.
        /// </summary>
        Png = 3,

        /// <summary>
        /// Raw data in the specified format.
        /// </summary>
        Raw = 4,
    }
}
