/*
 * Adapts an 8-bit gray strip surface to the PaneConverter operations, and sends every write
 * through syncObjectSet.NavigateProcess with destination columns in plain pixels. Color input is
 * reduced to gray plus alpha: BatchBuildTreeNode packs one ARGB value that way, and SplitBookmark
 * fills a scratch buffer with gray and alpha byte pairs. BuildPage writes the spans listed in an
 * EditorLayout row. ReplaceFile copies a rectangle from an AssistantEventArgs source whose columns
 * are two bytes wide.
 */
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.iOS
{
    internal class TreeNodeSettings : PaneConverter
    {
        private PdfGray8StripRenderingSurface _renderingSurface;

        private byte[] _pixels;

        private const int COPY_BUFFER_SIZE = 64 * 1024;

        internal TreeNodeSettings(PdfGray8StripRenderingSurface surface)
        {
            _renderingSurface = surface;

            // Room for 65536 two-byte pixels, reused by each SplitBookmark call; a longer run
            // throws IndexOutOfRangeException.
            _pixels = new byte[COPY_BUFFER_SIZE * 2];
        }

        internal override int BatchBuildTreeNode(int argb)
        {
            byte a = (byte)((argb >> 24) & 0xff);
            byte r = (byte)((argb >> 16) & 0xff);
            byte g = (byte)((argb >> 8) & 0xff);
            byte b = (byte)(argb & 0xff);

            byte gray;

            // Integer average, truncated: r = 10, g = 20 and b = 31 sum to 61, giving 20. The
            // result keeps alpha in bits 8 to 15 and gray in bits 0 to 7, so 0xFF0A141F returns
            // 0xFF14.
            gray = (byte)((r + g + b) / 3);

            argb = (a << 8) | gray;

            return argb;
        }

        internal override void BuildPage(EditorLayout config)
        {
            var row = config.ChangeResource;

            var count = config.FreeAddin();

            // Entries 1 through count are read; Bounds X1 = 100 and nodeInitialized 110 put the
            // span at column 10.
            for (int i = 1; i <= count; i++)
            {
                var s = config.filterAvailable[i];
                var bitmap = _renderingSurface.Bitmap;

                syncObjectSet.NavigateProcess(bitmap[row - _renderingSurface.Bounds.Y1], s.nodeInitialized - _renderingSurface.Bounds.X1,
                    s.nextData, config.parentSession, config.parentAddress, s.childId);
            }
        }

        internal override void SplitBookmark(int x, int y, int length, int[] colors, int offset, byte[] mask,
            int maskOffset)
        {
            byte r, g, b, a;
            byte[][] bitmap;

            for (int i = 0; i < length; i++)
            {
                a = (byte)((colors[offset + i] >> 24) & 0xff);
                r = (byte)((colors[offset + i] >> 16) & 0xff);
                g = (byte)((colors[offset + i] >> 8) & 0xff);
                b = (byte)(colors[offset + i] & 0xff);

                _pixels[2 * i + 0] = (byte)((r + g + b) / 3);
                _pixels[2 * i + 1] = a;
            }

            bitmap = _renderingSurface.Bitmap;

            // The destination column is unscaled; the buffer is read from 0, where it was filled.
            syncObjectSet.NavigateProcess(bitmap[y - _renderingSurface.Bounds.Y1], x - _renderingSurface.Bounds.X1, length,
                _pixels, 0, mask, maskOffset);
        }

        internal override void ReplaceFile(PdfRenderingSurface source, int sourceX, int sourceY, int length,
            int height, int destX, int destY, IMaskRenderingSurface mask,
            int maskOffset)
        {
            // The source must be an AssistantEventArgs; a different type makes the as cast return
            // null, and the Bitmap read then throws.
            var sourceBitmap = (source as AssistantEventArgs).Bitmap;
            var sourceOffset = sourceX;
            int srcIncrement = 0;
            byte[][] maskBitmap;

            // Without a mask, one opaque row as wide as the source serves every row through
            // srcIncrement 0, and the mask offset is 0. With a mask, row i and offset sourceX are
            // used.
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

            var bitmap = _renderingSurface.Bitmap;

            for (int i = 0; i < height; i++)
            {
                syncObjectSet.NavigateProcess(bitmap[i + destY - _renderingSurface.Bounds.Y1], 
                    destX - _renderingSurface.Bounds.X1, length, sourceBitmap[i + sourceY - source.Bounds.Y1],
                    (sourceX - source.Bounds.X1) * 2, maskBitmap[i * srcIncrement], sourceOffset);
            }
        }
    }
}
