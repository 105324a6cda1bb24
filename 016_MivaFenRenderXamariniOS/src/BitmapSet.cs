/*
 * Adapts a byte strip surface with four bytes per pixel to the PaneConverter operations. BuildPage
 * writes the spans listed in an EditorLayout row. SplitBookmark unpacks packed ARGB ints into a
 * reused scratch buffer. ReplaceFile copies a rectangle row by row from another byte strip
 * surface, with an optional gray mask. Each path subtracts the surface Bounds origin to find the
 * strip row, scales columns by 4 to get a byte offset, and hands each line to
 * syncObjectSet.BatchBuildLine.
 */
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.iOS
{
    internal class BitmapSet : PaneConverter
    {
        private PdfStripRenderingSurface<byte> _renderingSurface;

        private byte[] _pixels;

        private const int COPY_BUFFER_SIZE = 64 * 1024;

        internal BitmapSet(PdfStripRenderingSurface<byte> surface)
        {
            _renderingSurface = surface;

            // Room for 65536 pixels at four bytes each, reused by every SplitBookmark call, so a
            // length above 65536 throws IndexOutOfRangeException.
            _pixels = new byte[COPY_BUFFER_SIZE * 4];
        }

        internal override void BuildPage(EditorLayout config)
        {
            var row = config.ChangeResource;

            var count = config.FreeAddin();

            // Entries are read from index 1 through count inclusive, so filterAvailable[0] is
            // never used. Example: with Bounds X1 = 100 and Y1 = 200, row 205 and nodeInitialized
            // 110 select Bitmap[5] at byte 40.
            for (int i = 1; i <= count; i++)
            {
                var s = config.filterAvailable[i];

                syncObjectSet.BatchBuildLine(_renderingSurface.Bitmap[row - _renderingSurface.Bounds.Y1],
                    (s.nodeInitialized - _renderingSurface.Bounds.X1) * 4, s.nextData, config.parentSession,
                    config.parentAddress, s.childId);
            }
        }

        internal override void SplitBookmark(int x, int y, int length, int[] colors, int offset, byte[] mask,
            int maskOffset)
        {
            for (int i = 0; i < length; i++)
            {
                // Each ARGB int becomes the bytes R, G, B, A, so 0x80FF2010 is stored as 0xFF,
                // 0x20, 0x10, 0x80.
                _pixels[4 * i + 3] = (byte)((colors[offset + i] >> 24) & 0xff);
                _pixels[4 * i + 0] = (byte)((colors[offset + i] >> 16) & 0xff);
                _pixels[4 * i + 1] = (byte)((colors[offset + i] >> 8) & 0xff);
                _pixels[4 * i + 2] = (byte)(colors[offset + i] & 0xff);
            }

            // The scratch buffer is filled from index 0, so the source offset passed is 0 and
            // the data read begins at its first pixel.
            syncObjectSet.BatchBuildLine(_renderingSurface.Bitmap[y - _renderingSurface.Bounds.Y1],
                (x - _renderingSurface.Bounds.X1) * 4, length, _pixels, 0, mask, maskOffset);
        }

        internal override void ReplaceFile(PdfRenderingSurface source, int sourceX, int sourceY, int length,
            int height, int destX, int destY, IMaskRenderingSurface mask,
            int maskOffset)
        {
            var sourceBitmap = (source as PdfStripRenderingSurface<byte>).Bitmap;
            var sourceOffset = sourceX;
            int srcIncrement = 0;
            byte[][] maskBitmap;

            // Without a mask, one fully opaque row as wide as the source is built, and
            // srcIncrement stays 0 so every row i reuses maskBitmap[0]. With a mask, row i of its
            // bitmap is used and sourceX is passed as the mask offset.
            if (mask == null)
            {
                maskOffset = 0;
                sourceOffset = 0;

                maskBitmap = new byte[1][];
                maskBitmap[0] = new byte[source.Width];

                for (int i = 0; i < maskBitmap[0].Length; i++)
                    maskBitmap[0][i] = 0xff;
            }
            else
            {
                srcIncrement = 1;
                maskBitmap = (mask as PdfGray8StripRenderingSurface).Bitmap;
            }

            for (int i = 0; i < height; i++)
            {
                syncObjectSet.BatchBuildLine(_renderingSurface.Bitmap[i + destY - _renderingSurface.Bounds.Y1],
                    (destX - _renderingSurface.Bounds.X1) * 4, length, sourceBitmap[i + sourceY - source.Bounds.Y1],
                    (sourceX - source.Bounds.X1) * 4, maskBitmap[i * srcIncrement], sourceOffset);
            }
        }
    }
}
