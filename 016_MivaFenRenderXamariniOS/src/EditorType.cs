/*
 * Blends a run of source pixels into a destination buffer in place, using a per-channel burn rule.
 * The destination can be packed ARGB ints, RGBA byte quads, opaque RGB byte triples, opaque single
 * gray bytes or gray-alpha byte pairs. Each method name has two overloads: one reads a source
 * buffer at its own offset, and the other applies a single packed int color to the whole run. Both
 * take one mask byte per pixel. Every pass scales the source alpha by that mask, applies the same
 * branch test to each channel, and writes the result back to the pixel it read. The class has no
 * fields, so calls share no state and may come in any order.
 */
namespace MivaFen.Render.Xamarin.iOS;

/// <summary>
/// Color burn blend for every pixel layout: each pass only reads and writes pixels whose mask byte
/// is nonzero, and a mask of 255 leaves the source alpha unscaled.
/// </summary>
class EditorType : DiskConverter
{
    /// <summary>
    /// Per-pixel packed ARGB overload. Source, mask and destination each advance one element per
    /// pixel, from offsets optionsInstance, idCollection and nodeInitialized. Only the source alpha
    /// is scaled by the mask; the source color channels are used exactly as read. A categoryToken
    /// of zero or less leaves the buffer untouched.
    /// </summary>
    internal override void ResolveLine(int[] syncObjectCollection, int nodeInitialized, int categoryToken, int[] userDataEnabled, int optionsInstance, byte[] nextVersion, int idCollection)
    {
        for (int i = 0; i < categoryToken; i++)
        {
            if (nextVersion[idCollection + i] == 0)
                continue;

            // Alpha sits in bits 24-31, then red, green and blue. An alpha of 255 makes the int
            // negative, and the shift sign-extends it, so the & 0xFF is what brings it back to
            // 255.
            byte alpha0 = (byte)((userDataEnabled[optionsInstance + i] >> 24) & 0xFF);
            byte red0 = (byte)((userDataEnabled[optionsInstance + i] >> 16) & 0xFF);
            byte green0 = (byte)((userDataEnabled[optionsInstance + i] >> 8) & 0xFF);
            byte blue0 = (byte)((userDataEnabled[optionsInstance + i] >> 0) & 0xFF);

            if (nextVersion[idCollection + i] < 255)
            {
                // Rounded scaling: alpha 200 with mask 128 gives (25600 + 255) >> 8 = 100.
                // Whenever both factors are nonzero, at least 256 goes into the shift, so a
                // nonzero alpha never scales to zero.
                alpha0 = (byte)((alpha0 * nextVersion[idCollection + i] + 0xFF) >> 8);
            }

            // Because of that rounding, this skip fires only when the source pixel's own alpha is
            // zero.
            if (alpha0 == 0)
                continue;

            byte alpha1 = (byte)((syncObjectCollection[nodeInitialized + i] >> 24) & 0xFF);
            byte red1 = (byte)((syncObjectCollection[nodeInitialized + i] >> 16) & 0xFF);
            byte green1 = (byte)((syncObjectCollection[nodeInitialized + i] >> 8) & 0xFF);
            byte blue1 = (byte)((syncObjectCollection[nodeInitialized + i] >> 0) & 0xFF);

            // Despite the names, alpha0Inv holds 255 minus the destination alpha, and alpha1Inv
            // holds 255 minus the source alpha. Each weights the part of one layer that the other
            // layer leaves uncovered.
            byte alpha0Inv = (byte)(0xFF - alpha1);
            byte alpha1Inv = (byte)(0xFF - alpha0);

            int red1Source = red1 * alpha0;
            int green1Source = green1 * alpha0;
            int blue1Source = blue1 * alpha0;

            // Comparing red0*alpha1 + red1*alpha0 with alpha0*alpha1 picks the burn branch; at or
            // below it the channel keeps only the two uncovered terms.
            int red0Target = red0 * alpha1;
            int green0Target = green0 * alpha1;
            int blue0Target = blue0 * alpha1;

            // This product is the threshold of the branch test; a sum exactly equal to it takes
            // the non-burn branch.
            int alphaProduct = alpha0 * alpha1;

            // The burn branch divides by red0; it is only reached when red0 is nonzero and
            // red0*alpha1 + red1*alpha0 exceeds alpha0*alpha1, and the + 0xFF before >> 8 rounds
            // the result, capped at 0xFFFF, up into a byte.
            red1 = (byte)((red0 == 0 || red0Target + red1Source <= alphaProduct ? red0 * alpha0Inv + red1 * alpha1Inv : System.Math.Min(alpha0 * (red0Target + red1Source - alphaProduct) / red0 + red0 * alpha0Inv + red1 * alpha1Inv + 0xFF, 0xffff)) >> 8);
            green1 = (byte)((green0 == 0 || green0Target + green1Source <= alphaProduct ? green0 * alpha0Inv + green1 * alpha1Inv : System.Math.Min(alpha0 * (green0Target + green1Source - alphaProduct) / green0 + green0 * alpha0Inv + green1 * alpha1Inv + 0xFF, 0xffff)) >> 8);
            blue1 = (byte)((blue0 == 0 || blue0Target + blue1Source <= alphaProduct ? blue0 * alpha0Inv + blue1 * alpha1Inv : System.Math.Min(alpha0 * (blue0Target + blue1Source - alphaProduct) / blue0 + blue0 * alpha0Inv + blue1 * alpha1Inv + 0xFF, 0xffff)) >> 8);
            // Union of the two alphas: 128 and 128 give 128 + 128 - ((16384 + 255) >> 8) = 192.
            // Two alphas of 255 give 255 + 255 - 255 = 255, so the result stays within a byte.
            alpha1 = (byte)(alpha0 + alpha1 - ((alpha0 * alpha1 + 0xFF) >> 8));

            // The fields do not overlap, so + acts as a bitwise OR. An alpha of 255 at bit 24
            // yields a negative int, which the reads above mask back.
            syncObjectCollection[nodeInitialized + i] = ((alpha1 << 24) + (red1 << 16) + (green1 << 8) + blue1);
        }
    }

