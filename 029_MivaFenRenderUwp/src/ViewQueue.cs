/*
 * Writes rendered pixels into strip bitmaps, blending each run through generatorCount. ViewQueue
 * targets a byte surface with 4 bytes per pixel and calls EditView. BitmapStack targets a
 * PdfGray8StripRenderingSurface and calls DetachMethod, with source runs laid out as gray then
 * alpha. Each class handles three kinds of input: coverage runs from an OptionsSettings scanline,
 * rows of packed 32-bit ARGB ints, and copies from another surface with an optional mask. Row
 * indexes and offsets are always taken relative to the surface Bounds.
 */
using MivaFen.Graphics;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Uwp
{
    internal class ViewQueue : PaneDictionary
    {
        private PdfStripRenderingSurface<byte> surface;
        private byte[] buffer;
        private const int maxWidth = 1024 * 64;

        internal ViewQueue(PdfStripRenderingSurface<byte> surface)
        {
            this.surface = surface;
            // Room for one converted row of maxWidth (65536) pixels at 4 bytes each.
            buffer = new byte[4 * maxWidth];
        }

        internal override void UpdateAspect(OptionsSettings scanline)
        {
            var y = scanline.BuildAspect;
            
            var step = scanline.TestPane();
            // Runs are read from windowInstance at index 1 through TestPane(), inclusive.
            for (var i = 1; i <= step; i++)
            {
                FileStream node = scanline.windowInstance[i];
                // Example: with Bounds X1 100, a run at x 103 starts at byte 12 of the row, and
                // the row is y − Bounds.Y1.
                generatorCount.EditView(surface.Bitmap[y - surface.Bounds.Y1], 4 * (node.valuesDisposed - surface.Bounds.X1), node.activeTimer, scanline.previousNames, scanline.urlMap, node.currentContainer);
            }
        }

        internal override void ExtractPath(int x, int y, int count, int[] src, int srcIndex, byte[] msk, int maskIndex)
        {
            for (var i = 0; i < count; i++)
            {
                // Each ARGB int is split into bytes ordered R, G, B, A. For example, 0x80FF2010
                // becomes FF, 20, 10, 80.
                buffer[4 * i + 3] = (byte)(src[srcIndex + i] >> 24 & 0xFF);
                buffer[4 * i + 0] = (byte)(src[srcIndex + i] >> 16 & 0xFF);
                buffer[4 * i + 1] = (byte)(src[srcIndex + i] >> 8 & 0xFF);
                buffer[4 * i + 2] = (byte)(src[srcIndex + i] & 0xFF);
            }

            // The buffer was filled from position 0, so the source offset is 0.
            generatorCount.EditView(surface.Bitmap[y - surface.Bounds.Y1], 4 * (x - surface.Bounds.X1), count, buffer, 0, msk, maskIndex);
        }

        internal override void Join(PdfRenderingSurface bmp, int x, int y, int sw, int sh, int sx, int sy, IMaskRenderingSurface msk, int mw)
        {
            var src = (bmp as PdfStripRenderingSurface<byte>).Bitmap;
            var boff = x;

            var pstep = 0;
            byte[][] mska;
            // Without a mask, one row of rootData bytes all set to 0xFF is built, and pstep 0
            // makes every row use it from offset 0. With a mask, pstep 1 selects mask row j and
            // reading starts at x.
            if (msk == null)
            {
                mw = 0;
                boff = 0;
                mska = new byte[1][];
                mska[0] = new byte[bmp.rootData];
                for (var i = 0; i < bmp.rootData; i++)
                {
                    mska[0][i] = 0xFF;
                }
            }
            else
            {
                pstep = 1;
                mska = (msk as PdfGray8StripRenderingSurface).Bitmap;
            }

            for (var j = 0; j < sh; j++)
            {
                // Source rows and byte offsets are taken relative to the source surface's own
                // Bounds.
                generatorCount.EditView(surface.Bitmap[j + sy - surface.Bounds.Y1], 4 * (sx - surface.Bounds.X1), sw, src[j + y - bmp.Bounds.Y1], 4 * (x - bmp.Bounds.X1), mska[j * pstep], boff);
            }
        }
    }

    internal class BitmapStack : PaneDictionary
    {
        private PdfGray8StripRenderingSurface surface;
        private byte[] buffer;
        private const int maxWidth = 1024 * 64;

        internal BitmapStack(PdfGray8StripRenderingSurface surface)
        {
            this.surface = surface;
            buffer = new byte[2 * maxWidth];
        }

        /// <summary>
        /// Puts alpha in the high byte and the plain average of R, G and B in the low byte. For
        /// example, 0x80FF2010 gives (255+32+16)/3 = 101 = 0x65, so the result is 0x8065.
        /// </summary>
        internal override int ListTemplate(int color)
        {
            var a0 = (byte)(color >> 24 & 0xFF);
            var r0 = (byte)(color >> 16 & 0xFF);
            var g0 = (byte)(color >> 8 & 0xFF);
            var b0 = (byte)(color & 0xFF);
            var l0 = (byte)((r0 + g0 + b0) / 3);

            return a0 << 8 | l0;
        }

        internal override void UpdateAspect(OptionsSettings scanline)
        {
            var y = scanline.BuildAspect;
            var step = scanline.TestPane();
            for (var i = 1; i <= step; i++)
            {
	            FileStream node = scanline.windowInstance[i];

				generatorCount.DetachMethod(surface.Bitmap[y - surface.Bounds.Y1], node.valuesDisposed - surface.Bounds.X1, node.activeTimer, scanline.previousNames, scanline.urlMap, node.currentContainer);
            }
        }

        internal override void ExtractPath(int x, int y, int count, int[] src, int index, byte[] msk, int moff)
        {
            byte a0;
            byte r0;
            byte g0;
            byte b0;
            for (var i = 0; i < count; i++)
            {
                a0 = (byte)(src[index + i] >> 24 & 0xFF);
                r0 = (byte)(src[index + i] >> 16 & 0xFF);
                g0 = (byte)(src[index + i] >> 8 & 0xFF);
                b0 = (byte)(src[index + i] & 0xFF);
                // Each pixel becomes two buffer bytes, gray then alpha, using the same average as
                // ListTemplate.
                buffer[2 * i] = (byte)((r0 + g0 + b0) / 3);
                buffer[2 * i + 1] = a0;
            }

            var dst = surface.Bitmap;
            generatorCount.DetachMethod(dst[y - surface.Bounds.Y1], x - surface.Bounds.X1, count, buffer, 0, msk, moff);
        }

        internal override void Join(PdfRenderingSurface bmp, int x, int y, int sw, int sh, int sx, int sy, IMaskRenderingSurface msk, int mw)
        {
            var src = (bmp as ServerToken).Bitmap;
            var boff = x;

            var pstep = 0;
            byte[][] mska;
            if (msk == null)
            {
                mw = 0;
                boff = 0;
                mska = new byte[1][];
                mska[0] = new byte[bmp.rootData];
                for (var i = 0; i < bmp.rootData; i++)
                {
                    mska[0][i] = 0xFF;
                }
            }
            else
            {
                pstep = 1;
                mska = (msk as PdfGray8StripRenderingSurface).Bitmap;
            }

            var dst = surface.Bitmap;
            for (var j = 0; j < sh; j++)
            {
                // Source offsets step 2 bytes per pixel, while the destination offset is the pixel
                // index relative to Bounds.X1.
                generatorCount.DetachMethod(dst[j + sy - surface.Bounds.Y1], sx - surface.Bounds.X1, sw, src[j + y - bmp.Bounds.Y1], 2 * (x - bmp.Bounds.X1), mska[j * pstep], boff);
            }
        }
    }
}
