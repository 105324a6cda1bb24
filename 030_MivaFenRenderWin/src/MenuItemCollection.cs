/*
 * Soft-light composites source colors into a destination pixel buffer in place, one pixel at a
 * time, scaled by a per-pixel coverage byte array. The five overrides cover different layouts:
 * packed ARGB int pixels or 4-byte RGBA byte pixels as destination, with either a per-pixel source
 * array or one shared ARGB int color, plus a 3-byte RGB destination treated as opaque. Every
 * override follows the same steps. It skips zero coverage, normalizes channels to 0..1 doubles,
 * picks one of three formulas per channel, rounds back to bytes, and writes the pixel back. All
 * but the RGB layout also combine the alphas. No state is kept between calls.
 */
using System;

namespace MivaFen.Render.Win
{
    /// <summary>
    /// Holds no fields, and its constructor only calls the base constructor, so all behaviour lives
    /// in the overrides below.
    /// </summary>
    internal class MenuItemCollection : StreamTree
    {
        public MenuItemCollection() : base()
        {
        }

        /// <summary>
        /// Blends per pixel ARGB source colors into ARGB destination pixels using the soft light blend mode.
        /// </summary>
        /// <param name="destination">Destination array</param>
        /// <param name="destOffset">Pixel bias in destination array</param>
        /// <param name="pixels">Count of pixels that will be composed</param>
        /// <param name="colors">Colors that will be used to compose pixels, one per pixel</param>
        /// <param name="colorOffset">Color bias in colors array</param>
        /// <param name="alpha">Alpha values of each pixel</param>
        /// <param name="alphaOffset">Alpha bias in alpha array</param>
        internal override void DetachFunction(int[] destination, int destOffset, int pixels, int[] colors, int colorOffset, byte[] alpha, int alphaOffset)
        {
            byte destAlpha, destRed, destGreen, destBlue, colorAlpha, colorRed, colorGreen, colorBlue;

            // Each offset is added to i, so destOffset + pixels, colorOffset + pixels and
            // alphaOffset + pixels must stay within their arrays; a pixels count of zero or less
            // writes nothing.
            for (int i = 0; i < pixels; i++)
            {
                // A coverage of zero leaves the destination pixel untouched and avoids the
                // floating-point work.
                if (alpha[alphaOffset + i] == 0)
                    continue;

                // The source is unpacked with alpha in bits 24-31, then red, green and blue in
                // descending bytes.
                colorAlpha = (byte)((colors[colorOffset + i] >> 24) & 0xff);
                colorRed = (byte)((colors[colorOffset + i] >> 16) & 0xff);
                colorGreen = (byte)((colors[colorOffset + i] >> 8) & 0xff);
                colorBlue = (byte)((colors[colorOffset + i]) & 0xff);

                // Dividing by 65025 (255 * 255) normalizes the channel and the coverage byte at
                // once, so sr is the source channel in 0..1 scaled by coverage, not by source
                // alpha. Example: red 64 with coverage 255 gives 64/255 ≈ 0.251, and coverage 128
                // gives 8192/65025 ≈ 0.126.
                double sr = (double)colorRed * alpha[alphaOffset + i] / 65025;
                double sg = (double)colorGreen * alpha[alphaOffset + i] / 65025;
                double sb = (double)colorBlue * alpha[alphaOffset + i] / 65025;
                double sa = (double)colorAlpha * alpha[alphaOffset + i] / 65025;

                // A source color with alpha 0 gives sa = 0 and cannot change the pixel, so it is
                // skipped.
                if (sa <= 0)
                    continue;

                destAlpha = (byte)((destination[destOffset + i] >> 24) & 0xff);
                destRed = (byte)((destination[destOffset + i] >> 16) & 0xff);
                destGreen = (byte)((destination[destOffset + i] >> 8) & 0xff);
                destBlue = (byte)((destination[destOffset + i]) & 0xff);
                double dr = (double)destRed / 0xff;
                double dg = (double)destGreen / 0xff;
                double db = (double)destBlue / 0xff;
                // A zero destination alpha is replaced by 1 so the dr / da ratios below never
                // divide by zero; da then becomes 1/255 ≈ 0.0039 instead of 0.
                int val = destAlpha != 0 ? destAlpha : 1;
                double da = (double)val / 0xff;

                // Coverage is folded into the source alpha only after sa was computed from the raw
                // value, so sa does not get the coverage twice. The rounded product approximates
                // colorAlpha * coverage / 255; for example, 255 and 128 give (32640 + 255) >> 8 =
                // 128. This reduced value feeds only the result alpha.
                if (alpha[alphaOffset + i] < 255)
                    colorAlpha = (byte)((colorAlpha * alpha[alphaOffset + i] + 0xff) >> 8);

                // Each channel picks one of three soft-light formulas. A dark source (2 * sr < sa)
                // darkens the backdrop. Otherwise a dark backdrop (8 * dr <= da) takes the cubic
                // term and a bright one takes the square root. The trailing sr * (1 - da) + dr *
                // (1 - sa) terms carry the uncovered parts of source and destination. Example with
                // sa = da = 1: source red 64 (sr ≈ 0.251) over destination red 128 (dr ≈ 0.502)
                // takes the first branch and gives 0.502 * (1 - 0.498 * 0.498) ≈ 0.377, stored as
                // 96.
                if (2 * sr < sa)
                    dr = dr * (sa + (1 - dr / da) * (2 * sr - sa)) + sr * (1 - da) + dr * (1 - sa);
                else if (8 * dr <= da)
                    dr = dr * (sa + (1 - dr / da) * (2 * sr - sa) * (3 - 8 * dr / da)) + sr * (1 - da) + dr * (1 - sa);
                else
                    dr = dr * sa + (Math.Sqrt(dr / da) * da - dr) * (2 * sr - sa) + sr * (1 - da) + dr * (1 - sa);

                // Green uses the same three-way choice as red, with its own channel values but the
                // shared sa and da.
                if (2 * sg < sa)
                    dg = dg * (sa + (1 - dg / da) * (2 * sg - sa)) + sg * (1 - da) + dg * (1 - sa);
                else if (8 * dg <= da)
                    dg = dg * (sa + (1 - dg / da) * (2 * sg - sa) * (3 - 8 * dg / da)) + sg * (1 - da) + dg * (1 - sa);
                else
                    dg = dg * sa + (Math.Sqrt(dg / da) * da - dg) * (2 * sg - sa) + sg * (1 - da) + dg * (1 - sa);

                // Blue repeats it. As a square-root example with sa = da = 1, source 192 (sb ≈
                // 0.753) over destination 128 gives 0.502 + (0.709 - 0.502) * 0.506 ≈ 0.607,
                // stored as 155.
                if (2 * sb < sa)
                    db = db * (sa + (1 - db / da) * (2 * sb - sa)) + sb * (1 - da) + db * (1 - sa);
                else if (8 * db <= da)
                    db = db * (sa + (1 - db / da) * (2 * sb - sa) * (3 - 8 * db / da)) + sb * (1 - da) + db * (1 - sa);
                else
                    db = db * sa + (Math.Sqrt(db / da) * da - db) * (2 * sb - sa) + sb * (1 - da) + db * (1 - sa);

                // Adding 0.5 before the cast rounds to nearest instead of truncating, so 96.25
                // becomes 96 and 154.66 becomes 155.
                destRed = (byte)(dr * 255 + 0.5);
                destGreen = (byte)(dg * 255 + 0.5);
                destBlue = (byte)(db * 255 + 0.5);

                // The result alpha is the union a + b - a * b / 255, with + 0xff and >> 8 standing
                // in for the division; 128 over 128 gives 256 - 64 = 192. It uses the real
                // destAlpha, not the 1 substituted into da.
                destAlpha = (byte)((colorAlpha + destAlpha) - ((colorAlpha * destAlpha + 0xff) >> 8));

                // The channels are repacked in the same ARGB bit order they were read in,
                // overwriting the destination pixel.
                destination[destOffset + i] = (destAlpha << 24) + (destRed << 16) + (destGreen << 8) + destBlue;
            }
        }