    /// <summary>
    /// Applies one packed ARGB color over the run. Here optionsInstance is the mask array, read
    /// from offset nextVersion. Red, green and blue are unpacked once, before the loop, because
    /// only the alpha changes from pixel to pixel.
    /// </summary>
    internal override void ResolveLine(int[] syncObjectCollection, int nodeInitialized, int categoryToken, int userDataEnabled, byte[] optionsInstance, int nextVersion)
    {
        byte red0 = (byte)((userDataEnabled >> 16) & 0xFF);
        byte green0 = (byte)((userDataEnabled >> 8) & 0xFF);
        byte blue0 = (byte)((userDataEnabled >> 0) & 0xFF);

        for (int i = 0; i < categoryToken; i++)
        {
            if (optionsInstance[nextVersion + i] == 0)
                continue;

            // Alpha is reread from the color on every pixel, because the previous iteration
            // overwrote it with its own mask-scaled value.
            byte alpha0 = (byte)((userDataEnabled >> 24) & 0xFF);

            if (optionsInstance[nextVersion + i] < 255)
            {
                alpha0 = (byte)((alpha0 * optionsInstance[nextVersion + i] + 0xFF) >> 8);
            }

            if (alpha0 == 0)
                continue;

            byte alpha1 = (byte)((syncObjectCollection[nodeInitialized + i] >> 24) & 0xFF);
            byte red1 = (byte)((syncObjectCollection[nodeInitialized + i] >> 16) & 0xFF);
            byte green1 = (byte)((syncObjectCollection[nodeInitialized + i] >> 8) & 0xFF);
            byte blue1 = (byte)((syncObjectCollection[nodeInitialized + i] >> 0) & 0xFF);

            byte alpha0Inv = (byte)(0xFF - alpha1);
            byte alpha1Inv = (byte)(0xFF - alpha0);

            int red1Source = red1 * alpha0;
            int green1Source = green1 * alpha0;
            int blue1Source = blue1 * alpha0;

            int red0Target = red0 * alpha1;
            int green0Target = green0 * alpha1;
            int blue0Target = blue0 * alpha1;

            int alphaProduct = alpha0 * alpha1;

            // Same burn formula as the per-pixel overload; division by red0 only happens on the
            // branch where the sum exceeds the alpha product.
            red1 = (byte)((red0 == 0 || red0Target + red1Source <= alphaProduct ? red0 * alpha0Inv + red1 * alpha1Inv : System.Math.Min(alpha0 * (red0Target + red1Source - alphaProduct) / red0 + red0 * alpha0Inv + red1 * alpha1Inv + 0xFF, 0xffff)) >> 8);
            green1 = (byte)((green0 == 0 || green0Target + green1Source <= alphaProduct ? green0 * alpha0Inv + green1 * alpha1Inv : System.Math.Min(alpha0 * (green0Target + green1Source - alphaProduct) / green0 + green0 * alpha0Inv + green1 * alpha1Inv + 0xFF, 0xffff)) >> 8);
            blue1 = (byte)((blue0 == 0 || blue0Target + blue1Source <= alphaProduct ? blue0 * alpha0Inv + blue1 * alpha1Inv : System.Math.Min(alpha0 * (blue0Target + blue1Source - alphaProduct) / blue0 + blue0 * alpha0Inv + blue1 * alpha1Inv + 0xFF, 0xffff)) >> 8);
            // The result is the same union of alphas as in the per-pixel overload, with the source
            // alpha already scaled by this pixel's mask.
            alpha1 = (byte)(alpha0 + alpha1 - ((alpha0 * alpha1 + 0xFF) >> 8));

            syncObjectCollection[nodeInitialized + i] = ((alpha1 << 24) + (red1 << 16) + (green1 << 8) + blue1);
        }
    }

