/*
 * Writes spans of 32-bit colors into a PdfStripRenderingSurface<byte> at four bytes per pixel,
 * through activeCancel.FreeDialog. Column positions become byte offsets by subtracting Bounds.X1
 * and multiplying by 4, and rows become indices by subtracting Bounds.Y1. RebuildToolbar repacks
 * colors into the shared lineBuffer on every call, and NavigateRegistry copies blocks row by row
 * under an optional mask.
 */
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.Android
{
    internal class MemoryType : StubSerializer
    {
        private PdfStripRenderingSurface<byte> targetSurface;
        /// <summary>
        /// Four bytes per pixel, so one RebuildToolbar call takes at most 65536 pixels (262144
        /// bytes).
        /// </summary>
        private byte[] lineBuffer;
        private const int MaxLineWidth = 65536;

        internal MemoryType(PdfStripRenderingSurface<byte> surface)
        {
            targetSurface = surface;
            lineBuffer = new byte[MaxLineWidth * 4];
        }

        internal override void EnableMenu(ViewStack param)
        {
            int rindex = param.AttachAspect;
            int count = param.SplitTeltanex();

            // Only entries 1 through count are written; index 0 is skipped. Each column is scaled
            // by 4 into a byte offset.
            for (int i = 1; i <= count; i++)
            {
                AspectLayout ev = param.parentValues[i];
                activeCancel.FreeDialog(targetSurface.Bitmap[rindex - targetSurface.Bounds.Y1], (ev.versionCache - targetSurface.Bounds.X1) * 4, ev.rootContainer, param.nextOptions, param.lastName, ev.containerCache);
            }
        }

        internal override void RebuildToolbar(int x, int y, int count, int[] i, int j, byte[] mask, int mOffset)
        {
            // Reorders ARGB into R, G, B, A byte order: 0x80102030 is stored as 0x10, 0x20, 0x30,
            // 0x80.
            for (int c = 0; c < count; c++)
            {
                lineBuffer[4 * c + 3] = (byte)((i[j + c] >> 24) & 255);
                lineBuffer[4 * c + 0] = (byte)((i[j + c] >> 16) & 255);
                lineBuffer[4 * c + 1] = (byte)((i[j + c] >> 8) & 255);
                lineBuffer[4 * c + 2] = (byte)((i[j + c] >> 0) & 255);

            }

            // The packed row starts at 0, so the source offset is 0 whatever j is.
            activeCancel.FreeDialog(targetSurface.Bitmap[y - targetSurface.Bounds.Y1], (x - targetSurface.Bounds.X1) * 4, count, lineBuffer, 0, mask, mOffset);
        }

        internal override void NavigateRegistry(PdfRenderingSurface dest, int i, int j, int k, int l, int m, int n, Rendering.RenderingSurfaces.IMaskRenderingSurface maskSurface, int width)
        {
            byte[][] srcBmp = (dest as PdfStripRenderingSurface<byte>).Bitmap;
            int row = i;
            int mStep = 0;
            byte[][] maskBmp;

            // Without a mask surface, a single row of dest.Width bytes set to 255 is reused for
            // every row (mStep 0), and the mask offset is reset to 0.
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

            for (int r = 0; r < l; r++)
            {
                // Both byte offsets come from surface x coordinates: with dest.Bounds.X1 = 10 and
                // i = 14, the source row is read from byte (14-10)*4 = 16.
                activeCancel.FreeDialog(targetSurface.Bitmap[r + n - targetSurface.Bounds.Y1], (m - targetSurface.Bounds.X1) * 4, k, srcBmp[r + j - dest.Bounds.Y1], (i - dest.Bounds.X1) * 4, maskBmp[r * mStep], row);
            }
        }
    }
}
