/*
 * Writes coverage spans, colour rows and masks into a surface of int pixels through the nextData
 * member's ConnectComponent, without converting colours. Unlike the two-byte gray and alpha
 * variant, x offsets are not doubled. Rows and columns are still shifted by Bounds.Y1 and
 * Bounds.X1.
 */
using MivaFen.Rendering;
using MivaFen.Rendering.RenderingSurfaces;
using MivaFen.Render.Xamarin.iOS;

namespace MivaFen.Render.Xamarin.iOS;

internal class VectorFactory : MenuContext
{
    private PdfStripRenderingSurface<int> inputContext;

    internal VectorFactory(PdfStripRenderingSurface<int> imageSurface)
    {
        inputContext = imageSurface;
    }

    internal override void OpenPlugin(DriveScope coverage)
    {
        var y = coverage.CheckTextFile;

        var count = coverage.SearchActivity();
        // Spans from index 1 through count inclusive are drawn, so index 0 is skipped.
        for (int i = 1; i <= count; i++)
        {
            var span = coverage.variableAvailable[i];
            nextData.ConnectComponent(inputContext.Bitmap[y - inputContext.Bounds.Y1], span.activeValues - inputContext.Bounds.X1, span.urlDisposed, coverage.addressCount, coverage.lastUrl, span.keywordsMap);
        }
    }

    internal override void ReplaceToolbar(int leftX, int y, int width, int[] cMask, int maskX, byte[] nextData, int nextDataX)
    {
        // The cMask values pass straight through, so no scratch row is needed. this.nextData is
        // the member, not the parameter of the same name.
        this.nextData.ConnectComponent(inputContext.Bitmap[y - inputContext.Bounds.Y1], leftX - inputContext.Bounds.X1, width, cMask, maskX, nextData, nextDataX);
    }

    internal override void OpenContext(PdfRenderingSurface mask, int maskX, int maskY, int width, int height, int destX, int destY, IMaskRenderingSurface instance, int index)
    {
        var maskBitmap = (mask as PdfStripRenderingSurface<int>).Bitmap;
        int maskOffsetX = maskX;
        int maskStep = 0;
        byte[][] instanceBitmap;

        // With no instance, one 0xFF row is reused for every y through maskStep 0, at offset 0.
        // With an instance, maskStep 1 reads its row y.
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

        for (int y = 0; y < height; y++)
        {
            this.nextData.ConnectComponent(inputContext.Bitmap[y + destY - inputContext.Bounds.Y1], destX - inputContext.Bounds.X1, width, maskBitmap[y + maskY - mask.Bounds.Y1], maskX - mask.Bounds.X1, instanceBitmap[y * maskStep], maskOffsetX);
        }
    }
}
