namespace MivaFen.Render.Uwp
{
    using MivaFen.Rendering.Extensions;
    using System;

    /// <summary>
    /// Soft-light blending into page pixel buffers, with each source pixel scaled by a per-pixel
    /// coverage byte. Each overload walks valuesMap pixels and only touches pixels whose coverage
    /// is nonzero.
    /// </summary>
    internal class AddinList : PageSite
    {
        public AddinList()
        {
        }

        /// <summary>
        /// Packed ARGB source run blended into a packed ARGB destination. Bits 24-31 are alpha,
        /// then red, green and blue.
        /// </summary>
        internal override void DisableNode(int[] timer, int nextContainer, int valuesMap, int[] captionEnabled, int containerID, byte[] cancelMap, int windowLength)
        {
            byte num;
            byte num2;
            byte num3;
            byte num4;
            byte num5;
            byte num6;
            byte num7;
            int num9;
            for (num9 = 0; num9 < valuesMap; num9++)
            {
                if (cancelMap[windowLength + num9] != 0)
                {
                    byte num10 = (byte) ((captionEnabled[containerID + num9] >> 0x18) & 0xff);
                    num6 = (byte) ((captionEnabled[containerID + num9] >> 0x10) & 0xff);
                    num7 = (byte) ((captionEnabled[containerID + num9] >> 8) & 0xff);
                    num5 = (byte) (captionEnabled[containerID + num9] & 0xff);
                    // Colour times coverage over 65025 (255*255) gives a 0..1 value already
                    // weighted by coverage. For example, 255*128/65025 is about 0.502.
                    double num11 = ((double) (num6 * cancelMap[windowLength + num9])) / 65025.0;
                    double num12 = ((double) (num7 * cancelMap[windowLength + num9])) / 65025.0;
                    double num13 = ((double) (num5 * cancelMap[windowLength + num9])) / 65025.0;
                    double num14 = ((double) (num10 * cancelMap[windowLength + num9])) / 65025.0;
                    // A fully transparent source leaves the pixel unchanged, so the destination is
                    // not read or rewritten.
                    if (num14 > 0.0)
                    {
                        num2 = (byte) ((timer[nextContainer + num9] >> 0x18) & 0xff);
                        num3 = (byte) ((timer[nextContainer + num9] >> 0x10) & 0xff);
                        num4 = (byte) ((timer[nextContainer + num9] >> 8) & 0xff);
                        num = (byte) (timer[nextContainer + num9] & 0xff);
                        double num15 = ((double) num3) / 255.0;
                        double num16 = ((double) num4) / 255.0;
                        double num17 = ((double) num) / 255.0;
                        // Zero destination alpha is treated as 1/255, so the num15/num18 ratios
                        // below never divide by zero.
                        double num18 = ((double) (num2 != 0 ? ((int) num2) : 1)) / 255.0;
                        // At full coverage the alpha stays as it is. Otherwise the rounded product
                        // 255-based scaling is used, e.g. alpha 200, coverage 128 gives
                        // (25600+255)>>8 = 100.
                        if (cancelMap[windowLength + num9] < 0xff)
                        {
                            num10 = (byte) (((num10 * cancelMap[windowLength + num9]) + 0xff) >> 8);
                        }
                        // There are three soft-light cases: a dark source, a light source over a
                        // very dark destination (8*d <= alpha), and a light source using the
                        // square-root term. The same three cases repeat for each channel, so a
                        // change must be made in all of them.
                        if ((2.0 * num11) < num14)
                        {
                            num15 = (num15 * (num14 + ((1.0 - (num15 / num18)) * ((2.0 * num11) - num14)))) + (num11 * (1.0 - num18)) + (num15 * (1.0 - num14));
                        }
                        else if ((8.0 * num15) <= num18)
                        {
                            num15 = (num15 * (num14 + (((1.0 - (num15 / num18)) * ((2.0 * num11) - num14)) * (3.0 - ((8.0 * num15) / num18))))) + (num11 * (1.0 - num18)) + (num15 * (1.0 - num14));
                        }
                        else
                        {
                            num15 = (num15 * num14) + ((Math.Sqrt(num15 / num18) * num18) - num15) * ((2.0 * num11) - num14) + num11 * (1.0 - num18) + num15 * (1.0 - num14);
                        }
                        if ((2.0 * num12) < num14)
                        {
                            num16 = (num16 * (num14 + ((1.0 - (num16 / num18)) * ((2.0 * num12) - num14)))) + (num12 * (1.0 - num18)) + (num16 * (1.0 - num14));
                        }
                        else if ((8.0 * num16) <= num18)
                        {
                            num16 = (num16 * (num14 + (((1.0 - (num16 / num18)) * ((2.0 * num12) - num14)) * (3.0 - ((8.0 * num16) / num18))))) + (num12 * (1.0 - num18)) + (num16 * (1.0 - num14));
                        }
                        else
                        {
                            num16 = (num16 * num14) + ((Math.Sqrt(num16 / num18) * num18) - num16) * ((2.0 * num12) - num14) + num12 * (1.0 - num18) + num16 * (1.0 - num14);
                        }
                        if ((2.0 * num13) < num14)
                        {
                            num17 = (num17 * (num14 + ((1.0 - (num17 / num18)) * ((2.0 * num13) - num14)))) + (num13 * (1.0 - num18)) + (num17 * (1.0 - num14));
                        }
                        else if ((8.0 * num17) <= num18)
                        {
                            num17 = (num17 * (num14 + (((1.0 - (num17 / num18)) * ((2.0 * num13) - num14)) * (3.0 - ((8.0 * num17) / num18))))) + (num13 * (1.0 - num18)) + (num17 * (1.0 - num14));
                        }
                        else
                        {
                            num17 = (num17 * num14) + ((Math.Sqrt(num17 / num18) * num18) - num17) * ((2.0 * num13) - num14) + num13 * (1.0 - num18) + num17 * (1.0 - num14);
                        }
                        // The +0.5 rounds to nearest. Results are assumed to stay within 0..1,
                        // since the byte cast does not clamp.
                        num3 = (byte) ((num15 * 255.0) + 0.5);
                        num4 = (byte) ((num16 * 255.0) + 0.5);
                        num = (byte) ((num17 * 255.0) + 0.5);
                        // Union of alphas, a + b - a*b/255. For example, 100 and 200 give 300 - 78
                        // = 222.
                        num2 = (byte) ((num10 + num2) - (((num10 * num2) + 0xff) >> 8));
                        // Repacked in the same ARGB order that was read, so every destination
                        // pixel written here is fully rewritten.
                        timer[nextContainer + num9] = (int) ((((num2 << 0x18) + (num3 << 0x10)) + (num4 << 8)) + num);
                    }
                }
            }
        }

