/*
 * Blends a run of pixels into a destination buffer in place. Each color channel is mixed with the
 * source by the exclusion formula, and the alphas are combined by source-over. The four
 * ConnectPlugin overrides of StoreTable accept either a byte RGBA or a packed int ARGB
 * destination, fed either by a parallel source run or by one packed ARGB color used for every
 * pixel. Each loop walks pixelCount pixels, reading one coverage byte per pixel: zero coverage
 * skips the pixel, partial coverage scales the source color and alpha first, and a scaled alpha of
 * zero leaves the destination untouched. No state is kept between calls.
 */
namespace MivaFen.Render.Uwp
{
    /// <summary>
    /// The channel formula Sc·Da + Dc·Sa − 2·Sc·Dc + Sc·(255−Da) + Dc·(255−Sa) collapses to 255·Sc
    /// + 255·Dc − 2·Sc·Dc, because the alpha-weighted terms pair up. So for color the alphas only
    /// decide whether a pixel is blended at all.
    /// </summary>
    internal class PathOptions : StoreTable
    {
        public PathOptions()
        { }

        /// <summary>
        /// Both byte arrays hold four bytes per pixel in R, G, B, A order, so pixel i sits at index
        /// + 4*i, while coverage has one byte per pixel from coverIndex. The caller must size all
        /// three arrays for pixelCount pixels past their offsets.
        /// </summary>
        internal override void ConnectPlugin(byte[] destination, int destinationIndex, int pixelCount, byte[] source, int sourceIndex, byte[] coverAccumulator, int coverIndex)
        {
            byte coverA, coverR, coverG, coverB;
            byte colorA, colorR, colorG, colorB;

            for (int i = 0; i < pixelCount; ++i)
            {
                // A coverage of zero leaves the destination pixel as it was, without reading the
                // source.
                if (coverAccumulator[coverIndex + i] != 0)
                {
                    colorA = source[sourceIndex + 4 * i + 3];
                    colorR = source[sourceIndex + 4 * i + 0];
                    colorG = source[sourceIndex + 4 * i + 1];
                    colorB = source[sourceIndex + 4 * i + 2];

                    // (v·c + 255) >> 8 approximates v·c/255 and returns v exactly when c is 255,
                    // so this branch only saves work; e.g. v=200, c=128 gives (25600 + 255) >> 8 =
                    // 100.
                    if (coverAccumulator[coverIndex + i] < 255)
                    {
                        colorR = (byte)((colorR * coverAccumulator[coverIndex + i] + 255) >> 8);
                        colorG = (byte)((colorG * coverAccumulator[coverIndex + i] + 255) >> 8);
                        colorB = (byte)((colorB * coverAccumulator[coverIndex + i] + 255) >> 8);
                        colorA = (byte)((colorA * coverAccumulator[coverIndex + i] + 255) >> 8);
                    }

                    // A zero scaled alpha skips both the read and the write, so the destination
                    // bytes stay exactly as they were.
                    if (colorA != 0)
                    {
                        coverA = destination[destinationIndex + 4 * i + 3];
                        coverR = destination[destinationIndex + 4 * i + 0];
                        coverG = destination[destinationIndex + 4 * i + 1];
                        coverB = destination[destinationIndex + 4 * i + 2];

                        // dither holds 255 minus destination alpha and notSa holds 255 minus
                        // source alpha; they weight the parts of each layer the other does not
                        // cover.
                        int dither = 255 - coverA;
                        int notSa = 255 - colorA;

                        // Since the alphas cancel, the result is (255·Sc + 255·Dc − 2·Sc·Dc + 255)
                        // >> 8; Sc=200, Dc=100 gives (51000 + 25500 − 40000 + 255) >> 8 = 143. The
                        // sum is bilinear, and its corners give 0 or 65025, so it never leaves the
                        // byte range.
                        coverR = (byte)((colorR * coverA + coverR * colorA - 2 * colorR * coverR + colorR * dither + coverR * notSa + 255) >> 8);
                        coverG = (byte)((colorG * coverA + coverG * colorA - 2 * colorG * coverG + colorG * dither + coverG * notSa + 255) >> 8);
                        coverB = (byte)((colorB * coverA + coverB * colorA - 2 * colorB * coverB + colorB * dither + coverB * notSa + 255) >> 8);

                        // New alpha is Sa + Da − Sa·Da/255; e.g. Sa=Da=128 gives 256 − ((16384 +
                        // 255) >> 8) = 192, and a source alpha of 255 always yields 255.
                        coverA = (byte)(colorA + coverA - ((colorA * coverA + 255) >> 8));

                        destination[destinationIndex + 4 * i + 3] = coverA;
                        destination[destinationIndex + 4 * i + 0] = coverR;
                        destination[destinationIndex + 4 * i + 1] = coverG;
                        destination[destinationIndex + 4 * i + 2] = coverB;
                    }
                }
            }
        }

