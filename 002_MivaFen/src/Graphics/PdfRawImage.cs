using System;
using System.IO;

using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.NetCore;

namespace MivaFen.Graphics
{
    /// <summary>
    /// Wraps caller-supplied pixel data; size and color space are not read from the data and must
    /// be set by the caller.
    /// </summary>
    public class PdfRawImage : PdfImage
    {
        public PdfRawImage(Stream stream)
            :this(stream, true)
        {
        }

        public PdfRawImage(Stream stream, bool compress)
        {
            Initialize(stream, compress);
        }

        void Initialize(Stream stream, bool compress)
        {
            PdfBlockStream imageStream = null;

            if(compress == true)
            {
                // The /Filter entry is set only on this branch, so uncompressed data is written
                // with no filter.
                imageStream = StreamFilters.FlateEncode(stream);
                //FlateDecode
                ImageStream[PdfNames.Filter] = PdfNames.FlateDecode;
            }
            else
            {
                // Without compression the bytes go into the stream as given, and the /Filter entry
                // is left as it was.
                imageStream= new PdfBlockStream(stream);
            }

            ImageStream.InternalStream = imageStream;
        }

        /// <summary>
        /// Width of the image in pixels.<br/>
        /// This width overrides the actual width of the image specified by the raw stream.
        /// </summary>
        public override int Width
        {
            get
            {
                return ImageStream.GetKeyValueAsInteger("/Width", 0);
            }
            set
            {
                if(value <= 0)
                {
                    throw new ArgumentOutOfRangeException("Width", "Width cannot be less than or equal to zero.");
                }

                ImageStream[PdfNames.Width] = new PdfCosNumber(value);
            }
        }

        /// <summary>
        /// Height of the image in pixels.<br/>
        /// This height overrides the actual height of the image specified by the raw stream.
        /// </summary>
        public override int Height
        {
            get
            {
                return ImageStream.GetKeyValueAsInteger("/Height", 0);
            }
            set
            {
                if(value <= 0)
                {
                    throw new ArgumentOutOfRangeException("Height", "Height cannot be less than or equal to zero.");
                }

                ImageStream[PdfNames.Height] = new PdfCosNumber(value);
            }
        }
    }
}
