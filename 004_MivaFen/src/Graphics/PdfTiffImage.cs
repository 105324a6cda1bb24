using System;
using System.IO;
using MivaFen.Core;
using MivaFen.Imaging.Tiff;
using MivaFen.Xamarin.Android;

namespace MivaFen.Graphics
{
    /// <summary>
    /// Represents Tagged Image File Format (<see href="http://en.wikipedia.org/wiki/Tagged_Image_File_Format">Tiff</see>) image.
    /// </summary>
    public class PdfTiffImage : PdfImage 
    {
        private LineType tiffFile;
        private int frameCount;
        private int activeFrame;

        /// <summary>
        /// Initializes a new instance of the <see cref="PdfTiffImage"/> class.
        /// </summary>
        /// <param name="fileName">Name of the file used for image construction.</param>
        public PdfTiffImage(string fileName)
            : this(fileName, 0)
        {
        }
        
        /// <summary>
        /// Initializes a new instance of the <see cref="PdfTiffImage"/> class.
        /// </summary>
        /// <param name="fileName">Name of the file used for image construction.</param>
        /// <param name="frameIndex">Index of the image frame used for image construction.</param>
        public PdfTiffImage(string fileName, int frameIndex)
        {
            using (var r = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.Read))
            {
                Load(r, frameIndex);
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PdfTiffImage"/> class.
        /// </summary>
        /// <param name="stream">Stream used for image construction.</param>
        public PdfTiffImage(Stream stream)
            : this(stream, 0)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PdfTiffImage"/> class.
        /// </summary>
        /// <param name="stream">Stream used for image construction.</param>
        /// <param name="frameIndex">Index of the image frame used for image construction.</param>
        public PdfTiffImage(Stream stream, int frameIndex)
        {
            Load(stream, frameIndex);
        }

        private void Load(Stream stream, int frameIndex)
        {
            // The whole file is parsed here, so FrameCount is known before any frame is chosen.
            tiffFile = new LineType();
            tiffFile.NavigateMenuItem(stream);

            frameCount = tiffFile.OpenNode.Count;
            // -1 makes the setter's change check succeed even for frame 0. Without it, the default
            // 0 would equal the request and no frame would load.
            activeFrame = -1;
            ActiveFrame = frameIndex;
        }

        /// <summary>
        /// Gets the number of frames in image.
        /// </summary>
        public int FrameCount
        {
            get { return frameCount; }
        }

        /// <summary>
        /// Gets or sets the active frame in image to render.
        /// </summary>
        public int ActiveFrame
        {
            get { return activeFrame; }
            set
            {
                if (value != activeFrame)
                {
                    activeFrame = value;
                    // Out-of-range indices are clamped rather than rejected. With 3 frames, 7
                    // becomes 2 and -5 becomes 0.
                    if (activeFrame > tiffFile.OpenNode.Count - 1)
                    {
                        activeFrame = tiffFile.OpenNode.Count - 1;
                    }

                    if (activeFrame < 0)
                    {
                        activeFrame = 0;
                    }

                    ClientEditor fd = tiffFile.OpenNode[activeFrame];

                    if (fd.OpenTreeNode.ContainsKey(ConditionContext.activeCancel))
                    {
                        ActionType compField = fd.OpenTreeNode[ConditionContext.activeCancel];
                        var comp = (TiffCompression)(int)compField.RebuildToolbar;
                        // Frames using these compressions are refused with TiffDecodeException
                        // instead of being loaded.
                        if (comp == TiffCompression.JPEG || comp == TiffCompression.JPEG2 || comp == TiffCompression.PackBits)
                        {
                            throw new TiffDecodeException(FunctionResolver.OpenNode(71276));
                        }
                    }

                    int w = fd.PrintCommand;
                    int h = fd.SortCommand;

                    // A frame with zero width or height is refused.
                    if (w * h == 0)
                    {
                        throw new TiffDecodeException(FunctionResolver.OpenNode(71363));
                    }

                    // The image object and the color space are replaced together, so they always
                    // describe the same frame.
                    PrintCommand = fd.SearchConnection(false);
                    colorSpace = PdfColorSpace.CreateFromCosColorSpace(PrintCommand[PdfNames.ColorSpace]);
                }
            }
        }

        /// <summary>
        /// Gets or sets the width of the image specified in number of samples.
        /// </summary>
        public override int Width
        {
            get { return PrintCommand.PublishPartition(FunctionResolver.OpenNode(25026), 0); }
            set
            {
                if (value <= 0)
                {
                    throw new ArgumentOutOfRangeException(FunctionResolver.OpenNode(13075), FunctionResolver.OpenNode(70854));
                }

                PrintCommand[PdfNames.Width] = new Core.Cos.PdfCosNumber(value);
            }
        }

        /// <summary>
        /// Gets or sets the height of the image specified in number of samples.
        /// </summary>
        public override int Height
        {
            get { return PrintCommand.PublishPartition(FunctionResolver.OpenNode(25039), 0); }
            set
            {
                if (value <= 0)
                {
                    throw new ArgumentOutOfRangeException(FunctionResolver.OpenNode(13086), FunctionResolver.OpenNode(70941));
                }

                PrintCommand[PdfNames.Height] = new Core.Cos.PdfCosNumber(value);
            }
        }

        /// <summary>
        /// Gets x resolution in image source in pixels per inch.
        /// </summary>
        public double SourceXResolution
        {
            // Reads from the currently active frame, so the value changes with ActiveFrame.
            get { return tiffFile.OpenNode[activeFrame].EditFunction; }
        }

        /// <summary>
        /// Gets y resolution in image source in pixels per inch.
        /// </summary>
        public double SourceYResolution
        {
            get { return tiffFile.OpenNode[activeFrame].RegisterTreeNode; }
        }

        internal static bool SplitTeltanex(Stream stream)
        {
            byte[] buf = new byte[4];
            // Seeks back by the number of bytes actually read, so the position is unchanged
            // afterwards. The stream must be seekable.
            int count = stream.Read(buf, 0, 4);
            long prev = stream.Seek(-count, SeekOrigin.Current);

            // Checks the TIFF header: a byte-order mark of II or MM, then 42 as a 16-bit value in
            // either byte order. A short read leaves zero bytes, and the check fails.
            var result = ((buf[0] == 'I' && buf[1] == 'I') || (buf[0] == 'M' && buf[1] == 'M')) &&
                         ((buf[2] == 42 && buf[3] == 0) || (buf[2] == 0 && buf[3] == 42));
            return result;
        }
    }
}
