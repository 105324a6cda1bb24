/*
 * Composites source pixels onto a destination span in place with the overlay blend in
 * premultiplied form: per channel it takes a doubled product when twice the destination color is
 * below the destination alpha, otherwise a screen term, plus the complements Sc·(255−Da) and
 * Dc·(255−Sa). Parameters and layouts follow NodeTree: packed ARGB ints and RGBA bytes
 * un-premultiply by the union alpha, while the RGB and single-byte forms hold destination alpha at
 * 255 and write color only. Four-channel forms scale only source alpha by coverage; RGB and
 * single-byte forms premultiply first, then scale color and alpha.
 */
using CoreGraphics;

namespace MivaFen.Render.Xamarin.iOS
{
    /// <summary>
    /// Overrides the ShowTemplate, SplitPlugin and UncheckBookmark routines of ActionStack; the
    /// constructor only runs the base constructor.
    /// </summary>
    class PaneFactory : ActionStack
    {
        public PaneFactory() : base()
        {
        }

        /// <summary>
        /// Per-pixel packed overlay: same arrays, offsets and ARGB bit layout as NodeTree's
        /// matching overload, with only the channel formula changed; the stored int is
        /// non-premultiplied.
        /// </summary>
        internal override void ShowTemplate(int[] activeNames, int colorHeader, int versionSet, int[] idCount, int previousKeywords, byte[] logInitialized, int variablePosition)
        {
            byte a, r, g, b;
            byte sa, sr, sg, sb, da, dr, dg, db;

            for (var x = 0; x < versionSet; x++)
            {
                if (logInitialized[variablePosition + x] != 0)
                {
                    sa = (byte)((idCount[previousKeywords + x] >> 24) & 0xff);
                    sr = (byte)((idCount[previousKeywords + x] >> 16) & 0xff);
                    sg = (byte)((idCount[previousKeywords + x] >> 8) & 0xff);
                    sb = (byte)(idCount[previousKeywords + x] & 0xff);
                    // Coverage below 255 scales only the alpha here; the color is then
                    // premultiplied by the scaled alpha, so coverage still reaches the color.
                    if (logInitialized[variablePosition + x] < 255)
                    {
                        sa = (byte)((sa * logInitialized[variablePosition + x] + 0xff) >> 8);
                    }
                    if (sa != 0)
                    {
                        sr = (byte)((sr * sa + 0xff) >> 8);
                        sg = (byte)((sg * sa + 0xff) >> 8);
                        sb = (byte)((sb * sa + 0xff) >> 8);

                        da = (byte)((activeNames[colorHeader + x] >> 24) & 0xff);
                        dr = (byte)((activeNames[colorHeader + x] >> 16) & 0xff);
                        dg = (byte)((activeNames[colorHeader + x] >> 8) & 0xff);
                        db = (byte)(activeNames[colorHeader + x] & 0xff);
                        var dar = (byte)((dr * da + 0xff) >> 8);
                        var dag = (byte)((dg * da + 0xff) >> 8);
                        var dab = (byte)((db * da + 0xff) >> 8);

                        // Twice each premultiplied destination channel, compared with da to pick
                        // the branch; da2 is twice dar, not twice da.
                        var da2 = 2 * dar;
                        var dag2 = 2 * dag;
                        var dab2 = 2 * dab;

                        var invSA = (byte)(0xff - da);
                        var invSRC = (byte)(0xff - sa);
                        // Multiply branch when the premultiplied destination is below half its alpha.
                        // Otherwise screen is expanded as sr*(255+da) + dar*(255+sa) - 2*dar*sr -
                        // da*sa. The screen branch can go negative in intermediate terms but is
                        // within 0..65535 before the shift for valid inputs.
                        r = (byte)((da2 < da ? sr * da2 + sr * invSA + dar * invSRC :
                                              sr * (0xff + da) + dar * (0xff + sa) - da2 * sr - da * sa + 0xff) >> 8);
                        // Opaque example: dag 100 gives dag2 200 < 255, so sg 200 yields 200·200 =
                        // 40000, >> 8 = 156; dag 200 gives 400, so the screen side yields 102000 +
                        // 102000 − 80000 − 65025 + 255 = 59230, >> 8 = 231.
                        g = (byte)((dag2 < da ? sg * dag2 + sg * invSA + dag * invSRC :
                                                 sg * (0xff + da) + dag * (0xff + sa) - dag2 * sg - da * sa + 0xff) >> 8);
                        b = (byte)((dab2 < da ? sb * dab2 + sb * invSA + dab * invSRC :
                                                 sb * (0xff + da) + dab * (0xff + sa) - dab2 * sb - da * sa + 0xff) >> 8);
                        // Union alpha as in NodeTree; it is at least sa, so the divisions below
                        // never see zero.
                        a = (byte)(sa + da - ((sa * da + 0xff) >> 8));
                        // Back to straight color with rounding by a/2, capped at 255 by Min.
                        r = (byte)System.Math.Min(0xff, (r * 0xff + a / 2) / a);
                        g = (byte)System.Math.Min(0xff, (g * 0xff + a / 2) / a);
                        b = (byte)System.Math.Min(0xff, (b * 0xff + a / 2) / a);

                        // Packed as alpha, red, green, blue from the high byte down.
                        activeNames[colorHeader + x] = (a << 24) + (r << 16) + (g << 8) + b;
                    }
                }
            }
        }

