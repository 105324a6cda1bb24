/*
 * Fills a PdfGray8StripRenderingSurface whose Bitmap is an array of rows. Every write first picks
 * row y - Bounds.Y1 and then passes a pixel offset within that row. Colors are stored as gray and
 * alpha pairs, where gray is the truncated average of red, green and blue.
 */
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.iOS;

internal class OptionsToken : ClientAttribute
{
    PdfGray8StripRenderingSurface surface;
    byte[] buffer;
    /// <summary>
    /// Up to 65536 pixels per EnableComponent call, because the buffer is 131072 bytes.
    /// </summary>
    const int MaxPixels = 65536;

    internal OptionsToken(PdfGray8StripRenderingSurface surface)
    {
        this.surface = surface;
        buffer = new byte[MaxPixels * 2];
    }

    internal override int AttachControl(int color)
    {
        byte alpha = (byte) ((color >> 24) & 0xFF);
        byte red = (byte) ((color >> 16) & 0xFF);
        byte green = (byte) ((color >> 8) & 0xFF);
        byte blue = (byte) ((color) & 0xFF);

        byte gray = (byte) ((red + green + blue) / 3);

        // Example: 0x80FFFFFF gives 765 / 3 = 255, and the method returns 0x80FF.
        int result = (alpha << 8) | (gray);

        return result;
    }

    internal override void BatchBuildActivator(ToolbarConverter line)
    {
        int y = line.UnregisterBitmap;

        int l_Count = line.BatchBuildProcess();

        for (int i = 1; i <= l_Count; i++)
        {
            PartitionContext l_Pack = line.generatorHeader[i];

            // Example: y 10 and start x 7, with Bounds.Y1 4 and Bounds.X1 0, write to row 6 at
            // offset 7.
            handlerHandle.TestAction(this.surface.Bitmap[y - this.surface.Bounds.Y1],
                l_Pack.versionAvailable - this.surface.Bounds.X1, l_Pack.previousCancel, line.logInstance,
                line.colorInitialized, l_Pack.valuesID);
        }
    }

    internal override void EnableComponent(int x, int y, int count, int[] colors,
        int colorsOffset, byte[] coverage, int coverageOffset)
    {
        byte alpha, r, g, b;

        for (int i = 0; i < count; i++)
        {
            alpha = (byte) ((colors[colorsOffset + i] >> 24) & 0xFF);
            r = (byte) ((colors[colorsOffset + i] >> 16) & 0xFF);
            g = (byte) ((colors[colorsOffset + i] >> 8) & 0xFF);
            b = (byte) ((colors[colorsOffset + i] >> 0) & 0xFF);

            this.buffer[2*i] = (byte) ((r + g + b)/3);
            this.buffer[2*i + 1] = alpha;
        }


        byte[][] dest = this.surface.Bitmap;

        this.handlerHandle.TestAction(dest[y - this.surface.Bounds.Y1],
            x - this.surface.Bounds.X1, count, this.buffer, 0, coverage, coverageOffset);
    }

    internal override void ChangeIcon(
        PdfRenderingSurface source, int sourceX, int sourceY, int width, int height, int destinationX,
        int destinationY, IMaskRenderingSurface maskSurface, int maskY)
    {
        // The source must be an AddinLoader, and its Bitmap is read row by row.
        byte[][] src = ((AddinLoader) source).Bitmap;
        int srcOffset = sourceX;
        int stride = 0;

        byte[][] mask;

        // With no mask, one row of 0xFF serves every row: stride stays 0, so mask[i × 0] is always
        // mask[0], read from offset 0. With a mask, stride 1 picks mask row i and reads it from
        // sourceX.
        if ((object) maskSurface == null)
        {
            maskY = 0;
            srcOffset = 0;
            mask = new byte[1][];
            mask[0] = new byte[source.Width];

            for (int i = 0; i < mask[0].Length; i++)
            {
                mask[0][i] = 0xFF;
            }
        }
        else
        {
            stride = 1;
            mask = ((PdfGray8StripRenderingSurface) maskSurface).Bitmap;
        }

        byte[][] dest = this.surface.Bitmap;


        for (int i = 0; i < height; i++)
        {
            // Within a source row the offset is doubled to bytes, so sourceX 5 with Bounds.X1 0
            // reads from byte 10.
            this.handlerHandle.TestAction(dest[i + destinationY - this.surface.Bounds.Y1], destinationX - this.surface.Bounds.X1,
                width, src[i + sourceY - source.Bounds.Y1], (sourceX - source.Bounds.X1)*2, mask[i*stride], srcOffset);
        }
    }
}
