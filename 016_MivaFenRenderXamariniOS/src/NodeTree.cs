/*
 * Composites source pixels onto a destination span in place with the lighten blend in
 * premultiplied form: each channel becomes max(Sc·Da, Dc·Sa) + Sc·(255−Da) + Dc·(255−Sa), scaled
 * back to a byte. Every override walks versionSet pixels from the given offsets, skips pixels
 * whose coverage byte is 0, scales source alpha by coverage below 255, premultiplies, blends and
 * writes back. Overloads differ in pixel layout (packed ints, RGBA bytes, RGB bytes with
 * destination alpha held at 255, single bytes, value-plus-alpha byte pairs), each with a per-pixel
 * source array form and a single packed-color form. The class declares no fields, so calls are
 * independent.
 */
using CoreGraphics;
using System;
using System.Linq;

namespace MivaFen.Render.Xamarin.iOS
{
    /// <summary>
    /// Each method here overrides an ActionStack blend routine; the parameterless constructor adds
    /// nothing beyond the base constructor.
    /// </summary>
    class NodeTree : ActionStack
    {
        public NodeTree() : base()
        {
        }

        /// <summary>
        /// Per-pixel packed source: destination ints are in activeNames from colorHeader, source
        /// ints in idCount from previousKeywords, and coverage bytes in logInitialized from
        /// variablePosition, all advancing one element per pixel. The shifts read alpha from bits
        /// 24–31, red 16–23, green 8–15 and blue 0–7, and the stored result is non-premultiplied in
        /// the same layout. Every index from each offset up to offset plus versionSet minus one
        /// must be in range, or the array access throws.
        /// </summary>
        internal override void ShowTemplate(int[] activeNames, int colorHeader, int versionSet, int[] idCount, int previousKeywords, byte[] logInitialized, int variablePosition)
        {
            byte a, r, g, b;
            byte sa, sr, sg, sb, da, dr, dg, db;

            for (var x = 0; x < versionSet; x++)
            {
                // Coverage 0 leaves the destination pixel untouched without reading either color.
                if (logInitialized[variablePosition + x] != 0)
                {
                    sa = (byte)((idCount[previousKeywords + x] >> 24) & 0xff);
                    sr = (byte)((idCount[previousKeywords + x] >> 16) & 0xff);
                    sg = (byte)((idCount[previousKeywords + x] >> 8) & 0xff);
                    sb = (byte)(idCount[previousKeywords + x] & 0xff);
                    // Full coverage (255) keeps the source alpha as read; any smaller value scales
                    // it, e.g. alpha 200 at coverage 128 gives (200·128 + 255) >> 8 = 100.
                    if (logInitialized[variablePosition + x] < 255)
                    {
                        // (v·m + 255) >> 8 stands in for v·m / 255: it keeps 0 at 0 and 255·255 at
                        // 255, so full values are not darkened by shifting by 256 instead of
                        // dividing by 255.
                        sa = (byte)((sa * logInitialized[variablePosition + x] + 0xff) >> 8);
                    }
                    // A masked alpha of 0 leaves the pixel as is; it also keeps the later division
                    // by a from seeing zero.
                    if (sa != 0)
                    {
                        // Premultiplies source color by the masked alpha so both sides are in
                        // premultiplied form before blending; e.g. red 200 at alpha 128 becomes
                        // (25600 + 255) >> 8 = 100.
                        sr = (byte)((sr * sa + 0xff) >> 8);
                        sg = (byte)((sg * sa + 0xff) >> 8);
                        sb = (byte)((sb * sa + 0xff) >> 8);

                        da = (byte)((activeNames[colorHeader + x] >> 24) & 0xff);
                        dr = (byte)((activeNames[colorHeader + x] >> 16) & 0xff);
                        dg = (byte)((activeNames[colorHeader + x] >> 8) & 0xff);
                        db = (byte)(activeNames[colorHeader + x] & 0xff);
                        // Premultiplied destination channels; the raw destination alpha da is
                        // still used below as Da.
                        var dar = (byte)((dr * da + 0xff) >> 8);
                        var dag = (byte)((dg * da + 0xff) >> 8);
                        var dab = (byte)((db * da + 0xff) >> 8);

                        // invSA holds 255 minus the destination alpha and invSRC 255 minus the
                        // source alpha, the two complement weights of the blend.
                        var invSA = (byte)(0xff - da);
                        var invSRC = (byte)(0xff - sa);
                        // The larger cross product keeps whichever premultiplied color is brighter
                        // relative to the other side's alpha, and the complement terms add what
                        // each side shows where the other is transparent. Opaque example: sr 200
                        // over dar 100 gives max(51000, 25500) + 0 + 0 + 255 = 51255, >> 8 = 200.
                        r = (byte)((Math.Max(sr * da, dar * sa) + sr * invSA + dar * invSRC + 0xff) >> 8);
                        g = (byte)((Math.Max(sg * da, dag * sa) + sg * invSA + dag * invSRC + 0xff) >> 8);
                        b = (byte)((Math.Max(sb * da, dab * sa) + sb * invSA + dab * invSRC + 0xff) >> 8);
                        // Union alpha Sa + Da − Sa·Da/255. Because (sa·da + 255) >> 8 never
                        // exceeds da, a is at least sa and so at least 1 here; e.g. sa 128 over da
                        // 128 gives 128 + 128 − 64 = 192.
                        a = (byte)(sa + da - ((sa * da + 0xff) >> 8));
                        // Un-premultiplies with rounding by adding a/2 before dividing, and Min
                        // caps the result at 255; e.g. r 100 with a 192 gives (25500 + 96) / 192 =
                        // 133.
                        r = (byte)System.Math.Min(0xff, (r * 0xff + a / 2) / a);
                        g = (byte)System.Math.Min(0xff, (g * 0xff + a / 2) / a);
                        b = (byte)System.Math.Min(0xff, (b * 0xff + a / 2) / a);

                        // Repacks alpha, red, green, blue from the high byte down; an alpha of 128
                        // or more sets the sign bit, giving a negative int with the intended bit
                        // pattern.
                        activeNames[colorHeader + x] = (a << 24) + (r << 16) + (g << 8) + b;
                    }
                }
            }
        }

