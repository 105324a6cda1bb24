/*
 * Writes into a DirectoryTable bitmap that holds two bytes per pixel, turning each 32-bit color
 * into a pair: the average of its low three bytes, then its top byte. Span fills, converted color
 * runs and surface copies all end in row-by-row calls on the inherited parentData. Each x becomes
 * a byte offset from Bounds.X1 and each y becomes a row index from Bounds.Y1.
 */
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.iOS;

internal class DeploymentEventArgs : AssistantTable
{
    private DirectoryTable keywordsAvailable;

    /// <summary>
    /// Scratch row for InsertMenu, sized for namesCount pixels at two bytes each.
    /// </summary>
    private byte[] lastUserData;

    private const int namesCount = 65536;

    internal DeploymentEventArgs(DirectoryTable keywordsAvailable)
    {
        this.keywordsAvailable = keywordsAvailable;
        lastUserData = new byte[131072];
    }

    internal override int DisableTemplate(int keywordsAvailable)
    {
        // Example: 0xFF102030 gives top byte 255 and average (16 + 32 + 48) / 3 = 32, so the
        // result is (255 << 8) | 32 = 65312.
        byte o = (byte)((keywordsAvailable >> 24) & 255);
        byte b = (byte)((keywordsAvailable >> 16) & 255);
        byte g = (byte)((keywordsAvailable >> 8) & 255);
        byte r = (byte)((keywordsAvailable >> 0) & 255);
        byte l = (byte)((b + g + r) / 3);
        return (o << 8) | l;
    }

    internal override void AddIcon(ControlHelper keywordsAvailable)
    {
        int yStart = keywordsAvailable.EnableXmlFile;
        int p = keywordsAvailable.FindQueue();
        int i = 1;
        ActionSettings edge;
        byte[][] destBitmap = this.keywordsAvailable.Bitmap;
        // Spans are read from index 1 through FindQueue() inclusive, and all of them fill parts of
        // the single row EnableXmlFile.
        for (; i <= p; i++)
        {
            edge = keywordsAvailable.wrapperEnabled[i];
            parentData.ReduceDialog(destBitmap[yStart - this.keywordsAvailable.Bounds.Y1], (edge.keywordsAvailable - this.keywordsAvailable.Bounds.X1) * 2, edge.lastUserData, keywordsAvailable.generator, keywordsAvailable.outputInitialized, edge.namesCount);
        }
    }

    internal override void InsertMenu(int keywordsAvailable, int lastUserData, int namesCount, int[] handlerCollection, int propStoreHeader, byte[] parentData, int filterID)
    {
        byte b;
        byte g;
        byte r;
        byte m;
        // Each color becomes its average followed by its top byte, the same packing
        // DisableTemplate returns, written at 2 * i in the scratch row.
        for (int i = 0; i < namesCount; i++)
        {
            m = (byte)((handlerCollection[propStoreHeader + i] >> 24) & 255);

            b = (byte)((handlerCollection[propStoreHeader + i] >> 16) & 255);
            g = (byte)((handlerCollection[propStoreHeader + i] >> 8) & 255);
            r = (byte)((handlerCollection[propStoreHeader + i] >> 0) & 255);

            this.lastUserData[2 * i] = (byte)((b + g + r) / 3);
            this.lastUserData[2 * i + 1] = m;

        }
        byte[][] destBitmap = this.keywordsAvailable.Bitmap;
        // The converted run is passed with offset 0 because the scratch row starts at the run's
        // first pixel, not at propStoreHeader.
        this.parentData.ReduceDialog(destBitmap[lastUserData - this.keywordsAvailable.Bounds.Y1], (keywordsAvailable - this.keywordsAvailable.Bounds.X1) * 2, namesCount, this.lastUserData, 0, parentData, filterID);
    }

    internal override void ToggleToolbox(PdfRenderingSurface keywordsAvailable, int lastUserData, int namesCount, int handlerCollection, int propStoreHeader, int parentData, int filterID, IMaskRenderingSurface nodeHeader, int nextWrapper)
    {
        byte[][] sourceBitmap = (keywordsAvailable as DirectoryTable).Bitmap;
        int w = lastUserData;
        int k = 0;
        byte[][] mask;
        // With no mask surface, a single row of 255 as wide as the source is built, k = 0 makes
        // every row reuse it, and the mask offset w is 0. With a mask, k = 1 walks the mask's rows
        // in step with i.
        if (nodeHeader == null)
        {
            nextWrapper = 0;
            w = 0;
            mask = new byte[1][];
            mask[0] = new byte[keywordsAvailable.Width];
            for (int i = 0; i < mask[0].Length; i++) mask[0][i] = 255;
        }
        else
        {
            k = 1;
            mask = (nodeHeader as PdfGray8StripRenderingSurface).Bitmap;
        }

        byte[][] destBitmap = this.keywordsAvailable.Bitmap;

        for (int i = 0; i < propStoreHeader; i++)
        {
            // Destination and source each subtract their own Bounds before the x offset is doubled
            // into bytes.
            this.parentData.ReduceDialog(destBitmap[i + filterID - this.keywordsAvailable.Bounds.Y1], (parentData - this.keywordsAvailable.Bounds.X1) * 2, handlerCollection, sourceBitmap[i + namesCount - keywordsAvailable.Bounds.Y1], (lastUserData - keywordsAvailable.Bounds.X1) * 2, mask[i * k], w);
        }
    }
}