        /// <summary>
        /// color is packed ARGB, with alpha in bits 24–31 followed by red, green and blue. It is
        /// split again inside the loop for each covered pixel because the coverage step overwrites
        /// the channel locals.
        /// </summary>
        internal override void ConnectPlugin(byte[] destination, int destinationIndex, int pixelCount, int color, byte[] coverAccumulator, int coverIndex)
        {
            byte coverA, coverR, coverG, coverB;
            byte colorA, colorR, colorG, colorB;

            for (int i = 0; i < pixelCount; ++i)
            {
                if (coverAccumulator[coverIndex + i] != 0)
                {
                    colorA = (byte)((color >> 24) & 0xFF);
                    colorR = (byte)((color >> 16) & 0xFF);
                    colorG = (byte)((color >> 8) & 0xFF);
                    colorB = (byte)((color >> 0) & 0xFF);

                    if (coverAccumulator[coverIndex + i] < 255)
                    {
                        // Each pixel scales the color by its own coverage byte, so one color can
                        // land at different strengths across the run.
                        colorR = (byte)((colorR * coverAccumulator[coverIndex + i] + 255) >> 8);
                        colorG = (byte)((colorG * coverAccumulator[coverIndex + i] + 255) >> 8);
                        colorB = (byte)((colorB * coverAccumulator[coverIndex + i] + 255) >> 8);
                        colorA = (byte)((colorA * coverAccumulator[coverIndex + i] + 255) >> 8);
                    }

                    if (colorA != 0)
                    {
                        coverA = destination[destinationIndex + 4 * i + 3];
                        coverR = destination[destinationIndex + 4 * i + 0];
                        coverG = destination[destinationIndex + 4 * i + 1];
                        coverB = destination[destinationIndex + 4 * i + 2];

                        int dither = 255 - coverA;
                        int notSa = 255 - colorA;

                        coverR = (byte)((colorR * coverA + coverR * colorA - 2 * colorR * coverR + colorR * dither + coverR * notSa + 255) >> 8);
                        coverG = (byte)((colorG * coverA + coverG * colorA - 2 * colorG * coverG + colorG * dither + coverG * notSa + 255) >> 8);
                        coverB = (byte)((colorB * coverA + coverB * colorA - 2 * colorB * coverB + colorB * dither + coverB * notSa + 255) >> 8);

                        coverA = (byte)(colorA + coverA - ((colorA * coverA + 255) >> 8));

                        destination[destinationIndex + 4 * i + 3] = coverA;
                        destination[destinationIndex + 4 * i + 0] = coverR;
                        destination[destinationIndex + 4 * i + 1] = coverG;
                        destination[destinationIndex + 4 * i + 2] = coverB;
                    }
                }
            }
        }

