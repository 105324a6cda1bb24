/*
 * Writes pixel runs into a byte surface stored as one flat array, four bytes per pixel, through
 * the inherited filterSet's EditTreeNode. A position becomes the flat byte offset ((y − Bounds.Y1)
 * × lineInstance + (x − Bounds.X1)) × 4, with lineInstance as the row width in pixels. The three
 * overrides match LineInvoker's except for this addressing and a smaller scratch buffer.
 */
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Uwp
{
    internal class XmlFileStack : EmulatorManager
    {
        PdfByteRenderingSurface dataHeader;
        byte[] wrapperSet;
        private const int variableHandle = 32768;

        internal XmlFileStack(PdfByteRenderingSurface dataHeader)
        {
            this.dataHeader = dataHeader;
            // Scratch buffer for up to 32768 pixels at four bytes each, reused by ResolveContext
            // on every call.
            this.wrapperSet = new byte[4 * 32768];
        }

        internal override void UncheckSelection(DatabaseInvoker dataHeader)
        {
            int dest_y = dataHeader.CopyToolbox;
            for (int count = dataHeader.FindActivator(), i = 1; i <= count; i++)
            {
                PageFactory packedCtx = dataHeader.syncObjectList[i];
                // E.g. Bounds at (0,0), lineInstance 200, row 3 and x 5 give byte offset (3 × 200
                // + 5) × 4 = 2420.
                filterSet.EditTreeNode(this.dataHeader.Bitmap,
                    ((dest_y - this.dataHeader.Bounds.Y1) * this.dataHeader.lineInstance +
                    (packedCtx.dataHeader - this.dataHeader.Bounds.X1)) * 4,
                    packedCtx.wrapperSet, dataHeader.sessionHeader,
                    dataHeader.keywordsInitialized,
                    packedCtx.variableHandle);
            }
        }

        internal override void ResolveContext(int dataHeader, int wrapperSet, int variableHandle, int[] firstLine, int keywordsHeader, byte[] filterSet, int lineInstance)
        {
            for (int i = 0; i < variableHandle; i++)
            {
                // Same byte order as LineInvoker: bits 16-23, 8-15, 0-7 and 24-31 go to bytes 0 to
                // 3 of each pixel.
                this.wrapperSet[4 * i + 3] = (byte)((firstLine[keywordsHeader + i] >> 24) & 0xff);
                this.wrapperSet[4 * i + 0] = (byte)((firstLine[keywordsHeader + i] >> 16) & 0xff);
                this.wrapperSet[4 * i + 1] = (byte)((firstLine[keywordsHeader + i] >> 8) & 0xff);
                this.wrapperSet[4 * i + 2] = (byte)(firstLine[keywordsHeader + i] & 0xff);
            }
            this.filterSet.EditTreeNode(this.dataHeader.Bitmap, ((wrapperSet - this.dataHeader.Bounds.Y1) * this.dataHeader.lineInstance + (dataHeader - this.dataHeader.Bounds.X1)) * 4, variableHandle, this.wrapperSet, 0, filterSet, lineInstance);
        }

        internal override void DisableReference(PdfRenderingSurface dataHeader, int wrapperSet, int variableHandle, int firstLine, int keywordsHeader, int filterSet, int lineInstance, IMaskRenderingSurface propStoreHeader, int wrapper)
        {
            byte[] mask_bitmap = (dataHeader as PdfByteRenderingSurface).Bitmap;

            int mask_x = wrapperSet;
            // The mask index is j × mask_stride_multi + mask_x: with a mask the multiplier is the
            // source's row width, so the mask is addressed with the source width; without one it
            // is 0, and every row reads the same all-0xFF line from column 0.
            int mask_stride_multi = dataHeader.lineInstance;
            byte[] maskBitmap;

            if (propStoreHeader == null)
            {
                wrapper = 0;
                mask_x = 0;
                mask_stride_multi = 0;
                maskBitmap = new byte[dataHeader.lineInstance];
                for (int k = 0; k < dataHeader.lineInstance; k++)
                {
                    maskBitmap[k] = 0xff;
                }
            }
            else
            {
                // The mask must be a PdfGray8RenderingSurface, since any other type makes the as
                // cast give null.
                maskBitmap = (propStoreHeader as PdfGray8RenderingSurface).Bitmap;
            }

            for (int j = 0; j < keywordsHeader; j++)
            {
                // Destination and source offsets both use the flat formula, each with its own
                // surface's Bounds and lineInstance; the mask index counts single bytes and is not
                // multiplied by four.
                this.filterSet.EditTreeNode(this.dataHeader.Bitmap, ((j + lineInstance - this.dataHeader.Bounds.Y1) * this.dataHeader.lineInstance + (filterSet - this.dataHeader.Bounds.X1)) * 4, firstLine, mask_bitmap, ((j + variableHandle - dataHeader.Bounds.Y1) * dataHeader.lineInstance + (wrapperSet - dataHeader.Bounds.X1)) * 4, maskBitmap, j * mask_stride_multi + mask_x);
            }
        }
    }
}
