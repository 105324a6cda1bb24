/*
 * Composites into a flat two-bytes-per-pixel byte surface through the inherited keywordsHandle's
 * ShowStub, which takes destination positions as pixel indices rather than byte offsets. Packed
 * int pixels are reduced to two bytes, the average of the low three bytes and then the top byte:
 * HideCommand does this for single values, and RemoveStream does it for runs staged in a scratch
 * buffer.
 */
using MivaFen.Rendering.RenderingSurfaces;
namespace SeldaZo
{
    internal class PartitionEditor : ClientResolver
    {
        PdfByteRenderingSurface generator;
        byte[] currentManager;
        /// <summary>
        /// Scratch capacity of 16384 pixels at two bytes each; longer runs in RemoveStream would
        /// run past the buffer.
        /// </summary>
        const int parentAddress = 16 * 1024;
        internal PartitionEditor(PdfByteRenderingSurface s)
        {
            this.generator = s;
            currentManager = new byte[parentAddress * 2];
        }
        /// <summary>
        /// For 0x40030609 the low bytes average (3+6+9)/3 = 6 and the result is 0x4006.
        /// </summary>
        internal override int HideCommand(int generator)
        {
            byte c4 = (byte)((generator >> 24) & 0xff);
            byte c3 = (byte)((generator >> 16) & 0xff);
            byte c2 = (byte)((generator >> 8) & 0xff);
            byte c1 = (byte)((generator) & 0xff);

            byte val = (byte)((c3 + c2 + c1) / 3);

            return (c4 << 8) | (val);
        }
        internal override void RegisterSymbol(VectorInvoker generator)
        {
            int currentY = generator.ConnectFile;
            int cacheCount = generator.HideWindow();
            int j = 1;
            LineStack cr;
            byte[] bm = this.generator.Bitmap;
            {
                for (; j <= cacheCount; j++)
                {
                    cr = generator.reasonAvailable[j];
                    this.keywordsHandle.ShowStub(bm, (currentY - this.generator.Bounds.Y1) * this.generator.Width + cr.generator - this.generator.Bounds.X1, cr.currentManager, generator.namesHeader, generator.wrapperCount, cr.parentAddress);
                }
            }
        }
        internal override void RemoveStream(int generator, int currentManager, int parentAddress, int[] syncObjectLength, int childName, byte[] keywordsHandle, int rootGenerator)
        {
            byte a1, a2, a3, a4;
            for (int i = 0; i < parentAddress; i++)
            {
                a1 = (byte)((syncObjectLength[childName + i] >> 24) & 0xff);
                a2 = (byte)((syncObjectLength[childName + i] >> 16) & 0xff);
                a3 = (byte)((syncObjectLength[childName + i] >> 8) & 0xff);
                a4 = (byte)(syncObjectLength[childName + i] & 0xff);

                // Even bytes take the average and odd bytes the top byte, matching the low and
                // high bytes of HideCommand's result.
                this.currentManager[2 * i] = (byte)((a2 + a3 + a4) / 3); //c
                this.currentManager[2 * i + 1] = a1; //a
            }
            byte[] bm = this.generator.Bitmap;
            this.keywordsHandle.ShowStub(bm, (currentManager - this.generator.Bounds.Y1) * this.generator.Width + (generator - this.generator.Bounds.X1), parentAddress, this.currentManager, childName * 2, keywordsHandle, rootGenerator);
        }
        internal override void SearchGroup(PdfRenderingSurface generator, int currentManager, int parentAddress, int syncObjectLength, int childName, int keywordsHandle, int rootGenerator, IMaskRenderingSurface nodeInstance, int syncObjectList)
        {
            byte[] src = (generator as PdfByteRenderingSurface).Bitmap;
            int soffset = currentManager;
            // With a mask, its flat bitmap is read at i times the source width plus the source x;
            // with none, stride and offset drop to 0 so every row reads one all-255 row.
            int sincrement = generator.Width;
            byte[] cliprow;
            if (nodeInstance == null)
            {
                syncObjectList = 0;
                soffset = 0;
                sincrement = 0;
                cliprow = new byte[generator.Width];
                for (int j = 0; j < generator.Width; j++)
                    cliprow[j] = 255;
            }
            else
            {
                cliprow = (nodeInstance as PdfGray8RenderingSurface).Bitmap;
            }

            byte[] bm = this.generator.Bitmap;
            for (int i = 0; i < childName; i++)
                this.keywordsHandle.ShowStub(bm, (i + rootGenerator - this.generator.Bounds.Y1) * this.generator.Width + keywordsHandle - this.generator.Bounds.X1, syncObjectLength, src, ((i + parentAddress - generator.Bounds.Y1) * generator.Width + currentManager) * 2, cliprow, i * sincrement + soffset);
        }
    }
}
