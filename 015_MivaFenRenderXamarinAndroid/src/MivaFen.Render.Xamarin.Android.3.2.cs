/*
 * Blends pixel spans with a multiply formula, s·d + s·(1 − ad) + d·(1 − as), across packed ARGB
 * ints and RGBA bytes with alpha, opaque RGB and single-byte grey, and grey-plus-alpha byte pairs,
 * each fed by a source array or by one packed colour. Each method walks count pixels, skips zero
 * mask bytes, scales the source alpha by partial coverage and does nothing when it reaches zero.
 * Layouts with destination alpha premultiply both sides, blend, form the union alpha and divide
 * back to straight values; the ARGB and RGBA paths instead copy the source straight into a
 * destination whose alpha is zero. Opaque layouts fix destination alpha at 255 and write colour
 * only. No state is shared between calls.
 */
namespace MivaFen.Render.Xamarin.Android
{
    using global::Android;
    using global::Android.Graphics;
    using global::Android.Graphics.Drawables;

    /// <summary>
    /// Holds no fields; each override reads only its arguments and writes only the destination
    /// span.
    /// </summary>
    class AssistantHelper : DriveOptions
    {
        public AssistantHelper()
        {
        }

        #region

        /// <summary>
        /// Multiplies packed ARGB source pixels into packed ARGB destination pixels in place,
        /// stepping destination, source and mask by the same i, so each needs count elements past
        /// its offset.
        /// </summary>
        internal override void RemoveDevice(int[] destination, int destinationOffset, int count, int[] source, int sourceOffset, byte[] mask, int maskOffset)
        {
            for (int i = 0; i < count; i++)
            {
                if (mask[maskOffset + i] != 0)
                {
                    byte a1 = (byte)((source[sourceOffset + i] >> 24) & 0xff);
                    byte r1 = (byte)((source[sourceOffset + i] >> 16) & 0xff);
                    byte g1 = (byte)((source[sourceOffset + i] >> 8) & 0xff);
                    byte b1 = (byte)(source[sourceOffset + i] & 0xff);

                    // Partial coverage scales only the source alpha, e.g. alpha 200 under mask 64
                    // gives (12800 + 255) >> 8 = 50.
                    if (mask[maskOffset + i] < 0xFF)
                    {
                        a1 = (byte)((a1 * mask[maskOffset + i] + 0xFF) >> 8);
                    }

                    // A fully transparent source leaves the pixel as it was; past here a1 is at
                    // least 1, which keeps the union alpha below at least a1 and so non-zero.
                    if (a1 != 0)
                    {
                        // Source colour is premultiplied by the coverage-scaled alpha before
                        // blending.
                        byte r4 = (byte)((r1 * a1 + 0xFF) >> 8);
                        byte g4 = (byte)((g1 * a1 + 0xFF) >> 8);
                        byte b4 = (byte)((b1 * a1 + 0xFF) >> 8);
                        // copy to tmp
                        byte a2 = (byte)((destination[destinationOffset + i] >> 24) & 0xff);
                        byte r2 = (byte)((destination[destinationOffset + i] >> 16) & 0xff);
                        byte g2 = (byte)((destination[destinationOffset + i] >> 8) & 0xff);
                        byte b2 = (byte)(destination[destinationOffset + i] & 0xff);

                        // r3, g3 and b3 are assigned only in the branch where the destination has
                        // alpha.
                        byte r3, g3, b3;
                        // An empty destination takes the straight, non-premultiplied source
                        // values as they are.
                        if (a2 != 0)
                        {
                            // Destination colour is premultiplied by its own alpha.
                            r3 = (byte)((r2 * a2 + 0xFF) >> 8);
                            g3 = (byte)((g2 * a2 + 0xFF) >> 8);
                            b3 = (byte)((b2 * a2 + 0xFF) >> 8);
                            // Complements 1 − as and 1 − ad on the 0–255 scale, where 255 stands
                            // for 1.
                            byte _a1 = (byte)(0xff - a1);
                            byte _a2 = (byte)(0xff - a2);
                            // Multiply plus the terms for the parts each side leaves uncovered.
                            // Opaque 128 on opaque 128 gives (16384 + 255) >> 8 = 64; an opaque
                            // white destination returns the source, e.g. (128·255 + 255) >> 8 =
                            // 128.
                            r2 = (byte)((r4 * r3 + r4 * _a2 + r3 * _a1 + 0xFF) >> 8);
                            g2 = (byte)((g4 * g3 + g4 * _a2 + g3 * _a1 + 0xFF) >> 8);
                            b2 = (byte)((b4 * b3 + b4 * _a2 + b3 * _a1 + 0xFF) >> 8);
                            // Union alpha, e.g. 128 and 128 give 256 − 64 = 192; it cannot fall
                            // below a1 and so stays non-zero.
                            a2 = (byte)(a1 + a2 - ((a1 * a2 + 0xFF) >> 8));
                            // Divides the colour by the union alpha so the pixel is stored straight.
                            r2 = (byte)global::System.Math.Min(0xFF, r2 * 0xFF / a2);
                            // E.g. a premultiplied 64 under union alpha 192 becomes 64·255 / 192 =
                            // 85; Math.Min holds any rounding overshoot to 255.
                            g2 = (byte)global::System.Math.Min(0xFF, g2 * 0xFF / a2);
                            b2 = (byte)global::System.Math.Min(0xFF, b2 * 0xFF / a2);
                        }
                        else
                        {
                            // The straight source channels and the coverage-scaled alpha are
                            // copied as they are, skipping the premultiply-and-divide round trip;
                            // e.g. an opaque source under mask 128 is stored with its own colour
                            // and alpha 128.
                            r2 = r1;
                            g2 = g1;
                            b2 = b1;
                            a2 = a1;
                        }

                        // The result is stored straight, whether or not the destination already
                        // had alpha.
                        destination[destinationOffset + i] = (a2 << 24) + (r2 << 16) + (g2 << 8) + b2;
                    }
                }
            }
        }

