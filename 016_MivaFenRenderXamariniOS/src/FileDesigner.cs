/*
 * Each method walks `length` pixels and reads a coverage byte from `clips` at `clipOffset + i`. It
 * halves the incoming opacity, then blends the destination toward the source color in place,
 * starting at `destIndex`. The overloads differ only in pixel layout: packed ARGB ints, 4-byte
 * RGBA, 3-byte RGB with no stored alpha, 2-byte gray-alpha and 1-byte gray. Each takes either a
 * source array with its own offset or one packed color applied to every pixel. A translucent
 * destination that has an alpha gets that alpha raised to the union of both coverages, with the
 * color weight rescaled against it; layouts without alpha are treated as opaque and get a plain
 * linear mix. No state is kept between calls, and an offset too close to an array end throws
 * `IndexOutOfRangeException` partway through, after earlier pixels have already been written.
 */
namespace MivaFen.Render.Xamarin.iOS;

/// <summary>
/// Composites pixels using normal blending at half of the source opacity.
/// </summary>
internal class FileDesigner : MethodStack
{
    /// <summary>
    /// Initializes a new instance of the <see cref="FileDesigner"/> class.
    /// </summary>
    public FileDesigner()
    {
    }

    /// <summary>
    /// Blends packed ARGB source pixels into packed ARGB destination pixels.
    /// </summary>
    internal override void UnregisterSolution(int[] dest, int destIndex, int length, int[] source, int sourceOffset, byte[] clips, int clipOffset)
    {
        // Scratch channel values are declared once outside the loop and refilled for each pixel,
        // so nothing carries over from one pixel to the next.
        byte alpha, red, green, blue, srcAlpha, srcRed, srcGreen, srcBlue;
        double weight, inverse, outAlpha;

        for (var i = 0; i < length; i++)
        {
            // Scales the source alpha by the clip coverage with `(a * c + 255) >> 8`, an integer
            // approximation of `a * c / 255`. Alpha 255 under clip 255 gives `65280 >> 8 = 255`,
            // alpha 255 under clip 128 gives `32895 >> 8 = 128`, and clip 0 gives `255 >> 8 = 0`.
            srcAlpha = (byte)((((source[sourceOffset + i] >> 24) & 0xff) * clips[clipOffset + i] + 0xff) >> 8);
            // Halving comes after the clip scaling and truncates, so the effective opacity is at
            // most 127 of 255. Alpha 255 under clip 128 becomes 64, and an alpha that scales to 1
            // becomes 0 and leaves the pixel untouched.
            srcAlpha /= 2;

            // Zero opacity skips the pixel entirely, so `dest` keeps its whole value, alpha
            // included.
            if (srcAlpha != 0)
            {
                if (srcAlpha == 0xff)
                {
                    dest[destIndex + i] = source[sourceOffset + i];
                }
                else
                {
                    // Source unpacked as ARGB: alpha in bits 24–31, red 16–23, green 8–15, blue
                    // 0–7. The source alpha is used only through `srcAlpha` above.
                    srcRed = (byte)((source[sourceOffset + i] >> 16) & 0xff);
                    srcGreen = (byte)((source[sourceOffset + i] >> 8) & 0xff);
                    srcBlue = (byte)(source[sourceOffset + i] & 0xff);

                    // Destination unpacked with the same ARGB bit layout as the source.
                    alpha = (byte)((dest[destIndex + i] >> 24) & 0xff);
                    red = (byte)((dest[destIndex + i] >> 16) & 0xff);
                    green = (byte)((dest[destIndex + i] >> 8) & 0xff);
                    blue = (byte)(dest[destIndex + i] & 0xff);

                    // Weight is the fraction of the source color mixed in; `srcAlpha` 127 gives
                    // 127 / 255 ≈ 0.498.
                    weight = srcAlpha / 255d;

                    // An opaque destination stays opaque and keeps the plain weight; only a
                    // translucent destination needs its alpha grown and the weight rescaled.
                    if (alpha != 0xff)
                    {
                        outAlpha = alpha / 255d;
                        // Union coverage is `a + w − a·w`. Destination alpha 0.5 under weight 0.5
                        // gives 0.75, and destination alpha 0 gives exactly `w`.
                        outAlpha = outAlpha + weight - outAlpha * weight;
                        // The cast truncates, so 0.75 × 255 = 191.25 is stored as 191.
                        alpha = (byte)(outAlpha * 255d);
                        // Rescales the weight so the source color counts relative to the combined
                        // coverage. Over a fully transparent destination, `outAlpha` equals
                        // `weight` and the weight becomes 1, so the pixel takes the source color
                        // outright instead of mixing with an invisible destination color.
                        // `outAlpha` cannot be 0 here, because it is at least `weight`, which is
                        // non-zero.
                        weight /= outAlpha;
                    }

                    inverse = 1d - weight;
                    // Linear mix per channel, truncated by the byte cast: destination blue 0 and
                    // source blue 200 at weight 127/255 give 99.6, stored as 99.
                    blue = (byte)(blue * inverse + srcBlue * weight);
                    green = (byte)(green * inverse + srcGreen * weight);
                    red = (byte)(red * inverse + srcRed * weight);

                    // Repacks as ARGB. An alpha of 128 or more sets the int's sign bit, which
                    // keeps the same bit layout the unpacking shifts read back.
                    dest[destIndex + i] = (alpha << 24) + (red << 16) + (green << 8) + blue;
                }
            }
        }
    }

