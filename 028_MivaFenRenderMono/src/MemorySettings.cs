/*
 * Implements a grayscale surface with alpha, stored as strips: one byte array per row, with two
 * bytes per pixel (gray, then alpha). The base strip class owns the row arrays through Bitmap.
 * This class sets the pixel format and overrides the per-pixel operations to walk each row in
 * steps of pixelSize. Colors become gray as the plain average of red, green and blue.
 */
namespace MivaFen.Render.Mono
{
    using System;
    using System.ComponentModel;

    internal class MemorySettings : MivaFen.Rendering.RenderingSurfaces.PdfStripRenderingSurface<byte>
    {
        internal MemorySettings(int width, int height) : this(0, 0, width, height)
        {
        }

        internal MemorySettings() : this(0, 0, 0, 0)
        {
        }

        internal MemorySettings(int x, int y, int width, int height) : this(null, x, y, width, height)
        {
        }

        /// <summary>
        /// When strips is null the rows are allocated through IncreaseMemory; otherwise the
        /// supplied rows are used as given. The format fields are set after the base constructor
        /// runs, and hasAlphaChannel is always set to true.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal MemorySettings(byte[][] strips, int x, int y, int width, int height) : base(strips, x, y, width, height)
        {
            type = MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurfaceType.Gray8;
            pixelSize = 2;
            if (strips == null)
            {
                IncreaseMemory(x, y, width, height);
            }
            hasAlphaChannel = true;

            channelCount = 1;
        }

        /// <summary>
        /// Builds count MenuItemHelper instances, each bound to this surface, in currentId.
        /// </summary>
        internal override void CloseOutline(int count)
        {
            currentId = new MenuItemHelper[count];
            for (int i = 0; i < count; i++)
            {
                currentId[i] = new MenuItemHelper(this);
            }
        }

        internal override void IncreaseMemory(int x, int y, int width, int height)
        {
            base.IncreaseMemory(x, y, width, height);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void Clear(byte r, byte g, byte b, byte a)
        {
            byte gray;
            int l;

            gray = (byte)((r + g + b) / 3);
            byte[][] arr = Bitmap;

            for (int i = 0; i < arr.Length; i++)
            {
                byte[] inner = arr[i];

                l = 0;
                while (l < inner.Length)
                {
                    inner[l] = gray;
                    inner[l + 1] = a;

                    l += pixelSize;
                }
            }
        }

        /// <summary>
        /// Recolors only pixels with non-zero alpha and leaves alpha unchanged, one row array at a
        /// time.
        /// </summary>
        public override void SetColorForOpaquePixels(int argb)
        {
            byte rc, gc, bc, gray;
            byte[][] bitmap;
            int l;
            rc = (byte)((argb >> 16) & 0xFF);
            gc = (byte)((argb >> 8) & 0xFF);
            bc = (byte)(argb & 0xFF);
            gray = (byte)((rc + gc + bc) / 3);

            bitmap = Bitmap;

            for (int b = 0; b < bitmap.Length; b++)
            {
                byte[] inner = bitmap[b];

                l = 0;
                while (l < inner.Length)
                {
                    if (inner[l + 1] != 0)
                    {
                        inner[l] = gray;
                    }

                    l += pixelSize;
                }
            }
        }

        internal override void QuoteToolbox()
        {
        }

        /// <summary>
        /// Checks the row count and the width of the first row only, so all rows are taken to be as
        /// wide as the first.
        /// </summary>
        internal override bool TogglePlugin(int width, int height)
        {
            byte[][] bitmap = Bitmap;

            if (bitmap.Length >= height && bitmap[0].Length >= width * pixelSize)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface CreateCompatibleSurface(int x, int y, int width, int height, bool copyData)
        {
            MemorySettings surface = new MemorySettings(x, y, width, height);

            if (copyData)
            {
                int sourceOffset = (x - Bounds.X1) * 2;

                byte[][] from = Bitmap;
                byte[][] to = surface.Bitmap;

                for (int i = 0; i < height; i++)
                {
                    Array.Copy(from[y - Bounds.Y1 + i], sourceOffset, to[i], 0, width * 2);
                }
            }

            return surface;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void AdjustAlpha(byte alpha)
        {
            byte[][] strips = Bitmap;

            for (int i = 0; i < strips.Length; i++)
            {
                byte[] inner = strips[i];

                for (int j = 0; j < inner.Length; j += 2)
                {
                    inner[j + 1] = (byte)((255 + inner[j + 1] * alpha) >> 8);
                }
            }
        }
    }
}