        /// <summary>
        /// Solid-color form: idCount is one packed color applied to every pixel, previousKeywords
        /// holds the coverage bytes from logInitialized, and destination ints start at colorHeader.
        /// Red, green and blue are unpacked once before the loop because they do not change between
        /// pixels.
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
                    // Alpha is re-read from the color on every pixel because the coverage step
                    // below overwrites sa; reading it once before the loop would carry one pixel's
                    // masked alpha into the next.
                    sa = (byte)((idCount >> 24) & 0xff);
                    if (previousKeywords[logInitialized + x] < 255)
                    {
                        sa = (byte)((sa * previousKeywords[logInitialized + x] + 0xff) >> 8);
                    }
                    if (sa != 0)
                    {
                        // Premultiplies the hoisted channels by this pixel's masked alpha, so the
                        // same color yields different premultiplied values under different
                        // coverage.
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

                        var invSA = (byte)(0xff - da);
                        var invSRC = (byte)(0xff - sa);
                        r = (byte)((Math.Max(sr * da, dar * sa) + sr * invSA + dar * invSRC + 0xff) >> 8);
                        g = (byte)((Math.Max(sg * da, dag * sa) + sg * invSA + dag * invSRC + 0xff) >> 8);
                        b = (byte)((Math.Max(sb * da, dab * sa) + sb * invSA + dab * invSRC + 0xff) >> 8);
                        // Same union alpha and un-premultiply steps as the per-pixel packed
                        // overload, so the stored int is again non-premultiplied.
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
        /// Byte RGBA form: source and destination each use four bytes per pixel in red, green,
        /// blue, alpha order, at previousKeywords + 4x and colorHeader + 4x, while coverage stays
        /// one byte per pixel at variablePosition + x. The offsets count bytes, not pixels.
        /// </summary>
        internal override void ShowTemplate(byte[] activeNames, int colorHeader, int versionSet, byte[] idCount, int previousKeywords, byte[] logInitialized, int variablePosition)
        {
            byte a, r, g, b;
            byte sa, sr, sg, sb, da, dr, dg, db;

            for (var x = 0; x < versionSet; x++)
            {
                if (logInitialized[variablePosition + x] != 0)
                {
                    // Unlike the packed forms, alpha is the fourth byte here rather than the top
                    // bits of an int.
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

                        dr = activeNames[colorHeader + 4 * x];
                        dg = activeNames[colorHeader + 4 * x + 1];
                        db = activeNames[colorHeader + 4 * x + 2];
                        da = activeNames[colorHeader + 4 * x + 3];
                        var dar = (byte)((dr * da + 0xff) >> 8);
                        var dag = (byte)((dg * da + 0xff) >> 8);
                        var dab = (byte)((db * da + 0xff) >> 8);

                        var invSA = (byte)(0xff - da);
                        var invSRC = (byte)(0xff - sa);
                        r = (byte)((Math.Max(sr * da, dar * sa) + sr * invSA + dar * invSRC + 0xff) >> 8);
                        g = (byte)((Math.Max(sg * da, dag * sa) + sg * invSA + dag * invSRC + 0xff) >> 8);
                        b = (byte)((Math.Max(sb * da, dab * sa) + sb * invSA + dab * invSRC + 0xff) >> 8);
                        // a is at least sa, so it is nonzero for the divisions below.
                        a = (byte)(sa + da - ((sa * da + 0xff) >> 8));
                        r = (byte)System.Math.Min(0xff, (r * 0xff + a / 2) / a);
                        g = (byte)System.Math.Min(0xff, (g * 0xff + a / 2) / a);
                        b = (byte)System.Math.Min(0xff, (b * 0xff + a / 2) / a);

                        // Writes the non-premultiplied result back in the same red, green, blue,
                        // alpha byte order it was read.
                        activeNames[colorHeader + x * 4] = r;
                        activeNames[colorHeader + x * 4 + 1] = g;
                        activeNames[colorHeader + x * 4 + 2] = b;
                        activeNames[colorHeader + x * 4 + 3] = a;
                    }
                }
            }
        }