    /// <summary>
    /// Blends a packed ARGB color into packed ARGB destination pixels.
    /// </summary>
    internal override void UnregisterSolution(int[] dest, int destIndex, int length, int color, byte[] clips, int clipOffset)
    {
        byte alpha, red, green, blue, srcAlpha;
        // The color is unpacked once before the loop because every pixel receives the same color;
        // only the clip coverage varies per pixel.
        byte colorAlpha = (byte)((color >> 24) & 0xff);
        byte srcRed = (byte)((color >> 16) & 0xff);
        byte srcGreen = (byte)((color >> 8) & 0xff);
        byte srcBlue = (byte)(color & 0xff);
        double weight, inverse, outAlpha;

        for (var i = 0; i < length; i++)
        {
            // Same coverage scaling and halving as the per-pixel overload, applied to the fixed
            // color alpha: alpha 200 under clip 255 gives `51255 >> 8 = 200`, then 100.
            srcAlpha = (byte)((colorAlpha * clips[clipOffset + i] + 0xff) >> 8);
            srcAlpha /= 2;

            if (srcAlpha != 0)
            {
                if (srcAlpha == 0xff)
                {
                    dest[destIndex + i] = color;
                }
                else
                {
                    alpha = (byte)((dest[destIndex + i] >> 24) & 0xff);
                    red = (byte)((dest[destIndex + i] >> 16) & 0xff);
                    green = (byte)((dest[destIndex + i] >> 8) & 0xff);
                    blue = (byte)(dest[destIndex + i] & 0xff);

                    // From here the math matches the per-pixel ARGB overload, with the color's
                    // channels in place of each source pixel.
                    weight = srcAlpha / 255d;

                    if (alpha != 0xff)
                    {
                        outAlpha = alpha / 255d;
                        outAlpha = outAlpha + weight - outAlpha * weight;
                        alpha = (byte)(outAlpha * 255d);
                        weight /= outAlpha;
                    }

                    inverse = 1d - weight;
                    blue = (byte)(blue * inverse + srcBlue * weight);
                    green = (byte)(green * inverse + srcGreen * weight);
                    red = (byte)(red * inverse + srcRed * weight);

                    dest[destIndex + i] = (alpha << 24) + (red << 16) + (green << 8) + blue;
                }
            }
        }
    }

