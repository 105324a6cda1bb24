/*
 * Samples a palette-indexed image for a run of output pixels. The transform yields a 24.8
 * fixed-point source point for each pixel, and the four neighbouring texels are looked up through
 * CloseActivity. Their four-byte palette entries are blended bilinearly and packed into one int.
 * Subclasses only map a texel position to a palette index.
 */
namespace MivaFen.Render.Xamarin.iOS
{
    internal class AssistantScope : DomainToken
    {
        private byte[] palette;

        internal AssistantScope(MivaFen.Content.PdfVisualImage image, LineService transform, byte[] palette, byte opacity)
            : base(image, transform, opacity)
        {
            base.sessionLength = 1;
            this.palette = palette;
        }

        internal virtual int CloseActivity(int x, int y)
        {
            return 0;
        }

        internal override void ReplaceDrive(int[] buffer, int offset, int startX, int startY, int count)
        {
            dataSet.FormatEditor(startX + logCount, startY + nodeHandle, count);

            int w = variableToken.Width;
            int h = variableToken.Height;

            int[] i = new int[4];

            do
            {
                int d;

                int x = 0;
                int y = 0;
                dataSet.RebuildTeltanex(ref x, ref y);

                x -= activeSession;
                y -= previousColor;

                // High bits give the texel and the low eight bits give the fraction: x = 0x2A40
                // gives texel 42 and fraction 64.
                int x1 = x >> 8;
                int y1 = y >> 8;

                // Starting at 1 << 15, half the final 1 << 16 divisor, makes the last shift round
                // to nearest instead of truncating.
                i[0] = i[1] = i[2] = i[3] = 1 << 15;

                x &= 255;
                y &= 255;
                int xw = childId - x;
                int yh = childId - y;

                int tx = x1;
                // Clamping repeats the border texels instead of indexing outside the image.
                if (tx < 0) tx = 0; else if (tx >= w) tx = w - 1;
                int ty = y1;
                if (ty < 0) ty = 0; else if (ty >= h) ty = h - 1;
                // The row is flipped before lookup, and << 2 selects the four palette bytes of
                // that index.
                d = CloseActivity(tx, variableToken.Height - ty - 1) << 2;

                int idxCoef = xw * yh;
                i[0] += idxCoef * palette[d];
                i[1] += idxCoef * palette[d + 1];
                i[2] += idxCoef * palette[d + 2];
                i[3] += idxCoef * palette[d + 3];

                tx = x1 + 1;
                if (tx < 0) tx = 0; else if (tx >= w) tx = w - 1;
                d = CloseActivity(tx, variableToken.Height - ty - 1) << 2;

                idxCoef = x * yh;
                i[0] += idxCoef * palette[d];
                i[1] += idxCoef * palette[d + 1];
                i[2] += idxCoef * palette[d + 2];
                i[3] += idxCoef * palette[d + 3];

                tx = x1;
                if (tx < 0) tx = 0; else if (tx >= w) tx = w - 1;

                ty = y1 + 1;
                if (ty < 0) ty = 0; else if (ty >= h) ty = h - 1;

                d = CloseActivity(tx, variableToken.Height - ty - 1) << 2;

                idxCoef = xw * y;
                i[0] += idxCoef * palette[d];
                i[1] += idxCoef * palette[d + 1];
                i[2] += idxCoef * palette[d + 2];
                i[3] += idxCoef * palette[d + 3];

                tx = x1 + 1;
                if (tx < 0) tx = 0; else if (tx >= w) tx = w - 1;
                d = CloseActivity(tx, variableToken.Height - ty - 1) << 2;

                idxCoef = x * y;
                i[0] += idxCoef * palette[d];
                i[1] += idxCoef * palette[d + 1];
                i[2] += idxCoef * palette[d + 2];
                i[3] += idxCoef * palette[d + 3];

                // The fourth palette byte, scaled by keywordsInitialized, fills bits 24 to 31, and
                // the other three bytes fill bits 16, 8 and 0.
                buffer[offset] = (((255 + (i[3] >> 16) * keywordsInitialized) >> 8) << 24) + ((i[0] >> 16) << 16) + ((i[1] >> 16) << 8) + (i[2] >> 16);

                offset++;
                // Advances to the next pixel; because this is a do-while, one pixel is written
                // even when count is zero.
                dataSet = LineService.ViewMethod(dataSet);
                count--;
            }
            while (count > 0);
        }
    }
}
