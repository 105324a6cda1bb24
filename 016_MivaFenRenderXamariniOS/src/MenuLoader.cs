/*
 * Blends a source over a destination run of pixels in place using an overlay formula, scaled per
 * pixel by a coverage byte array. Every method takes the same inputs in the same order: a
 * destination array and start offset, a pixel count, either a source array and offset or one
 * packed int color, and a coverage array and offset. Pixels with zero coverage, or whose source
 * alpha ends up zero, are left untouched. The ResolveVector overloads work on destinations that
 * carry alpha and write back straight colour plus a combined alpha. ProcessAction (3-byte pixels)
 * and ShowVector (1-byte gray pixels) treat the destination as opaque. The class holds no fields,
 * so calls do not depend on each other.
 */
namespace MivaFen.Render.Xamarin.iOS
{
    /// <summary>
    /// Each overload pairs a destination format with either a per-pixel source or one constant
    /// colour; only the channel reads and writes differ between them.
    /// </summary>
    internal class MenuLoader : ProcessHelper
    {
        public MenuLoader()
        {

        }

        #region overlay

        /// <summary>
        /// Int destination, int source: both hold one packed pixel per element. The coverage array
        /// gives one byte per pixel, read from cancelHandle + id, and the source is read from
        /// nextCategory + id.
        /// </summary>
        internal override void ResolveVector(int[] previousMessage, int firstColor, int generatorList, int[] queryInstance, int nextCategory, byte[] managerCollection, int cancelHandle)
        {
            int id = 0;
            int c_alpha, c_red, c_green, c_blue;
            int cs_alpha, cs_red, cs_green, cs_blue = 0;
            int cs_a;

            // generatorList is the pixel count; zero or negative runs the loop no times and
            // changes nothing.
            for (; id < generatorList; id++)
            {
                // Zero coverage skips the pixel entirely, so its destination value stays
                // bit-for-bit the same.
                if (managerCollection[cancelHandle + id] != 0)
                {
                    // Packed layout read here: alpha in bits 24-31, the channel named blue in
                    // 16-23, green in 8-15, red in 0-7. The write at the end uses the same layout.
                    cs_alpha = (byte)(queryInstance[nextCategory + id] >> 24 & 0xFF);
                    cs_blue = (byte)(queryInstance[nextCategory + id] >> 16 & 0xFF);
                    cs_green = (byte)(queryInstance[nextCategory + id] >> 8 & 0xFF);
                    cs_red = (byte)(queryInstance[nextCategory + id] & 0xFF);

                    if (managerCollection[cancelHandle + id] != 255)
                    {
                        // (x * y + 255) >> 8 is the integer approximation of x * y / 255 used
                        // throughout. For example, alpha 200 at coverage 128 gives (25600 + 255)
                        // >> 8 = 100, and 255 * 255 gives exactly 255. Full coverage (255) skips
                        // this step.
                        cs_alpha = (byte)((cs_alpha * managerCollection[cancelHandle + id] + 255) >> 8);
                    }

                    // A non-zero source alpha here also makes cs_a below at least cs_alpha. That
                    // keeps the divisions by cs_a away from zero.
                    if (cs_alpha != 0)
                    {
                        //premultiply
                        cs_blue = (byte)((cs_blue * cs_alpha + 255) >> 8);
                        cs_green = (byte)((cs_green * cs_alpha + 255) >> 8);
                        cs_red = (byte)((cs_red * cs_alpha + 255) >> 8);

                        c_alpha = (byte)(previousMessage[firstColor + id] >> 24 & 0xFF);
                        c_blue = (byte)(previousMessage[firstColor + id] >> 16 & 0xFF);
                        c_green = (byte)(previousMessage[firstColor + id] >> 8 & 0xFF);
                        c_red = (byte)(previousMessage[firstColor + id] & 0xFF);

                        // Destination channels are premultiplied by destination alpha so that they
                        // match the premultiplied source channels in the blend formula.
                        int aa = (byte)((c_blue * c_alpha + 255) >> 8);
                        int ab = (byte)((c_green * c_alpha + 255) >> 8);
                        int ac = (byte)((c_red * c_alpha + 255) >> 8);

                        // ad and ae are the 255-scaled forms of (1 - destination alpha) and (1 -
                        // source alpha). The second branch of each channel formula below is an
                        // expanded form of Sa*Da - 2*(Da - Dc)*(Sa - Sc) + Sc*ad + Dc*ae, the same
                        // form ProcessAction writes unexpanded.
                        int ad = (byte)(255 - c_alpha);
                        int ae = (byte)(255 - cs_alpha);

                        //overlay
                        c_blue = (byte)(((2 * aa < c_alpha) ? 2 * cs_blue * aa + cs_blue * ad + aa * ae : cs_blue * (255 + c_alpha) + aa * (255 + cs_alpha) - 2 * aa * cs_blue - c_alpha * cs_alpha + 255) >> 8);
                        // The branch is picked from the premultiplied destination channel
                        // against its own alpha (2 * c < c_alpha). It is not picked from the
                        // source, so swapping the roles changes the result. The sums stay well
                        // inside int range before the shift.
                        c_green = (byte)(((2 * ab < c_alpha) ? 2 * cs_green * ab + cs_green * ad + ab * ae : cs_green * (255 + c_alpha) + ab * (255 + cs_alpha) - 2 * ab * cs_green - c_alpha * cs_alpha + 255) >> 8);
                        // Worked example, both pixels opaque, destination 100, source 200: aa =
                        // (25500 + 255) >> 8 = 100, and ad = ae = 0. Since 200 < 255, the first
                        // branch gives 2 * 200 * 100 = 40000, and 40000 >> 8 = 156.
                        c_red = (byte)(((2 * ac < c_alpha) ? 2 * cs_red * ac + cs_red * ad + ac * ae : cs_red * (255 + c_alpha) + ac * (255 + cs_alpha) - 2 * ac * cs_red - c_alpha * cs_alpha + 255) >> 8);

                        // The combined alpha is Sa + Da - Sa * Da / 255. For example, 128 and 128
                        // give 256 - 64 = 192, and any opaque input gives 255.
                        cs_a = (byte)(cs_alpha + c_alpha - ((cs_alpha * c_alpha + 255) >> 8));
                        // Divides the premultiplied result back by the combined alpha, rounding to
                        // nearest via cs_a / 2, and clamps to 255 because the rounded products can
                        // slightly exceed it. In the opaque example, (156 * 255 + 127) / 255 =
                        // 156.
                        c_blue = System.Math.Min(255, (c_blue * 255 + cs_a / 2) / cs_a);
                        c_green = System.Math.Min(255, (c_green * 255 + cs_a / 2) / cs_a);
                        c_red = System.Math.Min(255, (c_red * 255 + cs_a / 2) / cs_a);

                        //final color
                        previousMessage[firstColor + id] = (cs_a << 24) + (c_blue << 16) + (c_green << 8) + c_red;
                    }
                }
            }
        }

