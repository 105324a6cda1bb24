/*
 * Blends source pixels into a destination span in place, one mask byte per pixel giving coverage,
 * and overrides the TeltanexService entry points for packed ARGB ints, RGBA bytes, solid colors
 * and an opaque RGB destination. Every overload follows the same steps. It skips pixels with zero
 * coverage or zero scaled alpha and scales the source channels and alpha by coverage into 0..1. It
 * converts the destination channels to 0..1 and applies a three-case soft-light formula to each
 * color channel. It then rounds the channels back to bytes and unions the two alphas. The
 * overloads share no state.
 */
namespace MivaFen.Render.Xamarin.Mac;

/// <summary>
/// Soft light blend mode.
/// </summary>
internal class ToolboxDesigner : TeltanexService
{
    /// <summary>
    /// Creates a new instance.
    /// </summary>
    public ToolboxDesigner()
    {
    }

    /// <summary>
    /// Blends the source ARGB pixels onto the destination ARGB pixels using the soft light mode.
    /// </summary>
    /// <param name="scan0">Destination pixels.</param>
    /// <param name="start">Offset of the first destination pixel.</param>
    /// <param name="length">Number of pixels.</param>
    /// <param name="color">Source pixels.</param>
    /// <param name="colorStart">Offset of the first source pixel.</param>
    /// <param name="mask">Coverage mask.</param>
    /// <param name="maskStart">Offset of the first mask value.</param>
    internal override void TestDrive(int[] scan0, int start, int length, int[] color, int colorStart, byte[] mask, int maskStart)
    {
        // The same i indexes scan0, color and mask, each from its own offset, so every array needs
        // at least length entries past its offset.
        for (int i = 0; i < length; ++i)
        {
            // Zero coverage leaves the destination pixel exactly as it was.
            if (mask[maskStart + i] == 0)
            {
                continue;
            }

            // Source pixels are packed ARGB, with alpha in bits 24–31 followed by red, green and
            // blue.
            byte a = (byte)((color[colorStart + i] >> 24) & 0xFF);
            byte r = (byte)((color[colorStart + i] >> 16) & 0xFF);
            byte g = (byte)((color[colorStart + i] >> 8) & 0xFF);
            byte b = (byte)((color[colorStart + i] >> 0) & 0xFF);

            // Each channel times coverage, divided by 255 twice, lands in 0..1. For example, a =
            // 255 and mask = 128 give 32640 / 65025 ≈ 0.502.
            double aMul = (a * mask[maskStart + i]) / 255d / 255d;
            double rm = (r * mask[maskStart + i]) / 255d / 255d;
            double gm = (g * mask[maskStart + i]) / 255d / 255d;
            double bm = (b * mask[maskStart + i]) / 255d / 255d;

            // A source whose alpha is zero after coverage contributes nothing, so the pixel is
            // left untouched.
            if (aMul <= 0)
            {
                continue;
            }

            byte d = (byte)((scan0[start + i] >> 24) & 0xFF);
            byte s = (byte)((scan0[start + i] >> 16) & 0xFF);
            byte f = (byte)((scan0[start + i] >> 8) & 0xFF);
            byte t = (byte)((scan0[start + i] >> 0) & 0xFF);

            double de = s / 255d;
            double dc = f / 255d;
            double dd = t / 255d;
            // A destination alpha of 0 is replaced by 1/255 so the de/da ratios below never divide
            // by zero.
            double da = (d == 0) ? 1 / 255d : d / 255d;

            if (mask[maskStart + i] < 255)
            {
                a = (byte)(((a * mask[maskStart + i]) + 0x00FF) >> 8);
            }

            // First case, where the source channel is below half the source alpha: the destination
            // is darkened. With rm = 0.2, aMul = 1, de = 0.5 and da = 1, this gives 0.5·(1 +
            // 0.5·(−0.6)) = 0.35. The rm·(1−da) and de·(1−aMul) terms add each side's part not
            // covered by the other.
            if (2d * rm < aMul)
            {
                de = de * (aMul + (1 - de / da) * (2d * rm - aMul)) + rm * (1d - da) + de * (1d - aMul);
            }
            else if (8d * de <= da)
            {
                // Second case, where the destination channel is at most a quarter of its alpha: a
                // cubic term applies. With rm = 0.75, aMul = 1, de = 0.1 and da = 1, this gives
                // 0.1·(1 + 0.9·0.5·2.2) = 0.199.
                de = de * (aMul + (1d - de / da) * (2d * rm - aMul) * (3d - 8d * de / da)) + rm * (1d - da) + de * (1d - aMul);
            }
            else
            {
                // Remaining case: the square root of de/da lightens the channel. With rm = 0.75,
                // aMul = 1, de = 0.5 and da = 1, this gives 0.5 + (0.7071 − 0.5)·0.5 ≈ 0.604.
                de = de * aMul + (System.Math.Sqrt(de / da) * da - de) * (2d * rm - aMul) + rm * (1d - da) + de * (1d - aMul);
            }

            // Green repeats the same three cases with gm and dc.
            if (2d * gm < aMul)
            {
                dc = dc * (aMul + (1 - dc / da) * (2d * gm - aMul)) + gm * (1d - da) + dc * (1d - aMul);
            }
            else if (8d * dc <= da)
            {
                dc = dc * (aMul + (1d - dc / da) * (2d * gm - aMul) * (3d - 8d * dc / da)) + gm * (1d - da) + dc * (1d - aMul);
            }
            else
            {
                dc = dc * aMul + (System.Math.Sqrt(dc / da) * da - dc) * (2d * gm - aMul) + gm * (1d - da) + dc * (1d - aMul);
            }

            // Blue repeats the same three cases with bm and dd.
            if (2d * bm < aMul)
            {
                dd = dd * (aMul + (1 - dd / da) * (2d * bm - aMul)) + bm * (1d - da) + dd * (1d - aMul);
            }
            else if (8d * dd <= da)
            {
                dd = dd * (aMul + (1d - dd / da) * (2d * bm - aMul) * (3d - 8d * dd / da)) + bm * (1d - da) + dd * (1d - aMul);
            }
            else
            {
                dd = dd * aMul + (System.Math.Sqrt(dd / da) * da - dd) * (2d * bm - aMul) + bm * (1d - da) + dd * (1d - aMul);
            }

            // Adding 0.5 before the byte cast rounds to nearest. For example, 0.35·255 = 89.25
            // becomes 89.
            s = (byte)((de * 255d) + 0.5);
            f = (byte)((dc * 255d) + 0.5);
            t = (byte)((dd * 255d) + 0.5);

            // Alpha union a + d − a·d/255, using the same shift approximation. For example, a =
            // 128 and d = 200 give 128 + 200 − (25855 >> 8) = 228.
            d = (byte)(a + d - ((a * d + 0x00FF) >> 8));

            // Repacks as ARGB. Any alpha of 128 or more sets the sign bit, so the int is negative.
            scan0[start + i] = (d << 24) | (s << 16) | (f << 8) | t;
        }
    }

