/*
 * Blends a source color into a run of destination pixels, one pixel at a time, with a per-pixel
 * coverage byte weakening the source alpha. Every method applies the same per-channel rule in
 * 0–255 integer form with +255 then >>8 rounding. When Sc·Da + Dc·Sa reaches Sa·Da, the channel
 * becomes Sa·Da plus the two cross terms. Otherwise Dc·Sa is first divided by (1 − Sc/Sa). The
 * overloads differ only in storage (packed ARGB ints, 4-byte RGBA, 3-byte RGB taken as opaque, or
 * one value byte with a separate alpha) and in whether the source is a per-pixel run or one solid
 * color. Nothing is kept between calls, and each call writes only into its destination array.
 */
namespace MivaFen.Render.Mono
{
    /// <summary>
    /// Supplies the blending bodies for the span methods it overrides from NodeEventArgs and holds
    /// no fields, so every call depends only on its arguments.
    /// </summary>
    internal class AddinSerializer : NodeEventArgs
    {
        public AddinSerializer() : base()
        {
        }

        /// <summary>
        /// Blends fontList packed ARGB source pixels from lastHandler, starting at colorSet, into
        /// rootManager from fontHeader, using one coverage byte per pixel in activeTimer from
        /// dataCollection. All three offsets count whole elements, so element i of each run lines
        /// up. A zero or negative count runs no iterations.
        /// </summary>
        internal override void BatchBuildLine(int[] rootManager, int fontHeader, int fontList, int[] lastHandler, int colorSet, byte[] activeTimer, int dataCollection)
        {
            for (int i = 0; i < fontList; i++)
            {
                // Zero coverage leaves the destination pixel exactly as it was, so cleared mask
                // bytes cost only this test.
                if (activeTimer[dataCollection + i] != 0)
                {
                    // The source is unpacked with alpha in bits 24–31 and red, green and blue
                    // below it; the mask keeps each value in 0–255 even when the int is negative
                    // because alpha is 128 or more.
                    byte colorAlpha = (byte)((lastHandler[colorSet + i] >> 24) & 0xff);
                    byte red_2 = (byte)((lastHandler[colorSet + i] >> 16) & 0xff);
                    byte green_2 = (byte)((lastHandler[colorSet + i] >> 8) & 0xff);
                    byte blue_2 = (byte)((lastHandler[colorSet + i] >> 0) & 0xff);

                    // Partial coverage scales the source alpha with rounded division by 256: alpha
                    // 200 at coverage 128 gives (25600 + 255) >> 8 = 100. Full coverage skips the
                    // multiply.
                    if (activeTimer[dataCollection + i] < 255)
                        colorAlpha = (byte)((colorAlpha * activeTimer[dataCollection + i] + 255) >> 8);

                    // A scaled alpha of zero means nothing to add, and this test also keeps
                    // colorAlpha from being zero in the divisions below.
                    if (colorAlpha != 0)
                    {
                        byte alpha_1 = (byte)((rootManager[fontHeader + i] >> 24) & 0xff);
                        byte red_1 = (byte)((rootManager[fontHeader + i] >> 16) & 0xff);
                        byte green_1 = (byte)((rootManager[fontHeader + i] >> 8) & 0xff);
                        byte blue_1 = (byte)((rootManager[fontHeader + i] >> 0) & 0xff);

                        // These are 255 minus each alpha, the byte form of 1 − Da and 1 − Sa used
                        // by both branches.
                        byte inv_alpha_1 = (byte)(0xff - alpha_1);
                        byte inv_alpha_2 = (byte)(0xff - colorAlpha);

                        // a_* is destination times source alpha (Dc·Sa), b_* is source times
                        // destination alpha (Sc·Da) and c_alpha is Sa·Da; each product reaches at
                        // most 65025, so it needs an int.
                        int a_red = red_1 * colorAlpha;
                        int a_green = green_1 * colorAlpha;
                        int a_blue = blue_1 * colorAlpha;

                        int b_red = red_2 * alpha_1;
                        int b_green = green_2 * alpha_1;
                        int b_blue = blue_2 * alpha_1;
                        int c_alpha = colorAlpha * alpha_1;

                        // When Sc·Da + Dc·Sa ≥ Sa·Da, the channel is Sa·Da + Sc·(1−Da) +
                        // Dc·(1−Sa). For opaque source 100 over opaque destination 200, 25500 +
                        // 51000 ≥ 65025, giving (65025 + 255) >> 8 = 255. Otherwise Dc·Sa is
                        // divided by 255 − Sc·256/Sa. For source 100 over destination 50, both
                        // opaque, 25600/255 = 100, then 255 − 100 = 155, and 12750/155 = 82; the
                        // cross terms are zero, so red becomes 82.
                        red_1 = (byte)(((b_red + a_red) >= c_alpha) ? ((c_alpha + (int)red_2 * (int)inv_alpha_1 + (int)red_1 * (int)inv_alpha_2 + 0xff) >> 8)
                            : a_red / (255 - ((red_2 << 8) / colorAlpha)) + (((int)red_2 * (int)inv_alpha_1 + (int)red_1 * (int)inv_alpha_2 + 0xff) >> 8));

                        // Green and blue repeat the red rule with their own products, and each
                        // channel is decided on its own, so one can take the first branch while
                        // another takes the second.
                        green_1 = (byte)(((b_green + a_green) >= c_alpha) ? ((c_alpha + (int)green_2 * (int)inv_alpha_1 + (int)green_1 * (int)inv_alpha_2 + 0xff) >> 8)
                            : a_green / (255 - ((green_2 << 8) / colorAlpha)) + (((int)green_2 * (int)inv_alpha_1 + (int)green_1 * (int)inv_alpha_2 + 0xff) >> 8));

                        blue_1 = (byte)(((b_blue + a_blue) >= c_alpha) ? ((c_alpha + (int)blue_2 * (int)inv_alpha_1 + (int)blue_1 * (int)inv_alpha_2 + 0xff) >> 8)
                            : a_blue / (255 - ((blue_2 << 8) / colorAlpha)) + (((int)blue_2 * (int)inv_alpha_1 + (int)blue_1 * (int)inv_alpha_2 + 0xff) >> 8));

                        // Result alpha is Sa + Da − Sa·Da, rounded. A source alpha of 128 over an
                        // opaque destination gives 128 + 255 − 128 = 255, so an opaque destination
                        // stays opaque.
                        alpha_1 = (byte)(colorAlpha + alpha_1 - (((int)colorAlpha * (int)alpha_1 + 0xff) >> 8));

                        // Channels are repacked in the ARGB order they were read in; because each
                        // is a byte, adding the shifted values sets the same bits as OR-ing them.
                        rootManager[fontHeader + i] = (int)((alpha_1 << 24) + (red_1 << 16) + (green_1 << 8) + (blue_1 << 0));
                    }
                }
            }
        }

