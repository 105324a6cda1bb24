/*
 * Writes into a byte surface with one contiguous bitmap and three bytes per pixel, leaving all
 * blending to the AspectDesigner in queryMap. FreeSelection blends coverage spans with a value
 * taken from the span buffer. BuildControl blends a row of packed colors under coverage.
 * CopyTextFile composites another surface of four bytes per pixel under an optional mask.
 */
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Win
{
    internal class MemoryAttribute : ContextQueue
    {
        private PdfByteRenderingSurface previousFont;

        /// <summary>
        /// Scratch row for BuildControl: 65536 bytes, room for the 16384 four-byte entries named by
        /// reasonSet.
        /// </summary>
        private byte[] containerToken;

        private const int reasonSet = 16384;

        internal MemoryAttribute(PdfByteRenderingSurface previousFont)
        {
            this.previousFont = previousFont;
            containerToken = new byte[65536];
        }

        /// <summary>
        /// Processes spans from index 1 to the span count. The destination offset is ((row − Y1) ×
        /// Width + (x − X1)) × 3; e.g. row 12 and x 40 on a surface at (0, 10) that is 100 wide
        /// give (2 × 100 + 40) × 3 = 720.
        /// </summary>
        internal override void FreeSelection(StubHelper previousFont)
        {
            int y = previousFont.LoadActivator;
            int num = previousFont.DetachControl();
            for (int i = 1; i <= num; i++)
            {
                ResourceToken sedStack = previousFont.reasonCount[i];
                queryMap.CleanSelection(
                    this.previousFont.Bitmap,
                    ((y - this.previousFont.Bounds.Y1) * this.previousFont.Width + (sedStack.previousFont - this.previousFont.Bounds.X1)) * 3,
                    sedStack.containerToken,
                    previousFont.versionAvailable,
                    previousFont.lastMessage,
                    sedStack.reasonSet
                );
            }
        }

        /// <summary>
        /// Unpacks reasonSet colors from idInitialized, starting at sessionSet, into four bytes
        /// each. It blends them at row containerToken and column previousFont, with coverage from
        /// queryMap starting at outputMap. Bits 16–23 go to byte 0, 8–15 to byte 1, 0–7 to byte 2
        /// and 24–31 to byte 3; e.g. 0x80FF2010 becomes FF 20 10 80.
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
                this.previousFont.Bitmap,
                ((containerToken - this.previousFont.Bounds.Y1) * this.previousFont.Width + (previousFont - this.previousFont.Bounds.X1)) * 3,
                reasonSet,
                this.containerToken,
                0,
                queryMap,
                outputMap
            );
        }

        /// <summary>
        /// Composites sessionSet rows, idInitialized pixels wide, from a source of four bytes per
        /// pixel, starting at source column containerToken and row reasonSet. They land on this
        /// surface at column queryMap and row outputMap. Mask bytes are read with the source width
        /// as row stride. Without a mask, one row of 255 is used with stride and offset 0, so every
        /// row reads the same fully opaque row.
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
            byte[] sourceContainer = ((PdfByteRenderingSurface)previousFont).Bitmap;
            int num = containerToken;
            int num3 = previousFont.Width;
            byte[] array;
            if (idEnabled != null)
            {
                array = ((PdfGray8RenderingSurface)idEnabled).Bitmap;
            }
            else
            {
                currentVersion = 0;
                num = 0;
                num3 = 0;
                array = new byte[previousFont.Width];
                for (int i = 0; i < previousFont.Width; i++)
                {
                    array[i] = byte.MaxValue;
                }
            }
            for (int i = 0; i < sessionSet; i++)
            {
                this.queryMap.CleanSelection(
                    this.previousFont.Bitmap,
                    ((i + outputMap - this.previousFont.Bounds.Y1) * this.previousFont.Width + (queryMap - this.previousFont.Bounds.X1)) * 3,
                    idInitialized,
                    sourceContainer,
                    ((i + reasonSet - previousFont.Bounds.Y1) * previousFont.Width + containerToken) * 4,
                    array,
                    i * num3 + num
                );
            }
        }
    }
}
