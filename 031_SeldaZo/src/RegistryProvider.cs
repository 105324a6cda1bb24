/*
 * Composites into a QueueEventArgs surface whose Bitmap is an array of byte rows at two bytes per
 * pixel, doubling each column within bounds before calling the inherited keywordsHandle's
 * ConnectPath. Packed int pixels become two bytes, the average of the low three bytes followed by
 * the top byte: HideCommand does this for one value, and RemoveStream does it for runs staged in a
 * scratch buffer.
 */
using MivaFen.Rendering.RenderingSurfaces;
namespace SeldaZo
{
    internal class RegistryProvider : ClientResolver
    {
        private QueueEventArgs generator;
        private byte[] currentManager;
        /// <summary>
        /// Capacity of 65536 pixels; the scratch buffer holds two bytes for each, 131072 in all,
        /// which caps the RemoveStream run length.
        /// </summary>
        private const int parentAddress = 32 * 1024 * 2;
        internal RegistryProvider(QueueEventArgs generator)
        {
            this.generator = generator;
            currentManager = new byte[parentAddress * 2];
        }
        /// <summary>
        /// The top byte moves to bits 8 to 15 over the integer average of the others; 0xFF0A0B0C
        /// averages (10+11+12)/3 = 11, giving 0xFF0B.
        /// </summary>
        internal override int HideCommand(int generator)
        {
            byte c4 = (byte)((generator >> 24) & 0xff);
            byte c3 = (byte)((generator >> 16) & 0xff);
            byte c2 = (byte)((generator >> 8) & 0xff);
            byte c1 = (byte)((generator) & 0xff);

            byte val = (byte)((c3 + c2 + c1) / 3);

            return (c4 << 8) | val;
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
                    // The column offset is doubled: Bounds.X1 10 and span x 15 give byte 10 in the
                    // row picked by the line minus Bounds.Y1.
                    this.keywordsHandle.ConnectPath(bm[currentY - this.generator.Bounds.Y1], (cr.generator - this.generator.Bounds.X1) * 2, cr.currentManager, generator.namesHeader, generator.wrapperCount, cr.parentAddress);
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

                // The low byte of each staged pixel is the average and the high byte is the top
                // byte, matching HideCommand's layout.
                this.currentManager[2 * i] = (byte)((a2 + a3 + a4) / 3); //c
                this.currentManager[2 * i + 1] = a1; //a
            }
            byte[][] bm = this.generator.Bitmap;
            // The source offset is 0 because the scratch buffer is packed at two bytes per
            // pixel from index 0 of the input run.
            this.keywordsHandle.ConnectPath(bm[currentManager - this.generator.Bounds.Y1], (generator - this.generator.Bounds.X1) * 2, parentAddress, this.currentManager, 0, keywordsHandle, rootGenerator);
        }
        internal override void SearchGroup(PdfRenderingSurface generator, int currentManager, int parentAddress, int syncObjectLength, int childName, int keywordsHandle, int rootGenerator, IMaskRenderingSurface nodeInstance, int syncObjectList)
        {
            // The cast requires the source to be a QueueEventArgs surface; its rows are offset by
            // its own Bounds.Y1, and its x is doubled like the target's.
            byte[][] src = (generator as QueueEventArgs).Bitmap;
            int soffset = currentManager;
            int sincrement = 0;
            byte[][] cliprow;
            // Without a mask, sincrement 0 and offset 0 make every row read one all-255 row; with
            // a mask, mask row i goes with source row i, read from the source x.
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
                this.keywordsHandle.ConnectPath(bm[i + rootGenerator - this.generator.Bounds.Y1], (keywordsHandle - this.generator.Bounds.X1) * 2, syncObjectLength, src[i + parentAddress - generator.Bounds.Y1], currentManager * 2, cliprow[i * sincrement], soffset);
        }
    }
}
