/*
 * Resolves palette-indexed images to colors. AttachSymbol steps through the span, clamps each
 * position, and asks the overridable BatchBuildSymbol for an index. It then looks the index up in
 * a palette of 4-byte entries. Subclasses supply only the index decoding.
 */
using MivaFen.Content;
using MivaFen.Core;
using MivaFen.Graphics;

namespace SeldaZo
{
    // base for sampler for indexed, indexed alpha, only alpha images
    internal class FileService : AddinTable
    {
        /// <summary>
        /// Palette stored as R, G, B, A per entry, so it holds Length / 4 entries.
        /// </summary>
        private byte[] zj;

        internal FileService(PdfVisualImage image, NodeScope mm, byte[] dst_pal, byte alpha)
            : base(image, mm, alpha)
        {
            currentContainer = 1;

            zj = dst_pal;
        }

        /// <summary>
        /// Default index source; it returns 0, so without an override every pixel takes palette
        /// entry 0.
        /// </summary>
        internal virtual int BatchBuildSymbol(int v, int u)
        {
            return 0;
        }

        internal override void AttachSymbol(int[] result, int resultOffset, int csx, int csy, int dx)
        {
            previousName.NavigateDialog(csx + syncObjectSet, csy + cancelHeader, dx);

            int imageWidth = handlerHeader.Width;
            int imageHeight = handlerHeader.Height;

            do
            {
                int index;

                int uv = 0, vv = 0;

                previousName.NavigateSelection(ref uv, ref vv);

                int u = uv >> 8;
                int v = vv >> 8;

                if (u < 0)
                {
                    u = 0;
                }

                if (u >= imageWidth)
                {
                    u = imageWidth - 1;
                }

                if (v < 0)
                {
                    v = 0;
                }

                if (v >= imageHeight)
                {
                    v = imageHeight - 1;
                }

                // Passes the column first and the row flipped to bottom-up order, matching how the
                // overrides compute offsets.
                index = BatchBuildSymbol(u, (handlerHeader.Height - v - 1));

                // An index outside the palette gives 0, transparent black, instead of reading past
                // the array.
                if (index >= 0 && index < zj.Length / 4)
                {
                    result[resultOffset] = (zj[4 * index + 3] << 24) + (zj[4 * index + 0] << 16) + (zj[4 * index + 1] << 8) + (zj[4 * index + 2]);
                }
                else
                {
                    result[resultOffset] = 0;
                }

                resultOffset++;

                previousName = NodeScope.TestGroup(previousName);

                dx--;
            }
            while (dx > 0);
        }
    }
}
