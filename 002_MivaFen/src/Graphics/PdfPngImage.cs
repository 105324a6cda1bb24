using System;
using System.IO;
using MivaFen.NetCore;

using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Graphics
{
    /// <summary>
    /// Wraps a PNG stream as an image whose dictionary, including its color space, comes from the
    /// decoder.
    /// </summary>
    public class PdfPngImage : PdfImage
    {
        public PdfPngImage(Stream stream)
        {
             Initialize(stream);
        }

        void Initialize(Stream stream)
        {
          
                PngImageReader pngDecoder = new PngImageReader();
                pngDecoder.Read(stream);
                // The decoded dictionary replaces the image dictionary, so the color space must be
                // read after this assignment.
                ImageStream = pngDecoder.CreateImageStream();

               // This value is never used after it is made.
               string tmpImageID = Guid.NewGuid().ToString("N").ToUpper();//gets a new GUID string
                
               colorSpace= PdfColorSpace.CreateFromCosColorSpace(ImageStream[PdfNames.ColorSpace]);
        

        }


        /// <summary>
        /// Width of the image in pixels.<br/>
        /// This width overrides the actual width of the image specified by the raw stream.
        /// </summary>
        public override int Width
        {
            get
            {
                // Returns 0 when the dictionary has no /Width entry.
                return ImageStream.GetKeyValueAsInteger("/Width", 0);
            }
            set
            {
                // Zero and negative sizes are rejected so the dictionary never holds an empty
                // image size.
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


        /// <summary>
        /// Checks the stream without consuming it, so the caller can pass the same stream on to a
        /// decoder.
        /// </summary>
        internal static bool IsPngStream(Stream stream)
        {
            long originalStreamPosition= stream.Position;

            bool result = PngImageReader.IsPng(stream);

            // Restores the position even on a false result so other format checks start from the
            // same byte.
            stream.Position = originalStreamPosition;

            return result;
        }
    }
}
