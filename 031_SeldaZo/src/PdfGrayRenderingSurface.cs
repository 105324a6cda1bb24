/*
 * Gray surface that stores each pixel as two interleaved bytes, gray first and alpha second, in
 * one flat bitmap array. AddRegistry allocates width*height*2 bytes and sets the bounds, and the
 * other methods walk that array in steps of two. Color inputs are reduced to gray by averaging the
 * red, green and blue values. The (width, height) and (x, y, width, height) constructors mark the
 * surface as having alpha; the parameterless one builds an empty 0×0 surface without setting that
 * flag.
 */
using System;
using System.ComponentModel;
using System.IO;
using MivaFen.Rendering.RenderingSurfaces;

namespace SeldaZo
{
    /// <summary>
    /// Represents 2 byte gray and alpha pixel format gray image rendering surface.
    /// </summary>
    internal class PdfGrayRenderingSurface : PdfByteRenderingSurface
    {
        /// <summary>
        /// Initializes new instance of gray image rendering surface with alpha channel.
        /// </summary>
        internal PdfGrayRenderingSurface(int width, int height)
            : this(0, 0, width, height)
        {
        }

        /// <summary>
        /// Initializes new instance of empty gray image rendering surface.
        /// </summary>
        internal PdfGrayRenderingSurface()
        {
            this.AddRegistry(0, 0, 0, 0);
        }

        /// <summary>
        /// Initializes new instance of gray image rendering surface.
        /// </summary>
        internal PdfGrayRenderingSurface(int x, int y, int width, int height)
        {
            AddRegistry(x, y, width, height);
            this.hasAlphaChannel = true;
        }

        internal override void AddRegistry(int x, int y, int width, int height)
        {
            // Allocating a new array discards any earlier pixel data, so calling this again resets
            // the surface.
            bitmap = new byte[width * height * 2];
            channelCount = 2;
            type = PdfRenderingSurfaceType.Gray8;
            Bounds = new Rendering.Core.BoundingBox(x, y, (x + width), (y + height));
        }

        /// <summary>
        /// Replaces any earlier array with count new ConditionCollection objects, each bound to
        /// this surface.
        /// </summary>
        internal override void PrintToolbar(int count)
        {
            this.parentLock = new ConditionCollection[count];
            for (int i = 0; i < count; i++)
            {
                this.parentLock[i] = new ConditionCollection(this);
            }
        }

        public override void SetColorForOpaquePixels(int argb)
        {
            byte r = (byte)((argb >> 16) & 255);
            byte g = (byte)((argb >> 8) & 255);
            byte b = (byte)((argb) & 255);

            // For argb 0xFF336699 the channels are 51, 102 and 153, giving (51+102+153)/3 = 102;
            // the alpha byte of argb is not used.
            byte c = (byte)((r + g + b) / 3);

            for (int i = 0; i < Width * Height * 2; i += 2)
            {
                // Only pixels with nonzero alpha are recolored; fully transparent pixels keep
                // their old gray byte.
                if (bitmap[i + 1] != 0)
                {
                    bitmap[i] = c;
                }
            }
        }

        internal override void Change()
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override PdfRenderingSurface CreateCompatibleSurface(int x, int y, int width, int height, bool copyData)
        {
            var res = new PdfGrayRenderingSurface(x, y, width, height);

            if (copyData)
            {
                for (int i = 0; i < height; i++)
                {
                    // The source offset is measured from this surface's own origin: with bounds
                    // starting at (10,20), Width 100 and a request at (15,25), row i=0 starts at
                    // ((25-20)*100 + (15-10))*2 = 1010. The requested rectangle must lie inside
                    // these bounds, or Array.Copy throws.
                    Array.Copy(bitmap, ((y - Bounds.Y1 + i) * Width + (x - Bounds.X1)) * 2, res.bitmap, i * width * 2, width * 2);
                }
            }

            return res;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void Clear(byte r, byte g, byte b, byte a)
        {
            // The gray value is the average of r, g and b, while a is written unchanged into every
            // alpha byte.
            byte n = (byte)((r + g + b) / 3);
            for (int i = 0; i < bitmap.Length; i += 2)
            {
                bitmap[i] = n;
                bitmap[i + 1] = a;
            }
        }

        /// <summary>
        /// Writes the whole interleaved buffer, two bytes per pixel: gray first, then alpha.
        /// </summary>
        internal override void AddPackage(Stream stream)
        {
            stream.Write(bitmap, 0, Width * Height * 2);
        }

        internal override bool BatchBuildProject(int width, int height)
        {
            // True when the current buffer can already hold a width×height surface; a 200-byte
            // buffer from 10×10 accepts 5×20 but not 11×10.
            return width * height * 2 <= bitmap.Length;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void AdjustAlpha(byte alpha)
        {
            for (int i = 0; i < bitmap.Length; i += 2)
            {
                // Scales each alpha by alpha/256 with a small upward offset: 255 with alpha 128
                // gives (255+32640)>>8 = 128, 255 with 255 stays 255, and 0 stays 0. Gray bytes
                // are left unchanged.
                bitmap[i + 1] = (byte)(((255 + bitmap[i + 1] * alpha) >> 8));
            }
        }
    }
}