    /// <summary>
    /// Blends a solid ARGB color onto the destination ARGB pixels using the soft light mode.
    /// </summary>
    /// <param name="scan0">Destination pixels.</param>
    /// <param name="start">Offset of the first destination pixel.</param>
    /// <param name="length">Number of pixels.</param>
    /// <param name="color">Source color.</param>
    /// <param name="mask">Coverage mask.</param>
    /// <param name="maskStart">Offset of the first mask value.</param>
    internal override void TestDrive(int[] scan0, int start, int length, int color, byte[] mask, int maskStart)
    {
        // The solid color is the same for every pixel, so it is unpacked once before the loop.
        byte a = (byte)((color >> 24) & 0xFF);
        byte r = (byte)((color >> 16) & 0xFF);
        byte g = (byte)((color >> 8) & 0xFF);
        byte b = (byte)((color >> 0) & 0xFF);

        for (int i = 0; i < length; ++i)
        {
            if (mask[maskStart + i] == 0)
            {
                continue;
            }

            // Only the mask varies per pixel, so coverage scaling is redone each iteration.
            double aMul = (a * mask[maskStart + i]) / 255d / 255d;
            double rm = (r * mask[maskStart + i]) / 255d / 255d;
            double gm = (g * mask[maskStart + i]) / 255d / 255d;
            double bm = (b * mask[maskStart + i]) / 255d / 255d;

            if (aMul <= 0)
            {
                continue;
            }

            byte d = (byte)((scan0[start + i] >> 24) & 0xFF);
            byte s = (byte)((scan0[start + i] >> 16) & 0xFF);
            byte f = (byte)((scan0[start + i] >> 8) & 0xFF);
            byte t = (byte)((scan0[start + i] >> 0) & 0xFF);

            double de = s / 255d;
            double dc = f / 255d;
            double dd = t / 255d;
            double da = (d == 0) ? 1 / 255d : d / 255d;

            // a is shared by all iterations, so scaling it in place would compound coverage from
            // pixel to pixel. pa restarts from a for each pixel.
            byte pa = a;
            if (mask[maskStart + i] < 255)
            {
                pa = (byte)(((a * mask[maskStart + i]) + 0x00FF) >> 8);
            }

            // Same three soft-light cases as the per-pixel ARGB overload, applied to red.
            if (2d * rm < aMul)
            {
                de = de * (aMul + (1 - de / da) * (2d * rm - aMul)) + rm * (1d - da) + de * (1d - aMul);
            }
            else if (8d * de <= da)
            {
                de = de * (aMul + (1d - de / da) * (2d * rm - aMul) * (3d - 8d * de / da)) + rm * (1d - da) + de * (1d - aMul);
            }
            else
            {
                de = de * aMul + (System.Math.Sqrt(de / da) * da - de) * (2d * rm - aMul) + rm * (1d - da) + de * (1d - aMul);
            }

            if (2d * gm < aMul)
            {
                dc = dc * (aMul + (1 - dc / da) * (2d * gm - aMul)) + gm * (1d - da) + dc * (1d - aMul);
            }
            else if (8d * dc <= da)
            {
                dc = dc * (aMul + (1d - dc / da) * (2d * gm - aMul) * (3d - 8d * dc / da)) + gm * (1d - da) + dc * (1d - aMul);
            }
            else
            {
                dc = dc * aMul + (System.Math.Sqrt(dc / da) * da - dc) * (2d * gm - aMul) + gm * (1d - da) + dc * (1d - aMul);
            }

            if (2d * bm < aMul)
            {
                dd = dd * (aMul + (1 - dd / da) * (2d * bm - aMul)) + bm * (1d - da) + dd * (1d - aMul);
            }
            else if (8d * dd <= da)
            {
                dd = dd * (aMul + (1d - dd / da) * (2d * bm - aMul) * (3d - 8d * dd / da)) + bm * (1d - da) + dd * (1d - aMul);
            }
            else
            {
                dd = dd * aMul + (System.Math.Sqrt(dd / da) * da - dd) * (2d * bm - aMul) + bm * (1d - da) + dd * (1d - aMul);
            }

            s = (byte)((de * 255d) + 0.5);
            f = (byte)((dc * 255d) + 0.5);
            t = (byte)((dd * 255d) + 0.5);

            // The union uses the per-pixel pa rather than the shared a.
            d = (byte)(pa + d - ((pa * d + 0x00FF) >> 8));

            // Written back as packed ARGB, matching how the destination was read.
            scan0[start + i] = (d << 24) | (s << 16) | (f << 8) | t;
        }
    }