        /// <summary>
        /// Blends an ARGB source color into ARGB destination pixels using the soft light blend mode.
        /// </summary>
        /// <param name="destination">Destination array</param>
        /// <param name="destOffset">Pixel bias in destination array</param>
        /// <param name="pixels">Count of pixels that will be composed</param>
        /// <param name="color">Color that will be used to compose pixels</param>
        /// <param name="alpha">Alpha values of each pixel</param>
        /// <param name="alphaOffset">Alpha array offset</param>
        internal override void DetachFunction(int[] destination, int destOffset, int pixels, int color, byte[] alpha, int alphaOffset)
        {
            byte destAlpha, destRed, destGreen, destBlue;
            // The single color is unpacked once before the loop because it is the same for every
            // pixel; only the coverage varies.
            byte colorAlpha = (byte)((color >> 24) & 0xff);
            byte colorRed = (byte)((color >> 16) & 0xff);
            byte colorGreen = (byte)((color >> 8) & 0xff);
            byte colorBlue = (byte)((color) & 0xff);

            for (int i = 0; i < pixels; i++)
            {
                if (alpha[alphaOffset + i] == 0)
                    continue;

                // The channels and sa still depend on each pixel's coverage, so they are
                // recomputed per pixel even though the color is fixed.
                double sr = (double)colorRed * alpha[alphaOffset + i] / 65025;
                double sg = (double)colorGreen * alpha[alphaOffset + i] / 65025;
                double sb = (double)colorBlue * alpha[alphaOffset + i] / 65025;
                double sa = (double)colorAlpha * alpha[alphaOffset + i] / 65025;

                if (sa <= 0)
                    continue;

                destAlpha = (byte)((destination[destOffset + i] >> 24) & 0xff);
                destRed = (byte)((destination[destOffset + i] >> 16) & 0xff);
                destGreen = (byte)((destination[destOffset + i] >> 8) & 0xff);
                destBlue = (byte)((destination[destOffset + i]) & 0xff);
                double dr = (double)destRed / 0xff;
                double dg = (double)destGreen / 0xff;
                double db = (double)destBlue / 0xff;
                // This is the same zero-alpha guard as above, keeping the dr / da ratios finite.
                int val = destAlpha != 0 ? destAlpha : 1;
                double da = (double)val / 0xff;

                // A separate pixelAlpha is needed because colorAlpha is shared across iterations;
                // reducing it in place would compound each earlier pixel's coverage into later
                // pixels.
                byte pixelAlpha = colorAlpha;
                if (alpha[alphaOffset + i] < 255)
                    pixelAlpha = (byte)((colorAlpha * alpha[alphaOffset + i] + 0xff) >> 8);

                // The per-channel formulas match the per-pixel ARGB overload; only the origin of
                // sr, sg, sb and sa differs.
                if (2 * sr < sa)
                    dr = dr * (sa + (1 - dr / da) * (2 * sr - sa)) + sr * (1 - da) + dr * (1 - sa);
                else if (8 * dr <= da)
                    dr = dr * (sa + (1 - dr / da) * (2 * sr - sa) * (3 - 8 * dr / da)) + sr * (1 - da) + dr * (1 - sa);
                else
                    dr = dr * sa + (Math.Sqrt(dr / da) * da - dr) * (2 * sr - sa) + sr * (1 - da) + dr * (1 - sa);

                if (2 * sg < sa)
                    dg = dg * (sa + (1 - dg / da) * (2 * sg - sa)) + sg * (1 - da) + dg * (1 - sa);
                else if (8 * dg <= da)
                    dg = dg * (sa + (1 - dg / da) * (2 * sg - sa) * (3 - 8 * dg / da)) + sg * (1 - da) + dg * (1 - sa);
                else
                    dg = dg * sa + (Math.Sqrt(dg / da) * da - dg) * (2 * sg - sa) + sg * (1 - da) + dg * (1 - sa);

                if (2 * sb < sa)
                    db = db * (sa + (1 - db / da) * (2 * sb - sa)) + sb * (1 - da) + db * (1 - sa);
                else if (8 * db <= da)
                    db = db * (sa + (1 - db / da) * (2 * sb - sa) * (3 - 8 * db / da)) + sb * (1 - da) + db * (1 - sa);
                else
                    db = db * sa + (Math.Sqrt(db / da) * da - db) * (2 * sb - sa) + sb * (1 - da) + db * (1 - sa);

                destRed = (byte)(dr * 255 + 0.5);
                destGreen = (byte)(dg * 255 + 0.5);
                destBlue = (byte)(db * 255 + 0.5);

                // The alpha union uses pixelAlpha, so full coverage combines the color's own alpha
                // with the destination's.
                destAlpha = (byte)((pixelAlpha + destAlpha) - ((pixelAlpha * destAlpha + 0xff) >> 8));

                // The result is written back in ARGB bit order.
                destination[destOffset + i] = (destAlpha << 24) + (destRed << 16) + (destGreen << 8) + destBlue;
            }
        }

