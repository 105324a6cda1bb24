/*
 * Implements a gray rendering surface kept as an array of byte lines, with two bytes per pixel: a
 * gray value followed by its alpha. Every constructor ends in the five-argument one, which sets
 * the pixel format and calls DetachTeltanex with the bounds only when no bitmap is supplied. Color
 * operations average RGB to gray and step through each line two bytes at a time, so every line
 * length is expected to be even.
 */
using System;
using System.ComponentModel;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.Mac
{
    internal class AddinSite : PdfStripRenderingSurface<byte>
    {
        /// <summary>
        /// Origin is fixed at 0,0, so the x and y given here become the width and height.
        /// </summary>
        internal AddinSite (int x, int y) : this(0, 0, x, y)
        {
        }

        internal AddinSite ()
            : this(0, 0, 0, 0)
        {
        }

        internal AddinSite (int x, int y, int width, int height)
            : this(null, x, y, width, height)
        {
        }


        [EditorBrowsable(EditorBrowsableState.Never)]
        internal AddinSite (byte[][] bitmap, int x, int y, int width, int height)
            : base(bitmap, x, y, width, height)
        {
            this.type = PdfRenderingSurfaceType.Gray8;
            this.pixelSize = 2;

            if (bitmap == null) {
                DetachTeltanex (x, y, width, height);
            }
            this.hasAlphaChannel = true;
            this.channelCount = 1;
        }

        internal override void ExtractAddin (int stripCount)
        {
            // Fills parentFilter with stripCount new ToolbarSerializer objects, each bound to this
            // surface; a count of 0 yields an empty array.
            parentFilter = new ToolbarSerializer[stripCount];
            for (int idx = 0; idx < stripCount; idx++) {
                parentFilter [idx] = new ToolbarSerializer (this);
            }
        }

        internal override void DetachTeltanex (int x, int y, int width, int height)
        {
            base.DetachTeltanex (x, y, width, height);
        }

        [EditorBrowsableAttribute (EditorBrowsableState.Never)]
        public override void Clear (byte r, byte g, byte b, byte a)
        {
            // Integer average, e.g. 10, 20 and 31 give 61 / 3 = 20; the largest sum, 765, gives
            // 255, so the byte cast never wraps.
            var gray = (byte)((r + g + b) / 3);
            foreach (var line in Bitmap) {
                int idx = 0;
                while (idx < line.Length) {
                    line [idx] = gray;
                    line [idx + 1] = a;
                    idx += pixelSize;
                }
            }
        }

        public override void SetColorForOpaquePixels (int argb)
        {
            var r = (byte)((argb >> 16) & 0xFF);
            var g = (byte)((argb >> 8) & 0xFF);
            var b = (byte)(argb & 0xFF);
            var gray = (byte)((r + g + b) / 3);

            for (int x_idx = 0; x_idx < nextMessage * lastTimer * 2; x_idx += 2) {
                foreach (var line in Bitmap) {
                    int idx = 0;
                    while (idx < line.Length) {
                        // Pixels with alpha 0 keep their gray byte unchanged.
                        if (line [idx + 1] != 0) {// There is non transparent pixel
                            line [idx] = gray;
                        }
                        idx += pixelSize;
                    }
                }
            }
        }


        internal override void ListServer ()
        {
        }

        internal override bool ConnectView (int width, int height)
        {
            var lines = Bitmap;
            // Only the first line is measured, so all lines are taken to have the same width; a
            // width of 100 needs at least 200 bytes per line.
            if (lines.Length < height || lines [0].Length < width * pixelSize) {
                return false;
            }
            return true;
        }

        [EditorBrowsableAttribute (EditorBrowsableState.Never)]
        public override PdfRenderingSurface CreateCompatibleSurface (int x, int y, int width, int height, bool copyData)
        {
            var result = new AddinSite (x, y, width, height);
            if (copyData) {
                var sourceBitmap = Bitmap;
                var targetBitmap = result.Bitmap;
                // Source rows and columns are relative to Bounds.Y1 and Bounds.X1; e.g. x 10 with
                // Bounds.X1 4 starts at byte (10 - 4) * 2 = 12 and copies width * 2 bytes per row.
                for (int idx = 0; idx < height; idx++) {
                    Array.Copy (sourceBitmap [y - Bounds.Y1 + idx], (x - Bounds.X1) * 2, targetBitmap [idx], 0, width * 2);
                }
            }

            return result;
        }

        [EditorBrowsableAttribute (EditorBrowsableState.Never)]
        public override void AdjustAlpha (byte alpha)
        {
            foreach (var lineBuffer in Bitmap) {
                for (int idx = 0; idx < lineBuffer.Length; idx += 2) {
                    // Scales each alpha byte by alpha/256 with a bias of 255: byte 255 with alpha
                    // 255 gives 65280 >> 8 = 255, with alpha 128 gives 32895 >> 8 = 128, and byte
                    // 0 stays 0.
                    lineBuffer [idx + 1] = (byte)((255 + lineBuffer [idx + 1] * alpha) >> 8);
                }
            }
        }
    }
}