        /// <summary>
        /// Same blend as the overload above, but the one packed ARGB color in lastHandler serves
        /// every pixel, so only the destination and the coverage are indexed. colorAlpha is re-read
        /// from the int on each iteration, so one pixel's coverage scaling never carries into the
        /// next.
        /// </summary>
        internal override void BatchBuildLine(int[] rootManager, int fontHeader, int fontList, int lastHandler, byte[] colorSet, int activeTimer)
        {
            for (int i = 0; i < fontList; i++)
            {
                if (colorSet[activeTimer + i] != 0)
                {
                    byte colorAlpha = (byte)((lastHandler >> 24) & 0xff);

                    byte red_2 = (byte)((lastHandler >> 16) & 0xff);
                    byte green_2 = (byte)((lastHandler >> 8) & 0xff);
                    byte blue_2 = (byte)((lastHandler >> 0) & 0xff);

                    if (colorSet[activeTimer + i] < 255)
                        colorAlpha = (byte)((colorAlpha * colorSet[activeTimer + i] + 255) >> 8);

                    if (colorAlpha != 0)
                    {
                        byte alpha_1 = (byte)((rootManager[fontHeader + i] >> 24) & 0xff);
                        byte red_1 = (byte)((rootManager[fontHeader + i] >> 16) & 0xff);
                        byte green_1 = (byte)((rootManager[fontHeader + i] >> 8) & 0xff);
                        byte blue_1 = (byte)((rootManager[fontHeader + i] >> 0) & 0xff);

                        byte inv_alpha_1 = (byte)(0xff - alpha_1);
                        byte inv_alpha_2 = (byte)(0xff - colorAlpha);

                        int a_red = red_1 * colorAlpha;
                        int a_green = green_1 * colorAlpha;
                        int a_blue = blue_1 * colorAlpha;

                        int b_red = red_2 * alpha_1;
                        int b_green = green_2 * alpha_1;
                        int b_blue = blue_2 * alpha_1;
                        int c_alpha = colorAlpha * alpha_1;

                        red_1 = (byte)(((b_red + a_red) >= c_alpha) ? ((c_alpha + (int)red_2 * (int)inv_alpha_1 + (int)red_1 * (int)inv_alpha_2 + 0xff) >> 8)
                            : a_red / (255 - ((red_2 << 8) / colorAlpha)) + (((int)red_2 * (int)inv_alpha_1 + (int)red_1 * (int)inv_alpha_2 + 0xff) >> 8));

                        green_1 = (byte)(((b_green + a_green) >= c_alpha) ? ((c_alpha + (int)green_2 * (int)inv_alpha_1 + (int)green_1 * (int)inv_alpha_2 + 0xff) >> 8)
                            : a_green / (255 - ((green_2 << 8) / colorAlpha)) + (((int)green_2 * (int)inv_alpha_1 + (int)green_1 * (int)inv_alpha_2 + 0xff) >> 8));

                        blue_1 = (byte)(((b_blue + a_blue) >= c_alpha) ? ((c_alpha + (int)blue_2 * (int)inv_alpha_1 + (int)blue_1 * (int)inv_alpha_2 + 0xff) >> 8)
                            : a_blue / (255 - ((blue_2 << 8) / colorAlpha)) + (((int)blue_2 * (int)inv_alpha_1 + (int)blue_1 * (int)inv_alpha_2 + 0xff) >> 8));

                        alpha_1 = (byte)(colorAlpha + alpha_1 - (((int)colorAlpha * (int)alpha_1 + 0xff) >> 8));

                        rootManager[fontHeader + i] = (int)((alpha_1 << 24) + (red_1 << 16) + (green_1 << 8) + (blue_1 << 0));
                    }
                }
            }
        }

