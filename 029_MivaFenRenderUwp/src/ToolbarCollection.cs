/*
 * Blends pixel runs into a destination in place using the darken formula on premultiplied
 * channels. Each channel becomes min(Sc·Da, Dc·Sa) + Sc·(255−Da) + Dc·(255−Sa), shifted back by 8
 * bits, and alpha combines by source-over. The ConnectPlugin overrides serve byte RGBA and packed
 * int ARGB destinations. CheckLine serves three-byte RGB destinations treated as opaque, and
 * Disable serves one-byte gray destinations fed by value/alpha pairs. Every overload takes either
 * a parallel source run or a single packed color, skips pixels with zero coverage, scales the
 * source by partial coverage, and leaves the destination alone when the scaled alpha is zero.
 */
using System;
using System.Linq;

namespace MivaFen.Render.Uwp
{
    /// <summary>
    /// The darken sum stays in byte range when each source channel is at most the source alpha, as
    /// premultiplied data guarantees. The sum is then at most 255·Sa + 255·(255−Sa) = 65025 before
    /// the +255 rounding, so the byte casts do not wrap.
    /// </summary>
    internal class ToolbarCollection : StoreTable
    {
        public ToolbarCollection()
        { }

        /// <summary>
        /// Source and destination both hold four bytes per pixel, ordered R, G, B, A, at index +
        /// 4*i; coverage is one byte per pixel starting at coverIndex.
        /// </summary>
        internal override void ConnectPlugin(byte[] destination, int destinationIndex, int pixelCount, byte[] source, int sourceIndex, byte[] coverAccumulator, int coverIndex)
        {
            byte coverA, coverR, coverG, coverB;
            byte colorA, colorR, colorG, colorB;

            for (int i = 0; i < pixelCount; ++i)
            {
                // Zero coverage leaves the pixel as it was and reads nothing from the source.
                if (coverAccumulator[coverIndex + i] != 0)
                {
                    colorA = source[sourceIndex + 4 * i + 3];
                    colorR = source[sourceIndex + 4 * i + 0];
                    colorG = source[sourceIndex + 4 * i + 1];
                    colorB = source[sourceIndex + 4 * i + 2];

                    // Full coverage needs no scaling, since (v·255 + 255) >> 8 equals v for every
                    // byte value. Partial coverage scales color and alpha alike; e.g. v=80, c=64
                    // gives (5120 + 255) >> 8 = 20.
                    if (coverAccumulator[coverIndex + i] < 255)
                    {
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

                        // dither is 255 − Da and notSa is 255 − Sa; they weight the portion of
                        // each layer that shows through the other.
                        int dither = 255 - coverA;
                        int notSa = 255 - colorA;

                        // With both alphas at 255, Sc=200 and Dc=100 give min(51000, 25500) + 0 +
                        // 0 + 255 = 25755, then >> 8 = 100, the darker channel. With partial
                        // alphas, the min compares each color weighted by the other layer's alpha.
                        coverR = (byte)((Math.Min(colorR * coverA, coverR * colorA) + colorR * dither + coverR * notSa + 255) >> 8);
                        coverG = (byte)((Math.Min(colorG * coverA, coverG * colorA) + colorG * dither + coverG * notSa + 255) >> 8);
                        coverB = (byte)((Math.Min(colorB * coverA, coverB * colorA) + colorB * dither + coverB * notSa + 255) >> 8);

                        // Alpha is Sa + Da − Sa·Da/255. When Sa is 255, (255·Da + 255) >> 8 equals
                        // Da, so the result is 255 for any Da.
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
        /// The packed ARGB color is split again for each covered pixel, because coverage scaling
        /// overwrites the channel locals and the next pixel needs the unscaled values.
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
                        colorR = (byte)((colorR * coverAccumulator[coverIndex + i] + 255) >> 8);
                        colorG = (byte)((colorG * coverAccumulator[coverIndex + i] + 255) >> 8);
                        colorB = (byte)((colorB * coverAccumulator[coverIndex + i] + 255) >> 8);
                        colorA = (byte)((colorA * coverAccumulator[coverIndex + i] + 255) >> 8);
                    }

                    if (colorA != 0)
                    {
                        // The destination is still byte RGBA; only the source form differs from
                        // the overload above.
                        coverA = destination[destinationIndex + 4 * i + 3];
                        coverR = destination[destinationIndex + 4 * i + 0];
                        coverG = destination[destinationIndex + 4 * i + 1];
                        coverB = destination[destinationIndex + 4 * i + 2];

                        int dither = 255 - coverA;
                        int notSa = 255 - colorA;

                        coverR = (byte)((Math.Min(colorR * coverA, coverR * colorA) + colorR * dither + coverR * notSa + 255) >> 8);
                        coverG = (byte)((Math.Min(colorG * coverA, coverG * colorA) + colorG * dither + coverG * notSa + 255) >> 8);
                        coverB = (byte)((Math.Min(colorB * coverA, coverB * colorA) + colorB * dither + coverB * notSa + 255) >> 8);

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
        /// Packed ARGB ints on both sides, one element per pixel, so pixel i is at index + i.
        /// </summary>
        internal override void ConnectPlugin(int[] destination, int destinationIndex, int pixelCount, int[] source, int sourceIndex, byte[] coverAccumulator, int coverIndex)
        {
            byte coverA, coverR, coverG, coverB;
            byte colorA, colorR, colorG, colorB;

            for (int i = 0; i < pixelCount; ++i)
            {
                if (coverAccumulator[coverIndex + i] != 0)
                {
                    // Masking after each shift isolates one byte. For alpha it also removes the
                    // sign bits that the arithmetic shift brings in when the top bit is set.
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

                        coverR = (byte)((Math.Min(colorR * coverA, coverR * colorA) + colorR * dither + coverR * notSa + 255) >> 8);
                        coverG = (byte)((Math.Min(colorG * coverA, coverG * colorA) + colorG * dither + coverG * notSa + 255) >> 8);
                        coverB = (byte)((Math.Min(colorB * coverA, coverB * colorA) + colorB * dither + coverB * notSa + 255) >> 8);

                        coverA = (byte)(colorA + coverA - ((colorA * coverA + 255) >> 8));

                        // Reassembles ARGB with +, which equals | because the shifted bytes sit in
                        // separate bit ranges.
                        destination[destinationIndex + i] = (coverA << 24) + (coverR << 16) + (coverG << 8) + (coverB);
                    }
                }
            }
        }

        /// <summary>
        /// One packed ARGB color is drawn into int ARGB pixels; elements with zero coverage or zero
        /// scaled alpha keep their previous bits.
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

                        coverR = (byte)((Math.Min(colorR * coverA, coverR * colorA) + colorR * dither + coverR * notSa + 255) >> 8);
                        coverG = (byte)((Math.Min(colorG * coverA, coverG * colorA) + colorG * dither + coverG * notSa + 255) >> 8);
                        coverB = (byte)((Math.Min(colorB * coverA, coverB * colorA) + colorB * dither + coverB * notSa + 255) >> 8);

                        coverA = (byte)(colorA + coverA - ((colorA * coverA + 255) >> 8));

                        destination[destinationIndex + i] = (coverA << 24) + (coverR << 16) + (coverG << 8) + (coverB);
                    }
                }
            }
        }