        /// <summary>
        /// Same blend as the overload above, but queryInstance is one packed colour applied to
        /// every pixel, and nextCategory is the coverage array read from managerCollection + id.
        /// </summary>
        internal override void ResolveVector(int[] previousMessage, int firstColor, int generatorList, int queryInstance, byte[] nextCategory, int managerCollection)
        {
            int id = 0;
            int c_alpha, c_red, c_green, c_blue;
            int cs_alpha, cs_red, cs_green, cs_blue = 0;
            int cs_a;

            for (; id < generatorList; id++)
            {
                if (nextCategory[managerCollection + id] != 0)
                {
                    // The constant colour is unpacked again on every pixel because the coverage
                    // step below overwrites cs_alpha per pixel.
                    cs_alpha = (byte)(queryInstance >> 24 & 0xFF);
                    cs_blue = (byte)(queryInstance >> 16 & 0xFF);
                    cs_green = (byte)(queryInstance >> 8 & 0xFF);
                    cs_red = (byte)(queryInstance & 0xFF);

                    if (nextCategory[managerCollection + id] != 255)
                    {
                        // Coverage scales only the source alpha here; the colour channels are
                        // premultiplied after this, so they pick up the reduced alpha.
                        cs_alpha = (byte)((cs_alpha * nextCategory[managerCollection + id] + 255) >> 8);
                    }

                    if (cs_alpha != 0)
                    {
                        //premultiply
                        cs_blue = (byte)((cs_blue * cs_alpha + 255) >> 8);
                        cs_green = (byte)((cs_green * cs_alpha + 255) >> 8);
                        cs_red = (byte)((cs_red * cs_alpha + 255) >> 8);

                        c_alpha = (byte)(previousMessage[firstColor + id] >> 24 & 0xFF);
                        c_blue = (byte)(previousMessage[firstColor + id] >> 16 & 0xFF);
                        c_green = (byte)(previousMessage[firstColor + id] >> 8 & 0xFF);
                        c_red = (byte)(previousMessage[firstColor + id] & 0xFF);

                        // Destination premultiply and the per-channel formula are the same as in
                        // the int/int overload above.
                        int aa = (byte)((c_blue * c_alpha + 255) >> 8);
                        int ab = (byte)((c_green * c_alpha + 255) >> 8);
                        int ac = (byte)((c_red * c_alpha + 255) >> 8);


                        int ad = (byte)(255 - c_alpha);
                        int ae = (byte)(255 - cs_alpha);

                        //overlay
                        c_blue = (byte)(((2 * aa < c_alpha) ? 2 * cs_blue * aa + cs_blue * ad + aa * ae : cs_blue * (255 + c_alpha) + aa * (255 + cs_alpha) - 2 * aa * cs_blue - c_alpha * cs_alpha + 255) >> 8);
                        c_green = (byte)(((2 * ab < c_alpha) ? 2 * cs_green * ab + cs_green * ad + ab * ae : cs_green * (255 + c_alpha) + ab * (255 + cs_alpha) - 2 * ab * cs_green - c_alpha * cs_alpha + 255) >> 8);
                        c_red = (byte)(((2 * ac < c_alpha) ? 2 * cs_red * ac + cs_red * ad + ac * ae : cs_red * (255 + c_alpha) + ac * (255 + cs_alpha) - 2 * ac * cs_red - c_alpha * cs_alpha + 255) >> 8);

                        // Combined alpha is computed before the division, which needs it non-zero;
                        // the cs_alpha check above guarantees that.
                        cs_a = (byte)(cs_alpha + c_alpha - ((cs_alpha * c_alpha + 255) >> 8));
                        c_blue = System.Math.Min(255, (c_blue * 255 + cs_a / 2) / cs_a);
                        c_green = System.Math.Min(255, (c_green * 255 + cs_a / 2) / cs_a);
                        c_red = System.Math.Min(255, (c_red * 255 + cs_a / 2) / cs_a);

                        //final color
                        previousMessage[firstColor + id] = (cs_a << 24) + (c_blue << 16) + (c_green << 8) + c_red;
                    }
                }
            }
        }

