/*
 * Fills a run of packed ARGB ints by bilinearly sampling an image stored as four bytes per pixel,
 * and can replace the alpha using a second FormToken. EditGroup asks cancelPosition for each
 * sample's fixed-point source coordinates, blends the four neighbouring pixels with clamping at
 * the edges, then advances with OutlineSerializer.FindClient. When activeQuery is set, it first
 * renders the same span into a scratch buffer, whose low bytes later become the output alpha.
 */
using MivaFen;
using MivaFen.Content;
using MivaFen.Core;

namespace MivaFen.Render.Xamarin.iOS
{
    internal class TeltanexLoader : FormToken 
    {
        /// <summary>
        /// Optional second source; when non-null, its output for the span sets the alpha of this
        /// loader's result.
        /// </summary>
        private FormToken activeQuery;

        internal TeltanexLoader(PdfVisualImage sessionCount, OutlineSerializer activePath, byte filterInitialized,FormToken parentQuery)
            : base (sessionCount, activePath, filterInitialized)
        {
            // Byte stride per pixel, used as the multiplier when turning a pixel position into an
            // offset in the strip.
            this.propStoreLength = 4;
            this.activeQuery = parentQuery;
        }

        internal override void EditGroup(int[] sessionCount, int activePath, int filterInitialized, int parentQuery, int optionsCollection)
        {
            // Positions the coordinate source at the span start, shifted by this token's
            // captionPosition and reasonToken offsets.
            this.cancelPosition.BatchBuildAction(filterInitialized + this.captionPosition, parentQuery + this.reasonToken, optionsCollection);

            byte[] a = (this.currentCancel.ImageStream as PdfImageStream).Strips[0];

            int b = this.currentCancel.Width;

            int c = this.currentCancel.Height;

            int[] d = new int[4];

            // Scratch output for activeQuery, one int per pixel in the span.
            int[] alpha0 = new int[optionsCollection];

            int f;

            // Keeps the first output index, because activePath is incremented inside the loop.
            int g = activePath;

            if (activeQuery != null)
            {
                activeQuery.EditGroup(alpha0, 0, filterInitialized, parentQuery, optionsCollection);
            }

            do
            {
                int h = 0;

                int i = 0;

                // Coordinates come back in fixed point with 8 fractional bits; e.g. 0x0380 splits
                // into pixel 3 and fraction 128.
                this.cancelPosition.OpenAddin(ref h, ref i);

                h -= this.idCount;

                i -= this.nameList;

                int q = h >> 8;
                
                int j = i >> 8;

                // 0x8000 is half of 1 << 16, so the later >> 16 rounds to nearest instead of
                // truncating.
                d[0] = d[1] = d[2] = d[3] = 0x00008000;

                h &= 0xFF;

                i &= 0xFF;

                int k;

                int l = q;

                // Clamping repeats the edge pixel when a neighbour falls outside the image.
                if (l < 0) l = 0;

                if (l >= b) l = b - 1;

                int m = j;

                if (m < 0) m = 0;

                if (m >= c) m = c - 1;

                // Rows are addressed from the bottom; with width 10, height 5, row 1 and column 3
                // the offset is ((5-1-1)*10+3)*4 = 132.
                f = ((this.currentCancel.Height - m - 1) * b + l) * this.propStoreLength;

                // The four corner weights add up to idPosition * idPosition, so the accumulators
                // form a weighted sum of the corners.
                k = (this.idPosition - h) * (this.idPosition - i);

                // A pixel with zero alpha adds white to the colour channels and nothing to alpha.
                if (a[f + 3] == 0)
                {
                    d[0] += k * 255;
                    d[1] += k * 255;
                    d[2] += k * 255;
                }
                else
                {
                    d[0] += k * a[f++];
                    d[1] += k * a[f++];
                    d[2] += k * a[f++];
                    d[3] += k * a[f];
                }

                l = q + 1;

                if (l < 0) l = 0;

                if (l >= b) l = b - 1;

                f = ((this.currentCancel.Height - m - 1) * b + l) * this.propStoreLength;

                k = h * (this.idPosition - i);

                if (a[f + 3] == 0)
                {
                    d[0] += k * 255;
                    d[1] += k * 255;
                    d[2] += k * 255;
                }
                else
                {
                    d[0] += k * a[f++];
                    d[1] += k * a[f++];
                    d[2] += k * a[f++];
                    d[3] += k * a[f];
                }

                l = q;

                if (l < 0) l = 0;

                if (l >= b) l = b - 1;

                // The last two samples take the next row down in source coordinates, again
                // clamped.
                m = j + 1;

                if (m < 0) m = 0;

                if (m >= c) m = c - 1;

                if (m >= c) m = c - 1;

                f = ((this.currentCancel.Height - m - 1) * b + l) * this.propStoreLength;

                k = (this.idPosition - h) * i;

                if (a[f + 3] == 0)
                {
                    d[0] += k * 255;
                    d[1] += k * 255;
                    d[2] += k * 255;
                }
                else
                {
                    d[0] += k * a[f++];
                    d[1] += k * a[f++];
                    d[2] += k * a[f++];
                    d[3] += k * a[f];
                }

                l = q + 1;

                if (l < 0) l = 0;

                if (l >= b) l = b - 1;

                f = ((this.currentCancel.Height - m - 1) * b + l) * this.propStoreLength;

                k = h * i;

                if (a[f + 3] == 0)
                {
                    d[0] += k * 255;
                    d[1] += k * 255;
                    d[2] += k * 255;
                }
                else
                {
                    d[0] += k * a[f++];
                    d[1] += k * a[f++];
                    d[2] += k * a[f++];
                    d[3] += k * a[f];
                }

                // Packs A, R, G, B into one int; alpha is also scaled by cancelLength / 255.
                sessionCount[activePath] =  ((((d[3] >> 16) * this.cancelLength) / 255) << 24) +
                                    ((d[0] >> 16) << 16) + ((d[1] >> 16) << 8) + (d[2] >> 16);
                
                activePath++;

                // FindClient returns the position for the next pixel in the span.
                this.cancelPosition = OutlineSerializer.FindClient(this.cancelPosition);

                optionsCollection--;

            } while (optionsCollection > 0);

            if (activeQuery != null)
            {
                for (int i = 0; i < alpha0.Length; i++)
                {
                    // Keeps R, G and B and replaces alpha; with a low byte of 255 and cancelLength
                    // 255 the result is (65025 + 255) >> 8 = 255.
                    sessionCount[g + i] = (sessionCount[g + i] & 0x00FFFFFF) + ((((alpha0[i] & 0xFF) * this.cancelLength + 255) >> 8) << 24);
                }
            }
        }
    }
}
