using System.ComponentModel;
using System.IO;
using MivaFen.Core;

namespace MivaFen.Imaging
{
    /// <summary>
    /// Image encoder base.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class ImageEncoder
    {
        protected int width;
        protected int height;

        /// <summary>
        /// Not set by the constructor, so it stays 0 until BitsPerComponent is assigned.
        /// </summary>
        protected int bitsPerComponent;
        protected PdfStream input;

        /// <summary>
        /// Encoder interface constructor.
        /// </summary>
        /// <param name="width">Image width.</param>
        /// <param name="height">Image height.</param>
        /// <param name="input">Input data stream.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public ImageEncoder(int width, int height, PdfStream input)
        {
            // The values are stored without checks, so zero or negative sizes are accepted as
            // given.
            this.width = width;
            this.height = height;
            this.input = input;
        }

        /// <summary>
        /// Takes the image from a provider that hands out processed lines one by one: all height
        /// lines, imageDataLength / height bytes each, are read into the input stream here.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public ImageEncoder(int width, int height, MivaFen.Content.IImageDataProvider imageDataProvider, long imageDataLength)
            : this(width, height, new PdfBlockStream())
        {
            byte[] line = new byte[height > 0 ? imageDataLength / height : 0];
            for (int y = 0; y < height; y++)
            {
                imageDataProvider.ReadProcessedImageLine(y, line, 0, line.Length);
                input.Write(line, 0, line.Length);
            }
            input.Position = 0;
        }

        /// <summary>
        /// Gets or sets image width.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public int Width
        {
            get => width;
            set => width = value;
        }

        /// <summary>
        /// Gets or sets image height.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public int Height
        {
            get => height;
            set => height = value;
        }

        /// <summary>
        /// Gets or sets the number of bits per component.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public int BitsPerComponent
        {
            get => bitsPerComponent;
            set => bitsPerComponent = value;
        }

        /// <summary>
        /// Gets or sets input data stream.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public PdfStream Input
        {
            get => input;
            set => input = value;
        }

        /// <summary>
        /// Encode image to specified output stream.
        /// </summary>
        /// <param name="outputStream">The stream the encoded image is written to.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual void Encode(Stream outputStream)
        {
        }
    }
}