    /// <summary>
    /// Per-pixel RGBA byte overload. Each pixel spans four bytes in R, G, B, A order in both
    /// buffers, so both buffer offsets advance by 4*i while the mask advances by i. Offsets count
    /// bytes, not pixels.
    /// </summary>
    internal override void ResolveLine(byte[] syncObjectCollection, int nodeInitialized, int categoryToken, byte[] userDataEnabled, int optionsInstance, byte[] nextVersion, int idCollection)
    {
        for (int i = 0; i < categoryToken; i++)
        {
            if (nextVersion[idCollection + i] == 0)
                continue;

            byte red0 = userDataEnabled[optionsInstance + (4 * i) + 0];
            byte green0 = userDataEnabled[optionsInstance + (4 * i) + 1];
            byte blue0 = userDataEnabled[optionsInstance + (4 * i) + 2];
            byte alpha0 = userDataEnabled[optionsInstance + (4 * i) + 3];

            if (nextVersion[idCollection + i] < 255)
            {
                // Only alpha takes the mask here as well; the three color bytes stay as read.
                alpha0 = (byte)((alpha0 * nextVersion[idCollection + i] + 0xFF) >> 8);
            }

            if (alpha0 == 0)
                continue;

            byte red1 = syncObjectCollection[nodeInitialized + (4 * i) + 0];
            byte green1 = syncObjectCollection[nodeInitialized + (4 * i) + 1];
            byte blue1 = syncObjectCollection[nodeInitialized + (4 * i) + 2];
            byte alpha1 = syncObjectCollection[nodeInitialized + (4 * i) + 3];

            byte alpha0Inv = (byte)(0xFF - alpha1);
            byte alpha1Inv = (byte)(0xFF - alpha0);

            int red1Source = red1 * alpha0;
            int green1Source = green1 * alpha0;
            int blue1Source = blue1 * alpha0;

            int red0Target = red0 * alpha1;
            int green0Target = green0 * alpha1;
            int blue0Target = blue0 * alpha1;

            int alphaProduct = alpha0 * alpha1;

            // This is the same guarded, capped rule as the packed overloads, so the examples
            // worked there hold byte for byte.
            red1 = (byte)((red0 == 0 || red0Target + red1Source <= alphaProduct ? red0 * alpha0Inv + red1 * alpha1Inv : System.Math.Min(alpha0 * (red0Target + red1Source - alphaProduct) / red0 + red0 * alpha0Inv + red1 * alpha1Inv + 0xFF, 0xffff)) >> 8);
            green1 = (byte)((green0 == 0 || green0Target + green1Source <= alphaProduct ? green0 * alpha0Inv + green1 * alpha1Inv : System.Math.Min(alpha0 * (green0Target + green1Source - alphaProduct) / green0 + green0 * alpha0Inv + green1 * alpha1Inv + 0xFF, 0xffff)) >> 8);
            blue1 = (byte)((blue0 == 0 || blue0Target + blue1Source <= alphaProduct ? blue0 * alpha0Inv + blue1 * alpha1Inv : System.Math.Min(alpha0 * (blue0Target + blue1Source - alphaProduct) / blue0 + blue0 * alpha0Inv + blue1 * alpha1Inv + 0xFF, 0xffff)) >> 8);
            alpha1 = (byte)(alpha0 + alpha1 - ((alpha0 * alpha1 + 0xFF) >> 8));

            // The pixel is written back in the order it was read, with alpha last.
            syncObjectCollection[nodeInitialized + (4 * i) + 0] = red1;
            syncObjectCollection[nodeInitialized + (4 * i) + 1] = green1;
            syncObjectCollection[nodeInitialized + (4 * i) + 2] = blue1;
            syncObjectCollection[nodeInitialized + (4 * i) + 3] = alpha1;
        }
    }

