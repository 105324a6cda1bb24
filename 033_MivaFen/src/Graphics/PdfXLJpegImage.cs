/*
 * Embeds a JPEG under DCTDecode without copying its bytes. The caller's stream is wrapped in
 * AssemblySettings, which becomes the image stream, and the wrapper's childContainer event is
 * routed to WriteStreamData. The header is parsed straight from the caller's stream to fill
 * Decode, Orientation, Width, Height, BitsPerComponent and ColorSpace as PdfJpegImage does. The
 * stream is then returned to where it started, and ApplyFilter is refused.
 */
using System;
using System.IO;
using MivaFen.Core;
using MivaFen.Uwp;
using MivaFen.Core.Cos;
using MivaFen.Core.Filters;

namespace MivaFen.Graphics
{

    public class PdfXLJpegImage : PdfImage
    {
        #region INTERNAL MEMBERS

        public PdfXLJpegImage(Stream stream) : this(stream, false) { }

        public PdfXLJpegImage(Stream stream, bool disposeStream)
        {
            if (stream == null)
            {
                throw new ArgumentNullException("stream");
            }

            Initialize(stream, disposeStream);
        }

        private void Initialize(Stream stream, bool disposeStream)
        {
            // The start position is saved because the header parse moves the stream, and restoring
            // it below leaves the stream at the image's first byte.
            long streamStart = stream.Position;
            AssemblySettings blockStream = new AssemblySettings(stream, disposeStream);
            // When the wrapper raises childContainer, WriteStreamData is called with an output
            // stream, a GroupSet and an offset.
            blockStream.childContainer += this.WriteStreamData;
            ImageStream = blockStream;

            ImageStream[PdfNames.Subtype] = PdfNames.Image;
            ImageStream[PdfNames.Filter] = PdfNames.DCTDecode;

            TextFileOptions jpegReader = new TextFileOptions(stream);

            bool success = jpegReader.ProcessDirectory();

            stream.Position = streamStart;

            int min = 0;
            int max = 1;

            // This follows the same Decode rule as PdfJpegImage: one pair per component, inverted
            // only for 4 components with UncheckOptions set.
            if (jpegReader.UncheckOptions)
            {
                if (jpegReader.BuildStore == 4)
                {
                    min = 1;
                    max = 0;
                }
            }

            PdfCosArray decode = new PdfCosArray();

            for (int i = 0; i < jpegReader.BuildStore; i++)
            {
                decode.Add(new PdfCosNumber(min));
                decode.Add(new PdfCosNumber(max));
            }

            ImageStream[PdfNames.Decode] = decode;
            Orientation = (PdfImageOrientation)jpegReader.NavigateNode;
            // The overridden setters throw ArgumentOutOfRangeException if the parser reports a
            // width or height of zero or less.
            Width = jpegReader.ResolveTemplate;
            Height = jpegReader.QuoteMenuItem;

            ImageStream[PdfNames.BitsPerComponent] = new PdfCosNumber(8);

            switch (jpegReader.BuildStore)
            {
                case (1):
                    {
                        ColorSpace = PdfGrayColorSpace.Instance;
                        break;
                    }
                case (3):
                    {
                        ColorSpace = PdfRgbColorSpace.Instance;
                        break;
                    }
                case (4):
                    {
                        ColorSpace = PdfCmykColorSpace.Instance;
                        break;
                    }
            }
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

        /// <summary>
        /// Hands the output stream, the GroupSet's RemoveProject value and the offset cast to int
        /// to the SplitAssistant method of the GroupSet's ClearStub object.
        /// </summary>
        private void WriteStreamData(Stream stream, GroupSet dictionary, long streamOffset)
        {
            dictionary.ClearStub.SplitAssistant(stream, dictionary.RemoveProject, (int)streamOffset, 0);
        }

        #endregion


        #region PUBLIC MEMBERS (Methods)
        /// <summary>
        /// This functionality is not supported for XL JPEG image. To apply the filter, you have to create the image as PdfImage and then call ApplyFilter method.
        /// </summary>
        /// <param name="pdfFilter"></param>
        public override void ApplyFilter(PdfFilterType pdfFilter)
        {
            throw new NotSupportedException("ApplyFilter method is not supported for XL JPEG images");
        }
        #endregion
    }
}
