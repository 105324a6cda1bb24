/*
 * Converts packed ARGB colors to gray-and-alpha byte pairs and writes spans of them into a
 * LineSite bitmap through activeCancel.NavigateMenuItem. Pixel columns become byte offsets by
 * subtracting Bounds.X1 and doubling, and rows become indices by subtracting Bounds.Y1.
 * RebuildToolbar repacks colors into the shared lineBuffer on each call. NavigateRegistry copies
 * rectangular blocks row by row with an optional gray mask.
 */
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.Android
{
    internal class ResourceSite : StubSerializer
    {
        private LineSite targetSurface;
        /// <summary>
        /// Two bytes per pixel, so a count above 65536 runs past the buffer.
        /// </summary>
        private byte[] lineBuffer;
        private const int MaxLineWidth = 65536;

        internal ResourceSite(LineSite surface)
        {
            targetSurface = surface;
            lineBuffer = new byte[MaxLineWidth * 2];
        }

        /// <summary>
        /// Puts alpha in bits 8 to 15 and the truncated mean of red, green and blue in the low
        /// byte: 0xFF3C3C3C gives gray 60 and returns 255*256+60 = 65340.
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

            // Entries 1 through count are written. Columns are doubled because each pixel takes
            // two bytes: versionCache 25 with Bounds.X1 5 starts at byte 40.
            for (int i = 1; i <= count; i++)
            {
                AspectLayout ev = param.parentValues[i];
                activeCancel.NavigateMenuItem(targetSurface.Bitmap[rindex - targetSurface.Bounds.Y1], (ev.versionCache - targetSurface.Bounds.X1) * 2, ev.rootContainer, param.nextOptions, param.lastName, ev.containerCache);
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
                // Gray comes first and alpha second, matching the two-byte pixel layout used for
                // the doubled column offset.
                lineBuffer[2 * c] = gray;
                lineBuffer[2 * c + 1] = alpha;
            }

            byte[][] bitmap = targetSurface.Bitmap;
            // The packed row starts at index 0 of the line buffer.
            activeCancel.NavigateMenuItem(bitmap[y - targetSurface.Bounds.Y1], (x - targetSurface.Bounds.X1) * 2, count, lineBuffer, 0, mask, mOffset);
        }

        internal override void NavigateRegistry(PdfRenderingSurface dest, int i, int j, int k, int l, int m, int n, Rendering.RenderingSurfaces.IMaskRenderingSurface maskSurface, int width)
        {
            // If dest is not a LineSite, the as cast yields null and reading Bitmap throws
            // NullReferenceException.
            byte[][] srcBmp = (dest as LineSite).Bitmap;
            int row = i;
            int mStep = 0;
            byte[][] maskBmp;

            // Without a mask surface, one row of dest.Width bytes of 255 is reused for every row
            // (mStep 0), and the mask offset is reset to 0.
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
            for (int r = 0; r < l; r++)
            {
                // Block row r reads source row r+j and writes target row r+n. The source byte
                // offset is i*2, taken without subtracting dest.Bounds.X1, while the target column
                // is shifted and then doubled.
                activeCancel.NavigateMenuItem(bitmap[r + n - targetSurface.Bounds.Y1], (m - targetSurface.Bounds.X1) * 2, k, srcBmp[r + j - dest.Bounds.Y1], i * 2, maskBmp[r * mStep], row);
            }
        }
    }
}
