namespace MivaFen.Imaging.Tiff
{
    /// <summary>
    /// Represents a type of <see cref="PdfImageEncodeException"/> exception, that is thrown when image encoding fails.
    /// </summary>
    public class TiffEncodeException : PdfImageEncodeException
    {
        int uriMap;

        /// <summary>
        /// Initializes a new instance of the <see cref="TiffEncodeException"/> class with a specified error message.
        /// </summary>
        /// <param name="message">The message that describes the error.</param>
        /// <param name="frameCount">Total frame count in the image.</param>
        public TiffEncodeException(string message, int frameCount) : base(message)
        {
            // This holds the frame count exactly as passed to the constructor.
            uriMap = frameCount;
        }

        /// <summary>
        /// Gets number of frames that failed to encode.
        /// </summary>
        public int FrameCount
        {
            get
            {
                return uriMap;
            }
        }
    }
}
