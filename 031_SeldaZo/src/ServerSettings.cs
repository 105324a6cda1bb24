/*
 * Blends colours into a PdfByteRenderingSurface held as one flat byte array with four bytes per
 * pixel. A pixel sits at ((row - Bounds.Y1) * width + x - Bounds.X1) * 4, where width is the
 * surface's parentName. Colours are unpacked into red, green, blue, alpha byte order, and the
 * blending is done by the inherited windowInstance object's ConnectCommand.
 */
using System.Windows;
using MivaFen.Rendering.RenderingSurfaces;
namespace SeldaZo
{
    internal class ServerSettings : ResourceService
    {
        private PdfByteRenderingSurface nextValues;
        private byte[] messageSet;
        /// <summary>
        /// The scratch buffer's 131072 bytes hold 32768 four-byte colours, the most one ShowToolbox
        /// call can convert.
        /// </summary>
        private const int lineCount = 32768;
        internal ServerSettings(PdfByteRenderingSurface nextValues)
        {
            this.nextValues = nextValues;
            messageSet = new byte[131072];
        }
        internal override void FindXmlFile(PackageConverter nextValues)
        {
            {
                int y = nextValues.ClearView;
                int xMaxMinusXMin = nextValues.DisposeServer();
                int xPosition = 1;
                SolutionAttribute nextSegment;
                while (xPosition <= xMaxMinusXMin)
                {
                    nextSegment = nextValues.handlerSet[xPosition];
                    // Row 3 and x 10 on a surface 100 wide with bounds at 0,0 give (3 * 100 + 10)
                    // * 4 = 1240.
                    windowInstance.ConnectCommand(this.nextValues.Bitmap,
                        ((y - this.nextValues.Bounds.Y1) * this.nextValues.parentName + nextSegment.nextValues - this.nextValues.Bounds.X1) * 4,
                        nextSegment.messageSet, nextValues.fontPosition, nextValues.lastValues, nextSegment.lineCount);
                    xPosition++;
                }
            }
        }
        internal override void ShowToolbox(int nextValues, int messageSet, int lineCount, int[] optionsToken,
            int nameInstance, byte[] windowInstance, int parentName)
        {
            // Byte 0 takes bits 16–23, bytes 1 and 2 take bits 8–15 and 0–7, and byte 3 takes the
            // top byte; 0x80FF2010 becomes FF 20 10 80.
            for (int i = 0; i < lineCount; i++)
            {
                this.messageSet[4 * i + 3] = (byte)((optionsToken[nameInstance + i] >> 24) & 0xFF);
                this.messageSet[4 * i] = (byte)((optionsToken[nameInstance + i] >> 16) & 0xFF);
                this.messageSet[4 * i + 1] = (byte)((optionsToken[nameInstance + i] >> 8) & 0xFF);
                this.messageSet[4 * i + 2] = (byte)(optionsToken[nameInstance + i] & 0xFF);
            }
            this.windowInstance.ConnectCommand(this.nextValues.Bitmap,
                ((messageSet - this.nextValues.Bounds.Y1) * this.nextValues.parentName + nextValues - this.nextValues.Bounds.X1) * 4,
                lineCount, this.messageSet, 0, windowInstance, parentName);
        }
        /// <summary>
        /// Blends a block of nameInstance rows and optionsToken pixels from a flat four-byte source
        /// at messageSet, lineCount into this surface at windowInstance, parentName.
        /// </summary>
        internal override void ExtractFunction(PdfRenderingSurface nextValues, int messageSet, int lineCount,
            int optionsToken, int nameInstance, int windowInstance, int parentName, IMaskRenderingSurface windowCache, int nextId)
        {
            byte[] fillBitmap = (nextValues as PdfByteRenderingSurface).Bitmap;
            int maskStride = messageSet;
            // A mask row is as long as the source is wide, so row y starts at y * width +
            // messageSet.
            int maskDeltaY = nextValues.parentName;
            byte[] maskBitmap;
            // Without a mask, a single 0xFF row is read from offset 0 for every row.
            if (windowCache == null)
            {
                nextId = 0;
                maskStride = 0;
                maskDeltaY = 0;
                maskBitmap = new byte[nextValues.parentName];
                for (int i = 0; i < nextValues.parentName; i++)
                {
                    maskBitmap[i] = 0xFF;
                }
            }
            else
            {
                maskBitmap = (windowCache as PdfGray8RenderingSurface).Bitmap;
            }

            for (int y = 0; y < nameInstance; y++)
            {
                this.windowInstance.ConnectCommand(this.nextValues.Bitmap,
                    ((y + parentName - this.nextValues.Bounds.Y1) * this.nextValues.parentName + windowInstance - this.nextValues.Bounds.X1) * 4,
                    optionsToken, fillBitmap, ((y + lineCount - nextValues.Bounds.Y1) * nextValues.parentName + messageSet) * 4, maskBitmap, y * maskDeltaY + maskStride);
            }
        }
    }
}