        /// <summary>
        /// Here every array element is one pixel packed as ARGB, so pixel i is at index + i rather
        /// than index + 4*i.
        /// </summary>
        internal override void ConnectPlugin(int[] destination, int destinationIndex, int pixelCount, int[] source, int sourceIndex, byte[] coverAccumulator, int coverIndex)
        {
            byte coverA, coverR, coverG, coverB;
            byte colorA, colorR, colorG, colorB;

            for (int i = 0; i < pixelCount; ++i)
            {
                if (coverAccumulator[coverIndex + i] != 0)
                {
                    // The mask after each shift keeps a single byte. For the alpha byte it also
                    // drops the sign bits that the arithmetic right shift fills in when the top
                    // bit is set.
                    colorA = (byte)((source[sourceIndex + i] >> 24) & 0xFF);
                    colorR = (byte)((source[sourceIndex + i] >> 16) & 0xFF);
                    colorG = (byte)((source[sourceIndex + i] >> 8) & 0xFF);
                    colorB = (byte)((source[sourceIndex + i] >> 0) & 0xFF);

                    if (coverAccumulator[coverIndex + i] < 255)
                    {
                        colorR = (byte)((colorR * coverAccumulator[coverIndex + i] + 255) >> 8);
                        colorG = (byte)((colorG * coverAccumulator[coverIndex + i] + 255) >> 8);
                        colorB = (byte)((colorB * coverAccumulator[coverIndex + i] + 255) >> 8);
                        colorA = (byte)((colorA * coverAccumulator[coverIndex + i] + 255) >> 8);
                    }

                    if (colorA != 0)
                    {
                        coverA = (byte)((destination[destinationIndex + i] >> 24) & 0xFF);
                        coverR = (byte)((destination[destinationIndex + i] >> 16) & 0xFF);
                        coverG = (byte)((destination[destinationIndex + i] >> 8) & 0xFF);
                        coverB = (byte)((destination[destinationIndex + i] >> 0) & 0xFF);

                        int dither = 255 - coverA;
                        int notSa = 255 - colorA;

                        coverR = (byte)((colorR * coverA + coverR * colorA - 2 * colorR * coverR + colorR * dither + coverR * notSa + 255) >> 8);
                        coverG = (byte)((colorG * coverA + coverG * colorA - 2 * colorG * coverG + colorG * dither + coverG * notSa + 255) >> 8);
                        coverB = (byte)((colorB * coverA + coverB * colorA - 2 * colorB * coverB + colorB * dither + coverB * notSa + 255) >> 8);

                        coverA = (byte)(colorA + coverA - ((colorA * coverA + 255) >> 8));

                        // The four shifted bytes occupy separate bits, so + gives the same result
                        // as |. An alpha of 128 or more produces a negative int, which is the same
                        // bit layout the reads above decode.
                        destination[destinationIndex + i] = (coverA << 24) + (coverR << 16) + (coverG << 8) + (coverB);
                    }
                }
            }
        }

        /// <summary>
        /// Same as the previous overload, except that every pixel draws from one packed ARGB color.
        /// A destination element is rewritten only where both the coverage and the scaled alpha are
        /// nonzero.
        /// </summary>
        internal override void ConnectPlugin(int[] destination, int destinationIndex, int pixelCount, int color, byte[] coverAccumulator, int coverIndex)
        {
            byte coverA, coverR, coverG, coverB;
            byte colorA, colorR, colorG, colorB;

            for (int i = 0; i < pixelCount; ++i)
            {
                if (coverAccumulator[coverIndex + i] != 0)
                {
                    colorA = (byte)((color >> 24) & 0xFF);
                    colorR = (byte)((color >> 16) & 0xFF);
                    colorG = (byte)((color >> 8) & 0xFF);
                    colorB = (byte)((color >> 0) & 0xFF);

                    if (coverAccumulator[coverIndex + i] < 255)
                    {
                        colorR = (byte)((colorR * coverAccumulator[coverIndex + i] + 255) >> 8);
                        colorG = (byte)((colorG * coverAccumulator[coverIndex + i] + 255) >> 8);
                        colorB = (byte)((colorB * coverAccumulator[coverIndex + i] + 255) >> 8);
                        colorA = (byte)((colorA * coverAccumulator[coverIndex + i] + 255) >> 8);
                    }

                    if (colorA != 0)
                    {
                        coverA = (byte)((destination[destinationIndex + i] >> 24) & 0xFF);
                        coverR = (byte)((destination[destinationIndex + i] >> 16) & 0xFF);
                        coverG = (byte)((destination[destinationIndex + i] >> 8) & 0xFF);
                        coverB = (byte)((destination[destinationIndex + i] >> 0) & 0xFF);

                        int dither = 255 - coverA;
                        int notSa = 255 - colorA;

                        coverR = (byte)((colorR * coverA + coverR * colorA - 2 * colorR * coverR + colorR * dither + coverR * notSa + 255) >> 8);
                        coverG = (byte)((colorG * coverA + coverG * colorA - 2 * colorG * coverG + colorG * dither + coverG * notSa + 255) >> 8);
                        coverB = (byte)((colorB * coverA + coverB * colorA - 2 * colorB * coverB + colorB * dither + coverB * notSa + 255) >> 8);

                        coverA = (byte)(colorA + coverA - ((colorA * coverA + 255) >> 8));

                        destination[destinationIndex + i] = (coverA << 24) + (coverR << 16) + (coverG << 8) + (coverB);
                    }
                }
            }
        }
    }
}
