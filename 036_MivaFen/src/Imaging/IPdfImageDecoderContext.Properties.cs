using System;
using System.ComponentModel;

namespace MivaFen.Imaging
{
    /// <summary>
    /// EditorBrowsable hides this type from IntelliSense only; it stays public and callable, so
    /// changing its visibility or members can break existing callers.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class PdfImageDecoderContext
    {
        /// <summary>
        /// Support for encoder test pack -- Should not be used.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public PdfImageDecoderContext()
        {
        }

        /// <summary>
        /// Support for encoder test pack -- Should not be used.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Boolean DecodeForRendering
        {
            // Every switch is a plain auto-property with no validation, so a new context starts
            // with all of them false until a caller sets them.
            set; get;
        }

        /// <summary>
        /// Support for encoder test pack -- Should not be used.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Boolean IsNativeJpegSupportAvailable
        {
            set; get;
        }

        /// <summary>
        /// Support for encoder test pack -- Should not be used.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Boolean DecodeForNextGenEngine
        {
            // This flag and DecodeForNextGenNativeEngine are independent; nothing here stops both
            // from being true at once.
            set;
            get;
        }

        /// <summary>
        /// Support for encoder test pack -- Should not be used.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Boolean DecodeForNextGenNativeEngine
        {
            set;
            get;
        }

        /// <summary>
        /// Support for encoder test pack -- Should not be used.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Boolean DecodeToBgra
        {
            set; get;
        }

        /// <summary>
        /// Support for encoder test pack -- Should not be used.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Boolean AlignStrideTo4Bytes
        {
            // No check ties this flag to DecodeToBgra or Force32BitImages; each can be set alone.
            set; get;
        }

        /// <summary>
        /// Support for encoder test pack -- Should not be used.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Boolean Force32BitImages
        {
            set; get;
        }
    }
}
