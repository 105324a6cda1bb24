/*
 * Writes pixel spans into the rows of a byte strip surface at 4 bytes per pixel, handing each row
 * segment to nextColor.HidePackage. Rows are indexed from the surface's Bounds.Y1, and byte
 * offsets count from Bounds.X1, e.g. x 103 with X1 100 gives offset 12. Spans arrive in three
 * ways: from a span list in event args, as packed integers first unpacked into a scratch buffer,
 * or as rows copied from another strip surface with an optional gray mask.
 */
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.Android
{
    internal class FormDictionary : MenuItemOptions
    {
        internal FormDictionary(PdfStripRenderingSurface<byte> surface)
        {
            this.surface = surface;
            // 262144 bytes is BufferPixels (65536) times 4, so one CloneImage call can take at
            // most 65536 pixels.
            pixelBuffer = new byte[262144];
        }

		private PdfStripRenderingSurface<byte> surface;

		private byte[] pixelBuffer;

		private const int BufferPixels = 65536;

        internal override void DisconnectServer(MenuItemEventArgs args)
        {
            int row = args.CheckDirectory;
            int count = args.UpdateToolbar();
            // Spans are read from index 1 through count inclusive, all on the single row
            // args.CheckDirectory.
            for (int i = 1; i <= count; i++)
            {
                ContextHelper span = args.previousHandler[i];
                nextColor.HidePackage(this.surface.Bitmap[row - this.surface.Bounds.Y1], (span.containerToken - this.surface.Bounds.X1) * 4, span.lastUserData, args.childWindow, args.parentVariable, span.lockHeader);
            }
        }

        internal override void CloneImage(int x, int y, int count, int[] pixels, int offset, byte[] mask, int maskOffset)
        {
            for (int i = 0; i < count; i++)
            {
                // Each int is split into bytes; the top byte goes last and the other three keep
                // their order, e.g. 0x80FF2010 becomes FF 20 10 80.
                this.pixelBuffer[4 * i + 3] = (byte)(pixels[offset + i] >> 24 & 255);
                this.pixelBuffer[4 * i] = (byte)(pixels[offset + i] >> 16 & 255);
                this.pixelBuffer[4 * i + 1] = (byte)(pixels[offset + i] >> 8 & 255);
                this.pixelBuffer[4 * i + 2] = (byte)(pixels[offset + i] & 255);
            }
            // The buffer is filled and read starting at index 0.
            this.nextColor.HidePackage(this.surface.Bitmap[y - this.surface.Bounds.Y1], (x - this.surface.Bounds.X1) * 4, count, this.pixelBuffer, 0, mask, maskOffset);
        }

        internal override void ResolveReference(PdfRenderingSurface source, int sourceX, int sourceY, int width, int height, int destX, int destY, IMaskRenderingSurface mask, int maskX)
        {
            // source must be a byte strip surface and mask, when given, a gray-8 strip surface,
            // since both are cast with as.
            byte[][] sourceRows = (source as PdfStripRenderingSurface<byte>).Bitmap;
            int maskOffset = sourceX;
            int maskStep = 0;
            byte[][] maskRows;
            // Without a mask, one row of 255s is built and step 0 makes every row reuse it at
            // offset 0. With a mask, step 1 selects mask row j and the offset is sourceX.
            if (mask == null)
            {
                maskOffset = 0;
                maskRows = new byte[1][];
                maskRows[0] = new byte[source.Width];
                for (int i = 0; i < maskRows[0].Length; i++)
                {
                    maskRows[0][i] = byte.MaxValue;
                }
            }
            else
            {
                maskStep = 1;
                maskRows = (mask as PdfGray8StripRenderingSurface).Bitmap;
            }
            for (int j = 0; j < height; j++)
            {
                this.nextColor.HidePackage(this.surface.Bitmap[j + destY - this.surface.Bounds.Y1], (destX - this.surface.Bounds.X1) * 4, width, sourceRows[j + sourceY - source.Bounds.Y1], (sourceX - source.Bounds.X1) * 4, maskRows[j * maskStep], maskOffset);
            }
        }
    }
}
