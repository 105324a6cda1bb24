/*
 * Blends colours into a StoreEventArgs surface whose rows are byte arrays with two bytes per
 * pixel, gray then alpha. 32-bit ARGB colours are turned into that pair. Each method works out the
 * destination row, byte offset and source data, and leaves the per-row work to the inherited
 * windowInstance object's IncreaseConfig.
 */
using System.Windows;
using MivaFen.Rendering.RenderingSurfaces;
namespace SeldaZo
{
    internal class MemoryList : ResourceService
    {
        private StoreEventArgs nextValues;
        private byte[] messageSet;
        /// <summary>
        /// The scratch buffer's 131072 bytes hold 65536 gray/alpha pairs, matching lineCount, which
        /// bounds how many colours one ShowToolbox call can convert.
        /// </summary>
        private const int lineCount = 65536;
        internal MemoryList(StoreEventArgs nextValues)
        {
            this.nextValues = nextValues;
            messageSet = new byte[131072];
        }
        /// <summary>
        /// Puts alpha in the high byte and the integer mean of red, green and blue in the low byte;
        /// 0x80FF0000 gives 0x80 and 255 / 3 = 85, so 0x8055.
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
        /// Goes through spans 1 to DisposeServer() inclusive on the converter's current row
        /// ClearView, blending each at byte offset (x - Bounds.X1) * 2 of that row.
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
                windowInstance.IncreaseConfig(bitmap[y - this.nextValues.Bounds.Y1],
                    (nextSegment.nextValues - this.nextValues.Bounds.X1) * 2,
                    nextSegment.messageSet, nextValues.fontPosition, nextValues.lastValues, nextSegment.lineCount);
                xPosition++;
            }
        }
        /// <summary>
        /// Converts lineCount colours starting at optionsToken[nameInstance] into scratch pairs,
        /// then blends them into row messageSet from x nextValues.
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
                // Gray is the truncated mean of the three channels, stored before alpha as the
                // surface expects.
                this.messageSet[2 * i] = (byte)((r + g + b) / 3);
                this.messageSet[2 * i + 1] = a;
            }
            bitmap = this.nextValues.Bitmap;
            this.windowInstance.IncreaseConfig(bitmap[messageSet - this.nextValues.Bounds.Y1],
                (nextValues - this.nextValues.Bounds.X1) * 2,
                lineCount, this.messageSet, 0, windowInstance, parentName);
        }
        /// <summary>
        /// Blends a block of nameInstance rows and optionsToken pixels from another two-byte
        /// surface, read at messageSet, lineCount, into this surface at windowInstance, parentName.
        /// </summary>
        internal override void ExtractFunction(PdfRenderingSurface nextValues, int messageSet, int lineCount,
            int optionsToken, int nameInstance, int windowInstance, int parentName, IMaskRenderingSurface windowCache, int nextId)
        {
            byte[][] fillBitmap = (nextValues as StoreEventArgs).Bitmap;
            int maskStride = messageSet;
            int maskDeltaY = 0;
            byte[][] maskBitmap;
            byte[][] bitmap;
            // Without a mask, one all-0xFF row serves every row: maskDeltaY 0 keeps the row index
            // at 0, and maskStride 0 keeps the offset at 0.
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
                // With a mask, row y of the mask goes with row y of the block, starting at offset
                // messageSet.
                maskDeltaY = 1;
                maskBitmap = (windowCache as PdfGray8StripRenderingSurface).Bitmap;
            }
            bitmap = this.nextValues.Bitmap;
            for (int y = 0; y < nameInstance; y++)
            {
                this.windowInstance.IncreaseConfig(bitmap[y + parentName - this.nextValues.Bounds.Y1],
                    (windowInstance - this.nextValues.Bounds.X1) * 2, optionsToken, fillBitmap[y + lineCount - nextValues.Bounds.Y1], messageSet * 2, maskBitmap[y * maskDeltaY], maskStride);
            }
        }
    }
}