        /// <summary>
        /// Solid-color packed overlay: idCount is the single color, its red, green and blue
        /// unpacked once before the loop; coverage comes from previousKeywords at logInitialized.
        /// </summary>
        internal override void ShowTemplate(int[] activeNames, int colorHeader, int versionSet, int idCount, byte[] previousKeywords, int logInitialized)
        {
            byte a, r, g, b;
            byte sa, sr, sg, sb, da, dr, dg, db;

            int sri = (idCount >> 16) & 0xff;
            int sgi = (idCount >> 8) & 0xff;
            int sbi = idCount & 0xff;
            for (var x = 0; x < versionSet; x++)
            {
                if (previousKeywords[logInitialized + x] != 0)
                {
                    // Alpha is taken afresh each pixel because the coverage step overwrites sa.
                    sa = (byte)((idCount >> 24) & 0xff);
                    if (previousKeywords[logInitialized + x] < 255)
                    {
                        sa = (byte)((sa * previousKeywords[logInitialized + x] + 0xff) >> 8);
                    }
                    if (sa != 0)
                    {
                        sr = (byte)((sri * sa + 0xff) >> 8);
                        sg = (byte)((sgi * sa + 0xff) >> 8);
                        sb = (byte)((sbi * sa + 0xff) >> 8);

                        da = (byte)((activeNames[colorHeader + x] >> 24) & 0xff);
                        dr = (byte)((activeNames[colorHeader + x] >> 16) & 0xff);
                        dg = (byte)((activeNames[colorHeader + x] >> 8) & 0xff);
                        db = (byte)(activeNames[colorHeader + x] & 0xff);
                        var dar = (byte)((dr * da + 0xff) >> 8);
                        var dag = (byte)((dg * da + 0xff) >> 8);
                        var dab = (byte)((db * da + 0xff) >> 8);

                        // Branch selectors, as in the per-pixel overload: doubled premultiplied
                        // destination channels tested against da.
                        var da2 = 2 * dar;
                        var dag2 = 2 * dag;
                        var dab2 = 2 * dab;

                        var invSA = (byte)(0xff - da);
                        var invSRC = (byte)(0xff - sa);
                        r = (byte)((da2 < da ? sr * da2 + sr * invSA + dar * invSRC :
                                              sr * (0xff + da) + dar * (0xff + sa) - da2 * sr - da * sa + 0xff) >> 8);
                        g = (byte)((dag2 < da ? sg * dag2 + sg * invSA + dag * invSRC :
                                                 sg * (0xff + da) + dag * (0xff + sa) - dag2 * sg - da * sa + 0xff) >> 8);
                        b = (byte)((dab2 < da ? sb * dab2 + sb * invSA + dab * invSRC :
                                                 sb * (0xff + da) + dab * (0xff + sa) - dab2 * sb - da * sa + 0xff) >> 8);
                        // Union alpha; a is at least sa, which is nonzero here, so the division
                        // below is defined.
                        a = (byte)(sa + da - ((sa * da + 0xff) >> 8));
                        r = (byte)System.Math.Min(0xff, (r * 0xff + a / 2) / a);
                        g = (byte)System.Math.Min(0xff, (g * 0xff + a / 2) / a);
                        b = (byte)System.Math.Min(0xff, (b * 0xff + a / 2) / a);

                        activeNames[colorHeader + x] = (a << 24) + (r << 16) + (g << 8) + b;
                    }
                }
            }
        }