        /// <summary>
        /// One constant packed ARGB colour blended over a packed ARGB run. The colour is split
        /// once, outside the loop.
        /// </summary>
        internal override void DisableNode(int[] timer, int nextContainer, int valuesMap, int captionEnabled, byte[] containerID, int cancelMap)
        {
            byte num;
            byte num2;
            byte num3;
            byte num4;
            byte num5 = (byte) ((captionEnabled >> 0x18) & 0xff);
            byte num6 = (byte) ((captionEnabled >> 0x10) & 0xff);
            byte num7 = (byte) ((captionEnabled >> 8) & 0xff);
            byte num8 = (byte) (captionEnabled & 0xff);
            for (int i = 0; i < valuesMap; i++)
            {
                if (containerID[cancelMap + i] != 0)
                {
                    double num10 = ((double) (num6 * containerID[cancelMap + i])) / 65025.0;
                    double num11 = ((double) (num7 * containerID[cancelMap + i])) / 65025.0;
                    double num12 = ((double) (num8 * containerID[cancelMap + i])) / 65025.0;
                    double num13 = ((double) (num5 * containerID[cancelMap + i])) / 65025.0;
                    if (num13 > 0.0)
                    {
                        num2 = (byte) ((timer[nextContainer + i] >> 0x18) & 0xff);
                        num3 = (byte) ((timer[nextContainer + i] >> 0x10) & 0xff);
                        num4 = (byte) ((timer[nextContainer + i] >> 8) & 0xff);
                        num = (byte) (timer[nextContainer + i] & 0xff);
                        double num14 = ((double) num3) / 255.0;
                        double num15 = ((double) num4) / 255.0;
                        double num16 = ((double) num) / 255.0;
                        double num17 = ((double) (num2 != 0 ? ((int) num2) : 1)) / 255.0;
                        // Copied per pixel so the constant source alpha num5 is never reduced
                        // cumulatively across the run.
                        byte num9 = num5;
                        if (containerID[cancelMap + i] < 0xff)
                        {
                            num9 = (byte) (((num5 * containerID[cancelMap + i]) + 0xff) >> 8);
                        }
                        if ((2.0 * num10) < num13)
                        {
                            num14 = (num14 * (num13 + ((1.0 - (num14 / num17)) * ((2.0 * num10) - num13)))) + (num10 * (1.0 - num17)) + (num14 * (1.0 - num13));
                        }
                        else if ((8.0 * num14) <= num17)
                        {
                            num14 = (num14 * (num13 + (((1.0 - (num14 / num17)) * ((2.0 * num10) - num13)) * (3.0 - ((8.0 * num14) / num17))))) + (num10 * (1.0 - num17)) + (num14 * (1.0 - num13));
                        }
                        else
                        {
                            num14 = (num14 * num13) + ((Math.Sqrt(num14 / num17) * num17) - num14) * ((2.0 * num10) - num13) + num10 * (1.0 - num17) + num14 * (1.0 - num13);
                        }
                        if ((2.0 * num11) < num13)
                        {
                            num15 = (num15 * (num13 + ((1.0 - (num15 / num17)) * ((2.0 * num11) - num13)))) + (num11 * (1.0 - num17)) + (num15 * (1.0 - num13));
                        }
                        else if ((8.0 * num15) <= num17)
                        {
                            num15 = (num15 * (num13 + (((1.0 - (num15 / num17)) * ((2.0 * num11) - num13)) * (3.0 - ((8.0 * num15) / num17))))) + (num11 * (1.0 - num17)) + (num15 * (1.0 - num13));
                        }
                        else
                        {
                            num15 = (num15 * num13) + ((Math.Sqrt(num15 / num17) * num17) - num15) * ((2.0 * num11) - num13) + num11 * (1.0 - num17) + num15 * (1.0 - num13);
                        }
                        if ((2.0 * num12) < num13)
                        {
                            num16 = (num16 * (num13 + ((1.0 - (num16 / num17)) * ((2.0 * num12) - num13)))) + (num12 * (1.0 - num17)) + (num16 * (1.0 - num13));
                        }
                        else if ((8.0 * num16) <= num17)
                        {
                            num16 = (num16 * (num13 + (((1.0 - (num16 / num17)) * ((2.0 * num12) - num13)) * (3.0 - ((8.0 * num16) / num17))))) + (num12 * (1.0 - num17)) + (num16 * (1.0 - num13));
                        }
                        else
                        {
                            num16 = (num16 * num13) + ((Math.Sqrt(num16 / num17) * num17) - num16) * ((2.0 * num12) - num13) + num12 * (1.0 - num17) + num16 * (1.0 - num13);
                        }
                        num3 = (byte) ((num14 * 255.0) + 0.5);
                        num4 = (byte) ((num15 * 255.0) + 0.5);
                        num = (byte) ((num16 * 255.0) + 0.5);
                        num2 = (byte) ((num9 + num2) - (((num9 * num2) + 0xff) >> 8));
                        timer[nextContainer + i] = (int) ((((num2 << 0x18) + (num3 << 0x10)) + (num4 << 8)) + num);
                    }
                }
            }
        }

