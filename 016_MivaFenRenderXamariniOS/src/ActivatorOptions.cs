/*
 * Writes rasterized pixels into a PdfByteRenderingSurface that stores four bytes per pixel, as one
 * of the ClientAttribute fillers. Each method turns surface coordinates into a byte offset, ((y -
 * Bounds.Y1) × Width + (x - Bounds.X1)) << 2, and leaves the write itself to
 * handlerHandle.EnableStore, so handlerHandle must be set before any call.
 */
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.iOS;

internal class ActivatorOptions : ClientAttribute
{
    PdfByteRenderingSurface surface;
    byte[] buffer;
    /// <summary>
    /// This is the largest pixel count EnableComponent can take in one call, because the scratch
    /// buffer holds 32768 × 4 = 131072 bytes.
    /// </summary>
    const int MaxPixels = 32768;

    internal ActivatorOptions(PdfByteRenderingSurface surface)
    {
        this.surface = surface;
        buffer = new byte[MaxPixels * 4];
    }

    internal override void BatchBuildActivator(ToolbarConverter line)
    {
        int l_DestOffsetY = line.UnregisterBitmap;

        int l_Count = line.BatchBuildProcess();

        // Entries are read from index 1 through the count that BatchBuildProcess returns. Each
        // entry gives the start x, the pixel count and the coverage offset. Example: Bounds at
        // (0,0), Width 100, y 2 and start x 5 give a byte offset of (2 × 100 + 5) << 2 = 820.
        for (int i = 1; i <= l_Count; i++)
        {
            PartitionContext l_Pack = line.generatorHeader[i];

            handlerHandle.EnableStore(this.surface.Bitmap,
                (((l_DestOffsetY - this.surface.Bounds.Y1) * this.surface.Width) +
                 (l_Pack.versionAvailable - this.surface.Bounds.X1)) << 2, l_Pack.previousCancel,
                line.logInstance, line.colorInitialized, l_Pack.valuesID);
        }
    }

    internal override void EnableComponent(int x, int y, int count, int[] colors,
        int colorsOffset, byte[] coverage, int coverageOffset)
    {
        // Unpacks each 0xAARRGGBB int into R, G, B, A byte order, so 0x80FF0000 becomes FF 00 00
        // 80.
        for (int i = 0; i < count; i++)
        {
            this.buffer[4 * i + 3] = (byte) ((colors[colorsOffset + i] >> 24) & 0xFF);
            this.buffer[4 * i + 0] = (byte) ((colors[colorsOffset + i] >> 16) & 0xFF);
            this.buffer[4 * i + 1] = (byte) ((colors[colorsOffset + i] >> 8) & 0xFF);
            this.buffer[4 * i + 2] = (byte) ((colors[colorsOffset + i] >> 0) & 0xFF);
        }

        byte[] dest = this.surface.Bitmap;

        this.handlerHandle.EnableStore(dest,
            ((y - this.surface.Bounds.Y1) * this.surface.Width + (x - this.surface.Bounds.X1))
            << 2, count, this.buffer, 0, coverage, coverageOffset);
    }

    internal override void ChangeIcon(
        PdfRenderingSurface source, int sourceX, int sourceY, int width, int height, int destinationX,
        int destinationY, IMaskRenderingSurface maskSurface, int maskY)
    {
        byte[] src = ((PdfByteRenderingSurface) source).Bitmap;
        int srcOffset = sourceX;
        int stride = source.Width;

        byte[] mask;

        // With no mask, a row of 0xFF bytes gives full coverage, and a stride and offset of zero
        // make every row read that row from index 0. With a mask, row i reads from i ×
        // source.Width + sourceX, so Width 50 and sourceX 10 give 110 on row 2.
        if ((object) maskSurface == null)
        {
            maskY = 0;
            srcOffset = 0;
            stride = 0;
            mask = new byte[source.Width];

            for (int i = 0; i < mask.Length; i++)
            {
                mask[i] = 0xFF;
            }
        }
        else
        {
            mask = ((PdfGray8RenderingSurface) maskSurface).Bitmap;
        }

        for (int i = 0; i < height; i++)
        {
            this.handlerHandle.EnableStore(this.surface.Bitmap,
                (((i + destinationY - this.surface.Bounds.Y1) * this.surface.Width) +
                 (destinationX - this.surface.Bounds.X1)) << 2, width, src,
                (((i + sourceY - source.Bounds.Y1) * source.Width) + (sourceX - source.Bounds.X1)) << 2, mask,
                (i*stride) + srcOffset);
        }
    }
}