        /// <summary>
        /// Byte destination and byte source, four bytes per pixel at 4 * id from each offset. The
        /// coverage byte is still one per pixel, at cancelHandle + id.
        /// </summary>
        internal override void ResolveVector(byte[] previousMessage, int firstColor, int generatorList, byte[] queryInstance, int nextCategory, byte[] managerCollection, int cancelHandle)
        {
            int id = 0;
            int c_alpha, c_red, c_green, c_blue;
            int cs_alpha, cs_red, cs_green, cs_blue = 0;
            int cs_a;

            for (; id < generatorList; id++)
            {
                if (managerCollection[cancelHandle + id] != 0)
                {
                    // Byte order within a pixel is blue, green, red, alpha. This is the reverse of
                    // how the packed int overloads name their bits.
                    cs_blue = queryInstance[nextCategory + 4 * id];
                    cs_green = queryInstance[nextCategory + 4 * id + 1];
                    cs_red = queryInstance[nextCategory + 4 * id + 2];
                    cs_alpha = queryInstance[nextCategory + 4 * id + 3];

                    if (managerCollection[cancelHandle + id] != 255)
                    {
                        // The stored byte values are already in 0-255, so only this coverage step
                        // and the premultiply need the /255 approximation.
                        cs_alpha = (byte)((cs_alpha * managerCollection[cancelHandle + id] + 255) >> 8);
                    }

                    if (cs_alpha != 0)
                    {
                        //premultiply
                        cs_blue = (byte)((cs_blue * cs_alpha + 255) >> 8);
                        cs_green = (byte)((cs_green * cs_alpha + 255) >> 8);
                        cs_red = (byte)((cs_red * cs_alpha + 255) >> 8);

                        // Reads the destination pixel in the same blue, green, red, alpha order as
                        // the source.
                        c_blue = previousMessage[firstColor + 4 * id];
                        c_green = previousMessage[firstColor + 4 * id + 1];
                        c_red = previousMessage[firstColor + 4 * id + 2];
                        c_alpha = previousMessage[firstColor + 4 * id + 3];

                        int aa = (byte)((c_blue * c_alpha + 255) >> 8);
                        int ab = (byte)((c_green * c_alpha + 255) >> 8);
                        int ac = (byte)((c_red * c_alpha + 255) >> 8);

                        int ad = (byte)(255 - c_alpha);
                        int ae = (byte)(255 - cs_alpha);

                        //overlay
                        c_blue = (byte)(((2 * aa < c_alpha) ? 2 * cs_blue * aa + cs_blue * ad + aa * ae : cs_blue * (255 + c_alpha) + aa * (255 + cs_alpha) - 2 * aa * cs_blue - c_alpha * cs_alpha + 255) >> 8);
                        c_green = (byte)(((2 * ab < c_alpha) ? 2 * cs_green * ab + cs_green * ad + ab * ae : cs_green * (255 + c_alpha) + ab * (255 + cs_alpha) - 2 * ab * cs_green - c_alpha * cs_alpha + 255) >> 8);
                        c_red = (byte)(((2 * ac < c_alpha) ? 2 * cs_red * ac + cs_red * ad + ac * ae : cs_red * (255 + c_alpha) + ac * (255 + cs_alpha) - 2 * ac * cs_red - c_alpha * cs_alpha + 255) >> 8);

                        // Same combined alpha as the int versions. For example, source alpha 255
                        // over destination alpha 0 gives 255 + 0 - 0 = 255, so the output is the
                        // straight source colour.
                        cs_a = (byte)(cs_alpha + c_alpha - ((cs_alpha * c_alpha + 255) >> 8));
                        c_blue = System.Math.Min(255, (c_blue * 255 + cs_a / 2) / cs_a);
                        c_green = System.Math.Min(255, (c_green * 255 + cs_a / 2) / cs_a);
                        c_red = System.Math.Min(255, (c_red * 255 + cs_a / 2) / cs_a);

                            //final color

                        previousMessage[firstColor + 4 * id] = (byte)c_blue;
                        // Writes the straight (unpremultiplied) colour and the combined alpha back
                        // in place over the four destination bytes.
                        previousMessage[firstColor + 4 * id + 1] = (byte)c_green;
                        previousMessage[firstColor + 4 * id + 2] = (byte)c_red;
                        previousMessage[firstColor + 4 * id + 3] = (byte)cs_a;
                    }
                }
            }
        }

