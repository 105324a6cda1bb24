/*
 * Builds a PDF image from PNG data. ProcessResolver first reads the stream, then produces the
 * complete PdfCosStream that becomes the image, and the colour space is taken from that stream's
 * ColorSpace entry. The fastRgbConversion flag, false by default, is passed to both steps.
 */
using System;
using System.IO;

using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Filters;
using MivaFen.Wpf;

namespace MivaFen.Graphics
{  
    public class PdfPngImage : PdfImage
    {
        public PdfPngImage(string fileName)
            : this(fileName, false)
        {
        }


        /// <summary>
        /// The file stays open only while LoadImage runs. Other processes may read it at the same
        /// time.
        /// </summary>
        public PdfPngImage(string fileName, bool fastRgbConversion)
        {
            using (var fileStream = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.Read))
            {
                this.LoadImage(fileStream, fastRgbConversion);
            }
        }

        public PdfPngImage(Stream stream)
            : this(stream, false)
        {
        }


        public PdfPngImage(Stream stream, bool fastRgbConversion)
        {
            this.LoadImage(stream, fastRgbConversion);
        }

        private void LoadImage(Stream stream, bool fastRgbConversion)
        {
            ProcessResolver imageHeader = new ProcessResolver();

            // CheckBuilder must run before CloseConnection, because it reads the stream that
            // CloseConnection turns into the image.
            imageHeader.CheckBuilder(stream, fastRgbConversion);

            this.ReplaceFile = imageHeader.CloseConnection(fastRgbConversion);

            // The colour space object is built from the dictionary entry that ProcessResolver
            // wrote, so the two describe the same colours.
            this.colorSpace = PdfColorSpace.CreateFromCosColorSpace(this.ReplaceFile[PdfNames.ColorSpace]);
        }

        /// <summary>
        /// The setter rejects zero or negative sizes. The getter reads back through AddQueue with 0
        /// as its second argument.
        /// </summary>
        public override int Width
        {
            get
            {
                return this.ReplaceFile.AddQueue(MemoryInfo.BatchBuildMethod(24812), 0);
            }
            set
            {
                if (value <= 0)
                {
                    throw new ArgumentOutOfRangeException(MemoryInfo.BatchBuildMethod(13624), MemoryInfo.BatchBuildMethod(75285));
                }
                this.ReplaceFile[PdfNames.Width] = new PdfCosNumber(value);
            }
        }

        public override int Height
        {
            get
            {
                return this.ReplaceFile.AddQueue(MemoryInfo.BatchBuildMethod(24825), 0);
            }
            set
            {
                if (value <= 0)
                {
                    throw new ArgumentOutOfRangeException(MemoryInfo.BatchBuildMethod(13635), MemoryInfo.BatchBuildMethod(75372));
                }
                this.ReplaceFile[PdfNames.Height] = new PdfCosNumber(value);
            }
        }

        internal static bool IsPngStream(Stream stream)
        {
            // The position is saved before the probe and put back after it, so a caller can test
            // the stream and then load from the same point.
            long startPosition = stream.Position;
            bool returnResult = ProcessResolver.ReplaceFile(stream);
            stream.Position = startPosition;

            return returnResult;
        }
    }
}