        /// <summary>
        /// Byte-array form of the per-pixel blend. Destination and source each hold four bytes per
        /// pixel in R, G, B, A order, so fontHeader and colorSet are byte offsets while the
        /// coverage run still advances one byte per pixel. Pixel i occupies bytes offset + 4i
        /// through offset + 4i + 3.
        /// </summary>
        internal override void BatchBuildLine(byte[] rootManager, int fontHeader, int fontList, byte[] lastHandler, int colorSet, byte[] activeTimer, int dataCollection)
        {
            for (int i = 0; i < fontList; i++)
            {
                if (activeTimer[dataCollection + i] != 0)
                {
                    // Here alpha is the last of the four bytes, not the top byte as in the int
                    // forms.
                    byte red_2 = lastHandler[colorSet + 4 * i];
                    byte green_2 = lastHandler[colorSet + 4 * i + 1];
                    byte blue_2 = lastHandler[colorSet + 4 * i + 2];
                    byte colorAlpha = lastHandler[colorSet + 4 * i + 3];

                    if (activeTimer[dataCollection + i] < 255)
                        colorAlpha = (byte)((colorAlpha * activeTimer[dataCollection + i] + 255) >> 8);

                    if (colorAlpha != 0)
                    {
                        byte red_1 = rootManager[fontHeader + 4 * i];
                        byte green_1 = rootManager[fontHeader + 4 * i + 1];
                        byte blue_1 = rootManager[fontHeader + 4 * i + 2];
                        byte alpha_1 = rootManager[fontHeader + 4 * i + 3];

                        byte inv_alpha_1 = (byte)(0xff - alpha_1);
                        byte inv_alpha_2 = (byte)(0xff - colorAlpha);

                        int a_red = red_1 * colorAlpha;
                        int a_green = green_1 * colorAlpha;
                        int a_blue = blue_1 * colorAlpha;

                        int b_red = red_2 * alpha_1;
                        int b_green = green_2 * alpha_1;
                        int b_blue = blue_2 * alpha_1;
                        int c_alpha = colorAlpha * alpha_1;

                        red_1 = (byte)(((b_red + a_red) >= c_alpha) ? ((c_alpha + (int)red_2 * (int)inv_alpha_1 + (int)red_1 * (int)inv_alpha_2 + 0xff) >> 8)
                            : a_red / (255 - ((red_2 << 8) / colorAlpha)) + (((int)red_2 * (int)inv_alpha_1 + (int)red_1 * (int)inv_alpha_2 + 0xff) >> 8));

                        green_1 = (byte)(((b_green + a_green) >= c_alpha) ? ((c_alpha + (int)green_2 * (int)inv_alpha_1 + (int)green_1 * (int)inv_alpha_2 + 0xff) >> 8)
                            : a_green / (255 - ((green_2 << 8) / colorAlpha)) + (((int)green_2 * (int)inv_alpha_1 + (int)green_1 * (int)inv_alpha_2 + 0xff) >> 8));

                        blue_1 = (byte)(((b_blue + a_blue) >= c_alpha) ? ((c_alpha + (int)blue_2 * (int)inv_alpha_1 + (int)blue_1 * (int)inv_alpha_2 + 0xff) >> 8)
                            : a_blue / (255 - ((blue_2 << 8) / colorAlpha)) + (((int)blue_2 * (int)inv_alpha_1 + (int)blue_1 * (int)inv_alpha_2 + 0xff) >> 8));

                        alpha_1 = (byte)(colorAlpha + alpha_1 - (((int)colorAlpha * (int)alpha_1 + 0xff) >> 8));

                        // All four bytes are stored back in place, keeping the destination in the
                        // same RGBA order the next call reads.
                        rootManager[fontHeader + 4 * i] = red_1;
                        rootManager[fontHeader + 4 * i + 1] = green_1;
                        rootManager[fontHeader + 4 * i + 2] = blue_1;
                        rootManager[fontHeader + 4 * i + 3] = alpha_1;
                    }
                }
            }
        }