        /// <summary>
        /// Blends per pixel RGBA source colors, i.e 4 bytes per pixel, into RGBA destination pixels using the soft light blend mode.
        /// </summary>
        /// <param name="destination">Destination array</param>
        /// <param name="destOffset">Pixel bias in destination array</param>
        /// <param name="pixels">Count of pixels that will be composed</param>
        /// <param name="color">Colors that will be used to compose pixels, 4 bytes per pixel</param>
        /// <param name="colorOffset">Color bias in color array</param>
        /// <param name="alpha">Alpha values of each pixel</param>
        /// <param name="alphaOffset">Alpha array offset</param>
        internal override void DetachFunction(byte[] destination, int destOffset, int pixels, byte[] color, int colorOffset, byte[] alpha, int alphaOffset)
        {
            byte destAlpha, destRed, destGreen, destBlue, colorAlpha, colorRed, colorGreen, colorBlue;

            for (int i = 0; i < pixels; i++)
            {
                if (alpha[alphaOffset + i] == 0)
                    continue;

                // Source bytes are in R, G, B, A order, 4 per pixel, so colorOffset is a byte
                // index and pixel i starts at colorOffset + 4 * i.
                colorRed = color[colorOffset + 4 * i];
                colorGreen = color[colorOffset + 4 * i + 1];
                colorBlue = color[colorOffset + 4 * i + 2];
                colorAlpha = color[colorOffset + 4 * i + 3];

                double sr = (double)colorRed * alpha[alphaOffset + i] / 65025;
                double sg = (double)colorGreen * alpha[alphaOffset + i] / 65025;
                double sb = (double)colorBlue * alpha[alphaOffset + i] / 65025;
                double sa = (double)colorAlpha * alpha[alphaOffset + i] / 65025;

                if (sa <= 0)
                    continue;

                // The destination uses the same 4-byte R, G, B, A layout, and destOffset is
                // likewise a byte index, not a pixel index.
                destRed = destination[destOffset + 4 * i];
                destGreen = destination[destOffset + 4 * i + 1];
                destBlue = destination[destOffset + 4 * i + 2];
                destAlpha = destination[destOffset + 4 * i + 3];
                double dr = (double)destRed / 0xff;
                double dg = (double)destGreen / 0xff;
                double db = (double)destBlue / 0xff;
                int val = destAlpha != 0 ? destAlpha : 1;
                double da = (double)val / 0xff;

                // Reducing colorAlpha in place works here because it is reloaded from the array at
                // the top of each iteration.
                if (alpha[alphaOffset + i] < 255)
                    colorAlpha = (byte)((colorAlpha * alpha[alphaOffset + i] + 0xff) >> 8);

                if (2 * sr < sa)
                    dr = dr * (sa + (1 - dr / da) * (2 * sr - sa)) + sr * (1 - da) + dr * (1 - sa);
                else if (8 * dr <= da)
                    dr = dr * (sa + (1 - dr / da) * (2 * sr - sa) * (3 - 8 * dr / da)) + sr * (1 - da) + dr * (1 - sa);
                else
                    dr = dr * sa + (Math.Sqrt(dr / da) * da - dr) * (2 * sr - sa) + sr * (1 - da) + dr * (1 - sa);

                if (2 * sg < sa)
                    dg = dg * (sa + (1 - dg / da) * (2 * sg - sa)) + sg * (1 - da) + dg * (1 - sa);
                else if (8 * dg <= da)
                    dg = dg * (sa + (1 - dg / da) * (2 * sg - sa) * (3 - 8 * dg / da)) + sg * (1 - da) + dg * (1 - sa);
                else
                    dg = dg * sa + (Math.Sqrt(dg / da) * da - dg) * (2 * sg - sa) + sg * (1 - da) + dg * (1 - sa);

                if (2 * sb < sa)
                    db = db * (sa + (1 - db / da) * (2 * sb - sa)) + sb * (1 - da) + db * (1 - sa);
                else if (8 * db <= da)
                    db = db * (sa + (1 - db / da) * (2 * sb - sa) * (3 - 8 * db / da)) + sb * (1 - da) + db * (1 - sa);
                else
                    db = db * sa + (Math.Sqrt(db / da) * da - db) * (2 * sb - sa) + sb * (1 - da) + db * (1 - sa);

                destRed = (byte)(dr * 255 + 0.5);
                destGreen = (byte)(dg * 255 + 0.5);
                destBlue = (byte)(db * 255 + 0.5);

                destAlpha = (byte)((colorAlpha + destAlpha) - ((colorAlpha * destAlpha + 0xff) >> 8));

                // The bytes are written back in the R, G, B, A order they were read.
                destination[destOffset + 4 * i] = destRed;
                destination[destOffset + 4 * i + 1] = destGreen;
                destination[destOffset + 4 * i + 2] = destBlue;
                destination[destOffset + 4 * i + 3] = destAlpha;
            }
        }