    /// <summary>
    /// Unpacks one ARGB-packed int color and blends it into RGBA byte quads. The color bytes are
    /// hoisted above the loop because the mask scales only the alpha.
    /// </summary>
    internal override void ResolveLine(byte[] syncObjectCollection, int nodeInitialized, int categoryToken, int userDataEnabled, byte[] optionsInstance, int nextVersion)
    {
        byte red0 = (byte)((userDataEnabled >> 16) & 0xFF);
        byte green0 = (byte)((userDataEnabled >> 8) & 0xFF);
        byte blue0 = (byte)((userDataEnabled >> 0) & 0xFF);

        for (int i = 0; i < categoryToken; i++)
        {
            if (optionsInstance[nextVersion + i] == 0)
                continue;

            // As in the packed solid overload, alpha is reread each pass because the previous
            // pixel's scaling replaced it.
            byte alpha0 = (byte)((userDataEnabled >> 24) & 0xFF);

            if (optionsInstance[nextVersion + i] < 255)
            {
                alpha0 = (byte)((alpha0 * optionsInstance[nextVersion + i] + 0xFF) >> 8);
            }

            if (alpha0 == 0)
                continue;

            byte red1 = syncObjectCollection[nodeInitialized + (4 * i) + 0];
            byte green1 = syncObjectCollection[nodeInitialized + (4 * i) + 1];
            byte blue1 = syncObjectCollection[nodeInitialized + (4 * i) + 2];
            byte alpha1 = syncObjectCollection[nodeInitialized + (4 * i) + 3];

            byte alpha0Inv = (byte)(0xFF - alpha1);
            byte alpha1Inv = (byte)(0xFF - alpha0);

            int red1Source = red1 * alpha0;
            int green1Source = green1 * alpha0;
            int blue1Source = blue1 * alpha0;

            int red0Target = red0 * alpha1;
            int green0Target = green0 * alpha1;
            int blue0Target = blue0 * alpha1;

            int alphaProduct = alpha0 * alpha1;

            red1 = (byte)((red0 == 0 || red0Target + red1Source <= alphaProduct ? red0 * alpha0Inv + red1 * alpha1Inv :
                System.Math.Min(alpha0 * (red0Target + red1Source - alphaProduct) / red0 + red0 * alpha0Inv + red1 * alpha1Inv + 0xFF, 0xffff)) >> 8);
            green1 = (byte)((green0 == 0 || green0Target + green1Source <= alphaProduct ? green0 * alpha0Inv + green1 * alpha1Inv :
                System.Math.Min(alpha0 * (green0Target + green1Source - alphaProduct) / green0 + green0 * alpha0Inv + green1 * alpha1Inv + 0xFF, 0xffff)) >> 8);
            blue1 = (byte)((blue0 == 0 || blue0Target + blue1Source <= alphaProduct ? blue0 * alpha0Inv + blue1 * alpha1Inv :
                System.Math.Min(alpha0 * (blue0Target + blue1Source - alphaProduct) / blue0 + blue0 * alpha0Inv + blue1 * alpha1Inv + 0xFF, 0xffff)) >> 8);
            alpha1 = (byte)(alpha0 + alpha1 - ((alpha0 * alpha1 + 0xFF) >> 8));

            syncObjectCollection[nodeInitialized + (4 * i) + 0] = red1;
            syncObjectCollection[nodeInitialized + (4 * i) + 1] = green1;
            syncObjectCollection[nodeInitialized + (4 * i) + 2] = blue1;
            syncObjectCollection[nodeInitialized + (4 * i) + 3] = alpha1;
        }
    }