        /// <summary>
        /// Blends one solid color, packed as ARGB in the int lastHandler, into a four-byte RGBA
        /// destination run, so the color's channel order differs from the destination's and is
        /// mapped channel by channel.
        /// </summary>
        internal override void BatchBuildLine(byte[] rootManager, int fontHeader, int fontList, int lastHandler, byte[] colorSet, int activeTimer)
        {
            for (int i = 0; i < fontList; i++)
            {
                if (colorSet[activeTimer + i] != 0)
                {
                    // Alpha comes from the top byte of the int even though it lands in the fourth
                    // byte of each destination pixel.
                    byte colorAlpha = (byte)((lastHandler >> 24) & 0xff);

                    byte red_2 = (byte)((lastHandler >> 16) & 0xff);
                    byte green_2 = (byte)((lastHandler >> 8) & 0xff);
                    byte blue_2 = (byte)((lastHandler >> 0) & 0xff);

                    if (colorSet[activeTimer + i] < 255)
                        colorAlpha = (byte)((colorAlpha * colorSet[activeTimer + i] + 255) >> 8);

                    if (colorAlpha != 0)
                    {
                        byte red_1 = rootManager[fontHeader + 4 * i];
                        byte green_1 = rootManager[fontHeader + 4 * i + 1];
                        byte blue_1 = rootManager[fontHeader + 4 * i + 2];
                        byte alpha_1 = rootManager[fontHeader + 4 * i + 3];

                        byte inv_alpha_1 = (byte)(0xff - alpha_1);
                        byte inv_alpha_2 = (byte)(0xff - colorAlpha);

                        int a_red = red_1 * colorAlpha;
                        int a_green = green_1 * colorAlpha;
                        int a_blue = blue_1 * colorAlpha;

                        int b_red = red_2 * alpha_1;
                        int b_green = green_2 * alpha_1;
                        int b_blue = blue_2 * alpha_1;
                        int c_alpha = colorAlpha * alpha_1;

                        red_1 = (byte)(((b_red + a_red) >= c_alpha) ? ((c_alpha + (int)red_2 * (int)inv_alpha_1 + (int)red_1 * (int)inv_alpha_2 + 0xff) >> 8)
                            : a_red / (255 - ((red_2 << 8) / colorAlpha)) + (((int)red_2 * (int)inv_alpha_1 + (int)red_1 * (int)inv_alpha_2 + 0xff) >> 8));

                        green_1 = (byte)(((b_green + a_green) >= c_alpha) ? ((c_alpha + (int)green_2 * (int)inv_alpha_1 + (int)green_1 * (int)inv_alpha_2 + 0xff) >> 8)
                            : a_green / (255 - ((green_2 << 8) / colorAlpha)) + (((int)green_2 * (int)inv_alpha_1 + (int)green_1 * (int)inv_alpha_2 + 0xff) >> 8));

                        blue_1 = (byte)(((b_blue + a_blue) >= c_alpha) ? ((c_alpha + (int)blue_2 * (int)inv_alpha_1 + (int)blue_1 * (int)inv_alpha_2 + 0xff) >> 8)
                            : a_blue / (255 - ((blue_2 << 8) / colorAlpha)) + (((int)blue_2 * (int)inv_alpha_1 + (int)blue_1 * (int)inv_alpha_2 + 0xff) >> 8));

                        alpha_1 = (byte)(colorAlpha + alpha_1 - (((int)colorAlpha * (int)alpha_1 + 0xff) >> 8));

                        rootManager[fontHeader + 4 * i] = red_1;
                        rootManager[fontHeader + 4 * i + 1] = green_1;
                        rootManager[fontHeader + 4 * i + 2] = blue_1;
                        rootManager[fontHeader + 4 * i + 3] = alpha_1;
                    }
                }
            }
        }

