/*
 * Resamples a four-byte-per-pixel image, held in the first strip of its PDF image stream, into
 * packed 32-bit pixels. SplitConfig maps each output pixel to a fixed-point source position,
 * weights the surrounding samples by a separable kernel table, and packs the four channel sums,
 * scaling alpha by windowList. When a mask sampler is given, its output replaces the alpha of
 * every written pixel afterwards.
 */
using MivaFen.Content;
using MivaFen.Core;

namespace MivaFen.Render.Uwp
{
    class RegistryContext : ToolboxStack
    {
        NodeHelper maskSampler;
        protected byte[] filterHeader;
        protected int addressPosition, containerLength;

        /// <summary>
        /// Shift that rescales the product of two kernel taps; the 0x2000 added before it is half
        /// of 1 &lt;&lt; 14, so the product is rounded.
        /// </summary>
        protected int categoryList = 0x000E;

        internal RegistryContext(PdfVisualImage image, DockingPaneManager manager, ProcessSerializer serializer, byte flags, NodeHelper maskSampler)
          : base(image, manager, serializer, flags)
        {
            // namesToken is the byte count per pixel and multiplies every sample index in
            // SplitConfig.
            namesToken = 4;

            addressPosition = image.Width;
            containerLength = image.Height;
            this.maskSampler = maskSampler;


            filterHeader = (image.ImageStream as PdfImageStream).Strips[0];
        }



        internal override void SplitConfig(int[] destination, int index, int x, int y, int count)
        {
            rootLock.FormatAssembly(x + optionsAvailable, y + nextLine, count);
            int[] factor = new int[4];
            int sampleIndex = 0;

            var offset = index;


            uint s = categoryID.SearchToolbox;
            int ss = (int)s << 8;
            int ssw = ((int)s * colorHandle) >> 1;
            int ssh = ((int)s * valuesList) >> 1;
            short[] fh = categoryID.CloneVector;

            int[] oneStrip = new int[count];

            // The mask is sampled before the loop because ShowBuilder rewrites x and y through ref
            // on every pixel, losing the starting coordinates.
            if (maskSampler != null)
                maskSampler.SplitConfig(oneStrip, 0, x, y, count);

            do
            {
                rootLock.ShowBuilder(ref x, ref y);
                x = x + idList - ssw;
                y = y + managerHandle - ssh;

                factor[3] = factor[2] = factor[1] = factor[0] = 8192;
                int yp = (y) >> 8;
                int dya = ((255 - (y & 255)) * outputAvailable) >> 8;
                int weight = 0;
                int xp = (x) >> 8;
                int dxa = ((255 - ((x) & 255)) * containerSet) >> 8;

                int sdxa = dxa;
                int bxp = xp;
                int syp = yp;

                int xa, ya;

                int j0 = 0;


                while (true)
                {
                    int i0 = 0;

                    ya = syp + j0;
                    // Rows and columns outside the image are clamped, so border pixels are
                    // repeated.
                    if (ya < 0) ya = 0;
                    else if (ya >= containerLength) ya = containerLength - 1;


                    var factorV = fh[dya];
                    dxa = sdxa;

                    while (true)
                    {
                        xa = bxp + i0;
                        if (xa < 0) xa = 0;
                        else if (xa >= addressPosition) xa = addressPosition - 1;

                        // containerLength - ya - 1 reads rows bottom-up; in a 10-pixel-tall image,
                        // ya = 0 selects stored row 9.
                        sampleIndex = ((containerLength - ya - 1) * addressPosition + xa) * namesToken;
                        var factorH = fh[dxa];

                        var factorPixel = (factorV * factorH + 0x2000) >> categoryList;
                        factor[0] += (int)filterHeader[(sampleIndex) + 0] * factorPixel;
                        factor[1] += (int)filterHeader[(sampleIndex) + 1] * factorPixel;
                        factor[2] += (int)filterHeader[(sampleIndex) + 2] * factorPixel;
                        factor[3] += (int)filterHeader[(sampleIndex) + 3] * factorPixel;

                        weight += factorPixel;
                        dxa += containerSet;
                        if (dxa >= ss) break;
                        i0++;
                    }

                    dya += outputAvailable;
                    if (dya >= ss) break;
                    j0++;
                }

                factor[0] /= weight;
                factor[1] /= weight;
                factor[2] /= weight;
                factor[3] /= weight;


                // Clamping keeps each channel within a byte so the shifts below cannot spill into
                // the neighbouring channel.
                if (factor[0] < 0) factor[0] = 0;
                if (factor[1] < 0) factor[1] = 0;
                if (factor[2] < 0) factor[2] = 0;
                if (factor[3] < 0) factor[3] = 0;

                if (factor[3] > 255) factor[3] = 255;
                if (factor[0] > 255) factor[0] = 255;
                if (factor[1] > 255) factor[1] = 255;
                if (factor[2] > 255) factor[2] = 255;


                // Channel 3 becomes alpha scaled by windowList and rounded up: with windowList 256
                // and channel 3 at 255, (255 * 256 + 255) >> 8 = 255. Channels 0, 1 and 2 go to
                // bits 16, 8 and 0.
                destination[index] = unchecked((int)((factor[3] * windowList + 255) >> 8 << 24) + (factor[0] << 16) + (factor[1] << 8) + (factor[2] << 0));


                index++;


                rootLock = DockingPaneManager.FindMenu(rootLock);
                count--;
            } while (count > 0);

            if (maskSampler != null)
            {
                for (int i = 0; i < oneStrip.Length; i++)
                {
                    // Keeps red, green and blue and replaces alpha with the mask's low byte,
                    // scaled the same way as above.
                    destination[offset + i] = (destination[offset + i] & 0xFFFFFF) + (((oneStrip[i] & 0xFF) * windowList + 255) >> 8 << 24);
                }
            }
        }
    }
}