        /// <summary>
        /// RGBA byte overlay: four bytes per pixel in red, green, blue, alpha order on both sides,
        /// with one coverage byte per pixel.
        /// </summary>
        internal override void ShowTemplate(byte[] activeNames, int colorHeader, int versionSet, byte[] idCount, int previousKeywords, byte[] logInitialized, int variablePosition)
        {
            byte a, r, g, b;
            byte sa, sr, sg, sb, da, dr, dg, db;

            for (var x = 0; x < versionSet; x++)
            {
                if (logInitialized[variablePosition + x] != 0)
                {
                    sr = idCount[previousKeywords + x * 4];
                    sg = idCount[previousKeywords + x * 4 + 1];
                    sb = idCount[previousKeywords + x * 4 + 2];
                    sa = idCount[previousKeywords + x * 4 + 3];
                    if (logInitialized[variablePosition + x] < 255)
                    {
                        sa = (byte)((sa * logInitialized[variablePosition + x] + 0xff) >> 8);
                    }
                    if (sa != 0)
                    {
                        sr = (byte)((sr * sa + 0xff) >> 8);
                        sg = (byte)((sg * sa + 0xff) >> 8);
                        sb = (byte)((sb * sa + 0xff) >> 8);

                        // Destination alpha is the fourth byte; the branch test below compares
                        // doubled premultiplied color with it.
                        dr = activeNames[colorHeader + 4 * x];
                        dg = activeNames[colorHeader + 4 * x + 1];
                        db = activeNames[colorHeader + 4 * x + 2];
                        da = activeNames[colorHeader + 4 * x + 3];
                        var dar = (byte)((dr * da + 0xff) >> 8);
                        var dag = (byte)((dg * da + 0xff) >> 8);
                        var dab = (byte)((db * da + 0xff) >> 8);

                        var da2 = 2 * dar;
                        var dag2 = 2 * dag;
                        var dab2 = 2 * dab;

                        var invSA = (byte)(0xff - da);
                        var invSRC = (byte)(0xff - sa);
                        r = (byte)((da2 < da ? sr * da2 + sr * invSA + dar * invSRC :
                                              sr * (0xff + da) + dar * (0xff + sa) - da2 * sr - da * sa + 0xff) >> 8);
                        g = (byte)((dag2 < da ? sg * dag2 + sg * invSA + dag * invSRC :
                                                 sg * (0xff + da) + dag * (0xff + sa) - dag2 * sg - da * sa + 0xff) >> 8);
                        b = (byte)((dab2 < da ? sb * dab2 + sb * invSA + dab * invSRC :
                                                 sb * (0xff + da) + dab * (0xff + sa) - dab2 * sb - da * sa + 0xff) >> 8);
                        a = (byte)(sa + da - ((sa * da + 0xff) >> 8));
                        r = (byte)System.Math.Min(0xff, (r * 0xff + a / 2) / a);
                        g = (byte)System.Math.Min(0xff, (g * 0xff + a / 2) / a);
                        b = (byte)System.Math.Min(0xff, (b * 0xff + a / 2) / a);

                        // Written back non-premultiplied in the order it was read.
                        activeNames[colorHeader + x * 4] = r;
                        activeNames[colorHeader + x * 4 + 1] = g;
                        activeNames[colorHeader + x * 4 + 2] = b;
                        activeNames[colorHeader + x * 4 + 3] = a;
                    }
                }
            }
        }

