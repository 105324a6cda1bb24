/*
 * Composites a source onto a destination buffer under a per-pixel coverage mask, with overloads
 * for packed ARGB ints, four-byte red-green-blue-alpha runs, two-byte value-alpha runs, one-byte
 * values and three-byte red-green-blue runs. Each overload walks length pixels from index in the
 * destination and reads the mask at maskIndex + i. It takes either a matching source run at
 * sourceIndex or one packed colour aSrc applied to every pixel. Coverage is source alpha times
 * mask. Where the destination carries alpha, the two alphas merge as a + b - ab and the source
 * weight is rescaled by the merged alpha; otherwise colours mix linearly by coverage. Results
 * overwrite the destination in place, and no bounds are checked, so the caller must size all three
 * arrays for length pixels from their offsets.
 */
namespace MivaFen.Render.Xamarin.Android;

internal class ActionContext : PluginStack
{
    public ActionContext() { }

    // modulate src onto destination
    internal override void PublishEditor(int[] destination, int index, int length, int[] source, int sourceIndex, byte[] mask, int maskIndex)
    {
        // Both buffers hold one packed int per pixel with alpha in bits 24-31, then red, green and
        // blue; source pixel sourceIndex + i lands on destination pixel index + i.
        for (var i = 0; i < length; i++)
        {
            // (a*mask + 255) >> 8 approximates a*mask/255 in integers: alpha 255 with mask 255
            // gives 65280 >> 8 = 255, alpha 128 with mask 255 gives 32895 >> 8 = 128, and any zero
            // factor gives 0, so m is 255 only when both inputs are 255.
            var m = (byte) ((((source[i + sourceIndex] >> 24) & 0xFF)*mask[i + maskIndex] + 0xFF) >> 8);

            // Zero coverage leaves the destination pixel untouched.
            if (m == 0)
                continue;

            // Full coverage means an opaque source pixel under a full mask, so it replaces the
            // destination outright, alpha included.
            if (m == 0xFF)
            {
                destination[index + i] = source[i + sourceIndex];
            }
            else
            {
                byte red2 = (byte) ((source[i + sourceIndex] >> 16) & 0xFF);
                byte green2 = (byte) ((source[i + sourceIndex] >> 8) & 0xFF);
                byte blue2 = (byte) (source[i + sourceIndex] & 0xFF);

                byte alpha1 = (byte) ((destination[index + i] >> 24) & 0xFF);
                byte red1 = (byte) ((destination[index + i] >> 16) & 0xFF);
                byte green1 = (byte) ((destination[index + i] >> 8) & 0xFF);
                byte blue1 = (byte) (destination[index + i] & 0xFF);

                // convert values to range 0 to 1
                double alpha2 = m / 255.0, rAlpha, inAlpha;

                // An opaque destination stays opaque and keeps weight m/255; otherwise the alphas
                // merge as a + b - ab and the source weight is divided by the merged alpha.
                // Example: destination alpha 0 and m = 128 give a merged alpha of about 128/255
                // and a weight of 1, so the colour comes wholly from the source instead of being
                // pulled toward the transparent pixel's colour.
                if (alpha1 != 0xFF)
                {
                    rAlpha = alpha1 / 255.0;
                    double alpha = (rAlpha + alpha2) - rAlpha * alpha2;
                    alpha1 = (byte) (alpha * 255);
                    alpha2 = alpha2 / alpha;
                }

                // effectively inverted alpha
                inAlpha = 1 - alpha2;

                // Linear mix per channel; the byte cast truncates the double rather than rounding
                // it.
                blue1 = (byte) (blue1 * inAlpha + blue2 * alpha2);
                green1 = (byte) (green1 * inAlpha + green2 * alpha2);
                red1 = (byte) (red1 * inAlpha + red2 * alpha2);

                // Repacks as ARGB; an alpha of 255 shifted left by 24 fills the sign bit, so
                // opaque pixels are negative ints.
                destination[index + i] = (alpha1 << 24) + (red1 << 16) + (green1 << 8) + blue1;
            }
        }
    }