        /// <summary>
        /// Blends an ARGB source color into RGBA destination pixels, i.e 4 bytes per pixel, using the soft light blend mode.
        /// </summary>
        /// <param name="destination">Destination array</param>
        /// <param name="destOffset">Pixel bias in destination array</param>
        /// <param name="pixels">Count of pixels that will be composed</param>
        /// <param name="color">Color that will be used to compose pixels</param>
        /// <param name="alpha">Alpha values of each pixel</param>
        /// <param name="alphaOffset">Alpha array offset</param>
        internal override void DetachFunction(byte[] destination, int destOffset, int pixels, int color, byte[] alpha, int alphaOffset)
        {
            byte destAlpha, destRed, destGreen, destBlue;
            // The source is an ARGB int unpacked as in the int overloads, while the destination is
            // RGBA bytes, so channels are matched by name rather than by position.
            byte colorAlpha = (byte)((color >> 24) & 0xff);
            byte colorRed = (byte)((color >> 16) & 0xff);
            byte colorGreen = (byte)((color >> 8) & 0xff);
            byte colorBlue = (byte)((color) & 0xff);

            for (int i = 0; i < pixels; i++)
            {
                if (alpha[alphaOffset + i] == 0)
                    continue;

                double sr = (double)colorRed * alpha[alphaOffset + i] / 65025;
                double sg = (double)colorGreen * alpha[alphaOffset + i] / 65025;
                double sb = (double)colorBlue * alpha[alphaOffset + i] / 65025;
                double sa = (double)colorAlpha * alpha[alphaOffset + i] / 65025;

                if (sa <= 0)
                    continue;

                destRed = destination[destOffset + 4 * i];
                destGreen = destination[destOffset + 4 * i + 1];
                destBlue = destination[destOffset + 4 * i + 2];
                destAlpha = destination[destOffset + 4 * i + 3];
                double dr = (double)destRed / 0xff;
                double dg = (double)destGreen / 0xff;
                double db = (double)destBlue / 0xff;
                int val = destAlpha != 0 ? destAlpha : 1;
                double da = (double)val / 0xff;

                // As in the other single-color overload, a per-pixel copy keeps the shared
                // colorAlpha from compounding across pixels.
                byte pixelAlpha = colorAlpha;
                if (alpha[alphaOffset + i] < 255)
                    pixelAlpha = (byte)((colorAlpha * alpha[alphaOffset + i] + 0xff) >> 8);

                if (2 * sr < sa)
                    dr = dr * (sa + (1 - dr / da) * (2 * sr - sa)) + sr * (1 - da) + dr * (1 - sa);
                else if (8 * dr <= da)
                    dr = dr * (sa + (1 - dr / da) * (2 * sr - sa) * (3 - 8 * dr / da)) + sr * (1 - da) + dr * (1 - sa);
                else
                    dr = dr * sa + (Math.Sqrt(dr / da) * da - dr) * (2 * sr - sa) + sr * (1 - da) + dr * (1 - sa);

                if (2 * sg < sa)
                    dg = dg * (sa + (1 - dg / da) * (2 * sg - sa)) + sg * (1 - da) + dg * (1 - sa);
                else if (8 * dg <= da)
                    dg = dg * (sa + (1 - dg / da) * (2 * sg - sa) * (3 - 8 * dg / da)) + sg * (1 - da) + dg * (1 - sa);
                else
                    dg = dg * sa + (Math.Sqrt(dg / da) * da - dg) * (2 * sg - sa) + sg * (1 - da) + dg * (1 - sa);

                if (2 * sb < sa)
                    db = db * (sa + (1 - db / da) * (2 * sb - sa)) + sb * (1 - da) + db * (1 - sa);
                else if (8 * db <= da)
                    db = db * (sa + (1 - db / da) * (2 * sb - sa) * (3 - 8 * db / da)) + sb * (1 - da) + db * (1 - sa);
                else
                    db = db * sa + (Math.Sqrt(db / da) * da - db) * (2 * sb - sa) + sb * (1 - da) + db * (1 - sa);

                destRed = (byte)(dr * 255 + 0.5);
                destGreen = (byte)(dg * 255 + 0.5);
                destBlue = (byte)(db * 255 + 0.5);

                destAlpha = (byte)((pixelAlpha + destAlpha) - ((pixelAlpha * destAlpha + 0xff) >> 8));

                // The bytes are stored in the destination's R, G, B, A order.
                destination[destOffset + 4 * i] = destRed;
                destination[destOffset + 4 * i + 1] = destGreen;
                destination[destOffset + 4 * i + 2] = destBlue;
                destination[destOffset + 4 * i + 3] = destAlpha;
            }
        }

