/*
 * Decodes a GIF stream with GifDecoder and exposes one of its frames as a PDF image. Every
 * constructor ends in ReduceGroup, which decodes the stream, records the frame count from
 * FindTemplate and then selects a frame by assigning ActiveFrame. Selecting a frame replaces the
 * dictionary held in OrderEditor and the colorSpace built from it, so Width and Height read the
 * selected frame's values. The decoder stays in the image field, so the frame can be changed after
 * construction. OpenRegistry tests a stream with GifDecoder.SelectDisk and leaves the stream's
 * read position unchanged.
 */
using System;

using System.IO;

using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Filters;
using MivaFen.Imaging.Gif;
using MivaFen.Win;

namespace MivaFen.Graphics
{
    public class PdfGifImage : PdfImage
    {
        /// <summary>
        /// Decoder kept after construction so that later ActiveFrame changes can fetch other frames
        /// from FindTemplate.
        /// </summary>
        GifDecoder image;
        int frameCount;
        int activeFrame;

        public PdfGifImage(string fileName)
            : this(fileName, 0)
        {
        }

        public PdfGifImage(string fileName, int frameIndex)
        {
            FileStream stream = null;

            try
            {
                // FileShare.Read lets other readers open the file while it is being decoded.
                stream = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.Read);
                ReduceGroup(stream, frameIndex);
            }
            finally
            {
                // The file is closed whether ReduceGroup returns or throws; stream stays null if
                // the FileStream constructor itself failed.
                if (stream != null)
                {
                    stream.Dispose();
                }
            }
        }

        public PdfGifImage(Stream stream)
            : this(stream, 0)
        {
        }

        /// <summary>
        /// The caller's stream is read but never disposed here.
        /// </summary>
        public PdfGifImage(Stream stream, int frameIndex)
        {
            ReduceGroup(stream, frameIndex);
        }

        internal void ReduceGroup(Stream stream, int frameIndex)
        {
            image = new GifDecoder();
            image.Decode(stream);

            frameCount = image.FindTemplate.Count;
            // Resetting to -1 is what makes the ActiveFrame assignment below load a frame;
            // otherwise a requested index of 0 would equal the field's default 0 and the setter
            // would skip loading.
            activeFrame = -1;

            ActiveFrame = frameIndex;
        }

        public int FrameCount
        {
            get
            {
                return frameCount;
            }
        }

        public int ActiveFrame
        {
            get
            {
                return activeFrame;
            }
            set
            {
                // The equality test uses the requested value, before clamping.
                if (value != activeFrame)
                {
                    activeFrame = value;

                    // Out-of-range requests are clamped rather than rejected: with 3 frames, 7
                    // becomes 2 and -4 becomes 0.
                    if (activeFrame > image.FindTemplate.Count - 1)
                    {
                        activeFrame = image.FindTemplate.Count - 1;
                    }

                    if (activeFrame < 0)
                    {
                        activeFrame = 0;
                    }

                    ImageCollection lct = image.FindTemplate[activeFrame];

                    int width = lct.ReduceGroup;
                    int height = lct.BatchBuildDatabase;
                    // A frame with a zero width or height is refused with a GifDecodeException
                    // before OrderEditor is replaced, so the previously loaded frame's dictionary
                    // stays in place.
                    if (width * height == 0)
                    {
                        throw new GifDecodeException(ActivatorEditor.ConnectActivity(73807));
                    }

                    OrderEditor = lct.DisconnectFile(false);
                    // The color space is rebuilt from the new dictionary's ColorSpace entry so it
                    // matches the frame just loaded.
                    colorSpace = PdfColorSpace.CreateFromCosColorSpace(OrderEditor[PdfNames.ColorSpace]);
                }
            }
        }

        public override int Width
        {
            get
            {
                return OrderEditor.SplitCommand(ActivatorEditor.ConnectActivity(26264), 0);
            }
            // Values of zero or less throw ArgumentOutOfRangeException; valid values are stored as
            // a number under PdfNames.Width in OrderEditor.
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

        /// <summary>
        /// The stream must be seekable, because its Position is read and later reassigned.
        /// </summary>
        internal static bool OpenRegistry(Stream stream)
        {
            long position = stream.Position;

            bool retVal = GifDecoder.SelectDisk(stream);

            // Restoring the saved position lets the caller probe a stream and then read it from
            // the same place.
            stream.Position = position;

            return retVal;
        }
    }
}
