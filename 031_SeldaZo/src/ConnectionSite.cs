/*
 * Writes spans and blocks of rows into a strip surface that stores one int per pixel, handing each
 * row slice to the inherited keywordsHandle's PrintForm with coordinates shifted by the surface
 * bounds. RemoveStream passes its int array and offset straight through without unpacking.
 */
using MivaFen.Rendering.RenderingSurfaces;
namespace SeldaZo
{
    internal class ConnectionSite : ClientResolver
    {
        /// <summary>
        /// Target surface; its Bitmap is indexed by line minus Bounds.Y1, and x positions are taken
        /// minus Bounds.X1.
        /// </summary>
        private PdfStripRenderingSurface<int> syncObjectLength;
        internal ConnectionSite(PdfStripRenderingSurface<int> generator)
        {
            syncObjectLength = generator;
        }
        internal override void RegisterSymbol(VectorInvoker generator)
        {
            int currentY = generator.ConnectFile;
            int cacheCount = generator.HideWindow();
            int j = 1;
            LineStack cr;
            int[][] bm = syncObjectLength.Bitmap;
            {
                // Entries of reasonAvailable are read from index 1 up to and including the count
                // HideWindow returned, so index 0 is not read here.
                for (; j <= cacheCount; j++)
                {
                    cr = generator.reasonAvailable[j];
                    this.keywordsHandle.PrintForm(bm[currentY - syncObjectLength.Bounds.Y1], (cr.generator - syncObjectLength.Bounds.X1), cr.currentManager, generator.namesHeader, generator.wrapperCount, cr.parentAddress);
                }

            }
        }
        internal override void RemoveStream(int generator, int currentManager, int parentAddress, int[] syncObjectLength, int childName, byte[] keywordsHandle, int rootGenerator)
        {
            this.keywordsHandle.PrintForm(this.syncObjectLength.Bitmap[currentManager - this.syncObjectLength.Bounds.Y1], (generator - this.syncObjectLength.Bounds.X1), parentAddress, syncObjectLength, childName, keywordsHandle, rootGenerator);
        }
        internal override void SearchGroup(PdfRenderingSurface generator, int currentManager, int parentAddress, int syncObjectLength, int childName, int keywordsHandle, int rootGenerator, IMaskRenderingSurface nodeInstance, int syncObjectList)
        {
            // The cast expects an int strip surface, and source rows are made relative to the
            // source's own Bounds.Y1, not the target's.
            int[][] src = (generator as PdfStripRenderingSurface<int>).Bitmap;
            int soffset = currentManager;
            int sincrement = 0;
            byte[][] cliprow;
            // Without a mask, one row of 255 bytes at source width is built and sincrement stays
            // 0, so every source row reads cliprow[0] from offset 0; with a mask, sincrement 1
            // pairs mask row i with source row i, read from the source x.
            if (nodeInstance == null)
            {
                syncObjectList = 0;
                soffset = 0;
                cliprow = new byte[1][];
                cliprow[0] = new byte[generator.Width];
                for (int j = 0; j < cliprow[0].Length; j++)
                    cliprow[0][j] = 255;
            }
            else
            {
                sincrement = 1;
                cliprow = (nodeInstance as PdfGray8StripRenderingSurface).Bitmap;
            }

            for (int i = 0; i < childName; i++)
                this.keywordsHandle.PrintForm(this.syncObjectLength.Bitmap[i + rootGenerator - this.syncObjectLength.Bounds.Y1], (keywordsHandle - this.syncObjectLength.Bounds.X1), syncObjectLength, src[i + parentAddress - generator.Bounds.Y1], currentManager, cliprow[i * sincrement], soffset);
        }
    }
}