        /// <summary>
        /// Byte destination with four bytes per pixel, blended with one packed int colour. Here
        /// nextCategory is the coverage array, read at managerCollection + id.
        /// </summary>
        internal override void ResolveVector(byte[] previousMessage, int firstColor, int generatorList, int queryInstance, byte[] nextCategory, int managerCollection)
        {
            int id = 0;
            int c_alpha, c_red, c_green, c_blue;
            int cs_alpha, cs_red, cs_green, cs_blue = 0;
            int cs_a;

            for (; id < generatorList; id++)
            {
                if (nextCategory[managerCollection + id] != 0)
                {
                    // The packed colour uses the int layout (alpha high, blue at 16-23, red low)
                    // but is written into blue, green, red, alpha byte order.
                    cs_alpha = (byte)(queryInstance >> 24 & 0xFF);
                    cs_blue = (byte)(queryInstance >> 16 & 0xFF);
                    cs_green = (byte)(queryInstance >> 8 & 0xFF);
                    cs_red = (byte)(queryInstance & 0xFF);

                    if (nextCategory[managerCollection + id] != 255)
                    {
                        cs_alpha = (byte)((cs_alpha * nextCategory[managerCollection + id] + 255) >> 8);
                    }

                    if (cs_alpha != 0)
                    {
                        //premultiply
                        cs_blue = (byte)((cs_blue * cs_alpha + 255) >> 8);
                        cs_green = (byte)((cs_green * cs_alpha + 255) >> 8);
                        cs_red = (byte)((cs_red * cs_alpha + 255) >> 8);

                        // The destination read offset advances four bytes per pixel, while the
                        // coverage index advances one.
                        c_blue = previousMessage[firstColor + 4 * id];
                        c_green = previousMessage[firstColor + 4 * id + 1];
                        c_red = previousMessage[firstColor + 4 * id + 2];
                        c_alpha = previousMessage[firstColor + 4 * id + 3];

                        int aa = (byte)((c_blue * c_alpha + 255) >> 8);
                        int ab = (byte)((c_green * c_alpha + 255) >> 8);
                        int ac = (byte)((c_red * c_alpha + 255) >> 8);

                        int ad = (byte)(255 - c_alpha);
                        int ae = (byte)(255 - cs_alpha);

                        //overlay
                        c_blue = (byte)(((2 * aa < c_alpha) ? 2 * cs_blue * aa + cs_blue * ad + aa * ae : cs_blue * (255 + c_alpha) + aa * (255 + cs_alpha) - 2 * aa * cs_blue - c_alpha * cs_alpha + 255) >> 8);
                        c_green = (byte)(((2 * ab < c_alpha) ? 2 * cs_green * ab + cs_green * ad + ab * ae : cs_green * (255 + c_alpha) + ab * (255 + cs_alpha) - 2 * ab * cs_green - c_alpha * cs_alpha + 255) >> 8);
                        c_red = (byte)(((2 * ac < c_alpha) ? 2 * cs_red * ac + cs_red * ad + ac * ae : cs_red * (255 + c_alpha) + ac * (255 + cs_alpha) - 2 * ac * cs_red - c_alpha * cs_alpha + 255) >> 8);

                        // Combined alpha and the rounded division match the other ResolveVector
                        // overloads, so results agree across formats for the same colours.
                        cs_a = (byte)(cs_alpha + c_alpha - ((cs_alpha * c_alpha + 255) >> 8));
                        c_blue = System.Math.Min(255, (c_blue * 255 + cs_a / 2) / cs_a);
                        c_green = System.Math.Min(255, (c_green * 255 + cs_a / 2) / cs_a);
                        c_red = System.Math.Min(255, (c_red * 255 + cs_a / 2) / cs_a);

                        //final color

                        previousMessage[firstColor + 4 * id] = (byte)c_blue;
                        previousMessage[firstColor + 4 * id + 1] = (byte)c_green;
                        previousMessage[firstColor + 4 * id + 2] = (byte)c_red;
                        previousMessage[firstColor + 4 * id + 3] = (byte)cs_a;
                    }
                }
            }
        }

