/*
 * Writes into a PdfStripRenderingSurface<int> bitmap that holds one int per pixel, so colors pass
 * through unconverted and x offsets are pixel counts, not byte counts. Span fills, color runs and
 * surface copies are forwarded row by row to DisposeResource on the inherited parentData.
 */
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.iOS;

internal class FileConverter : AssistantTable
{
    private PdfStripRenderingSurface<int> handlerCollection;

    internal FileConverter(PdfStripRenderingSurface<int> keywordsAvailable)
    {
        handlerCollection = keywordsAvailable;
    }

    internal override void AddIcon(ControlHelper keywordsAvailable)
    {
        int yStart = keywordsAvailable.EnableXmlFile;
        int p = keywordsAvailable.FindQueue();
        // Span entries 1 through FindQueue() inclusive all land on row EnableXmlFile, each at its
        // own x offset.
        for (int i = 1; i <= p; i++)
        {
            ActionSettings edge = keywordsAvailable.wrapperEnabled[i];
            parentData.DisposeResource(handlerCollection.Bitmap[yStart - handlerCollection.Bounds.Y1], edge.keywordsAvailable - handlerCollection.Bounds.X1, edge.lastUserData, keywordsAvailable.generator, keywordsAvailable.outputInitialized, edge.namesCount);
        }
    }

    internal override void InsertMenu(int keywordsAvailable, int lastUserData, int namesCount, int[] handlerCollection, int propStoreHeader, byte[] parentData, int filterID)
    {
        // No scratch buffer is needed: handlerCollection and its offset go straight through,
        // because the surface already stores ints.
        this.parentData.DisposeResource(this.handlerCollection.Bitmap[lastUserData - this.handlerCollection.Bounds.Y1], keywordsAvailable - this.handlerCollection.Bounds.X1, namesCount, handlerCollection, propStoreHeader, parentData, filterID);
    }

    internal override void ToggleToolbox(PdfRenderingSurface keywordsAvailable, int lastUserData, int namesCount, int handlerCollection, int propStoreHeader, int parentData, int filterID, IMaskRenderingSurface nodeHeader, int nextWrapper)
    {
        int[][] sourceBitmap = (keywordsAvailable as PdfStripRenderingSurface<int>).Bitmap;
        int w = lastUserData;
        int k = 0;
        byte[][] mask;
        // With no mask surface, a 255-filled row as wide as the source is built and reused for
        // every row (k = 0, offset w = 0). Otherwise k = 1 takes mask row i for row i.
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
        // Source row i + namesCount and destination row i + filterID each subtract their own
        // surface's Bounds.Y1.
        for (int i = 0; i < propStoreHeader; i++)
        {
            this.parentData.DisposeResource(this.handlerCollection.Bitmap[i + filterID - this.handlerCollection.Bounds.Y1], parentData - this.handlerCollection.Bounds.X1, handlerCollection, sourceBitmap[i + namesCount - keywordsAvailable.Bounds.Y1], lastUserData - keywordsAvailable.Bounds.X1, mask[i * k], w);
        }
    }
}
