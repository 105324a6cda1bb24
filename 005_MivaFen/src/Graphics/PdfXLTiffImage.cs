using System;
using System.IO;

using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Filters;
using MivaFen.Imaging;
using MivaFen.Imaging.Tiff;
using MivaFen.Xamarin.iOS;

namespace MivaFen.Graphics
{
    /// <summary>
    /// Represents Tiff image, which can be used by PdfGraphics class DrawImage methods.
    /// </summary>
    public class PdfXLTiffImage : PdfImage
    {
        /// <summary>
        /// Parsed TIFF container; kept for the object's lifetime because the resolution getters
        /// read the active frame from it.
        /// </summary>
        private DriveCollection tiff;
        private int activeFrame;
        private int frameCount;

        /// <summary>
        /// Creates instance of PdfXLTiffImage class.
        /// </summary>
        /// <param name="stream"></param>
        public PdfXLTiffImage(Stream stream)
            : this(stream, 0)
        {
        }

        /// <summary>
        /// Creates instance of PdfXLTiffImage class.
        /// </summary>
        /// <param name="stream"></param>
        public PdfXLTiffImage(Stream stream, bool disposeStream)
            : this(stream, 0, disposeStream)
        {
        }

        /// <summary>
        /// Creates instance of PdfXLTiffImage class.
        /// </summary>
        /// <param name="stream"></param>
        /// <param name="frameIndex">Zero-based index of frame (page) in tiff image.</param>
        public PdfXLTiffImage(Stream stream, int frameIndex)
            : this(stream, frameIndex, false)
        {

        }

        /// <summary>
        /// Creates instance of PdfXLTiffImage class.
        /// </summary>
        /// <param name="stream"></param>
        /// <param name="frameIndex">Zero-based index of frame (page) in tiff image.</param>
        public PdfXLTiffImage(Stream stream, int frameIndex, bool disposeStream)
        {
            Initialize(stream, frameIndex, disposeStream);
        }

        /// <summary>
        /// The stream is parsed once here, and the frame count is captured before the frame is
        /// selected, so FrameCount reflects every frame even when the requested index is clamped.
        /// </summary>
        private void Initialize(Stream stream, int af, bool disposeStream)
        {
            tiff = new DriveCollection();
            tiff.DisconnectForm(stream, 0, false, true);
            frameCount = tiff.NavigateProcess.Count;
            this.SetActiveFrame(af, disposeStream);
        }

        /// <summary>
        /// Gets numbers of frames (pages) in this tiff image.
        /// </summary>
        public int FrameCount
        {
            get { return frameCount; }
        }

        /// <summary>
        /// Gets image width.
        /// </summary>
        public override int Width
        {
            // Reads the width entry of the image dictionary and falls back to 0 when it is absent.
            get { return this.ConnectDeployment.ListActivator(SelectionResolver.NavigateProcess(25679), 0); }
            set
            {
                // Width and height must be strictly positive, because the image dictionary cannot
                // describe an empty raster.
                if (value <= 0)
                {
                    throw new ArgumentOutOfRangeException(SelectionResolver.NavigateProcess(13075), SelectionResolver.NavigateProcess(71224));
                }

                ConnectDeployment[PdfNames.Width] = new PdfCosNumber(value);
            }
        }

        /// <summary>
        /// Gets image height.
        /// </summary>
        public override int Height
        {
            get { return this.ConnectDeployment.ListActivator(SelectionResolver.NavigateProcess(25692), 0); }
            set
            {
                if (value <= 0)
                {
                    throw new ArgumentOutOfRangeException(SelectionResolver.NavigateProcess(13086), SelectionResolver.NavigateProcess(71311));
                }

                ConnectDeployment[PdfNames.Height] = new PdfCosNumber(value);
            }
        }

        /// <summary>
        /// Gets the resolution in units per inch in the X direction of the TIFF source image.
        /// </summary>
        public double SourceXResolution
        {
            get { return tiff.NavigateProcess[activeFrame].InsertWindow; }
        }

        /// <summary>
        /// Gets the resolution in units per inch in the Y direction of the TIFF source image.
        /// </summary>
        public double SourceYResolution
        {
            get { return tiff.NavigateProcess[activeFrame].ViewTreeNode; }
        }

        /// <summary>
        /// Sets active page (frame) in tiff image.
        /// </summary>
        private void SetActiveFrame(int index, bool disposeStream)
        {
            // Out-of-range indexes are clamped instead of rejected: with 3 frames, index 7 selects
            // frame 2 and -4 selects frame 0.
            if (index > tiff.NavigateProcess.Count - 1)
            {
                index = tiff.NavigateProcess.Count - 1;
            }
            // This runs after the upper clamp, so when the frame list is empty the index ends at 0
            // and the lookup below still indexes an empty list.
            if (index < 0)
            {
                index = 0;
            }

            activeFrame = index;
            DockingPaneLayout tf = tiff.NavigateProcess[index];

            // Frames compressed with JPEG, JPEG2 or PackBits are refused before any image data is
            // built, so the image object is never left half set up.
            if (tf.UpdateGroup.ContainsKey(ProcessContext.syncObjectSet))
            {
                TiffCompression compression = (TiffCompression)(int)(tf.UpdateGroup[ProcessContext.syncObjectSet].SplitBookmark);
                if (compression == TiffCompression.JPEG || compression == TiffCompression.JPEG2 || compression == TiffCompression.PackBits)
                {
                    throw new TiffDecodeException(SelectionResolver.NavigateProcess(71646));
                }
            }

            int w = tf.ConnectDeployment;
            int h = tf.NavigateForm;

            // A zero width or height makes the product 0 and is refused, because an image object
            // with no pixels cannot be drawn.
            if (w * h == 0)
            {
                throw new TiffDecodeException(SelectionResolver.NavigateProcess(71733));
            }

            // The image dictionary is rebuilt from the chosen frame, and the color space is
            // derived from it afterwards, so it always matches that frame.
            ConnectDeployment = tf.AttachIcon(disposeStream);
            colorSpace = PdfColorSpace.CreateFromCosColorSpace(ConnectDeployment[PdfNames.ColorSpace]);
        }

        /// <summary>
        /// Filters are fixed by the TIFF decoding, so asking for another filter always throws.
        /// </summary>
        public override void ApplyFilter(PdfFilterType pdfFilter)
        {
            throw new NotSupportedException(SelectionResolver.NavigateProcess(71822));
        }
    }
}
