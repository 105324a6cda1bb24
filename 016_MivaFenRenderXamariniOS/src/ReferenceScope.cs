/*
 * Writes coverage spans, colour rows and masks into a surface that stores two bytes per pixel,
 * gray then alpha, so every x offset into a row is doubled. Rows are found by subtracting
 * Bounds.Y1 from y, and columns by subtracting Bounds.X1. The byte work goes to the nextData
 * member's CheckVector. ReplaceToolbar first converts ARGB mask values into gray and alpha pairs
 * in a reused buffer.
 */
using MivaFen.Rendering;
using MivaFen.Rendering.RenderingSurfaces;
using MivaFen.Render.Xamarin.iOS;

namespace MivaFen.Render.Xamarin.iOS;

internal class ReferenceScope : MenuContext
{
    private MethodSettings inputContext;
    private byte[] tempRow;
    private const int maxBufferSize = 0x10000;

    internal ReferenceScope(MethodSettings imageSurface)
    {
        inputContext = imageSurface;
        // The buffer holds two bytes per pixel, so it fits at most 0x10000 pixels, and
        // ReplaceToolbar needs width no larger than that.
        tempRow = new byte[maxBufferSize * 2];
    }

    internal override int RemoveDirectory(int pixel)
    {
        // For example, 0x80FF0000 gives alpha 0x80 and gray (255 + 0 + 0) / 3 = 85, so the result
        // is 0x8055. The mask after each shift keeps the sign of a negative pixel out of the
        // channels.
        byte alpha = (byte)(((pixel >> 24) & 0xff));
        byte red = (byte)(((pixel >> 16) & 0xff));
        byte green = (byte)(((pixel >> 8) & 0xff));
        byte blue = (byte)(((pixel >> 0) & 0xff));

        byte gray = (byte)((red + green + blue) / 3);

        return (alpha << 8) | (gray << 0);
    }

    internal override void OpenPlugin(DriveScope coverage)
    {
        var y = coverage.CheckTextFile;

        var count = coverage.SearchActivity();
        // Spans from index 1 through count inclusive are drawn, so index 0 is skipped.
        for (int i = 1; i <= count; i++)
        {
            var span = coverage.variableAvailable[i];
            nextData.CheckVector(inputContext.Bitmap[y - inputContext.Bounds.Y1], (span.activeValues - inputContext.Bounds.X1) * 2, span.urlDisposed, coverage.addressCount, coverage.lastUrl, span.keywordsMap);
        }
    }

    internal override void ReplaceToolbar(int leftX, int y, int width, int[] cMask, int maskX, byte[] nextData, int nextDataX)
    {
        for (int i = 0; i < width; i++)
        {
            var alpha = (byte)(((cMask[maskX + i] >> 24) & 0xff));
            var red = (byte)(((cMask[maskX + i] >> 16) & 0xff));
            var green = (byte)(((cMask[maskX + i] >> 8) & 0xff));
            var blue = (byte)(((cMask[maskX + i] >> 0) & 0xff));

            var gray = (byte)((red + green + blue) / 3);

            tempRow[2 * i + 0] = gray;
            tempRow[2 * i + 1] = alpha;
        }

        var bitmap = this.inputContext.Bitmap[y - this.inputContext.Bounds.Y1];

        // this.nextData is the member. The nextData parameter is passed on as a separate argument,
        // with tempRow as the source at offset 0.
        this.nextData.CheckVector(bitmap, (leftX - this.inputContext.Bounds.X1) * 2, width, tempRow, 0, nextData, nextDataX);
    }

    internal override void OpenContext(PdfRenderingSurface mask, int maskX, int maskY, int width, int height, int destX, int destY, IMaskRenderingSurface instance, int index)
    {
        var maskBitmap = (mask as MethodSettings).Bitmap;
        int maskOffsetX = maskX;
        int maskStep = 0;
        byte[][] instanceBitmap;

        // With no instance, a single 0xFF row of mask width is built and maskStep stays 0, so
        // every y reuses row 0 from offset 0. With an instance, maskStep 1 reads its row y.
        if (instance == null)
        {
            index = 0;
            maskOffsetX = 0;

            instanceBitmap = new byte[1][];
            instanceBitmap[0] = new byte[mask.Width];

            for (int x = 0; x < instanceBitmap[0].Length; x++)
            {
                instanceBitmap[0][x] = 0xFF;
            }
        }
        else
        {
            maskStep = 1;
            instanceBitmap = (instance as PdfGray8StripRenderingSurface).Bitmap;
        }

        var bitmap = this.inputContext.Bitmap;

        for (int y = 0; y < height; y++)
        {
            this.nextData.CheckVector(bitmap[y + destY - this.inputContext.Bounds.Y1], (destX - this.inputContext.Bounds.X1) * 2, width, maskBitmap[y + maskY - mask.Bounds.Y1], (maskX - mask.Bounds.X1) * 2, instanceBitmap[y * maskStep], maskOffsetX);
        }
    }
}
