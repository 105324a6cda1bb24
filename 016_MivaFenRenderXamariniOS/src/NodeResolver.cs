/*
 * Fills a PdfByteRenderingSurface that keeps two bytes per pixel, gray then alpha, turning each
 * ARGB color into the truncated average of its red, green and blue. Destination offsets passed to
 * handlerHandle.TestAction are counted in pixels. The source offset in ChangeIcon is counted in
 * bytes, twice the pixel index.
 */
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.iOS;

internal class NodeResolver : ClientAttribute
{
    PdfByteRenderingSurface surface;
    byte[] buffer;
    /// <summary>
    /// EnableComponent takes at most 16384 pixels per call, because the buffer is 32768 bytes.
    /// </summary>
    const int MaxPixels = 16384;

    internal NodeResolver(PdfByteRenderingSurface surface)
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

        // Example: 0xFF306090 gives (48 + 96 + 144) / 3 = 96, and the method returns 0xFF60.
        byte gray = (byte) ((red + green + blue) / 3);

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

            // Unlike the four-byte filler, this offset is not shifted: Bounds at (0,0), Width 100,
            // y 2 and x 5 give 205.
            handlerHandle.TestAction(this.surface.Bitmap,
                (y - this.surface.Bounds.Y1) * this.surface.Width + (l_Pack.versionAvailable - this.surface.Bounds.X1),
                l_Pack.previousCancel, line.logInstance, line.colorInitialized, l_Pack.valuesID);
        }
    }

    internal override void EnableComponent(int x, int y, int count, int[] colors,
        int colorsOffset, byte[] coverage, int coverageOffset)
    {
        {
            byte alpha, r, g, b;

            for (int i = 0; i < count; i++)
            {
                alpha = (byte) ((colors[colorsOffset + i] >> 24) & 0xFF);
                r = (byte) ((colors[colorsOffset + i] >> 16) & 0xFF);
                g = (byte) ((colors[colorsOffset + i] >> 8) & 0xFF);
                b = (byte) ((colors[colorsOffset + i] >> 0) & 0xFF);

                // Gray goes at even indices and alpha at odd ones.
                this.buffer[2 * i] = (byte) ((r + g + b)/3);
                this.buffer[2 * i + 1] = alpha;
            }
        }

        byte[] dest = this.surface.Bitmap;

        this.handlerHandle.TestAction(dest,
            (y - this.surface.Bounds.Y1) * this.surface.Width + (x - this.surface.Bounds.X1),
            count, this.buffer, 0, coverage, coverageOffset);
    }

    internal override void ChangeIcon(
        PdfRenderingSurface source, int sourceX, int sourceY, int width, int height, int destinationX,
        int destinationY, IMaskRenderingSurface maskSurface, int maskY)
    {
        byte[] src = ((PdfByteRenderingSurface) source).Bitmap;
        int srcOffset = sourceX;
        int stride = source.Width;

        byte[] mask;

        // With no mask, one row of 0xFF is built, and stride and offset go to zero so that every
        // row reads it from the start. With a mask, row i reads from i × source.Width + sourceX.
        if ((object) maskSurface == null)
        {
            maskY = 0;
            srcOffset = 0;
            stride = 0;
            mask = new byte[source.Width];

            int i = 0;
            while (i < source.Width)
            {
                mask[i] = 0xFF;
                i++;
            }
        }
        else
        {
            mask = ((PdfGray8RenderingSurface) maskSurface).Bitmap;
        }

        for (int i = 0; i < height; i++)
        {
            // The source offset is doubled: on row 0, sourceX 3 with Bounds.X1 0 reads from byte
            // 6.
            this.handlerHandle.TestAction(this.surface.Bitmap,
                (i + destinationY - this.surface.Bounds.Y1) * this.surface.Width + (destinationX - this.surface.Bounds.X1),
                width, src, ((i + sourceY - source.Bounds.Y1) * source.Width + (sourceX - source.Bounds.X1)) * 2, mask,
                (i*stride) + srcOffset);
        }
    }
}
