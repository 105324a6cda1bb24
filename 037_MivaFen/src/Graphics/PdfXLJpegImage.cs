/*
 * Builds a JPEG image whose bytes are not loaded into memory. ReplaceFile is a TextFileTable over
 * the source stream, and its currentLine event is routed to OnWriteImageData, which hands the
 * stream data onward when the table writes. Loading parses only the header with GroupContext and
 * then restores the stream position. ApplyFilter is refused because the source bytes pass through
 * as they are.
 */
using System;
using System.IO;

using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Filters;
using MivaFen.Wpf;

namespace MivaFen.Graphics
{
    public class PdfXLJpegImage : PdfImage
    {
        public PdfXLJpegImage(Stream stream)
            : this(stream, false)
        {
        }

        /// <summary>
        /// A null stream is rejected at once. disposeStream is passed to TextFileTable, which
        /// decides whether the source stream is closed with it.
        /// </summary>
        public PdfXLJpegImage(Stream stream, bool disposeStream)
        {
            if (stream == null)
            {
                throw new ArgumentNullException(MemoryInfo.BatchBuildMethod(75694));
            }

            this.LoadImage(stream, disposeStream);
        }


        private void LoadImage(Stream stream, bool disposeStream)
        {
            // The start position is saved because the header parse below moves the stream, and
            // later writes must begin at the image's first byte.
            long startPosition = stream.Position;

            TextFileTable imageStreamSource = new TextFileTable(stream, disposeStream);
            // The handler is attached before the table becomes ReplaceFile, so every write through
            // the table goes to OnWriteImageData.
            imageStreamSource.currentLine += this.OnWriteImageData;

            this.ReplaceFile = imageStreamSource;

            this.ReplaceFile[PdfNames.Subtype] = PdfNames.Image;
            this.ReplaceFile[PdfNames.Filter] = PdfNames.DCTDecode;

            GroupContext jpegDecoder = new GroupContext(stream);

            jpegDecoder.BuildActivator();

            // The position is restored after the header parse, so the stream is left where the
            // caller supplied it.
            stream.Position = startPosition;

            int defaultValue = 0;
            int maxValue = 1;

            // Same rule as the in-memory JPEG image: pairs become [1 0] only for four components
            // with CloneView set. For example, one grey component gives [0 1].
            if (jpegDecoder.CloneView)
            {
                if (jpegDecoder.UncheckPane == 4)
                {
                    defaultValue = 1;
                    maxValue = 0;
                }
            }

            PdfCosArray decodeArray = new PdfCosArray();

            for (int i = 0; i < jpegDecoder.UncheckPane; i++)
            {
                decodeArray.Add(new PdfCosNumber(defaultValue));
                decodeArray.Add(new PdfCosNumber(maxValue));
            }

            this.ReplaceFile[PdfNames.Decode] = decodeArray;

            this.Orientation = (PdfImageOrientation)jpegDecoder.DeleteDialog;
            this.Width = jpegDecoder.OrderTeltanex;
            this.Height = jpegDecoder.SavePackage;
            // Eight bits per component is written for every JPEG, whatever its component count.
            this.ReplaceFile[PdfNames.BitsPerComponent] = new PdfCosNumber(8);

            switch (jpegDecoder.UncheckPane)
            {
                case 1:
                    this.ColorSpace = PdfGrayColorSpace.Instance;
                    break;
                case 3:
                    this.ColorSpace = PdfRgbColorSpace.Instance;
                    break;
                case 4:
                    this.ColorSpace = PdfCmykColorSpace.Instance;
                    break;
            }
        }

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

        /// <summary>
        /// Handler for the table's currentLine event. It passes the target stream, the component's
        /// SelectAssistant and the length, narrowed to int, to SelectFunction on the component's
        /// ReplaceFile.
        /// </summary>
        private void OnWriteImageData(Stream stream, ComponentTable component, long length)
        {
            component.ReplaceFile.SelectFunction(stream, component.SelectAssistant, (int)length, 0);
        }

        /// <summary>
        /// Any filter change throws NotSupportedException, because the data is written straight
        /// from the source stream as DCTDecode.
        /// </summary>
        public override void ApplyFilter(PdfFilterType pdfFilter)
        {
            throw new NotSupportedException(MemoryInfo.BatchBuildMethod(75585));
        }
    }
}
