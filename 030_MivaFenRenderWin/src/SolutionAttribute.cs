/*
 * Writes 4-byte pixels into a strip surface whose Bitmap holds one byte array per row, passing
 * each span to dataPosition.AttachEditor. Positions are made relative to the surface bounds: the
 * row is y − Bounds.Y1 and the byte offset is (x − Bounds.X1) × 4. ProcessResource unpacks packed
 * ints into a scratch buffer first. DetachPane copies rows from another strip surface through an
 * optional gray mask.
 */
using MivaFen.Rendering;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Win {
    internal class SolutionAttribute : MethoselneNoer {
        private PdfStripRenderingSurface<byte> reasonSet;

        private byte[] wrapperSet;

        private const int queryID = 65536;

        internal SolutionAttribute(PdfStripRenderingSurface<byte> reasonSet) {
            this.reasonSet = reasonSet;
            // 262144 bytes is 65536 pixels × 4, so one ProcessResource call can unpack at most
            // 65536 ints.
            wrapperSet = new byte[262144];
        }

        internal override void IncreaseStream(GroupResolver reasonSet) {
            int increaseControl = reasonSet.IncreaseControl;
            int num = reasonSet.OrderOptions();
            // keywordsSet is read from index 1 up to and including the count OrderOptions returns.
            for (int i = 1; i <= num; i++) {
                ConfigEditor configEditor = reasonSet.keywordsSet[i];
                dataPosition.AttachEditor(this.reasonSet.Bitmap[increaseControl - this.reasonSet.Bounds.Y1], (configEditor.reasonSet - this.reasonSet.Bounds.X1) * 4, configEditor.wrapperSet, reasonSet.containerToken, reasonSet.variableLength, configEditor.queryID);
            }
        }

        internal override void ProcessResource(int reasonSet, int wrapperSet, int queryID, int[] containerHeader, int valuesSet, byte[] dataPosition, int messageMap) {
            for (int i = 0; i < queryID; i++) {
                // Each int is split so bits 16–23 land in byte 0, bits 8–15 in byte 1, bits 0–7 in
                // byte 2 and bits 24–31 in byte 3. For example, 0xAABBCCDD becomes BB, CC, DD, AA.
                this.wrapperSet[4 * i + 3] = (byte)((containerHeader[valuesSet + i] >> 24) & 0xFF);
                this.wrapperSet[4 * i] = (byte)((containerHeader[valuesSet + i] >> 16) & 0xFF);
                this.wrapperSet[4 * i + 1] = (byte)((containerHeader[valuesSet + i] >> 8) & 0xFF);
                this.wrapperSet[4 * i + 2] = (byte)(containerHeader[valuesSet + i] & 0xFF);
            }
            // The source offset is 0, because the scratch buffer is filled from its start
            // regardless of the offset into the int array.
            this.dataPosition.AttachEditor(this.reasonSet.Bitmap[wrapperSet - this.reasonSet.Bounds.Y1], (reasonSet - this.reasonSet.Bounds.X1) * 4, queryID, this.wrapperSet, 0, dataPosition, messageMap);
        }

        internal override void DetachPane(PdfRenderingSurface reasonSet, int wrapperSet, int queryID, int containerHeader, int valuesSet, int dataPosition, int messageMap, IMaskRenderingSurface colorToken, int nodeSet) {
            byte[][] bitmap = (reasonSet as PdfStripRenderingSurface<byte>).Bitmap;
            int num = wrapperSet;
            int num2 = 0;
            byte[][] array;
            // Without a mask, a single Width-long row of 255 bytes is used: num2 = 0 makes array[j
            // * num2] reach that row for every j, and the mask offset num is 0. With a mask, num2
            // = 1 selects mask row j and the offset is wrapperSet.
            if (colorToken == null) {
                nodeSet = 0;
                num = 0;
                array = new byte[1][] {
                    new byte[reasonSet.Width]
                };
                for (int i = 0; i < array[0].Length; i++) {
                    array[0][i] = byte.MaxValue;
                }
            }
            else {
                num2 = 1;
                array = (colorToken as PdfGray8StripRenderingSurface).Bitmap;
            }
            for (int j = 0; j < valuesSet; j++) {
                // Source rows are offset by queryID relative to the source's Y1, and reading
                // starts at byte wrapperSet × 4.
                this.dataPosition.AttachEditor(this.reasonSet.Bitmap[j + messageMap - this.reasonSet.Bounds.Y1], (dataPosition - this.reasonSet.Bounds.X1) * 4, containerHeader, bitmap[j + queryID - reasonSet.Bounds.Y1], wrapperSet * 4, array[j * num2], num);
            }
        }
    }
}