        /// <summary>
        /// The destination holds three bytes per pixel, R, G, B, at index + 3*i, while the source
        /// keeps four bytes per pixel with alpha at offset 3. Destination alpha is neither read nor
        /// written.
        /// </summary>
        internal override void CheckLine(byte[] destination, int destinationIndex, int pixelCount, byte[] source, int sourceIndex, byte[] coverAccumulator, int coverIndex)
        {
            byte coverA, coverR, coverG, coverB;
            byte colorA, colorR, colorG, colorB;

            for (int i = 0; i < pixelCount; ++i)
            {
                if (coverAccumulator[coverIndex + i] != 0)
                {
                    colorR = source[sourceIndex + 4 * i + 0];
                    colorG = source[sourceIndex + 4 * i + 1];
                    colorB = source[sourceIndex + 4 * i + 2];
                    colorA = source[sourceIndex + 4 * i + 3];

                    if (coverAccumulator[coverIndex + i] < 255)
                    {
                        colorR = (byte)((colorR * coverAccumulator[coverIndex + i] + 255) >> 8);
                        colorG = (byte)((colorG * coverAccumulator[coverIndex + i] + 255) >> 8);
                        colorB = (byte)((colorB * coverAccumulator[coverIndex + i] + 255) >> 8);
                        colorA = (byte)((colorA * coverAccumulator[coverIndex + i] + 255) >> 8);
                    }

                    if (colorA != 0)
                    {
                        coverR = destination[destinationIndex + 3 * i + 0];
                        coverG = destination[destinationIndex + 3 * i + 1];
                        coverB = destination[destinationIndex + 3 * i + 2];
                        // Fixing destination alpha at 255 makes dither zero, so each channel
                        // reduces to min(255·Sc, Dc·Sa) + Dc·(255−Sa).
                        coverA = 255;

                        int dither = 255 - coverA;
                        int notSa = 255 - colorA;

                        // Example: Sc=100, Sa=128, Dc=200 gives min(25500, 25600) + 200·127 =
                        // 50900, then (50900 + 255) >> 8 = 199.
                        coverR = (byte)((Math.Min(colorR * coverA, coverR * colorA) + colorR * dither + coverR * notSa + 255) >> 8);
                        coverG = (byte)((Math.Min(colorG * coverA, coverG * colorA) + colorG * dither + coverG * notSa + 255) >> 8);
                        coverB = (byte)((Math.Min(colorB * coverA, coverB * colorA) + colorB * dither + coverB * notSa + 255) >> 8);

                        // Only the three color bytes are stored, and the stride of 3 must match
                        // the stride the reads above use.
                        destination[destinationIndex + 3 * i + 0] = coverR;
                        destination[destinationIndex + 3 * i + 1] = coverG;
                        destination[destinationIndex + 3 * i + 2] = coverB;
                    }
                }
            }
        }