        /// <summary>
        /// Blends per-pixel RGBA source bytes into a destination with three bytes per pixel and no
        /// alpha channel, stepping the destination by 3 and the source by 4 per pixel.
        /// </summary>
        internal override void ReduceSelection(byte[] rootManager, int fontHeader, int fontList, byte[] lastHandler, int colorSet, byte[] activeTimer, int dataCollection)
        {
            // The destination counts as fully opaque. With alpha 255, inv_alpha_1 is 0, so the
            // Sc·(1−Da) term drops out and the test becomes Sc·255 + Dc·Sa ≥ Sa·255.
            byte alpha = 255;

            for (int i = 0; i < fontList; i++)
            {
                if (activeTimer[dataCollection + i] != 0)
                {
                    byte red_2 = lastHandler[colorSet + 4 * i];
                    byte green_2 = lastHandler[colorSet + 4 * i + 1];
                    byte blue_2 = lastHandler[colorSet + 4 * i + 2];
                    byte colorAlpha = lastHandler[colorSet + 4 * i + 3];

                    if (activeTimer[dataCollection + i] < 255)
                        colorAlpha = (byte)((colorAlpha * activeTimer[dataCollection + i] + 255) >> 8);

                    if (colorAlpha != 0)
                    {
                        byte red_1 = rootManager[fontHeader + 3 * i];
                        byte green_1 = rootManager[fontHeader + 3 * i + 1];
                        byte blue_1 = rootManager[fontHeader + 3 * i + 2];

                        byte inv_alpha_1 = (byte)(0xff - alpha);
                        byte inv_alpha_2 = (byte)(0xff - colorAlpha);

                        int a_red = red_1 * colorAlpha;
                        int a_green = green_1 * colorAlpha;
                        int a_blue = blue_1 * colorAlpha;

                        int b_red = red_2 * alpha;
                        int b_green = green_2 * alpha;
                        int b_blue = blue_2 * alpha;
                        int c_alpha = colorAlpha * alpha;

                        red_1 = (byte)(((b_red + a_red) >= c_alpha) ? ((c_alpha + (int)red_2 * (int)inv_alpha_1 + (int)red_1 * (int)inv_alpha_2 + 0xff) >> 8)
                            : a_red / (255 - ((red_2 << 8) / colorAlpha)) + (((int)red_2 * (int)inv_alpha_1 + (int)red_1 * (int)inv_alpha_2 + 0xff) >> 8));

                        green_1 = (byte)(((b_green + a_green) >= c_alpha) ? ((c_alpha + (int)green_2 * (int)inv_alpha_1 + (int)green_1 * (int)inv_alpha_2 + 0xff) >> 8)
                            : a_green / (255 - ((green_2 << 8) / colorAlpha)) + (((int)green_2 * (int)inv_alpha_1 + (int)green_1 * (int)inv_alpha_2 + 0xff) >> 8));

                        blue_1 = (byte)(((b_blue + a_blue) >= c_alpha) ? ((c_alpha + (int)blue_2 * (int)inv_alpha_1 + (int)blue_1 * (int)inv_alpha_2 + 0xff) >> 8)
                            : a_blue / (255 - ((blue_2 << 8) / colorAlpha)) + (((int)blue_2 * (int)inv_alpha_1 + (int)blue_1 * (int)inv_alpha_2 + 0xff) >> 8));

                        // Only color channels are written; with no alpha byte, the destination's
                        // opacity is never stored or changed.
                        rootManager[fontHeader + 3 * i] = red_1;
                        rootManager[fontHeader + 3 * i + 1] = green_1;
                        rootManager[fontHeader + 3 * i + 2] = blue_1;
                    }
                }
            }
        }