    /// <summary>
    /// Blends RGBA source quads into RGB destination triples that have no alpha byte. Each
    /// destination pixel is treated as fully opaque through alpha1, and the source advances by 4*i
    /// while the destination advances by 3*i.
    /// </summary>
    internal override void ResolveCommand(byte[] syncObjectCollection, int nodeInitialized, int categoryToken, byte[] userDataEnabled, int optionsInstance, byte[] nextVersion, int idCollection)
    {
        const byte alpha1 = (byte)0xFF;
        // With alpha1 at 255 this is always zero, so the source color term drops out of the
        // non-burn branch.
        byte alpha0Inv = (byte)(0xFF - alpha1);

        for (int i = 0; i < categoryToken; i++)
        {
            if (nextVersion[idCollection + i] == 0)
                continue;

            byte red0 = userDataEnabled[optionsInstance + (4 * i) + 0];
            byte green0 = userDataEnabled[optionsInstance + (4 * i) + 1];
            byte blue0 = userDataEnabled[optionsInstance + (4 * i) + 2];
            byte alpha0 = userDataEnabled[optionsInstance + (4 * i) + 3];

            if (nextVersion[idCollection + i] < 255)
            {
                alpha0 = (byte)((alpha0 * nextVersion[idCollection + i] + 0xFF) >> 8);
            }

            if (alpha0 == 0)
                continue;

            byte red1 = syncObjectCollection[nodeInitialized + (3 * i) + 0];
            byte green1 = syncObjectCollection[nodeInitialized + (3 * i) + 1];
            byte blue1 = syncObjectCollection[nodeInitialized + (3 * i) + 2];

            // This is recomputed per pixel because the source alpha varies with both the pixel and
            // the mask.
            byte alpha1Inv = (byte)(0xFF - alpha0);

            int red1Source = red1 * alpha0;
            int green1Source = green1 * alpha0;
            int blue1Source = blue1 * alpha0;

            // With alpha1 at 255, each target is just the source channel times 255.
            int red0Target = red0 * alpha1;
            int green0Target = green0 * alpha1;
            int blue0Target = blue0 * alpha1;

            int alphaProduct = alpha0 * alpha1;

            // No zero guard or cap is needed. Since red1*alpha0 is at most 255*alpha0, a zero red0
            // never pushes the sum above alphaProduct, so the division is not reached. In the burn
            // branch the quotient is at most alpha0*255, so the total is at most 65025 + 255 =
            // 65280, which shifts to 255.
            red1 = (byte)((red0Target + red1Source <= alphaProduct ? red0 * alpha0Inv + red1 * alpha1Inv : alpha0 * (red0Target + red1Source - alphaProduct) / red0 + red0 * alpha0Inv + red1 * alpha1Inv + 0xFF) >> 8);
            green1 = (byte)((green0Target + green1Source <= alphaProduct ? green0 * alpha0Inv + green1 * alpha1Inv : alpha0 * (green0Target + green1Source - alphaProduct) / green0 + green0 * alpha0Inv + green1 * alpha1Inv + 0xFF) >> 8);
            blue1 = (byte)((blue0Target + blue1Source <= alphaProduct ? blue0 * alpha0Inv + blue1 * alpha1Inv : alpha0 * (blue0Target + blue1Source - alphaProduct) / blue0 + blue0 * alpha0Inv + blue1 * alpha1Inv + 0xFF) >> 8);

            // Only three bytes are stored, so the destination stays opaque and the union-of-alphas
            // step is skipped.
            syncObjectCollection[nodeInitialized + (3 * i) + 0] = red1;
            syncObjectCollection[nodeInitialized + (3 * i) + 1] = green1;
            syncObjectCollection[nodeInitialized + (3 * i) + 2] = blue1;
        }
    }

