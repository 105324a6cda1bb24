/*
 * Blends source pixels into a destination buffer in place with the three-branch soft-light
 * formula, weighted by a per-pixel coverage mask. The destination is either packed 32-bit ARGB
 * ints, 4-byte R,G,B,A groups, or (in ReduceNetwork) 3-byte R,G,B groups treated as opaque. The
 * source is either a parallel run of pixels or one packed ARGB colour used for every pixel. Each
 * overload walks lineList pixels from the given offsets. A pixel with zero mask or zero source
 * alpha is left unchanged. Otherwise each colour channel is blended in doubles on a 0..1 scale and
 * rounded back to a byte, and the alphas are joined as a + b - a*b.
 */
using System;

using MivaFen.Factories;

namespace MivaFen.Render.Win
{
    /// <summary>
    /// Keeps no fields, so every overload works only on the arrays and offsets it is handed, and
    /// each call changes only the destination pixels it visits.
    /// </summary>
    internal class ConfigOptions : TextFileFactory
    {
        public ConfigOptions()
        {
        }

        /// <summary>
        /// Per-pixel source variant on packed ints: dataSet from keywordsList and valuesHandle from
        /// previousQuery hold one ARGB int per pixel, and managerCache from outputDisposed holds
        /// one coverage byte per pixel; all three are indexed by the same i.
        /// </summary>
        internal override void ListClient(int[] dataSet, int keywordsList, int lineList, int[] valuesHandle, int previousQuery, byte[] managerCache, int outputDisposed)
        {
            // Unchecked lets the repacking at the end shift an alpha of 128 or more into the int's
            // sign bit without an overflow check.
            unchecked
            {
                byte blueClient, greenClient, redClient, alphaClient;
                byte blueRuntime, greenRuntime, redRuntime, alphaRuntime;

                // Walks exactly lineList pixels; a count of zero or less leaves the buffer as it
                // was, and every index must lie inside the three arrays or the array access
                // throws.
                for (int i = 0; i < lineList; i++)
                {
                    // A zero coverage byte means this pixel is outside the mask, so the
                    // destination stays as it is.
                    if (managerCache[outputDisposed + i] != 0)
                    {
                        // Alpha sits in the top byte, then red, green and blue in falling order.
                        alphaRuntime = (byte)(valuesHandle[previousQuery + i] >> 24 & 0xFF);
                        redRuntime = (byte)(valuesHandle[previousQuery + i] >> 16 & 0xFF);
                        greenRuntime = (byte)(valuesHandle[previousQuery + i] >> 8 & 0xFF);
                        blueRuntime = (byte)(valuesHandle[previousQuery + i] & 0xFF);

                        // 65025 is 255 * 255, so the product of a channel byte and a coverage byte
                        // lands on 0..1; e.g. red 102 at full coverage 255 gives 26010 / 65025 =
                        // 0.4.
                        double redSource = (double)(redRuntime * managerCache[outputDisposed + i]) / 65025.0;
                        double greenSource = (double)(greenRuntime * managerCache[outputDisposed + i]) / 65025.0;
                        double blueSource = (double)(blueRuntime * managerCache[outputDisposed + i]) / 65025.0;
                        double alphaSource = (double)(alphaRuntime * managerCache[outputDisposed + i]) / 65025.0;

                        // With a nonzero mask this is only false when the source alpha byte is
                        // zero, so a fully transparent source pixel is skipped.
                        if (alphaSource > 0)
                        {
                            // Destination channels are read only now, after both skip tests, so
                            // skipped pixels cost no unpacking.
                            alphaClient = (byte)(dataSet[keywordsList + i] >> 24 & 0xff);
                            redClient = (byte)(dataSet[keywordsList + i] >> 16 & 0xff);
                            greenClient = (byte)(dataSet[keywordsList + i] >> 8 & 0xff);
                            blueClient = (byte)(dataSet[keywordsList + i] & 0xff);

                            // Destination colour is scaled to 0..1 without dividing by its alpha;
                            // it enters the formula as it is stored.
                            double redManager = (double)redClient / 255d;
                            double greenManager = (double)greenClient / 255d;
                            double blueManager = (double)blueClient / 255d;

                            double normalManager;
                            // A zero destination alpha is replaced by 1 (then 1/255), so the
                            // redManager / normalManager ratios below never divide by zero.
                            if (alphaClient == 0)
                                normalManager = 1;
                            else
                                normalManager = (double)alphaClient;

                            normalManager /= 255d;

                            // Coverage below 255 scales the source alpha by about c/255 for the
                            // final alpha join; e.g. alpha 200 at coverage 128 gives (25600 + 255)
                            // >> 8 = 100. Overwriting alphaRuntime is harmless here because it is
                            // read again from valuesHandle for each pixel.
                            if (managerCache[outputDisposed + i] < 255)
                                alphaRuntime = (byte)((alphaRuntime * managerCache[outputDisposed + i] + 255) >> 8);

                            // First of three soft-light branches, picked when the source channel
                            // is under half the source alpha. Source red 0.4 with alpha 1 over
                            // destination red 128 (0.502) at alpha 1 gives 0.502 * (1 + 0.498 *
                            // (0.8 - 1)) = 0.452, so 128 becomes 115. The (1 - normalManager) and
                            // (1 - alphaSource) terms vanish when both alphas are 1.
                            if (2d * redSource < alphaSource)
                                redManager = redManager * (alphaSource + (1 - redManager / normalManager) * (2d * redSource - alphaSource)) + redSource * (1 - normalManager) + redManager * (1 - alphaSource);
                            else if (8d * redManager <= normalManager)
                                redManager = redManager * (alphaSource + (1 - redManager / normalManager) * (2d * redSource - alphaSource) * (3d - 8d * redManager / normalManager)) + redSource * (1 - normalManager) + redManager * (1 - alphaSource);
                            else
                                redManager = redManager * alphaSource + (Math.Sqrt(redManager / normalManager) * normalManager - redManager) * (2d * redSource - alphaSource) + redSource * (1 - normalManager) + redManager * (1 - alphaSource);

                            // Same three branches for green. The middle branch applies when 8 *
                            // destination <= destination alpha; source 1.0 over destination 20
                            // (0.0784) at alpha 1 gives 0.0784 * (1 + 0.9216 * 1 * 2.3725) = 0.25,
                            // which rounds to 64.
                            if (2d * greenSource < alphaSource)
                                greenManager = greenManager * (alphaSource + (1 - greenManager / normalManager) * (2d * greenSource - alphaSource)) + greenSource * (1 - normalManager) + greenManager * (1 - alphaSource);
                            else if (8d * greenManager <= normalManager)
                                greenManager = greenManager * (alphaSource + (1 - greenManager / normalManager) * (2d * greenSource - alphaSource) * (3d - 8d * greenManager / normalManager)) + greenSource * (1 - normalManager) + greenManager * (1 - alphaSource);
                            else
                                greenManager = greenManager * alphaSource + (Math.Sqrt(greenManager / normalManager) * normalManager - greenManager) * (2d * greenSource - alphaSource) + greenSource * (1 - normalManager) + greenManager * (1 - alphaSource);

                            // Same three branches for blue. The last branch, with a square root,
                            // covers bright destinations; source 1.0 over destination 128 at both
                            // alphas 1 reduces to sqrt(0.502) = 0.7085, which rounds to 181.
                            if (2d * blueSource < alphaSource)
                                blueManager = blueManager * (alphaSource + (1 - blueManager / normalManager) * (2d * blueSource - alphaSource)) + blueSource * (1 - normalManager) + blueManager * (1 - alphaSource);
                            else if (8d * blueManager <= normalManager)
                                blueManager = blueManager * (alphaSource + (1 - blueManager / normalManager) * (2d * blueSource - alphaSource) * (3d - 8d * blueManager / normalManager)) + blueSource * (1 - normalManager) + blueManager * (1 - alphaSource);
                            else
                                blueManager = blueManager * alphaSource + (Math.Sqrt(blueManager / normalManager) * normalManager - blueManager) * (2d * blueSource - alphaSource) + blueSource * (1 - normalManager) + blueManager * (1 - alphaSource);

                            // Adding 0.5 before the byte cast rounds to nearest; 0.452 * 255 =
                            // 115.3 becomes 115.
                            redClient = (byte)(redManager * 255 + 0.5);
                            greenClient = (byte)(greenManager * 255 + 0.5);
                            blueClient = (byte)(blueManager * 255 + 0.5);
                            // Alpha union a + b - a*b/255 using the (x + 255) >> 8 shortcut for
                            // dividing by 255; source alpha 128 over destination alpha 128 gives
                            // 256 - 64 = 192, and a full alpha on either side gives 255.
                            alphaClient = (byte)(alphaRuntime + alphaClient - (alphaRuntime * alphaClient + 255 >> 8));

                            // The four fields do not overlap, so adding them is the same as OR-ing
                            // them; an alpha of 128 or more gives a negative int, which unchecked
                            // allows.
                            dataSet[keywordsList + i] = (alphaClient << 24) + (redClient << 16) + (greenClient << 8) + blueClient;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Solid-colour variant on packed ints: valuesHandle is one ARGB colour used for every
        /// pixel, previousQuery is the coverage mask, and managerCache is the mask offset.
        /// </summary>
        internal override void ListClient(int[] dataSet, int keywordsList, int lineList, int valuesHandle, byte[] previousQuery, int managerCache)
        {
            unchecked
            {
                byte blueClient, greenClient, redClient, alphaClient;
                byte blueRuntime, greenRuntime, redRuntime, alphaRuntime;

                // The colour is the same for every pixel, so it is unpacked once before the loop.
                alphaRuntime = (byte)(valuesHandle >> 24 & 0xFF);
                redRuntime = (byte)(valuesHandle >> 16 & 0xFF);
                greenRuntime = (byte)(valuesHandle >> 8 & 0xFF);
                blueRuntime = (byte)(valuesHandle & 0xFF);

                for (int i = 0; i < lineList; i++)
                {
                    // The mask is indexed by managerCache + i, while the destination uses
                    // keywordsList + i, so the two runs advance in step but can start at different
                    // positions.
                    if (previousQuery[managerCache + i] != 0)
                    {
                        // Same 0..1 normalization as the per-pixel variant, with the fixed colour
                        // bytes times this pixel's coverage.
                        double redSource = (double)(redRuntime * previousQuery[managerCache + i]) / 65025.0;
                        double greenSource = (double)(greenRuntime * previousQuery[managerCache + i]) / 65025.0;
                        double blueSource = (double)(blueRuntime * previousQuery[managerCache + i]) / 65025.0;
                        double alphaSource = (double)(alphaRuntime * previousQuery[managerCache + i]) / 65025.0;

                        if (alphaSource > 0)
                        {
                            // Destination is read only once the pixel has passed both skip tests.
                            alphaClient = (byte)(dataSet[keywordsList + i] >> 24 & 0xff);
                            redClient = (byte)(dataSet[keywordsList + i] >> 16 & 0xff);
                            greenClient = (byte)(dataSet[keywordsList + i] >> 8 & 0xff);
                            blueClient = (byte)(dataSet[keywordsList + i] & 0xff);

                            double redManager = (double)redClient / 255d;
                            double greenManager = (double)greenClient / 255d;
                            double blueManager = (double)blueClient / 255d;

                            double normalManager;
                            // Same zero-alpha guard, keeping the ratio divisions finite.
                            if (alphaClient == 0)
                                normalManager = 1;
                            else
                                normalManager = (double)alphaClient;

                            normalManager /= 255d;

                            // A separate copy is needed because alphaRuntime outlives the loop
                            // here; scaling it in place would shrink it again at every later
                            // partially covered pixel.
                            byte alphaPixel = alphaRuntime;
                            if (previousQuery[managerCache + i] < 255)
                                alphaPixel = (byte)((alphaRuntime * previousQuery[managerCache + i] + 255) >> 8);

                            // Same red soft-light branches as in the per-pixel variant, fed by the
                            // fixed colour and this pixel's coverage.
                            if (2d * redSource < alphaSource)
                                redManager = redManager * (alphaSource + (1 - redManager / normalManager) * (2d * redSource - alphaSource)) + redSource * (1 - normalManager) + redManager * (1 - alphaSource);
                            else if (8d * redManager <= normalManager)
                                redManager = redManager * (alphaSource + (1 - redManager / normalManager) * (2d * redSource - alphaSource) * (3d - 8d * redManager / normalManager)) + redSource * (1 - normalManager) + redManager * (1 - alphaSource);
                            else
                                redManager = redManager * alphaSource + (Math.Sqrt(redManager / normalManager) * normalManager - redManager) * (2d * redSource - alphaSource) + redSource * (1 - normalManager) + redManager * (1 - alphaSource);

                            if (2d * greenSource < alphaSource)
                                greenManager = greenManager * (alphaSource + (1 - greenManager / normalManager) * (2d * greenSource - alphaSource)) + greenSource * (1 - normalManager) + greenManager * (1 - alphaSource);
                            else if (8d * greenManager <= normalManager)
                                greenManager = greenManager * (alphaSource + (1 - greenManager / normalManager) * (2d * greenSource - alphaSource) * (3d - 8d * greenManager / normalManager)) + greenSource * (1 - normalManager) + greenManager * (1 - alphaSource);
                            else
                                greenManager = greenManager * alphaSource + (Math.Sqrt(greenManager / normalManager) * normalManager - greenManager) * (2d * greenSource - alphaSource) + greenSource * (1 - normalManager) + greenManager * (1 - alphaSource);

                            if (2d * blueSource < alphaSource)
                                blueManager = blueManager * (alphaSource + (1 - blueManager / normalManager) * (2d * blueSource - alphaSource)) + blueSource * (1 - normalManager) + blueManager * (1 - alphaSource);
                            else if (8d * blueManager <= normalManager)
                                blueManager = blueManager * (alphaSource + (1 - blueManager / normalManager) * (2d * blueSource - alphaSource) * (3d - 8d * blueManager / normalManager)) + blueSource * (1 - normalManager) + blueManager * (1 - alphaSource);
                            else
                                blueManager = blueManager * alphaSource + (Math.Sqrt(blueManager / normalManager) * normalManager - blueManager) * (2d * blueSource - alphaSource) + blueSource * (1 - normalManager) + blueManager * (1 - alphaSource);

                            // Round each blended 0..1 channel back to a byte.
                            redClient = (byte)(redManager * 255 + 0.5);
                            greenClient = (byte)(greenManager * 255 + 0.5);
                            blueClient = (byte)(blueManager * 255 + 0.5);
                            // Union of the coverage-scaled copy with the destination alpha,
                            // leaving alphaRuntime intact for the next pixel.
                            alphaClient = (byte)(alphaPixel + alphaClient - (alphaPixel * alphaClient + 255 >> 8));

                            // Repack as ARGB into the same slot it was read from.
                            dataSet[keywordsList + i] = (alphaClient << 24) + (redClient << 16) + (greenClient << 8) + blueClient;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Per-pixel source variant on byte buffers: each pixel is four bytes in R,G,B,A order, so
        /// keywordsList and previousQuery are byte offsets and pixel i starts at offset + 4 * i,
        /// while the mask still has one byte per pixel.
        /// </summary>
        internal override void ListClient(byte[] dataSet, int keywordsList, int lineList, byte[] valuesHandle, int previousQuery, byte[] managerCache, int outputDisposed)
        {
            unchecked
            {
                byte blueClient, greenClient, redClient, alphaClient;
                byte blueRuntime, greenRuntime, redRuntime, alphaRuntime;

                // lineList counts pixels, not bytes; the buffers must hold 4 * lineList bytes past
                // their offsets.
                for (int i = 0; i < lineList; i++)
                {
                    if (managerCache[outputDisposed + i] != 0)
                    {
                        // Byte order here is R,G,B,A, unlike the packed-int variants where alpha
                        // is the top byte.
                        redRuntime = valuesHandle[previousQuery + 4 * i];
                        greenRuntime = valuesHandle[previousQuery + 4 * i + 1];
                        blueRuntime = valuesHandle[previousQuery + 4 * i + 2];
                        alphaRuntime = valuesHandle[previousQuery + 4 * i + 3];

                        double redSource = (double)(redRuntime * managerCache[outputDisposed + i]) / 65025.0;
                        double greenSource = (double)(greenRuntime * managerCache[outputDisposed + i]) / 65025.0;
                        double blueSource = (double)(blueRuntime * managerCache[outputDisposed + i]) / 65025.0;
                        // Source alpha normalized with coverage, as in the packed-int variant.
                        double alphaSource = (double)(alphaRuntime * managerCache[outputDisposed + i]) / 65025.0;

                        if (alphaSource > 0)
                        {
                            // Destination is read in the same R,G,B,A order it is written back in.
                            redClient = dataSet[keywordsList + 4 * i];
                            greenClient = dataSet[keywordsList + 4 * i + 1];
                            blueClient = dataSet[keywordsList + 4 * i + 2];
                            alphaClient = dataSet[keywordsList + 4 * i + 3];

                            double redManager = (double)redClient / 255d;
                            double greenManager = (double)greenClient / 255d;
                            double blueManager = (double)blueClient / 255d;

                            double normalManager;
                            // Zero destination alpha becomes 1/255 to keep the divisions finite.
                            if (alphaClient == 0)
                                normalManager = 1;
                            else
                                normalManager = (double)alphaClient;

                            normalManager /= 255d;

                            // Scaling in place is fine because alphaRuntime is reloaded from
                            // valuesHandle for each pixel.
                            if (managerCache[outputDisposed + i] < 255)
                                alphaRuntime = (byte)((alphaRuntime * managerCache[outputDisposed + i] + 255) >> 8);

                            // Soft-light branches for red; the chosen branch depends on both the
                            // source channel against source alpha and the destination channel
                            // against destination alpha.
                            if (2d * redSource < alphaSource)
                                redManager = redManager * (alphaSource + (1 - redManager / normalManager) * (2d * redSource - alphaSource)) + redSource * (1 - normalManager) + redManager * (1 - alphaSource);
                            else if (8d * redManager <= normalManager)
                                redManager = redManager * (alphaSource + (1 - redManager / normalManager) * (2d * redSource - alphaSource) * (3d - 8d * redManager / normalManager)) + redSource * (1 - normalManager) + redManager * (1 - alphaSource);
                            else
                                redManager = redManager * alphaSource + (Math.Sqrt(redManager / normalManager) * normalManager - redManager) * (2d * redSource - alphaSource) + redSource * (1 - normalManager) + redManager * (1 - alphaSource);

                            if (2d * greenSource < alphaSource)
                                greenManager = greenManager * (alphaSource + (1 - greenManager / normalManager) * (2d * greenSource - alphaSource)) + greenSource * (1 - normalManager) + greenManager * (1 - alphaSource);
                            else if (8d * greenManager <= normalManager)
                                greenManager = greenManager * (alphaSource + (1 - greenManager / normalManager) * (2d * greenSource - alphaSource) * (3d - 8d * greenManager / normalManager)) + greenSource * (1 - normalManager) + greenManager * (1 - alphaSource);
                            else
                                greenManager = greenManager * alphaSource + (Math.Sqrt(greenManager / normalManager) * normalManager - greenManager) * (2d * greenSource - alphaSource) + greenSource * (1 - normalManager) + greenManager * (1 - alphaSource);

                            if (2d * blueSource < alphaSource)
                                blueManager = blueManager * (alphaSource + (1 - blueManager / normalManager) * (2d * blueSource - alphaSource)) + blueSource * (1 - normalManager) + blueManager * (1 - alphaSource);
                            else if (8d * blueManager <= normalManager)
                                blueManager = blueManager * (alphaSource + (1 - blueManager / normalManager) * (2d * blueSource - alphaSource) * (3d - 8d * blueManager / normalManager)) + blueSource * (1 - normalManager) + blueManager * (1 - alphaSource);
                            else
                                blueManager = blueManager * alphaSource + (Math.Sqrt(blueManager / normalManager) * normalManager - blueManager) * (2d * blueSource - alphaSource) + blueSource * (1 - normalManager) + blueManager * (1 - alphaSource);

                            // Rounded blended channels replace the destination bytes below.
                            redClient = (byte)(redManager * 255 + 0.5);
                            greenClient = (byte)(greenManager * 255 + 0.5);
                            blueClient = (byte)(blueManager * 255 + 0.5);
                            // Alpha union, as in the packed variants.
                            alphaClient = (byte)(alphaRuntime + alphaClient - (alphaRuntime * alphaClient + 255 >> 8));

                            // All four bytes are written, so the pixel's alpha changes as well as
                            // its colour.
                            dataSet[keywordsList + 4 * i] = redClient;
                            dataSet[keywordsList + 4 * i + 1] = greenClient;
                            dataSet[keywordsList + 4 * i + 2] = blueClient;
                            dataSet[keywordsList + 4 * i + 3] = alphaClient;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Solid-colour variant on 4-byte R,G,B,A buffers: valuesHandle is the packed ARGB colour,
        /// previousQuery the coverage mask and managerCache its offset.
        /// </summary>
        internal override void ListClient(byte[] dataSet, int keywordsList, int lineList, int valuesHandle, byte[] previousQuery, int managerCache)
        {
            unchecked
            {
                byte blueClient, greenClient, redClient, alphaClient;
                byte blueRuntime, greenRuntime, redRuntime, alphaRuntime;

                // The packed colour is unpacked once; its bytes are laid out ARGB even though the
                // buffer stores R,G,B,A.
                alphaRuntime = (byte)(valuesHandle >> 24 & 0xFF);
                redRuntime = (byte)(valuesHandle >> 16 & 0xFF);
                greenRuntime = (byte)(valuesHandle >> 8 & 0xFF);
                blueRuntime = (byte)(valuesHandle & 0xFF);

                for (int i = 0; i < lineList; i++)
                {
                    if (previousQuery[managerCache + i] != 0)
                    {
                        // Each pixel's coverage scales the fixed colour before blending.
                        double redSource = (double)(redRuntime * previousQuery[managerCache + i]) / 65025.0;
                        double greenSource = (double)(greenRuntime * previousQuery[managerCache + i]) / 65025.0;
                        double blueSource = (double)(blueRuntime * previousQuery[managerCache + i]) / 65025.0;
                        double alphaSource = (double)(alphaRuntime * previousQuery[managerCache + i]) / 65025.0;

                        if (alphaSource > 0)
                        {
                            // Pixel i of the destination starts at keywordsList + 4 * i.
                            redClient = dataSet[keywordsList + 4 * i];
                            greenClient = dataSet[keywordsList + 4 * i + 1];
                            blueClient = dataSet[keywordsList + 4 * i + 2];
                            alphaClient = dataSet[keywordsList + 4 * i + 3];

                            double redManager = (double)redClient / 255d;
                            double greenManager = (double)greenClient / 255d;
                            double blueManager = (double)blueClient / 255d;

                            double normalManager;
                            if (alphaClient == 0)
                                normalManager = 1;
                            else
                                normalManager = (double)alphaClient;

                            normalManager /= 255d;

                            // Per-pixel copy of the scaled alpha so the shared alphaRuntime stays
                            // at its unpacked value for later pixels.
                            byte alphaPixel = alphaRuntime;
                            if (previousQuery[managerCache + i] < 255)
                                alphaPixel = (byte)((alphaRuntime * previousQuery[managerCache + i] + 255) >> 8);

                            // Red soft-light branches, as above.
                            if (2d * redSource < alphaSource)
                                redManager = redManager * (alphaSource + (1 - redManager / normalManager) * (2d * redSource - alphaSource)) + redSource * (1 - normalManager) + redManager * (1 - alphaSource);
                            else if (8d * redManager <= normalManager)
                                redManager = redManager * (alphaSource + (1 - redManager / normalManager) * (2d * redSource - alphaSource) * (3d - 8d * redManager / normalManager)) + redSource * (1 - normalManager) + redManager * (1 - alphaSource);
                            else
                                redManager = redManager * alphaSource + (Math.Sqrt(redManager / normalManager) * normalManager - redManager) * (2d * redSource - alphaSource) + redSource * (1 - normalManager) + redManager * (1 - alphaSource);

                            if (2d * greenSource < alphaSource)
                                greenManager = greenManager * (alphaSource + (1 - greenManager / normalManager) * (2d * greenSource - alphaSource)) + greenSource * (1 - normalManager) + greenManager * (1 - alphaSource);
                            else if (8d * greenManager <= normalManager)
                                greenManager = greenManager * (alphaSource + (1 - greenManager / normalManager) * (2d * greenSource - alphaSource) * (3d - 8d * greenManager / normalManager)) + greenSource * (1 - normalManager) + greenManager * (1 - alphaSource);
                            else
                                greenManager = greenManager * alphaSource + (Math.Sqrt(greenManager / normalManager) * normalManager - greenManager) * (2d * greenSource - alphaSource) + greenSource * (1 - normalManager) + greenManager * (1 - alphaSource);

                            if (2d * blueSource < alphaSource)
                                blueManager = blueManager * (alphaSource + (1 - blueManager / normalManager) * (2d * blueSource - alphaSource)) + blueSource * (1 - normalManager) + blueManager * (1 - alphaSource);
                            else if (8d * blueManager <= normalManager)
                                blueManager = blueManager * (alphaSource + (1 - blueManager / normalManager) * (2d * blueSource - alphaSource) * (3d - 8d * blueManager / normalManager)) + blueSource * (1 - normalManager) + blueManager * (1 - alphaSource);
                            else
                                blueManager = blueManager * alphaSource + (Math.Sqrt(blueManager / normalManager) * normalManager - blueManager) * (2d * blueSource - alphaSource) + blueSource * (1 - normalManager) + blueManager * (1 - alphaSource);

                            // Round back to bytes before storing.
                            redClient = (byte)(redManager * 255 + 0.5);
                            greenClient = (byte)(greenManager * 255 + 0.5);
                            blueClient = (byte)(blueManager * 255 + 0.5);
                            // The joined alpha uses the per-pixel copy, not the unscaled colour
                            // alpha.
                            alphaClient = (byte)(alphaPixel + alphaClient - (alphaPixel * alphaClient + 255 >> 8));

                            // Write back in R,G,B,A order.
                            dataSet[keywordsList + 4 * i] = redClient;
                            dataSet[keywordsList + 4 * i + 1] = greenClient;
                            dataSet[keywordsList + 4 * i + 2] = blueClient;
                            dataSet[keywordsList + 4 * i + 3] = alphaClient;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Blends 4-byte R,G,B,A source pixels into a 3-byte R,G,B destination: source and mask
        /// advance as in the per-pixel variants, but destination pixel i starts at keywordsList + 3
        /// * i.
        /// </summary>
        internal override void ReduceNetwork(byte[] dataSet, int keywordsList, int lineList, byte[] valuesHandle, int previousQuery, byte[] managerCache, int outputDisposed)
        {
            unchecked
            {
                byte blueClient, greenClient, redClient, alphaClient;
                byte blueRuntime, greenRuntime, redRuntime, alphaRuntime;

                for (int i = 0; i < lineList; i++)
                {
                    if (managerCache[outputDisposed + i] != 0)
                    {
                        // Source keeps four bytes per pixel even though the destination has three.
                        redRuntime = valuesHandle[previousQuery + 4 * i];
                        greenRuntime = valuesHandle[previousQuery + 4 * i + 1];
                        blueRuntime = valuesHandle[previousQuery + 4 * i + 2];
                        alphaRuntime = valuesHandle[previousQuery + 4 * i + 3];

                        double redSource = (double)(redRuntime * managerCache[outputDisposed + i]) / 65025.0;
                        double greenSource = (double)(greenRuntime * managerCache[outputDisposed + i]) / 65025.0;
                        double blueSource = (double)(blueRuntime * managerCache[outputDisposed + i]) / 65025.0;
                        double alphaSource = (double)(alphaRuntime * managerCache[outputDisposed + i]) / 65025.0;

                        if (alphaSource > 0)
                        {
                            // Destination stride is 3, so keywordsList is a byte offset into a
                            // packed RGB row.
                            redClient = dataSet[keywordsList + 3 * i];
                            greenClient = dataSet[keywordsList + 3 * i + 1];
                            blueClient = dataSet[keywordsList + 3 * i + 2];
                            // The destination has no alpha byte and is treated as fully opaque, so
                            // normalManager becomes 1 and every (1 - normalManager) term in the
                            // formulas below drops out.
                            alphaClient = 255;

                            double redManager = (double)redClient / 255d;
                            double greenManager = (double)greenClient / 255d;
                            double blueManager = (double)blueClient / 255d;

                            double normalManager;
                            if (alphaClient == 0)
                                normalManager = 1;
                            else
                                normalManager = (double)alphaClient;

                            normalManager /= 255d;

                            if (managerCache[outputDisposed + i] < 255)
                                alphaRuntime = (byte)((alphaRuntime * managerCache[outputDisposed + i] + 255) >> 8);

                            // With destination alpha 1 the red branches reduce to destination *
                            // (alphaSource + ...) plus destination * (1 - alphaSource), so a
                            // weaker source alpha keeps more of the original red.
                            if (2d * redSource < alphaSource)
                                redManager = redManager * (alphaSource + (1 - redManager / normalManager) * (2d * redSource - alphaSource)) + redSource * (1 - normalManager) + redManager * (1 - alphaSource);
                            else if (8d * redManager <= normalManager)
                                redManager = redManager * (alphaSource + (1 - redManager / normalManager) * (2d * redSource - alphaSource) * (3d - 8d * redManager / normalManager)) + redSource * (1 - normalManager) + redManager * (1 - alphaSource);
                            else
                                redManager = redManager * alphaSource + (Math.Sqrt(redManager / normalManager) * normalManager - redManager) * (2d * redSource - alphaSource) + redSource * (1 - normalManager) + redManager * (1 - alphaSource);

                            // Green follows the same reduced branches.
                            if (2d * greenSource < alphaSource)
                                greenManager = greenManager * (alphaSource + (1 - greenManager / normalManager) * (2d * greenSource - alphaSource)) + greenSource * (1 - normalManager) + greenManager * (1 - alphaSource);
                            else if (8d * greenManager <= normalManager)
                                greenManager = greenManager * (alphaSource + (1 - greenManager / normalManager) * (2d * greenSource - alphaSource) * (3d - 8d * greenManager / normalManager)) + greenSource * (1 - normalManager) + greenManager * (1 - alphaSource);
                            else
                                greenManager = greenManager * alphaSource + (Math.Sqrt(greenManager / normalManager) * normalManager - greenManager) * (2d * greenSource - alphaSource) + greenSource * (1 - normalManager) + greenManager * (1 - alphaSource);

                            // Blue follows the same reduced branches.
                            if (2d * blueSource < alphaSource)
                                blueManager = blueManager * (alphaSource + (1 - blueManager / normalManager) * (2d * blueSource - alphaSource)) + blueSource * (1 - normalManager) + blueManager * (1 - alphaSource);
                            else if (8d * blueManager <= normalManager)
                                blueManager = blueManager * (alphaSource + (1 - blueManager / normalManager) * (2d * blueSource - alphaSource) * (3d - 8d * blueManager / normalManager)) + blueSource * (1 - normalManager) + blueManager * (1 - alphaSource);
                            else
                                blueManager = blueManager * alphaSource + (Math.Sqrt(blueManager / normalManager) * normalManager - blueManager) * (2d * blueSource - alphaSource) + blueSource * (1 - normalManager) + blueManager * (1 - alphaSource);

                            // Round the blended channels back to bytes.
                            redClient = (byte)(redManager * 255 + 0.5);
                            greenClient = (byte)(greenManager * 255 + 0.5);
                            blueClient = (byte)(blueManager * 255 + 0.5);

                            // Only the three colour bytes are stored; the destination has no alpha
                            // to update.
                            dataSet[keywordsList + 3 * i] = redClient;
                            dataSet[keywordsList + 3 * i + 1] = greenClient;
                            dataSet[keywordsList + 3 * i + 2] = blueClient;
                        }
                    }
                }
            }
        }
    }
}
