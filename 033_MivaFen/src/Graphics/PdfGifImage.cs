/*
 * Builds a PDF image from one frame of a GIF. Initialize decodes the whole stream with GifDecoder
 * and records the frame count, then assigns ActiveFrame. That setter clamps the index, checks the
 * frame's size, and replaces the image stream and color space with that frame's data. Selecting
 * another frame later rebuilds the image the same way. IsGifImage lets PdfImage.Load probe a
 * stream without moving it.
 */
using System;
using System.IO;
using MivaFen.Uwp;
using MivaFen.Imaging.Gif;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Graphics
{

    public class PdfGifImage : PdfImage
    {
        #region INTERNAL MEMBERS


        private GifDecoder gifDecoder;
        private int frameCount;
        private int activeFrame;

        public PdfGifImage(string fileName) : this(fileName, frameIndex: 0) { }


        public PdfGifImage(string fileName, int frameIndex)
        {
            // The file is opened read-only and closed when Initialize returns, so all decoding has
            // to finish inside it.
            using (FileStream stream = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.Read))
            {
                Initialize(stream, frameIndex);
            }
        }


        public PdfGifImage(Stream stream) : this(stream, frameIndex: 0) { }


        public PdfGifImage(Stream stream, int frameIndex)
        {
            Initialize(stream, frameIndex);
        }


        internal void Initialize(Stream stream, int frameIndex)
        {
            gifDecoder = new GifDecoder();
            gifDecoder.Decode(stream);
            frameCount = gifDecoder.ExtractResource.Count;

            // -1 is not a valid frame index, so the following assignment of any index from 0 up
            // differs from it and loads a frame.
            activeFrame = -1;
            ActiveFrame = frameIndex;
        }
        #endregion


        #region PUBLIC MEMBERS (Properties)

        public int FrameCount
        {
            get => frameCount;
        }


        public int ActiveFrame
        {
            get => activeFrame;

            set
            {
                if (value != activeFrame)
                {
                    activeFrame = value;
                    // Out-of-range indexes are clamped rather than rejected: with 3 frames, 7
                    // selects frame 2 and -5 selects frame 0. The change test compares the
                    // unclamped value, so setting 7 while frame 2 is active loads frame 2 again.
                    if (activeFrame > gifDecoder.ExtractResource.Count - 1)
                    {
                        activeFrame = gifDecoder.ExtractResource.Count - 1;
                    }
                    if (activeFrame < 0)
                    {
                        activeFrame = 0;
                    }

                    GroupResolver gifFrame = gifDecoder.ExtractResource[activeFrame];

                    int width = gifFrame.ClearStub;
                    int height = gifFrame.SelectBitmap;

                    // A zero width or height makes the product zero, and the frame is rejected
                    // before any image stream is built.
                    if (width * height == 0)
                    {
                        throw new GifDecodeException("Invalid GIF image, width or height is zero.");
                    }

                    ImageStream = gifFrame.BatchBuildDrive(false);
                    colorSpace = PdfColorSpace.CreateFromCosColorSpace(ImageStream[PdfNames.ColorSpace]);
                }
            }
        }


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

        #endregion


        #region PUBLIC MEMBERS (Methods)


        internal static bool IsGifImage(Stream stream)
        {
            // The position is restored after the decoder's check so Load can hand the same stream
            // to the next probe or constructor.
            long position = stream.Position;

            bool result = GifDecoder.Allocate(stream);

            stream.Position = position;

            return result;
        }

        #endregion
    }
}
