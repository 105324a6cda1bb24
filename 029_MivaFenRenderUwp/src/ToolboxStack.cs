/*
 * Blends pixel runs in place into byte RGBA or packed int ARGB destinations using the difference
 * formula on premultiplied channels, Sc + Dc − 2·min(Sc·Da, Dc·Sa)/255, with alpha combined by
 * source-over. The four ConnectPlugin overrides of StoreTable pair each destination form with
 * either a parallel source run or one packed ARGB color. For each pixel, a zero coverage byte
 * skips it, partial coverage scales source color and alpha together, and a zero scaled alpha
 * leaves the destination as it was. The class has no fields, so calls are independent.
 */
using System;
using System.Linq;

namespace MivaFen.Render.Uwp
{
    /// <summary>
    /// When each channel is no larger than its alpha, the difference result stays within 0..255, so
    /// the byte casts do not wrap.
    /// </summary>
    internal class ToolboxStack : StoreTable
    {
        public ToolboxStack()
        { }
        
        /// <summary>
        /// Both arrays hold four bytes per pixel, R, G, B, A. Coverage is one byte per pixel from
        /// coverIndex, and the source is read only when that byte is nonzero.
        /// </summary>
        internal override void ConnectPlugin(byte[] destination, int destinationIndex, int pixelCount, byte[] source, int sourceIndex, byte[] coverAccumulator, int coverIndex)
        {
            byte coverA, coverR, coverG, coverB;
            byte colorA, colorR, colorG, colorB;

            for (int i = 0; i < pixelCount; ++i)
            {
                if (coverAccumulator[coverIndex + i] != 0)
                {
                    colorA = source[sourceIndex + 4 * i + 3];
                    colorR = source[sourceIndex + 4 * i + 0];
                    colorG = source[sourceIndex + 4 * i + 1];
                    colorB = source[sourceIndex + 4 * i + 2];

                    // Partial coverage uses (v·c + 255) >> 8, which returns v unchanged at c =
                    // 255; e.g. alpha 255 at coverage 128 becomes (32640 + 255) >> 8 = 128.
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

                        // Each channel is Sc + Dc − ((2·min(Sc·Da, Dc·Sa) + 255) >> 8). For
                        // example, Sc=200 and Dc=100 with both alphas 255 give min(51000, 25500) =
                        // 25500, and (51000 + 255) >> 8 = 200, so 300 − 200 = 100, the distance
                        // between the two channels.
                        coverR = (byte)(colorR + coverR - ((2 * Math.Min(colorR * coverA, coverR * colorA) + 255) >> 8));
                        coverG = (byte)(colorG + coverG - ((2 * Math.Min(colorG * coverA, coverG * colorA) + 255) >> 8));
                        coverB = (byte)(colorB + coverB - ((2 * Math.Min(colorB * coverA, coverB * colorA) + 255) >> 8));

                        // Same source-over alpha rule as PathOptions and ToolbarCollection: Sa +
                        // Da − Sa·Da/255.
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
        /// The packed ARGB color is applied to byte RGBA pixels and re-split for each covered
        /// pixel, since coverage scaling overwrites the channel locals.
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
                        coverA = destination[destinationIndex + 4 * i + 3];
                        coverR = destination[destinationIndex + 4 * i + 0];
                        coverG = destination[destinationIndex + 4 * i + 1];
                        coverB = destination[destinationIndex + 4 * i + 2];

                        // With Sc = 0 the min term is zero and (0 + 255) >> 8 is 0, so the channel
                        // stays at Dc.
                        coverR = (byte)(colorR + coverR - ((2 * Math.Min(colorR * coverA, coverR * colorA) + 255) >> 8));
                        coverG = (byte)(colorG + coverG - ((2 * Math.Min(colorG * coverA, coverG * colorA) + 255) >> 8));
                        coverB = (byte)(colorB + coverB - ((2 * Math.Min(colorB * coverA, coverB * colorA) + 255) >> 8));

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
        /// Packed ARGB ints on both sides, one element per pixel, at index + i.
        /// </summary>
        internal override void ConnectPlugin(int[] destination, int destinationIndex, int pixelCount, int[] source, int sourceIndex, byte[] coverAccumulator, int coverIndex)
        {
            byte coverA, coverR, coverG, coverB;
            byte colorA, colorR, colorG, colorB;

            for (int i = 0; i < pixelCount; ++i)
            {
                if (coverAccumulator[coverIndex + i] != 0)
                {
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
                        // Masking after each shift keeps one byte and, for alpha, discards the
                        // sign bits that an arithmetic shift brings in.
                        coverA = (byte)((destination[destinationIndex + i] >> 24) & 0xFF);
                        coverR = (byte)((destination[destinationIndex + i] >> 16) & 0xFF);
                        coverG = (byte)((destination[destinationIndex + i] >> 8) & 0xFF);
                        coverB = (byte)((destination[destinationIndex + i] >> 0) & 0xFF);

                        coverR = (byte)(colorR + coverR - ((2 * Math.Min(colorR * coverA, coverR * colorA) + 255) >> 8));
                        coverG = (byte)(colorG + coverG - ((2 * Math.Min(colorG * coverA, coverG * colorA) + 255) >> 8));
                        coverB = (byte)(colorB + coverB - ((2 * Math.Min(colorB * coverA, coverB * colorA) + 255) >> 8));

                        coverA = (byte)(colorA + coverA - ((colorA * coverA + 255) >> 8));

                        // Repacked as ARGB; + works like | because the bytes sit in separate bit
                        // ranges.
                        destination[destinationIndex + i] = (coverA << 24) + (coverR << 16) + (coverG << 8) + (coverB);
                    }
                }
            }
        }

        /// <summary>
        /// One packed ARGB color into int ARGB pixels; elements with zero coverage or zero scaled
        /// alpha keep their existing value.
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

                        coverR = (byte)(colorR + coverR - ((2 * Math.Min(colorR * coverA, coverR * colorA) + 255) >> 8));
                        coverG = (byte)(colorG + coverG - ((2 * Math.Min(colorG * coverA, coverG * colorA) + 255) >> 8));
                        coverB = (byte)(colorB + coverB - ((2 * Math.Min(colorB * coverA, coverB * colorA) + 255) >> 8));

                        coverA = (byte)(colorA + coverA - ((colorA * coverA + 255) >> 8));

                        // Written back in the same ARGB layout the reads above decode, so later
                        // calls on the same buffer see consistent pixels.
                        destination[destinationIndex + i] = (coverA << 24) + (coverR << 16) + (coverG << 8) + (coverB);
                    }
                }
            }
        }
    }
}