        /// <summary>
        /// Solid color into RGBA bytes: the packed ARGB int is spread into the destination's red,
        /// green, blue, alpha byte order.
        /// </summary>
        internal override void ShowTemplate(byte[] activeNames, int colorHeader, int versionSet, int idCount, byte[] previousKeywords, int logInitialized)
        {
            byte a, r, g, b;
            byte sa, sr, sg, sb, da, dr, dg, db;

            int sri = (idCount >> 16) & 0xff;
            int sgi = (idCount >> 8) & 0xff;
            int sbi = idCount & 0xff;
            for (var x = 0; x < versionSet; x++)
            {
                if (previousKeywords[logInitialized + x] != 0)
                {
                    // Re-read each pixel; the coverage step below overwrites it.
                    sa = (byte)((idCount >> 24) & 0xff);
                    if (previousKeywords[logInitialized + x] < 255)
                    {
                        sa = (byte)((sa * previousKeywords[logInitialized + x] + 0xff) >> 8);
                    }
                    if (sa != 0)
                    {
                        sr = (byte)((sri * sa + 0xff) >> 8);
                        sg = (byte)((sgi * sa + 0xff) >> 8);
                        sb = (byte)((sbi * sa + 0xff) >> 8);

                        dr = activeNames[colorHeader + x * 4];
                        dg = activeNames[colorHeader + x * 4 + 1];
                        db = activeNames[colorHeader + x * 4 + 2];
                        da = activeNames[colorHeader + x * 4 + 3];
                        var dar = (byte)((dr * da + 0xff) >> 8);
                        var dag = (byte)((dg * da + 0xff) >> 8);
                        var dab = (byte)((db * da + 0xff) >> 8);

                        var da2 = 2 * dar;
                        var dag2 = 2 * dag;
                        var dab2 = 2 * dab;

                        var invSA = (byte)(0xff - da);
                        var invSRC = (byte)(0xff - sa);
                        r = (byte)((da2 < da ? sr * da2 + sr * invSA + dar * invSRC :
                                              sr * (0xff + da) + dar * (0xff + sa) - da2 * sr - da * sa + 0xff) >> 8);
                        g = (byte)((dag2 < da ? sg * dag2 + sg * invSA + dag * invSRC :
                                                 sg * (0xff + da) + dag * (0xff + sa) - dag2 * sg - da * sa + 0xff) >> 8);
                        b = (byte)((dab2 < da ? sb * dab2 + sb * invSA + dab * invSRC :
                                                 sb * (0xff + da) + dab * (0xff + sa) - dab2 * sb - da * sa + 0xff) >> 8);
                        a = (byte)(sa + da - ((sa * da + 0xff) >> 8));
                        r = (byte)System.Math.Min(0xff, (r * 0xff + a / 2) / a);
                        g = (byte)System.Math.Min(0xff, (g * 0xff + a / 2) / a);
                        b = (byte)System.Math.Min(0xff, (b * 0xff + a / 2) / a);

                        activeNames[colorHeader + x * 4] = r;
                        activeNames[colorHeader + x * 4 + 1] = g;
                        activeNames[colorHeader + x * 4 + 2] = b;
                        activeNames[colorHeader + x * 4 + 3] = a;
                    }
                }
            }
        }

