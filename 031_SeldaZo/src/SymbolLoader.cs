/*
 * Blends colours into a PdfStripRenderingSurface<byte> whose rows are byte arrays with three bytes
 * per pixel, so destination offsets are (x - Bounds.X1) * 3. Colours are unpacked into four-byte
 * red, green, blue, alpha groups, and the inherited windowInstance object's EnableDrive does the
 * per-row blending.
 */
using System.Windows;
using MivaFen.Rendering.RenderingSurfaces;
namespace SeldaZo
{
    internal class SymbolLoader : ResourceService
    {
        private PdfStripRenderingSurface<byte> nextValues;
        private byte[] messageSet;
        private const int lineCount = 65536;
        internal SymbolLoader(PdfStripRenderingSurface<byte> nextValues)
        {
            this.nextValues = nextValues;
            // The scratch buffer's 262144 bytes hold 65536 four-byte colours, matching lineCount.
            messageSet = new byte[262144];
        }
        internal override void FindXmlFile(PackageConverter nextValues)
        {
            // Blends spans 1 to DisposeServer() inclusive on the converter's current row.
            int y = nextValues.ClearView;
            int xMaxMinusXMin = nextValues.DisposeServer();
            int xPosition = 1;
            SolutionAttribute nextSegment;
            while (xPosition <= xMaxMinusXMin)
            {
                nextSegment = nextValues.handlerSet[xPosition];
                windowInstance.EnableDrive(this.nextValues.Bitmap[y - this.nextValues.Bounds.Y1],
                    (nextSegment.nextValues - this.nextValues.Bounds.X1) * 3,
                    nextSegment.messageSet, nextValues.fontPosition, nextValues.lastValues, nextSegment.lineCount);
                xPosition++;
            }
        }
        internal override void ShowToolbox(int nextValues, int messageSet, int lineCount, int[] optionsToken,
            int nameInstance, byte[] windowInstance, int parentName)
        {
            // Unpacks each ARGB int into red, green, blue, alpha, so 0xFF102030 becomes 10 20 30
            // FF.
            for (int i = 0; i < lineCount; i++)
            {
                this.messageSet[4 * i + 3] = (byte)((optionsToken[nameInstance + i] >> 24) & 0xFF);
                this.messageSet[4 * i] = (byte)((optionsToken[nameInstance + i] >> 16) & 0xFF);
                this.messageSet[4 * i + 1] = (byte)((optionsToken[nameInstance + i] >> 8) & 0xFF);
                this.messageSet[4 * i + 2] = (byte)(optionsToken[nameInstance + i] & 0xFF);
            }

            this.windowInstance.EnableDrive(this.nextValues.Bitmap[messageSet - this.nextValues.Bounds.Y1],
                (nextValues - this.nextValues.Bounds.X1) * 3,
                lineCount, this.messageSet, nameInstance * 4, windowInstance, parentName);
        }
        /// <summary>
        /// Blends a nameInstance-row, optionsToken-wide block from a strip source read four bytes
        /// per pixel at messageSet, lineCount into this surface at windowInstance, parentName.
        /// </summary>
        internal override void ExtractFunction(PdfRenderingSurface nextValues, int messageSet, int lineCount,
            int optionsToken, int nameInstance, int windowInstance, int parentName, IMaskRenderingSurface windowCache, int nextId)
        {
            byte[][] fillBitmap = (nextValues as PdfStripRenderingSurface<byte>).Bitmap;
            int maskStride = messageSet;
            int maskDeltaY = 0;
            byte[][] maskBitmap;
            // Without a mask, one all-0xFF row is reused for every row with offset 0.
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
                // With a mask, row y of the mask pairs with row y of the block.
                maskDeltaY = 1;
                maskBitmap = (windowCache as PdfGray8StripRenderingSurface).Bitmap;
            }

            for (int y = 0; y < nameInstance; y++)
            {
                this.windowInstance.EnableDrive(this.nextValues.Bitmap[y + parentName - this.nextValues.Bounds.Y1],
                    (windowInstance - this.nextValues.Bounds.X1) * 3, optionsToken, fillBitmap[y + lineCount - nextValues.Bounds.Y1], messageSet * 4, maskBitmap[y * maskDeltaY], maskStride);
            }
        }
    }
}
