/*
 * Applies a lighten blend of source pixels, or one constant colour, into destination buffers in
 * place, one pixel at a time under a coverage mask. It covers five layouts through LineTable
 * overrides: packed ARGB ints, RGBA bytes, RGB bytes, single grey bytes and grey-plus-alpha bytes.
 * Colours are stored straight, so the mask scales only alpha and both sides are premultiplied
 * before the per-channel max formula. The four-channel paths then divide by the new alpha to store
 * straight colour again. The RGB and single-grey paths treat the destination as opaque and keep no
 * alpha.
 */
using System;

namespace MivaFen.Render.Xamarin.iOS
{
    /// <summary>
    /// Holds no fields and its constructor does nothing, so each call and each pixel is
    /// independent.
    /// </summary>
    class VectorSettings
        : LineTable
    {
        public VectorSettings()
        {
        }

        /// <summary>
        /// Packed ints run from high byte to low as A, R, G, B, read at the same pixel index in
        /// source and destination; count pixels are processed, with one mask byte per pixel.
        /// </summary>
        internal override void FindView(int[] previousOutput, int outputOffset, int count, int[] source, int sourceOffset, byte[] mask, int maskOffset)
        {
            byte previousA, previousR, previousG, previousB;
            byte a, r, g, b;

            byte lightedR, lightedG, lightedB;
            byte previousLightedR, previousLightedG, previousLightedB;
            byte previousInvA, invA;

            for (int i = 0; i < count; i++)
            {
                // A zero mask byte leaves the destination pixel unread and unwritten.
                if (mask[maskOffset + i] != 0)
                {
                    a = (byte) ((source[sourceOffset + i] >> 24) & 0xff);
                    r = (byte) ((source[sourceOffset + i] >> 16) & 0xff);
                    g = (byte) ((source[sourceOffset + i] >> 8) & 0xff);
                    b = (byte) ((source[sourceOffset + i] >> 0) & 0xff);

                    // Only alpha is scaled, because the colour channels here are straight rather
                    // than premultiplied. For example, a = 255 with mask 128 gives (32640 + 255)
                    // >> 8 = 128.
                    if(mask[maskOffset + i] < 255)
                    {
                        a = (byte) (((a * mask[maskOffset + i]) + 0xff) >> 8);
                    }

                    // Zero alpha after masking would leave the destination unchanged, so the pixel
                    // is skipped.
                    if (a != 0)
                    {

                        // Premultiplies the source as r·a / 255, rounded by the + 255 before the
                        // shift; 200 at alpha 128 gives 25855 >> 8 = 100.
                        lightedR = (byte) ((r * a + 0xff) >> 8);
                        lightedG = (byte) ((g * a + 0xff) >> 8);
                        lightedB = (byte) ((b * a + 0xff) >> 8);

                        previousA = (byte) ((previousOutput[outputOffset + i] >> 24) & 0xff);
                        previousR = (byte) ((previousOutput[outputOffset + i] >> 16) & 0xff);
                        previousG = (byte) ((previousOutput[outputOffset + i] >> 8) & 0xff);
                        previousB = (byte) ((previousOutput[outputOffset + i] >> 0) & 0xff);

                        // The destination is premultiplied by its own alpha, so both sides enter
                        // the formula on the same 0..255 scale.
                        previousLightedR = (byte) ((previousR * previousA + 0xff) >> 8);
                        previousLightedG = (byte) ((previousG * previousA + 0xff) >> 8);
                        previousLightedB = (byte) ((previousB * previousA + 0xff) >> 8);

                        // These are the (1 − alpha) weights in the formula, expressed in 0..255.
                        previousInvA = (byte) (0xff - previousA);
                        invA = (byte) (0xff - a);

                        // Lighten on premultiplied values: max(Sc * dA, Dc * sA) + Sc * (1 - dA) +
                        // Dc * (1 - sA), all over 255. Each term is at most 255 * 255, and the sum
                        // stays within an int. The result is divided by the new alpha before it is
                        // written back.
                        previousR = (byte) (((Math.Max(lightedR * previousA, previousLightedR * a) + lightedR * previousInvA + previousLightedR * invA + 0xff) >> 8));
                        previousG = (byte) (((Math.Max(lightedG * previousA, previousLightedG * a) + lightedG * previousInvA + previousLightedG * invA + 0xff) >> 8));
                        previousB = (byte) (((Math.Max(lightedB * previousA, previousLightedB * a) + lightedB * previousInvA + previousLightedB * invA + 0xff) >> 8));
                        // New alpha is a + dA − a·dA / 255. The rounded product never exceeds the
                        // smaller of the two alphas, so the result is at least a. Because a is
                        // non-zero here, the new alpha is never zero and the division below is
                        // always defined.
                        previousA = (byte) (a + previousA - (((a * previousA) + 0xff) >> 8));
                        // Un-premultiplies with channel·255 / alpha, rounded to nearest by adding
                        // alpha / 2 and capped at 255. For an opaque source of 200 over an opaque
                        // destination of 100, the premultiplied result is 200 with alpha 255, and
                        // (51000 + 127) / 255 = 200.
                        previousR = (byte)System.Math.Min(0xff, (previousR * 0xff + previousA / 2) / previousA);
                        previousG = (byte)System.Math.Min(0xff, (previousG * 0xff + previousA / 2) / previousA);
                        previousB = (byte)System.Math.Min(0xff, (previousB * 0xff + previousA / 2) / previousA);

                        // An alpha of 128 or more shifted into the top byte makes the int
                        // negative; the bits still hold A, R, G, B.
                        previousOutput[outputOffset + i] = (previousA << 24) + (previousR << 16) + (previousG << 8) + (previousB << 0);
                    }
                }
            }
        }

        /// <summary>
        /// The constant colour is packed ARGB. Its colour channels never change, so they are
        /// unpacked once before the loop. Alpha is re-read for each pixel because the mask scaling
        /// overwrites it.
        /// </summary>
        internal override void FindView(int[] previousOutput, int outputOffset, int count, int color, byte[] mask, int maskOffset)
        {
            byte previousA, previousR, previousG, previousB;
            byte a;

            byte colorR = (byte) ((color >> 16) & 0xff);
            byte colorG = (byte) ((color >> 8) & 0xff);
            byte colorB = (byte) ((color >> 0) & 0xff);

            byte lightedR, lightedG, lightedB;
            byte previousLightedR, previousLightedG, previousLightedB;
            byte previousInvA, invA;

            for (int i = 0; i < count; i++)
            {
                if (mask[maskOffset + i] != 0)
                {
                    a = (byte) ((color >> 24) & 0xff);
                    
                    if (mask[maskOffset + i] < 255)
                    {
                        a = (byte) (((a * mask[maskOffset + i]) + 0xff) >> 8);
                    }

                    if (a != 0)
                    {
                        // Premultiplication happens inside the loop because the masked alpha can
                        // differ from pixel to pixel.
                        lightedR = (byte) ((colorR * a + 0xff) >> 8);
                        lightedG = (byte) ((colorG * a + 0xff) >> 8);
                        lightedB = (byte) ((colorB * a + 0xff) >> 8);

                        previousA = (byte) ((previousOutput[outputOffset + i] >> 24) & 0xff);
                        previousR = (byte) ((previousOutput[outputOffset + i] >> 16) & 0xff);
                        previousG = (byte) ((previousOutput[outputOffset + i] >> 8) & 0xff);
                        previousB = (byte) ((previousOutput[outputOffset + i] >> 0) & 0xff);

                        previousLightedR = (byte) ((previousR * previousA + 0xff) >> 8);
                        previousLightedG = (byte) ((previousG * previousA + 0xff) >> 8);
                        previousLightedB = (byte) ((previousB * previousA + 0xff) >> 8);

                        previousInvA = (byte) (0xff - previousA);
                        invA = (byte) (0xff - a);

                        previousR = (byte) (((Math.Max(lightedR * previousA, previousLightedR * a) + lightedR * previousInvA + previousLightedR * invA + 0xff) >> 8));
                        previousG = (byte) (((Math.Max(lightedG * previousA, previousLightedG * a) + lightedG * previousInvA + previousLightedG * invA + 0xff) >> 8));
                        previousB = (byte) (((Math.Max(lightedB * previousA, previousLightedB * a) + lightedB * previousInvA + previousLightedB * invA + 0xff) >> 8));
                        previousA = (byte) (a + previousA - (((a * previousA) + 0xff) >> 8));
                        previousR = (byte)System.Math.Min(0xff, (previousR * 0xff + previousA / 2) / previousA);
                        previousG = (byte)System.Math.Min(0xff, (previousG * 0xff + previousA / 2) / previousA);
                        previousB = (byte)System.Math.Min(0xff, (previousB * 0xff + previousA / 2) / previousA);

                        previousOutput[outputOffset + i] = (previousA << 24) + (previousR << 16) + (previousG << 8) + (previousB << 0);
                    }
                }
            }
        }

        /// <summary>
        /// Here pixel i takes four bytes at offset + 4·i in R, G, B, A order in both buffers; the
        /// offsets count bytes and the mask is still one byte per pixel.
        /// </summary>
        internal override void FindView(byte[] previousOutput, int outputOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
        {
            byte previousA, previousR, previousG, previousB;
            byte a, r, g, b;

            byte lightedR, lightedG, lightedB;
            byte previousLightedR, previousLightedG, previousLightedB;
            byte previousInvA, invA;

            for (int i = 0; i < count; i++)
            {
                if (mask[maskOffset + i] != 0)
                {
                    r = source[sourceOffset + (4 * i) + 0];
                    g = source[sourceOffset + (4 * i) + 1];
                    b = source[sourceOffset + (4 * i) + 2];
                    a = source[sourceOffset + (4 * i) + 3];

                    if(mask[maskOffset + i] < 255)
                    {
                        a = (byte) (((a * mask[maskOffset + i]) + 0xff) >> 8);
                    }

                    if (a != 0)
                    {
                        lightedR = (byte) ((r * a + 0xff) >> 8);
                        lightedG = (byte) ((g * a + 0xff) >> 8);
                        lightedB = (byte) ((b * a + 0xff) >> 8);

                        previousR = previousOutput[outputOffset + (4 * i) + 0];
                        previousG = previousOutput[outputOffset + (4 * i) + 1];
                        previousB = previousOutput[outputOffset + (4 * i) + 2];
                        previousA = previousOutput[outputOffset + (4 * i) + 3];

                        previousLightedR = (byte) ((previousR * previousA + 0xff) >> 8);
                        previousLightedG = (byte) ((previousG * previousA + 0xff) >> 8);
                        previousLightedB = (byte) ((previousB * previousA + 0xff) >> 8);

                        previousInvA = (byte) (0xff - previousA);
                        invA = (byte) (0xff - a);

                        // Example over an empty destination (all zero): source 255 at alpha 128
                        // premultiplies to 128. The sum is 0 + 128·255 + 0 + 255, which shifts to
                        // 128, and the new alpha is 128. The un-premultiply step then gives (32640
                        // + 64) / 128 = 255, so the source colour is copied unchanged.
                        previousR = (byte) (((Math.Max(lightedR * previousA, previousLightedR * a) + lightedR * previousInvA + previousLightedR * invA + 0xff) >> 8));
                        previousG = (byte) (((Math.Max(lightedG * previousA, previousLightedG * a) + lightedG * previousInvA + previousLightedG * invA + 0xff) >> 8));
                        previousB = (byte) (((Math.Max(lightedB * previousA, previousLightedB * a) + lightedB * previousInvA + previousLightedB * invA + 0xff) >> 8));
                        previousA = (byte) (a + previousA - (((a * previousA) + 0xff) >> 8));
                        previousR = (byte)System.Math.Min(0xff, (previousR * 0xff + previousA / 2) / previousA);
                        previousG = (byte)System.Math.Min(0xff, (previousG * 0xff + previousA / 2) / previousA);
                        previousB = (byte)System.Math.Min(0xff, (previousB * 0xff + previousA / 2) / previousA);

                        previousOutput[outputOffset + (4 * i) + 0] = previousR;
                        previousOutput[outputOffset + (4 * i) + 1] = previousG;
                        previousOutput[outputOffset + (4 * i) + 2] = previousB;
                        previousOutput[outputOffset + (4 * i) + 3] = previousA;
                    }
                }
            }
        }

        /// <summary>
        /// The colour is read as ARGB from high byte to low but stored in R, G, B, A order. Its
        /// colour channels are unpacked once, and its alpha is re-read for each pixel.
        /// </summary>
        internal override void FindView(byte[] previousOutput, int outputOffset, int count, int color, byte[] mask, int maskOffset)
        {
            byte previousA, previousR, previousG, previousB;
            byte a;

            byte colorR = (byte) ((color >> 16) & 0xff);
            byte colorG = (byte) ((color >> 8) & 0xff);
            byte colorB = (byte) ((color >> 0) & 0xff);

            byte lightedR, lightedG, lightedB;
            byte previousLightedR, previousLightedG, previousLightedB;
            byte previousInvA, invA;

            for (int i = 0; i < count; i++)
            {
                if (mask[maskOffset + i] != 0)
                {
                    a = (byte) ((color >> 24) & 0xff);

                    if (mask[maskOffset + i] < 255)
                    {
                        a = (byte) (((a * mask[maskOffset + i]) + 0xff) >> 8);
                    }

                    if (a != 0)
                    {
                        lightedR = (byte) ((colorR * a + 0xff) >> 8);
                        lightedG = (byte) ((colorG * a + 0xff) >> 8);
                        lightedB = (byte) ((colorB * a + 0xff) >> 8);

                        previousR = previousOutput[outputOffset + (4 * i) + 0];
                        previousG = previousOutput[outputOffset + (4 * i) + 1];
                        previousB = previousOutput[outputOffset + (4 * i) + 2];
                        previousA = previousOutput[outputOffset + (4 * i) + 3];

                        previousLightedR = (byte) ((previousR * previousA + 0xff) >> 8);
                        previousLightedG = (byte) ((previousG * previousA + 0xff) >> 8);
                        previousLightedB = (byte) ((previousB * previousA + 0xff) >> 8);

                        previousInvA = (byte) (0xff - previousA);
                        invA = (byte) (0xff - a);

                        previousR = (byte) (((Math.Max(lightedR * previousA, previousLightedR * a) + lightedR * previousInvA + previousLightedR * invA + 0xff) >> 8));
                        previousG = (byte) (((Math.Max(lightedG * previousA, previousLightedG * a) + lightedG * previousInvA + previousLightedG * invA + 0xff) >> 8));
                        previousB = (byte) (((Math.Max(lightedB * previousA, previousLightedB * a) + lightedB * previousInvA + previousLightedB * invA + 0xff) >> 8));
                        previousA = (byte) (a + previousA - (((a * previousA) + 0xff) >> 8));
                        previousR = (byte)System.Math.Min(0xff, (previousR * 0xff + previousA / 2) / previousA);
                        previousG = (byte)System.Math.Min(0xff, (previousG * 0xff + previousA / 2) / previousA);
                        previousB = (byte)System.Math.Min(0xff, (previousB * 0xff + previousA / 2) / previousA);

                        previousOutput[outputOffset + (4 * i) + 0] = previousR;
                        previousOutput[outputOffset + (4 * i) + 1] = previousG;
                        previousOutput[outputOffset + (4 * i) + 2] = previousB;
                        previousOutput[outputOffset + (4 * i) + 3] = previousA;
                    }
                }
            }
        }

        /// <summary>
        /// The destination holds three bytes per pixel (R, G, B) with no alpha, so it is treated as
        /// opaque: previousA is fixed at 255. That makes previousInvA zero and the result alpha
        /// 255, so no un-premultiply step follows. The source still has four bytes per pixel.
        /// </summary>
        internal override void NavigateTemplate(byte[] previousOutput, int outputOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
        {
            byte previousA = 0xff;
            byte previousR, previousG, previousB;
            byte a, r, g, b;

            byte lightedR, lightedG, lightedB;
            byte previousLightedR, previousLightedG, previousLightedB;
            byte previousInvA, invA;

            for (int i = 0; i < count; i++)
            {
                if (mask[maskOffset + i] != 0)
                {
                    r = source[sourceOffset + (4 * i) + 0];
                    g = source[sourceOffset + (4 * i) + 1];
                    b = source[sourceOffset + (4 * i) + 2];
                    a = source[sourceOffset + (4 * i) + 3];

                    if(mask[maskOffset + i] < 255)
                    {
                        a = (byte) (((a * mask[maskOffset + i]) + 0xff) >> 8);
                    }

                    if (a != 0)
                    {
                        lightedR = (byte) ((r * a + 0xff) >> 8);
                        lightedG = (byte) ((g * a + 0xff) >> 8);
                        lightedB = (byte) ((b * a + 0xff) >> 8);

                        // The destination index steps by 3·i while the source steps by 4·i; each
                        // offset is a byte position in its own buffer.
                        previousR = previousOutput[outputOffset + (3 * i) + 0];
                        previousG = previousOutput[outputOffset + (3 * i) + 1];
                        previousB = previousOutput[outputOffset + (3 * i) + 2];

                        // With previousA at 255 this returns the stored value, e.g. 100·255 + 255
                        // = 25755, and 25755 >> 8 = 100.
                        previousLightedR = (byte) ((previousR * previousA + 0xff) >> 8);
                        previousLightedG = (byte) ((previousG * previousA + 0xff) >> 8);
                        previousLightedB = (byte) ((previousB * previousA + 0xff) >> 8);

                        previousInvA = (byte) (0xff - previousA);
                        invA = (byte) (0xff - a);

                        // With an opaque destination the middle term is zero, leaving max(s·255,
                        // d·a) + d·(255 − a), over 255. For a source of 255 at alpha 128
                        // (premultiplied 128) over a destination of 100, that is 32640 + 12700 +
                        // 255 = 45595, which shifts to 178.
                        previousR = (byte) (((Math.Max(lightedR * previousA, previousLightedR * a) + lightedR * previousInvA + previousLightedR * invA + 0xff) >> 8));
                        previousG = (byte) (((Math.Max(lightedG * previousA, previousLightedG * a) + lightedG * previousInvA + previousLightedG * invA + 0xff) >> 8));
                        previousB = (byte) (((Math.Max(lightedB * previousA, previousLightedB * a) + lightedB * previousInvA + previousLightedB * invA + 0xff) >> 8));

                        previousOutput[outputOffset + (3 * i) + 0] = previousR;
                        previousOutput[outputOffset + (3 * i) + 1] = previousG;
                        previousOutput[outputOffset + (3 * i) + 2] = previousB;
                    }
                }
            }
        }

        /// <summary>
        /// Blends a constant ARGB colour into opaque RGB bytes. The colour channels are unpacked
        /// once, while alpha is taken per pixel after masking.
        /// </summary>
        internal override void NavigateTemplate(byte[] previousOutput, int outputOffset, int count, int color, byte[] mask, int maskOffset)
        {
            byte previousA = 0xff;
            byte previousR, previousG, previousB;
            byte a;

            byte colorR = (byte) ((color >> 16) & 0xff);
            byte colorG = (byte) ((color >> 8) & 0xff);
            byte colorB = (byte) ((color >> 0) & 0xff);

            byte lightedR, lightedG, lightedB;
            byte previousLightedR, previousLightedG, previousLightedB;
            byte previousInvA, invA;

            for (int i = 0; i < count; i++)
            {
                if (mask[maskOffset + i] != 0)
                {
                    a = (byte) ((color >> 24) & 0xff);

                    if (mask[maskOffset + i] < 255)
                    {
                        a = (byte) (((a * mask[maskOffset + i]) + 0xff) >> 8);
                    }

                    if (a != 0)
                    {
                        lightedR = (byte) ((colorR * a + 0xff) >> 8);
                        lightedG = (byte) ((colorG * a + 0xff) >> 8);
                        lightedB = (byte) ((colorB * a + 0xff) >> 8);

                        previousR = previousOutput[outputOffset + (3 * i) + 0];
                        previousG = previousOutput[outputOffset + (3 * i) + 1];
                        previousB = previousOutput[outputOffset + (3 * i) + 2];

                        previousLightedR = (byte) ((previousR * previousA + 0xff) >> 8);
                        previousLightedG = (byte) ((previousG * previousA + 0xff) >> 8);
                        previousLightedB = (byte) ((previousB * previousA + 0xff) >> 8);

                        previousInvA = (byte) (0xff - previousA);
                        invA = (byte) (0xff - a);

                        previousR = (byte) (((Math.Max(lightedR * previousA, previousLightedR * a) + lightedR * previousInvA + previousLightedR * invA + 0xff) >> 8));
                        previousG = (byte) (((Math.Max(lightedG * previousA, previousLightedG * a) + lightedG * previousInvA + previousLightedG * invA + 0xff) >> 8));
                        previousB = (byte) (((Math.Max(lightedB * previousA, previousLightedB * a) + lightedB * previousInvA + previousLightedB * invA + 0xff) >> 8));

                        previousOutput[outputOffset + (3 * i) + 0] = previousR;
                        previousOutput[outputOffset + (3 * i) + 1] = previousG;
                        previousOutput[outputOffset + (3 * i) + 2] = previousB;
                    }
                }
            }
        }

        /// <summary>
        /// Single-channel variant: the source has two bytes per pixel (grey, then alpha), and the
        /// destination has one grey byte per pixel with no alpha. The destination is treated as
        /// opaque through previousA = 255 and is indexed at outputOffset + i.
        /// </summary>
        internal override void EditConnection(byte[] previousOutput, int outputOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
        {
            byte previousA = 0xff;
            byte previousL;
            byte a, l;

            byte lightedV;
            byte previousLightedL;
            byte previousInvA, invA;

            for (int i = 0; i < count; i++)
            {
                if (mask[maskOffset + i] != 0)
                {
                    l = source[sourceOffset + (2 * i) + 0];
                    a = source[sourceOffset + (2 * i) + 1];

                    if (mask[maskOffset + i] < 255)
                    {
                        a = (byte) (((a * mask[maskOffset + i]) + 0xff) >> 8);
                    }

                    if (a != 0)
                    {
                        // Premultiplies the source grey by its masked alpha, the same way as the
                        // colour channels in the four-channel paths.
                        lightedV = (byte) ((l * a + 0xff) >> 8);

                        previousL = previousOutput[outputOffset + i];

                        previousLightedL = (byte) ((previousL * previousA + 0xff) >> 8);

                        previousInvA = (byte) (0xff - previousA);
                        invA = (byte) (0xff - a);

                        // Because previousInvA is zero, this reduces to max(v·255, d·a) + d·(255 −
                        // a), over 255, just as in the opaque RGB path.
                        previousL = (byte) (((Math.Max(lightedV * previousA, previousLightedL * a) + lightedV * previousInvA + previousLightedL * invA + 0xff) >> 8));

                        previousOutput[outputOffset + i] = previousL;
                    }
                }
            }
        }

        /// <summary>
        /// The colour holds grey in the low byte and alpha in bits 8 to 15; higher bits are not
        /// read.
        /// </summary>
        internal override void EditConnection(byte[] previousOutput, int outputOffset, int count, int color, byte[] mask, int maskOffset)
        {
            byte previousA = 0xff;
            byte previousL;
            byte a;

            byte lightedL = (byte) (color & 0xff);

            byte lightedV;
            byte previousLightedL;
            byte previousInvA, invA;

            for (int i = 0; i < count; i++)
            {
                if (mask[maskOffset + i] != 0)
                {
                    a = (byte) ((color >> 8) & 0xff);

                    if (mask[maskOffset + i] < 255)
                    {
                        a = (byte) (((a * mask[maskOffset + i]) + 0xff) >> 8);
                    }

                    if (a != 0)
                    {
                        lightedV = (byte) ((lightedL * a + 0xff) >> 8);

                        previousL = previousOutput[outputOffset + i];

                        previousLightedL = (byte) ((previousL * previousA + 0xff) >> 8);

                        previousInvA = (byte) (0xff - previousA);
                        invA = (byte) (0xff - a);

                        previousL = (byte) (((Math.Max(lightedV * previousA, previousLightedL * a) + lightedV * previousInvA + previousLightedL * invA + 0xff) >> 8));

                        previousOutput[outputOffset + i] = previousL;
                    }
                }
            }
        }

        /// <summary>
        /// Both buffers hold grey plus alpha, two bytes per pixel at offset + 2·i. The
        /// destination's own alpha is read, so all three terms of the formula can contribute, and
        /// alpha is combined with the same union as the other paths.
        /// </summary>
        internal override void OrderImage(byte[] previousOutput, int outputOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
        {
            byte previousA, previousL;
            byte a, l;

            byte lightedV;
            byte previousLightedL;
            byte previousInvA, invA;

            for (int i = 0; i < count; i++)
            {
                if (mask[maskOffset + i] != 0)
                {
                    l = source[sourceOffset + (2 * i) + 0];
                    a = source[sourceOffset + (2 * i) + 1];

                    if(mask[maskOffset + i] < 255)
                    {
                        a = (byte) (((a * mask[maskOffset + i]) + 0xff) >> 8);
                    }

                    if (a != 0)
                    {
                        lightedV = (byte) ((l * a + 0xff) >> 8);

                        previousL = previousOutput[outputOffset + (2 * i) + 0];
                        previousA = previousOutput[outputOffset + (2 * i) + 1];

                        previousLightedL = (byte) ((previousL * previousA + 0xff) >> 8);

                        previousInvA = (byte) (0xff - previousA);
                        invA = (byte) (0xff - a);

                        // Example over an empty destination (grey 0, alpha 0): source grey 255 at
                        // alpha 128 premultiplies to 128. The sum is 128·255 + 255 = 32895, which
                        // shifts to 128, so grey 128 is stored with alpha 128.
                        previousL = (byte) (((Math.Max(lightedV * previousA, previousLightedL * a) + lightedV * previousInvA + previousLightedL * invA + 0xff) >> 8));
                        previousA = (byte) (a + previousA - (((a * previousA) + 0xff) >> 8));

                        previousOutput[outputOffset + (2 * i) + 0] = previousL;
                        previousOutput[outputOffset + (2 * i) + 1] = previousA;
                    }
                }
            }
        }

        /// <summary>
        /// Grey sits in the low byte of the colour and alpha in the next byte up. Grey is read once
        /// before the loop, and alpha is re-read for each pixel because the mask scaling overwrites
        /// it.
        /// </summary>
        internal override void OrderImage(byte[] previousOutput, int outputOffset, int count, int color, byte[] mask, int maskOffset)
        {
            byte previousA, previousL;
            byte a;

            byte lightedL = (byte) (color & 0xff);

            byte lightedV;
            byte previousLightedL;
            byte previousInvA, invA;

            for (int i = 0; i < count; i++)
            {
                if (mask[maskOffset + i] != 0)
                {
                    a = (byte) ((color >> 8) & 0xff);

                    if (mask[maskOffset + i] < 255)
                    {
                        a = (byte) (((a * mask[maskOffset + i]) + 0xff) >> 8);
                    }

                    if (a != 0)
                    {
                        lightedV = (byte) ((lightedL * a + 0xff) >> 8);

                        previousL = previousOutput[outputOffset + (2 * i) + 0];
                        previousA = previousOutput[outputOffset + (2 * i) + 1];

                        previousLightedL = (byte) ((previousL * previousA + 0xff) >> 8);

                        previousInvA = (byte) (0xff - previousA);
                        invA = (byte) (0xff - a);

                        previousL = (byte) (((Math.Max(lightedV * previousA, previousLightedL * a) + lightedV * previousInvA + previousLightedL * invA + 0xff) >> 8));
                        previousA = (byte) (a + previousA - (((a * previousA) + 0xff) >> 8));

                        previousOutput[outputOffset + (2 * i) + 0] = previousL;
                        previousOutput[outputOffset + (2 * i) + 1] = previousA;
                    }
                }
            }
        }
    }
}
