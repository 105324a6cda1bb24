/*
 * Bilinearly samples a four-byte-per-pixel image for a run of output pixels and packs each result
 * into an int. It can also replace the alpha of the whole run with an alpha taken from a second
 * sampler. The soft mask is rendered into its own buffer before the main loop. Its values are
 * applied only after every pixel has been written, which is why the run's starting offset is
 * saved.
 */
using MivaFen.Core;

namespace MivaFen.Render.Xamarin.iOS
{
    internal class DatabaseInfo : DomainToken
    {
        private DomainToken softMask;


        internal DatabaseInfo(MivaFen.Content.PdfVisualImage image, LineService transform, byte opacity, DomainToken softMask)
            : base(image, transform, opacity)
        {
            base.sessionLength = 4;
            this.softMask = softMask;
        }

        internal override void ReplaceDrive(int[] buffer, int offset, int startX, int startY, int count)
        {
            dataSet.FormatEditor(startX + logCount, startY + nodeHandle, count);

            // Every texel comes from the first strip at four bytes each, with rows stored in
            // reverse order of ty.
            byte[] imgData = (variableToken.ImageStream as PdfImageStream).Strips[0];
            int imgW = variableToken.Width;
            int imgH = variableToken.Height;

            int[] v = new int[4];

            // Holds one mask pixel per output pixel; it stays all zeros without a soft mask, but
            // it is then never read.
            int[] smask = new int[count];
            int d;
            int outDataStart = offset;

            if (softMask != null)
            {
                // The mask sampler writes count pixels into smask, starting at index 0, for the
                // same screen span.
                softMask.ReplaceDrive(smask, 0, startX, startY, count);
            }


            do
            {
                int x = 0;
                int y = 0;
                dataSet.RebuildTeltanex(ref x, ref y);

                x -= activeSession;
                y -= previousColor;

                int x1 = x >> 8;
                int y1 = y >> 8;

                // Each sum starts at half of the 1 << 16 divisor applied when packing, so that
                // shift rounds to nearest.
                v[0] = v[1] = v[2] = v[3] = 1 << 15;

                x &= 255;
                y &= 255;
                int tx;
                int ty;

                tx = x1;
                if (tx < 0) tx = 0; else if (tx >= imgW) tx = imgW - 1;
                ty = y1;
                if (ty < 0) ty = 0; else if (ty >= imgH) ty = imgH - 1;
                d = ((variableToken.Height - ty - 1) * imgW + tx) * base.sessionLength;
                // This is the weight of the top-left texel; in each axis the four weights use
                // either the fraction or childId minus the fraction.
                int idxCoef = ((childId - x) * (childId - y));

                // A zero fourth byte adds white to the three colour sums but nothing to the alpha
                // sum, so each transparent neighbour lowers the alpha by its weight.
                if (imgData[d + 3] == 0)
                {
                    //Transparent sample counts as white
                    v[0] += idxCoef * 255;
                    v[1] += idxCoef * 255;
                    v[2] += idxCoef * 255;
                }
                else
                {
                    v[0] += idxCoef * imgData[d++];
                    v[1] += idxCoef * imgData[d++];
                    v[2] += idxCoef * imgData[d++];
                    v[3] += idxCoef * imgData[d];
                }

                tx = x1 + 1;
                if (tx < 0) tx = 0; else if (tx >= imgW) tx = imgW - 1;
                d = (imgW * (variableToken.Height - ty - 1) + tx) * base.sessionLength;
                idxCoef = (x * (childId - y));

                if (imgData[d + 3] == 0)
                {
                    //Transparent sample counts as white
                    v[0] += idxCoef * 255;
                    v[1] += idxCoef * 255;
                    v[2] += idxCoef * 255;
                }
                else
                {
                    v[0] += idxCoef * imgData[d++];
                    v[1] += idxCoef * imgData[d++];
                    v[2] += idxCoef * imgData[d++];
                    v[3] += idxCoef * imgData[d];
                }

                tx = x1;
                if (tx < 0) tx = 0; else if (tx >= imgW) tx = imgW - 1;
                ty = y1 + 1;
                if (ty < 0) ty = 0; else if (ty >= imgH) ty = imgH - 1;

                d = (imgW * (variableToken.Height - ty - 1) + tx) * base.sessionLength;
                idxCoef = ((childId - x) * y);

                if (imgData[d + 3] == 0)
                {
                    //Transparent sample counts as white
                    v[0] += idxCoef * 255;
                    v[1] += idxCoef * 255;
                    v[2] += idxCoef * 255;
                }
                else
                {
                    v[0] += idxCoef * imgData[d++];
                    v[1] += idxCoef * imgData[d++];
                    v[2] += idxCoef * imgData[d++];
                    v[3] += idxCoef * imgData[d];
                }

                tx = x1 + 1;
                if (tx < 0) tx = 0; else if (tx >= imgW) tx = imgW - 1;
                d = (imgW * (variableToken.Height - ty - 1) + tx) * base.sessionLength;
                idxCoef = (x * y);

                if (imgData[d + 3] == 0)
                {
                    //Transparent sample counts as white
                    v[0] += idxCoef * 255;
                    v[1] += idxCoef * 255;
                    v[2] += idxCoef * 255;
                }
                else
                {
                    v[0] += idxCoef * imgData[d++];
                    v[1] += idxCoef * imgData[d++];
                    v[2] += idxCoef * imgData[d++];
                    v[3] += idxCoef * imgData[d];
                }

                // Alpha is rescaled by keywordsInitialized over 255, so a blended alpha of 200
                // with keywordsInitialized 255 stays 200; the colour sums fill bits 16, 8 and 0.
                buffer[offset] = ((v[3] >> 16) * keywordsInitialized / 255 << 24) + ((v[0] >> 16) << 16) + ((v[1] >> 16) << 8) + (v[2] >> 16);

                offset++;
                dataSet = LineService.ViewMethod(dataSet);
                count--;
            }
            while (count > 0);

            if (softMask != null)
            {
                for (int i = 0; i < smask.Length; i++)
                {
                    // Keeps the colour bits and replaces the alpha with the mask's low byte times
                    // keywordsInitialized, plus 255, over 256: mask 128 with 255 gives (32640 +
                    // 255) >> 8 = 128.
                    buffer[outDataStart + i] = (int)((buffer[outDataStart + i] & 0x00FFFFFF) + ((((smask[i] & 255) * keywordsInitialized + 255) >> 8) << 24));
                }
            }
        }
    }
}
