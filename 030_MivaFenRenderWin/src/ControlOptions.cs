/*
 * Blends source pixels into a destination buffer in place with a screen-style formula, s + d -
 * s*d, done entirely in byte arithmetic with the (x + 255) >> 8 shortcut for dividing by 255. Each
 * overload walks lineList pixels, skips pixels whose coverage byte is zero, and scales all source
 * channels by coverage below 255. It then multiplies the source colour by its alpha and the
 * destination colour by the destination alpha before screening them. The overloads differ in
 * layout: packed ARGB ints, 4-byte R,G,B,A runs, 3-byte R,G,B runs treated as opaque, or 1-byte
 * gray with a gray-alpha source. The source is either one pixel per position or a single packed
 * colour.
 */
using MivaFen.Factories;

namespace MivaFen.Render.Win
{
    /// <summary>
    /// Keeps no fields; each overload only reads its source and mask and rewrites the destination
    /// pixels it visits.
    /// </summary>
    internal class ControlOptions : TextFileFactory
    {
        public ControlOptions()
        {
        }

        /// <summary>
        /// Per-pixel variant on packed ARGB ints: dataSet from keywordsList and valuesHandle from
        /// previousQuery advance one int per pixel in step with the mask bytes from outputDisposed.
        /// </summary>
        internal override void ListClient(int[] dataSet, int keywordsList, int lineList, int[] valuesHandle, int previousQuery, byte[] managerCache, int outputDisposed)
        {
            unchecked
            {
                // Every product below is computed in int before the byte cast, so 255 * 255 plus
                // 255 fits without wrapping before the shift.
                byte blueClient, greenClient, redClient, alphaClient, blueRuntime, greenRuntime, redRuntime, alphaRuntime, blueManager, greenManager, redManager, redBackdrop, greenBackdrop, blueBackdrop;
                for (int i = 0; i < lineList; i++)
                {
                    // Zero coverage leaves the destination pixel untouched.
                    if (managerCache[outputDisposed + i] != 0)
                    {
                        alphaRuntime = (byte)(valuesHandle[previousQuery + i] >> 24 & 0xFF);
                        redRuntime = (byte)(valuesHandle[previousQuery + i] >> 16 & 0xFF);
                        greenRuntime = (byte)(valuesHandle[previousQuery + i] >> 8 & 0xFF);
                        blueRuntime = (byte)(valuesHandle[previousQuery + i] & 0xFF);

                        // Coverage scales every source channel, not only alpha. Addition binds
                        // tighter than >>, so each line is (x * c + 255) >> 8; e.g. 255 at
                        // coverage 128 gives 32895 >> 8 = 128.
                        if (managerCache[outputDisposed + i] < 0xFF)
                        {
                            redRuntime = (byte)(redRuntime * managerCache[outputDisposed + i] + 255 >> 8);
                            greenRuntime = (byte)(greenRuntime * managerCache[outputDisposed + i] + 255 >> 8);
                            blueRuntime = (byte)(blueRuntime * managerCache[outputDisposed + i] + 255 >> 8);
                            alphaRuntime = (byte)(alphaRuntime * managerCache[outputDisposed + i] + 255 >> 8);
                        }

                        // Because of the + 255, any nonzero alpha times any nonzero coverage stays
                        // at least 1, so this only skips pixels whose source alpha byte is zero.
                        if (alphaRuntime != 0)
                        {
                            // Source colour is multiplied by its own alpha, on top of the coverage
                            // scaling above.
                            redManager = (byte)(redRuntime * alphaRuntime + 255 >> 8);
                            greenManager = (byte)(greenRuntime * alphaRuntime + 255 >> 8);
                            blueManager = (byte)(blueRuntime * alphaRuntime + 255 >> 8);

                            // Destination is unpacked only once the source is known to contribute.
                            alphaClient = (byte)(dataSet[keywordsList + i] >> 24 & 0xFF);
                            redClient = (byte)(dataSet[keywordsList + i] >> 16 & 0xFF);
                            greenClient = (byte)(dataSet[keywordsList + i] >> 8 & 0xFF);
                            blueClient = (byte)(dataSet[keywordsList + i] & 0xFF);

                            // Destination colour is weighted by the destination alpha; a zero
                            // destination alpha makes the backdrop black.
                            redBackdrop = (byte)(redClient * alphaClient + 255 >> 8);
                            greenBackdrop = (byte)(greenClient * alphaClient + 255 >> 8);
                            blueBackdrop = (byte)(blueClient * alphaClient + 255 >> 8);

                            // Screen per channel; premultiplied source red 200 over backdrop 100
                            // gives 300 - ((20000 + 255) >> 8) = 300 - 79 = 221, and the result
                            // never falls below the larger input.
                            redClient = (byte)(redManager + redBackdrop - (redManager * redBackdrop + 255 >> 8));
                            greenClient = (byte)(greenManager + greenBackdrop - (greenManager * greenBackdrop + 255 >> 8));
                            blueClient = (byte)(blueManager + blueBackdrop - (blueManager * blueBackdrop + 255 >> 8));
                            // Alpha union with the coverage-scaled source alpha.
                            alphaClient = (byte)(alphaRuntime + alphaClient - (alphaRuntime * alphaClient + 255 >> 8));

                            // The disjoint byte fields are added into one ARGB int; alphas of 128
                            // and above set the sign bit.
                            dataSet[keywordsList + i] = (alphaClient << 24) + (redClient << 16) + (greenClient << 8) + blueClient;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Solid-colour variant on packed ints: valuesHandle is one ARGB colour, previousQuery the
        /// coverage mask and managerCache its offset.
        /// </summary>
        internal override void ListClient(int[] dataSet, int keywordsList, int lineList, int valuesHandle, byte[] previousQuery, int managerCache)
        {
            unchecked
            {
                byte blueClient, greenClient, redClient, alphaClient, blueRuntime, greenRuntime, redRuntime, alphaRuntime, blueManager, greenManager, redManager, redBackdrop, greenBackdrop, blueBackdrop;
                for (int i = 0; i < lineList; i++)
                {
                    if (previousQuery[managerCache + i] != 0)
                    {
                        // The colour is unpacked again inside the loop, so the coverage scaling
                        // below always starts from the original bytes rather than from the
                        // previous pixel's scaled values.
                        alphaRuntime = (byte)(valuesHandle >> 24 & 0xFF);
                        redRuntime = (byte)(valuesHandle >> 16 & 0xFF);
                        greenRuntime = (byte)(valuesHandle >> 8 & 0xFF);
                        blueRuntime = (byte)(valuesHandle & 0xFF);

                        // Below full coverage all four channels shrink by about c/255.
                        if (previousQuery[managerCache + i] < 0xFF)
                        {
                            redRuntime = (byte)(redRuntime * previousQuery[managerCache + i] + 255 >> 8);
                            greenRuntime = (byte)(greenRuntime * previousQuery[managerCache + i] + 255 >> 8);
                            blueRuntime = (byte)(blueRuntime * previousQuery[managerCache + i] + 255 >> 8);
                            alphaRuntime = (byte)(alphaRuntime * previousQuery[managerCache + i] + 255 >> 8);
                        }

                        // Only a zero alpha in the colour itself reaches this skip, since nonzero
                        // coverage keeps a nonzero alpha nonzero.
                        if (alphaRuntime != 0)
                        {
                            // Premultiply the scaled colour by its scaled alpha.
                            redManager = (byte)(redRuntime * alphaRuntime + 255 >> 8);
                            greenManager = (byte)(greenRuntime * alphaRuntime + 255 >> 8);
                            blueManager = (byte)(blueRuntime * alphaRuntime + 255 >> 8);

                            alphaClient = (byte)(dataSet[keywordsList + i] >> 24 & 0xFF);
                            redClient = (byte)(dataSet[keywordsList + i] >> 16 & 0xFF);
                            greenClient = (byte)(dataSet[keywordsList + i] >> 8 & 0xFF);
                            blueClient = (byte)(dataSet[keywordsList + i] & 0xFF);

                            // Backdrop is the destination colour times the destination alpha.
                            redBackdrop = (byte)(redClient * alphaClient + 255 >> 8);
                            greenBackdrop = (byte)(greenClient * alphaClient + 255 >> 8);
                            blueBackdrop = (byte)(blueClient * alphaClient + 255 >> 8);

                            // Screen per channel, as in the per-pixel variant.
                            redClient = (byte)(redManager + redBackdrop - (redManager * redBackdrop + 255 >> 8));
                            greenClient = (byte)(greenManager + greenBackdrop - (greenManager * greenBackdrop + 255 >> 8));
                            blueClient = (byte)(blueManager + blueBackdrop - (blueManager * blueBackdrop + 255 >> 8));
                            alphaClient = (byte)(alphaRuntime + alphaClient - (alphaRuntime * alphaClient + 255 >> 8));

                            // Write the screened pixel back as ARGB.
                            dataSet[keywordsList + i] = (alphaClient << 24) + (redClient << 16) + (greenClient << 8) + blueClient;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Per-pixel variant on 4-byte R,G,B,A buffers; offsets are byte offsets and pixel i starts
        /// at offset + 4 * i.
        /// </summary>
        internal override void ListClient(byte[] dataSet, int keywordsList, int lineList, byte[] valuesHandle, int previousQuery, byte[] managerCache, int outputDisposed)
        {
            unchecked
            {
                byte blueClient, greenClient, redClient, alphaClient, blueRuntime, greenRuntime, redRuntime, alphaRuntime, blueManager, greenManager, redManager, redBackdrop, greenBackdrop, blueBackdrop;
                for (int i = 0; i < lineList; i++)
                {
                    if (managerCache[outputDisposed + i] != 0)
                    {
                        // Channel bytes are read in R,G,B,A order, unlike the ARGB bit layout of
                        // the int variants.
                        redRuntime = valuesHandle[previousQuery + 4 * i];
                        greenRuntime = valuesHandle[previousQuery + 4 * i + 1];
                        blueRuntime = valuesHandle[previousQuery + 4 * i + 2];
                        alphaRuntime = valuesHandle[previousQuery + 4 * i + 3];

                        // Same coverage scaling of all channels.
                        if (managerCache[outputDisposed + i] < 0xFF)
                        {
                            redRuntime = (byte)(redRuntime * managerCache[outputDisposed + i] + 255 >> 8);
                            greenRuntime = (byte)(greenRuntime * managerCache[outputDisposed + i] + 255 >> 8);
                            blueRuntime = (byte)(blueRuntime * managerCache[outputDisposed + i] + 255 >> 8);
                            alphaRuntime = (byte)(alphaRuntime * managerCache[outputDisposed + i] + 255 >> 8);
                        }

                        if (alphaRuntime != 0)
                        {
                            redManager = (byte)(redRuntime * alphaRuntime + 255 >> 8);
                            greenManager = (byte)(greenRuntime * alphaRuntime + 255 >> 8);
                            blueManager = (byte)(blueRuntime * alphaRuntime + 255 >> 8);

                            // Destination bytes use the same R,G,B,A order as the source.
                            redClient = dataSet[keywordsList + 4 * i];
                            greenClient = dataSet[keywordsList + 4 * i + 1];
                            blueClient = dataSet[keywordsList + 4 * i + 2];
                            alphaClient = dataSet[keywordsList + 4 * i + 3];

                            // Weight destination colour by destination alpha.
                            redBackdrop = (byte)(redClient * alphaClient + 255 >> 8);
                            greenBackdrop = (byte)(greenClient * alphaClient + 255 >> 8);
                            blueBackdrop = (byte)(blueClient * alphaClient + 255 >> 8);

                            // Screen per channel, then union the alphas below.
                            redClient = (byte)(redManager + redBackdrop - (redManager * redBackdrop + 255 >> 8));
                            greenClient = (byte)(greenManager + greenBackdrop - (greenManager * greenBackdrop + 255 >> 8));
                            blueClient = (byte)(blueManager + blueBackdrop - (blueManager * blueBackdrop + 255 >> 8));
                            alphaClient = (byte)(alphaRuntime + alphaClient - (alphaRuntime * alphaClient + 255 >> 8));

                            // All four destination bytes are overwritten.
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
        /// Solid-colour variant on 4-byte R,G,B,A buffers, with the colour passed as packed ARGB in
        /// valuesHandle.
        /// </summary>
        internal override void ListClient(byte[] dataSet, int keywordsList, int lineList, int valuesHandle, byte[] previousQuery, int managerCache)
        {
            unchecked
            {
                byte blueClient, greenClient, redClient, alphaClient, blueRuntime, greenRuntime, redRuntime, alphaRuntime, blueManager, greenManager, redManager, redBackdrop, greenBackdrop, blueBackdrop;
                for (int i = 0; i < lineList; i++)
                {
                    if (previousQuery[managerCache + i] != 0)
                    {
                        // Unpacked per pixel so the scaled values never carry over between pixels.
                        alphaRuntime = (byte)(valuesHandle >> 24 & 0xFF);
                        redRuntime = (byte)(valuesHandle >> 16 & 0xFF);
                        greenRuntime = (byte)(valuesHandle >> 8 & 0xFF);
                        blueRuntime = (byte)(valuesHandle & 0xFF);

                        if (previousQuery[managerCache + i] < 0xFF)
                        {
                            redRuntime = (byte)(redRuntime * previousQuery[managerCache + i] + 255 >> 8);
                            greenRuntime = (byte)(greenRuntime * previousQuery[managerCache + i] + 255 >> 8);
                            blueRuntime = (byte)(blueRuntime * previousQuery[managerCache + i] + 255 >> 8);
                            alphaRuntime = (byte)(alphaRuntime * previousQuery[managerCache + i] + 255 >> 8);
                        }

                        if (alphaRuntime != 0)
                        {
                            redManager = (byte)(redRuntime * alphaRuntime + 255 >> 8);
                            greenManager = (byte)(greenRuntime * alphaRuntime + 255 >> 8);
                            blueManager = (byte)(blueRuntime * alphaRuntime + 255 >> 8);

                            // Destination pixel i starts at keywordsList + 4 * i.
                            redClient = dataSet[keywordsList + 4 * i];
                            greenClient = dataSet[keywordsList + 4 * i + 1];
                            blueClient = dataSet[keywordsList + 4 * i + 2];
                            alphaClient = dataSet[keywordsList + 4 * i + 3];

                            redBackdrop = (byte)(redClient * alphaClient + 255 >> 8);
                            greenBackdrop = (byte)(greenClient * alphaClient + 255 >> 8);
                            blueBackdrop = (byte)(blueClient * alphaClient + 255 >> 8);

                            // Screen per channel.
                            redClient = (byte)(redManager + redBackdrop - (redManager * redBackdrop + 255 >> 8));
                            greenClient = (byte)(greenManager + greenBackdrop - (greenManager * greenBackdrop + 255 >> 8));
                            blueClient = (byte)(blueManager + blueBackdrop - (blueManager * blueBackdrop + 255 >> 8));
                            alphaClient = (byte)(alphaRuntime + alphaClient - (alphaRuntime * alphaClient + 255 >> 8));

                            // Stored back in R,G,B,A order, including the joined alpha.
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
        /// Blends 4-byte R,G,B,A source pixels into 3-byte R,G,B destination pixels, treating the
        /// destination as fully opaque.
        /// </summary>
        internal override void ReduceNetwork(byte[] dataSet, int keywordsList, int lineList, byte[] valuesHandle, int previousQuery, byte[] managerCache, int outputDisposed)
        {
            // Stands in for the missing destination alpha. (x * 255 + 255) >> 8 equals x for every
            // byte, e.g. 128 gives 32895 >> 8 = 128, so the backdrop equals the stored colour.
            byte opaqueAlpha = 255;
            unchecked
            {
                byte blueClient, greenClient, redClient, blueRuntime, greenRuntime, redRuntime, alphaRuntime, blueManager, greenManager, redManager, redBackdrop, greenBackdrop, blueBackdrop;
                for (int i = 0; i < lineList; i++)
                {
                    if (managerCache[outputDisposed + i] != 0)
                    {
                        // Source still advances four bytes per pixel.
                        redRuntime = valuesHandle[previousQuery + 4 * i];
                        greenRuntime = valuesHandle[previousQuery + 4 * i + 1];
                        blueRuntime = valuesHandle[previousQuery + 4 * i + 2];
                        alphaRuntime = valuesHandle[previousQuery + 4 * i + 3];

                        // Coverage scaling of all four source channels, as in the other overloads.
                        if (managerCache[outputDisposed + i] < 0xFF)
                        {
                            redRuntime = (byte)(redRuntime * managerCache[outputDisposed + i] + 255 >> 8);
                            greenRuntime = (byte)(greenRuntime * managerCache[outputDisposed + i] + 255 >> 8);
                            blueRuntime = (byte)(blueRuntime * managerCache[outputDisposed + i] + 255 >> 8);
                            alphaRuntime = (byte)(alphaRuntime * managerCache[outputDisposed + i] + 255 >> 8);
                        }

                        if (alphaRuntime != 0)
                        {
                            redManager = (byte)(redRuntime * alphaRuntime + 255 >> 8);
                            greenManager = (byte)(greenRuntime * alphaRuntime + 255 >> 8);
                            blueManager = (byte)(blueRuntime * alphaRuntime + 255 >> 8);

                            // Destination pixel i starts at keywordsList + 3 * i.
                            redClient = dataSet[keywordsList + 3 * i];
                            greenClient = dataSet[keywordsList + 3 * i + 1];
                            blueClient = dataSet[keywordsList + 3 * i + 2];

                            redBackdrop = (byte)(redClient * opaqueAlpha + 255 >> 8);
                            greenBackdrop = (byte)(greenClient * opaqueAlpha + 255 >> 8);
                            blueBackdrop = (byte)(blueClient * opaqueAlpha + 255 >> 8);

                            // Screen per channel against the unweighted destination colour.
                            redClient = (byte)(redManager + redBackdrop - (redManager * redBackdrop + 255 >> 8));
                            greenClient = (byte)(greenManager + greenBackdrop - (greenManager * greenBackdrop + 255 >> 8));
                            blueClient = (byte)(blueManager + blueBackdrop - (blueManager * blueBackdrop + 255 >> 8));

                            // No alpha byte exists in this destination, so only the colour is
                            // written.
                            dataSet[keywordsList + 3 * i] = redClient;
                            dataSet[keywordsList + 3 * i + 1] = greenClient;
                            dataSet[keywordsList + 3 * i + 2] = blueClient;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Solid-colour source into a 3-byte R,G,B destination; valuesHandle is packed ARGB,
        /// previousQuery the mask and managerCache its offset.
        /// </summary>
        internal override void ReduceNetwork(byte[] dataSet, int keywordsList, int lineList, int valuesHandle, byte[] previousQuery, int managerCache)
        {
            byte opaqueAlpha = 255;
            unchecked
            {
                byte blueClient, greenClient, redClient, blueRuntime, greenRuntime, redRuntime, alphaRuntime, blueManager, greenManager, redManager, redBackdrop, greenBackdrop, blueBackdrop;
                for (int i = 0; i < lineList; i++)
                {
                    if (previousQuery[managerCache + i] != 0)
                    {
                        // Unpacked per pixel, so in-place scaling does not accumulate.
                        alphaRuntime = (byte)(valuesHandle >> 24 & 0xFF);
                        redRuntime = (byte)(valuesHandle >> 16 & 0xFF);
                        greenRuntime = (byte)(valuesHandle >> 8 & 0xFF);
                        blueRuntime = (byte)(valuesHandle & 0xFF);

                        if (previousQuery[managerCache + i] < 0xFF)
                        {
                            redRuntime = (byte)(redRuntime * previousQuery[managerCache + i] + 255 >> 8);
                            greenRuntime = (byte)(greenRuntime * previousQuery[managerCache + i] + 255 >> 8);
                            blueRuntime = (byte)(blueRuntime * previousQuery[managerCache + i] + 255 >> 8);
                            alphaRuntime = (byte)(alphaRuntime * previousQuery[managerCache + i] + 255 >> 8);
                        }

                        if (alphaRuntime != 0)
                        {
                            // Premultiply the scaled colour by its scaled alpha.
                            redManager = (byte)(redRuntime * alphaRuntime + 255 >> 8);
                            greenManager = (byte)(greenRuntime * alphaRuntime + 255 >> 8);
                            blueManager = (byte)(blueRuntime * alphaRuntime + 255 >> 8);

                            redClient = dataSet[keywordsList + 3 * i];
                            greenClient = dataSet[keywordsList + 3 * i + 1];
                            blueClient = dataSet[keywordsList + 3 * i + 2];

                            // The opaque backdrop reproduces the destination bytes unchanged.
                            redBackdrop = (byte)(redClient * opaqueAlpha + 255 >> 8);
                            greenBackdrop = (byte)(greenClient * opaqueAlpha + 255 >> 8);
                            blueBackdrop = (byte)(blueClient * opaqueAlpha + 255 >> 8);

                            // Screen per channel.
                            redClient = (byte)(redManager + redBackdrop - (redManager * redBackdrop + 255 >> 8));
                            greenClient = (byte)(greenManager + greenBackdrop - (greenManager * greenBackdrop + 255 >> 8));
                            blueClient = (byte)(blueManager + blueBackdrop - (blueManager * blueBackdrop + 255 >> 8));

                            dataSet[keywordsList + 3 * i] = redClient;
                            dataSet[keywordsList + 3 * i + 1] = greenClient;
                            dataSet[keywordsList + 3 * i + 2] = blueClient;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Gray variant: the source has two bytes per pixel (gray then alpha) from previousQuery,
        /// and the destination has one gray byte per pixel from keywordsList, treated as opaque.
        /// </summary>
        internal override void NavigateActivity(byte[] dataSet, int keywordsList, int lineList, byte[] valuesHandle, int previousQuery, byte[] managerCache, int outputDisposed)
        {
            byte opaqueAlpha = 255;
            unchecked
            {
                byte grayClient, grayBackdrop, alphaRuntime, grayRuntime, grayManager;
                for (int i = 0; i < lineList; i++)
                {
                    if (managerCache[outputDisposed + i] != 0)
                    {
                        // Source pixel i starts at previousQuery + 2 * i.
                        grayRuntime = valuesHandle[previousQuery + 2 * i];
                        alphaRuntime = valuesHandle[previousQuery + 2 * i + 1];

                        // Coverage scales both gray and alpha.
                        if (managerCache[outputDisposed + i] < 0xFF)
                        {
                            grayRuntime = (byte)(grayRuntime * managerCache[outputDisposed + i] + 255 >> 8);
                            alphaRuntime = (byte)(alphaRuntime * managerCache[outputDisposed + i] + 255 >> 8);
                        }

                        if (alphaRuntime != 0)
                        {
                            // Premultiply the source gray by its alpha; gray 200 at alpha 128
                            // gives (25600 + 255) >> 8 = 100.
                            grayManager = (byte)(grayRuntime * alphaRuntime + 255 >> 8);

                            grayClient = dataSet[keywordsList + i];

                            // With opaqueAlpha 255 this returns grayClient unchanged.
                            grayBackdrop = (byte)(grayClient * opaqueAlpha + 255 >> 8);

                            // Screen on the single channel; 100 over 100 gives 200 - ((10000 +
                            // 255) >> 8) = 200 - 40 = 160.
                            grayClient = (byte)(grayManager + grayBackdrop - (grayManager * grayBackdrop + 255 >> 8));

                            dataSet[keywordsList + i] = grayClient;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Solid gray variant: valuesHandle carries alpha in bits 8-15 and gray in bits 0-7,
        /// previousQuery is the mask and managerCache its offset.
        /// </summary>
        internal override void NavigateActivity(byte[] dataSet, int keywordsList, int lineList, int valuesHandle, byte[] previousQuery, int managerCache)
        {
            byte opaqueAlpha = 255;
            unchecked
            {
                byte grayClient, grayBackdrop, alphaRuntime, grayRuntime, grayManager;
                for (int i = 0; i < lineList; i++)
                {
                    if (previousQuery[managerCache + i] != 0)
                    {
                        // Bits above 15 are masked away, so only the low two bytes of valuesHandle
                        // matter.
                        alphaRuntime = (byte)(valuesHandle >> 8 & 0xFF);
                        grayRuntime = (byte)(valuesHandle & 0xFF);

                        if (previousQuery[managerCache + i] < 0xFF)
                        {
                            // Scaled values are reset by the unpacking on the next pixel, so
                            // partial coverage does not compound.
                            grayRuntime = (byte)(grayRuntime * previousQuery[managerCache + i] + 255 >> 8);
                            alphaRuntime = (byte)(alphaRuntime * previousQuery[managerCache + i] + 255 >> 8);
                        }

                        if (alphaRuntime != 0)
                        {
                            grayManager = (byte)(grayRuntime * alphaRuntime + 255 >> 8);

                            grayClient = dataSet[keywordsList + i];

                            grayBackdrop = (byte)(grayClient * opaqueAlpha + 255 >> 8);

                            // Screen the premultiplied gray against the destination gray and store
                            // it in place.
                            grayClient = (byte)(grayManager + grayBackdrop - (grayManager * grayBackdrop + 255 >> 8));

                            dataSet[keywordsList + i] = grayClient;
                        }
                    }
                }
            }
        }
    }
}
