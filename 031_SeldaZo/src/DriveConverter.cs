/*
 * Composites into a flat byte surface at two bytes per pixel, doubling each pixel index into a
 * byte offset before calling the inherited keywordsHandle's ConnectPath. Packed int pixels are
 * reduced to two bytes, the average of the low three bytes followed by the top byte: HideCommand
 * does this for one value, and RemoveStream does it for whole runs staged in a reusable scratch
 * buffer.
 */
using MivaFen.Rendering.RenderingSurfaces;
namespace SeldaZo
{
    internal class DriveConverter : ClientResolver
    {
        PdfByteRenderingSurface generator;
        byte[] currentManager;
        /// <summary>
        /// Scratch capacity in pixels; the buffer holds 16384 pixels at two bytes each, so a
        /// RemoveStream run must not exceed 16384 pixels.
        /// </summary>
        const int parentAddress = 16 * 1024;
        internal DriveConverter(PdfByteRenderingSurface s)
        {
            this.generator = s;
            currentManager = new byte[parentAddress * 2];
        }
        /// <summary>
        /// Returns the top byte shifted into bits 8 to 15 over the integer average of the other
        /// three bytes; for 0x80FF0000 the average is 255/3 = 85, giving 0x8055.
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
                    this.keywordsHandle.ConnectPath(bm, ((currentY - this.generator.Bounds.Y1) * this.generator.Width + cr.generator - this.generator.Bounds.X1) * 2, cr.currentManager, generator.namesHeader, generator.wrapperCount, cr.parentAddress);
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

                // Even bytes get the average and odd bytes the top byte, the same order as the low
                // and high bytes of HideCommand's result.
                this.currentManager[2 * i] = (byte)((a2 + a3 + a4) / 3); //c
                this.currentManager[2 * i + 1] = a1; //a
            }
            byte[] bm = this.generator.Bitmap;
            // The pixel index is doubled for two-byte pixels, and the packed scratch buffer is
            // read from its start.
            this.keywordsHandle.ConnectPath(bm, ((currentManager - this.generator.Bounds.Y1) * this.generator.Width + (generator - this.generator.Bounds.X1)) * 2, parentAddress, this.currentManager, 0, keywordsHandle, rootGenerator);
        }
        internal override void SearchGroup(PdfRenderingSurface generator, int currentManager, int parentAddress, int syncObjectLength, int childName, int keywordsHandle, int rootGenerator, IMaskRenderingSurface nodeInstance, int syncObjectList)
        {
            byte[] src = (generator as PdfByteRenderingSurface).Bitmap;
            int soffset = currentManager;
            // With a mask, its flat bitmap is read at i times the source width plus the source x
            // for row i.
            int sincrement = generator.Width;
            byte[] cliprow;
            if (nodeInstance == null)
            {
                syncObjectList = 0;
                soffset = 0;
                // With no mask, a zero stride and zero offset make every row read the same all-255
                // row of source width.
                sincrement = 0;
                cliprow = new byte[generator.Width];
                for (int j = 0; j < cliprow.Length; j++)
                    cliprow[j] = 255;
            }
            else
            {
                cliprow = (nodeInstance as PdfGray8RenderingSurface).Bitmap;
            }

            byte[] bm = this.generator.Bitmap;
            for (int i = 0; i < childName; i++)
                this.keywordsHandle.ConnectPath(bm, ((i + rootGenerator - this.generator.Bounds.Y1) * this.generator.Width + (keywordsHandle - this.generator.Bounds.X1)) * 2, syncObjectLength, src, ((i + parentAddress - generator.Bounds.Y1) * generator.Width + currentManager) * 2, cliprow, i * sincrement + soffset);
        }

    }
}
