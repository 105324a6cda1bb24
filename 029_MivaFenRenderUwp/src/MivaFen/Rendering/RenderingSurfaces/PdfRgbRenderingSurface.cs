using System;
using System.ComponentModel;
using System.IO;
using MivaFen.Rendering.Core;
using MivaFen.Imaging.Tiff;
using MivaFen.Core.Filters;
using MivaFen.Core.Cos;
using MivaFen.Render.Uwp;

namespace MivaFen.Rendering.RenderingSurfaces
{
    /// <summary>
    /// Place where all pixels reside. This is RGB surface (R G B).
    /// </summary>
    public class PdfRgbRenderingSurface : PdfByteRenderingSurface
    {

        /// <summary>
        /// Rendering surface of specified width and height.
        /// </summary>
        /// <param name="width">Drawing surface width.</param>
        /// <param name="height">Drawing surface height.</param>
        public PdfRgbRenderingSurface(int width, int height)
            : this(0, 0, width, height)
        {
            // RGB carries no alpha. The flag is set after the chained constructor has allocated
            // the buffer.
            hasAlphaChannel = false;
        }

        /// <summary>
        /// Creates surface with size 0x0. Size can be set upon creation by calling SetSize() method.
        /// </summary>
        public PdfRgbRenderingSurface()
        {
            // Allocates an empty buffer with zero bounds, so the bitmap is not null before
            // SetSize.
            AllocateBitmap(0, 0, 0, 0);
        }

        internal PdfRgbRenderingSurface(int x, int y, int width, int height)
        {
            AllocateBitmap(x, y, width, height);
        }

        internal override void AllocateBitmap(int x, int y, int width, int height)
        {
            // Replaces the buffer with a zeroed one, so existing pixels are lost. Arguments (10,
            // 20, 100, 50) give 15000 bytes and bounds from 10,20 to 110,70.
            bitmap = new byte[width * height * 3];
            channelCount = 3;
            type = PdfRenderingSurfaceType.RgbByte;
            Bounds = new BoundingBox(x, y, x + width, y + height);
        }

        internal override void CreateRenderers(int count)
        {
            // Each entry is bound to this surface. GetRenderer returns them by index.
            renderers = new RgbSurfaceRenderer[count];
            for (int i = 0; i < count; i++)
            {
                renderers[i] = new RgbSurfaceRenderer(this);
            }
        }

        internal override int GetImageByteCount()
        {
            return (this.Bounds.Height * this.Bounds.Width * 3);
        }

        /// <summary>
        /// Creates compatible surface.
        /// </summary>
        /// <param name="x">Surface cordinates relative to parent.</param>
        /// <param name="y">Surface cordinates relative to parent.</param>
        /// <param name="width">Surface width.</param>
        /// <param name="height">Surface height.</param>
        /// <returns>Surface.</returns>
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public override PdfRenderingSurface CreateCompatibleSurface(int x, int y, int width, int height, bool copyData)
        {
            // The result is an RGBA byte surface, not an RGB one.
            PdfRgbaByteRenderingSurface s = new PdfRgbaByteRenderingSurface(x, y, width, height);

            if (copyData)
            {
                int dindex = 0;
                int sindex = 0;

                for (int iy = 0; iy < height; iy++)
                {
                    for (int ix = 0; ix < width; ix++)
                    {
                        // The source stride is this surface's Width, so the rectangle must lie
                        // inside it. With x = 2, y = 1, Width = 10 and the Bounds at the origin,
                        // pixel (0,0) maps to source byte 36 and target byte 0.
                        sindex = 3 * ((iy + y - Bounds.Y1) * Width + (ix + x - Bounds.X1));
                        dindex = 4 * (iy * width + ix);

                        s.Bitmap[dindex] = bitmap[sindex];
                        s.Bitmap[dindex + 1] = bitmap[sindex + 1];
                        s.Bitmap[dindex + 2] = bitmap[sindex + 2];
                        // Copied pixels are made fully opaque.
                        s.Bitmap[dindex + 3] = 255;
                    }
                }
            }

            return (s);
        }

        /// <summary>
        /// Clears drawing surface by specified color
        /// </summary>
        /// <param name="r">Color red component.</param>
        /// <param name="g">Color green component.</param>
        /// <param name="b">Color blue component.</param>
        /// <param name="a">Color alpha component.</param>
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public override void Clear(byte r, byte g, byte b, byte a)
        {
            // Alpha is ignored, since the surface has no alpha channel.
            for (int i = 0; i < bitmap.Length; i += 3)
            {
                bitmap[i] = r;
                bitmap[i + 1] = g;
                bitmap[i + 2] = b;
            }
        }

        internal override void WriteRaw(Stream stream)
        {
            // Writes raw RGB bytes with no header.
            stream.Write(bitmap, 0, (Width * Height) * 3);
        }

        internal override bool CanReuseBuffer(int width, int height)
        {
            // True when the current buffer already holds width x height RGB pixels, so it can be
            // reused instead of reallocated.
            return ((width * height * 3) <= bitmap.Length);
        }

        internal override void SetBitmap(object data)
        {
            // A value that is not a byte[] throws InvalidCastException. Bounds are left as they
            // are.
            bitmap = (byte[])data;
        }

        internal override void WriteTiffStrips(Stream stream, int[] stripOffsets, int[] stripByteCounts)
        {
            int rowByteSize = (Bounds.Width) * 3;
            int height = Bounds.Height;
            byte[] data = this.Bitmap;

            stream.Write(data, 0, (rowByteSize * height));
        }

        internal override void WriteCompressedTiffStrips(Stream stream, TiffCompression compression, int[] stripOffsets, int[] stripByteCounts)
        {
            int width = Bounds.Width;
            int height = Bounds.Height;

            byte[] data = this.Bitmap;
            // 32946 is the Deflate code from the compression table in the base class. Any other
            // value takes the LZW path.
            if ((int)compression == 32946) //Deflate
            {
                long offset = stream.Position;
                long length = Filter.FlateEncode(new MemoryStream(data), stream);
                // Position is set explicitly to just past the compressed bytes: the start offset
                // plus the returned length.
                stream.Position = offset + length;
            }
            else //LZW
            {
                MemoryStream ms = new MemoryStream(data);
                LzwFilter filter = new LzwFilter(new PdfCosDictionary());
                filter.Encode(ms, stream);
            }
        }

        /// <summary>
        /// This method is used by encoders to read bytes from surface buffer.
        /// Method is marked as public, to allow codeplex and other developers to implement their own encoders.
        /// </summary>
        /// <param name="y">Scanline.</param>
        /// <param name="buffer">Destination buffer.</param>
        /// <param name="offset">Index into destination buffer where to start placing bytes.</param>
        /// <param name="count">Byte count.</param>
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public override void ReadProcessedImageLine(int y, byte[] buffer, int offset, int count)
        {
            byte[] data = this.Bitmap;
            // Width 10 and y = 3 copy bytes 90 to 119.
            int lineLength = Bounds.Width * 3;
            System.Buffer.BlockCopy(data, (y * lineLength), buffer, offset, lineLength);
        }
    }
}