    /// <summary>
    /// Applies a packed ARGB color to RGB triples. Unlike the other solid overloads in this class,
    /// the mask scales all four source channels, so the channels are unpacked inside the loop each
    /// time.
    /// </summary>
    internal override void ResolveCommand(byte[] syncObjectCollection, int nodeInitialized, int categoryToken, int userDataEnabled, byte[] optionsInstance, int nextVersion)
    {
        const byte alpha1 = (byte)0xFF;
        byte alpha0Inv = (byte)(0xFF - alpha1);

        for (int i = 0; i < categoryToken; i++)
        {
            if (optionsInstance[nextVersion + i] == 0)
                continue;

            byte red0 = (byte)((userDataEnabled >> 16) & 0xFF);
            byte green0 = (byte)((userDataEnabled >> 8) & 0xFF);
            byte blue0 = (byte)((userDataEnabled >> 0) & 0xFF);
            byte alpha0 = (byte)((userDataEnabled >> 24) & 0xFF);

            if (optionsInstance[nextVersion + i] < 255)
            {
                // Color and alpha use the same rounded scaling: a red of 200 with mask 128 becomes
                // 100. A zero channel stays zero, which keeps the divisor reasoning below intact.
                red0 = (byte)((red0 * optionsInstance[nextVersion + i] + 0xFF) >> 8);
                green0 = (byte)((green0 * optionsInstance[nextVersion + i] + 0xFF) >> 8);
                blue0 = (byte)((blue0 * optionsInstance[nextVersion + i] + 0xFF) >> 8);
                alpha0 = (byte)((alpha0 * optionsInstance[nextVersion + i] + 0xFF) >> 8);
            }

            if (alpha0 == 0)
                continue;

            byte red1 = syncObjectCollection[nodeInitialized + (3 * i) + 0];
            byte green1 = syncObjectCollection[nodeInitialized + (3 * i) + 1];
            byte blue1 = syncObjectCollection[nodeInitialized + (3 * i) + 2];

            byte alpha1Inv = (byte)(0xFF - alpha0);

            int red1Source = red1 * alpha0;
            int green1Source = green1 * alpha0;
            int blue1Source = blue1 * alpha0;

            int red0Target = red0 * alpha1;
            int green0Target = green0 * alpha1;
            int blue0Target = blue0 * alpha1;

            int alphaProduct = alpha0 * alpha1;

            // The bound worked out for the per-pixel triple overload applies unchanged: zero
            // channels never take the dividing branch, and the sum stays at or below 65280.
            red1 = (byte)((red0Target + red1Source <= alphaProduct ? red0 * alpha0Inv + red1 * alpha1Inv : alpha0 * (red0Target + red1Source - alphaProduct) / red0 +
                red0 * alpha0Inv + red1 * alpha1Inv + 0xFF) >> 8);
            green1 = (byte)((green0Target + green1Source <= alphaProduct ? green0 * alpha0Inv + green1 * alpha1Inv : alpha0 * (green0Target + green1Source - alphaProduct) / green0 +
                green0 * alpha0Inv + green1 * alpha1Inv + 0xFF) >> 8);
            blue1 = (byte)((blue0Target + blue1Source <= alphaProduct ? blue0 * alpha0Inv + blue1 * alpha1Inv : alpha0 * (blue0Target + blue1Source - alphaProduct) / blue0 +
                blue0 * alpha0Inv + blue1 * alpha1Inv + 0xFF) >> 8);

            syncObjectCollection[nodeInitialized + (3 * i) + 0] = red1;
            syncObjectCollection[nodeInitialized + (3 * i) + 1] = green1;
            syncObjectCollection[nodeInitialized + (3 * i) + 2] = blue1;
        }
    }

