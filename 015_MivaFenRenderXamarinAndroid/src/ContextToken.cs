/*
 * Writes pixels into a strip surface stored at 3 bytes per pixel by passing rows to
 * keywordsLength.SaveGroup, with row and column offsets made relative to the strip's Bounds.
 * InsertNetwork first unpacks packed ARGB ints into a shared 4-byte-per-pixel row buffer.
 * RemoveToolbox copies rows from another strip surface read at 4 bytes per pixel, with an optional
 * gray mask. CleanMenuItem writes one run per SymbolScope item on a single row.
 */
using Android.Content;
using Android.Graphics;
using Android.OS;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.Android
{
    internal class ContextToken : ContextEventArgs
    {
        private PdfStripRenderingSurface<byte> surface;
        private byte[] rowBuffer;
        private const int RowBufferPixels = 65536;

        internal ContextToken(PdfStripRenderingSurface<byte> surface)
        {
            this.surface = surface;
            // 262144 bytes is RowBufferPixels (65536) times 4, so one InsertNetwork call can
            // unpack up to 65536 pixels.
            rowBuffer = new byte[262144];
        }
        internal override void CleanMenuItem(SymbolScope scope)
        {
            int num = scope.DisposeLine;
            // Items are read from index 1 up to and including the value CheckAddin returns, and
            // all of them go to row DisposeLine, shifted by the strip's Y1.
            for (int i = 1, loc = scope.CheckAddin(); i <= loc; i++)
            {
                IconDictionary dictionaryItem = scope.parentVersion[i];
                keywordsLength.SaveGroup(this.surface.Bitmap[num - this.surface.Bounds.Y1], (dictionaryItem.keywordsInitialized - this.surface.Bounds.X1) * 3, dictionaryItem.firstHandler, scope.categoryPosition, scope.queryMap, dictionaryItem.captionToken);
            }
        }
        internal override void InsertNetwork(int x, int y, int count, int[] pixels, int offset, byte[] alpha, int alphaOffset)
        {
            for (int i = 0; i < count; i++)
            {
                // Example: 0x80FF2010 puts alpha 0x80 at byte 3 and R=0xFF, G=0x20, B=0x10 at
                // bytes 0 to 2.
                this.rowBuffer[4 * i + 3] = (byte)((pixels[offset + i] >> 0x18) & 0xff);
                this.rowBuffer[4 * i + 0] = (byte)((pixels[offset + i] >> 0x10) & 0xff);
                this.rowBuffer[4 * i + 1] = (byte)((pixels[offset + i] >> 0x08) & 0xff);
                this.rowBuffer[4 * i + 2] = (byte)((pixels[offset + i] >> 0x00) & 0xff);
            }
            // Strip rows hold 3 bytes per pixel and the row buffer 4, filled from its start.
            // The row index is made relative to the strip's top.
            this.keywordsLength.SaveGroup(this.surface.Bitmap[y - this.surface.Bounds.Y1], (x - this.surface.Bounds.X1) * 3, count, this.rowBuffer, 0, alpha, alphaOffset);
        }
        internal override void RemoveToolbox(PdfRenderingSurface source, int sourceX, int sourceY, int width, int height, int destX, int destY, IMaskRenderingSurface mask, int maskX)
        {
            byte[][] bitmap = (source as PdfStripRenderingSurface<byte>).Bitmap;
            int maskOffset = sourceX;
            int maskRowStep = 0;

            byte[][] maskBits;
            // Without a mask, one row of 0xff bytes as wide as source.pathDisposed is built.
            // maskRowStep stays 0, so every row j reuses that row from offset 0.
            if (mask == null)
            {
                maskOffset = 0;

                maskBits = new byte[1][];
                maskBits[0] = new byte[source.pathDisposed];
                for (int x = 0; x < source.pathDisposed; x++)
                {
                    maskBits[0][x] = 0xff;
                }
            }
            else
            {
                // With a mask, copy row j reads mask row j, starting at column sourceX.
                maskRowStep = 1;
                maskBits = (mask as PdfGray8StripRenderingSurface).Bitmap;
            }

            for (int j = 0; j < height; j++)
            {
                this.keywordsLength.SaveGroup(this.surface.Bitmap[j + destY - this.surface.Bounds.Y1], (destX - this.surface.Bounds.X1) * 3, width, bitmap[j + sourceY - source.Bounds.Y1], ((sourceX - source.Bounds.X1) * 4), maskBits[j * maskRowStep], maskOffset);
            }
        }
    }
}