    /// <summary>
    /// Same blend with one packed ARGB colour aSrc for every pixel, so only the mask varies per
    /// pixel and the colour channels are unpacked once before the loop.
    /// </summary>
    internal override void PublishEditor(int[] destination, int index, int length, int aSrc, byte[] mask, int maskIndex)
    {
        byte aSrc1 = (byte) (((aSrc >> 24) & 0xFF)), red2, green2, blue2;

        // A fully transparent colour can change nothing, so the whole span is skipped.
        if (aSrc1 == 0)
            return;

        red2 = (byte) ((aSrc >> 16) & 0xFF);
        green2 = (byte) ((aSrc >> 8) & 0xFF);
        blue2 = (byte) (aSrc & 0xFF);

        // convert values to ranges 0 to 1
        double alpha, anInverse;

        for (var i = 0; i < length; i++)
        {
            byte m = (byte) ((aSrc1*mask[i + maskIndex] + 0xFF) >> 8);

            if (m == 0)
                continue;

            if (m == 0xFF)
            {
                // m reaches 255 only when aSrc's alpha and the mask are both 255, so the stored
                // value is the opaque colour unchanged.
                destination[index + i] = aSrc;
            }
            else
            {
                byte alpha1 = (byte) ((destination[index + i] >> 24) & 0xFF);
                byte red1 = (byte) ((destination[index + i] >> 16) & 0xFF);
                byte green1 = (byte) ((destination[index + i] >> 8) & 0xFF);
                byte blue1 = (byte) (destination[index + i] & 0xFF);


                // convert values to range 0 to 1
                alpha = m/255.0;

                // Same alpha merge as the overload above; alpha0 is reused to hold the merged
                // alpha.
                if (alpha1 != 0xFF)
                {
                    double alpha0 = alpha1/255.0;
                    alpha0 = (alpha0 + alpha) - alpha0*alpha;
                    alpha1 = (byte) (alpha0*255);
                    alpha /= alpha0;
                }

                // effectively inverted alpha
                anInverse = 1 - alpha;

                blue1 = (byte) (blue1*anInverse + blue2*alpha);
                green1 = (byte) (green1*anInverse + green2*alpha);
                red1 = (byte) (red1*anInverse + red2*alpha);

                destination[index + i] = (alpha1 << 24) + (red1 << 16) + (green1 << 8) + blue1;
            }
        }
    }

    /// <summary>
    /// Four bytes per pixel in red, green, blue, alpha order, with pixel i at offset i*4 in both
    /// source and destination, while the mask stays one byte per pixel. Coverage is computed in
    /// double as mask*alpha/65025, and there is no full-coverage shortcut, so every covered pixel
    /// goes through the mix.
    /// </summary>
    internal override void PublishEditor(byte[] destination, int index, int length, byte[] source, int sourceIndex, byte[] mask, int maskIndex)
    {
        for (var i = 0; i < length; i++)
        {
            var alpha = 0xFF;

            if (mask[i + maskIndex] == 0)
                continue;

            alpha = source[sourceIndex + (i*4) + 3];

            if (alpha == 0)
                continue;

            byte red1 = destination[index + (i*4)];
            byte green1 = destination[index + (i*4) + 1];
            byte blue1 = destination[index + (i*4) + 2];
            byte alpha1 = destination[index + (i*4) + 3];

            byte red2 = source[sourceIndex + (i*4)];
            byte green2 = source[sourceIndex + (i*4) + 1];
            byte blue2 = source[sourceIndex + (i*4) + 2];

            // convert values to range 0 to 1
            double alpha2 = (double) (mask[i + maskIndex]*alpha)/255/255, rAlpha, inAlpha;

            // The destination alpha merges the same way as for packed pixels and is written back
            // into byte 3.
            if (alpha1 != 0xFF)
            {
                rAlpha = alpha1/255.0;
                double val = (rAlpha + alpha2) - rAlpha*alpha2;
                alpha1 = (byte) (val*255);
                alpha2 = alpha2/val;
            }

            inAlpha = 1 - alpha2;

            blue1 = (byte) (blue1*inAlpha + blue2*alpha2);
            green1 = (byte) (green1*inAlpha + green2*alpha2);
            red1 = (byte) (red1*inAlpha + red2*alpha2);

            destination[index + (i*4)] = red1;
            destination[index + (i*4) + 1] = green1;
            destination[index + (i*4) + 2] = blue1;
            destination[index + (i*4) + 3] = alpha1;
        }
    }

