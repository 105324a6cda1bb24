/*
 * Composites into a strip surface of byte rows at three bytes per destination pixel through the
 * inherited keywordsHandle's SortImage. Packed int source pixels are unpacked into a reusable
 * four-byte-per-pixel scratch buffer before blending, and SearchGroup reads other byte strip
 * surfaces at four bytes per source pixel.
 */
using MivaFen.Rendering.RenderingSurfaces;
namespace SeldaZo
{
    internal class FileStack : ClientResolver
    {
        PdfStripRenderingSurface<byte> generator;
        byte[] currentManager;
        /// <summary>
        /// Capacity of 65536 pixels; the buffer is four times that in bytes, which bounds the run
        /// length RemoveStream can stage.
        /// </summary>
        const int parentAddress = 32 * 1024 * 2;
        internal FileStack(PdfStripRenderingSurface<byte> surface)
        {
            this.generator = surface;
            currentManager = new byte[parentAddress * 4];
        }
        internal override void RegisterSymbol(VectorInvoker generator)
        {
            int currentY = generator.ConnectFile;
            int cacheCount = generator.HideWindow();
            int j = 1;
            LineStack cr;
            byte[][] bm = this.generator.Bitmap;
            {
                for (; j <= cacheCount; j++)
                {
                    cr = generator.reasonAvailable[j];
                    // The column within bounds is multiplied by 3 to get the byte offset in the
                    // row.
                    this.keywordsHandle.SortImage(bm[currentY - this.generator.Bounds.Y1], (cr.generator - this.generator.Bounds.X1) * 3, cr.currentManager, generator.namesHeader, generator.wrapperCount, cr.parentAddress);
                }

            }
        }
        internal override void RemoveStream(int generator, int currentManager, int parentAddress, int[] syncObjectLength, int childName, byte[] keywordsHandle, int rootGenerator)
        {
            for (int i = 0; i < parentAddress; i++)
            {
                // Each int is split so bits 16 to 23 land at 4i, bits 8 to 15 at 4i+1, bits 0 to 7
                // at 4i+2 and the top byte at 4i+3; 0x11223344 becomes 22 33 44 11.
                this.currentManager[4 * i + 3] = (byte)((syncObjectLength[childName + i] >> 24) & 0xff);
                this.currentManager[4 * i] = (byte)((syncObjectLength[childName + i] >> 16) & 0xff);
                this.currentManager[4 * i + 1] = (byte)((syncObjectLength[childName + i] >> 8) & 0xff);
                this.currentManager[4 * i + 2] = (byte)(syncObjectLength[childName + i] & 0xff);
            }
            byte[][] bm = this.generator.Bitmap;
            // The staged data starts at index 0 of the four-byte layout built just above.
            this.keywordsHandle.SortImage(bm[currentManager - this.generator.Bounds.Y1], (generator - this.generator.Bounds.X1) * 3, parentAddress, this.currentManager, 0, keywordsHandle, rootGenerator);
        }
        internal override void SearchGroup(PdfRenderingSurface generator, int currentManager, int parentAddress, int syncObjectLength, int childName, int keywordsHandle, int rootGenerator, IMaskRenderingSurface nodeInstance, int syncObjectList)
        {
            byte[][] src = (generator as PdfStripRenderingSurface<byte>).Bitmap;
            int soffset = currentManager;
            int sincrement = 0;
            byte[][] cliprow;
            // Without a mask, one all-255 row is shared by every source row through a zero
            // sincrement and zero offset; with one, mask row i pairs with source row i.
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

            byte[][] bm = this.generator.Bitmap;

            for (int i = 0; i < childName; i++)
                this.keywordsHandle.SortImage(bm[i + rootGenerator - this.generator.Bounds.Y1], (keywordsHandle - this.generator.Bounds.X1) * 3, syncObjectLength, src[i + parentAddress - generator.Bounds.Y1], currentManager * 4, cliprow[i * sincrement], soffset);
        }
    }
}
