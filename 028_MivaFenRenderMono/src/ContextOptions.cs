/*
 * Blends source pixels into a destination buffer in place using the darken rule for premultiplied
 * colour: per channel, the smaller of source·dstAlpha and dest·srcAlpha plus each layer's
 * uncovered part, all in 8-bit fixed point. Every overload scales all source channels, not just
 * alpha, by the pixel's coverage byte before blending. Pixels whose coverage or scaled alpha is
 * zero are skipped, and only the remaining pixels are written. The overloads cover the same
 * layouts as ActivityProvider: packed ARGB ints, four-byte RGBA, three-byte RGB over an opaque
 * destination and one-byte grey fed by two-byte value/alpha pixels, each with per-pixel and
 * single-colour source forms.
 */
namespace MivaFen.Render.Mono
{
    /// <summary>
    /// Has no state of its own; it differs from ActivityProvider only in the per-channel rule and
    /// in scaling colour as well as alpha by coverage.
    /// </summary>
    internal class ContextOptions : ProjectStack
    {
        public ContextOptions()
        {
        }

        /// <summary>
        /// Per-pixel source into a packed ARGB destination. Offsets count ints, so captionCache and
        /// activeKeywords are pixel offsets and parentColor + i indexes the coverage bytes.
        /// </summary>
        internal override void TestAspect(int[] namesAvailable, int captionCache, int namesID, int[] outputMap, int activeKeywords, byte[] activeHandler, int parentColor)
        {
            unchecked
            {
                // unchecked makes the narrowing byte casts truncate rather than throw under
                // overflow checking.
                for (int i = 0; i < namesID; ++i)
                {
                    if (activeHandler[parentColor + i] != 0)
                    {
                        byte br = (byte)((outputMap[activeKeywords + i] >> 24) & 0xFF);
                        byte rp = (byte)((outputMap[activeKeywords + i] >> 16) & 0xFF);
                        byte gp = (byte)((outputMap[activeKeywords + i] >> 8) & 0xFF);
                        byte bp = (byte)((outputMap[activeKeywords + i] >> 0) & 0xFF);

                        // Colour and alpha are scaled by the same coverage, so a premultiplied
                        // source stays premultiplied: red 200 and alpha 200 at coverage 128 both
                        // become (25600 + 255) >> 8 = 100. Full coverage skips this step so that
                        // 255 stays exact.
                        if (activeHandler[parentColor + i] < 255)
                        {
                            rp = (byte)((rp * activeHandler[parentColor + i] + 255) >> 8);
                            gp = (byte)((gp * activeHandler[parentColor + i] + 255) >> 8);
                            bp = (byte)((bp * activeHandler[parentColor + i] + 255) >> 8);

                            br = (byte)((br * activeHandler[parentColor + i] + 255) >> 8);
                        }

                        // A scaled alpha of zero leaves the destination pixel untouched.
                        if (br != 0)
                        {
                            byte ad = (byte)((namesAvailable[captionCache + i] >> 24) & 0xFF);
                            byte rd = (byte)((namesAvailable[captionCache + i] >> 16) & 0xFF);
                            byte gd = (byte)((namesAvailable[captionCache + i] >> 8) & 0xFF);
                            byte bd = (byte)((namesAvailable[captionCache + i] >> 0) & 0xFF);

                            byte ad1 = (byte)(0xFF - ad);
                            byte br1 = (byte)(0xFF - br);

                            // Example: rp = 100, rd = 200, ad = 255, br = 128. min(25500, 25600) =
                            // 25500, rp·ad1 = 0 and rd·br1 = 25400, so red = (25500 + 25400 + 255)
                            // / 256 = 199. The + 0xFF rounds up before the division by 256.
                            // Nothing is divided by an alpha, so this rule has no zero-divisor
                            // case.
                            rd = (byte)((System.Math.Min(rp * ad, rd * br) + rp * ad1 + rd * br1 + 0xFF) / 0x100);
                            gd = (byte)((System.Math.Min(gp * ad, gd * br) + gp * ad1 + gd * br1 + 0xFF) / 0x100);
                            bd = (byte)((System.Math.Min(bp * ad, bd * br) + bp * ad1 + bd * br1 + 0xFF) / 0x100);

                            // Destination alpha grows to the union of both alphas, as in
                            // ActivityProvider, and never decreases.
                            ad = (byte)(br + ad - (br * ad + 0xFF) / 0x100);

                            // Repacks in ARGB order, with alpha back in the top byte.
                            namesAvailable[captionCache + i] = ((ad << 24) + (rd << 16) + (gd << 8) + bd);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Single packed ARGB colour blended into every pixel; here activeKeywords and
        /// activeHandler are the coverage array and its offset.
        /// </summary>
        internal override void TestAspect(int[] namesAvailable, int captionCache, int namesID, int outputMap, byte[] activeKeywords, int activeHandler)
        {
            unchecked
            {
                for (int i = 0; i < namesID; ++i)
                {
                    if (activeKeywords[activeHandler + i] != 0)
                    {
                        // Unpacked inside the loop because the coverage scaling overwrites these
                        // locals for each pixel.
                        byte br = (byte)((outputMap >> 24) & 0xFF);
                        byte rp = (byte)((outputMap >> 16) & 0xFF);
                        byte gp = (byte)((outputMap >> 8) & 0xFF);
                        byte bp = (byte)((outputMap >> 0) & 0xFF);

                        if (activeKeywords[activeHandler + i] < 255)
                        {
                            rp = (byte)((rp * activeKeywords[activeHandler + i] + 255) >> 8);
                            gp = (byte)((gp * activeKeywords[activeHandler + i] + 255) >> 8);
                            bp = (byte)((bp * activeKeywords[activeHandler + i] + 255) >> 8);

                            br = (byte)((br * activeKeywords[activeHandler + i] + 255) >> 8);
                        }

                        if (br != 0)
                        {
                            byte ad = (byte)((namesAvailable[captionCache + i] >> 24) & 0xFF);
                            byte rd = (byte)((namesAvailable[captionCache + i] >> 16) & 0xFF);
                            byte gd = (byte)((namesAvailable[captionCache + i] >> 8) & 0xFF);
                            byte bd = (byte)((namesAvailable[captionCache + i] >> 0) & 0xFF);

                            byte ad1 = (byte)(0xFF - ad);
                            byte br1 = (byte)(0xFF - br);

                            // Same darken rule as the per-pixel int overload.
                            rd = (byte)((System.Math.Min(rp * ad, rd * br) + rp * ad1 + rd * br1 + 0xFF) / 0x100);
                            gd = (byte)((System.Math.Min(gp * ad, gd * br) + gp * ad1 + gd * br1 + 0xFF) / 0x100);
                            bd = (byte)((System.Math.Min(bp * ad, bd * br) + bp * ad1 + bd * br1 + 0xFF) / 0x100);

                            ad = (byte)(br + ad - (br * ad + 0xFF) / 0x100);

                            namesAvailable[captionCache + i] = ((ad << 24) + (rd << 16) + (gd << 8) + bd);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Four-byte RGBA buffers on both sides; captionCache and activeKeywords are byte offsets
        /// that advance by 4 per pixel.
        /// </summary>
        internal override void TestAspect(byte[] namesAvailable, int captionCache, int namesID, byte[] outputMap, int activeKeywords, byte[] activeHandler, int parentColor)
        {
            unchecked
            {
                for (int i = 0; i < namesID; ++i)
                {
                    if (activeHandler[parentColor + i] != 0)
                    {
                        // Alpha is the fourth byte of each source pixel.
                        byte rp = outputMap[activeKeywords + 4 * i + 0];
                        byte gp = outputMap[activeKeywords + 4 * i + 1];
                        byte bp = outputMap[activeKeywords + 4 * i + 2];
                        byte br = outputMap[activeKeywords + 4 * i + 3];

                        if (activeHandler[parentColor + i] < 255)
                        {
                            rp = (byte)((rp * activeHandler[parentColor + i] + 255) >> 8);
                            gp = (byte)((gp * activeHandler[parentColor + i] + 255) >> 8);
                            bp = (byte)((bp * activeHandler[parentColor + i] + 255) >> 8);

                            br = (byte)((br * activeHandler[parentColor + i] + 255) >> 8);
                        }

                        if (br != 0)
                        {
                            byte rd = namesAvailable[captionCache + 4 * i + 0];
                            byte gd = namesAvailable[captionCache + 4 * i + 1];
                            byte bd = namesAvailable[captionCache + 4 * i + 2];
                            byte ad = namesAvailable[captionCache + 4 * i + 3];

                            byte ad1 = (byte)(0xFF - ad);
                            byte br1 = (byte)(0xFF - br);

                            // Identical arithmetic to the int overloads, so a pixel blended in
                            // either layout gets the same channel values.
                            rd = (byte)((System.Math.Min(rp * ad, rd * br) + rp * ad1 + rd * br1 + 0xFF) / 0x100);
                            gd = (byte)((System.Math.Min(gp * ad, gd * br) + gp * ad1 + gd * br1 + 0xFF) / 0x100);
                            bd = (byte)((System.Math.Min(bp * ad, bd * br) + bp * ad1 + bd * br1 + 0xFF) / 0x100);

                            ad = (byte)(br + ad - (br * ad + 0xFF) / 0x100);

                            // Alpha is stored back in byte 3 along with the three colour bytes.
                            namesAvailable[captionCache + 4 * i + 0] = rd;
                            namesAvailable[captionCache + 4 * i + 1] = gd;
                            namesAvailable[captionCache + 4 * i + 2] = bd;
                            namesAvailable[captionCache + 4 * i + 3] = ad;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Single packed ARGB colour into four-byte RGBA pixels: the colour's alpha comes from its
        /// top byte, while the destination's alpha is byte 3.
        /// </summary>
        internal override void TestAspect(byte[] namesAvailable, int captionCache, int namesID, int outputMap, byte[] activeKeywords, int activeHandler)
        {
            unchecked
            {
                for (int i = 0; i < namesID; ++i)
                {
                    if (activeKeywords[activeHandler + i] != 0)
                    {
                        byte br = (byte)((outputMap >> 24) & 0xFF);
                        byte rp = (byte)((outputMap >> 16) & 0xFF);
                        byte gp = (byte)((outputMap >> 8) & 0xFF);
                        byte bp = (byte)((outputMap >> 0) & 0xFF);

                        if (activeKeywords[activeHandler + i] < 255)
                        {
                            rp = (byte)((rp * activeKeywords[activeHandler + i] + 255) >> 8);
                            gp = (byte)((gp * activeKeywords[activeHandler + i] + 255) >> 8);
                            bp = (byte)((bp * activeKeywords[activeHandler + i] + 255) >> 8);

                            br = (byte)((br * activeKeywords[activeHandler + i] + 255) >> 8);
                        }

                        if (br != 0)
                        {
                            byte rd = namesAvailable[captionCache + 4 * i + 0];
                            byte gd = namesAvailable[captionCache + 4 * i + 1];
                            byte bd = namesAvailable[captionCache + 4 * i + 2];
                            byte ad = namesAvailable[captionCache + 4 * i + 3];

                            byte ad1 = (byte)(0xFF - ad);
                            byte br1 = (byte)(0xFF - br);

                            rd = (byte)((System.Math.Min(rp * ad, rd * br) + rp * ad1 + rd * br1 + 0xFF) / 0x100);
                            gd = (byte)((System.Math.Min(gp * ad, gd * br) + gp * ad1 + gd * br1 + 0xFF) / 0x100);
                            bd = (byte)((System.Math.Min(bp * ad, bd * br) + bp * ad1 + bd * br1 + 0xFF) / 0x100);

                            ad = (byte)(br + ad - (br * ad + 0xFF) / 0x100);

                            namesAvailable[captionCache + 4 * i + 0] = rd;
                            namesAvailable[captionCache + 4 * i + 1] = gd;
                            namesAvailable[captionCache + 4 * i + 2] = bd;
                            namesAvailable[captionCache + 4 * i + 3] = ad;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Three-byte RGB destination treated as opaque, fed by four-byte RGBA source pixels; no
        /// alpha is stored for the destination.
        /// </summary>
        internal override void UpdateXmlFile(byte[] namesAvailable, int captionCache, int namesID, byte[] outputMap, int activeKeywords, byte[] activeHandler, int parentColor)
        {
            unchecked
            {
                for (int i = 0; i < namesID; ++i)
                {
                    if (activeHandler[parentColor + i] != 0)
                    {
                        byte rp = outputMap[activeKeywords + 4 * i + 0];
                        byte gp = outputMap[activeKeywords + 4 * i + 1];
                        byte bp = outputMap[activeKeywords + 4 * i + 2];
                        byte br = outputMap[activeKeywords + 4 * i + 3];

                        if (activeHandler[parentColor + i] < 255)
                        {
                            rp = (byte)((rp * activeHandler[parentColor + i] + 255) >> 8);
                            gp = (byte)((gp * activeHandler[parentColor + i] + 255) >> 8);
                            bp = (byte)((bp * activeHandler[parentColor + i] + 255) >> 8);

                            br = (byte)((br * activeHandler[parentColor + i] + 255) >> 8);
                        }

                        if (br != 0)
                        {
                            // The destination stride is 3 bytes against 4 for the source.
                            byte rd = namesAvailable[captionCache + 3 * i + 0];
                            byte gd = namesAvailable[captionCache + 3 * i + 1];
                            byte bd = namesAvailable[captionCache + 3 * i + 2];
                            // Fixing ad at 255 makes ad1 zero, so each channel reduces to
                            // (min(255·source, dest·srcAlpha) + dest·(255 − srcAlpha) + 255) /
                            // 256.
                            byte ad = 0xFF;

                            byte ad1 = (byte)(0xFF - ad);
                            byte br1 = (byte)(0xFF - br);

                            rd = (byte)((System.Math.Min(rp * ad, rd * br) + rp * ad1 + rd * br1 + 0xFF) / 0x100);
                            gd = (byte)((System.Math.Min(gp * ad, gd * br) + gp * ad1 + gd * br1 + 0xFF) / 0x100);
                            bd = (byte)((System.Math.Min(bp * ad, bd * br) + bp * ad1 + bd * br1 + 0xFF) / 0x100);

                            namesAvailable[captionCache + 3 * i + 0] = rd;
                            namesAvailable[captionCache + 3 * i + 1] = gd;
                            namesAvailable[captionCache + 3 * i + 2] = bd;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Single packed ARGB colour into the opaque three-byte RGB destination, with coverage
        /// taken from activeKeywords starting at activeHandler.
        /// </summary>
        internal override void UpdateXmlFile(byte[] namesAvailable, int captionCache, int namesID, int outputMap, byte[] activeKeywords, int activeHandler)
        {
            unchecked
            {
                for (int i = 0; i < namesID; ++i)
                {
                    if (activeKeywords[activeHandler + i] != 0)
                    {
                        byte br = (byte)((outputMap >> 24) & 0xFF);
                        byte rp = (byte)((outputMap >> 16) & 0xFF);
                        byte gp = (byte)((outputMap >> 8) & 0xFF);
                        byte bp = (byte)((outputMap >> 0) & 0xFF);

                        if (activeKeywords[activeHandler + i] < 255)
                        {
                            rp = (byte)((rp * activeKeywords[activeHandler + i] + 255) >> 8);
                            gp = (byte)((gp * activeKeywords[activeHandler + i] + 255) >> 8);
                            bp = (byte)((bp * activeKeywords[activeHandler + i] + 255) >> 8);

                            br = (byte)((br * activeKeywords[activeHandler + i] + 255) >> 8);
                        }

                        if (br != 0)
                        {
                            byte rd = namesAvailable[captionCache + 3 * i + 0];
                            byte gd = namesAvailable[captionCache + 3 * i + 1];
                            byte bd = namesAvailable[captionCache + 3 * i + 2];
                            byte ad = 0xFF;

                            byte ad1 = (byte)(0xFF - ad);
                            byte br1 = (byte)(0xFF - br);

                            // Example with full coverage, br = 255 and rp = 50 over rd = 120:
                            // min(12750, 30600) + 0 + 0 + 255 = 13005, and 13005 / 256 = 50, so
                            // the darker source wins.
                            rd = (byte)((System.Math.Min(rp * ad, rd * br) + rp * ad1 + rd * br1 + 0xFF) / 0x100);
                            gd = (byte)((System.Math.Min(gp * ad, gd * br) + gp * ad1 + gd * br1 + 0xFF) / 0x100);
                            bd = (byte)((System.Math.Min(bp * ad, bd * br) + bp * ad1 + bd * br1 + 0xFF) / 0x100);

                            namesAvailable[captionCache + 3 * i + 0] = rd;
                            namesAvailable[captionCache + 3 * i + 1] = gd;
                            namesAvailable[captionCache + 3 * i + 2] = bd;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Grey destination of one byte per pixel and source of two bytes per pixel (value, then
        /// alpha); the destination is treated as opaque.
        /// </summary>
        internal override void ShowConfig(byte[] namesAvailable, int captionCache, int namesID, byte[] outputMap, int activeKeywords, byte[] activeHandler, int parentColor)
        {
            unchecked
            {
                byte ad = 0xFF;

                for (int i = 0; i < namesID; ++i)
                {
                    if (activeHandler[parentColor + i] != 0)
                    {
                        // The destination index uses stride 1 and the source index stride 2.
                        byte rd = namesAvailable[captionCache + i];

                        // As in the colour overloads of this class, the grey value and the alpha
                        // are both scaled by coverage.
                        byte rp = outputMap[activeKeywords + 2 * i + 0];
                        byte bp = outputMap[activeKeywords + 2 * i + 1];

                        // br starts as the source alpha byte; bp is not used as a colour.
                        byte br = bp;

                        if (activeHandler[parentColor + i] < 255)
                        {
                            rp = (byte)((rp * activeHandler[parentColor + i] + 255) >> 8);
                            br = (byte)((br * activeHandler[parentColor + i] + 255) >> 8);
                        }

                        if (br != 0)
                        {
                            byte ad1 = (byte)(0xFF - ad);
                            byte br1 = (byte)(0xFF - br);

                            // Single-channel form of the darken rule with ad = 255, so rp·ad1 is
                            // zero.
                            rd = (byte)((System.Math.Min(rp * ad, rd * br) + rp * ad1 + rd * br1 + 0xFF) / 0x100);

                            namesAvailable[captionCache + i] = rd;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Single grey colour: the value sits in bits 0–7 of outputMap and its alpha in bits 8–15;
        /// higher bits are ignored.
        /// </summary>
        internal override void ShowConfig(byte[] namesAvailable, int captionCache, int namesID, int outputMap, byte[] activeKeywords, int activeHandler)
        {
            unchecked
            {
                byte ad = 0xFF;

                for (int i = 0; i < namesID; ++i)
                {
                    if (activeKeywords[activeHandler + i] != 0)
                    {
                        byte rd = namesAvailable[captionCache + i];

                        // Low byte is the value and the next byte is the alpha, unlike the ARGB
                        // packing of the colour overloads.
                        byte rp = (byte)((outputMap >> 0) & 0xFF);
                        byte bp = (byte)((outputMap >> 8) & 0xFF);

                        byte br = bp;

                        if (activeKeywords[activeHandler + i] < 255)
                        {
                            rp = (byte)((rp * activeKeywords[activeHandler + i] + 255) >> 8);
                            // Value and alpha are scaled together, matching the per-pixel grey
                            // overload.
                            br = (byte)((br * activeKeywords[activeHandler + i] + 255) >> 8);
                        }

                        if (br != 0)
                        {
                            byte ad1 = (byte)(0xFF - ad);
                            byte br1 = (byte)(0xFF - br);

                            // Example: value 40 at alpha 255 over grey 90 with full coverage gives
                            // min(10200, 22950) + 0 + 0 + 255 = 10455, and 10455 / 256 = 40.
                            rd = (byte)((System.Math.Min(rp * ad, rd * br) + rp * ad1 + rd * br1 + 0xFF) / 0x100);

                            namesAvailable[captionCache + i] = rd;
                        }
                    }
                }
            }
        }
    }
}
