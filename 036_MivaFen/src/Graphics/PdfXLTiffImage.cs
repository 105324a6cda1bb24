/*
 * Loads a TIFF file through GroupAttribute and exposes one of its frames as a PDF image.
 * Initialize parses the stream, counts the frames in ConnectActivity and hands the requested index
 * to LoadFrame. LoadFrame clamps that index, refuses some compressions and empty frames, and then
 * installs the frame's dictionary as OrderEditor along with its colorSpace. The frame is chosen
 * only during construction; SourceXResolution and SourceYResolution read from that frame.
 * ApplyFilter is refused.
 */
using System;

using System.IO;

using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Filters;
using MivaFen.Imaging.Tiff;
using MivaFen.Win;

namespace MivaFen.Graphics
{
    public class PdfXLTiffImage : PdfImage
    {
        GroupAttribute tiff;
        int activeFrame;
        int frameCount;

        public PdfXLTiffImage(Stream stream)
            : this(stream, 0)
        {
        }

        public PdfXLTiffImage(Stream stream, bool disposeStream)
            : this(stream, 0, disposeStream)
        {
        }

        /// <summary>
        /// Constructors that take no disposeStream argument pass false.
        /// </summary>
        public PdfXLTiffImage(Stream stream, int frameIndex)
            : this(stream, frameIndex, false)
        {
        }

        public PdfXLTiffImage(Stream stream, int frameIndex, bool disposeStream)
        {
            Initialize(stream, frameIndex, disposeStream);
        }

        void Initialize(Stream stream, int frameIndex, bool disposeStream)
        {
            tiff = new GroupAttribute();
            tiff.RegisterClient(stream, 0, false, true);

            // Stored once here; FrameCount returns this value even though LoadFrame works from the
            // live collection.
            frameCount = tiff.ConnectActivity.Count;

            LoadFrame(frameIndex, disposeStream);
        }

        public int FrameCount
        {
            get
            {
                return frameCount;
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

        public double SourceXResolution
        {
            get
            {
                return tiff.ConnectActivity[activeFrame].UpdateTemplate;
            }
        }

        public double SourceYResolution
        {
            get
            {
                return tiff.ConnectActivity[activeFrame].FindSolution;
            }
        }

        void LoadFrame(int frameIndex, bool refresh)
        {
            // Out-of-range indexes are clamped rather than rejected: with 3 frames, 7 becomes 2
            // and -1 becomes 0.
            if (frameIndex > tiff.ConnectActivity.Count - 1)
            {
                frameIndex = tiff.ConnectActivity.Count - 1;
            }

            if (frameIndex < 0)
            {
                frameIndex = 0;
            }

            activeFrame = frameIndex;

            TemplateAttribute dct = tiff.ConnectActivity[frameIndex];

            // Frames with no entry under DiskAttribute.wrapperMap skip this check. When the entry
            // is present, its value is converted to TiffCompression, and the JPEG, JPEG2 and
            // PackBits values are refused with a TiffDecodeException.
            if (dct.DisconnectFile.ContainsKey(DiskAttribute.wrapperMap))
            {
                TiffCompression compression = (TiffCompression)(int)dct.DisconnectFile[DiskAttribute.wrapperMap].FindTemplate;
                if (compression == TiffCompression.JPEG || compression == TiffCompression.JPEG2 || compression == TiffCompression.PackBits)
                {
                    throw new TiffDecodeException(ActivatorEditor.ConnectActivity(73894));
                }
            }

            int width = dct.EditDatabase;
            int height = dct.DisposeSymbol;
            // A frame whose width or height is zero throws before OrderEditor is replaced.
            if (width * height == 0)
            {
                throw new TiffDecodeException(ActivatorEditor.ConnectActivity(73981));
            }

            // disposeStream arrives here as refresh and is forwarded to EnableTemplate.
            OrderEditor = dct.EnableTemplate(refresh);
            // The color space comes from the ColorSpace entry of the dictionary just installed, so
            // it matches the loaded frame.
            colorSpace = PdfColorSpace.CreateFromCosColorSpace(OrderEditor[PdfNames.ColorSpace]);
        }

        public override void ApplyFilter(PdfFilterType pdfFilter)
        {
            throw new NotSupportedException(ActivatorEditor.ConnectActivity(74070));
        }
    }
}