        /// <summary>
        /// Byte-ordered source and destination, four bytes per pixel in R, G, B, A order. Index
        /// 4*i+3 is alpha.
        /// </summary>
        internal override void DisableNode(byte[] timer, int nextContainer, int valuesMap, byte[] captionEnabled, int containerID, byte[] cancelMap, int windowLength)
        {
            byte num;
            byte num2;
            byte num3;
            byte num4;
            byte num5;
            byte num6;
            byte num7;
            int num9;
            for (num9 = 0; num9 < valuesMap; num9++)
            {
                if (cancelMap[windowLength + num9] != 0)
                {
                    byte num10 = captionEnabled[containerID + (4 * num9) + 3];
                    num6 = captionEnabled[containerID + (4 * num9)];
                    num7 = captionEnabled[containerID + (4 * num9) + 1];
                    num5 = captionEnabled[containerID + (4 * num9) + 2];
                    double num11 = ((double) (num6 * cancelMap[windowLength + num9])) / 65025.0;
                    double num12 = ((double) (num7 * cancelMap[windowLength + num9])) / 65025.0;
                    double num13 = ((double) (num5 * cancelMap[windowLength + num9])) / 65025.0;
                    double num14 = ((double) (num10 * cancelMap[windowLength + num9])) / 65025.0;
                    if (num14 > 0.0)
                    {
                        num3 = timer[nextContainer + (4 * num9)];
                        num4 = timer[nextContainer + (4 * num9) + 1];
                        num = timer[nextContainer + (4 * num9) + 2];
                        num2 = timer[nextContainer + (4 * num9) + 3];
                        double num15 = ((double) num3) / 255.0;
                        double num16 = ((double) num4) / 255.0;
                        double num17 = ((double) num) / 255.0;
                        double num18 = ((double) (num2 != 0 ? ((int) num2) : 1)) / 255.0;
                        if (cancelMap[windowLength + num9] < 0xff)
                        {
                            num10 = (byte) (((num10 * cancelMap[windowLength + num9]) + 0xff) >> 8);
                        }
                        if ((2.0 * num11) < num14)
                        {
                            num15 = (num15 * (num14 + ((1.0 - (num15 / num18)) * ((2.0 * num11) - num14)))) + (num11 * (1.0 - num18)) + (num15 * (1.0 - num14));
                        }
                        else if ((8.0 * num15) <= num18)
                        {
                            num15 = (num15 * (num14 + (((1.0 - (num15 / num18)) * ((2.0 * num11) - num14)) * (3.0 - ((8.0 * num15) / num18))))) + (num11 * (1.0 - num18)) + (num15 * (1.0 - num14));
                        }
                        else
                        {
                            num15 = (num15 * num14) + ((Math.Sqrt(num15 / num18) * num18) - num15) * ((2.0 * num11) - num14) + num11 * (1.0 - num18) + num15 * (1.0 - num14);
                        }
                        if ((2.0 * num12) < num14)
                        {
                            num16 = (num16 * (num14 + ((1.0 - (num16 / num18)) * ((2.0 * num12) - num14)))) + (num12 * (1.0 - num18)) + (num16 * (1.0 - num14));
                        }
                        else if ((8.0 * num16) <= num18)
                        {
                            num16 = (num16 * (num14 + (((1.0 - (num16 / num18)) * ((2.0 * num12) - num14)) * (3.0 - ((8.0 * num16) / num18))))) + (num12 * (1.0 - num18)) + (num16 * (1.0 - num14));
                        }
                        else
                        {
                            num16 = (num16 * num14) + ((Math.Sqrt(num16 / num18) * num18) - num16) * ((2.0 * num12) - num14) + num12 * (1.0 - num18) + num16 * (1.0 - num14);
                        }
                        if ((2.0 * num13) < num14)
                        {
                            num17 = (num17 * (num14 + ((1.0 - (num17 / num18)) * ((2.0 * num13) - num14)))) + (num13 * (1.0 - num18)) + (num17 * (1.0 - num14));
                        }
                        else if ((8.0 * num17) <= num18)
                        {
                            num17 = (num17 * (num14 + (((1.0 - (num17 / num18)) * ((2.0 * num13) - num14)) * (3.0 - ((8.0 * num17) / num18))))) + (num13 * (1.0 - num18)) + (num17 * (1.0 - num14));
                        }
                        else
                        {
                            num17 = (num17 * num14) + ((Math.Sqrt(num17 / num18) * num18) - num17) * ((2.0 * num13) - num14) + num13 * (1.0 - num18) + num17 * (1.0 - num14);
                        }
                        num3 = (byte) ((num15 * 255.0) + 0.5);
                        num4 = (byte) ((num16 * 255.0) + 0.5);
                        num = (byte) ((num17 * 255.0) + 0.5);
                        num2 = (byte) ((num10 + num2) - (((num10 * num2) + 0xff) >> 8));
                        timer[nextContainer + (4 * num9)] = num3;
                        timer[nextContainer + (4 * num9) + 1] = num4;
                        timer[nextContainer + (4 * num9) + 2] = num;
                        timer[nextContainer + (4 * num9) + 3] = num2;
                    }
                }
            }
        }