        #endregion overlay
   
        #region specophere

        /// <summary>
        /// Destination pixels are three bytes with no alpha and are treated as opaque; source
        /// pixels are four bytes (red, green, blue, alpha), and coverage is one byte per pixel.
        /// Only the three colour bytes are written.
        /// </summary>
        internal override void ProcessAction(byte[] previousMessage, int firstColor, int generatorList, byte[] queryInstance, int nextCategory, byte[] managerCollection, int cancelHandle)
        {
            byte alpha = 255;
            int id = 0;
            byte col, col_alpha, col_red, col_green, col_blue = 0;
            byte cs_red, cs_green, cs_blue, cs_alpha = 0;

            for (; id < generatorList; id++)
            {
                if (managerCollection[cancelHandle + id] != 0)
                {
                    cs_red = queryInstance[nextCategory + 4 * id];
                    cs_green = queryInstance[nextCategory + 4 * id + 1];
                    cs_blue = queryInstance[nextCategory + 4 * id + 2];
                    cs_alpha = queryInstance[nextCategory + 4 * id + 3];
                    // The source is premultiplied by its own alpha first and then by coverage, so
                    // the final source colour is roughly colour * alpha * coverage / 255².
                    cs_red = (byte)((cs_red * cs_alpha + 255) >> 8);
                    cs_green = (byte)((cs_green * cs_alpha + 255) >> 8);
                    cs_blue = (byte)((cs_blue * cs_alpha + 255) >> 8);

                    // The colours are premultiplied above, and partial coverage scales all four
                    // source channels, not only alpha, so they stay premultiplied.
                    if (managerCollection[cancelHandle + id] != 255)
                    {
                        cs_red = (byte)((cs_red * managerCollection[cancelHandle + id] + 255) >> 8);
                        cs_green = (byte)((cs_green * managerCollection[cancelHandle + id] + 255) >> 8);
                        cs_blue = (byte)((cs_blue * managerCollection[cancelHandle + id] + 255) >> 8);
                        cs_alpha = (byte)((cs_alpha * managerCollection[cancelHandle + id] + 255) >> 8);
                    }

                    // Zero alpha after coverage, for example alpha 1 at coverage 100 giving (100 +
                    // 255) >> 8 = 1... only drops to zero for smaller products, such as alpha 0 or
                    // coverage too low to survive the shift. Such pixels are skipped.
                    if (cs_alpha != 0)
                    {
                        // The destination stride is 3 * id, so consecutive pixels are packed
                        // without an alpha byte.
                        col_red = previousMessage[firstColor + 3 * id];
                        col_green = previousMessage[firstColor + 3 * id + 1];
                        col_blue = previousMessage[firstColor + 3 * id + 2];

                        // alpha is fixed at 255 for an opaque destination, so a is 0 and the
                        // cs_red * a terms contribute nothing. b still carries the source's
                        // transparency.
                        int a = (255 - alpha);
                        int b = (255 - cs_alpha);

                        // aa is Sa * Da with Da = 255, used by the second branch of the formula.
                        int aa = cs_alpha * alpha;

                        // The branch depends on whether the destination channel is below half.
                        // Example, opaque source 100 over destination 200: 400 ≥ 255, so 65025 - 2
                        // * 55 * 155 + 255 = 48230, and 48230 >> 8 = 188.
                        col_red = (byte)(((2 * col_red < alpha) ? 2 * cs_red * col_red + cs_red * a + col_red * b : aa - 2 * (alpha - col_red) * (cs_alpha - cs_red) + cs_red * a + col_red * b + 255) >> 8);
                        col_green = (byte)(((2 * col_green < alpha) ? 2 * cs_green * col_green + cs_green * a + col_green * b : aa - 2 * (alpha - col_green) * (cs_alpha - cs_green) + cs_green * a + col_green * b + 255) >> 8);
                        col_blue = (byte)(((2 * col_blue < alpha) ? 2 * cs_blue * col_blue + cs_blue * a + col_blue * b : aa - 2 * (alpha - col_blue) * (cs_alpha - cs_blue) + cs_blue * a + col_blue * b + 255) >> 8);

                        // No division follows, because with an opaque destination the
                        // premultiplied result already is the final colour.
                        previousMessage[firstColor + 3 * id] = col_red;
                        previousMessage[firstColor + 3 * id + 1] = col_green;
                        previousMessage[firstColor + 3 * id + 2] = col_blue;
                    }
                }
            }
        }

