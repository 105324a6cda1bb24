/*
 * Blends pixels into destination buffers under a one-byte-per-pixel mask, with overloads for
 * packed 32-bit ARGB ints, four-byte RGBA, three-byte opaque RGB and one-byte gray destinations,
 * each taking either a source array or one packed color. Every routine runs the same per-pixel
 * steps: skip on a zero mask, scale color and alpha by the mask, premultiply by source alpha,
 * premultiply the destination by its alpha, then combine as s + d − s·d. Division by 255 is
 * approximated as (x·y + 255) >> 8. Nothing checks array lengths beyond the runtime's own index
 * checks.
 */
using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Xamarin.Mac
{
    /// <summary>
    /// Holds no fields; every method works only on the arrays and values passed in.
    /// </summary>
    internal class AssemblyToken : DeploymentScope
    {
        public AssemblyToken()
        {
        }

        /// <summary>
        /// Blends packed int source pixels into packed int destination pixels; both hold alpha in
        /// bits 24–31, red in 16–23, green in 8–15 and blue in 0–7, and all three offsets count
        /// whole pixels.
        /// </summary>
        internal override void BatchBuildMenu(int[] destination, int destinationOffset, int count, int[] source, int sourceOffset, byte[] mask, int maskOffset)
        {
            for (int i = 0; i < count; ++i)
            {
                // A zero mask leaves the destination pixel untouched.
                if (mask[maskOffset + i] != 0)
                {
                    // The & 255 strips the sign bits that >> copies down when the int is negative,
                    // as it is whenever alpha is 128 or more.
                    byte sa = (byte)((source[sourceOffset + i] >> 24) & 255);
                    byte red = (byte)((source[sourceOffset + i] >> 16) & 255);
                    byte green = (byte)((source[sourceOffset + i] >> 8) & 255);
                    byte blue = (byte)(source[sourceOffset + i] & 255);

                    // A full mask of 255 skips scaling; otherwise mask 128 on red 200 and alpha
                    // 255 gives red (25600 + 255) >> 8 = 100 and alpha (32640 + 255) >> 8 = 128.
                    if (mask[maskOffset + i] < 255)
                    {
                        red = (byte)((red * mask[maskOffset + i] + 255) >> 8);
                        green = (byte)((green * mask[maskOffset + i] + 255) >> 8);
                        blue = (byte)((blue * mask[maskOffset + i] + 255) >> 8);

                        sa = (byte)((sa * mask[maskOffset + i] + 255) >> 8);
                    }

                    // With the +255 rounding, a nonzero alpha times a nonzero mask never scales
                    // below 1, so this skip fires only when the source alpha itself is 0.
                    if (sa != 0)
                    {
                        // Premultiplies color by source alpha: after the mask step above, red 100
                        // at alpha 128 becomes (12800 + 255) >> 8 = 50.
                        byte sr = (byte)((red * sa + 255) >> 8);
                        byte sg = (byte)((green * sa + 255) >> 8);
                        byte sb = (byte)((blue * sa + 255) >> 8);

                        byte da = (byte)((destination[destinationOffset + i] >> 24) & 255);
                        byte dr = (byte)((destination[destinationOffset + i] >> 16) & 255);
                        byte dg = (byte)((destination[destinationOffset + i] >> 8) & 255);
                        byte db = (byte)(destination[destinationOffset + i] & 255);

                        // Premultiplies the destination by its own alpha; at da = 255 the result
                        // equals the input exactly, for example (100·255 + 255) >> 8 = 100.
                        byte dr_x_da = (byte)((dr * da + 255) >> 8);
                        byte dg_x_da = (byte)((dg * da + 255) >> 8);
                        byte db_x_da = (byte)((db * da + 255) >> 8);

                        // Union s + d − s·d: sr = 50 over dr = 100 gives 150 − ((5000 + 255) >> 8)
                        // = 150 − 20 = 130. The result is never below the larger input nor above
                        // 255, so the byte cast does not wrap.
                        dr = (byte)((sr + dr_x_da) - ((sr * dr_x_da + 255) >> 8));
                        dg = (byte)((sg + dg_x_da) - ((sg * dg_x_da + 255) >> 8));
                        db = (byte)((sb + db_x_da) - ((sb * db_x_da + 255) >> 8));
                        // Alpha uses the same union, so 128 over 255 gives 383 − 128 = 255.
                        da = (byte)((sa + da) - ((sa * da + 255) >> 8));

                        // The fields do not overlap, so + yields the same bits as |; an alpha of
                        // 128 or more lands in the sign bit.
                        destination[destinationOffset + i] = (da << 24) + (dr << 16) + (dg << 8) + db;
                    }
                }
            }
        }

        /// <summary>
        /// Same blend as the packed-source overload, but every pixel takes its color from one
        /// packed ARGB int.
        /// </summary>
        internal override void BatchBuildMenu(int[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
        {
            for (int i = 0; i < count; ++i)
            {
                if (mask[maskOffset + i] != 0)
                {
                    // The color is unpacked again for each pixel because the mask step overwrites
                    // these locals; unpacking once before the loop would compound the scaling
                    // across pixels.
                    byte sa = (byte)((color >> 24) & 255);
                    byte red = (byte)((color >> 16) & 255);
                    byte green = (byte)((color >> 8) & 255);
                    byte blue = (byte)(color & 255);

                    if (mask[maskOffset + i] < 255)
                    {
                        red = (byte)((red * mask[maskOffset + i] + 255) >> 8);
                        green = (byte)((green * mask[maskOffset + i] + 255) >> 8);
                        blue = (byte)((blue * mask[maskOffset + i] + 255) >> 8);

                        sa = (byte)((sa * mask[maskOffset + i] + 255) >> 8);
                    }

                    // A color whose alpha is 0 therefore leaves every pixel untouched, whatever
                    // the mask holds.
                    if (sa != 0)
                    {
                        byte sr = (byte)((red * sa + 255) >> 8);
                        byte sg = (byte)((green * sa + 255) >> 8);
                        byte sb = (byte)((blue * sa + 255) >> 8);

                        byte da = (byte)((destination[destinationOffset + i] >> 24) & 255);
                        byte dr = (byte)((destination[destinationOffset + i] >> 16) & 255);
                        byte dg = (byte)((destination[destinationOffset + i] >> 8) & 255);
                        byte db = (byte)(destination[destinationOffset + i] & 255);

                        byte dr_x_da = (byte)((dr * da + 255) >> 8);
                        byte dg_x_da = (byte)((dg * da + 255) >> 8);
                        byte db_x_da = (byte)((db * da + 255) >> 8);

                        dr = (byte)((sr + dr_x_da) - ((sr * dr_x_da + 255) >> 8));
                        dg = (byte)((sg + dg_x_da) - ((sg * dg_x_da + 255) >> 8));
                        db = (byte)((sb + db_x_da) - ((sb * db_x_da + 255) >> 8));

                        da = (byte)((sa + da) - ((sa * da + 255) >> 8));

                        destination[destinationOffset + i] = (da << 24) + (dr << 16) + (dg << 8) + db;
                    }
                }
            }
        }

        /// <summary>
        /// Byte-buffer variant: source and destination hold four bytes per pixel in red, green,
        /// blue, alpha order while the mask holds one byte per pixel, so pixel i starts at offset +
        /// 4·i in the pixel buffers but at maskOffset + i in the mask.
        /// </summary>
        internal override void BatchBuildMenu(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
        {
            for (int i = 0; i < count; ++i)
            {
                if (mask[maskOffset + i] != 0)
                {
                    int pixel = 4 * i;

                    byte red = source[sourceOffset + pixel];
                    byte green = source[sourceOffset + pixel + 1];
                    byte blue = source[sourceOffset + pixel + 2];
                    byte sa = source[sourceOffset + pixel + 3];

                    if (mask[maskOffset + i] < 255)
                    {
                        red = (byte)((red * mask[maskOffset + i] + 255) >> 8);
                        green = (byte)((green * mask[maskOffset + i] + 255) >> 8);
                        blue = (byte)((blue * mask[maskOffset + i] + 255) >> 8);

                        sa = (byte)((sa * mask[maskOffset + i] + 255) >> 8);
                    }

                    if (sa != 0)
                    {
                        byte sr = (byte)((red * sa + 255) >> 8);
                        byte sg = (byte)((green * sa + 255) >> 8);
                        byte sb = (byte)((blue * sa + 255) >> 8);

                        byte dr = destination[destinationOffset + pixel];
                        byte dg = destination[destinationOffset + pixel + 1];
                        byte db = destination[destinationOffset + pixel + 2];
                        // In this layout alpha is the fourth byte of the pixel, not the top bits
                        // as in the packed ints.
                        byte da = destination[destinationOffset + pixel + 3];

                        byte dr_x_da = (byte)((dr * da + 255) >> 8);
                        byte dg_x_da = (byte)((dg * da + 255) >> 8);
                        byte db_x_da = (byte)((db * da + 255) >> 8);

                        dr = (byte)((sr + dr_x_da) - ((sr * dr_x_da + 255) >> 8));
                        dg = (byte)((sg + dg_x_da) - ((sg * dg_x_da + 255) >> 8));
                        db = (byte)((sb + db_x_da) - ((sb * db_x_da + 255) >> 8));

                        da = (byte)((sa + da) - ((sa * da + 255) >> 8));

                        destination[destinationOffset + pixel] = dr;
                        destination[destinationOffset + pixel + 1] = dg;
                        destination[destinationOffset + pixel + 2] = db;
                        destination[destinationOffset + pixel + 3] = da;
                    }
                }
            }
        }

        /// <summary>
        /// Blends one packed ARGB color into a four-byte RGBA buffer; the byte offset 4·i is
        /// computed only once the pixel passes both skip tests.
        /// </summary>
        internal override void BatchBuildMenu(byte[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
        {
            for (int i = 0; i < count; ++i)
            {
                if (mask[maskOffset + i] != 0)
                {
                    byte sa = (byte)((color >> 24) & 255);
                    byte red = (byte)((color >> 16) & 255);
                    byte green = (byte)((color >> 8) & 255);
                    byte blue = (byte)(color & 255);

                    if (mask[maskOffset + i] < 255)
                    {
                        red = (byte)((red * mask[maskOffset + i] + 255) >> 8);
                        green = (byte)((green * mask[maskOffset + i] + 255) >> 8);
                        blue = (byte)((blue * mask[maskOffset + i] + 255) >> 8);

                        sa = (byte)((sa * mask[maskOffset + i] + 255) >> 8);
                    }

                    if (sa != 0)
                    {
                        byte sr = (byte)((red * sa + 255) >> 8);
                        byte sg = (byte)((green * sa + 255) >> 8);
                        byte sb = (byte)((blue * sa + 255) >> 8);

                        int pixel = 4 * i;

                        byte dr = destination[destinationOffset + pixel];
                        byte dg = destination[destinationOffset + pixel + 1];
                        byte db = destination[destinationOffset + pixel + 2];
                        byte da = destination[destinationOffset + pixel + 3];

                        byte dr_x_da = (byte)((dr * da + 255) >> 8);
                        byte dg_x_da = (byte)((dg * da + 255) >> 8);
                        byte db_x_da = (byte)((db * da + 255) >> 8);

                        dr = (byte)((sr + dr_x_da) - ((sr * dr_x_da + 255) >> 8));
                        dg = (byte)((sg + dg_x_da) - ((sg * dg_x_da + 255) >> 8));
                        db = (byte)((sb + db_x_da) - ((sb * db_x_da + 255) >> 8));

                        da = (byte)((sa + da) - ((sa * da + 255) >> 8));

                        // The bytes go back in the order they were read: red, green, blue, alpha.
                        destination[destinationOffset + pixel] = dr;
                        destination[destinationOffset + pixel + 1] = dg;
                        destination[destinationOffset + pixel + 2] = db;
                        destination[destinationOffset + pixel + 3] = da;
                    }
                }
            }
        }

        /// <summary>
        /// Blends four-byte RGBA source pixels into a three-byte RGB destination; only red, green
        /// and blue are read and written.
        /// </summary>
        internal override void DisposeAssistant(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
        {
            // Held at 255 because the destination stores no alpha; (d·255 + 255) >> 8 returns d
            // for every byte d, so the destination enters the union unchanged.
            byte da = (byte)255;

            for (int i = 0; i < count; ++i)
            {
                if (mask[maskOffset + i] != 0)
                {
                    int pixel = 4 * i;

                    byte red = source[sourceOffset + pixel];
                    byte green = source[sourceOffset + pixel + 1];
                    byte blue = source[sourceOffset + pixel + 2];
                    byte sa = source[sourceOffset + pixel + 3];

                    if (mask[maskOffset + i] < 255)
                    {
                        red = (byte)((red * mask[maskOffset + i] + 255) >> 8);
                        green = (byte)((green * mask[maskOffset + i] + 255) >> 8);
                        blue = (byte)((blue * mask[maskOffset + i] + 255) >> 8);

                        sa = (byte)((sa * mask[maskOffset + i] + 255) >> 8);
                    }

                    if (sa != 0)
                    {
                        byte sr = (byte)((red * sa + 255) >> 8);
                        byte sg = (byte)((green * sa + 255) >> 8);
                        byte sb = (byte)((blue * sa + 255) >> 8);

                        // Source advances four bytes per pixel but destination only three, so
                        // pixel 2 reads source bytes 8–11 and writes destination bytes 6–8.
                        int i3 = 3 * i;

                        byte dr = destination[destinationOffset + i3];
                        byte dg = destination[destinationOffset + i3 + 1];
                        byte db = destination[destinationOffset + i3 + 2];

                        byte dr_x_da = (byte)((dr * da + 255) >> 8);
                        byte dg_x_da = (byte)((dg * da + 255) >> 8);
                        byte db_x_da = (byte)((db * da + 255) >> 8);

                        dr = (byte)((sr + dr_x_da) - ((sr * dr_x_da + 255) >> 8));
                        dg = (byte)((sg + dg_x_da) - ((sg * dg_x_da + 255) >> 8));
                        db = (byte)((sb + db_x_da) - ((sb * db_x_da + 255) >> 8));

                        destination[destinationOffset + i3] = dr;
                        destination[destinationOffset + i3 + 1] = dg;
                        destination[destinationOffset + i3 + 2] = db;
                    }
                }
            }
        }

        /// <summary>
        /// Same three-byte RGB blend, with one packed ARGB color in place of a source array.
        /// </summary>
        internal override void DisposeAssistant(byte[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
        {
            // Fixed at 255 for the same reason: the three-byte destination holds no alpha, so
            // dr_x_da equals dr.
            byte da = (byte)255;

            for (int i = 0; i < count; ++i)
            {
                if (mask[maskOffset + i] != 0)
                {
                    byte sa = (byte)((color >> 24) & 255);
                    byte red = (byte)((color >> 16) & 255);
                    byte green = (byte)((color >> 8) & 255);
                    byte blue = (byte)(color & 255);

                    if (mask[maskOffset + i] < 255)
                    {
                        red = (byte)((red * mask[maskOffset + i] + 255) >> 8);
                        green = (byte)((green * mask[maskOffset + i] + 255) >> 8);
                        blue = (byte)((blue * mask[maskOffset + i] + 255) >> 8);

                        sa = (byte)((sa * mask[maskOffset + i] + 255) >> 8);
                    }

                    if (sa != 0)
                    {
                        byte sr = (byte)((red * sa + 255) >> 8);
                        byte sg = (byte)((green * sa + 255) >> 8);
                        byte sb = (byte)((blue * sa + 255) >> 8);

                        int i3 = 3 * i;

                        byte dr = destination[destinationOffset + i3];
                        byte dg = destination[destinationOffset + i3 + 1];
                        byte db = destination[destinationOffset + i3 + 2];

                        byte dr_x_da = (byte)((dr * da + 255) >> 8);
                        byte dg_x_da = (byte)((dg * da + 255) >> 8);
                        byte db_x_da = (byte)((db * da + 255) >> 8);

                        dr = (byte)((sr + dr_x_da) - ((sr * dr_x_da + 255) >> 8));
                        dg = (byte)((sg + dg_x_da) - ((sg * dg_x_da + 255) >> 8));
                        db = (byte)((sb + db_x_da) - ((sb * db_x_da + 255) >> 8));

                        destination[destinationOffset + i3] = dr;
                        destination[destinationOffset + i3 + 1] = dg;
                        destination[destinationOffset + i3 + 2] = db;
                    }
                }
            }
        }

        /// <summary>
        /// Gray variant: the source holds two bytes per pixel, gray then alpha, and the destination
        /// one gray byte per pixel. With destination alpha fixed at 255, dr_x_da is just dr, so the
        /// union acts on the stored gray directly.
        /// </summary>
        internal override void ReplaceView(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
        {
            byte da = (byte)255;

            for (int i = 0; i < count; ++i)
            {
                if (mask[maskOffset + i] != 0)
                {
                    int i2 = 2 * i;

                    byte gray = source[sourceOffset + i2];
                    byte alpha = source[sourceOffset + i2 + 1];

                    if (mask[maskOffset + i] < 255)
                    {
                        gray = (byte)((gray * mask[maskOffset + i] + 255) >> 8);
                        alpha = (byte)((alpha * mask[maskOffset + i] + 255) >> 8);
                    }

                    if (alpha != 0)
                    {
                        // Example: gray 200 at alpha 128 gives (25600 + 255) >> 8 = 100; over a
                        // destination of 100 that yields 200 − ((10000 + 255) >> 8) = 200 − 40 =
                        // 160.
                        byte gray_x_alpha = (byte)((gray * alpha + 255) >> 8);
                        byte dr = destination[destinationOffset + i];
                        byte dr_x_da = (byte)((dr * da + 255) >> 8);

                        //Result = gray_x_alpha + dr_x_da - (gray_x_alpha * dr_x_da)

                        dr = (byte)((gray_x_alpha + dr_x_da) - ((gray_x_alpha * dr_x_da + 255) >> 8));

                        destination[destinationOffset + i] = dr;
                    }
                }
            }
        }

        /// <summary>
        /// Gray variant with one color: alpha comes from bits 8–15 and gray from bits 0–7, and any
        /// higher bits are ignored.
        /// </summary>
        internal override void ReplaceView(byte[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
        {
            // Gray destinations carry no alpha either, so da stays 255 and dr_x_da always equals
            // dr.
            byte da = (byte)255;

            for (int i = 0; i < count; ++i)
            {
                if (mask[maskOffset + i] != 0)
                {
                    // Unpacked for each pixel, as in the other constant-color loops, because the
                    // mask step overwrites gray and alpha.
                    byte alpha = (byte)((color >> 8) & 255);
                    byte gray = (byte)(color & 255);

                    if (mask[maskOffset + i] < 255)
                    {
                        gray = (byte)((gray * mask[maskOffset + i] + 255) >> 8);
                        alpha = (byte)((alpha * mask[maskOffset + i] + 255) >> 8);
                    }

                    if (alpha != 0)
                    {
                        byte gray_x_alpha = (byte)((gray * alpha + 255) >> 8);
                        byte dr = destination[destinationOffset + i];
                        byte dr_x_da = (byte)((dr * da + 255) >> 8);

                        //Result = gray_x_alpha + dr_x_da - (gray_x_alpha * dr_x_da)

                        dr = (byte)((gray_x_alpha + dr_x_da) - ((gray_x_alpha * dr_x_da + 255) >> 8));

                        destination[destinationOffset + i] = dr;
                    }
                }
            }
        }
    }
}
