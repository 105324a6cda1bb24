/*
 * Writes 4-byte pixels into a surface whose Bitmap is one flat byte array, passing each span to
 * dataPosition.AttachEditor. Every position becomes a single offset, ((y − Bounds.Y1) × Width + (x
 * − Bounds.X1)) × 4. Packed ints go through a scratch buffer, and DetachPane copies rows from
 * another flat surface through an optional gray mask.
 */
using MivaFen.Rendering;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Win {
    internal class SymbolProvider : MethoselneNoer {
        private PdfByteRenderingSurface reasonSet;

        private byte[] wrapperSet;

        private const int queryID = 32768;

        internal SymbolProvider(PdfByteRenderingSurface reasonSet) {
            this.reasonSet = reasonSet;
            // 131072 bytes is 32768 pixels × 4, the most one ProcessResource call can unpack.
            wrapperSet = new byte[131072];
        }

        internal override void IncreaseStream(GroupResolver reasonSet) {
            int increaseControl = reasonSet.IncreaseControl;
            int num = reasonSet.OrderOptions();
            for (int i = 1; i <= num; i++) {
                ConfigEditor configEditor = reasonSet.keywordsSet[i];
                // Example: Width 100, X1 10, Y1 20, row 22 and x 15 give (2 × 100 + 5) × 4 = 820.
                dataPosition.AttachEditor(this.reasonSet.Bitmap, ((increaseControl - this.reasonSet.Bounds.Y1) * this.reasonSet.Width + (configEditor.reasonSet - this.reasonSet.Bounds.X1)) * 4, configEditor.wrapperSet, reasonSet.containerToken, reasonSet.variableLength, configEditor.queryID);
            }
        }

        internal override void ProcessResource(int reasonSet, int wrapperSet, int queryID, int[] containerHeader, int valuesSet, byte[] dataPosition, int messageMap) {
            for (int i = 0; i < queryID; i++) {
                // Byte order is bits 16–23, 8–15, 0–7, then 24–31 for scratch bytes 0 to 3 of each
                // pixel.
                this.wrapperSet[4 * i + 3] = (byte)((containerHeader[valuesSet + i] >> 24) & 0xFF);
                this.wrapperSet[4 * i] = (byte)((containerHeader[valuesSet + i] >> 16) & 0xFF);
                this.wrapperSet[4 * i + 1] = (byte)((containerHeader[valuesSet + i] >> 8) & 0xFF);
                this.wrapperSet[4 * i + 2] = (byte)(containerHeader[valuesSet + i] & 0xFF);
            }
            this.dataPosition.AttachEditor(this.reasonSet.Bitmap, ((wrapperSet - this.reasonSet.Bounds.Y1) * this.reasonSet.Width + (reasonSet - this.reasonSet.Bounds.X1)) * 4, queryID, this.wrapperSet, valuesSet * 4, dataPosition, messageMap);
        }

        internal override void DetachPane(PdfRenderingSurface reasonSet, int wrapperSet, int queryID, int containerHeader, int valuesSet, int dataPosition, int messageMap, IMaskRenderingSurface colorToken, int nodeSet) {
            byte[] bitmap = (reasonSet as PdfByteRenderingSurface).Bitmap;
            int num = wrapperSet;
            int width = reasonSet.Width;
            byte[] array;
            // Without a mask, width and num are zeroed, so the index j × width + num stays 0 and
            // every row reads the same 255-filled array. With a mask, row j starts at j × source
            // Width + wrapperSet: Width 100, j 2 and wrapperSet 5 give 205.
            if (colorToken == null) {
                nodeSet = 0;
                num = 0;
                width = 0;
                array = new byte[reasonSet.Width];
                for (int i = 0; i < array.Length; i++) {
                    array[i] = byte.MaxValue;
                }
            }
            else {
                array = (colorToken as PdfGray8RenderingSurface).Bitmap;
            }
            for (int j = 0; j < valuesSet; j++) {
                // The source offset uses the source surface's own Y1 and Width, and adds
                // wrapperSet as the column.
                this.dataPosition.AttachEditor(this.reasonSet.Bitmap, ((j + messageMap - this.reasonSet.Bounds.Y1) * this.reasonSet.Width + (dataPosition - this.reasonSet.Bounds.X1)) * 4, containerHeader, bitmap, ((j + queryID - reasonSet.Bounds.Y1) * reasonSet.Width + wrapperSet) * 4, array, j * width + num);
            }
        }
    }
}