        /// <summary>
        /// Same as the byte-source version above, but with one packed colour for all pixels;
        /// nextCategory is the coverage array, indexed from managerCollection.
        /// </summary>
        internal override void ProcessAction(byte[] previousMessage, int firstColor, int generatorList, int queryInstance, byte[] nextCategory, int managerCollection)
        {
            byte alpha = 255;

            int id = 0;
            byte col, col_alpha, col_red, col_green, col_blue = 0;
            byte cs_red, cs_green, cs_blue, cs_alpha = 0;

            for (; id < generatorList; id++)
            {
                if (nextCategory[managerCollection + id] != 0)
                {
                    // In this method the bits 16-23 are read as red and bits 0-7 as blue, matching
                    // the red-first destination byte order.
                    cs_alpha = (byte)(queryInstance >> 24 & 0xFF);
                    cs_red = (byte)(queryInstance >> 16 & 0xFF);
                    cs_green = (byte)(queryInstance >> 8 & 0xFF);
                    cs_blue = (byte)(queryInstance & 0xFF);
                    cs_red = (byte)((cs_red * cs_alpha + 255) >> 8);
                    cs_green = (byte)((cs_green * cs_alpha + 255) >> 8);
                    cs_blue = (byte)((cs_blue * cs_alpha + 255) >> 8);

                    // Coverage scales all four premultiplied source channels so they remain
                    // consistent with the scaled alpha.
                    if (nextCategory[managerCollection + id] != 255)
                    {
                        cs_red = (byte)((cs_red * nextCategory[managerCollection + id] + 255) >> 8);
                        cs_green = (byte)((cs_green * nextCategory[managerCollection + id] + 255) >> 8);
                        cs_blue = (byte)((cs_blue * nextCategory[managerCollection + id] + 255) >> 8);
                        cs_alpha = (byte)((cs_alpha * nextCategory[managerCollection + id] + 255) >> 8);
                    }

                    if (cs_alpha != 0)
                    {
                        // The destination is read as red, green, blue at stride three; nothing
                        // beyond the third byte of a pixel is touched.
                        col_red = previousMessage[firstColor + 3 * id];
                        col_green = previousMessage[firstColor + 3 * id + 1];
                        col_blue = previousMessage[firstColor + 3 * id + 2];

                        int a = (255 - alpha);
                        int b = (255 - cs_alpha);

                        int aa = cs_alpha * alpha;

                        // The formula is identical per channel to the array-source ProcessAction,
                        // so a constant colour and an array of that colour give equal output.
                        col_red = (byte)(((2 * col_red < alpha) ? 2 * cs_red * col_red + cs_red * a + col_red * b : aa - 2 * (alpha - col_red) * (cs_alpha - cs_red) + cs_red * a + col_red * b + 255) >> 8);
                        col_green = (byte)(((2 * col_green < alpha) ? 2 * cs_green * col_green + cs_green * a + col_green * b : aa - 2 * (alpha - col_green) * (cs_alpha - cs_green) + cs_green * a + col_green * b + 255) >> 8);
                        col_blue = (byte)(((2 * col_blue < alpha) ? 2 * cs_blue * col_blue + cs_blue * a + col_blue * b : aa - 2 * (alpha - col_blue) * (cs_alpha - cs_blue) + cs_blue * a + col_blue * b + 255) >> 8);

                        previousMessage[firstColor + 3 * id] = col_red;
                        previousMessage[firstColor + 3 * id + 1] = col_green;
                        previousMessage[firstColor + 3 * id + 2] = col_blue;
                    }
                }
            }
        }