        /// <summary>
        /// One packed ARGB colour blended into a byte-ordered RGBA destination. The input is
        /// unpacked from ARGB, but the output is written in RGBA byte order.
        /// </summary>
        internal override void DisableNode(byte[] timer, int nextContainer, int valuesMap, int captionEnabled, byte[] containerID, int cancelMap)
        {
            byte num;
            byte num2;
            byte num3;
            byte num4;
            byte num5 = (byte) ((captionEnabled >> 0x18) & 0xff);
            byte num6 = (byte) ((captionEnabled >> 0x10) & 0xff);
            byte num7 = (byte) ((captionEnabled >> 8) & 0xff);
            byte num8 = (byte) (captionEnabled & 0xff);
            for (int i = 0; i < valuesMap; i++)
            {
                if (containerID[cancelMap + i] != 0)
                {
                    double num10 = ((double) (num6 * containerID[cancelMap + i])) / 65025.0;
                    double num11 = ((double) (num7 * containerID[cancelMap + i])) / 65025.0;
                    double num12 = ((double) (num8 * containerID[cancelMap + i])) / 65025.0;
                    double num13 = ((double) (num5 * containerID[cancelMap + i])) / 65025.0;
                    if (num13 > 0.0)
                    {
                        num3 = timer[nextContainer + (4 * i)];
                        num4 = timer[nextContainer + (4 * i) + 1];
                        num = timer[nextContainer + (4 * i) + 2];
                        num2 = timer[nextContainer + (4 * i) + 3];
                        double num14 = ((double) num3) / 255.0;
                        double num15 = ((double) num4) / 255.0;
                        double num16 = ((double) num) / 255.0;
                        double num17 = ((double) (num2 != 0 ? ((int) num2) : 1)) / 255.0;
                        byte num9 = num5;
                        if (containerID[cancelMap + i] < 0xff)
                        {
                            num9 = (byte) (((num5 * containerID[cancelMap + i]) + 0xff) >> 8);
                        }
                        if ((2.0 * num10) < num13)
                        {
                            num14 = (num14 * (num13 + ((1.0 - (num14 / num17)) * ((2.0 * num10) - num13)))) + (num10 * (1.0 - num17)) + (num14 * (1.0 - num13));
                        }
                        else if ((8.0 * num14) <= num17)
                        {
                            num14 = (num14 * (num13 + (((1.0 - (num14 / num17)) * ((2.0 * num10) - num13)) * (3.0 - ((8.0 * num14) / num17))))) + (num10 * (1.0 - num17)) + (num14 * (1.0 - num13));
                        }
                        else
                        {
                            num14 = (num14 * num13) + ((Math.Sqrt(num14 / num17) * num17) - num14) * ((2.0 * num10) - num13) + num10 * (1.0 - num17) + num14 * (1.0 - num13);
                        }
                        if ((2.0 * num11) < num13)
                        {
                            num15 = (num15 * (num13 + ((1.0 - (num15 / num17)) * ((2.0 * num11) - num13)))) + (num11 * (1.0 - num17)) + (num15 * (1.0 - num13));
                        }
                        else if ((8.0 * num15) <= num17)
                        {
                            num15 = (num15 * (num13 + (((1.0 - (num15 / num17)) * ((2.0 * num11) - num13)) * (3.0 - ((8.0 * num15) / num17))))) + (num11 * (1.0 - num17)) + (num15 * (1.0 - num13));
                        }
                        else
                        {
                            num15 = (num15 * num13) + ((Math.Sqrt(num15 / num17) * num17) - num15) * ((2.0 * num11) - num13) + num11 * (1.0 - num17) + num15 * (1.0 - num13);
                        }
                        if ((2.0 * num12) < num13)
                        {
                            num16 = (num16 * (num13 + ((1.0 - (num16 / num17)) * ((2.0 * num12) - num13)))) + (num12 * (1.0 - num17)) + (num16 * (1.0 - num13));
                        }
                        else if ((8.0 * num16) <= num17)
                        {
                            num16 = (num16 * (num13 + (((1.0 - (num16 / num17)) * ((2.0 * num12) - num13)) * (3.0 - ((8.0 * num16) / num17))))) + (num12 * (1.0 - num17)) + (num16 * (1.0 - num13));
                        }
                        else
                        {
                            num16 = (num16 * num13) + ((Math.Sqrt(num16 / num17) * num17) - num16) * ((2.0 * num12) - num13) + num12 * (1.0 - num17) + num16 * (1.0 - num13);
                        }
                        num3 = (byte) ((num14 * 255.0) + 0.5);
                        num4 = (byte) ((num15 * 255.0) + 0.5);
                        num = (byte) ((num16 * 255.0) + 0.5);
                        num2 = (byte) ((num9 + num2) - (((num9 * num2) + 0xff) >> 8));
                        timer[nextContainer + (4 * i)] = num3;
                        timer[nextContainer + (4 * i) + 1] = num4;
                        timer[nextContainer + (4 * i) + 2] = num;
                        timer[nextContainer + (4 * i) + 3] = num2;
                    }
                }
            }
        }

