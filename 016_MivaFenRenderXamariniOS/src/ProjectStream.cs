/*
 * Adapts an AssistantEventArgs surface addressed at two bytes per pixel, and sends every write
 * through syncObjectSet.DisconnectForm. Color input is reduced to gray plus alpha:
 * BatchBuildTreeNode packs one ARGB value that way, and SplitBookmark fills a scratch buffer with
 * gray and alpha byte pairs before the write. BuildPage writes the spans listed in an EditorLayout
 * row. ReplaceFile copies a rectangle row by row from another surface of the same type, with an
 * optional gray mask.
 */
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.iOS
{
    internal class ProjectStream : PaneConverter
    {
        private AssistantEventArgs _renderingSurface;

        private byte[] _pixels;

        private const int COPY_BUFFER_SIZE = 64 * 1024;

        internal ProjectStream(AssistantEventArgs surface)
        {
            _renderingSurface = surface;

            // Room for 65536 two-byte pixels; a SplitBookmark length above that throws
            // IndexOutOfRangeException.
            _pixels = new byte[COPY_BUFFER_SIZE * 2];
        }

        internal override int BatchBuildTreeNode(int argb)
        {
            byte a = (byte)((argb >> 24) & 0xff);
            byte r = (byte)((argb >> 16) & 0xff);
            byte g = (byte)((argb >> 8) & 0xff);
            byte b = (byte)(argb & 0xff);

            byte gray;

            // Gray is the truncated mean of the three channels, and the sum is computed as int, so
            // 255 * 3 = 765 cannot wrap. Example: 0x80FF0000 gives gray 85 and returns 0x8055,
            // with alpha in bits 8 to 15 and gray in the low byte.
            gray = (byte)((r + g + b) / 3);

            argb = (a << 8) | gray;

            return argb;
        }

        internal override void BuildPage(EditorLayout config)
        {
            var row = config.ChangeResource;

            var count = config.FreeAddin();

            // Entries 1 through count are read, each starting at byte (nodeInitialized - X1) * 2
            // of the row.
            for (int i = 1; i <= count; i++)
            {
                var s = config.filterAvailable[i];
                var bitmap = _renderingSurface.Bitmap;

                syncObjectSet.DisconnectForm(bitmap[row - _renderingSurface.Bounds.Y1], (s.nodeInitialized -
                    _renderingSurface.Bounds.X1) * 2, s.nextData, config.parentSession, config.parentAddress,
                    s.childId);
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

            // The data begins at 0 in the scratch buffer, matching where the conversion filled
            // it.
            syncObjectSet.DisconnectForm(bitmap[y - _renderingSurface.Bounds.Y1],
                (x - _renderingSurface.Bounds.X1) * 2, length, _pixels, 0, mask, maskOffset);
        }

        internal override void ReplaceFile(PdfRenderingSurface source, int sourceX, int sourceY, int length,
            int height, int destX, int destY, IMaskRenderingSurface mask,
            int maskOffset)
        {
            var sourceBitmap = (source as AssistantEventArgs).Bitmap;
            var sourceOffset = sourceX;
            int srcIncrement = 0;
            byte[][] maskBitmap;

            // A null mask becomes one opaque row reused for every row through srcIncrement 0, with
            // mask offset 0. A given mask supplies row i and offset sourceX.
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
                syncObjectSet.DisconnectForm(bitmap[i + destY - _renderingSurface.Bounds.Y1],
                    (destX - _renderingSurface.Bounds.X1) * 2, length, sourceBitmap[i + sourceY - source.Bounds.Y1],
                    (sourceX - source.Bounds.X1) * 2, maskBitmap[i * srcIncrement], sourceOffset);
            }
        }
    }
}
