/*
 * Blends a source, either a per-pixel buffer or one packed colour, into a destination pixel span
 * in place, weighting each pixel by a one-byte coverage mask; it also hashes strings. DriveFactory
 * blends in 8-bit integer arithmetic, joining premultiplied channels as s + d - s*d/255 and alpha
 * as source-over, while SelectionStack evaluates a three-case soft-light formula in doubles. Every
 * routine walks filterInitialized pixels from caller-given start offsets, skips pixels whose mask
 * or resulting source alpha is zero, and writes back only the pixels it blends. Overloads differ
 * by layout: packed ARGB ints, 4-byte RGBA, 3-byte RGB treated as opaque, or one byte per pixel
 * fed by a 2-byte value/alpha source. The classes hold no fields, so calls share no state and need
 * no order.
 */
using System;
using CoreGraphics;
using UIKit;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Xamarin.iOS
{
    /// <summary>
    /// Integer blender: each overload premultiplies source and destination, combines each colour as
    /// ps + pd - ps*pd/255 and alpha as sa + da - sa*da/255, and writes the result over the
    /// destination. PrintTeltanex overloads keep an alpha channel and divide the colour back by it,
    /// AttachServer writes 3-byte RGB with no alpha, and SplitClient writes a single byte per
    /// pixel.
    /// </summary>
    internal class DriveFactory : ViewTable
    {
        public DriveFactory()
        {
        }

        /// <summary>
        /// sessionCount is the destination of packed ARGB ints starting at activePath, parentQuery
        /// the source of packed ARGB ints starting at optionsCollection, and parentFilter the mask
        /// starting at logToken. All three advance by one element per pixel, so each array must
        /// hold at least start + filterInitialized elements or the loop throws
        /// IndexOutOfRangeException partway, leaving earlier pixels already written.
        /// </summary>
        internal override void PrintTeltanex(int[] sessionCount, int activePath, int filterInitialized, int[] parentQuery, int optionsCollection, byte[] parentFilter, int logToken)
        {
            int i;
            byte sa, sr, sg, sb;
            byte ca, cr, cg, cb;
            byte da, dr, dg, db;

            // A filterInitialized of zero or less runs no iterations and leaves the destination
            // untouched.
            for (i = 0; i < filterInitialized; i++)
            {
                //if clip is empty continue
                if (parentFilter[logToken + i] == 0)
                {                    
                    continue;
                }

                //source image color
                sa = (byte)((parentQuery[optionsCollection + i] >> 24) & 0xff);
                // Red sits in bits 16-23 and blue in bits 0-7; masking with 0xff matters most for
                // the alpha read just above, because a packed value with alpha 128 or more is a
                // negative int and the shift brings in sign bits.
                sr = (byte)((parentQuery[optionsCollection + i] >> 16) & 0xff);
                sg = (byte)((parentQuery[optionsCollection + i] >> 8) & 0xff);
                sb = (byte)((parentQuery[optionsCollection + i] >> 0) & 0xff);

                //combine source image alpha and clip alpha
                if (parentFilter[logToken + i] < 255)
                {
                    // (x*m + 255) >> 8 approximates x*m/255: with x = 200 and m = 128 it gives
                    // 25855 >> 8 = 100 against an exact 100.39. For m = 255 the formula returns x
                    // unchanged, so skipping full coverage only saves work. Colour is scaled by
                    // the mask here and scaled again by the already reduced alpha when
                    // premultiplying below.
                    sr = (byte)((sr * parentFilter[logToken + i] + 255) >> 8);
                    sg = (byte)((sg * parentFilter[logToken + i] + 255) >> 8);
                    sb = (byte)((sb * parentFilter[logToken + i] + 255) >> 8);
                    sa = (byte)((sa * parentFilter[logToken + i] + 255) >> 8);
                }

                //do not proceed if source color is completely transparent
                if (sa == 0)
                {
                    // Because the +255 lifts any nonzero product to at least 1, the scaled alpha
                    // is 0 only when the source alpha was already 0; skipping those pixels also
                    // guarantees the divisions by ca further down never see zero.
                    continue;
                }

                //calculate ps
                byte psr = (byte)((sr * sa + 255) >> 8);
                // Premultiplication uses the same rounding as the mask step; sr = 200 with sa =
                // 128 gives (25600 + 255) >> 8 = 100.
                byte psg = (byte)((sg * sa + 255) >> 8);
                byte psb = (byte)((sb * sa + 255) >> 8);

                //destination color
                da = (byte)((sessionCount[activePath + i] >> 24) & 0xff);
                // The destination is read in the same ARGB order as the source; a destination
                // alpha of 0 makes every pd zero, so the blend then reduces to the premultiplied
                // source.
                dr = (byte)((sessionCount[activePath + i] >> 16) & 0xff);
                dg = (byte)((sessionCount[activePath + i] >> 8) & 0xff);
                db = (byte)((sessionCount[activePath + i] >> 0) & 0xff);

                //calculate pd
                byte pdr = (byte)((dr * da + 255) >> 8);
                // With da = 255 the product is exact, since (d*255 + 255) >> 8 equals d for every
                // d from 0 to 255, e.g. 128 gives 32895 >> 8 = 128.
                byte pdg = (byte)((dg * da + 255) >> 8);
                byte pdb = (byte)((db * da + 255) >> 8);

                //composite
                cr = (byte)(psr + pdr - ((psr * pdr + 255) >> 8));
                // Each colour line (red just above) yields a value no smaller than the larger of
                // ps and pd and no larger than 255, so the byte cast never wraps; ps = pd = 128
                // gives 256 - ((16384 + 255) >> 8) = 256 - 64 = 192.
                cg = (byte)(psg + pdg - ((psg * pdg + 255) >> 8));
                cb = (byte)(psb + pdb - ((psb * pdb + 255) >> 8));
                // Source-over alpha is at least sa, which is at least 1 here; sa = 128 over da =
                // 255 gives 383 - ((32640 + 255) >> 8) = 383 - 128 = 255.
                ca = (byte)(sa + da - ((sa * da + 255) >> 8));
                // Adding ca/2 before dividing rounds to nearest, and Math.Min caps the result
                // because a combined colour can exceed ca; cr = 192 with ca = 255 stays 192, while
                // cr = 150 with ca = 100 gives 383 and is capped at 255.
                cr = (byte)System.Math.Min(255, (cr * 255 + ca / 2) / ca);
                cg = (byte)System.Math.Min(255, (cg * 255 + ca / 2) / ca);
                cb = (byte)System.Math.Min(255, (cb * 255 + ca / 2) / ca);

                // The result is divided back by the new alpha, as the destination was read as
                // straight colour and premultiplied above.
                sessionCount[activePath + i] = (ca << 24) + (cr << 16) + (cg << 8) + cb;
            }
        }

        /// <summary>
        /// Blends one packed ARGB colour, parentQuery, into the packed ARGB destination, with the
        /// mask in optionsCollection starting at parentFilter; destination and mask advance one
        /// element per pixel.
        /// </summary>
        internal override void PrintTeltanex(int[] sessionCount, int activePath, int filterInitialized, int parentQuery, byte[] optionsCollection, int parentFilter)
        {
            int i;
            byte sa, sr, sg, sb;
            byte ca, cr, cg, cb;
            byte da, dr, dg, db;

            for (i = 0; i < filterInitialized; i++)
            {
                //if clip is empty continue
                if (optionsCollection[parentFilter + i] == 0)
                {  
                    continue;
                }

                //source image color
                sa = (byte)((parentQuery >> 24) & 0xff);
                // The colour is unpacked again on every pixel because the mask step below
                // overwrites sa, sr, sg and sb; unpacking once before the loop would carry one
                // pixel's scaled values into the next.
                sr = (byte)((parentQuery >> 16) & 0xff);
                sg = (byte)((parentQuery >> 8) & 0xff);
                sb = (byte)((parentQuery >> 0) & 0xff);

                //combine source image alpha and clip alpha
                if (optionsCollection[parentFilter + i] < 255)
                {
                    sr = (byte)((sr * optionsCollection[parentFilter + i] + 255) >> 8);
                    sg = (byte)((sg * optionsCollection[parentFilter + i] + 255) >> 8);
                    sb = (byte)((sb * optionsCollection[parentFilter + i] + 255) >> 8);
                    sa = (byte)((sa * optionsCollection[parentFilter + i] + 255) >> 8);
                }

                //do not proceed if source color is completely transparent
                if (sa == 0)
                {                  
                    continue;
                }

                //calculate ps
                byte psr = (byte)((sr * sa + 255) >> 8);
                byte psg = (byte)((sg * sa + 255) >> 8);
                byte psb = (byte)((sb * sa + 255) >> 8);

                //destination color
                da = (byte)((sessionCount[activePath + i] >> 24) & 0xff);
                dr = (byte)((sessionCount[activePath + i] >> 16) & 0xff);
                dg = (byte)((sessionCount[activePath + i] >> 8) & 0xff);
                db = (byte)((sessionCount[activePath + i] >> 0) & 0xff);
                

                //calculate pd
                byte pdr = (byte)((dr * da + 255) >> 8);
                byte pdg = (byte)((dg * da + 255) >> 8);
                byte pdb = (byte)((db * da + 255) >> 8);

                //composite
                cr = (byte)(psr + pdr - ((psr * pdr + 255) >> 8));
                cg = (byte)(psg + pdg - ((psg * pdg + 255) >> 8));
                cb = (byte)(psb + pdb - ((psb * pdb + 255) >> 8));
                ca = (byte)(sa + da - ((sa * da + 255) >> 8));
                cr = (byte)System.Math.Min(255, (cr * 255 + ca / 2) / ca);
                cg = (byte)System.Math.Min(255, (cg * 255 + ca / 2) / ca);
                cb = (byte)System.Math.Min(255, (cb * 255 + ca / 2) / ca);

                // The four byte fields occupy disjoint bits, so the additions act like a bitwise
                // OR; an alpha of 128 or more stores a negative int, which the unpacking masks
                // handle on later reads.
                sessionCount[activePath + i] = (ca << 24) + (cr << 16) + (cg << 8) + cb; 

            }
        }

        /// <summary>
        /// Byte-buffer version of the per-pixel blend: source and destination hold four bytes per
        /// pixel in R, G, B, A order at start + 4*i, while the mask still advances one byte per
        /// pixel from logToken. Start offsets are byte offsets, so a destination needs activePath +
        /// 4*filterInitialized bytes.
        /// </summary>
        internal override void PrintTeltanex(byte[] sessionCount, int activePath, int filterInitialized, byte[] parentQuery, int optionsCollection, byte[] parentFilter, int logToken)
        {
            int i;
            byte sa, sr, sg, sb;
            byte ca, cr, cg, cb;
            byte da, dr, dg, db;

            for (i = 0; i < filterInitialized; i++)
            {
                //if clip is empty continue
                if (parentFilter[logToken + i] == 0)
                {
                    continue;
                }

                //source image color
                sr = parentQuery[optionsCollection + 4 * i + 0];
                sg = parentQuery[optionsCollection + 4 * i + 1];
                sb = parentQuery[optionsCollection + 4 * i + 2];
                sa = parentQuery[optionsCollection + 4 * i + 3];

                //combine source image alpha and clip alpha
                if (parentFilter[logToken + i] < 255)
                {
                    sr = (byte)((sr * parentFilter[logToken + i] + 255) >> 8);
                    sg = (byte)((sg * parentFilter[logToken + i] + 255) >> 8);
                    sb = (byte)((sb * parentFilter[logToken + i] + 255) >> 8);
                    sa = (byte)((sa * parentFilter[logToken + i] + 255) >> 8);
                }

                //do not proceed if source color is completely transparent
                if (sa == 0)
                {
                    continue;
                }

                //calculate ps
                byte psr = (byte)((sr * sa + 255) >> 8);
                byte psg = (byte)((sg * sa + 255) >> 8);
                byte psb = (byte)((sb * sa + 255) >> 8);

                //destination color
                dr = sessionCount[activePath + 4 * i + 0];
                dg = sessionCount[activePath + 4 * i + 1];
                db = sessionCount[activePath + 4 * i + 2];
                da = sessionCount[activePath + 4 * i + 3];

                //calculate pd
                byte pdr = (byte)((dr * da + 255) >> 8);
                byte pdg = (byte)((dg * da + 255) >> 8);
                byte pdb = (byte)((db * da + 255) >> 8);

                //composite
                cb = (byte)(psb + pdb - ((psb * pdb + 255) >> 8));
                cg = (byte)(psg + pdg - ((psg * pdg + 255) >> 8));
                cr = (byte)(psr + pdr - ((psr * pdr + 255) >> 8));
                ca = (byte)(sa + da - ((sa * da + 255) >> 8));
                cb = (byte)System.Math.Min(255, (cb * 255 + ca / 2) / ca);
                cg = (byte)System.Math.Min(255, (cg * 255 + ca / 2) / ca);
                cr = (byte)System.Math.Min(255, (cr * 255 + ca / 2) / ca);

                // All four bytes are overwritten, alpha last; a skipped pixel keeps its previous
                // four bytes.
                sessionCount[activePath + 4 * i + 0] = cr;
                sessionCount[activePath + 4 * i + 1] = cg;
                sessionCount[activePath + 4 * i + 2] = cb;
                sessionCount[activePath + 4 * i + 3] = ca;

            }
        }

        /// <summary>
        /// Blends one colour into a 4-byte RGBA destination; the colour still arrives as a packed
        /// ARGB int, so it is unpacked by shifts while the destination is addressed by byte
        /// offsets, and the mask advances one byte per pixel from parentFilter.
        /// </summary>
        internal override void PrintTeltanex(byte[] sessionCount, int activePath, int filterInitialized, int parentQuery, byte[] optionsCollection, int parentFilter)
        {
            int i;
            byte sa, sr, sg, sb;
            byte ca, cr, cg, cb;
            byte da, dr, dg, db;

            for (i = 0; i < filterInitialized; i++)
            {
                //if clip is empty continue
                if (optionsCollection[parentFilter + i] == 0)
                {
                    continue;
                }

                //source image color
                sa = (byte)((parentQuery >> 24) & 0xff);
                // Unpacked inside the loop for the same reason as the int-destination solid
                // overload: the mask step rewrites these variables for each pixel.
                sr = (byte)((parentQuery >> 16) & 0xff);
                sg = (byte)((parentQuery >> 8) & 0xff);
                sb = (byte)((parentQuery >> 0) & 0xff);

                //combine source image alpha and clip alpha
                if (optionsCollection[parentFilter + i] < 255)
                {
                    sr = (byte)((sr * optionsCollection[parentFilter + i] + 255) >> 8);
                    sg = (byte)((sg * optionsCollection[parentFilter + i] + 255) >> 8);
                    sb = (byte)((sb * optionsCollection[parentFilter + i] + 255) >> 8);
                    sa = (byte)((sa * optionsCollection[parentFilter + i] + 255) >> 8);
                }

                //do not proceed if source color is completely transparent
                if (sa == 0)
                {
                    continue;
                }

                //calculate ps
                byte psr = (byte)((sr * sa + 255) >> 8);
                byte psg = (byte)((sg * sa + 255) >> 8);
                byte psb = (byte)((sb * sa + 255) >> 8);

                //destination color
                dr = sessionCount[activePath + 4 * i + 0];
                dg = sessionCount[activePath + 4 * i + 1];
                db = sessionCount[activePath + 4 * i + 2];
                da = sessionCount[activePath + 4 * i + 3];

                //calculate pd
                byte pdr = (byte)((dr * da + 255) >> 8);
                byte pdg = (byte)((dg * da + 255) >> 8);
                byte pdb = (byte)((db * da + 255) >> 8);

                //composite
                cb = (byte)(psb + pdb - ((psb * pdb + 255) >> 8));
                cg = (byte)(psg + pdg - ((psg * pdg + 255) >> 8));
                cr = (byte)(psr + pdr - ((psr * pdr + 255) >> 8));
                ca = (byte)(sa + da - ((sa * da + 255) >> 8));
                cb = (byte)System.Math.Min(255, (cb * 255 + ca / 2) / ca);
                cg = (byte)System.Math.Min(255, (cg * 255 + ca / 2) / ca);
                cr = (byte)System.Math.Min(255, (cr * 255 + ca / 2) / ca);

                sessionCount[activePath + 4 * i + 0] = cr;
                sessionCount[activePath + 4 * i + 1] = cg;
                sessionCount[activePath + 4 * i + 2] = cb;
                sessionCount[activePath + 4 * i + 3] = ca;

            }
        }

        /// <summary>
        /// Blends a 4-byte RGBA source into a 3-byte RGB destination at activePath + 3*i; the
        /// destination has no alpha byte and is treated as fully opaque, so no alpha is read,
        /// computed or stored.
        /// </summary>
        internal override void AttachServer(byte[] sessionCount, int activePath, int filterInitialized, byte[] parentQuery, int optionsCollection, byte[] parentFilter, int logToken)
        {
            int i;
            byte sa, sr, sg, sb;
            byte cr, cg, cb;
            byte da, dr, dg, db;

            // A constant alpha of 255 makes the destination premultiplication below an exact
            // identity, so pd equals the stored byte.
            da = 255;

            for (i = 0; i < filterInitialized; i++)
            {
                //if clip is empty continue
                if (parentFilter[logToken + i] == 0)
                {
                    continue;
                }

                //source image color
                sr = parentQuery[optionsCollection + 4 * i + 0];
                sg = parentQuery[optionsCollection + 4 * i + 1];
                sb = parentQuery[optionsCollection + 4 * i + 2];
                sa = parentQuery[optionsCollection + 4 * i + 3];

                //combine source image alpha and clip alpha
                if (parentFilter[logToken + i] < 255)
                {
                    sr = (byte)((sr * parentFilter[logToken + i] + 255) >> 8);
                    sg = (byte)((sg * parentFilter[logToken + i] + 255) >> 8);
                    sb = (byte)((sb * parentFilter[logToken + i] + 255) >> 8);
                    sa = (byte)((sa * parentFilter[logToken + i] + 255) >> 8);
                }

                //do not proceed if source color is completely transparent
                if (sa == 0)
                {
                    continue;
                }

                //calculate ps
                byte psr = (byte)((sr * sa + 255) >> 8);
                byte psg = (byte)((sg * sa + 255) >> 8);
                byte psb = (byte)((sb * sa + 255) >> 8);

                //destination color
                dr = sessionCount[activePath + 3 * i + 0];
                dg = sessionCount[activePath + 3 * i + 1];
                db = sessionCount[activePath + 3 * i + 2];

                //calculate pd
                byte pdr = (byte)((dr * da + 255) >> 8);
                byte pdg = (byte)((dg * da + 255) >> 8);
                byte pdb = (byte)((db * da + 255) >> 8);

                //composite
                cb = (byte)(psb + pdb - ((psb * pdb + 255) >> 8));
                cg = (byte)(psg + pdg - ((psg * pdg + 255) >> 8));
                cr = (byte)(psr + pdr - ((psr * pdr + 255) >> 8));

                // Only the three colour bytes are written; pixels skipped for empty mask or zero
                // alpha keep their old colour.
                sessionCount[activePath + 3 * i + 0] = cr;
                sessionCount[activePath + 3 * i + 1] = cg;
                sessionCount[activePath + 3 * i + 2] = cb;

            }
        }

        /// <summary>
        /// Single packed ARGB colour blended into the opaque 3-byte RGB destination, mask from
        /// optionsCollection at parentFilter + i.
        /// </summary>
        internal override void AttachServer(byte[] sessionCount, int activePath, int filterInitialized, int parentQuery, byte[] optionsCollection, int parentFilter)
        {
            int i;
            byte sa, sr, sg, sb;
            byte cr, cg, cb;
            byte da, dr, dg, db;

            da = 255;

            for (i = 0; i < filterInitialized; i++)
            {
                //if clip is empty continue
                if (optionsCollection[parentFilter + i] == 0)
                {
                    continue;
                }

                //source image color
                sa = (byte)((parentQuery >> 24) & 0xff);
                // The colour is unpacked per pixel because the mask step below overwrites the
                // unpacked values.
                sr = (byte)((parentQuery >> 16) & 0xff);
                sg = (byte)((parentQuery >> 8) & 0xff);
                sb = (byte)((parentQuery >> 0) & 0xff);

                //combine source image alpha and clip alpha
                if (optionsCollection[parentFilter + i] < 255)
                {
                    sr = (byte)((sr * optionsCollection[parentFilter + i] + 255) >> 8);
                    sg = (byte)((sg * optionsCollection[parentFilter + i] + 255) >> 8);
                    sb = (byte)((sb * optionsCollection[parentFilter + i] + 255) >> 8);
                    sa = (byte)((sa * optionsCollection[parentFilter + i] + 255) >> 8);
                }

                //do not proceed if source color is completely transparent
                if (sa == 0)
                {
                    continue;
                }

                //calculate ps
                byte psr = (byte)((sr * sa + 255) >> 8);
                byte psg = (byte)((sg * sa + 255) >> 8);
                byte psb = (byte)((sb * sa + 255) >> 8);

                //destination color
                dr = sessionCount[activePath + 3 * i + 0];
                dg = sessionCount[activePath + 3 * i + 1];
                db = sessionCount[activePath + 3 * i + 2];

                //calculate pd
                byte pdr = (byte)((dr * da + 255) >> 8);
                byte pdg = (byte)((dg * da + 255) >> 8);
                byte pdb = (byte)((db * da + 255) >> 8);

                //composite
                cb = (byte)(psb + pdb - ((psb * pdb + 255) >> 8));
                cg = (byte)(psg + pdg - ((psg * pdg + 255) >> 8));
                cr = (byte)(psr + pdr - ((psr * pdr + 255) >> 8));

                sessionCount[activePath + 3 * i + 0] = cr;
                sessionCount[activePath + 3 * i + 1] = cg;
                sessionCount[activePath + 3 * i + 2] = cb;

            }
        }

        /// <summary>
        /// One-channel blend: the destination holds one byte per pixel, the source two bytes per
        /// pixel with the value at 2*i and its alpha at 2*i + 1, and the mask one byte per pixel.
        /// The destination is treated as opaque and only the single value byte is written.
        /// </summary>
        internal override void SplitClient(byte[] sessionCount, int activePath, int filterInitialized, byte[] parentQuery, int optionsCollection, byte[] parentFilter, int logToken)
        {
            int i;
            byte sa, ss;
            byte da, dd;
            byte cd;
            
            // As in the RGB overloads, alpha 255 makes pd equal to the stored destination byte.
            da = 255;

            for (i = 0; i < filterInitialized; i++)
            {
                //if clip is empty continue
                if (parentFilter[logToken + i] == 0)
                {
                   
                    continue;
                }

                //source image color
                ss = parentQuery[optionsCollection + 2 * i];
                sa = parentQuery[optionsCollection + 2 * i + 1];

                //combine source image alpha and clip alpha
                if (parentFilter[logToken + i] < 255)
                {
                    // Value and alpha are both scaled by the mask, then the value is premultiplied
                    // by the scaled alpha below.
                    ss = (byte)((ss * parentFilter[logToken + i] + 255) >> 8);
                    sa = (byte)((sa * parentFilter[logToken + i] + 255) >> 8);
                }

                //do not proceed if source color is completely transparent
                if (sa == 0)
                {
                    continue;
                }

                //calculate ps
                byte ps = (byte)((ss * sa + 255) >> 8);


                //destination color
                dd = sessionCount[activePath + i];


                //calculate pd
                byte pd = (byte)((dd * da + 255) >> 8);


                //composite
                cd = (byte)(ps + pd - ((ps * pd + 255) >> 8));


                // With ps = 255 the result is 255 + dd - dd = 255 for any destination, and with ps
                // = 0 the destination stays as it was.
                sessionCount[activePath + i] = cd;
            }
        }

        /// <summary>
        /// Single-colour form of the one-channel blend: the value comes from bits 0-7 of
        /// parentQuery and its alpha from bits 8-15; the upper 16 bits are not read.
        /// </summary>
        internal override void SplitClient(byte[] sessionCount, int activePath, int filterInitialized, int parentQuery, byte[] optionsCollection, int parentFilter)
        {
            int i;
            byte sa, ss;
            byte da, dd;
            byte cd;

            da = 255;

            for (i = 0; i < filterInitialized; i++)
            {
                //if clip is empty continue
                if (optionsCollection[parentFilter + i] == 0)
                {
                    continue;
                }

                //source image color
                ss = (byte)((parentQuery >> 0) & 0xff);
                sa = (byte)((parentQuery >> 8) & 0xff);

                //combine source image alpha and clip alpha
                if (optionsCollection[parentFilter + i] < 255)
                {
                    ss = (byte)((ss * optionsCollection[parentFilter + i] + 255) >> 8);
                    sa = (byte)((sa * optionsCollection[parentFilter + i] + 255) >> 8);
                }

                //do not proceed if source color is completely transparent
                if (sa == 0)
                {
                    continue;
                }

                //calculate ps
                byte ps = (byte)((ss * sa + 255) >> 8);


                //destination color
                dd = sessionCount[activePath + i];


                //calculate pd
                byte pd = (byte)((dd * da + 255) >> 8);


                //composite
                cd = (byte)(ps + pd - ((ps * pd + 255) >> 8));


                // Only the value byte is stored; there is no destination alpha in this layout.
                sessionCount[activePath + i] = cd;
            }
        }

    }

    /// <summary>
    /// Floating-point blender with the same overload shapes: source channels are turned into
    /// fractions already scaled by the mask, destination channels into fractions of 255, and each
    /// colour goes through a three-case soft-light formula. The result alpha still uses the integer
    /// source-over formula, and colours are stored without dividing by alpha.
    /// </summary>
    internal class SelectionStack : ViewTable
    {
        public SelectionStack()
        {
        }

        /// <summary>
        /// Packed ARGB ints for both destination and source, one element per pixel, mask starting
        /// at logToken.
        /// </summary>
        internal override void PrintTeltanex(int[] sessionCount, int activePath, int filterInitialized, int[] parentQuery, int optionsCollection, byte[] parentFilter, int logToken)
        {
            int i;
            byte sa, sr, sg, sb;
            byte da, dr, dg, db;

            for (i = 0; i < filterInitialized; i++)
            {
                //if clip is empty continue
                if (parentFilter[logToken + i] == 0)
                {
                    continue;
                }

                //source image color
                sa = (byte)((parentQuery[optionsCollection + i] >> 24) & 0xff);
                sr = (byte)((parentQuery[optionsCollection + i] >> 16) & 0xff);
                sg = (byte)((parentQuery[optionsCollection + i] >> 8) & 0xff);
                sb = (byte)((parentQuery[optionsCollection + i] >> 0) & 0xff);

                // Dividing by 65025 = 255*255 turns value and mask into one fraction: sr = 255
                // with mask 255 gives 1.0, sr = 128 with mask 128 gives 16384/65025, about 0.252.
                // The int product is at most 65025, so no overflow occurs before the division.
                double fr = (sr * parentFilter[logToken + i]) / 65025.0;
                double fg = (sg * parentFilter[logToken + i]) / 65025.0;
                double fb = (sb * parentFilter[logToken + i]) / 65025.0;
                double fa = (sa * parentFilter[logToken + i]) / 65025.0;

                //do not proceed if source color is completely transparent
                if (fa <= 0.0)
                {
                    continue;
                }

                //destination color
                da = (byte)((sessionCount[activePath + i] >> 24) & 0xff);
                dr = (byte)((sessionCount[activePath + i] >> 16) & 0xff);
                dg = (byte)((sessionCount[activePath + i] >> 8) & 0xff);
                db = (byte)((sessionCount[activePath + i] >> 0) & 0xff);

                // Destination channels become fractions in 0..1 as stored, without multiplying by
                // destination alpha.
                double r = (double)dr / 255;
                double g = (double)dg / 255;
                double b = (double)db / 255;
                // A zero destination alpha is replaced by 1 so the r / ab divisions below never
                // divide by zero; ab is then 1/255 and r / ab equals the raw byte value.
                double ab = (double)(da == 0 ? 1 : da) / 255;

                // sa is reduced by the mask only for the alpha result; fr..fa were computed from
                // the unscaled value above.
                if (parentFilter[logToken + i] < 255)
                {
                    sa = (byte)((sa * parentFilter[logToken + i] + 255) >> 8);
                }

                // First case, when the source channel is below half its alpha: with fr about
                // 0.251, fa = 1, r about 0.502 and ab = 1 it gives 0.502 * (1 + 0.498 * -0.498),
                // about 0.378, which is stored as 96. The last two terms vanish whenever fa and ab
                // are both 1.
                if (2 * fr < fa)
                {
                    r = r * (fa + (1 - r / ab) * (2 * fr - fa)) + fr * (1 - ab) + r * (1 - fa);
                }
                else if (8 * r <= ab)
                {
                    // Second case, reached when the source is at least half its alpha and the
                    // destination is at most an eighth of its alpha; the extra factor (3 - 8r/ab)
                    // shapes the curve near black.
                    r = r * (fa + (1 - r / ab) * (2 * fr - fa) * (3 - 8 * r / ab)) + fr * (1 - ab) + r * (1 - fa);
                }
                else
                {
                    // Third case for brighter destinations: with fr about 0.502, fa = 1 and r =
                    // 0.2 the term 2fr - fa is about 0.004, so r barely moves and is stored as 51,
                    // the same as before.
                    r = r * fa + (Math.Sqrt(r / ab) * ab - r) * (2 * fr - fa) + fr * (1 - ab) + r * (1 - fa);
                }

                // Green and blue repeat the red cases independently, so each channel can land in a
                // different branch.
                if (2 * fg < fa)
                {
                    g = g * (fa + (1 - g / ab) * (2 * fg - fa)) + fg * (1 - ab) + g * (1 - fa);
                }
                else if (8 * g <= ab)
                {
                    g = g * (fa + (1 - g / ab) * (2 * fg - fa) * (3 - 8 * g / ab)) + fg * (1 - ab) + g * (1 - fa);
                }
                else
                {
                    g = g * fa + (Math.Sqrt(g / ab) * ab - g) * (2 * fg - fa) + fg * (1 - ab) + g * (1 - fa);
                }

                if (2 * fb < fa)
                {
                    b = b * (fa + (1 - b / ab) * (2 * fb - fa)) + fb * (1 - ab) + b * (1 - fa);
                }
                else if (8 * b <= ab)
                {
                    b = b * (fa + (1 - b / ab) * (2 * fb - fa) * (3 - 8 * b / ab)) + fb * (1 - ab) + b * (1 - fa);
                }
                else
                {
                    b = b * fa + (Math.Sqrt(b / ab) * ab - b) * (2 * fb - fa) + fb * (1 - ab) + b * (1 - fa);
                }

                // Adding .5 before the byte cast rounds to the nearest value for results within
                // 0..1; the values are stored as they are, without dividing by the new alpha.
                dr = (byte)(r * 255 + .5);
                dg = (byte)(g * 255 + .5);
                db = (byte)(b * 255 + .5);
                // Same integer source-over alpha as the integer blender, using the mask-scaled sa.
                da = (byte)(sa + da - ((sa * da + 255) >> 8));
                // Packs back into ARGB order; alpha 128 or more makes the stored int negative.
                sessionCount[activePath + i] = (da << 24) + (dr << 16) + (dg << 8) + db;
            }
        }

        /// <summary>
        /// Single packed ARGB colour into packed ARGB ints. The colour is unpacked once before the
        /// loop because this version writes the mask-scaled alpha to pa instead of sa, leaving the
        /// unpacked values intact for every pixel. A zero mask is caught by the fa test, which sees
        /// fa = 0.
        /// </summary>
        internal override void PrintTeltanex(int[] sessionCount, int activePath, int filterInitialized, int parentQuery, byte[] optionsCollection, int parentFilter)
        {
			int i;
			byte sa, sr, sg, sb;
			byte da, dr, dg, db;
            sa = (byte)((parentQuery >> 24) & 0xff);
            sr = (byte)((parentQuery >> 16) & 0xff);
            sg = (byte)((parentQuery >> 8) & 0xff);
            sb = (byte)((parentQuery >> 0) & 0xff);
			for (i = 0; i < filterInitialized; i++)
			{
                double fr = ((double)sr * optionsCollection[parentFilter + i]) / 65025.0;
                double fg = ((double)sg * optionsCollection[parentFilter + i]) / 65025.0;
                double fb = ((double)sb * optionsCollection[parentFilter + i]) / 65025.0;
                double fa = ((double)sa * optionsCollection[parentFilter + i]) / 65025.0;

                //do not proceed if source color is completely transparent
                if (fa <= 0)
                {
                    continue;
                }

				//destination color
				da = (byte)((sessionCount[activePath + i] >> 24) & 0xff);
				dr = (byte)((sessionCount[activePath + i] >> 16) & 0xff);
				dg = (byte)((sessionCount[activePath + i] >> 8) & 0xff);
				db = (byte)((sessionCount[activePath + i] >> 0) & 0xff);

                double r = (double)dr / 255;
                double g = (double)dg / 255;
                double b = (double)db / 255;
                double ab = (double)(da == 0 ? 1 : da) / 255;

                // pa starts from the unscaled alpha each pixel, so full coverage uses sa directly
                // and partial coverage never changes sa for later pixels.
                byte pa = sa;
                if(optionsCollection[parentFilter + i] < 255) {         
					pa = (byte)((sa * optionsCollection[parentFilter + i] + 255) >> 8);
				}

                if (2 * fr < fa)
                {
                    r = r * (fa + (1 - r / ab) * (2 * fr - fa)) + fr * (1 - ab) + r * (1 - fa);
                }
                else if (8 * r <= ab)
                {
                    r = r * (fa + (1 - r / ab) * (2 * fr - fa) * (3 - 8 * r / ab)) + fr * (1 - ab) + r * (1 - fa);
                }
                else
                {
                    r = r * fa + (Math.Sqrt(r / ab) * ab - r) * (2 * fr - fa) + fr * (1 - ab) + r * (1 - fa);
                }

                if (2 * fg < fa)
                {
                    g = g * (fa + (1 - g / ab) * (2 * fg - fa)) + fg * (1 - ab) + g * (1 - fa);
                }
                else if (8 * g <= ab)
                {
                    g = g * (fa + (1 - g / ab) * (2 * fg - fa) * (3 - 8 * g / ab)) + fg * (1 - ab) + g * (1 - fa);
                }
                else
                {
                    g = g * fa + (Math.Sqrt(g / ab) * ab - g) * (2 * fg - fa) + fg * (1 - ab) + g * (1 - fa);
                }

                if (2 * fb < fa)
                {
                    b = b * (fa + (1 - b / ab) * (2 * fb - fa)) + fb * (1 - ab) + b * (1 - fa);
                }
                else if (8 * b <= ab)
                {
                    b = b * (fa + (1 - b / ab) * (2 * fb - fa) * (3 - 8 * b / ab)) + fb * (1 - ab) + b * (1 - fa);
                }
                else
                {
                    b = b * fa + (Math.Sqrt(b / ab) * ab - b) * (2 * fb - fa) + fb * (1 - ab) + b * (1 - fa);
                }

                // Same rounding as the per-pixel overloads; colour is not divided by the new
                // alpha.
                dr = (byte)(r * 255 + .5);
                dg = (byte)(g * 255 + .5);
                db = (byte)(b * 255 + .5);

				//composite
				da = (byte)(pa + da - ((pa * da + 255) >> 8));


				sessionCount[activePath + i] = (da << 24) + (dr << 16) + (dg << 8) + db;


			}
        }

        /// <summary>
        /// 4-byte RGBA form of the per-pixel soft-light blend: source and destination at start +
        /// 4*i in R, G, B, A order, mask one byte per pixel from logToken.
        /// </summary>
        internal override void PrintTeltanex(byte[] sessionCount, int activePath, int filterInitialized, byte[] parentQuery, int optionsCollection, byte[] parentFilter, int logToken)
        {
            int i;
            byte sa, sr, sg, sb;
            byte da, dr, dg, db;

            for (i = 0; i < filterInitialized; i++)
            {
                //if clip is empty continue
                if (parentFilter[logToken + i] == 0)
                {
                    continue;
                }

                //source image color
                sr = parentQuery[optionsCollection + 4 * i + 0];
                sg = parentQuery[optionsCollection + 4 * i + 1];
                sb = parentQuery[optionsCollection + 4 * i + 2];
                sa = parentQuery[optionsCollection + 4 * i + 3];

                double fr = ((double)sr * parentFilter[logToken + i]) / 65025.0;
                double fg = ((double)sg * parentFilter[logToken + i]) / 65025.0;
                double fb = ((double)sb * parentFilter[logToken + i]) / 65025.0;
                double fa = ((double)sa * parentFilter[logToken + i]) / 65025.0;

                //do not proceed if source color is completely transparent
                if (fa <= 0)
                {
                    continue;
                }

                //destination color
                dr = sessionCount[activePath + 4 * i + 0];
                dg = sessionCount[activePath + 4 * i + 1];
                db = sessionCount[activePath + 4 * i + 2];
                da = sessionCount[activePath + 4 * i + 3];

                double r = (double)dr / 255;
                double g = (double)dg / 255;
                double b = (double)db / 255;
                // A zero destination alpha again maps ab to 1/255 to keep the r / ab divisions
                // finite.
                double ab = (double)(da == 0 ? 1 : da) / 255;

                //combine source image alpha and clip alpha
                if (parentFilter[logToken + i] < 255)
                {
                    sa = (byte)((sa * parentFilter[logToken + i] + 255) >> 8);
                }

                // Each channel uses the same three cases as the packed-int overloads.
                if (2 * fr < fa)
                {
                    r = r * (fa + (1 - r / ab) * (2 * fr - fa)) + fr * (1 - ab) + r * (1 - fa);
                }
                else if (8 * r <= ab)
                {
                    r = r * (fa + (1 - r / ab) * (2 * fr - fa) * (3 - 8 * r / ab)) + fr * (1 - ab) + r * (1 - fa);
                }
                else
                {
                    r = r * fa + (Math.Sqrt(r / ab) * ab - r) * (2 * fr - fa) + fr * (1 - ab) + r * (1 - fa);
                }

                if (2 * fg < fa)
                {
                    g = g * (fa + (1 - g / ab) * (2 * fg - fa)) + fg * (1 - ab) + g * (1 - fa);
                }
                else if (8 * g <= ab)
                {
                    g = g * (fa + (1 - g / ab) * (2 * fg - fa) * (3 - 8 * g / ab)) + fg * (1 - ab) + g * (1 - fa);
                }
                else
                {
                    g = g * fa + (Math.Sqrt(g / ab) * ab - g) * (2 * fg - fa) + fg * (1 - ab) + g * (1 - fa);
                }

                if (2 * fb < fa)
                {
                    b = b * (fa + (1 - b / ab) * (2 * fb - fa)) + fb * (1 - ab) + b * (1 - fa);
                }
                else if (8 * b <= ab)
                {
                    b = b * (fa + (1 - b / ab) * (2 * fb - fa) * (3 - 8 * b / ab)) + fb * (1 - ab) + b * (1 - fa);
                }
                else
                {
                    b = b * fa + (Math.Sqrt(b / ab) * ab - b) * (2 * fb - fa) + fb * (1 - ab) + b * (1 - fa);
                }

                // Channel order does not matter; each result depends only on its own channel.
                db = (byte)(b * 255 + .5);
                dg = (byte)(g * 255 + .5);
                dr = (byte)(r * 255 + .5);

                //composite
                da = (byte)(sa + da - ((sa * da + 255) >> 8));

                // Writes all four bytes of the pixel, with the mask-scaled source-over alpha at
                // offset 3.
                sessionCount[activePath + 4 * i + 0] = dr;
                sessionCount[activePath + 4 * i + 1] = dg;
                sessionCount[activePath + 4 * i + 2] = db;
                sessionCount[activePath + 4 * i + 3] = da;

            }
        }

        /// <summary>
        /// Single packed ARGB colour into 4-byte RGBA bytes; as in the int version, the colour is
        /// unpacked once and the mask-scaled alpha goes to pa so the unpacked values stay valid for
        /// every pixel.
        /// </summary>
        internal override void PrintTeltanex(byte[] sessionCount, int activePath, int filterInitialized, int parentQuery, byte[] optionsCollection, int parentFilter)
        {
            int i;
            byte sa, sr, sg, sb;
            byte da, dr, dg, db;
            sa = (byte)((parentQuery >> 24) & 0xff);
            sr = (byte)((parentQuery >> 16) & 0xff);
            sg = (byte)((parentQuery >> 8) & 0xff);
            sb = (byte)((parentQuery >> 0) & 0xff);

            for (i = 0; i < filterInitialized; i++)
            {
                //if clip is empty continue
                if (optionsCollection[parentFilter + i] == 0)
                {
                    continue;
                }

                // The colour fractions are recomputed per pixel because the mask differs per
                // pixel, even though the colour does not.
                double fr = ((double)sr * optionsCollection[parentFilter + i]) / 65025.0;
                double fg = ((double)sg * optionsCollection[parentFilter + i]) / 65025.0;
                double fb = ((double)sb * optionsCollection[parentFilter + i]) / 65025.0;
                double fa = ((double)sa * optionsCollection[parentFilter + i]) / 65025.0;

                //do not proceed if source color is completely transparent
                if (fa <= 0)
                {
                    continue;
                }

                //destination color
                dr = sessionCount[activePath + 4 * i + 0];
                dg = sessionCount[activePath + 4 * i + 1];
                db = sessionCount[activePath + 4 * i + 2];
                da = sessionCount[activePath + 4 * i + 3];

                double r = (double)dr / 255;
                double g = (double)dg / 255;
                double b = (double)db / 255;
                double ab = (double)(da == 0 ? 1 : da) / 255;

                // Partial coverage reduces alpha into pa only; sa is reused unchanged by the next
                // pixel.
                byte pa = sa;
                if (optionsCollection[parentFilter + i] < 255)
                {
                    pa = (byte)((sa * optionsCollection[parentFilter + i] + 255) >> 8);
                }

                if (2 * fr < fa)
                {
                    r = r * (fa + (1 - r / ab) * (2 * fr - fa)) + fr * (1 - ab) + r * (1 - fa);
                }
                else if (8 * r <= ab)
                {
                    r = r * (fa + (1 - r / ab) * (2 * fr - fa) * (3 - 8 * r / ab)) + fr * (1 - ab) + r * (1 - fa);
                }
                else
                {
                    r = r * fa + (Math.Sqrt(r / ab) * ab - r) * (2 * fr - fa) + fr * (1 - ab) + r * (1 - fa);
                }

                if (2 * fg < fa)
                {
                    g = g * (fa + (1 - g / ab) * (2 * fg - fa)) + fg * (1 - ab) + g * (1 - fa);
                }
                else if (8 * g <= ab)
                {
                    g = g * (fa + (1 - g / ab) * (2 * fg - fa) * (3 - 8 * g / ab)) + fg * (1 - ab) + g * (1 - fa);
                }
                else
                {
                    g = g * fa + (Math.Sqrt(g / ab) * ab - g) * (2 * fg - fa) + fg * (1 - ab) + g * (1 - fa);
                }

                if (2 * fb < fa)
                {
                    b = b * (fa + (1 - b / ab) * (2 * fb - fa)) + fb * (1 - ab) + b * (1 - fa);
                }
                else if (8 * b <= ab)
                {
                    b = b * (fa + (1 - b / ab) * (2 * fb - fa) * (3 - 8 * b / ab)) + fb * (1 - ab) + b * (1 - fa);
                }
                else
                {
                    b = b * fa + (Math.Sqrt(b / ab) * ab - b) * (2 * fb - fa) + fb * (1 - ab) + b * (1 - fa);
                }

                db = (byte)(b * 255 + .5);
                dg = (byte)(g * 255 + .5);
                dr = (byte)(r * 255 + .5);

                //composite
                da = (byte)(pa + da - ((pa * da + 255) >> 8));

                sessionCount[activePath + 4 * i + 0] = dr;
                sessionCount[activePath + 4 * i + 1] = dg;
                sessionCount[activePath + 4 * i + 2] = db;
                sessionCount[activePath + 4 * i + 3] = da;

            }
        }


        /// <summary>
        /// Soft-light blend of a 4-byte RGBA source into a 3-byte RGB destination at activePath +
        /// 3*i; only colour bytes are read and written.
        /// </summary>
        internal override void AttachServer(byte[] sessionCount, int activePath, int filterInitialized, byte[] parentQuery, int optionsCollection, byte[] parentFilter, int logToken)
        {
            int i;
            byte sa, sr, sg, sb;
            byte da, dr, dg, db;


            for (i = 0; i < filterInitialized; i++)
            {
                //if clip is empty continue
                if (parentFilter[logToken + i] == 0)
                {
                    continue;
                }

                //source image color
                sr = parentQuery[optionsCollection + 4 * i + 0];
                sg = parentQuery[optionsCollection + 4 * i + 1];
                sb = parentQuery[optionsCollection + 4 * i + 2];
                sa = parentQuery[optionsCollection + 4 * i + 3];

                double fr = ((double)sr * parentFilter[logToken + i]) / 65025.0;
                double fg = ((double)sg * parentFilter[logToken + i]) / 65025.0;
                double fb = ((double)sb * parentFilter[logToken + i]) / 65025.0;
                double fa = ((double)sa * parentFilter[logToken + i]) / 65025.0;

                //do not proceed if source color is completely transparent
                if (fa <= 0)
                {
                    continue;
                }

                //destination color
                dr = sessionCount[activePath + 3 * i + 0];
                dg = sessionCount[activePath + 3 * i + 1];
                db = sessionCount[activePath + 3 * i + 2];
                // Treating the destination as opaque makes ab exactly 1, so every (1 - ab) term is
                // zero and r / ab is just r.
                da = 255;


                double r = (double)dr / 255;
                double g = (double)dg / 255;
                double b = (double)db / 255;
                double ab = (double)(da == 0 ? 1 : da) / 255;


                if (parentFilter[logToken + i] < 255)
                {
                    sa = (byte)((sa * parentFilter[logToken + i] + 255) >> 8);
                }

                if(2 * fr < fa)
                {
                    // With ab = 1 and full coverage of an opaque source (fa = 1), this reduces to
                    // r * (1 + (1 - r) * (2fr - 1)).
                    r = r * (fa + (1 - r / ab) * (2 * fr - fa)) + fr * (1 - ab) + r * (1 - fa);
                } else if(8 * r <= ab)
                {
                    r = r * (fa + (1 - r / ab) * (2 * fr - fa) * (3 - 8 * r / ab)) + fr * (1 - ab) + r * (1 - fa);
                } else
                {
                    r = r * fa + (Math.Sqrt(r / ab) * ab - r) * (2 * fr - fa) + fr * (1 - ab) + r * (1 - fa);
                }

                if (2 * fg < fa)
                {
                    g = g * (fa + (1 - g / ab) * (2 * fg - fa)) + fg * (1 - ab) + g * (1 - fa);
                }
                else if (8 * g <= ab)
                {
                    g = g * (fa + (1 - g / ab) * (2 * fg - fa) * (3 - 8 * g / ab)) + fg * (1 - ab) + g * (1 - fa);
                }
                else
                {
                    g = g * fa + (Math.Sqrt(g / ab) * ab - g) * (2 * fg - fa) + fg * (1 - ab) + g * (1 - fa);
                }

                if (2 * fb < fa)
                {
                    b = b * (fa + (1 - b / ab) * (2 * fb - fa)) + fb * (1 - ab) + b * (1 - fa);
                }
                else if (8 * b <= ab)
                {
                    b = b * (fa + (1 - b / ab) * (2 * fb - fa) * (3 - 8 * b / ab)) + fb * (1 - ab) + b * (1 - fa);
                }
                else
                {
                    b = b * fa + (Math.Sqrt(b / ab) * ab - b) * (2 * fb - fa) + fb * (1 - ab) + b * (1 - fa);
                }

                // Rounded to nearest as in the other overloads and stored directly, since this
                // layout keeps no alpha.
                db = (byte)(b * 255 + .5);
                dg = (byte)(g * 255 + .5);
                dr = (byte)(r * 255 + .5);


                // Only three bytes per pixel are written; skipped pixels keep their old colour.
                sessionCount[activePath + 3 * i + 0] = dr;
                sessionCount[activePath + 3 * i + 1] = dg;
                sessionCount[activePath + 3 * i + 2] = db;

            }
        }
    }

    /// <summary>
    /// Holds a string hash helper; it has no instance members.
    /// </summary>
    internal sealed class EmulatorType
    {
        /// <summary>
        /// Computes a 32-bit FNV-1a hash: for each character the hash is XORed with it and then
        /// multiplied by the prime, with uint overflow wrapping modulo 2^32 in an unchecked
        /// context. Each UTF-16 code unit is mixed in whole, so for ASCII-only text the result
        /// matches a byte-wise FNV-1a of its ASCII bytes, but other characters give different
        /// results. A null string returns 0.
        /// </summary>
        internal static uint DeployGroup(string sessionCount)
        {
            const uint FNV_prime = 16777619;
            const uint offset_basis = 2166136261;

            // Stays 0 when the string is null, because the offset basis is only assigned inside
            // the null check.
            uint hash = default(uint);

            if (sessionCount != null)
            {
                hash = offset_basis;

                // Iterates by UTF-16 code unit, so a surrogate pair contributes two steps.
                for (int i = 0; i < sessionCount.Length; ++i)
                {
                    // xor the hash with the string character
                    hash ^= sessionCount[i];
                    // multiplies the 32 bit result by the FNV magic prime
                    hash *= FNV_prime;
                }
            }
            return hash;
        }
    }

    /// <summary>
    /// Callback signature taking a path, a PdfRenderingGraphicsState and a flag that marks the path
    /// as a text path.
    /// </summary>
    internal delegate void BitmapTree(MivaFen.Rendering.Core.ExtensibleGraphicPath path, MivaFen.Rendering.PdfRenderingGraphicsState gs, bool isTextPath);

    /// <summary>
    /// Four members with the implicit values 0 through 3 in declaration order.
    /// </summary>
    internal enum ClientLayout
    {
        sessionCount,

        activePath,

        filterInitialized,

        parentQuery,
    }
}