        /// <summary>
        /// Byte-ordered RGBA source blended into a three-byte RGB destination with no alpha
        /// channel.
        /// </summary>
        internal override void HideBookmark(byte[] timer, int nextContainer, int valuesMap, byte[] captionEnabled, int containerID, byte[] cancelMap, int windowLength)
        {
            byte num;
            byte num2;
            byte num3;
            byte num4;
            byte num5;
            byte num6;
            byte num7;
            int num9;
            for (num9 = 0; num9 < valuesMap; num9++)
            {
                if (cancelMap[windowLength + num9] != 0)
                {
                    byte num10 = captionEnabled[containerID + (4 * num9) + 3];
                    num6 = captionEnabled[containerID + (4 * num9)];
                    num7 = captionEnabled[containerID + (4 * num9) + 1];
                    num5 = captionEnabled[containerID + (4 * num9) + 2];
                    double num11 = ((double) (num6 * cancelMap[windowLength + num9])) / 65025.0;
                    double num12 = ((double) (num7 * cancelMap[windowLength + num9])) / 65025.0;
                    double num13 = ((double) (num5 * cancelMap[windowLength + num9])) / 65025.0;
                    double num14 = ((double) (num10 * cancelMap[windowLength + num9])) / 65025.0;
                    if (num14 > 0.0)
                    {
                        num3 = timer[nextContainer + (3 * num9)];
                        num4 = timer[nextContainer + (3 * num9) + 1];
                        num = timer[nextContainer + (3 * num9) + 2];
                        // The destination is treated as opaque, so the (1 - num18) terms drop out
                        // and no alpha byte is written.
                        num2 = 0xff;
                        double num15 = ((double) num3) / 255.0;
                        double num16 = ((double) num4) / 255.0;
                        double num17 = ((double) num) / 255.0;
                        double num18 = ((double) (num2 != 0 ? ((int) num2) : 1)) / 255.0;
                        if (cancelMap[windowLength + num9] < 0xff)
                        {
                            num10 = (byte) (((num10 * cancelMap[windowLength + num9]) + 0xff) >> 8);
                        }
                        if ((2.0 * num11) < num14)
                        {
                            num15 = (num15 * (num14 + ((1.0 - (num15 / num18)) * ((2.0 * num11) - num14)))) + (num11 * (1.0 - num18)) + (num15 * (1.0 - num14));
                        }
                        else if ((8.0 * num15) <= num18)
                        {
                            num15 = (num15 * (num14 + (((1.0 - (num15 / num18)) * ((2.0 * num11) - num14)) * (3.0 - ((8.0 * num15) / num18))))) + (num11 * (1.0 - num18)) + (num15 * (1.0 - num14));
                        }
                        else
                        {
                            num15 = (num15 * num14) + ((Math.Sqrt(num15 / num18) * num18) - num15) * ((2.0 * num11) - num14) + num11 * (1.0 - num18) + num15 * (1.0 - num14);
                        }
                        if ((2.0 * num12) < num14)
                        {
                            num16 = (num16 * (num14 + ((1.0 - (num16 / num18)) * ((2.0 * num12) - num14)))) + (num12 * (1.0 - num18)) + (num16 * (1.0 - num14));
                        }
                        else if ((8.0 * num16) <= num18)
                        {
                            num16 = (num16 * (num14 + (((1.0 - (num16 / num18)) * ((2.0 * num12) - num14)) * (3.0 - ((8.0 * num16) / num18))))) + (num12 * (1.0 - num18)) + (num16 * (1.0 - num14));
                        }
                        else
                        {
                            num16 = (num16 * num14) + ((Math.Sqrt(num16 / num18) * num18) - num16) * ((2.0 * num12) - num14) + num12 * (1.0 - num18) + num16 * (1.0 - num14);
                        }
                        if ((2.0 * num13) < num14)
                        {
                            num17 = (num17 * (num14 + ((1.0 - (num17 / num18)) * ((2.0 * num13) - num14)))) + (num13 * (1.0 - num18)) + (num17 * (1.0 - num14));
                        }
                        else if ((8.0 * num17) <= num18)
                        {
                            num17 = (num17 * (num14 + (((1.0 - (num17 / num18)) * ((2.0 * num13) - num14)) * (3.0 - ((8.0 * num17) / num18))))) + (num13 * (1.0 - num18)) + (num17 * (1.0 - num14));
                        }
                        else
                        {
                            num17 = (num17 * num14) + ((Math.Sqrt(num17 / num18) * num18) - num17) * ((2.0 * num13) - num14) + num13 * (1.0 - num18) + num17 * (1.0 - num14);
                        }
                        num3 = (byte) ((num15 * 255.0) + 0.5);
                        num4 = (byte) ((num16 * 255.0) + 0.5);
                        num = (byte) ((num17 * 255.0) + 0.5);
                        timer[nextContainer + (3 * num9)] = num3;
                        timer[nextContainer + (3 * num9) + 1] = num4;
                        timer[nextContainer + (3 * num9) + 2] = num;
                    }
                }
            }
        }
    }
}