    /// <summary>
    /// Blends gray-alpha source pairs, two bytes per pixel at 2*i, into a destination of one gray
    /// byte per pixel at i. The destination has no alpha byte, so alpha1 fixes it at 255.
    /// </summary>
    internal override void ToggleOptions(byte[] syncObjectCollection, int nodeInitialized, int categoryToken, byte[] userDataEnabled, int optionsInstance, byte[] nextVersion, int idCollection)
    {
        const byte alpha1 = (byte)0xFF;
        byte alpha0Inv = (byte)(0xFF - alpha1);

        for (int i = 0; i < categoryToken; i++)
        {
            if (nextVersion[idCollection + i] == 0)
                continue;

            byte gray0 = userDataEnabled[optionsInstance + (2 * i) + 0];
            byte alpha0 = userDataEnabled[optionsInstance + (2 * i) + 1];
            if (nextVersion[idCollection + i] < 255)
            {
                alpha0 = (byte)((alpha0 * nextVersion[idCollection + i] + 0xFF) >> 8);
            }

            if (alpha0 == 0)
                continue;

            // The destination advances one byte per pixel, while the source advances two.
            byte gray1 = syncObjectCollection[nodeInitialized + i];

            byte alpha1Inv = (byte)(0xFF - alpha0);

            int gray1Source = gray1 * alpha0;

            int gray0Target = gray0 * alpha1;

            int alphaProduct = alpha0 * alpha1;

            // Gray follows the same burn rule as each color channel, dividing by gray0 only on
            // the branch above the alpha product.
            gray1 = (byte)((gray0Target + gray1Source <= alphaProduct ? gray0 * alpha0Inv + gray1 * alpha1Inv : alpha0 * (gray0Target + gray1Source - alphaProduct) / gray0 +
                gray0 * alpha0Inv + gray1 * alpha1Inv + 0xFF) >> 8);

            // Only the gray byte is stored; no alpha is kept for this layout.
            syncObjectCollection[nodeInitialized + i] = gray1;
        }
    }

    /// <summary>
    /// Applies one packed gray color to single-byte gray pixels. Gray comes from bits 0-7 and alpha
    /// from bits 8-15 of the int; only alpha takes the mask.
    /// </summary>
    internal override void ToggleOptions(byte[] syncObjectCollection, int nodeInitialized, int categoryToken, int userDataEnabled, byte[] optionsInstance, int nextVersion)
    {
        const byte alpha1 = (byte)0xFF;
        byte alpha0Inv = (byte)(0xFF - alpha1);

        // Gray is hoisted out of the loop because, unlike alpha, it is never rescaled.
        byte gray0 = (byte)((userDataEnabled >> 0) & 0xFF);

        for (int i = 0; i < categoryToken; i++)
        {
            if (optionsInstance[nextVersion + i] == 0)
                continue;

            byte alpha0 = (byte)((userDataEnabled >> 8) & 0xFF);

            if (optionsInstance[nextVersion + i] < 255)
            {
                alpha0 = (byte)((alpha0 * optionsInstance[nextVersion + i] + 0xFF) >> 8);
            }

            if (alpha0 == 0)
                continue;

            byte gray1 = syncObjectCollection[nodeInitialized + i];

            byte alpha1Inv = (byte)(0xFF - alpha0);


            int gray1Source = gray1 * alpha0;

            int gray0Target = gray0 * alpha1;

            int alphaProduct = alpha0 * alpha1;

            // As with RGB triples, a destination alpha of 255 keeps gray0 zero off the dividing
            // branch and bounds the sum at 65280.
            gray1 = (byte)((gray0Target + gray1Source <= alphaProduct ? gray0 * alpha0Inv + gray1 * alpha1Inv :
                alpha0 * (gray0Target + gray1Source - alphaProduct) / gray0 + gray0 * alpha0Inv + gray1 * alpha1Inv + 0xFF) >> 8);

            syncObjectCollection[nodeInitialized + i] = gray1;
        }
    }

