/*
 * Blends source pixels into a destination buffer in place, one channel at a time, using 8-bit
 * fixed-point arithmetic in which dividing by 0x100 or shifting right by 8 stands in for dividing
 * by 255. Each overload walks namesID pixels and skips any pixel whose coverage byte is zero. It
 * then scales the source alpha by that coverage and, for each channel, applies the colour-dodge
 * rule for premultiplied colour, choosing between a saturating branch and a dividing branch. The
 * overloads differ only in buffer layout: packed ARGB ints, four-byte RGBA, three-byte RGB over an
 * opaque destination, and one-byte grey fed by two-byte value/alpha pixels. Each layout comes in a
 * per-pixel source form and a single-colour source form.
 */
namespace MivaFen.Render.Mono
{
    /// <summary>
    /// Has no fields of its own; each override reads and writes only the arrays passed to it and
    /// writes a destination pixel only when both its coverage and its scaled source alpha are
    /// non-zero.
    /// </summary>
    internal class ActivityProvider : ProjectStack
    {
        public ActivityProvider()
        {
        }

        /// <summary>
        /// Per-pixel source: pixel i is read from outputMap at activeKeywords + i and blended into
        /// namesAvailable at captionCache + i, gated by activeHandler[parentColor + i]. All offsets
        /// count whole elements, so for these int buffers they are pixel offsets. Both int buffers
        /// hold alpha in bits 24–31, with red, green and blue below it.
        /// </summary>
        internal override void TestAspect(int[] namesAvailable, int captionCache, int namesID, int[] outputMap, int activeKeywords, byte[] activeHandler, int parentColor)
        {
            // unchecked makes the narrowing byte casts truncate rather than throw, even when the
            // build enables overflow checking.
            unchecked
            {
                for (int i = 0; i < namesID; ++i)
                {
                    // A zero coverage byte leaves the destination pixel exactly as it was, and the
                    // source pixel is not read at all.
                    if (activeHandler[parentColor + i] != 0)
                    {
                        byte br = (byte)((outputMap[activeKeywords + i] >> 24) & 0xFF);
                        byte rp = (byte)((outputMap[activeKeywords + i] >> 16) & 0xFF);
                        byte gp = (byte)((outputMap[activeKeywords + i] >> 8) & 0xFF);
                        byte bp = (byte)((outputMap[activeKeywords + i] >> 0) & 0xFF);

                        // Full coverage (255) skips the scaling so that an opaque source alpha
                        // stays exactly 255. Otherwise alpha becomes (alpha * coverage + 255) >>
                        // 8: alpha 200 at coverage 128 gives (25600 + 255) >> 8 = 100. Only alpha
                        // is scaled here; the colour channels keep their stored values.
                        if (activeHandler[parentColor + i] < 255)
                        {
                            br = (byte)((br * activeHandler[parentColor + i] + 255) >> 8);
                        }

                        // If the scaled alpha rounds down to zero nothing is written, which also
                        // guarantees that the division by br in the blend below never sees zero.
                        if (br != 0)
                        {
                            byte ad = (byte)((namesAvailable[captionCache + i] >> 24) & 0xFF);
                            byte rd = (byte)((namesAvailable[captionCache + i] >> 16) & 0xFF);
                            byte gd = (byte)((namesAvailable[captionCache + i] >> 8) & 0xFF);
                            byte bd = (byte)((namesAvailable[captionCache + i] >> 0) & 0xFF);

                            // ad1 and br1 are the complements 255 − alpha, weighting the part of
                            // each layer that the other layer does not cover.
                            byte ad1 = (byte)(0xFF - ad);
                            byte br1 = (byte)(0xFF - br);

                            int f_rd_br = (rd * br);
                            int f_gd_br = (gd * br);
                            int f_bd_br = (bd * br);

                            int f_rp_ad = (rp * ad);
                            int f_gp_ad = (gp * ad);
                            int f_bp_ad = (bp * ad);

                            int f_br_ad = (br * ad);

                            // Per channel: when source·dstAlpha + dest·srcAlpha reaches
                            // srcAlpha·dstAlpha, the result saturates to srcAlpha·dstAlpha plus
                            // the uncovered terms; otherwise dest·srcAlpha is divided by 255 −
                            // 256·source/srcAlpha. The second branch with ad > 0 implies rp < br,
                            // so that divisor is at least 1, and with ad = 0 the test always
                            // holds. Example, ad = br = 255, rd = 100, rp = 64: 16320 + 25500 <
                            // 65025, the divisor is 255 − 64 = 191, and 25500 / 191 = 133, so red
                            // becomes 133.
                            rd = (byte)((f_rp_ad + f_rd_br >= f_br_ad) ? (f_br_ad + rp * ad1 + rd * br1 + 0xFF) / 0x100 : f_rd_br / (0xFF - (rp << 8) / br) + (rp * ad1 + rd * br1 + 0xFF) / 0x100);
                            gd = (byte)((f_gp_ad + f_gd_br >= f_br_ad) ? (f_br_ad + gp * ad1 + gd * br1 + 0xFF) / 0x100 : f_gd_br / (0xFF - (gp << 8) / br) + (gp * ad1 + gd * br1 + 0xFF) / 0x100);
                            bd = (byte)((f_bp_ad + f_bd_br >= f_br_ad) ? (f_br_ad + bp * ad1 + bd * br1 + 0xFF) / 0x100 : f_bd_br / (0xFF - (bp << 8) / br) + (bp * ad1 + bd * br1 + 0xFF) / 0x100);

                            // Result alpha is the union srcAlpha + dstAlpha − srcAlpha·dstAlpha,
                            // with the product rounded up; br = ad = 128 gives 128 + 128 − (16384
                            // + 255) / 256 = 192. It never falls below the old destination alpha.
                            ad = (byte)(br + ad - (br * ad + 0xFF) / 0x100);

                            // Repacks in the same ARGB layout it was read from; an alpha of 128 or
                            // more lands in the sign bit, so the stored int is negative.
                            namesAvailable[captionCache + i] = ((ad << 24) + (rd << 16) + (gd << 8) + bd);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Single-colour form: outputMap is one packed ARGB colour blended into every pixel,
        /// activeKeywords is the coverage array and activeHandler is its offset, so the parameter
        /// roles differ from the per-pixel overload above.
        /// </summary>
        internal override void TestAspect(int[] namesAvailable, int captionCache, int namesID, int outputMap, byte[] activeKeywords, int activeHandler)
        {
            unchecked
            {
                for (int i = 0; i < namesID; ++i)
                {
                    if (activeKeywords[activeHandler + i] != 0)
                    {
                        // The colour is unpacked afresh for each pixel because the coverage
                        // scaling below overwrites br.
                        byte br = (byte)((outputMap >> 24) & 0xFF);
                        byte rp = (byte)((outputMap >> 16) & 0xFF);
                        byte gp = (byte)((outputMap >> 8) & 0xFF);
                        byte bp = (byte)((outputMap >> 0) & 0xFF);

                        if (activeKeywords[activeHandler + i] < 255)
                        {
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

                            int f_rd_br = (rd * br);
                            int f_gd_br = (gd * br);
                            int f_bd_br = (bd * br);

                            int f_rp_ad = (rp * ad);
                            int f_gp_ad = (gp * ad);
                            int f_bp_ad = (bp * ad);

                            int f_br_ad = (br * ad);

                            // Same per-channel branch as in the per-pixel int overload; only the
                            // source channels come from the single colour.
                            rd = (byte)((f_rp_ad + f_rd_br >= f_br_ad) ? (f_br_ad + rp * ad1 + rd * br1 + 0xFF) / 0x100 : f_rd_br / (0xFF - (rp << 8) / br) + (rp * ad1 + rd * br1 + 0xFF) / 0x100);
                            gd = (byte)((f_gp_ad + f_gd_br >= f_br_ad) ? (f_br_ad + gp * ad1 + gd * br1 + 0xFF) / 0x100 : f_gd_br / (0xFF - (gp << 8) / br) + (gp * ad1 + gd * br1 + 0xFF) / 0x100);
                            bd = (byte)((f_bp_ad + f_bd_br >= f_br_ad) ? (f_br_ad + bp * ad1 + bd * br1 + 0xFF) / 0x100 : f_bd_br / (0xFF - (bp << 8) / br) + (bp * ad1 + bd * br1 + 0xFF) / 0x100);

                            ad = (byte)(br + ad - (br * ad + 0xFF) / 0x100);

                            namesAvailable[captionCache + i] = ((ad << 24) + (rd << 16) + (gd << 8) + bd);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Byte form with four bytes per pixel, in red, green, blue, alpha order, for both buffers.
        /// captionCache and activeKeywords are byte offsets, while parentColor + i indexes one
        /// coverage byte per pixel.
        /// </summary>
        internal override void TestAspect(byte[] namesAvailable, int captionCache, int namesID, byte[] outputMap, int activeKeywords, byte[] activeHandler, int parentColor)
        {
            unchecked
            {
                for (int i = 0; i < namesID; ++i)
                {
                    if (activeHandler[parentColor + i] != 0)
                    {
                        // Unlike the packed ints, alpha here is the last byte of each source
                        // pixel.
                        byte rp = outputMap[activeKeywords + 4 * i + 0];
                        byte gp = outputMap[activeKeywords + 4 * i + 1];
                        byte bp = outputMap[activeKeywords + 4 * i + 2];
                        byte br = outputMap[activeKeywords + 4 * i + 3];

                        if (activeHandler[parentColor + i] < 255)
                        {
                            br = (byte)((br * activeHandler[parentColor + i] + 255) >> 8);
                        }

                        if (br != 0)
                        {
                            // Destination pixel i starts at captionCache + 4 * i; all four bytes
                            // are read before any of them is rewritten.
                            byte rd = namesAvailable[captionCache + 4 * i + 0];
                            byte gd = namesAvailable[captionCache + 4 * i + 1];
                            byte bd = namesAvailable[captionCache + 4 * i + 2];
                            byte ad = namesAvailable[captionCache + 4 * i + 3];

                            byte ad1 = (byte)(0xFF - ad);
                            byte br1 = (byte)(0xFF - br);

                            int f_rd_br = (rd * br);
                            int f_gd_br = (gd * br);
                            int f_bd_br = (bd * br);

                            int f_rp_ad = (rp * ad);
                            int f_gp_ad = (gp * ad);
                            int f_bp_ad = (bp * ad);

                            int f_br_ad = (br * ad);

                            // Same arithmetic as the int overloads, so equal channel values blend
                            // to equal results in either layout.
                            rd = (byte)((f_rp_ad + f_rd_br >= f_br_ad) ? (f_br_ad + rp * ad1 + rd * br1 + 0xFF) / 0x100 : f_rd_br / (0xFF - (rp << 8) / br) + (rp * ad1 + rd * br1 + 0xFF) / 0x100);
                            gd = (byte)((f_gp_ad + f_gd_br >= f_br_ad) ? (f_br_ad + gp * ad1 + gd * br1 + 0xFF) / 0x100 : f_gd_br / (0xFF - (gp << 8) / br) + (gp * ad1 + gd * br1 + 0xFF) / 0x100);
                            bd = (byte)((f_bp_ad + f_bd_br >= f_br_ad) ? (f_br_ad + bp * ad1 + bd * br1 + 0xFF) / 0x100 : f_bd_br / (0xFF - (bp << 8) / br) + (bp * ad1 + bd * br1 + 0xFF) / 0x100);

                            ad = (byte)(br + ad - (br * ad + 0xFF) / 0x100);

                            // Alpha is written back to byte 3, so a later call over the same pixel
                            // sees the grown coverage.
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
        /// Single packed ARGB colour into a four-byte RGBA destination: the colour keeps its alpha
        /// in the top byte even though the destination stores alpha last.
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

                            int f_rd_br = (rd * br);
                            int f_gd_br = (gd * br);
                            int f_bd_br = (bd * br);

                            int f_rp_ad = (rp * ad);
                            int f_gp_ad = (gp * ad);
                            int f_bp_ad = (bp * ad);

                            int f_br_ad = (br * ad);

                            rd = (byte)((f_rp_ad + f_rd_br >= f_br_ad) ? (f_br_ad + rp * ad1 + rd * br1 + 0xFF) / 0x100 : f_rd_br / (0xFF - (rp << 8) / br) + (rp * ad1 + rd * br1 + 0xFF) / 0x100);
                            gd = (byte)((f_gp_ad + f_gd_br >= f_br_ad) ? (f_br_ad + gp * ad1 + gd * br1 + 0xFF) / 0x100 : f_gd_br / (0xFF - (gp << 8) / br) + (gp * ad1 + gd * br1 + 0xFF) / 0x100);
                            bd = (byte)((f_bp_ad + f_bd_br >= f_br_ad) ? (f_br_ad + bp * ad1 + bd * br1 + 0xFF) / 0x100 : f_bd_br / (0xFF - (bp << 8) / br) + (bp * ad1 + bd * br1 + 0xFF) / 0x100);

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
        /// Three-byte RGB destination with no alpha channel, fed by four-byte RGBA source pixels;
        /// the destination is treated as fully opaque.
        /// </summary>
        internal override void UpdateXmlFile(byte[] namesAvailable, int captionCache, int namesID, byte[] outputMap, int activeKeywords, byte[] activeHandler, int parentColor)
        {
            unchecked
            {
                // With ad fixed at 255, ad1 is 0, so the source·(1 − dstAlpha) terms drop out and
                // the branch test becomes 255·source + dest·srcAlpha ≥ 255·srcAlpha. No alpha is
                // written back because the destination has none.
                byte ad = 0xFF;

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
                            br = (byte)((br * activeHandler[parentColor + i] + 255) >> 8);
                        }

                        if (br != 0)
                        {
                            // The destination stride is three bytes per pixel against four for the
                            // source, so the two offsets advance at different rates.
                            byte rd = namesAvailable[captionCache + 3 * i + 0];
                            byte gd = namesAvailable[captionCache + 3 * i + 1];
                            byte bd = namesAvailable[captionCache + 3 * i + 2];

                            byte ad1 = (byte)(0xFF - ad);
                            byte br1 = (byte)(0xFF - br);

                            int f_rd_br = (rd * br);
                            int f_gd_br = (gd * br);
                            int f_bd_br = (bd * br);

                            int f_rp_ad = (rp * ad);
                            int f_gp_ad = (gp * ad);
                            int f_bp_ad = (bp * ad);

                            int f_br_ad = (br * ad);

                            rd = (byte)((f_rp_ad + f_rd_br >= f_br_ad) ? (f_br_ad + rp * ad1 + rd * br1 + 0xFF) / 0x100 : f_rd_br / (0xFF - (rp << 8) / br) + (rp * ad1 + rd * br1 + 0xFF) / 0x100);
                            gd = (byte)((f_gp_ad + f_gd_br >= f_br_ad) ? (f_br_ad + gp * ad1 + gd * br1 + 0xFF) / 0x100 : f_gd_br / (0xFF - (gp << 8) / br) + (gp * ad1 + gd * br1 + 0xFF) / 0x100);
                            // bp * 0x100 equals the bp << 8 used for the other channels, so blue
                            // follows the same rule.
                            bd = (byte)((f_bp_ad + f_bd_br >= f_br_ad) ? (f_br_ad + bp * ad1 + bd * br1 + 0xFF) / 0x100 : f_bd_br / (0xFF - (bp * 0x100) / br) + (bp * ad1 + bd * br1 + 0xFF) / 0x100);

                            namesAvailable[captionCache + 3 * i + 0] = rd;
                            namesAvailable[captionCache + 3 * i + 1] = gd;
                            namesAvailable[captionCache + 3 * i + 2] = bd;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Single packed ARGB colour into the three-byte RGB destination, with the coverage array
        /// in activeKeywords starting at activeHandler.
        /// </summary>
        internal override void UpdateXmlFile(byte[] namesAvailable, int captionCache, int namesID, int outputMap, byte[] activeKeywords, int activeHandler)
        {
            unchecked
            {
                byte ad = 0xFF;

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
                            br = (byte)((br * activeKeywords[activeHandler + i] + 255) >> 8);
                        }

                        if (br != 0)
                        {
                            byte rd = namesAvailable[captionCache + 3 * i + 0];
                            byte gd = namesAvailable[captionCache + 3 * i + 1];
                            byte bd = namesAvailable[captionCache + 3 * i + 2];

                            byte ad1 = (byte)(0xFF - ad);
                            byte br1 = (byte)(0xFF - br);

                            int f_rd_br = (rd * br);
                            int f_gd_br = (gd * br);
                            int f_bd_br = (bd * br);

                            int f_rp_ad = (rp * ad);
                            int f_gp_ad = (gp * ad);
                            int f_bp_ad = (bp * ad);

                            int f_br_ad = (br * ad);

                            // Example with the opaque destination: br = 255, rp = 200, rd = 100
                            // passes the test (51000 + 25500 ≥ 65025) and gives (65025 + 255) /
                            // 256 = 255.
                            rd = (byte)((f_rp_ad + f_rd_br >= f_br_ad) ? (f_br_ad + rp * ad1 + rd * br1 + 0xFF) / 0x100 : f_rd_br / (0xFF - (rp << 8) / br) + (rp * ad1 + rd * br1 + 0xFF) / 0x100);
                            gd = (byte)((f_gp_ad + f_gd_br >= f_br_ad) ? (f_br_ad + gp * ad1 + gd * br1 + 0xFF) / 0x100 : f_gd_br / (0xFF - (gp << 8) / br) + (gp * ad1 + gd * br1 + 0xFF) / 0x100);
                            bd = (byte)((f_bp_ad + f_bd_br >= f_br_ad) ? (f_br_ad + bp * ad1 + bd * br1 + 0xFF) / 0x100 : f_bd_br / (0xFF - (bp << 8) / br) + (bp * ad1 + bd * br1 + 0xFF) / 0x100);

                            namesAvailable[captionCache + 3 * i + 0] = rd;
                            namesAvailable[captionCache + 3 * i + 1] = gd;
                            namesAvailable[captionCache + 3 * i + 2] = bd;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Single-channel destination of one byte per pixel, blended with source pixels of two
        /// bytes each, a value followed by its alpha. The destination is treated as opaque, as in
        /// the RGB overloads.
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
                        // The destination stride is one byte and the source stride two, so
                        // captionCache + i and activeKeywords + 2 * i address the same pixel.
                        byte rd = namesAvailable[captionCache + i];

                        byte rp = outputMap[activeKeywords + 2 * i + 0];
                        byte bp = outputMap[activeKeywords + 2 * i + 1];

                        // The second source byte is the alpha; bp is only an alias for it and is
                        // never used as a colour.
                        byte br = bp;

                        if (activeHandler[parentColor + i] < 255)
                        {
                            br = (byte)((br * activeHandler[parentColor + i] + 255) >> 8);
                        }

                        if (br != 0)
                        {

                            byte ad1 = (byte)(0xFF - ad);
                            byte br1 = (byte)(0xFF - br);

                            int f_rd_br = (rd * br);
                            int f_rp_ad = (rp * ad);
                            int f_br_ad = (br * ad);

                            // Same per-channel rule as the colour overloads with ad = 255, so the
                            // source·(1 − dstAlpha) term is zero.
                            rd = (byte)((f_rp_ad + f_rd_br >= f_br_ad) ? (f_br_ad + rp * ad1 + rd * br1 + 0xFF) / 0x100 : f_rd_br / (0xFF - (rp << 8) / br) + (rp * ad1 + rd * br1 + 0xFF) / 0x100);

                            namesAvailable[captionCache + i] = rd;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Single grey colour: the value sits in bits 0–7 of outputMap and its alpha in bits 8–15,
        /// so value 192 with alpha 128 is passed as 128 · 256 + 192. Bits above 15 are ignored.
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
                        
                        // This packing starts from the low byte, so an ARGB colour passed here
                        // would be read with blue as the value and green as the alpha.
                        byte rp = (byte)((outputMap >> 0) & 0xFF);
                        byte bp = (byte)((outputMap >> 8) & 0xFF);

                        byte br = bp;

                        if (activeKeywords[activeHandler + i] < 255)
                        {
                            br = (byte)((br * activeKeywords[activeHandler + i] + 255) >> 8);
                        }

                        if (br != 0)
                        {

                            byte ad1 = (byte)(0xFF - ad);
                            byte br1 = (byte)(0xFF - br);

                            int f_rd_br = (rd * br);
                            int f_rp_ad = (rp * ad);
                            int f_br_ad = (br * ad);

                            // The value is used unscaled and only the alpha is scaled, as in every
                            // overload of this class.
                            rd = (byte)((f_rp_ad + f_rd_br >= f_br_ad) ? (f_br_ad + rp * ad1 + rd * br1 + 0xFF) / 0x100 : f_rd_br / (0xFF - (rp << 8) / br) + (rp * ad1 + rd * br1 + 0xFF) / 0x100);

                            namesAvailable[captionCache + i] = rd;
                        }
                    }
                }
            }
        }
    }
}
