/*
 * Composites spans of pixels onto a destination buffer under a per-pixel coverage mask, using a
 * lighten rule. Each channel takes the larger of the source and destination contributions, plus
 * the part each layer shows outside the other's coverage. Each method name has an overload for a
 * per-pixel source and one for a single solid color. Each overload walks count pixels from the
 * given offsets and skips pixels whose mask byte is 0 or whose scaled source alpha is 0. The
 * variants differ in pixel layout: packed ints, 4-byte, 3-byte, 1-byte gray, and 2-byte
 * gray-plus-alpha destinations. Color is premultiplied by alpha before blending. Destinations with
 * an alpha channel get the union alpha; for the color layouts, the result is then divided back by
 * that alpha.
 */
using System;
using System.Runtime.CompilerServices;

namespace MivaFen.Render.Uwp
{
    /// <summary>
    /// Implements the ProjectToken span operations with one blend rule; every override changes
    /// destination in place.
    /// </summary>
    internal class DatabaseOptions : ProjectToken
    {
        // Constructor
        public DatabaseOptions() { }

        /// <summary>
        /// Packed ints hold alpha in bits 24–31 and the color channels in bits 16–23, 8–15 and 0–7;
        /// both buffers are read and written in that layout.
        /// </summary>
        internal override void EditTreeNode(int[] destination, int destinationOffset, int count, int[] source, int sourceOffset, byte[] mask, int maskOffset)
        {
            unchecked
            {
                byte sa, da, dr, dg, db, sr, sg, sb; // source, destination
                for (int i = 0; i < count; i++)
                {
                    // Zero coverage leaves the destination pixel untouched.
                    if (mask[maskOffset + i] != 0)
                    {
                        sa = (byte)((source[sourceOffset + i] >> 24) & 0xff);
                        sr = (byte)((source[sourceOffset + i] >> 16) & 0xff);
                        sg = (byte)((source[sourceOffset + i] >> 8) & 0xff);
                        sb = (byte)((source[sourceOffset + i]) & 0xff);

                        // Partial coverage scales alpha with (a * m + 255) >> 8; for example,
                        // alpha 128 under mask 128 gives (16384 + 255) >> 8 = 64. Full coverage
                        // keeps alpha as it is.
                        if (mask[maskOffset + i] < 0xff)
                        {
                            sa = (byte)((sa * mask[maskOffset + i] + 0xff) >> 8);
                        }

                        // The scaling rounds up, so a nonzero source alpha under a nonzero mask
                        // stays at least 1 ((1 * 1 + 255) >> 8 = 1). Only a fully transparent
                        // source pixel is skipped here.
                        if (sa != 0)
                        {
                            // Premultiplies the source channels by alpha with the same rounding:
                            // 200 at alpha 128 becomes (25600 + 255) >> 8 = 100.
                            sr = (byte)((sr * sa + 0xff) >> 8);
                            sg = (byte)((sg * sa + 0xff) >> 8);
                            sb = (byte)((sb * sa + 0xff) >> 8);

                            da = (byte)((destination[destinationOffset + i] >> 24) & 0xff);
                            dr = (byte)((destination[destinationOffset + i] >> 16) & 0xff);
                            dg = (byte)((destination[destinationOffset + i] >> 8) & 0xff);
                            db = (byte)((destination[destinationOffset + i]) & 0xff);
                            // The destination is premultiplied too, so a destination with alpha 0
                            // contributes no color.
                            dr = (byte)((dr * da + 0xff) >> 8);
                            dg = (byte)((dg * da + 0xff) >> 8);
                            db = (byte)((db * da + 0xff) >> 8);


                            // These complements, 255 − alpha, are the share of each layer that the
                            // other does not cover.
                            byte saSaturated = (byte)(0xff - sa);
                            byte daSaturated = (byte)(0xff - da);

                            // Lighten on premultiplied values: max(s·da, d·sa) + s·(255 − da) +
                            // d·(255 − sa), scaled back by 256. When both layers are opaque, the
                            // complements are 0 and the brighter channel wins: 200 against 50
                            // gives (200 · 255 + 255) >> 8 = 200.
                            dr = (byte)(((Math.Max(sr * da, dr * sa) + sr * daSaturated + dr * saSaturated + 0xff) >> 8));
                            dg = (byte)(((Math.Max(sg * da, dg * sa) + sg * daSaturated + dg * saSaturated + 0xff) >> 8));
                            db = (byte)(((Math.Max(sb * da, db * sa) + sb * daSaturated + db * saSaturated + 0xff) >> 8));
                            // Union alpha, sa + da − sa·da/255: 128 over 128 gives 128 + 128 − 64
                            // = 192. Because sa is nonzero here, the result is at least 1, so the
                            // divisions below never divide by zero.
                            da = (byte)(sa + da - ((sa * da + 0xff) >> 8));
                            // Dividing by the new alpha turns the premultiplied result back into
                            // straight color, and Min caps any rounding overshoot at 255. For
                            // example, 64 at alpha 128 gives 64 · 255 / 128 = 127.
                            dr = (byte)System.Math.Min(0xff, dr * 0xff / da);
                            dg = (byte)System.Math.Min(0xff, dg * 0xff / da);
                            db = (byte)System.Math.Min(0xff, db * 0xff / da);

                            // Repacks the pixel in the same bit layout it was read from; an alpha
                            // of 128 or more makes the int negative.
                            destination[destinationOffset + i] = (da << 24) + (dr << 16) + (dg << 8) + db;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Same blend with one packed color as the source for every pixel; its color channels are
        /// unpacked once, before the loop.
        /// </summary>
        internal override void EditTreeNode(int[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
        {
            unchecked
            {
                byte sa, da, dr, dg, db, sr, sg, sb, psr, psg, psb; // source, destination

                sr = (byte)((color >> 16) & 0xff);
                sg = (byte)((color >> 8) & 0xff);
                sb = (byte)((color) & 0xff);

                for (int i = 0; i < count; i++)
                {
                    if (mask[maskOffset + i] != 0)
                    {
                        // Alpha is reloaded from bits 24–31 for every pixel because the mask
                        // scaling below overwrites sa.
                        sa = (byte)((color >> 24) & 0xff);

                        if (mask[maskOffset + i] < 0xff)
                        {
                            sa = (byte)((sa * mask[maskOffset + i] + 0xff) >> 8);
                        }

                        if (sa != 0)
                        {
                            // The premultiplied values go into separate variables so that the
                            // straight sr, sg, sb stay intact for the next pixel.
                            psr = (byte)((sr * sa + 0xff) >> 8);
                            psg = (byte)((sg * sa + 0xff) >> 8);
                            psb = (byte)((sb * sa + 0xff) >> 8);

                            da = (byte)((destination[destinationOffset + i] >> 24) & 0xff);
                            dr = (byte)((destination[destinationOffset + i] >> 16) & 0xff);
                            dg = (byte)((destination[destinationOffset + i] >> 8) & 0xff);
                            db = (byte)((destination[destinationOffset + i]) & 0xff);
                            dr = (byte)((dr * da + 0xff) >> 8);
                            dg = (byte)((dg * da + 0xff) >> 8);
                            db = (byte)((db * da + 0xff) >> 8);


                            byte saSaturated = (byte)(0xff - sa);
                            byte daSaturated = (byte)(0xff - da);

                            dr = (byte)(((Math.Max(psr * da, dr * sa) + psr * daSaturated + dr * saSaturated + 0xff) >> 8));
                            dg = (byte)(((Math.Max(psg * da, dg * sa) + psg * daSaturated + dg * saSaturated + 0xff) >> 8));
                            db = (byte)(((Math.Max(psb * da, db * sa) + psb * daSaturated + db * saSaturated + 0xff) >> 8));
                            da = (byte)(sa + da - ((sa * da + 0xff) >> 8));
                            dr = (byte)System.Math.Min(0xff, dr * 0xff / da);
                            dg = (byte)System.Math.Min(0xff, dg * 0xff / da);
                            db = (byte)System.Math.Min(0xff, db * 0xff / da);

                            destination[destinationOffset + i] = (da << 24) + (dr << 16) + (dg << 8) + db;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Source and destination hold 4 bytes per pixel, with alpha in byte 3. Channels are
        /// matched by byte position: source byte 0 blends with destination byte 0, and byte 2 with
        /// byte 2.
        /// </summary>
        internal override void EditTreeNode(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
        {
            unchecked
            {
                byte sa, da, dr, dg, db, sr, sg, sb; // source, destination
                for (int i = 0; i < count; i++)
                {
                    if (mask[maskOffset + i] != 0)
                    {
                        // Source bytes 0 to 2 are read as color and byte 3 as alpha, in the same
                        // positions as the destination bytes they are paired with below.
                        sr = source[sourceOffset + i * 4 + 0];
                        sg = source[sourceOffset + i * 4 + 1];
                        sb = source[sourceOffset + i * 4 + 2];
                        sa = source[sourceOffset + i * 4 + 3];

                        if (mask[maskOffset + i] < 0xff)
                        {
                            sa = (byte)((sa * mask[maskOffset + i] + 0xff) >> 8);
                        }

                        if (sa != 0)
                        {
                            sr = (byte)((sr * sa + 0xff) >> 8);
                            sg = (byte)((sg * sa + 0xff) >> 8);
                            sb = (byte)((sb * sa + 0xff) >> 8);

                            // get
                            db = destination[destinationOffset + i * 4 + 0];
                            dg = destination[destinationOffset + i * 4 + 1];
                            dr = destination[destinationOffset + i * 4 + 2];
                            da = destination[destinationOffset + i * 4 + 3];

                            // transform
                            db = (byte)((db * da + 0xff) >> 8);
                            dg = (byte)((dg * da + 0xff) >> 8);
                            dr = (byte)((dr * da + 0xff) >> 8);

                            byte saSaturated = (byte)(0xff - sa);
                            byte daSaturated = (byte)(0xff - da);

                            // Byte 0 of the result is built from source byte 0 and destination
                            // byte 0, in the same way for bytes 1 and 2.
                            db = (byte)(((Math.Max(sr * da, db * sa) + sr * daSaturated + db * saSaturated + 0xff) >> 8));
                            dg = (byte)(((Math.Max(sg * da, dg * sa) + sg * daSaturated + dg * saSaturated + 0xff) >> 8));
                            dr = (byte)(((Math.Max(sb * da, dr * sa) + sb * daSaturated + dr * saSaturated + 0xff) >> 8));
                            da = (byte)(sa + da - ((sa * da + 0xff) >> 8));
                            db = (byte)System.Math.Min(0xff, db * 0xff / da);
                            dg = (byte)System.Math.Min(0xff, dg * 0xff / da);
                            dr = (byte)System.Math.Min(0xff, dr * 0xff / da);

                            // set
                            destination[destinationOffset + i * 4 + 0] = db;
                            destination[destinationOffset + i * 4 + 1] = dg;
                            destination[destinationOffset + i * 4 + 2] = dr;
                            destination[destinationOffset + i * 4 + 3] = da;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Solid-color version of the 4-byte blend. Color bits 16–23 blend into byte 0, bits 8–15
        /// into byte 1 and bits 0–7 into byte 2 of each destination pixel.
        /// </summary>
        internal override void EditTreeNode(byte[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
        {
            unchecked
            {
                byte sa, da, dr, dg, db, sr, sg, sb, psr, psg, psb; // source, destination

                sr = (byte)((color >> 16) & 0xff);
                sg = (byte)((color >> 8) & 0xff);
                sb = (byte)((color) & 0xff);

                for (int i = 0; i < count; i++)
                {
                    if (mask[maskOffset + i] != 0)
                    {
                        sa = (byte)((color >> 24) & 0xff);

                        if (mask[maskOffset + i] < 0xff)
                        {
                            sa = (byte)((sa * mask[maskOffset + i] + 0xff) >> 8);
                        }

                        if (sa != 0)
                        {
                            psr = (byte)((sr * sa + 0xff) >> 8);
                            psg = (byte)((sg * sa + 0xff) >> 8);
                            psb = (byte)((sb * sa + 0xff) >> 8);

                            // get
                            db = destination[destinationOffset + i * 4 + 0];
                            dg = destination[destinationOffset + i * 4 + 1];
                            dr = destination[destinationOffset + i * 4 + 2];
                            da = destination[destinationOffset + i * 4 + 3];

                            // transform
                            db = (byte)((db * da + 0xff) >> 8);
                            dg = (byte)((dg * da + 0xff) >> 8);
                            dr = (byte)((dr * da + 0xff) >> 8);

                            byte saSaturated = (byte)(0xff - sa);
                            byte daSaturated = (byte)(0xff - da);

                            db = (byte)(((Math.Max(psr * da, db * sa) + psr * daSaturated + db * saSaturated + 0xff) >> 8));
                            dg = (byte)(((Math.Max(psg * da, dg * sa) + psg * daSaturated + dg * saSaturated + 0xff) >> 8));
                            dr = (byte)(((Math.Max(psb * da, dr * sa) + psb * daSaturated + dr * saSaturated + 0xff) >> 8));
                            da = (byte)(sa + da - ((sa * da + 0xff) >> 8));
                            db = (byte)System.Math.Min(0xff, db * 0xff / da);
                            dg = (byte)System.Math.Min(0xff, dg * 0xff / da);
                            dr = (byte)System.Math.Min(0xff, dr * 0xff / da);

                            // set
                            destination[destinationOffset + i * 4 + 0] = db;
                            destination[destinationOffset + i * 4 + 1] = dg;
                            destination[destinationOffset + i * 4 + 2] = dr;
                            destination[destinationOffset + i * 4 + 3] = da;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The source has 4 bytes per pixel with alpha in byte 3; the destination has 3 bytes per
        /// pixel and no alpha. The destination is treated as opaque, so da is fixed at 255 and no
        /// alpha is written.
        /// </summary>
        internal override void EditActivator(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
        {
            unchecked
            {
                byte sa, da = 255, dr, dg, db, sr, sg, sb; // source, destination
                for (int i = 0; i < count; i++)
                {
                    if (mask[maskOffset + i] != 0)
                    {
                        sr = source[sourceOffset + i * 4 + 0];
                        sg = source[sourceOffset + i * 4 + 1];
                        sb = source[sourceOffset + i * 4 + 2];
                        sa = source[sourceOffset + i * 4 + 3];

                        if (mask[maskOffset + i] < 0xff)
                        {
                            sa = (byte)((sa * mask[maskOffset + i] + 0xff) >> 8);
                        }

                        if (sa != 0)
                        {
                            sr = (byte)((sr * sa + 0xff) >> 8);
                            sg = (byte)((sg * sa + 0xff) >> 8);
                            sb = (byte)((sb * sa + 0xff) >> 8);

                            // get
                            db = destination[destinationOffset + i * 3 + 0];
                            dg = destination[destinationOffset + i * 3 + 1];
                            dr = destination[destinationOffset + i * 3 + 2];

                            // transform
                            db = (byte)((db * da + 0xff) >> 8);
                            dg = (byte)((dg * da + 0xff) >> 8);
                            dr = (byte)((dr * da + 0xff) >> 8);

                            // With da at 255, premultiplying barely changes a value (100 gives
                            // (25500 + 255) >> 8 = 100), and the destination complement is 0.
                            byte saSaturated = (byte)(0xff - sa);
                            byte daSaturated = (byte)(0xff - da);

                            // Against an opaque destination the formula reduces to max(s·255,
                            // d·sa) + d·(255 − sa). The result is written back directly, with no
                            // division by alpha.
                            db = (byte)(((Math.Max(sr * da, db * sa) + sr * daSaturated + db * saSaturated + 0xff) >> 8));
                            dg = (byte)(((Math.Max(sg * da, dg * sa) + sg * daSaturated + dg * saSaturated + 0xff) >> 8));
                            dr = (byte)(((Math.Max(sb * da, dr * sa) + sb * daSaturated + dr * saSaturated + 0xff) >> 8));

                            // set
                            destination[destinationOffset + i * 3 + 0] = db;
                            destination[destinationOffset + i * 3 + 1] = dg;
                            destination[destinationOffset + i * 3 + 2] = dr;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Solid-color counterpart for 3-byte opaque destinations. As in the 4-byte color overload,
        /// bits 16–23 blend into byte 0 and bits 0–7 into byte 2.
        /// </summary>
        internal override void EditActivator(byte[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
        {
            unchecked
            {
                byte sa, da = 255, dr, dg, db, sr, sg, sb, psr, psg, psb; // source, destination

                sr = (byte)((color >> 16) & 0xff);
                sg = (byte)((color >> 8) & 0xff);
                sb = (byte)((color) & 0xff);

                for (int i = 0; i < count; i++)
                {
                    if (mask[maskOffset + i] != 0)
                    {
                        sa = (byte)((color >> 24) & 0xff);

                        if (mask[maskOffset + i] < 0xff)
                        {
                            sa = (byte)((sa * mask[maskOffset + i] + 0xff) >> 8);
                        }

                        if (sa != 0)
                        {
                            psr = (byte)((sr * sa + 0xff) >> 8);
                            psg = (byte)((sg * sa + 0xff) >> 8);
                            psb = (byte)((sb * sa + 0xff) >> 8);

                            // get
                            db = destination[destinationOffset + i * 3 + 0];
                            dg = destination[destinationOffset + i * 3 + 1];
                            dr = destination[destinationOffset + i * 3 + 2];

                            // transform
                            db = (byte)((db * da + 0xff) >> 8);
                            dg = (byte)((dg * da + 0xff) >> 8);
                            dr = (byte)((dr * da + 0xff) >> 8);

                            byte saSaturated = (byte)(0xff - sa);
                            byte daSaturated = (byte)(0xff - da);

                            db = (byte)(((Math.Max(psr * da, db * sa) + psr * daSaturated + db * saSaturated + 0xff) >> 8));
                            dg = (byte)(((Math.Max(psg * da, dg * sa) + psg * daSaturated + dg * saSaturated + 0xff) >> 8));
                            dr = (byte)(((Math.Max(psb * da, dr * sa) + psb * daSaturated + dr * saSaturated + 0xff) >> 8));

                            // set
                            destination[destinationOffset + i * 3 + 0] = db;
                            destination[destinationOffset + i * 3 + 1] = dg;
                            destination[destinationOffset + i * 3 + 2] = dr;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Gray variant: the source has 2 bytes per pixel (gray, then alpha), and the destination
        /// is a single gray byte treated as opaque.
        /// </summary>
        internal override void ProcessPage(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
        {
            unchecked
            {
                byte sa, da = 255, dg, sg; // source, destination
                for (int i = 0; i < count; i++)
                {
                    if (mask[maskOffset + i] != 0)
                    {
                        // get
                        sg = source[sourceOffset + i * 2 + 0];
                        sa = source[sourceOffset + i * 2 + 1];

                        if (mask[maskOffset + i] < 0xff)
                        {
                            sa = (byte)((sa * mask[maskOffset + i] + 0xff) >> 8);
                        }

                        if (sa != 0)
                        {
                            sg = (byte)((sg * sa + 0xff) >> 8);

                            // get
                            dg = destination[destinationOffset + i];
                            // The destination gray is treated as fully opaque, so premultiplying
                            // it by 255 leaves it practically unchanged.
                            dg = (byte)((dg * da + 0xff) >> 8);

                            byte saSaturated = (byte)(0xff - sa);
                            byte daSaturated = (byte)(0xff - da);

                            // Same rule on one channel. With an opaque source gray of 100 over
                            // 150, the result is (150 · 255 + 255) >> 8 = 150, so the brighter
                            // value stays.
                            dg = (byte)(((Math.Max(sg * da, dg * sa) + sg * daSaturated + dg * saSaturated + 0xff) >> 8));

                            destination[destinationOffset + i] = dg;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Solid gray: the gray value comes from bits 0–7 of color and alpha from bits 8–15.
        /// </summary>
        internal override void ProcessPage(byte[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
        {
            unchecked
            {
                byte sa, da = 255, dg, sg, g; // source, destination

                g = (byte)(color & 0xff);

                for (int i = 0; i < count; i++)
                {
                    if (mask[maskOffset + i] != 0)
                    {
                        // get
                        sa = (byte)((color >> 8) & 0xff);

                        if (mask[maskOffset + i] < 0xff)
                        {
                            sa = (byte)((sa * mask[maskOffset + i] + 0xff) >> 8);
                        }

                        if (sa != 0)
                        {
                            // Premultiplied into sg so that g keeps the straight value for later
                            // pixels.
                            sg = (byte)((g * sa + 0xff) >> 8);

                            // get
                            dg = destination[destinationOffset + i];
                            dg = (byte)((dg * da + 0xff) >> 8);

                            byte saSaturated = (byte)(0xff - sa);
                            byte daSaturated = (byte)(0xff - da);

                            dg = (byte)(((Math.Max(sg * da, dg * sa) + sg * daSaturated + dg * saSaturated + 0xff) >> 8));

                            destination[destinationOffset + i] = dg;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Both buffers hold 2 bytes per pixel, gray then alpha; the destination alpha is read,
        /// blended and written back.
        /// </summary>
        internal override void UncheckTeltanex(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
        {
            unchecked
            {
                byte sa, da, dg, g; // source, destination
                for (int i = 0; i < count; i++)
                {
                    if (mask[maskOffset + i] != 0)
                    {
                        // get
                        g = source[sourceOffset + i * 2 + 0];
                        sa = source[sourceOffset + i * 2 + 1];

                        if (mask[maskOffset + i] < 0xff)
                        {
                            sa = (byte)((sa * mask[maskOffset + i] + 0xff) >> 8);
                        }

                        if (sa != 0)
                        {
                            g = (byte)((g * sa + 0xff) >> 8);

                            // get
                            dg = destination[destinationOffset + i * 2 + 0];
                            // Destination alpha comes from the pixel itself here, so a transparent
                            // destination gray adds nothing to the blend.
                            da = destination[destinationOffset + i * 2 + 1];
                            dg = (byte)((dg * da + 0xff) >> 8);

                            byte saSaturated = (byte)(0xff - sa);
                            byte daSaturated = (byte)(0xff - da);

                            dg = (byte)(((Math.Max(g * da, dg * sa) + g * daSaturated + dg * saSaturated + 0xff) >> 8));
                            // Same union alpha as the color variants; an opaque source gives 255
                            // over any destination, for example 255 + 100 − 100 for a destination
                            // alpha of 100.
                            da = (byte)(sa + da - ((sa * da + 0xff) >> 8));

                            destination[destinationOffset + i * 2 + 0] = dg;
                            destination[destinationOffset + i * 2 + 1] = da;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Solid-color version of the 2-byte gray-alpha blend, taking gray from bits 0–7 and alpha
        /// from bits 8–15 of color.
        /// </summary>
        internal override void UncheckTeltanex(byte[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
        {
            unchecked
            {
                byte sa, da, dg, sg, g; // source, destination

                g = (byte)(color & 0xff);

                for (int i = 0; i < count; i++)
                {
                    if (mask[maskOffset + i] != 0)
                    {
                        // get
                        sa = (byte)((color >> 8) & 0xff);

                        if (mask[maskOffset + i] < 0xff)
                        {
                            sa = (byte)((sa * mask[maskOffset + i] + 0xff) >> 8);
                        }

                        if (sa != 0)
                        {
                            // Kept in sg so that g stays straight for the next pixel, whose mask
                            // may scale alpha differently.
                            sg = (byte)((g * sa + 0xff) >> 8);

                            // get
                            dg = destination[destinationOffset + i * 2 + 0];
                            da = destination[destinationOffset + i * 2 + 1];
                            dg = (byte)((dg * da + 0xff) >> 8);

                            byte saSaturated = (byte)(0xff - sa);
                            byte daSaturated = (byte)(0xff - da);

                            dg = (byte)(((Math.Max(sg * da, dg * sa) + sg * daSaturated + dg * saSaturated + 0xff) >> 8));
                            da = (byte)(sa + da - ((sa * da + 0xff) >> 8));

                            destination[destinationOffset + i * 2 + 0] = dg;
                            destination[destinationOffset + i * 2 + 1] = da;
                        }
                    }
                }
            }
        }
    }
}