    /// <summary>
    /// Blends the source RGBA bytes onto the destination RGBA bytes using the soft light mode.
    /// </summary>
    /// <param name="scan0">Destination bytes.</param>
    /// <param name="start">Offset of the first destination byte.</param>
    /// <param name="length">Number of pixels.</param>
    /// <param name="color">Source bytes.</param>
    /// <param name="colorStart">Offset of the first source byte.</param>
    /// <param name="mask">Coverage mask.</param>
    /// <param name="maskStart">Offset of the first mask value.</param>
    internal override void TestDrive(byte[] scan0, int start, int length, byte[] color, int colorStart, byte[] mask, int maskStart)
    {
        // Four bytes per pixel in R, G, B, A order. start and colorStart are byte offsets, while
        // the mask advances one byte per pixel.
        for (int i = 0; i < length; ++i)
        {
            if (mask[maskStart + i] == 0)
            {
                continue;
            }

            byte r = color[colorStart + (4 * i)];
            byte g = color[colorStart + (4 * i) + 1];
            byte b = color[colorStart + (4 * i) + 2];
            byte a = color[colorStart + (4 * i) + 3];

            double aMul = (a * mask[maskStart + i]) / 255d / 255d;
            double rm = (r * mask[maskStart + i]) / 255d / 255d;
            double gm = (g * mask[maskStart + i]) / 255d / 255d;
            double bm = (b * mask[maskStart + i]) / 255d / 255d;

            if (aMul <= 0)
            {
                continue;
            }

            // The destination is read in the same RGBA order, so s, f and t are red, green and
            // blue and d is alpha.
            byte s = scan0[start + (4 * i)];
            byte f = scan0[start + (4 * i) + 1];
            byte t = scan0[start + (4 * i) + 2];
            byte d = scan0[start + (4 * i) + 3];

            double de = s / 255d;
            double dc = f / 255d;
            double dd = t / 255d;
            // Same zero-alpha guard that keeps de/da finite.
            double da = (d == 0) ? 1 / 255d : d / 255d;

            if (mask[maskStart + i] < 255)
            {
                // Overwriting a here is harmless because a is reread from color on every
                // iteration.
                a = (byte)(((a * mask[maskStart + i]) + 0x00FF) >> 8);
            }

            if (2d * rm < aMul)
            {
                // Red soft-light cases, identical to the ARGB overloads; only the byte layout
                // differs.
                de = de * (aMul + (1 - de / da) * (2d * rm - aMul)) + rm * (1d - da) + de * (1d - aMul);
            }
            else if (8d * de <= da)
            {
                de = de * (aMul + (1d - de / da) * (2d * rm - aMul) * (3d - 8d * de / da)) + rm * (1d - da) + de * (1d - aMul);
            }
            else
            {
                de = de * aMul + (System.Math.Sqrt(de / da) * da - de) * (2d * rm - aMul) + rm * (1d - da) + de * (1d - aMul);
            }

            if (2d * gm < aMul)
            {
                dc = dc * (aMul + (1 - dc / da) * (2d * gm - aMul)) + gm * (1d - da) + dc * (1d - aMul);
            }
            else if (8d * dc <= da)
            {
                dc = dc * (aMul + (1d - dc / da) * (2d * gm - aMul) * (3d - 8d * dc / da)) + gm * (1d - da) + dc * (1d - aMul);
            }
            else
            {
                dc = dc * aMul + (System.Math.Sqrt(dc / da) * da - dc) * (2d * gm - aMul) + gm * (1d - da) + dc * (1d - aMul);
            }

            if (2d * bm < aMul)
            {
                dd = dd * (aMul + (1 - dd / da) * (2d * bm - aMul)) + bm * (1d - da) + dd * (1d - aMul);
            }
            else if (8d * dd <= da)
            {
                dd = dd * (aMul + (1d - dd / da) * (2d * bm - aMul) * (3d - 8d * dd / da)) + bm * (1d - da) + dd * (1d - aMul);
            }
            else
            {
                dd = dd * aMul + (System.Math.Sqrt(dd / da) * da - dd) * (2d * bm - aMul) + bm * (1d - da) + dd * (1d - aMul);
            }

            // Round to nearest before storing each channel back as a byte.
            s = (byte)((de * 255d) + 0.5);
            f = (byte)((dc * 255d) + 0.5);
            t = (byte)((dd * 255d) + 0.5);

            // The alpha union uses the coverage-scaled source alpha.
            d = (byte)(a + d - ((a * d + 0x00FF) >> 8));

            // Stored back in the same R, G, B, A positions that were read.
            scan0[start + (4 * i)] = s;
            scan0[start + (4 * i) + 1] = f;
            scan0[start + (4 * i) + 2] = t;
            scan0[start + (4 * i) + 3] = d;
        }
    }