    /// <summary>
    /// Blends RGBA source bytes into RGBA destination bytes.
    /// </summary>
    internal override void UnregisterSolution(byte[] dest, int destIndex, int length, byte[] source, int sourceOffset, byte[] clips, int clipOffset)
    {
        byte alpha, red, green, blue, srcAlpha, srcRed, srcGreen, srcBlue;
        double weight, inverse, outAlpha;

        for (var i = 0; i < length; i++)
        {
            // Clip 0 skips the pixel before any source bytes are read.
            if (clips[clipOffset + i] != 0)
            {
                // Byte layout is four bytes per pixel in R, G, B, A order starting at `offset +
                // 4·i`, unlike the A, R, G, B bit order of the int overloads.
                srcAlpha = source[sourceOffset + 4 * i + 3];
                // Here the alpha is halved before the clip is applied, the reverse of the int
                // overloads.
                srcAlpha /= 2;

                if (srcAlpha != 0)
                {
                    srcRed = source[sourceOffset + 4 * i];
                    srcGreen = source[sourceOffset + 4 * i + 1];
                    srcBlue = source[sourceOffset + 4 * i + 2];

                    red = dest[destIndex + 4 * i];
                    green = dest[destIndex + 4 * i + 1];
                    blue = dest[destIndex + 4 * i + 2];
                    alpha = dest[destIndex + 4 * i + 3];

                    // Clip and halved alpha combine in floating point: byte × byte is an int
                    // product, then it is divided by 255 twice. Clip 255 and `srcAlpha` 127 give
                    // 32385 / 65025 ≈ 0.498; clip 128 gives about 0.25.
                    weight = clips[clipOffset + i] * srcAlpha / 255d / 255d;

                    // Same alpha union and weight rescaling as the int overloads, with the stored
                    // alpha byte as the destination coverage.
                    if (alpha != 0xff)
                    {
                        outAlpha = alpha / 255d;
                        outAlpha = outAlpha + weight - outAlpha * weight;
                        alpha = (byte)(outAlpha * 255d);
                        weight /= outAlpha;
                    }

                    inverse = 1d - weight;
                    blue = (byte)(blue * inverse + srcBlue * weight);
                    green = (byte)(green * inverse + srcGreen * weight);
                    red = (byte)(red * inverse + srcRed * weight);

                    // Written back in the same R, G, B, A order; alpha changes only if the
                    // destination was translucent.
                    dest[destIndex + 4 * i] = red;
                    dest[destIndex + 4 * i + 1] = green;
                    dest[destIndex + 4 * i + 2] = blue;
                    dest[destIndex + 4 * i + 3] = alpha;
                }
            }
        }
    }