        /// <summary>
        /// Solid-color version for the three-byte destination. The int is unpacked as ARGB, and its
        /// alpha only weights the blend, since the destination has nowhere to store one.
        /// </summary>
        internal override void ReduceSelection(byte[] rootManager, int fontHeader, int fontList, int lastHandler, byte[] colorSet, int activeTimer)
        {
            byte alpha = 255;

            for (int i = 0; i < fontList; i++)
            {
                if (colorSet[activeTimer + i] != 0)
                {
                    byte colorAlpha = (byte)((lastHandler >> 24) & 0xff);

                    byte red_2 = (byte)((lastHandler >> 16) & 0xff);
                    byte green_2 = (byte)((lastHandler >> 8) & 0xff);
                    byte blue_2 = (byte)((lastHandler >> 0) & 0xff);

                    if (colorSet[activeTimer + i] < 255)
                        colorAlpha = (byte)((colorAlpha * colorSet[activeTimer + i] + 255) >> 8);

                    if (colorAlpha != 0)
                    {
                        byte red_1 = rootManager[fontHeader + 3 * i];
                        byte green_1 = rootManager[fontHeader + 3 * i + 1];
                        byte blue_1 = rootManager[fontHeader + 3 * i + 2];

                        byte inv_alpha_1 = (byte)(0xff - alpha);
                        byte inv_alpha_2 = (byte)(0xff - colorAlpha);

                        int a_red = red_1 * colorAlpha;
                        int a_green = green_1 * colorAlpha;
                        int a_blue = blue_1 * colorAlpha;

                        int b_red = red_2 * alpha;
                        int b_green = green_2 * alpha;
                        int b_blue = blue_2 * alpha;
                        int c_alpha = colorAlpha * alpha;

                        red_1 = (byte)(((b_red + a_red) >= c_alpha) ? ((c_alpha + (int)red_2 * (int)inv_alpha_1 + (int)red_1 * (int)inv_alpha_2 + 0xff) >> 8)
                            : a_red / (255 - ((red_2 << 8) / colorAlpha)) + (((int)red_2 * (int)inv_alpha_1 + (int)red_1 * (int)inv_alpha_2 + 0xff) >> 8));

                        green_1 = (byte)(((b_green + a_green) >= c_alpha) ? ((c_alpha + (int)green_2 * (int)inv_alpha_1 + (int)green_1 * (int)inv_alpha_2 + 0xff) >> 8)
                            : a_green / (255 - ((green_2 << 8) / colorAlpha)) + (((int)green_2 * (int)inv_alpha_1 + (int)green_1 * (int)inv_alpha_2 + 0xff) >> 8));

                        blue_1 = (byte)(((b_blue + a_blue) >= c_alpha) ? ((c_alpha + (int)blue_2 * (int)inv_alpha_1 + (int)blue_1 * (int)inv_alpha_2 + 0xff) >> 8)
                            : a_blue / (255 - ((blue_2 << 8) / colorAlpha)) + (((int)blue_2 * (int)inv_alpha_1 + (int)blue_1 * (int)inv_alpha_2 + 0xff) >> 8));

                        rootManager[fontHeader + 3 * i] = red_1;
                        rootManager[fontHeader + 3 * i + 1] = green_1;
                        rootManager[fontHeader + 3 * i + 2] = blue_1;
                    }
                }
            }
        }


