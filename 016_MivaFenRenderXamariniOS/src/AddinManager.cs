/*
 * Renders a span of pixels from a palette-indexed image into 32-bit ARGB values. AttachIcon
 * positions nodeDisposed at the span start. For each pixel it reads a scaled source coordinate,
 * clamps and flips it, asks ReplaceStub for a palette index and packs that palette entry with the
 * opacity. ReplaceStub is the hook that subclasses override to read the index from image data; the
 * base version always returns entry 0.
 */
using MivaFen.Content;

namespace MivaFen.Render.Xamarin.iOS
{
    internal class AddinManager : ComponentSite
    {
        byte[] _palette;

        internal AddinManager(PdfVisualImage vi, ToolboxToken back, byte[] palette, byte sessionLength)
            : base(vi, back, sessionLength)
        {
            queryHeader = 1;
            this._palette = palette;
        }

        internal virtual int ReplaceStub(int x, int y)
        {
            return 0;
        }

        internal override void AttachIcon(int[] buffer, int index, int actualX, int actualY, int pixelCount)
        {
            this.nodeDisposed.BuildPage(actualX + lockSet, actualY + cancelHeader, pixelCount);

            int sourceWidth = this.firstGenerator.Width;
            int sourceHeight = this.firstGenerator.Height;

            do
            {
                int x, y;

                int scaledX = 0;
                int scaledY = 0;
                this.nodeDisposed.BatchBuildTreeNode(ref scaledX, ref scaledY);
                // Dropping the low 8 bits turns a scaled coordinate such as 640 into source column
                // 2.
                x = scaledX >> 8;
                y = scaledY >> 8;

                if (x < 0)
                    x = 0;

                if (x >= sourceWidth)
                    x = sourceWidth - 1;

                if (y < 0)
                    y = 0;

                if (y >= sourceHeight)
                    y = sourceHeight - 1;

                // Rows are flipped, so with height 100, y = 0 reads row 99.
                int ind = ReplaceStub(x, this.firstGenerator.Height - y - 1);

                // Bytes 0 to 2 go to bits 16, 8 and 0, and byte 3, scaled by the opacity, goes
                // to the top 8 bits.
                buffer[index] = (_palette[4 * ind + 3] * addressToken / 255 << 24) + (_palette[4 * ind] << 16) + (_palette[4 * ind + 1] << 8) + _palette[4 * ind + 2];

                index++;
                this.nodeDisposed = ToolboxToken.ReplaceFile(this.nodeDisposed);

                pixelCount--;
            }
            while (pixelCount > 0);
        }
    }
}
