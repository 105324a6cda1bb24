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
    public class PdfTiffImage : PdfImage
    {

        /// <summary>
        /// Parsed TIFF container, kept so ActiveFrame can switch frames later without reading the
        /// stream again.
        /// </summary>
        private DriveCollection tiff;
        private int frameCount;
        private int activeFrame;

        /// <summary>
        /// Creates instance of PdfTiffImage class.
        /// </summary>
        /// <param name="fileName"></param>
        public PdfTiffImage(string fileName)
            : this(fileName, 0)
        {
        }

        /// <summary>
        /// Creates instance of PdfTiffImage class.
        /// </summary>
        /// <param name="fileName"></param>
        /// <param name="frameIndex">Zero-based index of frame (page) in tiff image.</param>
        public PdfTiffImage(string fileName, int frameIndex)
        {
            using (FileStream stream = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.Read))
            {
                Initialize(stream, frameIndex);
            }
        }

        /// <summary>
        /// Creates instance of PdfTiffImage class.
        /// </summary>
        /// <param name="stream"></param>
        public PdfTiffImage(Stream stream)
            : this(stream, 0)
        {
        }

        /// <summary>
        /// Creates instance of PdfTiffImage class.
        /// </summary>
        /// <param name="stream"></param>
        /// <param name="frameIndex">Zero-based index of frame (page) in tiff image.</param>
        public PdfTiffImage(Stream stream, int frameIndex)
        {
            Initialize(stream, frameIndex);
        }

        private void Initialize(Stream stream, int af)
        {
            tiff = new DriveCollection();
            tiff.DisconnectForm(stream);
            frameCount = tiff.NavigateProcess.Count;
            // -1 is never a valid frame, so the ActiveFrame setter below always loads the first
            // requested frame, even when that frame is 0.
            activeFrame = -1;
            this.ActiveFrame = af;
        }

        /// <summary>
        /// Gets numbers of frames (pages) in this tiff image.
        /// </summary>
        public int FrameCount
        {
            get
            {
                return frameCount;
            }
        }

        /// <summary>
        /// Gets or sets active page (frame) in tiff image.
        /// </summary>
        public int ActiveFrame
        {
            get
            {
                return activeFrame;
            }
            set
            {
                // Setting the same frame again is a no-op and keeps the existing image dictionary,
                // including any Width or Height the caller overrode.
                if (value != activeFrame)
                {
                    activeFrame = value;
                    // Clamped like XL's version: with 4 frames, 10 selects 3 and -1 selects 0, so
                    // the getter can return a value other than the one set.
                    if (activeFrame > tiff.NavigateProcess.Count - 1)
                    {
                        activeFrame = tiff.NavigateProcess.Count - 1;
                    }
                    if (activeFrame < 0)
                    {
                        activeFrame = 0;
                    }

                    DockingPaneLayout tf = tiff.NavigateProcess[activeFrame];

                    // JPEG, JPEG2 and PackBits frames throw, but activeFrame is already updated
                    // when they do, so it no longer matches the loaded dictionary.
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

                    // Frames with a zero width or height are refused.
                    if (w * h == 0)
                    {
                        throw new TiffDecodeException(SelectionResolver.NavigateProcess(71733));
                    }

                    // Passing false keeps the source stream open, because frames may be read from
                    // it again on later switches.
                    ConnectDeployment = tf.AttachIcon(false);
                    colorSpace = PdfColorSpace.CreateFromCosColorSpace(ConnectDeployment[PdfNames.ColorSpace]);
                }

            }
        }

        /// <summary>
        /// Gets image width.
        /// </summary>
        public override int Width
        {
            get { return this.ConnectDeployment.ListActivator(SelectionResolver.NavigateProcess(25679), 0); }
            set
            {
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
            // Reads the resolution of the currently active frame, so it changes when ActiveFrame
            // changes.
            get { return tiff.NavigateProcess[activeFrame].InsertWindow; }
        }

        /// <summary>
        /// Gets the resolution in units per inch in the Y direction of the TIFF source image.
        /// </summary>
        public double SourceYResolution
        {
            get { return tiff.NavigateProcess[activeFrame].ViewTreeNode; }
        }

        // stream is 4 bytes long or more.
        internal static bool FreeAddin(Stream stream)
        {
            // II or MM
            // 2A 00 or 00 2A
            byte[] buffer = new byte[4];
            // Reads the first four bytes and then seeks back by four, so the caller's stream
            // position is unchanged and the stream must be seekable.
            int count = stream.Read(buffer, 0, 4);
            long pos = stream.Seek(-4, SeekOrigin.Current);
            // Matches a byte-order mark of 49 49 or 4D 4D followed by the magic value in either
            // byte order.
            return ((buffer[0] == 0x49 && buffer[1] == 0x49 || buffer[0] == 0x4D && buffer[1] == 0x4D) && (buffer[2] == 0x2A && buffer[3] == 0x00 || buffer[2] == 0x00 && buffer[3] == 0x2A));
        }
    }
}