    /// <summary>
    /// One packed ARGB colour spread over a red-green-blue-alpha byte buffer; the packed bit order
    /// is unpacked into separate bytes so the writes match the byte layout.
    /// </summary>
    internal override void PublishEditor(byte[] destination, int index, int length, int aSrc, byte[] mask, int maskIndex)
    {
        byte aSrc1 = (byte) ((aSrc >> 24) & 0xFF);

        if (aSrc1 == 0)
            return;

        byte red2 = (byte) ((aSrc >> 16) & 0xFF);
        byte green2 = (byte) ((aSrc >> 8) & 0xFF);
        byte blue2 = (byte) (aSrc & 0xFF);

        for (var i = 0; i < length; i++)
        {
            // Testing the mask first skips both the rounding product and the destination reads on
            // uncovered pixels.
            if (mask[i + maskIndex] == 0)
                continue;

            byte m = (byte) ((aSrc1*mask[i + maskIndex] + 0xFF) >> 8);

            // Full coverage writes the colour directly; m is 255 here, so it doubles as the alpha
            // byte.
            if (m == 0xFF)
            {
                destination[index + (i*4)] = red2;
                destination[index + (i*4) + 1] = green2;
                destination[index + (i*4) + 2] = blue2;
                destination[index + (i*4) + 3] = m;
                continue;
            }

            byte red1 = destination[index + (i*4)];
            byte green1 = destination[index + (i*4) + 1];
            byte blue1 = destination[index + (i*4) + 2];
            byte alpha1 = destination[index + (i*4) + 3];

            // convert values to range 0 to 1
            double alpha = m/255.0, rAlpha, inAlpha;

            if (alpha1 != 0xFF)
            {
                rAlpha = alpha1 / 255.0;
                double val = (rAlpha + alpha) - rAlpha * alpha;
                alpha1 = (byte)(val * 255);
                alpha /= val;
            }

            // effectively inverted alpha
            inAlpha = 1 - alpha;

            blue1 = (byte) (blue1*inAlpha + blue2*alpha);
            green1 = (byte) (green1*inAlpha + green2*alpha);
            red1 = (byte) (red1*inAlpha + red2*alpha);

            destination[index + (i*4)] = red1;
            destination[index + (i*4) + 1] = green1;
            destination[index + (i*4) + 2] = blue1;
            destination[index + (i*4) + 3] = alpha1;
        }
    }

    /// <summary>
    /// Mixes a two-byte value-plus-alpha source into a one-byte-per-pixel destination that has no
    /// alpha of its own, so only the value channel is blended linearly and no alpha is merged.
    /// </summary>
    internal override void UnregisterTextFile(byte[] destination, int index, int length, byte[] source, int sourceIndex, byte[] mask, int maskIndex)
    {
        for (var i = 0; i < length; i++)
        {
            byte alpha = 0xFF;

            if (mask[i + maskIndex] == 0)
                continue;

            // With alpha starting at 255, (s*255 + 255) >> 8 returns s itself for any byte s; for
            // example, 128 gives 32895 >> 8 = 128. So alpha is the source alpha byte at offset i*2
            // + 1.
            alpha = (byte) ((source[sourceIndex + (i*2) + 1]*alpha + 0xFF) >> 8);

            if (alpha == 0)
                continue;

            byte a1 = destination[index + i];
            byte a2 = source[sourceIndex + (i*2)];

            // convert values to range 0 to 1
            var a_2 = (double) (mask[i + maskIndex]*alpha)/255/255;

            // effectively inverted alpha
            var anInverse = 1 - a_2;

            // The weight is mask*alpha/65025. Example: mask 255, alpha 128, old value 0 and new
            // value 200 give 200*0.502, about 100.4, stored as 100.
            a1 = (byte) (a1*anInverse + a2*a_2);

            destination[index + i] = a1;
        }
    }