        /// <summary>
        /// RGB overlay with destination alpha fixed at 255. Color is premultiplied by alpha, and
        /// the mask scales all four channels, so the source stays premultiplied.
        /// </summary>
        internal override void SplitPlugin(byte[] activeNames, int colorHeader, int versionSet, byte[] idCount, int previousKeywords, byte[] logInitialized, int variablePosition)
        {
            byte da = 0xff;  // destination alpha.
            byte r, g, b;
            byte sa, sr, sg, sb;
            byte dr, dg, db;

            for (var x = 0; x < versionSet; x++)
            {
                if (logInitialized[variablePosition + x] != 0)
                {
                    sr = idCount[previousKeywords + x * 4];
                    sg = idCount[previousKeywords + x * 4 + 1];
                    sb = idCount[previousKeywords + x * 4 + 2];
                    sa = idCount[previousKeywords + x * 4 + 3];
                    // Premultiplies with the unmasked alpha first; coverage then scales color and
                    // alpha together. E.g. red 200 at alpha 255 with coverage 128: premultiplied
                    // red stays 200, then red becomes (200·128 + 255) >> 8 = 100 and alpha
                    // (255·128 + 255) >> 8 = 128.
                    sr = (byte)((sr * sa + 0xff) >> 8);
                    sg = (byte)((sg * sa + 0xff) >> 8);
                    sb = (byte)((sb * sa + 0xff) >> 8);
                    if (logInitialized[variablePosition + x] < 255)
                    {
                        sr = (byte)((sr * logInitialized[variablePosition + x] + 0xff) >> 8);
                        sg = (byte)((sg * logInitialized[variablePosition + x] + 0xff) >> 8);
                        sb = (byte)((sb * logInitialized[variablePosition + x] + 0xff) >> 8);
                        sa = (byte)((sa * logInitialized[variablePosition + x] + 0xff) >> 8);
                    }
                    // Only a source alpha of 0 skips the pixel here; coverage never turns a
                    // nonzero alpha into 0, because the rounding adds 255 before the shift.
                    if (sa != 0)
                    {
                        // Raw destination bytes serve directly as premultiplied color since da is
                        // 255.
                        dr = activeNames[colorHeader + x * 3];
                        dg = activeNames[colorHeader + x * 3 + 1];
                        db = activeNames[colorHeader + x * 3 + 2];

                        // invSA is 0 because da is 255, so the source-only term drops out.
                        var invSA = (byte)(0xff - da);
                        var invSRC = (byte)(0xff - sa);
                        // sada is sa·255, the Sa·Da term of the screen branch.
                        var sada = (int)(sa * da);
                        // Opaque example: dr 100 (200 < 255) takes the multiply side, 2·200·100 =
                        // 40000, >> 8 = 156 for sr 200; dr 200 takes the screen side, 65025 −
                        // 2·55·55 + 255 = 59230, >> 8 = 231.
                        r = (byte)((2 * dr < da ? 2 * sr * dr + sr * invSA + dr * invSRC : sada - 2 * ((da - dr) * (sa - sr)) + sr * invSA + dr * invSRC + 0xff) >> 8);
                        g = (byte)((2 * dg < da ? 2 * sg * dg + sg * invSA + dg * invSRC : sada - 2 * ((da - dg) * (sa - sg)) + sg * invSA + dg * invSRC + 0xff) >> 8);
                        b = (byte)((2 * db < da ? 2 * sb * db + sb * invSA + db * invSRC : sada - 2 * ((da - db) * (sa - sb)) + sb * invSA + db * invSRC + 0xff) >> 8);

                        // Color only; the RGB layout has no alpha byte to update.
                        activeNames[colorHeader + x * 3] = r;
                        activeNames[colorHeader + x * 3 + 1] = g;
                        activeNames[colorHeader + x * 3 + 2] = b;
                    }
                }
            }
        }

        /// <summary>
        /// Solid color into RGB bytes: unlike the other solid forms, every channel is unpacked
        /// inside the loop, because premultiplying and coverage scaling overwrite sr, sg, sb and sa
        /// for each pixel.
        /// </summary>
        internal override void SplitPlugin(byte[] activeNames, int colorHeader, int versionSet, int idCount, byte[] previousKeywords, int logInitialized)
        {
            byte da = 0xff;  // destination alpha.
            byte r, g, b;
            byte sa, sr, sg, sb;
            byte dr, dg, db;

            for (var x = 0; x < versionSet; x++)
            {
                if (previousKeywords[logInitialized + x] != 0)
                {
                    // The packed color's alpha is in bits 24–31 with red, green and blue below it,
                    // as in the other packed forms.
                    sa = (byte)((idCount >> 24) & 0xff);
                    sr = (byte)((idCount >> 16) & 0xff);
                    sg = (byte)((idCount >> 8) & 0xff);
                    sb = (byte)(idCount & 0xff);
                    sr = (byte)((sr * sa + 0xff) >> 8);
                    sg = (byte)((sg * sa + 0xff) >> 8);
                    sb = (byte)((sb * sa + 0xff) >> 8);
                    if (previousKeywords[logInitialized + x] < 255)
                    {
                        sr = (byte)((sr * previousKeywords[logInitialized + x] + 0xff) >> 8);
                        sg = (byte)((sg * previousKeywords[logInitialized + x] + 0xff) >> 8);
                        sb = (byte)((sb * previousKeywords[logInitialized + x] + 0xff) >> 8);
                        sa = (byte)((sa * previousKeywords[logInitialized + x] + 0xff) >> 8);
                    }
                    if (sa != 0)
                    {
                        dr = activeNames[colorHeader + x * 3];
                        dg = activeNames[colorHeader + x * 3 + 1];
                        db = activeNames[colorHeader + x * 3 + 2];

                        var invSA = (byte)(0xff - da);
                        var invSRC = (byte)(0xff - sa);
                        var sada = (int)(sa * da);
                        r = (byte)((2 * dr < da ? 2 * sr * dr + sr * invSA + dr * invSRC : sada - 2 * ((da - dr) * (sa - sr)) + sr * invSA + dr * invSRC + 0xff) >> 8);
                        g = (byte)((2 * dg < da ? 2 * sg * dg + sg * invSA + dg * invSRC : sada - 2 * ((da - dg) * (sa - sg)) + sg * invSA + dg * invSRC + 0xff) >> 8);
                        b = (byte)((2 * db < da ? 2 * sb * db + sb * invSA + db * invSRC : sada - 2 * ((da - db) * (sa - sb)) + sb * invSA + db * invSRC + 0xff) >> 8);

                        activeNames[colorHeader + x * 3] = r;
                        activeNames[colorHeader + x * 3 + 1] = g;
                        activeNames[colorHeader + x * 3 + 2] = b;
                    }
                }
            }
        }

