/*
 * Writes into a byte surface stored as separate row arrays with three bytes per pixel, leaving all
 * blending to the AspectDesigner in queryMap. It mirrors the contiguous writer, but selects a row
 * array first and then addresses column (x − X1) × 3 inside it. Its color scratch holds 65536
 * entries.
 */
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Win
{
    internal class PluginLayout : ContextQueue
    {
        private PdfStripRenderingSurface<byte> previousFont;

        /// <summary>
        /// Scratch row for BuildControl: 262144 bytes, four per entry, for the 65536 entries named
        /// by reasonSet.
        /// </summary>
        private byte[] containerToken;

        private const int reasonSet = 65536;

        internal PluginLayout(PdfStripRenderingSurface<byte> previousFont)
        {
            this.previousFont = previousFont;
            containerToken = new byte[262144];
        }

        /// <summary>
        /// Blends each span, from index 1 to the span count, into the row array for the span
        /// buffer's row; e.g. x 50 on a surface whose X1 is 20 starts at byte 90 of that row.
        /// </summary>
        internal override void FreeSelection(StubHelper previousFont)
        {
            int y = previousFont.LoadActivator;
            int num = previousFont.DetachControl();
            for (int i = 1; i <= num; i++)
            {
                ResourceToken sedStack = previousFont.reasonCount[i];
                queryMap.CleanSelection(
                    this.previousFont.Bitmap[y - this.previousFont.Bounds.Y1],
                    (sedStack.previousFont - this.previousFont.Bounds.X1) * 3,
                    sedStack.containerToken,
                    previousFont.versionAvailable,
                    previousFont.lastMessage,
                    sedStack.reasonSet
                );
            }
        }

        /// <summary>
        /// Uses the same packing as the contiguous writer: bits 16–23, 8–15 and 0–7 become bytes 0
        /// to 2 and bits 24–31 byte 3, so 0x80FF2010 becomes FF 20 10 80. The result is blended
        /// into one row array, with coverage from queryMap starting at outputMap.
        /// </summary>
        internal override void BuildControl(
            int previousFont,
            int containerToken,
            int reasonSet,
            int[] idInitialized,
            int sessionSet,
            byte[] queryMap,
            int outputMap
        )
        {
            for (int i = 0; i < reasonSet; i++)
            {
                this.containerToken[4 * i + 3] = (byte)((idInitialized[sessionSet + i] >> 24) & 0xFF);
                this.containerToken[4 * i] = (byte)((idInitialized[sessionSet + i] >> 16) & 0xFF);
                this.containerToken[4 * i + 1] = (byte)((idInitialized[sessionSet + i] >> 8) & 0xFF);
                this.containerToken[4 * i + 2] = (byte)((idInitialized[sessionSet + i]) & 0xFF);
            }
            this.queryMap.CleanSelection(
                this.previousFont.Bitmap[containerToken - this.previousFont.Bounds.Y1],
                (previousFont - this.previousFont.Bounds.X1) * 3,
                reasonSet,
                this.containerToken,
                0,
                queryMap,
                outputMap
            );
        }

        /// <summary>
        /// Composites sessionSet rows of idInitialized pixels from a strip source of four bytes per
        /// pixel, starting at source column containerToken, onto this surface at column queryMap.
        /// With a mask, row i uses mask row i at column containerToken. Without one, num3 is 0, so
        /// every row reuses a single row of 255 read from column 0.
        /// </summary>
        internal override void CopyTextFile(
            PdfRenderingSurface previousFont,
            int containerToken,
            int reasonSet,
            int idInitialized,
            int sessionSet,
            int queryMap,
            int outputMap,
            IMaskRenderingSurface idEnabled,
            int currentVersion
        )
        {
            byte[][] sourceContainer = ((PdfStripRenderingSurface<byte>)previousFont).Bitmap;
            int num = containerToken;
            int num3 = 0;
            byte[][] array;
            if (idEnabled != null)
            {
                num3 = 1;
                array = ((PdfGray8StripRenderingSurface)idEnabled).Bitmap;
            }
            else
            {
                currentVersion = 0;
                num = 0;
                array = new byte[1][];
                array[0] = new byte[previousFont.Width];
                for (int i = 0; i < array[0].Length; i++)
                {
                    array[0][i] = byte.MaxValue;
                }
            }
            for (int i = 0; i < sessionSet; i++)
            {
                this.queryMap.CleanSelection(
                    this.previousFont.Bitmap[i + outputMap - this.previousFont.Bounds.Y1],
                    (queryMap - this.previousFont.Bounds.X1) * 3,
                    idInitialized,
                    sourceContainer[i + reasonSet - previousFont.Bounds.Y1],
                    containerToken * 4,
                    array[i * num3],
                    num
                );
            }
        }
    }
}
