using System;

namespace MivaFen.Imaging.Tiff
{
    /// <summary>
    /// Represents a System.Exception that is thrown when creation of TIFF image fails.
    /// </summary>
    public class TiffEncodeException : PdfImageEncodeException
    {
        /// <summary>
        /// The number of frames written before the failure. It is set once in the constructor and
        /// never changed.
        /// </summary>
        private int frameCount;

        /// <summary>
        /// Initializes a new instance of the TiffEncodeException class.
        /// </summary>
        /// <param name="message">The message that describes the error.</param>
        /// <param name="frameCount">The number of successfully written frames.</param>
        public TiffEncodeException(string message, int frameCount)
            : base(message)
        {
            // Callers receive this through FrameCount to learn how much output is usable.
            this.frameCount = frameCount;
        }

        /// <summary>
        /// Gets the number of successfully written frames.
        /// </summary>
        public int FrameCount
        {
            get
            {
                return this.frameCount;
            }
        }
    }
}
