/*
 * Reads a TIFF file and exposes one of its frames as a PDF image. Initialize reads every frame
 * directory, stores the count and selects the first frame to use through ActiveFrame. The
 * ActiveFrame setter clamps the index, rejects some compression modes and zero-size frames, then
 * replaces ImageStream and colorSpace with that frame's data. The resolution properties read from
 * the active frame. IsTiffStream checks a stream's first four bytes and then seeks back four
 * bytes.
 */
using System;
using System.IO;

using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.NetCore;
using MivaFen.Imaging.Tiff;

namespace MivaFen.Graphics
{
    public class PdfTiffImage : PdfImage
    {
        /// <summary>
        /// Kept after Initialize so ActiveFrame and the resolution properties can reach any frame
        /// later.
        /// </summary>
        TiffDirectoryReader tiffFile;
        int frameCount;

        int activeFrame;

        public PdfTiffImage(Stream stream)
            :this(stream, 0)
        {
        }

        public PdfTiffImage(Stream stream, int frameIndex)
        {
            Initialize(stream, frameIndex);
        }

        void Initialize(Stream stream, int frameIndex)
        {
            tiffFile = new TiffDirectoryReader();
            tiffFile.Read(stream);

            frameCount = tiffFile.Frames.Count;

            // The clamped index never equals -1, so for a frameIndex of 0 or more the assignment
            // below passes the change check and loads a frame.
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
                // The check compares the requested value before clamping. With 3 frames, 7 is
                // clamped to 2 and -5 to 0.
                if(value != activeFrame)
                {
                    activeFrame = value;

                    if(activeFrame > tiffFile.Frames.Count - 1)
                    {
                        activeFrame = tiffFile.Frames.Count - 1;
                    }

                    if(activeFrame < 0)
                    {
                        activeFrame = 0;
                    }

                    TiffPageDecoder frame = tiffFile.Frames[activeFrame];

                    // Frames using OJpeg, Jpeg or PackBits compression throw, and so do frames
                    // with zero width or height; the throw comes after activeFrame has changed and
                    // before ImageStream is replaced.
                    if(frame.Tags.ContainsKey(TiffTag.Compression) == true)
                    {
                        TiffCompressionCode compressionMode = (TiffCompressionCode)((int)frame.Tags[TiffTag.Compression].Value);

                        if(compressionMode == TiffCompressionCode.OJpeg ||
                           compressionMode == TiffCompressionCode.Jpeg ||
                           compressionMode == TiffCompressionCode.PackBits)
                        {
                            throw new TiffDecodeException("Unsupported compression mode in TIFF image.");
                        }
                    }

                    int width = frame.ImageWidth;
                    int height = frame.ImageHeight;

                    if(width * height == 0)
                    {
                        throw new TiffDecodeException("Invalid TIFF image, width or height is zero.");
                    }

                    ImageStream = frame.LoadStreamObject(false);

                    // colorSpace is rebuilt from the new stream's /ColorSpace so it follows the
                    // loaded frame.
                    colorSpace = PdfColorSpace.CreateFromCosColorSpace(ImageStream[PdfNames.ColorSpace]);
                }
            }
        }

        /// <summary>
        /// Width of the image in pixels.<br/>
        /// This width overrides the actual width of the image specified by the raw stream.
        /// </summary>
        public override int Width
        {
            get
            {
                return ImageStream.GetKeyValueAsInteger("/Width", 0);
            }
            set
            {
                if(value <= 0)
                {
                    throw new ArgumentOutOfRangeException("Width", "Width cannot be less than or equal to zero.");
                }

                ImageStream[PdfNames.Width] = new PdfCosNumber(value);
            }
        }

        /// <summary>
        /// Height of the image in pixels.<br/>
        /// This height overrides the actual height of the image specified by the raw stream.
        /// </summary>
        public override int Height
        {
            get
            {
                return ImageStream.GetKeyValueAsInteger("/Height", 0);
            }
            set
            {
                if(value <= 0)
                {
                    throw new ArgumentOutOfRangeException("Height", "Height cannot be less than or equal to zero.");
                }

                ImageStream[PdfNames.Height] = new PdfCosNumber(value);
            }
        }

        /// <summary>
        /// Both resolutions come from the active frame's directory, so they change whenever
        /// ActiveFrame changes.
        /// </summary>
        public double SourceXResolution
        {
            get
            {
                return tiffFile.Frames[activeFrame].HorizontalResolution;
            }
        }

        public double SourceYResolution
        {
            get
            {
                return tiffFile.Frames[activeFrame].VerticalResolution;
            }
        }

        /// <summary>
        /// The stream must support seeking. The method returns true when the first two bytes are
        /// both 0x49 or both 0x4D and the next two are 0x2a and 0x00 in either order.
        /// </summary>
        internal static bool IsTiffStream(Stream stream)
        {
            byte[] fileHeadBytes = new byte[4];
            int bytesRead = stream.Read(fileHeadBytes, 0, 4);
            long oldPos = stream.Seek(-4, SeekOrigin.Current);

            //Intel byte order
            if(fileHeadBytes[0] == 0x49 && fileHeadBytes[1] == 0x49
               &&
               (fileHeadBytes[2] == 0x2a && fileHeadBytes[3] == 0x00 || fileHeadBytes[2] == 0x00 && fileHeadBytes[3] == 0x2a)
               )
            {
                return true;
            }

            //Motorola
            if(fileHeadBytes[0] == 0x4D && fileHeadBytes[1] == 0x4D
               &&
               (fileHeadBytes[2] == 0x2a && fileHeadBytes[3] == 0x00 || fileHeadBytes[2] == 0x00 && fileHeadBytes[3] == 0x2a)
               )
            {
                return true;
            }

            return false;
        }
    }
}