    /// <summary>
    /// Blends gray-alpha source pairs into gray-alpha destination pairs, both at 2*i. Because the
    /// destination alpha now varies, the zero guard, the 0xFFFF cap and the alpha update return.
    /// </summary>
    internal override void AllocateDirectory(byte[] syncObjectCollection, int nodeInitialized, int categoryToken, byte[] userDataEnabled, int optionsInstance, byte[] nextVersion, int idCollection)
    {
        for (int i = 0; i < categoryToken; i++)
        {
            if (nextVersion[idCollection + i] == 0)
                continue;

            byte gray0 = userDataEnabled[optionsInstance + (2 * i) + 0];
            byte alpha0 = userDataEnabled[optionsInstance + (2 * i) + 1];

            if (nextVersion[idCollection + i] < 255)
            {
                alpha0 = (byte)((alpha0 * nextVersion[idCollection + i] + 0xFF) >> 8);
            }

            if (alpha0 == 0)
                continue;

            byte gray1 = syncObjectCollection[nodeInitialized + (2 * i) + 0];
            byte alpha1 = syncObjectCollection[nodeInitialized + (2 * i) + 1];

            // Built from the destination's own alpha byte, since this layout stores one.
            byte alpha0Inv = (byte)(0xFF - alpha1);
            byte alpha1Inv = (byte)(0xFF - alpha0);

            int gray1Source = gray1 * alpha0;

            int gray0Target = gray0 * alpha1;

            int alphaProduct = alpha0 * alpha1;

            // The cap matters here: gray0 1, alpha0 255, gray1 255, alpha1 0 reach 16581885, which
            // is clamped to 65535 and shifts to 255.
            gray1 = (byte)((gray0 == 0 || gray0Target + gray1Source <= alphaProduct ? gray0 * alpha0Inv + gray1 * alpha1Inv :
                System.Math.Min(alpha0 * (gray0Target + gray1Source - alphaProduct) / gray0 + gray0 * alpha0Inv + gray1 * alpha1Inv + 0xFF, 0xffff)) >> 8);
            // Same union of alphas as the ARGB overloads: 128 and 128 give 192.
            alpha1 = (byte)(alpha0 + alpha1 - ((alpha0 * alpha1 + 0xFF) >> 8));

            // Gray and alpha go back into the same two bytes they were read from.
            syncObjectCollection[nodeInitialized + (2 * i) + 0] = gray1;
            syncObjectCollection[nodeInitialized + (2 * i) + 1] = alpha1;
        }
    }

    /// <summary>
    /// Applies a packed gray color, with gray in the low byte and alpha in the next byte, to
    /// gray-alpha pairs. Gray is hoisted because only alpha is mask-scaled.
    /// </summary>
    internal override void AllocateDirectory(byte[] syncObjectCollection, int nodeInitialized, int categoryToken, int userDataEnabled, byte[] optionsInstance, int nextVersion)
    {
        byte gray0 = (byte)((userDataEnabled >> 0) & 0xFF);

        for (int i = 0; i < categoryToken; i++)
        {
            if (optionsInstance[nextVersion + i] == 0)
                continue;

            // Reread every pixel because the previous iteration overwrote alpha0 with its scaled
            // value.
            byte alpha0 = (byte)((userDataEnabled >> 8) & 0xFF);

            if (optionsInstance[nextVersion + i] < 255)
            {
                alpha0 = (byte)((alpha0 * optionsInstance[nextVersion + i] + 0xFF) >> 8);
            }

            if (alpha0 == 0)
                continue;

            byte gray1 = syncObjectCollection[nodeInitialized + (2 * i) + 0];
            byte alpha1 = syncObjectCollection[nodeInitialized + (2 * i) + 1];

            byte alpha0Inv = (byte)(0xFF - alpha1);
            byte alpha1Inv = (byte)(0xFF - alpha0);

            int gray1Source = gray1 * alpha0;

            int gray0Target = gray0 * alpha1;

            int alphaProduct = alpha0 * alpha1;

            // Identical to the per-pixel pair overload, including the zero guard and the 0xFFFF
            // cap.
            gray1 = (byte)((gray0 == 0 || gray0Target + gray1Source <= alphaProduct ? gray0 * alpha0Inv + gray1 * alpha1Inv :
                System.Math.Min(alpha0 * (gray0Target + gray1Source - alphaProduct) / gray0 + gray0 * alpha0Inv + gray1 * alpha1Inv + 0xFF, 0xffff)) >> 8);
            alpha1 = (byte)(alpha0 + alpha1 - ((alpha0 * alpha1 + 0xFF) >> 8));

            syncObjectCollection[nodeInitialized + (2 * i) + 0] = gray1;
            // The pair is stored in place, with alpha second.
            syncObjectCollection[nodeInitialized + (2 * i) + 1] = alpha1;
        }
    }
}