        /// <summary>
        /// Gray version: the destination is one byte per pixel and treated as opaque, the source is
        /// two bytes per pixel (gray, then alpha), and coverage is one byte per pixel.
        /// </summary>
        internal override void ShowVector(byte[] previousMessage, int firstColor, int generatorList, byte[] queryInstance, int nextCategory, byte[] managerCollection, int cancelHandle)
        {
            byte alpha = 255;

            int id = 0;
            byte col, col_gray = 0;
            byte cs_gray, cs_alpha = 0;

            for (; id < generatorList; id++)
            {
                if (managerCollection[cancelHandle + id] != 0)
                {
                    // The source index uses 2 * id, while the destination and coverage indices use
                    // id.
                    cs_gray = queryInstance[nextCategory + 2 * id];
                    cs_alpha = queryInstance[nextCategory + 2 * id + 1];
                    // Gray is premultiplied by its alpha before coverage is applied, as in
                    // ProcessAction.
                    cs_gray = (byte)((cs_gray * cs_alpha + 255) >> 8);

                    // Partial coverage scales gray and alpha together, so the premultiplied pair
                    // stays proportional.
                    if (managerCollection[cancelHandle + id] != 255)
                    {
                        cs_gray = (byte)((cs_gray * managerCollection[cancelHandle + id] + 255) >> 8);
                        cs_alpha = (byte)((cs_alpha * managerCollection[cancelHandle + id] + 255) >> 8);
                    }

                    if (cs_alpha != 0)
                    {
                        // The destination value is used straight, since an opaque pixel's
                        // premultiplied and straight values are equal.
                        col = previousMessage[firstColor + id];

                        int a = (255 - alpha);
                        int b = (255 - cs_alpha);

                        int aa = cs_alpha * alpha;

                        // Example: source gray 0 at alpha 128 over destination 50. Gray
                        // premultiplies to 0, b = 127, and 100 < 255 takes the first branch: 50 *
                        // 127 = 6350, and 6350 >> 8 = 24, so the pixel darkens.
                        col = (byte)(((2 * col < alpha) ? 2 * cs_gray * col + cs_gray * a + col * b : aa - 2 * (alpha - col) * (cs_alpha - cs_gray) + cs_gray * a + col * b + 255) >> 8);

                        previousMessage[firstColor + id] = col;
                    }
                }
            }
        }

