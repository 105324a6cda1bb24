/*
 * Holds seven independent boolean options for image decoding, each a plain field behind a get/set
 * property with no checks or links between them, so callers can set any combination in any order.
 * Every option starts false. The class, its constructor and each property are marked
 * EditorBrowsable Never, which hides them from IntelliSense lists in editors that honor the
 * attribute but leaves them fully usable from code.
 */
using System.ComponentModel;

namespace MivaFen.Imaging
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class PdfImageDecoderContext
    {
        /// <summary>
        /// Each backing field is read and written only through its matching property. Setting a
        /// value stores it as given, so setting the same value twice changes nothing.
        /// </summary>
        bool decodeForRendering;

        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool DecodeForRendering
        {
            get
            {
                return decodeForRendering;
            }

            set
            {
                decodeForRendering = value;
            }
        }

        bool isNativeJpegSupportAvailable;

        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool IsNativeJpegSupportAvailable
        {
            get
            {
                return isNativeJpegSupportAvailable;
            }

            set
            {
                isNativeJpegSupportAvailable = value;
            }
        }

        bool decodeForNextGenEngine;

        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool DecodeForNextGenEngine
        {
            get
            {
                return decodeForNextGenEngine;
            }
            set
            {
                decodeForNextGenEngine = value;
            }
        }

        bool decodeForNextGenNativeEngine;

        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool DecodeForNextGenNativeEngine
        {
            get
            {
                return decodeForNextGenNativeEngine;
            }
            set
            {
                decodeForNextGenNativeEngine = value;
            }
        }

        bool decodeToBgra;

        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool DecodeToBgra
        {
            get
            {
                return decodeToBgra;
            }
            set
            {
                decodeToBgra = value;
            }
        }

        /// <summary>
        /// Unlike the other fields, this one is never assigned in the constructor.
        /// </summary>
        bool alignStrideTo4Bytes;

        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool AlignStrideTo4Bytes
        {
            get
            {
                return alignStrideTo4Bytes;
            }
            set
            {
                alignStrideTo4Bytes = value;
            }
        }

        bool force32BitImages;

        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool Force32BitImages
        {
            get
            {
                return force32BitImages;
            }
            set
            {
                force32BitImages = value;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public PdfImageDecoderContext()
        {
            // Writes false to six of the seven fields. The stride field keeps the C# default for
            // bool, which is also false, so a new context has every option off.
            this.decodeForRendering = false;

            this.decodeForNextGenEngine = false;
            this.decodeForNextGenNativeEngine = false;

            this.decodeToBgra = false;
            this.force32BitImages = false;

            this.isNativeJpegSupportAvailable = false;
        }
    }
}
