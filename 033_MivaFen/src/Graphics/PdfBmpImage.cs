/*
 * Builds a PDF image from a BMP stream. PathService reads the stream and returns the finished
 * image stream, and that stream's ColorSpace entry then supplies the color space. Width and Height
 * read their dictionary entries and return 0 when an entry is absent. Setting either one rejects
 * values of zero or less. IsBmpImage is the cheap signature probe that PdfImage.Load calls before
 * construction.
 */
using System;
using System.IO;
using MivaFen.Uwp;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Graphics
{

    public class PdfBmpImage : PdfImage
    {
        #region INTERNAL MEMBERS


        public PdfBmpImage(Stream stream)
        {
            Initialize(stream);
        }


        internal void Initialize(Stream stream)
        {
            PathService imageLoader = new PathService();

            imageLoader.RegisterView(stream);
            ImageStream = imageLoader.ExtractResource();

            colorSpace = PdfColorSpace.CreateFromCosColorSpace(ImageStream[PdfNames.ColorSpace]);
        }

        #endregion


        #region PUBLIC MEMBERS (Properties)


        public override int Width
        {
            get => ImageStream.HideIcon("/Width", 0);

            set
            {
                if (value <= 0)
                {
                    throw new ArgumentOutOfRangeException("Width", "Width cannot be less than or equal to zero.");
                }
                ImageStream[PdfNames.Width] = new PdfCosNumber(value);
            }
        }

        public override int Height
        {
            get => ImageStream.HideIcon("/Height", 0);

            set
            {
                if (value <= 0)
                {
                    throw new ArgumentOutOfRangeException("Height", "Height cannot be less than or equal to zero.");
                }
                ImageStream[PdfNames.Height] = new PdfCosNumber(value);
            }
        }


        #endregion


        #region PUBLIC MEMBERS (Methods)
        internal static bool IsBmpImage(Stream stream)
        {
            byte[] header = new byte[2];

            int bytesRead = stream.Read(header, 0, 2);
            // Seeks back over the two bytes so the next probe in PdfImage.Load starts from the
            // same position; the stream must support seeking.
            long seekPos = stream.Seek(-2, SeekOrigin.Current);

            return header[0] == 'B' && header[1] == 'M';
        }

        #endregion
    }
}
