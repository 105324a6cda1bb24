/*
 * Builds a PDF image from one frame of a TIFF. FunctionSet reads every frame from the stream at
 * load time and keeps the list. Setting ActiveFrame picks a frame, checks its compression and
 * size, and then rebuilds ReplaceFile and colorSpace from that frame. The resolution properties
 * read from the list entry at activeFrame, so they always describe the frame currently selected.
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
    public class PdfTiffImage : PdfImage
    {
        /// <summary>
        /// Holds the parsed frame list for the life of the image, so frames can be switched without
        /// reading the stream again.
        /// </summary>
        private FunctionSet tiffReader;
        private int frameCount;
        /// <summary>
        /// Starts at -1 during loading so that the first ActiveFrame assignment, even to frame 0,
        /// counts as a change and builds the image.
        /// </summary>
        private int activeFrame;

        public PdfTiffImage(string fileName)
            : this(fileName, 0)
        {
        }


        public PdfTiffImage(string fileName, int frameIndex)
        {
            using (var fileStream = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.Read))
            {
                this.LoadImage(fileStream, frameIndex);
            }
        }

        public PdfTiffImage(Stream stream)
            : this(stream, 0)
        {
        }

        public PdfTiffImage(Stream stream, int frameIndex)
        {
            this.LoadImage(stream, frameIndex);
        }

        private void LoadImage(Stream stream, int frameIndex)
        {
            this.tiffReader = new FunctionSet();
            this.tiffReader.GenerateIcon(stream);
            this.frameCount = this.tiffReader.BatchBuildMethod.Count;
            // Without this reset, a new frameIndex equal to the field's current value would skip
            // the setter's work and leave ReplaceFile unset.
            this.activeFrame = -1;
            this.ActiveFrame = frameIndex;
        }

        public int FrameCount
        {
            get { return this.frameCount; }
        }

        /// <summary>
        /// The setter clamps the index into the frame range. With three frames, 7 becomes 2 and -5
        /// becomes 0.
        /// </summary>
        public int ActiveFrame
        {
            get
            {
                return this.activeFrame;
            }
            set
            {
                // Assigning the frame that is already active does nothing, so nothing is rebuilt.
                if (value != this.activeFrame)
                {
                    this.activeFrame = value;

                    // The index is clamped against the list count taken now, not against the
                    // frameCount cached at load.
                    if (this.activeFrame > (this.tiffReader.BatchBuildMethod.Count - 1))
                    {
                        this.activeFrame = this.tiffReader.BatchBuildMethod.Count - 1;
                    }

                    if (this.activeFrame < 0)
                    {
                        this.activeFrame = 0;
                    }

                    OptionsHelper frameInfo = this.tiffReader.BatchBuildMethod[this.activeFrame];

                    // Frames that use JPEG, JPEG2 or PackBits compression are refused with
                    // TiffDecodeException. A frame with no entry under
                    // TemplateFactory.firstVersion passes this check.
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

                    // The product is zero when either side is zero. For example, a 640 by 0 frame
                    // is refused.
                    if (frameWidth * frameHeight == 0)
                    {
                        throw new TiffDecodeException(MemoryInfo.BatchBuildMethod(75794));
                    }

                    // The image stream and the colour space are replaced together, so switching
                    // frames also drops the old frame's data.
                    this.ReplaceFile = frameInfo.SelectStore(false);
                    this.colorSpace = PdfColorSpace.CreateFromCosColorSpace(this.ReplaceFile[PdfNames.ColorSpace]);
                }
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
        /// Reads ToggleQueue from the active frame's entry, so the value follows ActiveFrame.
        /// </summary>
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
        /// The stream must be seekable. Four bytes are read and the position is stepped back by
        /// four.
        /// </summary>
        internal static bool IsTiffStream(Stream stream)
        {
            byte[] bytes = new byte[4];
            stream.Read(bytes, 0, 4);
            stream.Seek(-4, SeekOrigin.Current);

            // The first two bytes must be one of two matching pairs. The next two bytes must then
            // hold one fixed value in either byte order.
            if ((bytes[0] == 0x49) && (bytes[1] == 0x49) || (bytes[0] == 0x4d) && (bytes[1] == 0x4d))
            {
                return ((bytes[2] == 0x2a) && (bytes[3] == 0x00) || (bytes[2] == 0x00) && (bytes[3] == 0x2a));
            }

            return false;
        }
    }
};
