/*
 * Composites pixels in place at half opacity with a straight-alpha source-over mix. Each routine
 * halves the source alpha, scales it by a per-pixel mask byte, and moves each destination channel
 * toward the source by that fraction, c*(1-f) + s*f, truncated to a byte. Where the destination
 * has an alpha below 255, the new alpha is Da + f - Da*f and f is divided by it, so a transparent
 * destination takes the source colour fully. Each layout (packed ARGB, 4-byte r,g,b,a, 3-byte
 * r,g,b, 1-byte gray, 2-byte value-alpha) has an array-source and a packed-colour overload.
 */
namespace MivaFen.Render.Uwp
{
    /// <summary>
    /// Each override leaves a pixel untouched where the halved, mask-scaled alpha is 0. Mixing is
    /// done in double, and the byte casts truncate the result rather than round it.
    /// </summary>
    internal class RegistryList : WindowEditor
    {
        public RegistryList()
        {
        }

        /// <summary>
        /// Packed ARGB source array over packed ARGB destination, both indexed per pixel from
        /// filterCount and queryHeader, with mask bytes from childSession. The mask is folded into
        /// the alpha in fixed point before halving, so a zero mask gives (0+255)&gt;&gt;8 = 0 and
        /// needs no separate test.
        /// </summary>
        internal override void DisableSelection(int[] currentCaption, int filterCount, int filterInitialized, int[] keywordsInstance, int queryHeader, byte[] containerCount, int childSession)
        {
            unchecked
            {
                byte b, g, r, a, eg, er, ea, eb;
                double fa, ks, a1;

                for (int i = 0; i < filterInitialized; i++)
                {
                    // Shift binds looser than + in C#, so this is (alpha*mask + 255) >> 8.
                    // Example: alpha 255 under mask 255 gives 255, which is then halved to 127.
                    ea = (byte)(((keywordsInstance[queryHeader + i] >> 24) & 0xff) * containerCount[childSession + i] + 0xff >> 8);

                    ea /= 2;
                    if (ea != 0)
                    {
                        if (ea == 0xff)
                        {
                            currentCaption[filterCount + i] = keywordsInstance[queryHeader + i];
                        }
                        else
                        {
                            er = (byte)((keywordsInstance[queryHeader + i] >> 16) & 0xff);
                            eg = (byte)((keywordsInstance[queryHeader + i] >> 8) & 0xff);
                            eb = (byte)((keywordsInstance[queryHeader + i]) & 0xff);

                            a = (byte)((currentCaption[filterCount + i] >> 24) & 0xff);
                            r = (byte)((currentCaption[filterCount + i] >> 16) & 0xff);
                            g = (byte)((currentCaption[filterCount + i] >> 8) & 0xff);
                            b = (byte)((currentCaption[filterCount + i]) & 0xff);

                            // fa is the halved coverage as a fraction, about 0.498 at most.
                            fa = ea / 255.0;
                            // For a destination that is not opaque, alpha becomes the source-over
                            // union and fa becomes the source's share of it. With a = 0, a1 equals
                            // fa, so fa becomes 1 and the colour is taken wholly from the source,
                            // while alpha ends near the halved coverage.
                            if (a != 0xff)
                            {
                                a1 = a / 255.0;
                                a1 = a1 + fa - (a1 * fa);
                                // The (byte) cast truncates, so the stored alpha can be one below
                                // the rounded value.
                                a = (byte)(a1 * 255.0);
                                fa /= a1;
                            }
                            // Example: opaque destination r=200, source er=0, full mask and alpha:
                            // fa = 127/255, about 0.498, so r = (byte)(200*0.502) = 100.
                            ks = 1 - fa;
                            b = (byte)((b * ks) + (eb * fa));
                            g = (byte)((g * ks) + (eg * fa));
                            r = (byte)((r * ks) + (er * fa));

                            currentCaption[filterCount + i] = (a << 24) + (r << 16) + (g << 8) + b;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Same blend with one packed colour. Here er holds the colour's alpha byte (bits 24-31)
        /// and ed its red byte. All four are unpacked once before the loop, because the per-pixel
        /// coverage goes into n and leaves them intact.
        /// </summary>
        internal override void DisableSelection(int[] currentCaption, int filterCount, int filterInitialized, int keywordsInstance, byte[] queryHeader, int containerCount)
        {
            unchecked
            {
                byte b, g, r, a, eg, er, ed, eb;
                er = (byte)((keywordsInstance >> 24) & 0xff);
                ed = (byte)((keywordsInstance >> 16) & 0xff);
                eg = (byte)((keywordsInstance >> 8) & 0xff);
                eb = (byte)((keywordsInstance) & 0xff);

                double fa, ks, a1;
                byte n;
                for (int i = 0; i < filterInitialized; i++)
                {
                    // n is the colour's alpha scaled by this pixel's mask in fixed point, then
                    // halved. A mask of 0 gives n = 0, which skips the pixel.
                    n = (byte)((er * queryHeader[containerCount + i] + 0xff) >> 8);

                    n /= 2;
                    if (n != 0)
                    {
                        if (n == 0xff)
                        {
                            currentCaption[filterCount + i] = keywordsInstance;
                        }
                        else
                        {
                            a = (byte)((currentCaption[filterCount + i] >> 24) & 0xff);
                            r = (byte)((currentCaption[filterCount + i] >> 16) & 0xff);
                            g = (byte)((currentCaption[filterCount + i] >> 8) & 0xff);
                            b = (byte)((currentCaption[filterCount + i]) & 0xff);

                            fa = n / 255.0;
                            if (a != 0xff)
                            {
                                a1 = a / 255.0;
                                a1 = a1 + fa - (a1 * fa);
                                a = (byte)(a1 * 255.0);
                                fa /= a1;
                            }
                            ks = 1 - fa;
                            b = (byte)((b * ks) + (eb * fa));
                            g = (byte)((g * ks) + (eg * fa));
                            r = (byte)((r * ks) + (ed * fa));

                            currentCaption[filterCount + i] = (a << 24) + (r << 16) + (g << 8) + b;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Four-byte r,g,b,a buffers for both destination and source, with pixel i at offset + 4*i.
        /// The alpha is halved first and the mask is applied in double: fa = mask*ea/65025.
        /// Example: mask 255 and alpha 255 give 255*127/65025, about 0.498.
        /// </summary>
        internal override void DisableSelection(byte[] currentCaption, int filterCount, int filterInitialized, byte[] keywordsInstance, int queryHeader, byte[] containerCount, int childSession)
        {
            unchecked
            {
                byte b, g, r, a, eg, er, ea, eb;
                double fa, ks, b1;

                for (int i = 0; i < filterInitialized; i++)
                {
                    if (containerCount[childSession + i] != 0)
                    {
                        ea = keywordsInstance[queryHeader + 4 * i + 3];
                        ea /= 2;

                        if (ea != 0)
                        {
                            er = keywordsInstance[queryHeader + 4 * i + 0];
                            eg = keywordsInstance[queryHeader + 4 * i + 1];
                            eb = keywordsInstance[queryHeader + 4 * i + 2];

                            r = currentCaption[filterCount + 4 * i + 0];
                            g = currentCaption[filterCount + 4 * i + 1];
                            b = currentCaption[filterCount + 4 * i + 2];
                            a = currentCaption[filterCount + 4 * i + 3];

                            // mask*ea is an int product taken before the double divisions, and it
                            // is at most 255*127.
                            fa = containerCount[childSession + i] * ea / 255.0 / 255.0;
                            if (a != 0xff)
                            {
                                b1 = a / 255.0;
                                b1 = b1 + fa - (b1 * fa);
                                a = (byte)(b1 * 255.0);
                                fa /= b1;
                            }
                            ks = 1 - fa;
                            b = (byte)((b * ks) + (eb * fa));
                            g = (byte)((g * ks) + (eg * fa));
                            r = (byte)((r * ks) + (er * fa));

                            currentCaption[filterCount + 4 * i + 0] = r;
                            currentCaption[filterCount + 4 * i + 1] = g;
                            currentCaption[filterCount + 4 * i + 2] = b;
                            currentCaption[filterCount + 4 * i + 3] = a;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Four-byte destination with one packed colour. ea is the alpha byte, ed red, eg green and
        /// eb blue, all unpacked once. er carries each pixel's coverage: it is halved, then scaled
        /// by the mask in fixed point.
        /// </summary>
        internal override void DisableSelection(byte[] currentCaption, int filterCount, int filterInitialized, int keywordsInstance, byte[] queryHeader, int containerCount)
        {
            unchecked
            {
                byte b, g, r, a, er;
                byte ea = (byte)((keywordsInstance >> 24) & 0xff);
                byte ed = (byte)((keywordsInstance >> 16) & 0xff);
                byte eg = (byte)((keywordsInstance >> 8) & 0xff);
                byte eb = (byte)((keywordsInstance) & 0xff);

                double fa, ks, b1;

                for (int i = 0; i < filterInitialized; i++)
                {
                    if (queryHeader[containerCount + i] != 0)
                    {
                        // er is reset from ea on every pixel because the mask scaling overwrites
                        // it.
                        er = ea;

                        er /= 2;

                        if (er != 0)
                        {
                            er = (byte)((er * queryHeader[containerCount + i] + 0xff) >> 8);

                            if (er == 0xff)
                            {
                                currentCaption[filterCount + 4 * i + 0] = ed;
                                currentCaption[filterCount + 4 * i + 1] = eg;
                                currentCaption[filterCount + 4 * i + 2] = eb;
                                currentCaption[filterCount + 4 * i + 3] = er;
                            }
                            else
                            {
                                r = currentCaption[filterCount + 4 * i + 0];
                                g = currentCaption[filterCount + 4 * i + 1];
                                b = currentCaption[filterCount + 4 * i + 2];
                                a = currentCaption[filterCount + 4 * i + 3];

                                fa = er / 255.0;
                                if (a != 0xff)
                                {
                                    b1 = a / 255.0;
                                    b1 = b1 + fa - (b1 * fa);
                                    a = (byte)(b1 * 255.0);
                                    fa /= b1;
                                }
                                ks = 1 - fa;
                                b = (byte)((b * ks) + (eb * fa));
                                g = (byte)((g * ks) + (eg * fa));
                                r = (byte)((r * ks) + (ed * fa));

                                // Channels go back in r,g,b,a byte order. The alpha written is the
                                // union computed above, or the original 255 when the destination
                                // was opaque.
                                currentCaption[filterCount + 4 * i + 0] = r;
                                currentCaption[filterCount + 4 * i + 1] = g;
                                currentCaption[filterCount + 4 * i + 2] = b;
                                currentCaption[filterCount + 4 * i + 3] = a;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Gray destination, one byte per pixel, with a two-byte source of gray then alpha at
        /// queryHeader + 2*i. With no destination alpha, the gray simply moves toward the source by
        /// ks = mask*(alpha/2)/65025. Example: c=200, source gray 0, full mask and alpha: ks is
        /// about 0.498, so c = (byte)(200*0.502) = 100.
        /// </summary>
        internal override void RegisterToolbox(byte[] currentCaption, int filterCount, int filterInitialized, byte[] keywordsInstance, int queryHeader, byte[] containerCount, int childSession)
        {
            unchecked
            {
                byte c, al, ea;
                double ks, w;

                for (int i = 0; i < filterInitialized; i++)
                {
                    if (containerCount[childSession + i] != 0)
                    {
                        al = keywordsInstance[queryHeader + 2 * i + 1];
                        al /= 2;

                        if (al != 0)
                        {
                            ea = keywordsInstance[queryHeader + 2 * i + 0];

                            c = currentCaption[filterCount + i];

                            ks = containerCount[childSession + i] * al / 255.0 / 255.0;
                            w = 1 - ks;

                            c = (byte)((c * w) + (ea * ks));

                            currentCaption[filterCount + i] = c;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Gray destination with one packed colour. Bits 8-15 are the alpha, halved once before the
        /// loop, and bits 0-7 are the gray value. An alpha below 2 halves to 0, so every pixel is
        /// skipped.
        /// </summary>
        internal override void RegisterToolbox(byte[] currentCaption, int filterCount, int filterInitialized, int keywordsInstance, byte[] queryHeader, int containerCount)
        {
            unchecked
            {
                byte c;
                byte eg = (byte)((keywordsInstance >> 8) & 0xff);
                byte eb = (byte)((keywordsInstance) & 0xff);

                double ks, w;

                eg /= 2;

                for (int i = 0; i < filterInitialized; i++)
                {
                    if (queryHeader[containerCount + i] != 0)
                    {
                        if (eg != 0)
                        {
                            c = currentCaption[filterCount + i];

                            // queryHeader[...] * eg is int arithmetic; the double divisions then
                            // give a fraction of about 0.498 at most.
                            ks = queryHeader[containerCount + i] * eg / 255.0 / 255.0;
                            w = 1 - ks;

                            c = (byte)((c * w) + (eb * ks));

                            currentCaption[filterCount + i] = c;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Two-byte value-alpha destination and source, with pixel i at offset + 2*i. The source
        /// alpha in byte 1 is halved and combined with the mask in double. The value in byte 0 is
        /// mixed, and the destination alpha gets the same union and renormalisation as the
        /// four-byte overloads.
        /// </summary>
        internal override void ViewResource(byte[] currentCaption, int filterCount, int filterInitialized, byte[] keywordsInstance, int queryHeader, byte[] containerCount, int childSession)
        {
            unchecked
            {
                byte r, a, eg, er;
                double fa, ks, a1;

                for (int i = 0; i < filterInitialized; i++)
                {
                    if (containerCount[childSession + i] != 0)
                    {
                        eg = keywordsInstance[queryHeader + 2 * i + 1];
                        eg /= 2;

                        if (eg != 0)
                        {
                            er = keywordsInstance[queryHeader + 2 * i + 0];

                            r = currentCaption[filterCount + 2 * i + 0];
                            a = currentCaption[filterCount + 2 * i + 1];

                            fa = containerCount[childSession + i] * eg / 255.0 / 255.0;
                            if (a != 0xff)
                            {
                                a1 = a / 255.0;
                                a1 = a1 + fa - (a1 * fa);
                                a = (byte)(a1 * 255.0);
                                fa /= a1;
                            }
                            ks = 1 - fa;
                            r = (byte)((r * ks) + (er * fa));

                            currentCaption[filterCount + 2 * i + 0] = r;
                            currentCaption[filterCount + 2 * i + 1] = a;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Value-alpha destination with one packed colour: bits 8-15 give the alpha, halved once
        /// before the loop, and bits 0-7 give the value.
        /// </summary>
        internal override void ViewResource(byte[] currentCaption, int filterCount, int filterInitialized, int keywordsInstance, byte[] queryHeader, int containerCount)
        {
            unchecked
            {
                byte r, a, eg, eb;
                eg = (byte)((keywordsInstance >> 8) & 0xff);
                eb = (byte)((keywordsInstance) & 0xff);

                double fa, ks, a1;

                eg /= 2;

                for (int i = 0; i < filterInitialized; i++)
                {
                    if (queryHeader[containerCount + i] != 0)
                    {
                        if (eg != 0)
                        {
                            r = currentCaption[filterCount + 2 * i + 0];
                            a = currentCaption[filterCount + 2 * i + 1];

                            fa = queryHeader[containerCount + i] * eg / 255.0 / 255.0;
                            if (a != 0xff)
                            {
                                a1 = a / 255.0;
                                a1 = a1 + fa - (a1 * fa);
                                a = (byte)(a1 * 255.0);
                                fa /= a1;
                            }
                            ks = 1 - fa;
                            r = (byte)((r * ks) + (eb * fa));

                            currentCaption[filterCount + 2 * i + 0] = r;
                            currentCaption[filterCount + 2 * i + 1] = a;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Three-byte r,g,b destination with a four-byte r,g,b,a source. The destination has no
        /// alpha, so each channel is a plain mix c*(1-fa) + s*fa and nothing else is written.
        /// </summary>
        internal override void SearchRegistry(byte[] currentCaption, int filterCount, int filterInitialized, byte[] keywordsInstance, int queryHeader, byte[] containerCount, int childSession)
        {
            unchecked
            {
                byte b, g, r, eg, er, ea, eb;
                double fa, ks;

                for (int i = 0; i < filterInitialized; i++)
                {
                    if (containerCount[childSession + i] != 0)
                    {
                        ea = keywordsInstance[queryHeader + 4 * i + 3];
                        ea /= 2;

                        if (ea != 0)
                        {
                            er = keywordsInstance[queryHeader + 4 * i + 0];
                            eg = keywordsInstance[queryHeader + 4 * i + 1];
                            eb = keywordsInstance[queryHeader + 4 * i + 2];

                            r = currentCaption[filterCount + 3 * i + 0];
                            g = currentCaption[filterCount + 3 * i + 1];
                            b = currentCaption[filterCount + 3 * i + 2];

                            fa = containerCount[childSession + i] * ea / 255.0 / 255.0;
                            ks = 1 - fa;

                            b = (byte)((b * ks) + (eb * fa));
                            g = (byte)((g * ks) + (eg * fa));
                            r = (byte)((r * ks) + (er * fa));

                            currentCaption[filterCount + 3 * i + 0] = r;
                            currentCaption[filterCount + 3 * i + 1] = g;
                            currentCaption[filterCount + 3 * i + 2] = b;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Three-byte destination with one packed colour. er holds the alpha byte and is halved
        /// once before the loop; ed, eg and eb hold red, green and blue.
        /// </summary>
        internal override void SearchRegistry(byte[] currentCaption, int filterCount, int filterInitialized, int keywordsInstance, byte[] queryHeader, int containerCount)
        {
            unchecked
            {
                byte b, g, r, eg, er, ed, eb;
                er = (byte)((keywordsInstance >> 24) & 0xff);
                ed = (byte)((keywordsInstance >> 16) & 0xff);
                eg = (byte)((keywordsInstance >> 8) & 0xff);
                eb = (byte)((keywordsInstance) & 0xff);

                double fa, ks;

                er /= 2;

                for (int i = 0; i < filterInitialized; i++)
                {
                    if (queryHeader[containerCount + i] != 0)
                    {
                        if (er != 0)
                        {
                            r = currentCaption[filterCount + 3 * i + 0];
                            g = currentCaption[filterCount + 3 * i + 1];
                            b = currentCaption[filterCount + 3 * i + 2];

                            // Example: mask 128 and alpha 255 give er = 127 and fa =
                            // 128*127/65025, about 0.25, so a channel of 200 mixed toward a source
                            // channel of 0 becomes (byte)(200*0.75) = 150.
                            fa = queryHeader[containerCount + i] * er / 255.0 / 255.0;
                            ks = 1 - fa;

                            b = (byte)((b * ks) + (eb * fa));
                            g = (byte)((g * ks) + (eg * fa));
                            r = (byte)((r * ks) + (ed * fa));

                            currentCaption[filterCount + 3 * i + 0] = r;
                            currentCaption[filterCount + 3 * i + 1] = g;
                            currentCaption[filterCount + 3 * i + 2] = b;
                        }
                    }
                }
            }
        }
    }
}