        /// <summary>
        /// Single-byte overlay: the destination holds one byte per pixel, opaque through da = 255,
        /// and the source two bytes per pixel, value then alpha; as in the RGB form, the source is
        /// premultiplied before coverage scales value and alpha.
        /// </summary>
        internal override void UncheckBookmark(byte[] activeNames, int colorHeader, int versionSet, byte[] idCount, int previousKeywords, byte[] logInitialized, int variablePosition)
        {
            byte da = 0xff;  // destination alpha.
            byte a;
            byte sa, sr;
            byte dr;

            for (var x = 0; x < versionSet; x++)
            {
                if (logInitialized[variablePosition + x] != 0)
                {
                    sr = idCount[previousKeywords + x * 2];
                    sa = idCount[previousKeywords + x * 2 + 1];
                    // Value premultiplied by the unmasked alpha before coverage is applied, as in
                    // SplitPlugin.
                    sr = (byte)((sr * sa + 0xff) >> 8);
                    if (logInitialized[variablePosition + x] < 255)
                    {
                        sr = (byte)((sr * logInitialized[variablePosition + x] + 0xff) >> 8);
                        sa = (byte)((sa * logInitialized[variablePosition + x] + 0xff) >> 8);
                    }
                    if (sa != 0)
                    {
                        dr = activeNames[colorHeader + x];

                        var invSA = (byte)(0xff - da);
                        var invSRC = (byte)(0xff - sa);
                        var sada = (int)(sa * da);
                        // Example: destination 50 (100 < 255) with source value 100 at alpha 255
                        // takes the multiply side: 2·100·50 = 10000, >> 8 = 39.
                        a = (byte)((2 * dr < da ? 2 * sr * dr + sr * invSA + dr * invSRC : sada - 2 * ((da - dr) * (sa - sr)) + sr * invSA + dr * invSRC + 0xff) >> 8);

                        // The variable a holds the blended value and is written as the pixel's
                        // only byte.
                        activeNames[colorHeader + x] = a;
                    }
                }
            }
        }

        /// <summary>
        /// Solid form for one-byte destinations: value in the low byte of idCount, alpha in the
        /// next byte, both re-read each pixel because the coverage step overwrites them.
        /// </summary>
        internal override void UncheckBookmark(byte[] activeNames, int colorHeader, int versionSet, int idCount, byte[] previousKeywords, int logInitialized)
        {
            byte da = 0xff;  // destination alpha.
            byte a;
            byte sa, sr;
            byte dr;

            for (var x =0; x < versionSet; x++)
            {
                if (previousKeywords[logInitialized + x] != 0)
                {
                    sa = (byte)((idCount >> 8) & 0xff);
                    sr = (byte)(idCount & 0xff);
                    sr = (byte)((sr * sa + 0xff) >> 8);
                    if (previousKeywords[logInitialized + x] < 255)
                    {
                        sr = (byte)((sr * previousKeywords[logInitialized + x] + 0xff) >> 8);
                        sa = (byte)((sa * previousKeywords[logInitialized + x] + 0xff) >> 8);
                    }
                    if (sa != 0)
                    {
                        dr = activeNames[colorHeader + x];

                        var invSA = (byte)(0xff - da);
                        var invSRC = (byte)(0xff - sa);
                        var sada = (int)(sa * da);
                        // Same branch choice as the array-source form: 2·dr below 255 selects the
                        // multiply side, otherwise the screen side.
                        a = (byte)((2 * dr < da ? 2 * sr * dr + sr * invSA + dr * invSRC : sada - 2 * ((da - dr) * (sa - sr)) + sr * invSA + dr * invSRC + 0xff) >> 8);

                        activeNames[colorHeader + x] = a;
                    }
                }
            }
        }
    }
}
