using System.ComponentModel;

namespace MivaFen.Imaging
{
    /// <summary>
    /// Image decoder context.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class PdfImageDecoderContext
    {
        private byte[] buffer;
        /// <summary>
        /// Left at false by default, so Buffer is not used unless this is set.
        /// </summary>
        private bool useBuffer;
        private bool decodeForRendering;
        private bool isNativeJpegSupportAvailable;
        private bool decodeForSpeed;

        private bool decodeToBgra;
        /// <summary>
        /// Left at false by default.
        /// </summary>
        private bool alignStrideTo4Bytes;

        /// <summary>
        /// Constructs decoder context.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public PdfImageDecoderContext()
        {
            // Starts as an empty array rather than null, so reading Buffer before it is set never
            // yields null.
            buffer = new byte[0];
            decodeForRendering = false;
            decodeForSpeed = false;
            decodeToBgra = false;
            isNativeJpegSupportAvailable = false;
        }

        /// <summary>
        /// Buffer to use for decoding.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public byte[] Buffer
        {
            get => buffer;
            // Any array, including null, is stored as given.
            set => buffer = value;
        }

        /// <summary>
        ///  Indicates whether buffer property should be used.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool UseBuffer
        {
            get => useBuffer;
            set => useBuffer = value;
        }

        /// <summary>
        /// Indicates whether image should be decoded for rendering.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool DecodeForRendering
        {
            get => decodeForRendering;
            set => decodeForRendering = value;
        }

        /// <summary>
        /// Indicates whether native JPEG support is available.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool IsNativeJpegSupportAvailable
        {
            get => isNativeJpegSupportAvailable;
            set => isNativeJpegSupportAvailable = value;
        }

        /// <summary>
        /// Indicates whether to use the fastest algorithm for decoding image.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool DecodeForSpeed
        {
            get => decodeForSpeed;
            set => decodeForSpeed = value;
        }

        /// <summary>
        /// Defaults to false, which leaves the decoder's normal pixel order in use.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool DecodeToBgra
        {
            get => decodeToBgra;
            set => decodeToBgra = value;
        }

        /// <summary>
        /// Defaults to false, so rows are not padded to a 4-byte boundary unless this is set.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool AlignStrideTo4Bytes
        {
            get => alignStrideTo4Bytes;
            set => alignStrideTo4Bytes = value;
        }

        /// <summary>
        /// Rendering options the renderer passes through; all default to false.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool DecodeForNextGenEngine { get; set; }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool DecodeForNextGenNativeEngine { get; set; }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool Force32BitImages { get; set; }
    }
}