        /// <summary>
        /// One packed ARGB color blended into an opaque three-byte RGB destination, with coverage
        /// handled per pixel as in the other overloads.
        /// </summary>
        internal override void CheckLine(byte[] destination, int destinationIndex, int pixelCount, int color, byte[] coverAccumulator, int coverIndex)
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
                        coverR = destination[destinationIndex + 3 * i + 0];
                        coverG = destination[destinationIndex + 3 * i + 1];
                        coverB = destination[destinationIndex + 3 * i + 2];
                        // As in the source-run CheckLine, the destination counts as opaque, so no
                        // combined alpha is computed or stored.
                        coverA = 255;

                        int dither = 255 - coverA;
                        int notSa = 255 - colorA;

                        coverR = (byte)((Math.Min(colorR * coverA, coverR * colorA) + colorR * dither + coverR * notSa + 255) >> 8);
                        coverG = (byte)((Math.Min(colorG * coverA, coverG * colorA) + colorG * dither + coverG * notSa + 255) >> 8);
                        coverB = (byte)((Math.Min(colorB * coverA, coverB * colorA) + colorB * dither + coverB * notSa + 255) >> 8);

                        destination[destinationIndex + 3 * i + 0] = coverR;
                        destination[destinationIndex + 3 * i + 1] = coverG;
                        destination[destinationIndex + 3 * i + 2] = coverB;
                    }
                }
            }
        }

        /// <summary>
        /// Gray variant: the source has two bytes per pixel, value then alpha, at index + 2*i, and
        /// the destination has one value byte per pixel at index + i. colorA is a constant 255, so
        /// notSa is zero and the colorV·notSa term always drops out.
        /// </summary>
        internal override void Disable(byte[] destination, int destinationIndex, int pixelCount, byte[] source, int sourceIndex, byte[] coverAccumulator, int coverIndex)
        {
            byte colorA = 255;

            byte notSa = (byte)(255 - colorA);

            byte coverV;
            byte colorV, pathA;
            for (int i = 0; i < pixelCount; ++i)
            {
                if (coverAccumulator[coverIndex + i] != 0)
                {
                    colorV = source[sourceIndex + 2 * i + 0];
                    // pathA is the second byte of each source pair and acts as the source alpha.
                    pathA = source[sourceIndex + 2 * i + 1];

                    // Coverage scales colorV and pathA.
                    if (coverAccumulator[coverIndex + i] < 255)
                    {
                        colorV = (byte)((colorV * coverAccumulator[coverIndex + i] + 255) >> 8);
                        pathA = (byte)((pathA * coverAccumulator[coverIndex + i] + 255) >> 8);
                    }

                    // A zero scaled alpha leaves the gray byte untouched.
                    if (pathA != 0)
                    {
                        coverV = destination[destinationIndex + i];

                        int notSa1 = 255 - pathA;

                        // With the constants applied, the value is min(255·colorV, coverV·pathA) +
                        // coverV·(255−pathA); e.g. colorV=50, pathA=255, coverV=120 gives
                        // min(12750, 30600) + 0 + 255 = 13005, then >> 8 = 50.
                        coverV = (byte)((Math.Min(colorV * colorA, coverV * pathA) + colorV * notSa + coverV * notSa1 + 255) >> 8);

                        destination[destinationIndex + i] = coverV;
                    }
                }
            }
        }

        /// <summary>
        /// color packs the gray source with alpha in bits 8–15 and value in bits 0–7; bits above 15
        /// are ignored.
        /// </summary>
        internal override void Disable(byte[] destination, int destinationIndex, int pixelCount, int color, byte[] coverAccumulator, int coverIndex)
        {
            byte colorA = 255;
            byte notSa = (byte)(255 - colorA);

            byte coverV;
            byte colorV, pathA;
            for (int i = 0; i < pixelCount; ++i)
            {
                if (coverAccumulator[coverIndex + i] != 0)
                {
                    // Both locals are reset from color for every covered pixel, because the
                    // coverage step below overwrites them.
                    pathA = (byte)((color >> 8) & 0xFF);
                    colorV = (byte)(color & 0xFF);

                    if (coverAccumulator[coverIndex + i] < 255)
                    {
                        colorV = (byte)((colorV * coverAccumulator[coverIndex + i] + 255) >> 8);
                        pathA = (byte)((pathA * coverAccumulator[coverIndex + i] + 255) >> 8);
                    }

                    if (pathA != 0)
                    {
                        coverV = destination[destinationIndex + i];

                        int notSa1 = 255 - pathA;

                        // colorA multiplies colorV in the position where the other overloads use
                        // destination alpha, so the gray destination is treated as opaque.
                        coverV = (byte)((Math.Min(colorV * colorA, coverV * pathA) + colorV * notSa + coverV * notSa1 + 255) >> 8);

                        destination[destinationIndex + i] = coverV;
                    }
                }
            }
        }
    }
}
