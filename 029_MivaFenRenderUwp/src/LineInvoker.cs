/*
 * Writes pixel runs into a strip surface of byte rows with four bytes per pixel, handing each row,
 * byte offset and length to the inherited filterSet's EditTreeNode. UncheckSelection handles spans
 * from a DatabaseInvoker, ResolveContext first unpacks packed int colours into a scratch byte
 * buffer, and DisableReference handles one row per j between two strip surfaces with an optional
 * gray mask.
 */
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Uwp
{
    internal class LineInvoker : EmulatorManager
    {
        PdfStripRenderingSurface<byte> dataHeader;
        byte[] wrapperSet;
        private const int variableHandle = 65536;

        internal LineInvoker(PdfStripRenderingSurface<byte> dataHeader)
        {
            this.dataHeader = dataHeader;
            // Scratch buffer of four bytes per pixel for 65536 pixels, reused by ResolveContext on
            // every call, so runs must stay within 65536 pixels.
            this.wrapperSet = new byte[4 * 65536];
        }

        internal override void UncheckSelection(DatabaseInvoker dataHeader)
        {
            int dest_y = dataHeader.CopyToolbox;
            for (int count = dataHeader.FindActivator(), i = 1; i <= count; i++)
            {
                PageFactory packedCtx = dataHeader.syncObjectList[i];
                // The byte offset is the column relative to Bounds.X1 times four; e.g. X1 = 100
                // and span x 130 give offset 120.
                filterSet.EditTreeNode(this.dataHeader.Bitmap[dest_y - this.dataHeader.Bounds.Y1],
                    (packedCtx.dataHeader - this.dataHeader.Bounds.X1) * 4,
                    packedCtx.wrapperSet, dataHeader.sessionHeader,
                    dataHeader.keywordsInitialized,
                    packedCtx.variableHandle);
            }
        }

        internal override void ResolveContext(int dataHeader, int wrapperSet, int variableHandle, int[] firstLine, int keywordsHeader, byte[] filterSet, int lineInstance)
        {
            // Each int is split so its bits 16-23 go to byte 0, bits 8-15 to byte 1, bits 0-7 to
            // byte 2 and bits 24-31 to byte 3; e.g. 0x80FF4020 becomes FF 40 20 80.
            for (int i = 0; i < variableHandle; i++)
            {
                this.wrapperSet[4 * i + 3] = (byte)((firstLine[keywordsHeader + i] >> 24) & 0xff);
                this.wrapperSet[4 * i + 0] = (byte)((firstLine[keywordsHeader + i] >> 16) & 0xff);
                this.wrapperSet[4 * i + 1] = (byte)((firstLine[keywordsHeader + i] >> 8) & 0xff);
                this.wrapperSet[4 * i + 2] = (byte)(firstLine[keywordsHeader + i] & 0xff);
            }
            // this.filterSet is the inherited field; the unqualified filterSet here is the byte[]
            // parameter passed on as an argument.
            this.filterSet.EditTreeNode(this.dataHeader.Bitmap[wrapperSet - this.dataHeader.Bounds.Y1], (dataHeader - this.dataHeader.Bounds.X1) * 4, variableHandle, this.wrapperSet, 0, filterSet, lineInstance);
        }

        internal override void DisableReference(PdfRenderingSurface dataHeader, int wrapperSet, int variableHandle, int firstLine, int keywordsHeader, int filterSet, int lineInstance, IMaskRenderingSurface propStoreHeader, int wrapper)
        {
            byte[/*height*/][/*stride*/] mask_bitmap = (dataHeader as PdfStripRenderingSurface<byte>).Bitmap;

            int mask_x = wrapperSet;
            int mask_stride_multi = 0;
            byte[/*height*/][/*stride*/] maskBitmap;

            // With no mask, a single row of 0xFF bytes as wide as the source's lineInstance is
            // used with multiplier 0 and column 0, so every j reads the same full-coverage row;
            // with a mask, multiplier 1 picks mask row j.
            if (propStoreHeader == null)
            {
                wrapper = 0;
                mask_x = 0;
                maskBitmap = new byte[1][];
                maskBitmap[0] = new byte[dataHeader.lineInstance];
                for (int k = 0; k < dataHeader.lineInstance; k++)
                {
                    maskBitmap[0][k] = 0xff;
                }
            }
            else
            {
                mask_stride_multi = 1;
                // The mask must be a PdfGray8StripRenderingSurface, since any other type makes the
                // as cast give null.
                maskBitmap = (propStoreHeader as PdfGray8StripRenderingSurface).Bitmap;
            }

            for (int j = 0; j < keywordsHeader; j++)
            {
                // Row j goes from source row j + variableHandle to destination row j +
                // lineInstance, each offset by its own surface's Bounds, with firstLine as the run
                // length.
                this.filterSet.EditTreeNode(this.dataHeader.Bitmap[j + lineInstance - this.dataHeader.Bounds.Y1], (filterSet - this.dataHeader.Bounds.X1) * 4, firstLine, mask_bitmap[j + variableHandle - dataHeader.Bounds.Y1], (wrapperSet - dataHeader.Bounds.X1) * 4, maskBitmap[j * mask_stride_multi], mask_x);
            }
        }
    }
}