    /// <summary>
    /// Blends a solid ARGB color onto the destination RGBA bytes using the soft light mode.
    /// </summary>
    /// <param name="scan0">Destination bytes.</param>
    /// <param name="start">Offset of the first destination byte.</param>
    /// <param name="length">Number of pixels.</param>
    /// <param name="color">Source color.</param>
    /// <param name="mask">Coverage mask.</param>
    /// <param name="maskStart">Offset of the first mask value.</param>
    internal override void TestDrive(byte[] scan0, int start, int length, int color, byte[] mask, int maskStart)
    {
        // The source is a packed ARGB int while the destination is RGBA bytes, so the color is
        // unpacked by shifts and written by byte position.
        byte a = (byte)((color >> 24) & 0xFF);
        byte r = (byte)((color >> 16) & 0xFF);
        byte g = (byte)((color >> 8) & 0xFF);
        byte b = (byte)((color >> 0) & 0xFF);

        for (int i = 0; i < length; ++i)
        {
            if (mask[maskStart + i] == 0)
            {
                continue;
            }

            // aMul and the channel values are recomputed per pixel because only the mask byte
            // changes.
            double aMul = (a * mask[maskStart + i]) / 255d / 255d;
            double rm = (r * mask[maskStart + i]) / 255d / 255d;
            double gm = (g * mask[maskStart + i]) / 255d / 255d;
            double bm = (b * mask[maskStart + i]) / 255d / 255d;

            if (aMul <= 0)
            {
                continue;
            }

            // The destination pixel starts at start + 4·i, in R, G, B, A order.
            byte s = scan0[start + (4 * i)];
            byte f = scan0[start + (4 * i) + 1];
            byte t = scan0[start + (4 * i) + 2];
            byte d = scan0[start + (4 * i) + 3];

            double de = s / 255d;
            double dc = f / 255d;
            double dd = t / 255d;
            double da = (d == 0) ? 1 / 255d : d / 255d;

            // pa keeps the shared solid alpha unchanged across pixels, as in the ARGB solid
            // overload.
            byte pa = a;
            if (mask[maskStart + i] < 255)
            {
                pa = (byte)(((a * mask[maskStart + i]) + 0x00FF) >> 8);
            }

            if (2d * rm < aMul)
            {
                // Same three-case soft light for red, then green and blue below.
                de = de * (aMul + (1 - de / da) * (2d * rm - aMul)) + rm * (1d - da) + de * (1d - aMul);
            }
            else if (8d * de <= da)
            {
                de = de * (aMul + (1d - de / da) * (2d * rm - aMul) * (3d - 8d * de / da)) + rm * (1d - da) + de * (1d - aMul);
            }
            else
            {
                de = de * aMul + (System.Math.Sqrt(de / da) * da - de) * (2d * rm - aMul) + rm * (1d - da) + de * (1d - aMul);
            }

            if (2d * gm < aMul)
            {
                dc = dc * (aMul + (1 - dc / da) * (2d * gm - aMul)) + gm * (1d - da) + dc * (1d - aMul);
            }
            else if (8d * dc <= da)
            {
                dc = dc * (aMul + (1d - dc / da) * (2d * gm - aMul) * (3d - 8d * dc / da)) + gm * (1d - da) + dc * (1d - aMul);
            }
            else
            {
                dc = dc * aMul + (System.Math.Sqrt(dc / da) * da - dc) * (2d * gm - aMul) + gm * (1d - da) + dc * (1d - aMul);
            }

            if (2d * bm < aMul)
            {
                dd = dd * (aMul + (1 - dd / da) * (2d * bm - aMul)) + bm * (1d - da) + dd * (1d - aMul);
            }
            else if (8d * dd <= da)
            {
                dd = dd * (aMul + (1d - dd / da) * (2d * bm - aMul) * (3d - 8d * dd / da)) + bm * (1d - da) + dd * (1d - aMul);
            }
            else
            {
                dd = dd * aMul + (System.Math.Sqrt(dd / da) * da - dd) * (2d * bm - aMul) + bm * (1d - da) + dd * (1d - aMul);
            }

            // Round each 0..1 result to the nearest byte.
            s = (byte)((de * 255d) + 0.5);
            f = (byte)((dc * 255d) + 0.5);
            t = (byte)((dd * 255d) + 0.5);

            // Alpha union with the per-pixel pa; for example, pa = 100 and d = 0 give 100.
            d = (byte)(pa + d - ((pa * d + 0x00FF) >> 8));

            // Written back in RGBA byte order.
            scan0[start + (4 * i)] = s;
            scan0[start + (4 * i) + 1] = f;
            scan0[start + (4 * i) + 2] = t;
            scan0[start + (4 * i) + 3] = d;
        }
    }