        /// <summary>
        /// Blends per pixel RGBA source colors, i.e 4 bytes per pixel, into opaque RGB destination pixels, i.e 3 bytes per pixel, using the soft light blend mode.
        /// </summary>
        /// <param name="destination">Destination array</param>
        /// <param name="destOffset">Dest offset</param>
        /// <param name="pixels">Count of pixels that will be composed</param>
        /// <param name="color">Colors that will be used to compose pixels, 4 bytes per pixel</param>
        /// <param name="colorOffset">Color bias in color array</param>
        /// <param name="alpha">Alpha values of each pixel</param>
        /// <param name="alphaOffset">Alpha array offset</param>
        internal override void ClearPath(byte[] destination, int destOffset, int pixels, byte[] color, int colorOffset, byte[] alpha, int alphaOffset)
        {
            byte destAlpha, destRed, destGreen, destBlue, colorAlpha, colorRed, colorGreen, colorBlue;

            // Skipping zero coverage or zero source alpha leaves those three bytes unchanged.
            for (int i = 0; i < pixels; i++)
            {
                if (alpha[alphaOffset + i] == 0)
                    continue;

                colorRed = color[colorOffset + 4 * i];
                colorGreen = color[colorOffset + 4 * i + 1];
                colorBlue = color[colorOffset + 4 * i + 2];
                colorAlpha = color[colorOffset + 4 * i + 3];

                double sr = (double)colorRed * alpha[alphaOffset + i] / 65025;
                double sg = (double)colorGreen * alpha[alphaOffset + i] / 65025;
                double sb = (double)colorBlue * alpha[alphaOffset + i] / 65025;
                double sa = (double)colorAlpha * alpha[alphaOffset + i] / 65025;

                if (sa <= 0)
                    continue;

                // Destination pixels are 3 bytes (R, G, B), so the stride is 3 rather than 4 while
                // the source stride stays 4.
                destRed = destination[destOffset + 3 * i];
                destGreen = destination[destOffset + 3 * i + 1];
                destBlue = destination[destOffset + 3 * i + 2];
                // The destination is treated as fully opaque, so da is 1 and the sr * (1 - da)
                // terms vanish. Because no alpha is stored, colorAlpha is used only through sa and
                // is never reduced by coverage.
                destAlpha = 0xff;
                double dr = (double)destRed / 0xff;
                double dg = (double)destGreen / 0xff;
                double db = (double)destBlue / 0xff;
                int val = destAlpha != 0 ? destAlpha : 1;
                double da = (double)val / 0xff;

                // With da = 1 the ratios dr / da reduce to dr. When sa is also 1, only the
                // soft-light term remains, while a partial sa mixes in dr * (1 - sa) of the
                // untouched backdrop.
                if (2 * sr < sa)
                    dr = dr * (sa + (1 - dr / da) * (2 * sr - sa)) + sr * (1 - da) + dr * (1 - sa);
                else if (8 * dr <= da)
                    dr = dr * (sa + (1 - dr / da) * (2 * sr - sa) * (3 - 8 * dr / da)) + sr * (1 - da) + dr * (1 - sa);
                else
                    dr = dr * sa + (Math.Sqrt(dr / da) * da - dr) * (2 * sr - sa) + sr * (1 - da) + dr * (1 - sa);

                if (2 * sg < sa)
                    dg = dg * (sa + (1 - dg / da) * (2 * sg - sa)) + sg * (1 - da) + dg * (1 - sa);
                else if (8 * dg <= da)
                    dg = dg * (sa + (1 - dg / da) * (2 * sg - sa) * (3 - 8 * dg / da)) + sg * (1 - da) + dg * (1 - sa);
                else
                    dg = dg * sa + (Math.Sqrt(dg / da) * da - dg) * (2 * sg - sa) + sg * (1 - da) + dg * (1 - sa);

                if (2 * sb < sa)
                    db = db * (sa + (1 - db / da) * (2 * sb - sa)) + sb * (1 - da) + db * (1 - sa);
                else if (8 * db <= da)
                    db = db * (sa + (1 - db / da) * (2 * sb - sa) * (3 - 8 * db / da)) + sb * (1 - da) + db * (1 - sa);
                else
                    db = db * sa + (Math.Sqrt(db / da) * da - db) * (2 * sb - sa) + sb * (1 - da) + db * (1 - sa);

                destRed = (byte)(dr * 255 + 0.5);
                destGreen = (byte)(dg * 255 + 0.5);
                destBlue = (byte)(db * 255 + 0.5);

                // Only the three color bytes are written, since this layout has no alpha byte.
                destination[destOffset + 3 * i] = destRed;
                destination[destOffset + 3 * i + 1] = destGreen;
                destination[destOffset + 3 * i + 2] = destBlue;
            }
        }
    }
}