        /// <summary>
        /// Gray version with one packed colour for all pixels, nextCategory being the coverage
        /// array read at managerCollection + id.
        /// </summary>
        internal override void ShowVector(byte[] previousMessage, int firstColor, int generatorList, int queryInstance, byte[] nextCategory, int managerCollection)
        {
            byte alpha = 255;
            int id = 0;
            byte col, col_gray = 0;
            byte cs_gray, cs_alpha = 0;


            for (; id < generatorList; id++)
            {
                if (nextCategory[managerCollection + id] != 0)
                {
                    // Only the low 16 bits of the packed value are used: alpha in bits 8-15 and
                    // gray in bits 0-7. Higher bits are ignored.
                    cs_alpha = (byte)(queryInstance >> 8 & 0xFF);
                    cs_gray = (byte)(queryInstance & 0xFF);
                    cs_gray = (byte)((cs_gray * cs_alpha + 255) >> 8);

                    if (nextCategory[managerCollection + id] != 255)
                    {
                        cs_gray = (byte)((cs_gray * nextCategory[managerCollection + id] + 255) >> 8);
                        // With coverage 128 and alpha 255, alpha becomes (32640 + 255) >> 8 = 128,
                        // and gray is scaled by the same factor.
                        cs_alpha = (byte)((cs_alpha * nextCategory[managerCollection + id] + 255) >> 8);
                    }

                    if (cs_alpha != 0)
                    {
                        col = previousMessage[firstColor + id];

                        int a = (255 - alpha);
                        int b = (255 - cs_alpha);

                        int aa = cs_alpha * alpha;

                        // Same per-pixel formula as the array-source ShowVector; only the source
                        // of gray and alpha differs.
                        col = (byte)(((2 * col < alpha) ? 2 * cs_gray * col + cs_gray * a + col * b : aa - 2 * (alpha - col) * (cs_alpha - cs_gray) + cs_gray * a + col * b + 255) >> 8);

                        previousMessage[firstColor + id] = col;
                    }
                }
            }
        }
        #endregion specophere
    }
}