        /// <summary>
        /// Solid color into RGBA bytes: the color arrives as a packed int with alpha in bits 24–31
        /// and is spread into the destination's red, green, blue, alpha byte order.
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
                    // As in the packed solid form, alpha is taken afresh each pixel because
                    // coverage scaling overwrites sa.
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

                        var invSA = (byte)(0xff - da);
                        var invSRC = (byte)(0xff - sa);
                        r = (byte)((Math.Max(sr * da, dar * sa) + sr * invSA + dar * invSRC + 0xff) >> 8);
                        g = (byte)((Math.Max(sg * da, dag * sa) + sg * invSA + dag * invSRC + 0xff) >> 8);
                        b = (byte)((Math.Max(sb * da, dab * sa) + sb * invSA + dab * invSRC + 0xff) >> 8);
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
        /// RGB form: the destination holds three bytes per pixel at colorHeader + 3x with no alpha
        /// byte and is treated as opaque through the fixed da; the source is four-byte RGBA at
        /// previousKeywords + 4x. Nothing is divided back by alpha, since an opaque destination
        /// stays opaque: sa + 255 − ((sa·255 + 255) &gt;&gt; 8) is 255 for every sa.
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
                    if (logInitialized[variablePosition + x] < 255)
                    {
                        sa = (byte)((sa * logInitialized[variablePosition + x] + 0xff) >> 8);
                    }
                    if (sa != 0)
                    {
                        sr = (byte)((sr * sa + 0xff) >> 8);
                        sg = (byte)((sg * sa + 0xff) >> 8);
                        sb = (byte)((sb * sa + 0xff) >> 8);

                        dr = activeNames[colorHeader + x * 3];
                        dg = activeNames[colorHeader + x * 3 + 1];
                        db = activeNames[colorHeader + x * 3 + 2];
                        // With da at 255 these equal the raw channels, because (d·255 + 255) >> 8
                        // = d for every byte d; e.g. 128 gives 32895 >> 8 = 128.
                        var dar = (byte)((dr * da + 0xff) >> 8);
                        var dag = (byte)((dg * da + 0xff) >> 8);
                        var dab = (byte)((db * da + 0xff) >> 8);

                        // invSA is 0 here, so the source-only term drops out of the blend.
                        var invSA = (byte)(0xff - da);
                        var invSRC = (byte)(0xff - sa);
                        // Example: sr 200 at full alpha over dr 100 gives max(51000, 25500) + 0 +
                        // 100·0 + 255 = 51255, >> 8 = 200, the brighter value.
                        r = (byte)((Math.Max(sr * da, dar * sa) + sr * invSA + dar * invSRC + 0xff) >> 8);
                        g = (byte)((Math.Max(sg * da, dag * sa) + sg * invSA + dag * invSRC + 0xff) >> 8);
                        b = (byte)((Math.Max(sb * da, dab * sa) + sb * invSA + dab * invSRC + 0xff) >> 8);

                        // Only the three color bytes are written; this layout stores no alpha.
                        activeNames[colorHeader + x * 3] = r;
                        activeNames[colorHeader + x * 3 + 1] = g;
                        activeNames[colorHeader + x * 3 + 2] = b;
                    }
                }
            }
        }

        /// <summary>
        /// Solid color into RGB bytes, with coverage bytes in previousKeywords from logInitialized
        /// and the color channels hoisted out of the loop as in the other solid forms.
        /// </summary>
        internal override void SplitPlugin(byte[] activeNames, int colorHeader, int versionSet, int idCount, byte[] previousKeywords, int logInitialized)
        {
            byte da = 0xff;  // destination alpha.
            byte r, g, b;
            byte sa, sr, sg, sb;
            byte dr, dg, db;

            int sri = (idCount >> 16) & 0xff;
            int sgi = (idCount >> 8) & 0xff;
            int sbi = idCount & 0xff;
            for (var x = 0; x < versionSet; x++)
            {
                if (previousKeywords[logInitialized + x] != 0)
                {
                    // Source alpha comes from bits 24–31 of the color and is masked per pixel.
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

                        dr = activeNames[colorHeader + x * 3];
                        dg = activeNames[colorHeader + x * 3 + 1];
                        db = activeNames[colorHeader + x * 3 + 2];
                        var dar = (byte)((dr * da + 0xff) >> 8);
                        var dag = (byte)((dg * da + 0xff) >> 8);
                        var dab = (byte)((db * da + 0xff) >> 8);

                        var invSA = (byte)(0xff - da);
                        var invSRC = (byte)(0xff - sa);
                        r = (byte)((Math.Max(sr * da, dar * sa) + sr * invSA + dar * invSRC + 0xff) >> 8);
                        g = (byte)((Math.Max(sg * da, dag * sa) + sg * invSA + dag * invSRC + 0xff) >> 8);
                        b = (byte)((Math.Max(sb * da, dab * sa) + sb * invSA + dab * invSRC + 0xff) >> 8);

                        activeNames[colorHeader + x * 3] = r;
                        activeNames[colorHeader + x * 3 + 1] = g;
                        activeNames[colorHeader + x * 3 + 2] = b;
                    }
                }
            }
        }

        /// <summary>
        /// Single-byte form: the destination has one byte per pixel at colorHeader + x, taken as
        /// opaque through da = 255, and the source has two bytes per pixel at previousKeywords +
        /// 2x, value then alpha. The variable a is computed with the color formula and written as
        /// the pixel's only byte.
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
                    if (logInitialized[variablePosition + x] < 255)
                    {
                        sa = (byte)((sa * logInitialized[variablePosition + x] + 0xff) >> 8);
                    }
                    if (sa != 0)
                    {
                        sr = (byte)((sr * sa + 0xff) >> 8);

                        dr = activeNames[colorHeader + x];
                        var dar = (byte)((dr * da + 0xff) >> 8);

                        var invSA = (byte)(0xff - da);
                        var invSRC = (byte)(0xff - sa);
                        // Example: source value 100 at alpha 255 over destination 50 gives
                        // max(25500, 12750) + 0 + 50·0 + 255 = 25755, >> 8 = 100.
                        a = (byte)((Math.Max(sr * da, dar * sa) + sr * invSA + dar * invSRC + 0xff) >> 8);

                        activeNames[colorHeader + x] = a;
                    }
                }
            }

        }

        /// <summary>
        /// Solid form for one-byte destinations: the low byte of idCount is the value and the next
        /// byte its alpha; higher bits are not read.
        /// </summary>
        internal override void UncheckBookmark(byte[] activeNames, int colorHeader, int versionSet, int idCount, byte[] previousKeywords, int logInitialized)
        {
            byte da = 0xff;  // destination alpha.
            byte a;
            byte sa, sr;
            byte dr;

            int srr = idCount & 0xff;
            for (var x = 0; x < versionSet; x++)
            {
                if (previousKeywords[logInitialized + x] != 0)
                {
                    // Alpha is re-read each pixel because coverage scaling overwrites sa.
                    sa = (byte)((idCount >> 8) & 0xff);
                    if (previousKeywords[logInitialized + x] < 255)
                    {
                        sa = (byte)((sa * previousKeywords[logInitialized + x] + 0xff) >> 8);
                    }
                    if (sa != 0)
                    {
                        sr = (byte)((srr * sa + 0xff) >> 8);

                        dr = activeNames[colorHeader + x];
                        var dar = (byte)((dr * da + 0xff) >> 8);

                        var invSA = (byte)(0xff - da);
                        var invSRC = (byte)(0xff - sa);
                        a = (byte)((Math.Max(sr * da, dar * sa) + sr * invSA + dar * invSRC + 0xff) >> 8);

                        activeNames[colorHeader + x] = a;
                    }
                }
            }
        }

        /// <summary>
        /// Value-plus-alpha form: destination and source both use two bytes per pixel, value then
        /// alpha, at colorHeader + 2x and previousKeywords + 2x; unlike the single-byte and RGB
        /// forms, the destination alpha is read and updated.
        /// </summary>
        internal override void RegisterDeployment(byte[] activeNames, int colorHeader, int versionSet, byte[] idCount, int previousKeywords, byte[] logInitialized, int variablePosition) // graya setpixel
        {
            byte sr;
            byte da, dr;
            byte sa;

            for (var x = 0; x < versionSet; x++)
            {
                if (logInitialized[variablePosition + x] != 0)
                {
                    sr = idCount[previousKeywords + x * 2];
                    sa = idCount[previousKeywords + x * 2 + 1];
                    if (logInitialized[variablePosition + x] < 255)
                    {
                        sa = (byte)((sa * logInitialized[variablePosition + x] + 0xff) >> 8);
                    }
                    if (sa != 0)
                    {
                        sr = (byte)((sr * sa + 0xff) >> 8);


                        dr = activeNames[colorHeader + x * 2];
                        da = activeNames[colorHeader + x * 2 + 1];
                        var dar = (byte)((dr * da + 0xff) >> 8);

                        var invSA = (byte)(0xff - da);
                        var invSRC = (byte)(0xff - sa);
                        // The new value is computed from the old da before the next line
                        // overwrites it; swapping the two lines would blend against the
                        // already-updated alpha.
                        dr = (byte)((Math.Max(sr * da, dar * sa) + sr * invSA + dar * invSRC + 0xff) >> 8);
                        da = (byte)(sa + da - ((sa * da + 0xff) >> 8));

                        // The value byte is written as the premultiplied blend result; no division
                        // by the new alpha happens here, unlike in the ShowTemplate overloads.
                        activeNames[colorHeader + x * 2] = dr;
                        activeNames[colorHeader + x * 2 + 1] = da;
                    }
                }
            }
        }

        /// <summary>
        /// Solid form for value-plus-alpha destinations: value in the low byte of idCount, alpha in
        /// the next byte, coverage bytes in previousKeywords from logInitialized.
        /// </summary>
        internal override void RegisterDeployment(byte[] activeNames, int colorHeader, int versionSet, int idCount, byte[] previousKeywords, int logInitialized) // grayalpha setpixel
        {
            byte sr;
            byte da, dr;
            byte sa;

            int srr = idCount & 0xff;
            for (var x = 0; x < versionSet; x++)
            {
                if (previousKeywords[logInitialized + x] != 0)
                {
                    // Re-read every pixel since coverage scaling overwrites sa.
                    sa = (byte)((idCount >> 8) & 0xff);
                    if (previousKeywords[logInitialized + x] < 255)
                    {
                        sa = (byte)((sa * previousKeywords[logInitialized + x] + 0xff) >> 8);
                    }
                    if (sa != 0)
                    {
                        sr = (byte)((srr * sa + 0xff) >> 8);


                        dr = activeNames[colorHeader + x * 2];
                        da = activeNames[colorHeader + x * 2 + 1];
                        var dar = (byte)((dr * da + 0xff) >> 8);

                        var invSA = (byte)(0xff - da);
                        var invSRC = (byte)(0xff - sa);
                        dr = (byte)((Math.Max(sr * da, dar * sa) + sr * invSA + dar * invSRC + 0xff) >> 8);
                        da = (byte)(sa + da - ((sa * da + 0xff) >> 8));

                        activeNames[colorHeader + x * 2] = dr;
                        activeNames[colorHeader + x * 2 + 1] = da;
                    }
                }
            }
        }
    }
}