        /// <summary>
        /// Multiplies one packed ARGB colour into ARGB destination pixels. Red, green and blue are
        /// unpacked once before the loop since only alpha depends on each pixel's mask.
        /// </summary>
        internal override void RemoveDevice(int[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
        {
            byte r1 = (byte)((color >> 16) & 0xff);
            byte g1 = (byte)((color >> 8) & 0xff);
            byte b1 = (byte)(color & 0xff);

            for (int i = 0; i < count; i++)
            {
                if (mask[maskOffset + i] != 0)
                {
                    // Alpha is re-read from the colour on every covered pixel, because the
                    // previous pixel's coverage may have scaled it.
                    byte a1 = (byte)((color >> 24) & 0xff);

                    if (mask[maskOffset + i] < 0xFF)
                    {
                        a1 = (byte)((a1 * mask[maskOffset + i] + 0xFF) >> 8);
                    }

                    if (a1 != 0)
                    {
                        // The premultiplied colour is recomputed per pixel because a1 varies with
                        // coverage.
                        byte r4 = (byte)((r1 * a1 + 0xFF) >> 8);
                        byte g4 = (byte)((g1 * a1 + 0xFF) >> 8);
                        byte b4 = (byte)((b1 * a1 + 0xFF) >> 8);

                        // copy to tmp
                        byte a2 = (byte)((destination[destinationOffset + i] >> 24) & 0xff);
                        byte r2 = (byte)((destination[destinationOffset + i] >> 16) & 0xff);
                        byte g2 = (byte)((destination[destinationOffset + i] >> 8) & 0xff);
                        byte b2 = (byte)(destination[destinationOffset + i] & 0xff);

                        byte r3, g3, b3;
                        if (a2 != 0)
                        {
                            r3 = (byte)((r2 * a2 + 0xFF) >> 8);
                            g3 = (byte)((g2 * a2 + 0xFF) >> 8);
                            b3 = (byte)((b2 * a2 + 0xFF) >> 8);

                            byte _a1 = (byte)(0xff - a1);
                            byte _a2 = (byte)(0xff - a2);
                            r2 = (byte)((r4 * r3 + r4 * _a2 + r3 * _a1 + 0xFF) >> 8);
                            g2 = (byte)((g4 * g3 + g4 * _a2 + g3 * _a1 + 0xFF) >> 8);
                            b2 = (byte)((b4 * b3 + b4 * _a2 + b3 * _a1 + 0xFF) >> 8);
                            a2 = (byte)(a1 + a2 - ((a1 * a2 + 0xFF) >> 8));
                            r2 = (byte)global::System.Math.Min(0xFF, r2 * 0xFF / a2);
                            g2 = (byte)global::System.Math.Min(0xFF, g2 * 0xFF / a2);
                            b2 = (byte)global::System.Math.Min(0xFF, b2 * 0xFF / a2);
                        }
                        else
                        {
                            // An empty destination takes the colour's straight channels and its
                            // coverage-scaled alpha.
                            r2 = r1;
                            g2 = g1;
                            b2 = b1;
                            a2 = a1;
                        }

                        destination[destinationOffset + i] = (a2 << 24) + (r2 << 16) + (g2 << 8) + b2;
                    }
                }
            }
        }

        /// <summary>
        /// RGBA byte variant: red, green, blue, alpha per pixel at offset + 4·i, while the mask
        /// byte stays at maskOffset + i; both pixel arrays need 4·count bytes past their offsets.
        /// </summary>
        internal override void RemoveDevice(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
        {
            for (int i = 0; i < count; i++)
            {
                if (mask[maskOffset + i] != 0)
                {
                    byte r1 = source[sourceOffset + 4 * i];
                    byte g1 = source[sourceOffset + 4 * i + 1];
                    byte b1 = source[sourceOffset + 4 * i + 2];
                    // Alpha is the fourth byte here, not the top byte as in the int overloads.
                    byte a1 = source[sourceOffset + 4 * i + 3];

                    if (mask[maskOffset + i] < 0xFF)
                    {
                        a1 = (byte)((a1 * mask[maskOffset + i] + 0xFF) >> 8);
                    }

                    if (a1 != 0)
                    {
                        byte r4 = (byte)((r1 * a1 + 0xFF) >> 8);
                        byte g4 = (byte)((g1 * a1 + 0xFF) >> 8);
                        byte b4 = (byte)((b1 * a1 + 0xFF) >> 8);

                        // copy to tmp
                        byte r2 = destination[destinationOffset + 4 * i];
                        byte g2 = destination[destinationOffset + 4 * i + 1];
                        byte b2 = destination[destinationOffset + 4 * i + 2];
                        // The destination alpha, from the fourth byte, decides between blending
                        // and the straight copy below.
                        byte a2 = destination[destinationOffset + 4 * i + 3];

                        byte r3, g3, b3;
                        if (a2 != 0)
                        {
                            r3 = (byte)((r2 * a2 + 0xFF) >> 8);
                            g3 = (byte)((g2 * a2 + 0xFF) >> 8);
                            b3 = (byte)((b2 * a2 + 0xFF) >> 8);
                            byte _a1 = (byte)(0xff - a1);
                            byte _a2 = (byte)(0xff - a2);
                            r2 = (byte)((r4 * r3 + r4 * _a2 + r3 * _a1 + 0xFF) >> 8);
                            g2 = (byte)((g4 * g3 + g4 * _a2 + g3 * _a1 + 0xFF) >> 8);
                            b2 = (byte)((b4 * b3 + b4 * _a2 + b3 * _a1 + 0xFF) >> 8);
                            a2 = (byte)(a1 + a2 - ((a1 * a2 + 0xFF) >> 8));
                            r2 = (byte)global::System.Math.Min(0xFF, r2 * 0xFF / a2);
                            g2 = (byte)global::System.Math.Min(0xFF, g2 * 0xFF / a2);
                            b2 = (byte)global::System.Math.Min(0xFF, b2 * 0xFF / a2);
                        }
                        else
                        {
                            r2 = r1;
                            g2 = g1;
                            b2 = b1;
                            a2 = a1;
                        }

                        // All four bytes are written back, alpha being the union or, for an empty
                        // destination, the scaled source alpha.
                        destination[destinationOffset + 4 * i] = r2;
                        destination[destinationOffset + 4 * i + 1] = g2;
                        destination[destinationOffset + 4 * i + 2] = b2;
                        destination[destinationOffset + 4 * i + 3] = a2;
                    }
                }
            }
        }

        /// <summary>
        /// RGBA byte destination with one packed colour; the colour keeps its ARGB packing though
        /// the destination is byte RGBA.
        /// </summary>
        internal override void RemoveDevice(byte[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
        {
            byte r1 = (byte)((color >> 16) & 0xff);
            byte g1 = (byte)((color >> 8) & 0xff);
            byte b1 = (byte)(color & 0xff);

            for (int i = 0; i < count; i++)
            {
                if (mask[maskOffset + i] != 0)
                {
                    // Alpha from the colour's top byte, rescaled per pixel by the mask.
                    byte a1 = (byte)((color >> 24) & 0xff);

                    if (mask[maskOffset + i] < 0xFF)
                    {
                        a1 = (byte)((a1 * mask[maskOffset + i] + 0xFF) >> 8);
                    }

                    if (a1 != 0)
                    {
                        byte r4 = (byte)((r1 * a1 + 0xFF) >> 8);
                        byte g4 = (byte)((g1 * a1 + 0xFF) >> 8);
                        byte b4 = (byte)((b1 * a1 + 0xFF) >> 8);

                        // copy to tmp
                        byte r2 = destination[destinationOffset + 4 * i];
                        byte g2 = destination[destinationOffset + 4 * i + 1];
                        byte b2 = destination[destinationOffset + 4 * i + 2];
                        byte a2 = destination[destinationOffset + 4 * i + 3];

                        byte r3, g3, b3;
                        if (a2 != 0)
                        {
                            r3 = (byte)((r2 * a2 + 0xFF) >> 8);
                            g3 = (byte)((g2 * a2 + 0xFF) >> 8);
                            b3 = (byte)((b2 * a2 + 0xFF) >> 8);

                            byte _a1 = (byte)(0xff - a1);
                            byte _a2 = (byte)(0xff - a2);
                            r2 = (byte)((r4 * r3 + r4 * _a2 + r3 * _a1 + 0xFF) >> 8);
                            g2 = (byte)((g4 * g3 + g4 * _a2 + g3 * _a1 + 0xFF) >> 8);
                            b2 = (byte)((b4 * b3 + b4 * _a2 + b3 * _a1 + 0xFF) >> 8);
                            a2 = (byte)(a1 + a2 - ((a1 * a2 + 0xFF) >> 8));
                            r2 = (byte)global::System.Math.Min(0xFF, r2 * 0xFF / a2);
                            g2 = (byte)global::System.Math.Min(0xFF, g2 * 0xFF / a2);
                            b2 = (byte)global::System.Math.Min(0xFF, b2 * 0xFF / a2);
                        }
                        else
                        {
                            r2 = r1;
                            g2 = g1;
                            b2 = b1;
                            a2 = a1;
                        }

                        // Stored in RGBA order, so the colour's top-byte alpha ends up in the
                        // fourth byte.
                        destination[destinationOffset + 4 * i] = r2;
                        destination[destinationOffset + 4 * i + 1] = g2;
                        destination[destinationOffset + 4 * i + 2] = b2;
                        destination[destinationOffset + 4 * i + 3] = a2;
                    }
                }
            }
        }
        #endregion

        #region
        /// <summary>
        /// Multiplies RGBA source pixels into an opaque RGB destination, three bytes per pixel at
        /// destinationOffset + 3·i. Unlike PartitionEditor.ViewConnection, coverage scales only the
        /// alpha, and the colour is premultiplied afterwards by that scaled alpha.
        /// </summary>
        internal override void ViewConnection(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
        {
            // Destination alpha is fixed at 255: the destination colour is used without
            // premultiplying and _a1 below is 0.
            byte a1 = 255;
            for (int i = 0; i < count; i++)
            {
                if (mask[maskOffset + i] != 0)
                {
                    byte r1 = source[sourceOffset + 4 * i];
                    byte g1 = source[sourceOffset + 4 * i + 1];
                    byte b1 = source[sourceOffset + 4 * i + 2];
                    byte a2 = source[sourceOffset + 4 * i + 3];

                    // Source alpha lives in a2 in this method, since a1 stands for the fixed
                    // destination alpha.
                    if (mask[maskOffset + i] < 0xFF)
                    {
                        a2 = (byte)((a2 * mask[maskOffset + i] + 0xFF) >> 8);
                    }

                    if (a2 != 0)
                    {
                        // Premultiplied source colour, from the coverage-scaled alpha.
                        byte r4 = (byte)((r1 * a2 + 0xFF) >> 8);
                        byte g4 = (byte)((g1 * a2 + 0xFF) >> 8);
                        byte b4 = (byte)((b1 * a2 + 0xFF) >> 8);

                        // r1, g1 and b1 are reused to hold the destination colour once the source
                        // values sit in r4, g4 and b4.
                        r1 = destination[destinationOffset + 3 * i];
                        g1 = destination[destinationOffset + 3 * i + 1];
                        b1 = destination[destinationOffset + 3 * i + 2];

                        byte r2 = r1;
                        byte g2 = g1;
                        byte b2 = b1;

                        byte _a2 = (byte)(0xff - a2);
                        byte _a1 = (byte)(0xff - a1);

                        // With _a1 zero the s·(1 − ad) term adds nothing, leaving s·d + d·(1 −
                        // as); opaque source 128 over destination 200 gives (25600 + 255) >> 8 =
                        // 100.
                        r1 = (byte)((r4 * r2 + r4 * _a1 + r2 * _a2 + 0xff) >> 8);
                        g1 = (byte)((g4 * g2 + g4 * _a1 + g2 * _a2 + 0xff) >> 8);
                        b1 = (byte)((b4 * b2 + b4 * _a1 + b2 * _a2 + 0xff) >> 8);

                        // There is no alpha to store, so the blended colour is written straight
                        // back.
                        destination[destinationOffset + 3 * i] = r1;
                        destination[destinationOffset + 3 * i + 1] = g1;
                        destination[destinationOffset + 3 * i + 2] = b1;
                    }
                }
            }
        }

        /// <summary>
        /// Same opaque-RGB multiply with one packed ARGB colour; its colour channels are unpacked
        /// once before the loop.
        /// </summary>
        internal override void ViewConnection(byte[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
        {
            byte a1 = 255;
            byte r1 = (byte)((color >> 16) & 0xff);
            byte g1 = (byte)((color >> 8) & 0xff);
            byte b1 = (byte)(color & 0xff);

            for (int i = 0; i < count; i++)
            {
                if (mask[maskOffset + i] != 0)
                {
                    // Per-pixel alpha from the colour's top byte, scaled by coverage.
                    byte a2 = (byte)((color >> 24) & 0xff);

                    if (mask[maskOffset + i] < 0xFF)
                    {
                        a2 = (byte)((a2 * mask[maskOffset + i] + 0xFF) >> 8);
                    }

                    if (a2 != 0)
                    {
                        byte r4 = (byte)((r1 * a2 + 0xFF) >> 8);
                        byte g4 = (byte)((g1 * a2 + 0xFF) >> 8);
                        byte b4 = (byte)((b1 * a2 + 0xFF) >> 8);

                        byte r2 = destination[destinationOffset + 3 * i];
                        byte g2 = destination[destinationOffset + 3 * i + 1];
                        byte b2 = destination[destinationOffset + 3 * i + 2];

                        byte r3 = r2;
                        byte g3 = g2;
                        byte b3 = b2;
                        byte _a2 = (byte)(0xff - a2);
                        byte _a1 = (byte)(0xff - a1);
                        // E.g. source 128 at alpha 128 (premultiplied to 64) over destination 200:
                        // (64·200 + 200·127 + 255) >> 8 = 38455 >> 8 = 150.
                        r2 = (byte)((r4 * r3 + r4 * _a1 + r3 * _a2 + 0xff) >> 8);
                        g2 = (byte)((g4 * g3 + g4 * _a1 + g3 * _a2 + 0xff) >> 8);
                        b2 = (byte)((b4 * b3 + b4 * _a1 + b3 * _a2 + 0xff) >> 8);
                        destination[destinationOffset + 3 * i] = r2;
                        destination[destinationOffset + 3 * i + 1] = g2;
                        destination[destinationOffset + 3 * i + 2] = b2;
                    }
                }
            }
        #endregion
        }

        #region

        /// <summary>
        /// Multiplies grey-plus-alpha source pairs (grey at sourceOffset + 2·i, alpha after it)
        /// into an opaque single-byte grey destination at destinationOffset + i.
        /// </summary>
        internal override void SelectSymbol(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
        {
            byte a1 = 255;
            for (int i = 0; i < count; i++)
            {
                if (mask[maskOffset + i] != 0)
                {
                    byte c1 = source[sourceOffset + 2 * i];
                    byte a2 = source[sourceOffset + 2 * i + 1];
                    if (mask[maskOffset + i] < 0xFF)
                    {
                        // Only alpha is scaled by coverage; the grey is premultiplied afterwards.
                        a2 = (byte)((a2 * mask[maskOffset + i] + 0xFF) >> 8);
                    }
                    if (a2 != 0)
                    {
                        byte r4 = (byte)((c1 * a2 + 0xFF) >> 8);
                        // c1 switches from source grey to destination grey here; r4 already holds
                        // the premultiplied source.
                        c1 = destination[destinationOffset + i];
                        byte r2 = c1;
                        byte _a2 = (byte)(0xff - a2);
                        byte _a1 = (byte)(0xff - a1);
                        // Single-channel opaque multiply; the r4·_a1 term is zero because _a1 is.
                        c1 = (byte)((r4 * r2 + r4 * _a1 + r2 * _a2 + 0xff) >> 8);
                        destination[destinationOffset + i] = c1;
                    }
                }
            }
        }

        /// <summary>
        /// Packed grey colour: grey in the low byte, alpha in bits 8–15.
        /// </summary>
        internal override void SelectSymbol(byte[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
        {
            byte a1 = 255;
            byte c1;
            // The grey does not depend on the mask, so it is read once before the loop.
            byte gray = (byte)((color) & 0xff);
            for (int i = 0; i < count; i++)
            {
                if (mask[maskOffset + i] != 0)
                {
                    // Alpha is re-read for each pixel because coverage rescales it.
                    byte a2 = (byte)((color >> 8) & 0xff);
                    if (mask[maskOffset + i] < 0xFF)
                    {
                        a2 = (byte)((a2 * mask[maskOffset + i] + 0xFF) >> 8);
                    }
                    if (a2 != 0)
                    {
                        byte r4 = (byte)((gray * a2 + 0xFF) >> 8);
                        c1 = destination[destinationOffset + i];
                        byte r2 = c1;
                        byte _a2 = (byte)(0xff - a2);
                        byte _a1 = (byte)(0xff - a1);
                        c1 = (byte)((r4 * r2 + r4 * _a1 + r2 * _a2 + 0xff) >> 8);
                        destination[destinationOffset + i] = c1;
                    }
                }
            }
        }

        /// <summary>
        /// Multiplies grey-plus-alpha pairs into a grey-plus-alpha destination, two bytes per pixel
        /// at offset + 2·i on both sides, and stores the union of the two alphas as the new
        /// destination alpha.
        /// </summary>
        internal override void ResolvePage(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
        {
            for (int i = 0; i < count; i++)
            {
                if (mask[maskOffset + i] != 0)
                {
                    byte c1 = source[sourceOffset + 2 * i];
                    // In this method a1 is the source alpha and a2 the destination alpha.
                    byte a1 = source[sourceOffset + 2 * i + 1];
                    if (mask[maskOffset + i] < 0xFF)
                    {
                        a1 = (byte)((a1 * mask[maskOffset + i] + 0xFF) >> 8);
                    }
                    if (a1 != 0)
                    {
                        // Source grey premultiplied by its coverage-scaled alpha.
                        byte r4 = (byte)((c1 * a1 + 0xFF) >> 8);

                        byte r1 = destination[destinationOffset + 2 * i];
                        byte a2 = destination[destinationOffset + 2 * i + 1];

                        // The destination grey is premultiplied by its alpha, as in the colour
                        // overloads; an empty destination is not special-cased.
                        byte r2 = (byte)((r1 * a2 + 0xFF) >> 8);
                        // The names are swapped here: _a2 is the source complement and _a1 the
                        // destination complement, and the formula relies on that.
                        byte _a2 = (byte)(0xff - a1);
                        byte _a1 = (byte)(0xff - a2);
                        // E.g. empty destination and opaque source grey 100: r2 = 0 and _a1 = 255,
                        // so (100·255 + 255) >> 8 = 100 and the union alpha is 255, leaving the
                        // source grey in place.
                        r1 = (byte)((r4 * r2 + r4 * _a1 + r2 * _a2 + 0xff) >> 8);
                        // Union alpha; it is not below the source alpha, which is at least 1 here,
                        // so the next division is by a non-zero value.
                        a2 = (byte)(a1 + a2 - ((a1 * a2 + 0xFF) >> 8));
                        r1 = (byte)global::System.Math.Min(0xFF, r1 * 0xFF / a2);
                        // Grey and alpha are stored back as a pair.
                        destination[destinationOffset + 2 * i] = r1;
                        destination[destinationOffset + 2 * i + 1] = a2;
                    }
                }
            }
        }
        /// <summary>
        /// Packed grey colour into grey-plus-alpha pairs; here a2 holds the colour's alpha and a1
        /// the destination alpha, so the complements need no swapping.
        /// </summary>
        internal override void ResolvePage(byte[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
        {
            byte r2;
            byte a1, r1, a2;
            // The grey is read once; alpha is read per pixel below since coverage rescales it.
            byte gray = (byte)((color) & 0xff);
            for (int i = 0; i < count; i++)
            {
                if (mask[maskOffset + i] != 0)
                {
                    a2 = (byte)((color >> 8) & 0xff);

                    if (mask[maskOffset + i] < 0xFF)
                    {
                        a2 = (byte)((a2 * mask[maskOffset + i] + 0xFF) >> 8);
                    }

                    if (a2 != 0)
                    {
                        // Premultiplied source grey.
                        byte r4 = (byte)((gray * a2 + 0xFF) >> 8);

                        r1 = destination[destinationOffset + 2 * i];
                        a1 = destination[destinationOffset + 2 * i + 1];

                        // Destination grey premultiplied by its alpha; an empty destination gives
                        // 0 rather than taking a separate path.
                        r2 = (byte)((r1 * a1 + 0xFF) >> 8);
                        byte _a2 = (byte)(0xff - a2);
                        byte _a1 = (byte)(0xff - a1);
                        // Same s·d + s·(1 − ad) + d·(1 − as) form as the array overload.
                        r1 = (byte)((r4 * r2 + r4 * _a1 + r2 * _a2 + 0xff) >> 8);
                        // Union alpha, at least the source alpha a2, which becomes the new
                        // destination alpha once the grey is divided back to straight.
                        a1 = (byte)(a2 + a1 - ((a2 * a1 + 0xFF) >> 8));
                        r1 = (byte)global::System.Math.Min(0xFF, r1 * 0xFF / a1);
                        destination[destinationOffset + 2 * i] = r1;
                        destination[destinationOffset + 2 * i + 1] = a1;
                    }
                }
            }
        #endregion
        }
    }
}