    /// <summary>
    /// Blends a packed ARGB color into RGBA destination bytes.
    /// </summary>
    internal override void UnregisterSolution(byte[] dest, int destIndex, int length, int color, byte[] clips, int clipOffset)
    {
        byte alpha, red, green, blue, srcAlpha;
        // Color channels are unpacked once because they are the same for every pixel.
        byte srcRed = (byte)((color >> 16) & 0xff);
        byte srcGreen = (byte)((color >> 8) & 0xff);
        byte srcBlue = (byte)(color & 0xff);
        double weight, inverse, outAlpha;

        for (var i = 0; i < length; i++)
        {
            if (clips[clipOffset + i] != 0)
            {
                // Halves the color alpha first; a color alpha of 0 or 1 halves to 0 and skips the
                // pixel.
                srcAlpha = (byte)((color >> 24) & 0xff);
                srcAlpha /= 2;

                if (srcAlpha != 0)
                {
                    // Then scales by the clip with rounding up, which keeps any non-zero value at
                    // least 1: halved alpha 1 under clip 1 gives `(1 + 255) >> 8 = 1`.
                    srcAlpha = (byte)((srcAlpha * clips[clipOffset + i] + 0xff) >> 8);

                    if (srcAlpha == 0xff)
                    {
                        dest[destIndex + 4 * i] = srcRed;
                        dest[destIndex + 4 * i + 1] = srcGreen;
                        dest[destIndex + 4 * i + 2] = srcBlue;
                        dest[destIndex + 4 * i + 3] = srcAlpha;
                    }
                    else
                    {
                        // Destination read in R, G, B, A byte order at `destIndex + 4·i`.
                        red = dest[destIndex + 4 * i];
                        green = dest[destIndex + 4 * i + 1];
                        blue = dest[destIndex + 4 * i + 2];
                        alpha = dest[destIndex + 4 * i + 3];

                        // The clip is already folded into `srcAlpha`, so the weight is just
                        // `srcAlpha / 255` rather than the double division of the byte-source
                        // overloads.
                        weight = srcAlpha / 255d;

                        if (alpha != 0xff)
                        {
                            outAlpha = alpha / 255d;
                            outAlpha = outAlpha + weight - outAlpha * weight;
                            alpha = (byte)(outAlpha * 255d);
                            weight /= outAlpha;
                        }

                        inverse = 1d - weight;
                        blue = (byte)(blue * inverse + srcBlue * weight);
                        green = (byte)(green * inverse + srcGreen * weight);
                        red = (byte)(red * inverse + srcRed * weight);

                        dest[destIndex + 4 * i] = red;
                        dest[destIndex + 4 * i + 1] = green;
                        dest[destIndex + 4 * i + 2] = blue;
                        dest[destIndex + 4 * i + 3] = alpha;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Blends RGBA source bytes into opaque RGB destination bytes.
    /// </summary>
    internal override void UpdateEmulator(byte[] dest, int destIndex, int length, byte[] source, int sourceOffset, byte[] clips, int clipOffset)
    {
        byte red, green, blue, srcAlpha, srcRed, srcGreen, srcBlue;
        double weight, inverse;

        for (var i = 0; i < length; i++)
        {
            if (clips[clipOffset + i] != 0)
            {
                srcAlpha = source[sourceOffset + 4 * i + 3];
                srcAlpha /= 2;

                if (srcAlpha != 0)
                {
                    srcRed = source[sourceOffset + 4 * i];
                    srcGreen = source[sourceOffset + 4 * i + 1];
                    srcBlue = source[sourceOffset + 4 * i + 2];

                    // Destination pixels here are three bytes, R, G, B at `destIndex + 3·i`, with
                    // no alpha, while the source still steps by four.
                    red = dest[destIndex + 3 * i];
                    green = dest[destIndex + 3 * i + 1];
                    blue = dest[destIndex + 3 * i + 2];

                    // With no destination alpha the pixel is treated as opaque, so there is no
                    // alpha union or weight rescaling, only a direct linear mix.
                    weight = clips[clipOffset + i] * srcAlpha / 255d / 255d;
                    inverse = 1d - weight;

                    blue = (byte)(blue * inverse + srcBlue * weight);
                    green = (byte)(green * inverse + srcGreen * weight);
                    red = (byte)(red * inverse + srcRed * weight);

                    // Only the three color bytes are written; there is no destination alpha to
                    // update.
                    dest[destIndex + 3 * i] = red;
                    dest[destIndex + 3 * i + 1] = green;
                    dest[destIndex + 3 * i + 2] = blue;
                }
            }
        }
    }

    /// <summary>
    /// Blends a packed ARGB color into opaque RGB destination bytes.
    /// </summary>
    internal override void UpdateEmulator(byte[] dest, int destIndex, int length, int color, byte[] clips, int clipOffset)
    {
        byte red, green, blue, srcAlpha;
        // The color is unpacked once; its alpha is only used halved below.
        byte colorAlpha = (byte)((color >> 24) & 0xff);
        byte srcRed = (byte)((color >> 16) & 0xff);
        byte srcGreen = (byte)((color >> 8) & 0xff);
        byte srcBlue = (byte)(color & 0xff);
        double weight, inverse;

        for (var i = 0; i < length; i++)
        {
            if (clips[clipOffset + i] != 0)
            {
                // The halved alpha is the same for every pixel; only the clip in the weight below
                // varies.
                srcAlpha = (byte)(colorAlpha / 2);

                if (srcAlpha != 0)
                {
                    red = dest[destIndex + 3 * i];
                    green = dest[destIndex + 3 * i + 1];
                    blue = dest[destIndex + 3 * i + 2];

                    // Clip scaling happens inside the weight, as in the byte-source overloads:
                    // color alpha 255 halves to 127, and under clip 255 the weight is ≈ 0.498.
                    weight = clips[clipOffset + i] * srcAlpha / 255d / 255d;
                    inverse = 1d - weight;

                    blue = (byte)(blue * inverse + srcBlue * weight);
                    green = (byte)(green * inverse + srcGreen * weight);
                    red = (byte)(red * inverse + srcRed * weight);

                    dest[destIndex + 3 * i] = red;
                    dest[destIndex + 3 * i + 1] = green;
                    dest[destIndex + 3 * i + 2] = blue;
                }
            }
        }
    }

    /// <summary>
    /// Blends gray-alpha source bytes into gray-alpha destination bytes.
    /// </summary>
    internal override void RemoveAddin(byte[] dest, int destIndex, int length, byte[] source, int sourceOffset, byte[] clips, int clipOffset)
    {
        byte alpha, gray, srcAlpha, srcGray;
        double weight, inverse, outAlpha;

        for (var i = 0; i < length; i++)
        {
            if (clips[clipOffset + i] != 0)
            {
                // Gray-alpha layout is two bytes per pixel, gray at `offset + 2·i` and alpha at
                // `offset + 2·i + 1`, in both source and destination.
                srcAlpha = source[sourceOffset + 2 * i + 1];
                srcAlpha /= 2;

                if (srcAlpha != 0)
                {
                    srcGray = source[sourceOffset + 2 * i];

                    gray = dest[destIndex + 2 * i];
                    alpha = dest[destIndex + 2 * i + 1];

                    // Clip times halved alpha over 255²: clip 255 with source alpha 200 (halved to
                    // 100) gives 25500 / 65025 ≈ 0.392.
                    weight = clips[clipOffset + i] * srcAlpha / 255d / 255d;

                    // Same alpha union and weight rescaling as the RGBA overloads, applied to the
                    // single gray channel.
                    if (alpha != 0xff)
                    {
                        outAlpha = alpha / 255d;
                        outAlpha = outAlpha + weight - outAlpha * weight;
                        alpha = (byte)(outAlpha * 255d);
                        weight /= outAlpha;
                    }

                    inverse = 1d - weight;
                    gray = (byte)(gray * inverse + srcGray * weight);

                    // Gray and alpha are written back to their two destination bytes.
                    dest[destIndex + 2 * i] = gray;
                    dest[destIndex + 2 * i + 1] = alpha;
                }
            }
        }
    }

    /// <summary>
    /// Blends a packed gray-alpha color into gray-alpha destination bytes.
    /// </summary>
    internal override void RemoveAddin(byte[] dest, int destIndex, int length, int color, byte[] clips, int clipOffset)
    {
        byte alpha, gray, srcAlpha;
        // The packed color keeps alpha in bits 8–15 and gray in bits 0–7; higher bits are ignored.
        byte colorAlpha = (byte)((color >> 8) & 0xff);
        byte srcGray = (byte)(color & 0xff);
        double weight, inverse, outAlpha;

        for (var i = 0; i < length; i++)
        {
            if (clips[clipOffset + i] != 0)
            {
                // Halved once per pixel from the fixed color alpha; a color alpha of 0 or 1 makes
                // every pixel a no-op.
                srcAlpha = (byte)(colorAlpha / 2);

                if (srcAlpha != 0)
                {
                    gray = dest[destIndex + 2 * i];
                    alpha = dest[destIndex + 2 * i + 1];

                    // Clip enters only through the weight, as in the other color overloads that
                    // halve before scaling.
                    weight = clips[clipOffset + i] * srcAlpha / 255d / 255d;

                    if (alpha != 0xff)
                    {
                        outAlpha = alpha / 255d;
                        outAlpha = outAlpha + weight - outAlpha * weight;
                        alpha = (byte)(outAlpha * 255d);
                        weight /= outAlpha;
                    }

                    inverse = 1d - weight;
                    gray = (byte)(gray * inverse + srcGray * weight);

                    dest[destIndex + 2 * i] = gray;
                    dest[destIndex + 2 * i + 1] = alpha;
                }
            }
        }
    }

    /// <summary>
    /// Blends gray-alpha source bytes into opaque gray destination bytes.
    /// </summary>
    internal override void UpdateCommand(byte[] dest, int destIndex, int length, byte[] source, int sourceOffset, byte[] clips, int clipOffset)
    {
        byte gray, srcAlpha, srcGray;
        double weight, inverse;

        for (var i = 0; i < length; i++)
        {
            if (clips[clipOffset + i] != 0)
            {
                srcAlpha = source[sourceOffset + 2 * i + 1];
                srcAlpha /= 2;

                if (srcAlpha != 0)
                {
                    srcGray = source[sourceOffset + 2 * i];
                    // The destination is one gray byte per pixel with no alpha, indexed by `i`,
                    // while the source steps by two.
                    gray = dest[destIndex + i];

                    // With no destination alpha the destination counts as opaque, so the weight is
                    // used directly without rescaling.
                    weight = clips[clipOffset + i] * srcAlpha / 255d / 255d;
                    inverse = 1d - weight;
                    gray = (byte)(gray * inverse + srcGray * weight);

                    dest[destIndex + i] = gray;
                }
            }
        }
    }

    /// <summary>
    /// Blends a packed gray-alpha color into opaque gray destination bytes.
    /// </summary>
    internal override void UpdateCommand(byte[] dest, int destIndex, int length, int color, byte[] clips, int clipOffset)
    {
        byte gray, srcAlpha;
        // Same packed gray-alpha color layout as in `RemoveAddin`: alpha in bits 8–15 and gray in
        // bits 0–7.
        byte colorAlpha = (byte)((color >> 8) & 0xff);
        byte srcGray = (byte)(color & 0xff);
        double weight, inverse;

        for (var i = 0; i < length; i++)
        {
            if (clips[clipOffset + i] != 0)
            {
                srcAlpha = (byte)(colorAlpha / 2);

                if (srcAlpha != 0)
                {
                    gray = dest[destIndex + i];

                    // Clip times halved color alpha over 255², then a direct mix into the single
                    // gray byte.
                    weight = clips[clipOffset + i] * srcAlpha / 255d / 255d;
                    inverse = 1d - weight;
                    gray = (byte)(gray * inverse + srcGray * weight);

                    dest[destIndex + i] = gray;
                }
            }
        }
    }
}
