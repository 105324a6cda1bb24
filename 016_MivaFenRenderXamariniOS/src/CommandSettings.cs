/*
 * Implements a gray-plus-alpha rendering surface on the base strip surface's byte-array rows,
 * using two bytes per pixel with gray first and alpha second. The constructors chain down to the
 * one that takes an optional row array and sets the format. Clear, SetColorForOpaquePixels and
 * AdjustAlpha each walk the rows two bytes at a time, and colors become gray by averaging red,
 * green and blue. CreateCompatibleSurface builds a new surface of the same format and can copy a
 * sub-rectangle into it.
 */
using System;
using System.ComponentModel;
using MivaFen.Graphics;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.iOS
{
    internal class CommandSettings : PdfStripRenderingSurface<byte>
    {
        internal CommandSettings(Int32 sessionCount, Int32 activePath) : this(0, 0, sessionCount, activePath) { }
        internal CommandSettings() : this(0, 0, 0, 0) { }

        internal CommandSettings(Int32 sessionCount, Int32 activePath, Int32 filterInitialized, Int32 parentQuery)
            : this(null, sessionCount, activePath, filterInitialized, parentQuery) { }

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal CommandSettings(Byte[][] sessionCount, Int32 activePath, Int32 filterInitialized, Int32 parentQuery, Int32 optionsCollection)
            : base(sessionCount, activePath, filterInitialized, parentQuery, optionsCollection)
        {
            this.type = PdfRenderingSurfaceType.Gray8;
            // Each pixel is one gray byte followed by one alpha byte, and the pixel loops step by
            // this size.
            this.pixelSize = 2 * sizeof(Byte);

            // ReduceMenu is called with the four dimension arguments only when no rows are
            // supplied.
            if (sessionCount == null)
            {
                ReduceMenu(activePath, filterInitialized, parentQuery, optionsCollection);
            }

            this.hasAlphaChannel = true;
            this.channelCount = 1;
        }

        internal override void NavigateNode(Int32 sessionCount)
        {
            // Replaces the array with sessionCount new PaneContext objects, each built with this
            // surface.
            this.parentFilter = new PaneContext[sessionCount];

            for (var i = 0; i < sessionCount; i++)
            {
                parentFilter[i] = new PaneContext(this);
            }
        }

        internal override void ReduceMenu(Int32 sessionCount, Int32 activePath, Int32 filterInitialized, Int32 parentQuery)
        {
            base.ReduceMenu(sessionCount, activePath, filterInitialized, parentQuery);
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public override void Clear(Byte r, Byte g, Byte b, Byte a)
        {
            // Gray is the integer mean of the three channels, so r=255, g=0, b=0 gives 85.
            var val = (Byte)((r + g + b) / 3);

            foreach (var arr in Bitmap)
            {
                for (var i = 0; i < arr.Length; i += pixelSize)
                {
                    arr[i] = val;
                    // Alpha goes in the byte right after the gray byte.
                    arr[i + 1] = a;
                }
            }
        }

        public override void SetColorForOpaquePixels(Int32 argb)
        {
            var r = (Byte)((argb >> 16) & 0xFF);
            var g = (Byte)((argb >> 8) & 0xFF);
            var b = (Byte)(argb & 0xFF);

            var val = (Byte)((r + g + b) / 3);

            for (var i = 0; i < this.Width * this.Height * 2; i += 2)
            {
                foreach (var arr in this.Bitmap)
                {
                    for (var j = 0; j < arr.Length; j += pixelSize)
                    {
                        // Only pixels with nonzero alpha get the new gray, and their alpha is left
                        // as it is.
                        if (arr[j + 1] != 0)
                        {
                            arr[j] = val;
                        }
                    }
                }
            }
        }

        internal override void EnableForm() { }

        internal override Boolean NavigateAction(Int32 sessionCount, Int32 activePath)
        {
            var arrs = Bitmap;
            // Checks that there are at least activePath rows and that the first row holds
            // sessionCount pixels, so sessionCount 10 needs 20 bytes.
            return arrs.Length >= activePath && arrs[0].Length >= sessionCount * pixelSize;
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public override PdfRenderingSurface CreateCompatibleSurface(Int32 x, Int32 y, Int32 width, Int32 height, Boolean copyData)
        {
            // The new surface goes through the null-rows constructor path, so it gets its own
            // rows.
            var renderingSurface = new CommandSettings(x, y, width, height);

            if (copyData)
            {
                var srcBitmap = Bitmap;
                var dstBitmap = renderingSurface.Bitmap;

                for (var i = 0; i < height; i++)
                {
                    // The source row is y minus Bounds.Y1 plus i, and byte offsets are doubled, so
                    // x - X1 = 3 starts at byte 6 and width 4 copies 8 bytes.
                    Array.Copy(srcBitmap[(y - Bounds.Y1) + i], (x - Bounds.X1) << 1, dstBitmap[i], 0, width << 1);
                }
            }

            return renderingSurface;
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public override void AdjustAlpha(Byte alpha)
        {
            foreach (var arr in Bitmap)
            {
                for (var i = 0; i < arr.Length; i += 2)
                {
                    // Scales each alpha byte and leaves gray untouched, so alpha 255 with factor
                    // 128 gives (255 + 32640) >> 8 = 128.
                    arr[i + 1] = (Byte)((0xFF + arr[i + 1] * alpha) >> 8);
                }
            }
        }
    }
}