    /// <summary>
    /// Blends the source RGBA bytes onto the destination opaque RGB bytes using the soft light mode.
    /// </summary>
    /// <param name="scan0">Destination bytes.</param>
    /// <param name="start">Offset of the first destination byte.</param>
    /// <param name="length">Number of pixels.</param>
    /// <param name="color">Source bytes.</param>
    /// <param name="colorStart">Offset of the first source byte.</param>
    /// <param name="mask">Coverage mask.</param>
    /// <param name="maskStart">Offset of the first mask value.</param>
    internal override void OpenXmlFile(byte[] scan0, int start, int length, byte[] color, int colorStart, byte[] mask, int maskStart)
    {
        // The source has four RGBA bytes per pixel but the destination has three RGB bytes, so
        // indexing uses 4·i for color and 3·i for scan0.
        for (int i = 0; i < length; ++i)
        {
            if (mask[maskStart + i] == 0)
            {
                continue;
            }

            byte r = color[colorStart + (4 * i)];
            byte g = color[colorStart + (4 * i) + 1];
            byte b = color[colorStart + (4 * i) + 2];
            byte a = color[colorStart + (4 * i) + 3];

            double aMul = (a * mask[maskStart + i]) / 255d / 255d;
            double rm = (r * mask[maskStart + i]) / 255d / 255d;
            double gm = (g * mask[maskStart + i]) / 255d / 255d;
            double bm = (b * mask[maskStart + i]) / 255d / 255d;

            if (aMul <= 0)
            {
                continue;
            }

            // The destination is treated as opaque: d = 255 makes da = 1, so the rm·(1−da) terms
            // drop out. The first case then reduces to de·(aMul + (1−de)·(2rm−aMul)) +
            // de·(1−aMul).
            byte d = 255;
            byte s = scan0[start + (3 * i)];
            byte f = scan0[start + (3 * i) + 1];
            byte t = scan0[start + (3 * i) + 2];

            // The destination channels are scaled to 0..1; with da = 1, the de/da ratios equal de
            // itself.
            double de = s / 255d;
            double dc = f / 255d;
            double dd = t / 255d;
            double da = (d == 0) ? 1 / 255d : d / 255d;

            if (mask[maskStart + i] < 255)
            {
                a = (byte)(((a * mask[maskStart + i]) + 0x00FF) >> 8);
            }

            if (2d * rm < aMul)
            {
                // Red soft-light cases, evaluated with da fixed at 1.
                de = de * (aMul + (1 - de / da) * (2d * rm - aMul)) + rm * (1d - da) + de * (1d - aMul);
            }
            else if (8d * de <= da)
            {
                de = de * (aMul + (1d - de / da) * (2d * rm - aMul) * (3d - 8d * de / da)) + rm * (1d - da) + de * (1d - aMul);
            }
            else
            {
                de = de * aMul + (System.Math.Sqrt(de / da) * da - de) * (2d * rm - aMul) + rm * (1d - da) + de * (1d - aMul);
            }

            if (2d * gm < aMul)
            {
                // Green soft-light cases, evaluated with da fixed at 1.
                dc = dc * (aMul + (1 - dc / da) * (2d * gm - aMul)) + gm * (1d - da) + dc * (1d - aMul);
            }
            else if (8d * dc <= da)
            {
                dc = dc * (aMul + (1d - dc / da) * (2d * gm - aMul) * (3d - 8d * dc / da)) + gm * (1d - da) + dc * (1d - aMul);
            }
            else
            {
                dc = dc * aMul + (System.Math.Sqrt(dc / da) * da - dc) * (2d * gm - aMul) + gm * (1d - da) + dc * (1d - aMul);
            }

            if (2d * bm < aMul)
            {
                // Blue soft-light cases, evaluated with da fixed at 1.
                dd = dd * (aMul + (1 - dd / da) * (2d * bm - aMul)) + bm * (1d - da) + dd * (1d - aMul);
            }
            else if (8d * dd <= da)
            {
                dd = dd * (aMul + (1d - dd / da) * (2d * bm - aMul) * (3d - 8d * dd / da)) + bm * (1d - da) + dd * (1d - aMul);
            }
            else
            {
                dd = dd * aMul + (System.Math.Sqrt(dd / da) * da - dd) * (2d * bm - aMul) + bm * (1d - da) + dd * (1d - aMul);
            }

            // Round to nearest before the byte cast.
            s = (byte)((de * 255d) + 0.5);
            f = (byte)((dc * 255d) + 0.5);
            t = (byte)((dd * 255d) + 0.5);

            // Only the three color bytes are written, because the destination has no alpha byte.
            scan0[start + (3 * i)] = s;
            scan0[start + (3 * i) + 1] = f;
            scan0[start + (3 * i) + 2] = t;
        }
    }

}
