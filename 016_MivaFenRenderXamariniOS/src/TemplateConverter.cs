/*
 * Writes into a PdfStripRenderingSurface<byte> bitmap that holds four bytes per pixel, so every x
 * offset is multiplied by 4. Color runs are first repacked into a scratch row. Span fills, runs
 * and surface copies then go row by row to DisposeResource on the inherited parentData.
 */
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.iOS;

internal class TemplateConverter : AssistantTable
{
    private PdfStripRenderingSurface<byte> keywordsAvailable;

    /// <summary>
    /// Scratch row for InsertMenu, sized for namesCount pixels at four bytes each.
    /// </summary>
    private byte[] lastUserData;

    private const int namesCount = 65536;

    internal TemplateConverter(PdfStripRenderingSurface<byte> keywordsAvailable)
    {
        this.keywordsAvailable = keywordsAvailable;
        lastUserData = new byte[262144];
    }

    internal override void AddIcon(ControlHelper keywordsAvailable)
    {
        int yStart = keywordsAvailable.EnableXmlFile;
        int p = keywordsAvailable.FindQueue();
        // Entries 1 through FindQueue() inclusive fill row EnableXmlFile, and each span's x is
        // turned into a byte offset.
        for (int i = 1; i <= p; i++)
        {
            ActionSettings edge = keywordsAvailable.wrapperEnabled[i];
            parentData.DisposeResource(this.keywordsAvailable.Bitmap[yStart - this.keywordsAvailable.Bounds.Y1], (edge.keywordsAvailable - this.keywordsAvailable.Bounds.X1) * 4, edge.lastUserData, keywordsAvailable.generator, keywordsAvailable.outputInitialized, edge.namesCount);
        }
    }

    internal override void InsertMenu(int keywordsAvailable, int lastUserData, int namesCount, int[] handlerCollection, int propStoreHeader, byte[] parentData, int filterID)
    {
        for (int i = 0; i < namesCount; i++)
        {
            // Byte order per pixel is bits 16-23, 8-15, 0-7, then 24-31, so 0xAABBCCDD becomes BB,
            // CC, DD, AA.
            this.lastUserData[4 * i + 3] = (byte)((handlerCollection[propStoreHeader + i] >> 24) & 255);
            this.lastUserData[4 * i] = (byte)((handlerCollection[propStoreHeader + i] >> 16) & 255);
            this.lastUserData[4 * i + 1] = (byte)((handlerCollection[propStoreHeader + i] >> 8) & 255);
            this.lastUserData[4 * i + 2] = (byte)((handlerCollection[propStoreHeader + i] >> 0) & 255);
        }
        // The repacked run starts at index 0 of the scratch row, hence offset 0 rather than
        // propStoreHeader.
        this.parentData.DisposeResource(this.keywordsAvailable.Bitmap[lastUserData - this.keywordsAvailable.Bounds.Y1], (keywordsAvailable - this.keywordsAvailable.Bounds.X1) * 4, namesCount, this.lastUserData, 0, parentData, filterID);
    }

    internal override void ToggleToolbox(PdfRenderingSurface keywordsAvailable, int lastUserData, int namesCount, int handlerCollection, int propStoreHeader, int parentData, int filterID, IMaskRenderingSurface nodeHeader, int nextWrapper)
    {
        byte[][] sourceBitmap = (keywordsAvailable as PdfStripRenderingSurface<byte>).Bitmap;
        int w = lastUserData;
        int k = 0;
        byte[][] mask;
        // With no mask surface, one 255-filled row the width of the source serves every row
        // through k = 0, with mask offset 0. With a mask, k = 1 picks mask row i.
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
        for (int i = 0; i < propStoreHeader; i++)
        {
            // Both source and destination x are scaled by 4 after subtracting their own Bounds.X1.
            this.parentData.DisposeResource(this.keywordsAvailable.Bitmap[i + filterID - this.keywordsAvailable.Bounds.Y1], (parentData - this.keywordsAvailable.Bounds.X1) * 4, handlerCollection, sourceBitmap[i + namesCount - keywordsAvailable.Bounds.Y1], (lastUserData - keywordsAvailable.Bounds.X1) * 4, mask[i * k], w);
        }
    }
}
