/*
 * A 3-bytes-per-pixel strip surface that keeps each row in its own byte array, with channels in
 * the order Clear writes them: r, g, b. When no rows are passed in, the base ResolveActivity
 * allocates them. It can copy a region into a 4-channel byte surface with an opaque fourth byte.
 * It writes rows to a stream either raw or compressed with Deflate or LZW, recording each row's
 * offset and size in arrays the caller supplies.
 */
using System;
using System.ComponentModel;
using System.IO;
using MivaFen.Core.Cos;
using MivaFen.Core.Filters;
using MivaFen.Imaging.Tiff;
using MivaFen.Render.Mono;
using MivaFen.Rendering.Core;

namespace MivaFen.Rendering.RenderingSurfaces
{
    /// <summary>
    /// Represents RGB image rendering surface.
    /// </summary>
    public class PdfRgbStripRenderingSurface : PdfStripRenderingSurface<byte>
    {
        /// <summary>
        /// Creates new instance of PdfRgbStripRenderingSurface class.
        /// </summary>
        /// <param name="width">Rendering surface width in pixels.</param>
        /// <param name="height">Rendering surface height in pixels.</param>
        public PdfRgbStripRenderingSurface(int width, int height)
            : this(0, 0, width, height)
        {
        }

        /// <summary>
        /// Creates new instance of PdfRgbStripRenderingSurface class.
        /// </summary>
        public PdfRgbStripRenderingSurface()
            : this(0, 0, 0, 0)
        {
        }

        internal PdfRgbStripRenderingSurface(int x, int y, int width, int height)
            : this(null, x, y, width, height)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal PdfRgbStripRenderingSurface(byte[][] bitmap, int x, int y, int width, int height)
            : base(bitmap, x, y, width, height)
        {
            // pixelSize has to be set before ResolveActivity, because rows are allocated as width
            // * pixelSize bytes; 10 pixels wide gives 30-byte rows.
            this.type = PdfRenderingSurfaceType.RgbByte;
            this.pixelSize = 3;

            // A supplied bitmap is used as given; rows are allocated only when it is null.
            if (bitmap == null)
            {
                ResolveActivity(x, y, width, height);
            }

            this.hasAlphaChannel = false;
            this.channelCount = 3;
        }

        /// <summary>
        /// Fills lastCaption with one QueueAttribute per row, each bound to this surface, instead
        /// of the base class's choice by element type.
        /// </summary>
        internal override void CloneTextFile(int _height)
        {
            this.lastCaption = new QueueAttribute[_height];
            for (int i = 0; i < _height; i++)
            {
                this.lastCaption[i] = new QueueAttribute(this);
            }
        }

