/*
 * Holds the size, bit depth and source of an image for encoding, and has an Encode hook for
 * derived classes. The base Encode has an empty body, so it writes nothing. The two constructors
 * are alternatives. One sets the PdfStream input and leaves the data provider null. The other sets
 * the IImageDataProvider and leaves input null. Neither constructor sets bits per component, so it
 * stays 0 until BitsPerComponent is assigned.
 */
using System.ComponentModel;
using System.IO;
using MivaFen.Content;
using MivaFen.Core;

namespace MivaFen.Imaging
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class ImageEncoder
    {
        [EditorBrowsable(EditorBrowsableState.Never)]
        public ImageEncoder(int width, int height, PdfStream input)
        {
            this.width = width;
            this.height = height;
            this.input = input;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public ImageEncoder(int width, int height, IImageDataProvider imageDataProvider)
        {
            this.width = width;
            this.height = height;
            this.imageDataProvider = imageDataProvider;
        }

        protected int width;
        protected int height;
        /// <summary>
        /// Only the BitsPerComponent setter writes this field.
        /// </summary>
        protected int bitsPerComponent;
        protected PdfStream input;
        protected IImageDataProvider imageDataProvider;

        [EditorBrowsable(EditorBrowsableState.Never)]
        public int Width
        {
            get { return width; }
            set { width = value; }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public int Height
        {
            get { return height; }
            set { height = value; }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public int BitsPerComponent
        {
            get { return bitsPerComponent; }
            set { bitsPerComponent = value; }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public PdfStream Input
        {
            get { return input; }
            set { input = value; }
        }

        /// <summary>
        /// Virtual with an empty body, so on a plain ImageEncoder this leaves outputStream
        /// untouched.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual void Encode(Stream outputStream)
        {
        }
    }
}
