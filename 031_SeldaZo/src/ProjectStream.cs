/*
 * Blends colours into a PdfGray8StripRenderingSurface, whose rows are byte arrays with one byte
 * per pixel, so destination offsets are x - Bounds.X1 without doubling. The colour scratch buffer
 * and any source block still use two-byte gray/alpha pairs. The per-row work is passed to the
 * inherited windowInstance object's ResolveXmlFile.
 */
using System.Windows;
using MivaFen.Rendering.RenderingSurfaces;
namespace SeldaZo
{
    internal class ProjectStream : ResourceService
    {
        private PdfGray8StripRenderingSurface nextValues;
        private byte[] messageSet;
        /// <summary>
        /// The scratch buffer's 131072 bytes hold 65536 gray/alpha pairs, one per colour converted
        /// by ShowToolbox.
        /// </summary>
        private const int lineCount = 65536;
        internal ProjectStream(PdfGray8StripRenderingSurface nextValues)
        {
            this.nextValues = nextValues;
            messageSet = new byte[131072];
        }
        /// <summary>
        /// Packs alpha above the truncated mean of red, green and blue; 0xFF303030 gives 0xFF30.
        /// </summary>
        internal override int OpenCondition(int nextValues)
        {
            byte alpha = (byte)((nextValues >> 24) & 0xFF);
            byte red = (byte)((nextValues >> 16) & 0xFF);
            byte green = (byte)((nextValues >> 8) & 0xFF);
            byte blue = (byte)(nextValues & 0xFF);
            byte gray = (byte)((red + green + blue) / 3);
            return ((alpha << 8) | gray);
        }
        /// <summary>
        /// Blends spans 1 through DisposeServer() inclusive on the converter's current row, each at
        /// pixel offset x - Bounds.X1.
        /// </summary>
        internal override void FindXmlFile(PackageConverter nextValues)
        {
            int y = nextValues.ClearView;
            int xMaxMinusXMin = nextValues.DisposeServer();
            int xPosition = 1;
            SolutionAttribute nextSegment;
            byte[][] bitmap = this.nextValues.Bitmap;
            while (xPosition <= xMaxMinusXMin)
            {
                nextSegment = nextValues.handlerSet[xPosition];
                windowInstance.ResolveXmlFile(bitmap[y - this.nextValues.Bounds.Y1],
                    nextSegment.nextValues - this.nextValues.Bounds.X1,
                    nextSegment.messageSet, nextValues.fontPosition, nextValues.lastValues, nextSegment.lineCount);
                xPosition++;
            }
        }
        /// <summary>
        /// Fills the scratch buffer with gray/alpha pairs for lineCount colours from
        /// optionsToken[nameInstance], then blends them into row messageSet at x nextValues.
        /// </summary>
        internal override void ShowToolbox(int nextValues, int messageSet, int lineCount, int[] optionsToken,
            int nameInstance, byte[] windowInstance, int parentName)
        {
            int i;
            byte r, g, b, a;
            byte[][] bitmap;
            for (i = 0; i < lineCount; i++)
            {
                a = (byte)((optionsToken[nameInstance + i] >> 24) & 0xFF);
                r = (byte)((optionsToken[nameInstance + i] >> 16) & 0xFF);
                g = (byte)((optionsToken[nameInstance + i] >> 8) & 0xFF);
                b = (byte)(optionsToken[nameInstance + i] & 0xFF);
                this.messageSet[2 * i] = (byte)((r + g + b) / 3);
                this.messageSet[2 * i + 1] = a;
            }
            bitmap = this.nextValues.Bitmap;
            this.windowInstance.ResolveXmlFile(bitmap[messageSet - this.nextValues.Bounds.Y1],
                nextValues - this.nextValues.Bounds.X1,
                lineCount, this.messageSet, 0, windowInstance, parentName);
        }
        /// <summary>
        /// Copies a nameInstance-row, optionsToken-wide block from a two-byte source at messageSet,
        /// lineCount into this one-byte surface at windowInstance, parentName.
        /// </summary>
        internal override void ExtractFunction(PdfRenderingSurface nextValues, int messageSet, int lineCount,
            int optionsToken, int nameInstance, int windowInstance, int parentName, IMaskRenderingSurface windowCache, int nextId)
        {
            byte[][] fillBitmap = (nextValues as StoreEventArgs).Bitmap;
            int maskStride = messageSet;
            int maskDeltaY = 0;
            byte[][] maskBitmap;
            byte[][] bitmap;
            // Without a mask, one 0xFF row is used for every row at offset 0, because maskDeltaY
            // and maskStride are both 0.
            if (windowCache == null)
            {
                nextId = 0;
                maskStride = 0;
                maskBitmap = new byte[1][];
                maskBitmap[0] = new byte[nextValues.parentName];
                for (int i = 0; i < nextValues.parentName; i++)
                {
                    maskBitmap[0][i] = 0xFF;
                }
            }
            else
            {
                // With a mask, each block row reads the matching mask row from offset messageSet.
                maskDeltaY = 1;
                maskBitmap = (windowCache as PdfGray8StripRenderingSurface).Bitmap;
            }
            bitmap = this.nextValues.Bitmap;
            for (int y = 0; y < nameInstance; y++)
            {
                // The source offset is doubled for its two bytes per pixel, while the destination
                // offset is not.
                this.windowInstance.ResolveXmlFile(bitmap[y + parentName - this.nextValues.Bounds.Y1],
                    windowInstance - this.nextValues.Bounds.X1, optionsToken, fillBitmap[y + lineCount - nextValues.Bounds.Y1], messageSet * 2, maskBitmap[y * maskDeltaY], maskStride);
            }
        }
    }
}
