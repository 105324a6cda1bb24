/*
 * Converts packed 32-bit ARGB colors to gray-and-alpha byte pairs and writes spans of them into a
 * PdfGray8StripRenderingSurface through activeCancel.OpenNode. Rows and columns are turned into
 * bitmap indices by subtracting the surface's Bounds.Y1 and Bounds.X1. RebuildToolbar overwrites
 * the shared lineBuffer on each call. NavigateRegistry copies a block row by row, with an optional
 * gray mask.
 */
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.Android
{
    internal class BitmapDictionary : StubSerializer
    {
        private PdfGray8StripRenderingSurface targetSurface;
        /// <summary>
        /// Scratch row reused by every RebuildToolbar call at two bytes per pixel, so one call
        /// takes at most 65536 pixels; a larger count runs past its 131072 bytes and throws
        /// IndexOutOfRangeException.
        /// </summary>
        private byte[] lineBuffer;
        private const int MaxLineWidth = 65536;

        internal BitmapDictionary(PdfGray8StripRenderingSurface surface)
        {
            targetSurface = surface;
            lineBuffer = new byte[MaxLineWidth * 2];
        }

        /// <summary>
        /// Gray is the truncated mean of red, green and blue, and alpha sits above it: 0x80FF0000
        /// gives a=128 and gray=(255+0+0)/3=85, so the result is 128*256+85=32853.
        /// </summary>
        internal override int RemoveStream(int color)
        {
            byte a = (byte)((color >> 24) & 255);
            byte r = (byte)((color >> 16) & 255);
            byte g = (byte)((color >> 8) & 255);
            byte b = (byte)((color >> 0) & 255);

            byte gray = (byte)(((r + g + b) / 3));
            return ((a << 8) | gray);
        }

        internal override void EnableMenu(ViewStack param)
        {
            int rindex = param.AttachAspect;
            int count = param.SplitTeltanex();

            // Entries run from index 1 to count inclusive, so parentValues[0] is not read here.
            // The column offset is passed in pixels, without scaling.
            for (int i = 1; i <= count; i++)
            {
                AspectLayout ev = param.parentValues[i];
                activeCancel.OpenNode(targetSurface.Bitmap[rindex - targetSurface.Bounds.Y1], ev.versionCache - targetSurface.Bounds.X1, ev.rootContainer, param.nextOptions, param.lastName, ev.containerCache);
            }
        }

        internal override void RebuildToolbar(int x, int y, int count, int[] colors, int j, byte[] mask, int mOffset)
        {
            for (int c = 0; c < count; c++)
            {
                byte alpha = (byte)((colors[j + c] >> 24) & 255);
                byte r = (byte)((colors[j + c] >> 16) & 255);
                byte g = (byte)((colors[j + c] >> 8) & 255);
                byte b = (byte)((colors[j + c] >> 0) & 255);

                byte gray = (byte)(((r + g + b) / 3));
                lineBuffer[2 * c] = gray;
                lineBuffer[2 * c + 1] = alpha;
            }

            byte[][] bitmap = targetSurface.Bitmap;
            // The target offset stays in pixels while the two-byte gray-and-alpha pairs are read
            // from the start of the buffer.
            activeCancel.OpenNode(bitmap[y - targetSurface.Bounds.Y1], x - targetSurface.Bounds.X1, count, lineBuffer, 0, mask, mOffset);
        }

        internal override void NavigateRegistry(PdfRenderingSurface dest, int i, int j, int k, int l, int m, int n, Rendering.RenderingSurfaces.IMaskRenderingSurface maskSurface, int width)
        {
            // If dest is not a LineSite, the as cast yields null and reading Bitmap throws
            // NullReferenceException.
            byte[][] srcBmp = (dest as LineSite).Bitmap;
            int row = i;
            int mStep = 0;
            byte[][] maskBmp;

            // With no mask surface, one fully opaque row of dest.Width bytes is built. Because
            // mStep stays 0, every row reuses that one mask row, and the mask offset is reset to
            // 0.
            if (maskSurface == null)
            {
                width = 0;
                row = 0;
                maskBmp = new byte[1][];
                maskBmp[0] = new byte[dest.Width];
                for (int c = 0; c < maskBmp[0].Length; c++)
                {
                    maskBmp[0][c] = 255;
                }
            }
            else
            {
                mStep = 1;
                maskBmp = (maskSurface as PdfGray8StripRenderingSurface).Bitmap;
            }

            byte[][] bitmap = targetSurface.Bitmap;
            // Copies l rows: block row r reads source row r+j and writes target row r+n, each
            // shifted by its surface's Bounds.Y1, with k pixels taken from source byte offset i*2.
            for (int r = 0; r < l; r++)
            {
                activeCancel.OpenNode(bitmap[r + n - targetSurface.Bounds.Y1], m - targetSurface.Bounds.X1, k, srcBmp[r + j - dest.Bounds.Y1], i * 2, maskBmp[r * mStep], row);
            }
        }
    }
}