        /// <summary>
        /// Single-channel blend. The destination holds one byte per pixel and the source holds two,
        /// a value byte followed by its alpha, so the source advances by 2 per pixel and the
        /// destination by 1.
        /// </summary>
        internal override void ExitXmlFile(byte[] rootManager, int fontHeader, int fontList, byte[] lastHandler, int colorSet, byte[] activeTimer, int dataCollection)
        {
            // The one-byte destination is taken as opaque, so only the value channel is blended
            // and no alpha is stored.
            byte alpha = 255;

            for (int i = 0; i < fontList; i++)
            {
                if (activeTimer[dataCollection + i] != 0)
                {
                    byte red_2 = lastHandler[colorSet + 2 * i];
                    byte colorAlpha = lastHandler[colorSet + 2 * i + 1];

                    if (activeTimer[dataCollection + i] < 255)
                        colorAlpha = (byte)((colorAlpha * activeTimer[dataCollection + i] + 255) >> 8);

                    if (colorAlpha != 0)
                    {
                        byte red_1 = rootManager[fontHeader + i];

                        byte inv_alpha_1 = (byte)(0xff - alpha);
                        byte inv_alpha_2 = (byte)(0xff - colorAlpha);

                        int a_red = red_1 * colorAlpha;

                        // Same two-branch rule as the color forms, written inline with destination
                        // alpha fixed at 255. The first branch adds Sa·255 to the cross terms; the
                        // second divides Dc·Sa by 255 − Sc·256/Sa.
                        red_1 = (byte)(((red_2 * alpha + a_red) >= (colorAlpha * alpha)) ? ((colorAlpha * alpha + (int)red_2 * (int)inv_alpha_1 + (int)red_1 * (int)inv_alpha_2 + 0xff) >> 8)
                            : a_red / (255 - ((red_2 << 8) / colorAlpha)) + (((int)red_2 * (int)inv_alpha_1 + (int)red_1 * (int)inv_alpha_2 + 0xff) >> 8));

                        rootManager[fontHeader + i] = red_1;
                    }
                }
            }
        }

        /// <summary>
        /// Solid-color form of the single-channel blend. The int carries its alpha in bits 8–15 and
        /// its value in bits 0–7, and higher bits are not read.
        /// </summary>
        internal override void ExitXmlFile(byte[] rootManager, int fontHeader, int fontList, int lastHandler, byte[] colorSet, int activeTimer)
        {
            byte alpha = 255;

            for (int i = 0; i < fontList; i++)
            {
                if (colorSet[activeTimer + i] != 0)
                {
                    // Alpha is read from bits 8–15 here, not from bits 24–31 as in the ARGB
                    // overloads.
                    byte colorAlpha = (byte)((lastHandler >> 8) & 0xff);
                    byte red_2 = (byte)((lastHandler >> 0) & 0xff);

                    if (colorSet[activeTimer + i] < 255)
                        colorAlpha = (byte)((colorAlpha * colorSet[activeTimer + i] + 255) >> 8);

                    if (colorAlpha != 0)
                    {
                        byte red_1 = rootManager[fontHeader + i];

                        byte inv_alpha_1 = (byte)(0xff - alpha);
                        byte inv_alpha_2 = (byte)(0xff - colorAlpha);

                        int a_red = red_1 * colorAlpha;

                        red_1 = (byte)(((red_2 * alpha + a_red) >= (colorAlpha * alpha)) ? ((colorAlpha * alpha + (int)red_2 * (int)inv_alpha_1 + (int)red_1 * (int)inv_alpha_2 + 0xff) >> 8)
                            : a_red / (255 - ((red_2 << 8) / colorAlpha)) + (((int)red_2 * (int)inv_alpha_1 + (int)red_1 * (int)inv_alpha_2 + 0xff) >> 8));

                        // Only the one value byte is written; pixels with zero coverage or zero
                        // scaled alpha keep their old byte.
                        rootManager[fontHeader + i] = red_1;
                    }
                }
            }
        }
    }
}