    /// <summary>
    /// Single packed colour for the one-byte destination: bits 8-15 hold the alpha and bits 0-7 the
    /// value, and the higher bits are ignored.
    /// </summary>
    internal override void UnregisterTextFile(byte[] destination, int index, int length, int aSrc, byte[] mask, int maskIndex)
    {
        byte alpha = (byte) ((aSrc >> 8) & 0xFF);
        byte a2 = (byte) (aSrc & 0xFF);

        for (var i = 0; i < length; i++)
        {
            if (mask[i + maskIndex] == 0)
                continue;

            byte a1;

            // The zero-alpha test sits inside the loop, so each pixel is skipped one at a time
            // instead of the span returning early.
            if (alpha == 0)
                continue;

            a1 = destination[index + i];

            // convert values to range 0 to 1
            var alpha2 = ((double) alpha*mask[i + maskIndex])/255/255;
            var inAlpha = 1 - alpha2;

            a1 = (byte) (a1*inAlpha + a2*alpha2);

            destination[index + i] = a1;
        }
    }

    /// <summary>
    /// Two bytes per pixel in both buffers, with the value at i*2 and the alpha at i*2 + 1. The
    /// destination alpha is merged as in the colour overloads, so blending onto a transparent pixel
    /// takes the source value whole.
    /// </summary>
    internal override void AddImage(byte[] destination, int index, int length, byte[] source, int sourceIndex, byte[] mask,
        int maskIndex)
    {
        for (var i = 0; i < length; i++)
        {
            byte alpha = 0xFF;

            if (mask[i + maskIndex] == 0)
                continue;

            alpha = (byte) ((source[sourceIndex + (i*2) + 1]*alpha + 0xFF) >> 8);

            if (alpha == 0)
                continue;

            byte a1 = destination[index + (i*2)];
            byte alpha1 = destination[index + (i*2) + 1];

            byte a2 = source[sourceIndex + (i*2)];

            // convert values to range 0 to 1
            var alpha2 = (double) (mask[i + maskIndex]*alpha)/255/255;

            // alpha for destination
            if (alpha1 != 0xFF)
            {
                var rAlpha = alpha1/255.0;
                var value = (rAlpha + alpha2) - rAlpha*alpha2;
                alpha1 = (byte) (value*255);
                alpha2 = alpha2/value;
            }

            // effectively inverted alpha
            var inAlpha = 1 - alpha2;

            a1 = (byte) (a1*inAlpha + a2*alpha2);

            destination[index + (i*2)] = a1;
            destination[index + (i*2) + 1] = alpha1;
        }
    }

