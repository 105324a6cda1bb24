/*
 * A nearest-neighbour sampler for a four-byte-per-pixel image: each output pixel takes the texel
 * its fixed-point source point falls in, with no blending.
 */
using MivaFen.Core;

namespace MivaFen.Render.Xamarin.iOS
{
    internal class PaneResolver : DomainToken
    {
        internal PaneResolver(MivaFen.Content.PdfVisualImage image, LineService transform, byte opacity)
            : base(image, transform, opacity)
        {
            base.sessionLength = 4;
        }

        internal override void ReplaceDrive(int[] buffer, int offset, int startX, int startY, int count)
        {
            dataSet.FormatEditor(startX + logCount, startY + nodeHandle, count);

            byte[] imgData = (variableToken.ImageStream as PdfImageStream).Strips[0];
            int imgW = variableToken.Width;
            int imgH = variableToken.Height;

            do
            {
                int d;
                int x = 0;
                int y = 0;
                dataSet.RebuildTeltanex(ref x, ref y);

                // Shifting out the eight fraction bits picks the texel the point falls in, so 640
                // gives texel 2.
                int x1 = x >> 8;
                int y1 = y >> 8;

                // Clamping maps points outside the image onto its edge texels.
                if (x1 < 0) x1 = 0; else if (x1 >= imgW) x1 = imgW - 1;
                if (y1 < 0) y1 = 0; else if (y1 >= imgH) y1 = imgH - 1;

                d = ((variableToken.Height - y1 - 1) * imgW + x1) * base.sessionLength;

                // The fourth byte, scaled by keywordsInitialized over 255, is the alpha; the first
                // three bytes fill bits 16, 8 and 0.
                buffer[offset] = (imgData[d + 3] * keywordsInitialized / 255 << 24) + (imgData[d] << 16) + (imgData[d + 1] << 8) + imgData[d + 2];

                offset++;
                dataSet = LineService.ViewMethod(dataSet);
                count--;
            }
            while (count > 0);
        }
    }
}