        internal override void ResolveActivity(int x, int y, int width, int height)
        {
            base.ResolveActivity(x, y, width, height);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void Clear(byte r, byte g, byte b, byte a)
        {
            // The a argument is ignored because rows have no fourth byte; every 3-byte pixel of
            // every row is filled.
            foreach (byte[] line in this.Bitmap)
            {
                for (int i = 0; i < line.Length; i += pixelSize)
                {
                    line[i] = r;
                    line[i + 1] = g;
                    line[i + 2] = b;
                }
            }
        }

        internal override void DeleteNode()
        {
        }

        /// <summary>
        /// Reports whether the current rows can hold the requested size. It needs at least height
        /// rows and a first row of at least width*3 bytes, so 100 rows of 300 bytes fit 100x100 but
        /// not 101x100.
        /// </summary>
        internal override bool FindPlugin(int width, int height)
        {
            byte[][] bitmap = this.Bitmap;

            if (bitmap.Length < height || bitmap[0].Length < width * pixelSize)
            {
                return false;
            }

            return true;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override PdfRenderingSurface CreateCompatibleSurface(int x, int y, int width, int height, bool copyData)
        {
            // The result is a 4-channel byte surface of the requested size, not an RGB one. With
            // copyData, the region starting at (x, y) of this surface is copied into it pixel by
            // pixel.
            PdfRgbaStripRenderingSurface<byte> rgbaImage = new PdfRgbaStripRenderingSurface<byte>(x, y, width, height);

            if (copyData)
            {
                int argbOffset = 0;
                int bgrOffset = 0;

                byte[][] sourceBitmap = this.Bitmap;
                byte[][] destinationBitmap = rgbaImage.Bitmap;

                for (int _y = 0; _y < height; _y++)
                {
                    for (int _x = 0; _x < width; _x++)
                    {
                        // The source steps 3 bytes per pixel and the destination 4. For example,
                        // _x = 2 with x = 5 reads from byte 21 and writes to byte 8.
                        bgrOffset = (_x + x) * pixelSize;
                        argbOffset = _x * 4;
                        destinationBitmap[_y][argbOffset] = sourceBitmap[_y + y][bgrOffset];
                        destinationBitmap[_y][argbOffset + 1] = sourceBitmap[_y + y][bgrOffset + 1];
                        destinationBitmap[_y][argbOffset + 2] = sourceBitmap[_y + y][bgrOffset + 2];
                        // The source has no fourth channel, so the destination's is set to 255.
                        destinationBitmap[_y][argbOffset + 3] = 255;
                    }
                }
            }

            return rgbaImage;
        }

        /// <summary>
        /// Writes Bounds.Height rows of Bounds.Width*3 bytes each, uncompressed, recording each
        /// row's start position in the stream and its byte count. Both arrays need at least
        /// Bounds.Height entries.
        /// </summary>
        internal override void CloneReference(Stream targetStream, int[] offsetArray, int[] partSizeArray)
        {
            int lineOffset = Bounds.Width * 3;

            int _height = Bounds.Height;

            byte[][] bitmap = Bitmap;
            for (int i = 0; i < _height; i++)
            {
                offsetArray[i] = (int)targetStream.Position;
                targetStream.Write(bitmap[i], 0, lineOffset);
                partSizeArray[i] = lineOffset;
            }
        }

        /// <summary>
        /// Compresses each row separately, so each row can be found through its recorded offset.
        /// Deflate is used only when asked for; every other scheme gets LZW.
        /// </summary>
        internal override void ListBuilder(Stream targetStream, TiffCompression compressionScheme, int[] offsetArray, int[] partSizeArray)
        {
            int _width = Bounds.Width;
            int _height = Bounds.Height;

            byte[][] bitmap = Bitmap;
            if (compressionScheme == TiffCompression.Deflate)
            {
                for (int i = 0; i < _height; i++)
                {
                    offsetArray[i] = (int)targetStream.Position;
                    long size = Filter.FlateEncode(new MemoryStream(bitmap[i], 0, _width * 3), targetStream);
                    // Setting the position from the size FlateEncode returns makes the next row
                    // start right after this row's compressed bytes.
                    targetStream.Position = offsetArray[i] + size;
                    partSizeArray[i] = (int)size;
                }
            }
            else
            {
                for (int i = 0; i < _height; i++)
                {
                    offsetArray[i] = (int)targetStream.Position;

                    MemoryStream sourceStream = new MemoryStream(bitmap[i], 0, _width * 3);

                    // A new LzwFilter with an empty dictionary encodes each row.
                    new LzwFilter(new PdfCosDictionary()).Encode(sourceStream, targetStream);

                    // For LZW, the row size is how far the stream position moved.
                    partSizeArray[i] = (int)(targetStream.Position - offsetArray[i]);
                }
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void ReadProcessedImageLine(int y, byte[] buffer, int offset, int count)
        {
            // The copy length always comes from Bounds.Width*3, for example 30 bytes for 10
            // pixels, so the buffer must hold that many bytes from offset.
            Buffer.BlockCopy(this.Bitmap[y], 0, buffer, offset, this.Bounds.Width * pixelSize);
        }
    }
}
