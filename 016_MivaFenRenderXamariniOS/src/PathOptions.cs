/*
 * Adapts a byte strip surface whose destination columns are addressed at three bytes per pixel,
 * and sends every write through syncObjectSet.ResolveServer. BuildPage writes the spans listed in
 * an EditorLayout row. SplitBookmark first unpacks packed ARGB ints into a scratch buffer of four
 * bytes per pixel. ReplaceFile copies a rectangle row by row from another byte strip surface, with
 * an optional gray mask.
 */
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.iOS
{
    internal class PathOptions : PaneConverter
    {
        private PdfStripRenderingSurface<byte> _renderingSurface;

        private byte[] _pixels;

        private const int COPY_BUFFER_SIZE = 64 * 1024;

        internal PathOptions(PdfStripRenderingSurface<byte> surface)
        {
            _renderingSurface = surface;

            // Holds 65536 pixels of four bytes; a SplitBookmark length above that throws
            // IndexOutOfRangeException.
            _pixels = new byte[COPY_BUFFER_SIZE * 4];
        }

        internal override void BuildPage(EditorLayout config)
        {
            var row = config.ChangeResource;

            var count = config.FreeAddin();

            // Entries 1 through count are read. With Bounds X1 = 100 and nodeInitialized 110, the
            // span starts at byte 30 of the row.
            for (int i = 1; i <= count; i++)
            {
                var s = config.filterAvailable[i];
                var bitmap = _renderingSurface.Bitmap;

                syncObjectSet.ResolveServer(bitmap[row - _renderingSurface.Bounds.Y1], (s.nodeInitialized - _renderingSurface.Bounds.X1) * 3,
                    s.nextData, config.parentSession, config.parentAddress, s.childId);
            }
        }

        internal override void SplitBookmark(int x, int y, int length, int[] colors, int offset, byte[] mask,
            int maskOffset)
        {
            for (int i = 0; i < length; i++)
            {
                // Bytes go out as R, G, B, A, four per pixel, while the destination offset below
                // counts three.
                _pixels[4 * i + 3] = (byte)((colors[offset + i] >> 24) & 0xff);
                _pixels[4 * i + 0] = (byte)((colors[offset + i] >> 16) & 0xff);
                _pixels[4 * i + 1] = (byte)((colors[offset + i] >> 8) & 0xff);
                _pixels[4 * i + 2] = (byte)(colors[offset + i] & 0xff);
            }

            var bitmap = _renderingSurface.Bitmap;

            // The destination is in three-byte units; the scratch buffer was filled from index 0.
            syncObjectSet.ResolveServer(bitmap[y - _renderingSurface.Bounds.Y1], (x - _renderingSurface.Bounds.X1) * 3, length,
                _pixels, 0, mask, maskOffset);
        }

        internal override void ReplaceFile(PdfRenderingSurface source, int sourceX, int sourceY, int length,
            int height, int destX, int destY, IMaskRenderingSurface mask,
            int maskOffset)
        {
            var sourceBitmap = (source as PdfStripRenderingSurface<byte>).Bitmap;
            var sourceOffset = sourceX;
            int srcIncrement = 0;
            byte[][] maskBitmap;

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
                // Source columns are scaled by 4 and destination columns by 3, so with sourceX -
                // X1 = 5 and destX - X1 = 5 these are bytes 20 and 15. Without a mask every row
                // reuses the single opaque row, because srcIncrement is 0.
                syncObjectSet.ResolveServer(_renderingSurface.Bitmap[i + destY - _renderingSurface.Bounds.Y1], 
                    (destX - _renderingSurface.Bounds.X1) * 3, length, sourceBitmap[i + sourceY - source.Bounds.Y1],
                    (sourceX - source.Bounds.X1) * 4, maskBitmap[i * srcIncrement], sourceOffset);
            }
        }
    }
}
