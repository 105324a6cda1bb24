/*
 * Exception raised when image encoding fails, carrying the number of frames as an integer.
 */
namespace MivaFen.Imaging.Tiff
{
    public class TiffEncodeException : PdfImageEncodeException
    {
        private int frameCount;
        public TiffEncodeException(string message, int frameCount) : base(message) { this.frameCount = frameCount; }
        public int FrameCount { get { return frameCount; } }
    }
}