    /// <summary>
    /// Packed value-alpha colour for the two-byte destination. By the shifts, a2 takes bits 8-15
    /// and acts as the alpha, while alpha2 takes bits 0-7 and is the value mixed in.
    /// </summary>
    internal override void AddImage(byte[] destination, int index, int length, int aSrc, byte[] mask, int maskIndex)
    {
        byte a2 = (byte) (((aSrc >> 8) & 0xFF));
        byte alpha2 = (byte) (aSrc & 0xFF);

        for (var i = 0; i < length; i++)
        {
            // a2 never changes inside the loop, so a zero alpha skips every pixel.
            if (mask[i + maskIndex] == 0 || a2 == 0)
                continue;

            byte a1, alpha1;

            a1 = destination[index + (i*2)];
            alpha1 = destination[index + (i*2) + 1];

            // convert values to range 0 to 1
            var alpha3 = ((double) a2*mask[i + maskIndex])/255/255;

            if (alpha1 != 0xFF)
            {
                var rAlpha = alpha1/255.0;
                var val = (rAlpha + alpha3) - rAlpha*alpha3;

                alpha1 = (byte) (val*255);

                alpha3 /= val;
            }

            var inAlpha = 1 - alpha3;

            a1 = (byte) (a1*inAlpha + alpha2*alpha3);

            destination[index + (i*2)] = a1;
            destination[index + (i*2) + 1] = alpha1;
        }
    }

    /// <summary>
    /// Blends a four-byte red-green-blue-alpha source into a three-byte red-green-blue destination.
    /// Pixel i sits at i*4 in the source but at i*3 in the destination, and with no destination
    /// alpha the colour is mixed linearly by coverage alone.
    /// </summary>
    internal override void RegisterNetwork(byte[] destination, int index, int length, byte[] source, int sourceIndex, byte[] mask, int maskIndex)
    {
        for (var i = 0; i < length; i++)
        {
            var alpha = 0xFF;

            if (mask[i + maskIndex] == 0)
                continue;

            alpha = source[sourceIndex + (i*4) + 3];

            if (alpha == 0)
                continue;

            byte red1 = destination[index + (i*3)];
            byte green1 = destination[index + (i*3) + 1];
            byte blue1 = destination[index + (i*3) + 2];

            byte red2 = source[sourceIndex + (i*4)];
            byte green2 = source[sourceIndex + (i*4) + 1];
            byte blue2 = source[sourceIndex + (i*4) + 2];

            // convert values to range 0 to 1
            double alpha2 = (double) (mask[i + maskIndex]*alpha)/255/255, inAlpha = 1 - alpha2;

            blue1 = (byte) (blue1*inAlpha + blue2*alpha2);
            green1 = (byte) (green1*inAlpha + green2*alpha2);
            red1 = (byte) (red1*inAlpha + red2*alpha2);

            destination[index + (i*3)] = red1;
            destination[index + (i*3) + 1] = green1;
            destination[index + (i*3) + 2] = blue1;
        }
    }

    /// <summary>
    /// Single packed ARGB colour onto the three-byte destination; the alpha is tested once, so a
    /// transparent colour returns before the loop.
    /// </summary>
    internal override void RegisterNetwork(byte[] destination, int index, int length, int aSrc, byte[] mask,
        int maskIndex)
    {
        byte alpha = (byte) ((aSrc >> 24) & 0xFF), red2;
        byte green2;
        byte blue2;

        if (alpha == 0)
            return;

        red2 = (byte) ((aSrc >> 16) & 0xFF);
        green2 = (byte) ((aSrc >> 8) & 0xFF);
        blue2 = (byte) (aSrc & 0xFF);

        for (var i = 0; i < length; i++)
        {
            if (mask[i + maskIndex] == 0)
                continue;

            byte red1 = destination[index + (i*3)];
            byte green1 = destination[index + (i*3) + 1];
            byte blue1 = destination[index + (i*3) + 2];

            // convert values to range 0 to 1

            var alpha2 = (double) (alpha*mask[i + maskIndex])/255/255;
            var inAlpha = 1 - alpha2;

            blue1 = (byte) (blue1*inAlpha + blue2*alpha2);
            green1 = (byte) (green1*inAlpha + green2*alpha2);
            red1 = (byte) (red1*inAlpha + red2*alpha2);

            destination[index + (i*3)] = red1;
            destination[index + (i*3) + 1] = green1;
            destination[index + (i*3) + 2] = blue1;
        }
    }
}
