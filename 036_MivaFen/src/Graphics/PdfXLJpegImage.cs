/*
 * Embeds a JPEG stream as a PDF image without decoding its pixels: the stored data carries a
 * DCTDecode filter. Initialize wraps the stream in BitmapOptions, which becomes OrderEditor and
 * writes its data through the WriteImageData callback. It then reads the JPEG header with
 * PluginStack and puts the stream back where it started. Size, orientation, the Decode array, 8
 * bits per component and a color space chosen by component count all come from that header.
 * ApplyFilter is refused, so the data cannot be given a different filter.
 */
using System;

using System.IO;

using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Filters;
using MivaFen.Win;

namespace MivaFen.Graphics
{
    public class PdfXLJpegImage : PdfImage
    {
        public PdfXLJpegImage(Stream stream)
            : this(stream, false)
        {
        }

        public PdfXLJpegImage(Stream stream, bool disposeStream)
        {
            // A null stream is rejected before anything is read.
            if (stream == null)
            {
                throw new ArgumentNullException(ActivatorEditor.ConnectActivity(74288));
            }

            // disposeStream is passed through as Initialize's refresh argument and forwarded to
            // BitmapOptions.
            Initialize(stream, disposeStream);
        }

        void Initialize(Stream stream, bool refresh)
        {
            // The starting position is saved because reading the header with PluginStack moves the
            // stream.
            long positionReduceGroup = stream.Position;
            BitmapOptions jpegBitmap = new BitmapOptions(stream, refresh);
            // WriteImageData is attached as the handler that supplies the image data when it is
            // written.
            jpegBitmap.handlerInstance += new SolutionManager(WriteImageData);
            OrderEditor = jpegBitmap;

            OrderEditor[PdfNames.Subtype] = PdfNames.Image;
            OrderEditor[PdfNames.Filter] = PdfNames.DCTDecode;

            PluginStack jpegFrame = new PluginStack(stream);
            bool fin = jpegFrame.ListCondition();

            stream.Position = positionReduceGroup;

            // Each component maps to the range [0,1] by default. When FormatCondition is true and
            // there are 4 components, every pair becomes [1,0], which inverts each component.
            int minDecodeValue = 0;
            int maxDecodeValue = 1;

            if (jpegFrame.FormatCondition)
            {
                if (jpegFrame.AddReference == 4)
                {
                    minDecodeValue = 1;
                    maxDecodeValue = 0;
                }
            }

            PdfCosArray decodeArray = new PdfCosArray();
            int i = 0;
            // One pair is added per component: 3 components give [0 1 0 1 0 1], and 4 components
            // with the inversion give [1 0 1 0 1 0 1 0].
            while (i < jpegFrame.AddReference)
            {
                decodeArray.Add(new PdfCosNumber(minDecodeValue));
                decodeArray.Add(new PdfCosNumber(maxDecodeValue));
                i++;
            }

            OrderEditor[PdfNames.Decode] = decodeArray;

            Orientation = (PdfImageOrientation)jpegFrame.SelectProcess;
            // These go through the Width and Height setters, so a header reporting a size of zero
            // or less makes the constructor throw ArgumentOutOfRangeException.
            Width = jpegFrame.UnregisterProcess;
            Height = jpegFrame.PrintDialog;
            OrderEditor[PdfNames.BitsPerComponent] = new PdfCosNumber(8);

            // Only 1, 3 and 4 components set a color space; any other count leaves ColorSpace
            // unassigned.
            switch (jpegFrame.AddReference)
            {
                case 1:
                    {
                        ColorSpace = PdfGrayColorSpace.Instance;
                        break;
                    }
                case 3:
                    {
                        ColorSpace = PdfRgbColorSpace.Instance;
                        break;
                    }
                case 4:
                    {
                        ColorSpace = PdfCmykColorSpace.Instance;
                        break;
                    }
            }
        }

        public override int Width
        {
            get
            {
                return OrderEditor.SplitCommand(ActivatorEditor.ConnectActivity(26264), 0);
            }
            set
            {
                if (value <= 0)
                {
                    throw new ArgumentOutOfRangeException(ActivatorEditor.ConnectActivity(13624), ActivatorEditor.ConnectActivity(73631));
                }

                OrderEditor[PdfNames.Width] = new PdfCosNumber(value);
            }
        }

        public override int Height
        {
            get
            {
                return OrderEditor.SplitCommand(ActivatorEditor.ConnectActivity(26277), 0);
            }
            set
            {
                if (value <= 0)
                {
                    throw new ArgumentOutOfRangeException(ActivatorEditor.ConnectActivity(13635), ActivatorEditor.ConnectActivity(73718));
                }

                OrderEditor[PdfNames.Height] = new PdfCosNumber(value);
            }
        }

        void WriteImageData(Stream stream, MenuItemContext context, long position)
        {
            // Forwards the target stream, FindComponent from the context and the position,
            // converted to int, to AttachSolution.
            context.ReduceGroup.AttachSolution(stream, context.FindComponent, (int)position, 0);
        }

        public override void ApplyFilter(PdfFilterType pdfFilter)
        {
            throw new NotSupportedException(ActivatorEditor.ConnectActivity(74179));
        }
    }
}
