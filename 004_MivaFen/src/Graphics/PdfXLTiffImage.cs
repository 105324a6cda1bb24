using System;
using System.IO;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Filters;
using MivaFen.Imaging.Tiff;
using MivaFen.Xamarin.Android;

namespace MivaFen.Graphics
{
    /// <summary>
    /// Represents a TIFF image that can be added as image resource to the PDF file.
    /// </summary>
    public class PdfXLTiffImage : PdfImage
    {
        /// <summary>
        /// Initializes a new instance of the PdfXLTiffImage class.
        /// </summary>
        /// <param name="stream">Stream containing the image data in TIFF format.</param>
        public PdfXLTiffImage(Stream stream)
            : this(stream, 0)
        {
        }

        /// <summary>
        /// Initializes a new instance of the PdfXLTiffImage class.
        /// </summary>
        /// <param name="stream">Stream containing the image data in TIFF format.</param>
        /// <param name="disposeStream">If true, source stream will be automatically disposed.</param>
        public PdfXLTiffImage(Stream stream, bool disposeStream)
            : this(stream, 0, disposeStream)
        {
        }

        /// <summary>
        /// Initializes a new instance of the PdfXLTiffImage class.
        /// </summary>
        /// <param name="stream">Stream containing the image data in TIFF format.</param>
        /// <param name="frameIndex">Index of the image frame in the TIFF file.</param>
        public PdfXLTiffImage(Stream stream, int frameIndex)
            : this(stream, frameIndex, false)
        {
        }

        /// <summary>
        /// Initializes a new instance of the PdfXLTiffImage class.
        /// </summary>
        /// <param name="stream">Stream containing the image data in TIFF format.</param>
        /// <param name="frameIndex">Index of the image frame in the TIFF file.</param>
        /// <param name="disposeStream">If true, source stream will be automatically disposed.</param>
        public PdfXLTiffImage(Stream stream, int frameIndex, bool disposeStream)
        {
            // All public constructors end here. When not given, frameIndex is 0 and disposeStream
            // is false, and both are passed on unchanged.
            LoadImage(stream, frameIndex, disposeStream);
        }

        private LineType decoder;
        private int frameIndex;
        private int frameCount;

        private void LoadImage(Stream stream, int frameIndex, bool disposeStream)
        {
            this.decoder = new LineType();
            // The stream is passed with fixed arguments. The caller's frameIndex is applied only
            // afterwards, by LoadFrame.
            this.decoder.NavigateMenuItem(stream, 0, false, true);

            // The frame count is read once here. FrameCount returns this stored value and never
            // reads the decoder again.
            this.frameCount = this.decoder.OpenNode.Count;

            LoadFrame(frameIndex, disposeStream);
        }

        /// <summary>
        /// Gets the number of frames in the TIFF image.
        /// </summary>
        public int FrameCount
        {
            get { return this.frameCount; }
        }

        /// <summary>
        /// Gets or sets the width of the image in pixels.
        /// </summary>
        public override int Width
        {
            get { return PrintCommand.PublishPartition(PdfNames.Width, 0); }
            set
            {
                // Zero and negative widths throw. A valid width is stored as a PdfCosNumber under
                // Width.
                if (value <= 0)
                    throw new ArgumentOutOfRangeException("value", "value must be greater than zero.");
                else
                    PrintCommand[PdfNames.Width] = new PdfCosNumber(value);
            }
        }

        /// <summary>
        /// Gets or sets the height of the image in pixels.
        /// </summary>
        public override int Height
        {
            get { return PrintCommand.PublishPartition(PdfNames.Height, 0); }
            set
            {
                if (value <= 0)
                    throw new ArgumentOutOfRangeException("value", "value must be greater than zero.");
                else
                    PrintCommand[PdfNames.Height] = new PdfCosNumber(value);
            }
        }

        /// <summary>
        /// Gets the horrizontal resolution of the image.
        /// </summary>
        public double SourceXResolution
        {
            get { return this.decoder.OpenNode[this.frameIndex].EditFunction; }
        }

        /// <summary>
        /// Gets the vertical resolution of the image.
        /// </summary>
        public double SourceYResolution
        {
            get { return this.decoder.OpenNode[this.frameIndex].RegisterTreeNode; }
        }

        private void LoadFrame(int index, bool disposeStream)
        {
            // Out-of-range indices are clamped, not rejected. With 3 frames, index 7 loads frame 2
            // and -1 loads frame 0. The upper clamp runs first, so the lower clamp always leaves
            // the index at 0 or above.
            if (index > this.decoder.OpenNode.Count - 1)
                index = this.decoder.OpenNode.Count - 1;
            if (index < 0)
                index = 0;

            // The clamped value is stored so that SourceXResolution and SourceYResolution read the
            // frame that was actually loaded.
            this.frameIndex = index;

            ClientEditor cliEntry = this.decoder.OpenNode[index];

            // A frame with no entry under ConditionContext.activeCancel skips the compression
            // check completely.
            if (cliEntry.OpenTreeNode.ContainsKey(ConditionContext.activeCancel))
            {
                ActionType drInfo = cliEntry.OpenTreeNode[ConditionContext.activeCancel];

                // Any number can be cast to the enum. Values outside the three listed below
                // continue to load.
                TiffCompression compress = (TiffCompression)(int)drInfo.RebuildToolbar;

                if (compress == TiffCompression.JPEG ||
                    compress == TiffCompression.JPEG2 ||
                    compress == TiffCompression.PackBits)
                {
                    // Frames compressed with JPEG, JPEG2 or PackBits are rejected before any image
                    // data is taken.
                    throw new TiffDecodeException("Decoder used compression is not supported.");
                }
            }

            int imageWidth = cliEntry.PrintCommand;
            int imageHeight = cliEntry.SortCommand;

            // The product is zero when either side is zero, such as 640 x 0. In unchecked int
            // arithmetic it can also wrap to zero, as 65536 x 65536 does.
            if (imageWidth * imageHeight == 0)
                throw new TiffDecodeException("Invalid image dimensions.");

            // This must come before the color space line, because the color space is built from
            // this dictionary's ColorSpace entry.
            this.PrintCommand = cliEntry.SearchConnection(disposeStream);
            this.colorSpace = MivaFen.Graphics.PdfColorSpace.CreateFromCosColorSpace(this.PrintCommand[PdfNames.ColorSpace]);
        }

        /// <summary>
        /// The filter chain of a TIFF image cannot be modified; this method always throws.
        /// </summary>
        /// <param name="pdfFilter">Filter type.</param>
        public override void ApplyFilter(PdfFilterType pdfFilter)
        {
            throw new NotSupportedException("Image stream filter chain cannot be modified.");
        }
    }
}
