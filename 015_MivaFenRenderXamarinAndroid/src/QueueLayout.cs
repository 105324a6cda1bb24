/*
 * Paints spans and bitmaps onto a strip surface whose rows are separate byte arrays of four bytes
 * per pixel, handing the blending to the inherited manager's FormatComponent overloads. Each call
 * maps device coordinates onto the strip as row y - Bounds.Y1 and byte offset (x - Bounds.X1) * 4.
 */
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.Android
{
    /// <summary>
    /// Painter for PdfStripRenderingSurface.
    /// </summary>
    internal class QueueLayout : TeltanexHelper
    {
        /// <summary>
        /// Data.
        /// </summary>
        private PdfStripRenderingSurface<byte> _data;

        /// <summary>
        /// Scratch row of 262144 bytes, four per pixel for MAX_PIXELS, reused on every call; a run
        /// longer than 65536 pixels runs past it.
        /// </summary>
        private byte[] PdfColor;

        private const int MAX_PIXELS = 65536;

        #region constructors

        internal QueueLayout(PdfStripRenderingSurface<byte> surface)
        {
            _data = surface;

            PdfColor = new byte[262144];
        }
        #endregion

        #region fill operations without mask with image

        /// <inheritdoc cref="TeltanexHelper.DisconnectDatabase"/> 
        internal override void DisconnectDatabase(ActionSerializer arguments)
        {
            int index = arguments.DeleteWindow;

            int lineCount = arguments.CheckCondition();

            ToolbarToken item;
            
            // Lines are read from rootFilter at indices 1 through lineCount inclusive, all on the
            // same row.
            for (int j = 1; j <= lineCount; j++)
            {
                item = arguments.rootFilter[j];

                manager.FormatComponent(_data.Bitmap[index - _data.Bounds.Y1], (item.namesInitialized - _data.Bounds.X1) * 4, item.previousGenerator, arguments.categoryDisposed, arguments.urlInitialized, item.childUri);
            }
        }
        #endregion

        #region draw bitmap port color keyed without mask

        /// <inheritdoc cref="TeltanexHelper.DisableProject"/> 
        internal override void DisableProject(int x, int y, int cx, int[] spritePixels, int spriteX, byte[] mask, int maskX)
        {
            for (int i = 0; i < cx; i++)
            {
                // Unpacks the ARGB int into red, green, blue at offsets 0 to 2 and alpha at offset
                // 3.
                PdfColor[4 * i + 3] = (byte)((spritePixels[spriteX + i] >> 24) & 0xFF);
                PdfColor[4 * i + 0] = (byte)((spritePixels[spriteX + i] >> 16) & 0xFF);
                PdfColor[4 * i + 1] = (byte)((spritePixels[spriteX + i] >> 8) & 0xFF);
                PdfColor[4 * i + 2] = (byte)((spritePixels[spriteX + i] >> 0) & 0xFF);
            }
            // PdfColor was filled from index 0, and it is read from index 0 onward.
            manager.FormatComponent(_data.Bitmap[y - _data.Bounds.Y1], (x - _data.Bounds.X1) * 4, cx, PdfColor, 0, mask, maskX);
        }

        internal override void ToggleBookmark(PdfRenderingSurface source, int x, int y, int cx, int cy, int destX, int destY, IMaskRenderingSurface mask, int maskX)
        {
            byte[][] data = (source as PdfStripRenderingSurface<byte>).Bitmap;

            int maskstart = x;

            int k = 0;

            byte[][] maskdata;

            // With no mask, a single row of 0xFF as wide as the source serves every row, starting
            // at 0.
            if (mask == null)
            {
                maskstart = 0;

                maskdata = new byte[1][];

                maskdata[0] = new byte[source.imgWid];

                for (int i = 0; i < source.imgWid; i++)
                {
                    maskdata[0][i] = 0xFF;
                }
            }
            else
            {
                // k of 1 selects mask row i for row i; without a mask k stays 0 so every row reads
                // row 0.
                k = 1;

                maskdata = (mask as PdfGray8StripRenderingSurface).Bitmap;
            }

            for (int i = 0; i < cy; i++)
            {
                // Destination and source rows are each offset by their own surface's Bounds.Y1,
                // while mask rows are indexed by i alone.
                manager.FormatComponent(_data.Bitmap[i + destY - _data.Bounds.Y1], (destX - _data.Bounds.X1) * 4, cx, data[i + y - source.Bounds.Y1], (x - source.Bounds.X1) * 4, maskdata[i * k], maskstart);
            }
        }

        #endregion
    }
}
