/*
 * Holds the settings that image encoding and decoding work from. ImageEncoder stores pixel
 * dimensions, bit depth and one of two image sources, either a PdfStream or an IImageDataProvider.
 * Its virtual Encode writes nothing in this base class, so a subclass has to supply the actual
 * output. PdfImageDecoderContext is a plain set of boolean switches that all start out false.
 * Neither class validates anything, so any width, height or bit depth is stored exactly as given.
 * Every member is hidden from editor completion.
 */
using System.ComponentModel;
using System.IO;
using MivaFen.Content;
using MivaFen.Core;

namespace MivaFen.Imaging
{
    /// <summary>
    /// Base for image encoders. It only keeps geometry and a source, so a subclass must override
    /// Encode to produce any bytes.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class ImageEncoder
    {
        protected int width;
        protected int height;
        /// <summary>
        /// Neither constructor assigns this, so it stays 0 until BitsPerComponent is set.
        /// </summary>
        protected int bitsPerComponent;
        /// <summary>
        /// Each constructor fills only one of input and imageDataProvider and leaves the other
        /// null, so code reading them has to cope with either source being absent.
        /// </summary>
        protected PdfStream input;
        protected IImageDataProvider imageDataProvider;

        [EditorBrowsable(EditorBrowsableState.Never)]
        public ImageEncoder(int width, int height, PdfStream input)
        {
            this.width = width;
            this.height = height;
            this.input = input;
        }

        /// <summary>
        /// Unlike the stream constructor, this one leaves input null. imageDataProvider has no
        /// public accessor, so only subclasses can reach it.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public ImageEncoder(int width, int height, IImageDataProvider imageDataProvider)
        {
            this.width = width;
            this.height = height;
            this.imageDataProvider = imageDataProvider;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public int Width
        {
            get
            {
                return this.width;
            }
            set
            {
                this.width = value;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public int Height
        {
            get
            {
                return this.height;
            }
            set
            {
                this.height = value;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public int BitsPerComponent
        {
            get
            {
                return this.bitsPerComponent;
            }
            set
            {
                this.bitsPerComponent = value;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public PdfStream Input
        {
            get
            {
                return this.input;
            }
            set
            {
                this.input = value;
            }
        }

        /// <summary>
        /// The base body returns without writing, so calling Encode on a plain ImageEncoder leaves
        /// outputStream untouched.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual void Encode(Stream outputStream)
        {
        }
    }

    /// <summary>
    /// Does no work of its own; every property is a direct read or write of its backing field.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class PdfImageDecoderContext
    {
        private bool decodeForRendering;
        private bool isNativeJpegSupportAvailable;
        private bool decodeForNextGenEngine;
        private bool decodeForNextGenNativeEngine;
        private bool decodeToBgra;
        private bool alignStrideTo4Bytes;
        private bool force32BitImages;

        /// <summary>
        /// Six of the seven flags are set to false here. alignStrideTo4Bytes is not assigned and
        /// keeps the bool default of false, so a new context has every option off.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public PdfImageDecoderContext()
        {
            this.decodeForRendering = false;
            this.decodeForNextGenEngine = false;
            this.decodeForNextGenNativeEngine = false;
            this.decodeToBgra = false;
            this.force32BitImages = false;
            this.isNativeJpegSupportAvailable = false;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool DecodeForRendering
        {
            get
            {
                return this.decodeForRendering;
            }
            set
            {
                this.decodeForRendering = value;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool IsNativeJpegSupportAvailable
        {
            get
            {
                return this.isNativeJpegSupportAvailable;
            }
            set
            {
                this.isNativeJpegSupportAvailable = value;
            }
        }


        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool DecodeForNextGenEngine
        {
            get
            {
                return this.decodeForNextGenEngine;
            }
            set
            {
                this.decodeForNextGenEngine = value;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool DecodeForNextGenNativeEngine
        {
            get
            {
                return this.decodeForNextGenNativeEngine;
            }
            set
            {
                this.decodeForNextGenNativeEngine = value;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool DecodeToBgra
        {
            get
            {
                return this.decodeToBgra;
            }
            set
            {
                this.decodeToBgra = value;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool AlignStrideTo4Bytes
        {
            get
            {
                return this.alignStrideTo4Bytes;
            }
            set
            {
                this.alignStrideTo4Bytes = value;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool Force32BitImages
        {
            get
            {
                return this.force32BitImages;
            }
            set
            {
                this.force32BitImages = value;
            }
        }
    }
}
