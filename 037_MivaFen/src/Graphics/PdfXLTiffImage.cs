/*
 * Builds a PDF image from a single TIFF frame chosen at construction. FunctionSet parses the frame
 * list, and LoadFrame clamps the index, validates the frame and creates ReplaceFile from it.
 * Unlike the in-memory TIFF image, there is no way to switch frames afterwards. The disposeStream
 * flag is passed to SelectStore, which decides whether the source stream is closed. Filtering is
 * refused.
 */
using System;
using System.IO;

using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Filters;
using MivaFen.Imaging.Tiff;
using MivaFen.Wpf;

namespace MivaFen.Graphics
{    
    public class PdfXLTiffImage : PdfImage
    {
        /// <summary>
        /// Kept after loading only so the resolution properties can read the chosen frame.
        /// </summary>
        private FunctionSet tiffReader;
        private int activeFrame;
        private int frameCount;

        public PdfXLTiffImage(Stream stream)
            : this(stream, 0)
        {
        }

        public PdfXLTiffImage(Stream stream, bool disposeStream)
            : this(stream, 0, disposeStream)
        {
        }

        public PdfXLTiffImage(Stream stream, int frameIndex)
            : this(stream, frameIndex, false)
        {
        }

        /// <summary>
        /// Every shorter overload ends here, with frame 0 and disposeStream false as the defaults.
        /// </summary>
        public PdfXLTiffImage(Stream stream, int frameIndex, bool disposeStream)
        {
            this.LoadImage(stream, frameIndex, disposeStream);
        }


        private void LoadImage(Stream stream, int frameIndex, bool disposeStream)
        {
            this.tiffReader = new FunctionSet();
            // GenerateIcon takes extra arguments here that the in-memory TIFF image does not pass.
            this.tiffReader.GenerateIcon(stream, 0, false, true);
            this.frameCount = this.tiffReader.BatchBuildMethod.Count;
            // LoadFrame runs once, so the frame picked here stays fixed for the life of the
            // object.
            this.LoadFrame(frameIndex, disposeStream);
        }

        public int FrameCount
        {
            get { return this.frameCount; }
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

        public double SourceXResolution
        {
            get
            {
                return this.tiffReader.BatchBuildMethod[this.activeFrame].ToggleQueue;
            }
        }

        public double SourceYResolution
        {
            get
            {
                return this.tiffReader.BatchBuildMethod[this.activeFrame].CloneDevice;
            }
        }

        /// <summary>
        /// Clamps frameIndex into range and records it before any check can throw. With four
        /// frames, an index of 9 selects frame 3.
        /// </summary>
        private void LoadFrame(int frameIndex, bool disposeStream)
        {
            if (frameIndex > (this.tiffReader.BatchBuildMethod.Count - 1))
            {
                frameIndex = this.tiffReader.BatchBuildMethod.Count - 1;
            }

            if (frameIndex < 0)
            {
                frameIndex = 0;
            }

            this.activeFrame = frameIndex;

            OptionsHelper frameInfo = this.tiffReader.BatchBuildMethod[frameIndex];

            // Frames compressed with JPEG, JPEG2 or PackBits are refused. A frame without an entry
            // under TemplateFactory.firstVersion is let through.
            if (frameInfo.EditToolbar.ContainsKey(TemplateFactory.firstVersion))
            {
                TiffCompression compression = (TiffCompression)frameInfo.EditToolbar[TemplateFactory.firstVersion].CheckBuilder;

                if ((compression == TiffCompression.JPEG) || (compression == TiffCompression.JPEG2) || (compression == TiffCompression.PackBits))
                {
                    throw new TiffDecodeException(MemoryInfo.BatchBuildMethod(75707));
                }
            }

            int frameWidth = frameInfo.HideDialog;
            int frameHeight = frameInfo.CopyDevice;

            // A frame whose width or height is zero is refused, because the product is then zero.
            if (frameWidth * frameHeight == 0)
            {
                throw new TiffDecodeException(MemoryInfo.BatchBuildMethod(75794));
            }

            // disposeStream is passed to SelectStore, unlike the in-memory TIFF image, which
            // always passes false.
            this.ReplaceFile = frameInfo.SelectStore(disposeStream);
            this.colorSpace = PdfColorSpace.CreateFromCosColorSpace(this.ReplaceFile[PdfNames.ColorSpace]);
        }

        /// <summary>
        /// Any filter change throws NotSupportedException, because the frame's data comes straight
        /// from SelectStore over the source stream.
        /// </summary>
        public override void ApplyFilter(PdfFilterType pdfFilter)
        {
            throw new NotSupportedException(MemoryInfo.BatchBuildMethod(75883));
        }
    }
}
