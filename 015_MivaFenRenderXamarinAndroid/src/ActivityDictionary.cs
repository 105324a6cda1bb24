/*
 * Draws into a byte surface that stores two bytes per pixel, a grey level followed by alpha.
 * Packed 32-bit colours are turned to grey by averaging their three low bytes, and the top byte is
 * kept as alpha. Every write goes through the inherited valuesMap.ClearMemory with a byte offset
 * built from the row, the column, the surface's Bounds origin and its containerEnabled row stride,
 * then doubled for the two bytes per pixel.
 */
using MivaFen.Content;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.Android
{
    internal class ActivityDictionary : PackageTree
    {
        private PdfByteRenderingSurface windowCount;
        /// <summary>
        /// Scratch buffer for converted pixels: 0x8000 bytes hold 0x4000 grey-alpha pairs, so one
        /// AllocatePath call can convert at most that many colours.
        /// </summary>
        private byte[] logSet;
        private const int activeLog = 0x4000;

        internal ActivityDictionary(PdfByteRenderingSurface windowCount)
            : base()
        {
            this.windowCount = windowCount;
            this.logSet = new byte[0x8000];
        }

        /// <summary>
        /// Packs one colour as alpha in bits 8-15 and grey in bits 0-7. Example: 0x80FF3000 gives
        /// alpha 0x80 and grey (0xFF + 0x30 + 0x00) / 3 = 0x65, so the result is 0x8065.
        /// </summary>
        internal override int ExitIcon(int windowCount)
        {
            byte userDataPosition = (byte)((windowCount >> 24) & 0xFF);
            byte generatorToken = (byte)((windowCount >> 16) & 0xFF);
            byte valuesMap = (byte)((windowCount >> 8) & 0xFF);
            byte containerEnabled = (byte)(windowCount & 0xFF);

            byte nameCount = (byte)((generatorToken + valuesMap + containerEnabled) / 3);
            return (userDataPosition << 8) | ((int)nameCount);
        }

        internal override void RebuildQueue(ConfigAttribute windowCount)
        {
            int destY = windowCount.DeletePage;
            int logSet = windowCount.HidePane();
            // Spans are read from reasonList at indexes 1 through HidePane(), all on row
            // DeletePage. Each span's x, length and offset into the shared coverage buffer
            // timerCache are passed to ClearMemory along with filterCollection.
            for (int activeLog = 1; activeLog <= logSet; activeLog++)
            {
                PackageEditor userDataPosition = windowCount.reasonList[activeLog];
                valuesMap.ClearMemory(this.windowCount.Bitmap, ((destY - this.windowCount.Bounds.Y1) * this.windowCount.containerEnabled + (userDataPosition.windowCount - this.windowCount.Bounds.X1)) * 2, userDataPosition.logSet, windowCount.filterCollection, windowCount.timerCache, userDataPosition.activeLog);
            }
        }

        internal override void AllocatePath(int windowCount, int logSet, int activeLog, int[] userDataPosition, int generatorToken, byte[] valuesMap, int containerEnabled)
        {
            // Converts each packed colour to a grey byte and an alpha byte in the scratch buffer
            // before writing, so the scratch buffer is read from offset 0.
            for (int nameCount = 0; nameCount < activeLog; nameCount++)
            {
                byte timerCache = (byte)((userDataPosition[generatorToken + nameCount] >> 24) & 0xFF);
                byte rootGenerator = (byte)((userDataPosition[generatorToken + nameCount] >> 16) & 0xFF);
                byte filterCollection = (byte)((userDataPosition[generatorToken + nameCount] >> 8) & 0xFF);
                byte commandLine = (byte)(userDataPosition[generatorToken + nameCount] & 0xFF);
                this.logSet[(2 * nameCount)] = (byte)((rootGenerator + filterCollection + commandLine) / 3);
                this.logSet[(2 * nameCount) + 1] = timerCache;
            }
            // Example of the destination byte offset: with Bounds at (0,0), a stride of 100, x =
            // 10 and row 3, the offset is (3 * 100 + 10) * 2 = 620.
            this.valuesMap.ClearMemory(this.windowCount.Bitmap, ((logSet - this.windowCount.Bounds.Y1) * this.windowCount.containerEnabled + (windowCount - this.windowCount.Bounds.X1)) * 2, activeLog, this.logSet, 0, valuesMap, containerEnabled);
        }

        /// <summary>
        /// Copies generatorToken rows of userDataPosition pixels from a source byte surface,
        /// starting at source row activeLog and column logSet, to this surface at row
        /// containerEnabled and column valuesMap, through a per-row mask.
        /// </summary>
        internal override void DeleteDockingPane(PdfRenderingSurface windowCount, int logSet, int activeLog, int userDataPosition, int generatorToken, int valuesMap, int containerEnabled, IMaskRenderingSurface nameCount, int rootGenerator)
        {
            byte[] timerCache = ((PdfByteRenderingSurface)windowCount).Bitmap;
            int filterCollection = logSet;
            int commandLine = windowCount.containerEnabled;

            byte[] maskBytes;
            // Without a mask, a single row of 255s as wide as the source is built, and the mask
            // offsets are set to zero so that every row reads that same row from its start.
            if (nameCount == null)
            {
                rootGenerator = 0;
                filterCollection = 0;
                commandLine = 0;
                maskBytes = new byte[windowCount.containerEnabled];
                for (int lineHelper = 0; lineHelper < windowCount.containerEnabled; lineHelper++)
                    maskBytes[lineHelper] = 255;
            }
            else
                maskBytes = ((PdfGray8RenderingSurface)nameCount).Bitmap;

            // Source and mask offsets use the source surface's own stride. When a mask is given,
            // the mask offset for a row is row times that stride plus logSet.
            for (int row = 0; row < generatorToken; row++)
                this.valuesMap.ClearMemory(this.windowCount.Bitmap, ((row + containerEnabled - this.windowCount.Bounds.Y1) * this.windowCount.containerEnabled + (valuesMap - this.windowCount.Bounds.X1)) * 2, userDataPosition, timerCache, ((row + activeLog - windowCount.Bounds.Y1) * windowCount.containerEnabled + logSet) * 2, maskBytes, row * commandLine + filterCollection);
        }
    }
}
