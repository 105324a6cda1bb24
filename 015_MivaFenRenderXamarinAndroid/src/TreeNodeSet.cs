/*
 * Blends source pixels into destination buffers under an 8-bit coverage mask using a two-case
 * per-channel rule. When s*da + d*sa stays at or below sa*da, the result is s*(255-da) +
 * d*(255-sa). Otherwise a term sa*(s*da + d*sa - sa*da)/s is added, and the sum is shifted down by
 * 8. SortOptions handles 32-bit pixels (packed ints or four bytes), ConnectMenuItem writes
 * three-byte pixels with no stored alpha, HideLine writes one-byte pixels, and EnableTemplate
 * writes two-byte value-plus-alpha pixels. Each comes in a per-pixel-source form and a
 * single-colour form. Every method skips pixels whose mask is 0 or whose scaled source alpha is 0,
 * and applies the mask only when it is below 255.
 */
namespace MivaFen.Render.Xamarin.Android
{
    /// <summary>
    /// Overrides these members of MethodSettings and keeps no state of its own between calls.
    /// </summary>
    internal class TreeNodeSet : MethodSettings
    {
        public TreeNodeSet()
        {
        }

        /// <summary>
        /// Packed-int pixels, alpha in bits 24–31. Only the source alpha is scaled by the mask; the
        /// colour channels b2..b4 are used as stored.
        /// </summary>
        internal override void SortOptions(int[] lastManager, int fontAvailable, int captionMap, int[] rootCaption, int generatorLength, byte[] captionEnabled, int previousData)
        {
            for (int i = 0; i < captionMap; i++)
            {
                if (captionEnabled[previousData + i] != 0)
                {
                    byte b = (byte)(rootCaption[generatorLength + i] >> 24 & 255);
                    byte b2 = (byte)(rootCaption[generatorLength + i] >> 16 & 255);
                    byte b3 = (byte)(rootCaption[generatorLength + i] >> 8 & 255);
                    byte b4 = (byte)(rootCaption[generatorLength + i] & 255);
                    if (captionEnabled[previousData + i] < byte.MaxValue)
                    {
                        // Coverage scaling with round-up, e.g. alpha 200 at mask 128 gives
                        // (25600+255)>>8 = 100.
                        b = (byte)(((int)b * (int)captionEnabled[previousData + i] + 255) >> 8);
                    }
                    if (b != 0)
                    {
                        byte b5 = (byte)(lastManager[fontAvailable + i] >> 24 & 255);
                        byte b6 = (byte)(lastManager[fontAvailable + i] >> 16 & 255);
                        byte b7 = (byte)(lastManager[fontAvailable + i] >> 8 & 255);
                        byte b8 = (byte)(lastManager[fontAvailable + i] & 255);
                        // b9 and b10 are the complements 255-da and 255-sa, which weight the
                        // source and destination parts not covered by the other.
                        byte b9 = (byte)(255 - b5);
                        byte b10 = (byte)(255 - b);
                        // num..num3 hold d*sa per channel, num4..num6 hold s*da, and num7 holds
                        // sa*da. Each is at most 255*255 = 65025.
                        int num = (int)b6 * (int)b;
                        int num2 = (int)b7 * (int)b;
                        int num3 = (int)b8 * (int)b;
                        int num4 = (int)b2 * (int)b5;
                        int num5 = (int)b3 * (int)b5;
                        int num6 = (int)b4 * (int)b5;
                        int num7 = (int)b * (int)b5;
                        // Case choice per channel. If s is 0 or s*da + d*sa <= sa*da, the result
                        // is (s*(255-da) + d*(255-sa))>>8, and the s==0 test keeps the other
                        // branch from dividing by zero. Otherwise sa*(s*da + d*sa - sa*da)/s plus
                        // 255 for rounding is added, and the sum is capped at 0xffff so the shift
                        // yields at most 255. With sa=da=255: s=128, d=200 gives 83640 > 65025,
                        // 255*18615/128 = 37084, +255 = 37339, >>8 = 145; s=50, d=100 gives 38250
                        // <= 65025, so the channel becomes 0.
                        b6 = (byte)(((b2 == 0 || num4 + num <= num7) ? ((int)b2 * (int)b9 + (int)b6 * (int)b10) : System.Math.Min((int)b * (num4 + num - num7) / (int)b2 + (int)b2 * (int)b9 + (int)b6 * (int)b10 + 255, 0xffff)) >> 8);
                        b7 = (byte)(((b3 == 0 || num5 + num2 <= num7) ? ((int)b3 * (int)b9 + (int)b7 * (int)b10) : System.Math.Min((int)b * (num5 + num2 - num7) / (int)b3 + (int)b3 * (int)b9 + (int)b7 * (int)b10 + 255, 0xffff)) >> 8);
                        b8 = (byte)(((b4 == 0 || num6 + num3 <= num7) ? ((int)b4 * (int)b9 + (int)b8 * (int)b10) : System.Math.Min((int)b * (num6 + num3 - num7) / (int)b4 + (int)b4 * (int)b9 + (int)b8 * (int)b10 + 255, 0xffff)) >> 8);
                        // Alpha is sa + da - round-up(sa*da/255). It is computed last because the
                        // colour lines read the old destination alpha in b5.
                        b5 = (byte)((int)b + (int)b5 - ((int)b * (int)b5 + 255 >> 8));
                        lastManager[fontAvailable + i] = ((int)b5 << 24) + ((int)b6 << 16) + ((int)b7 << 8) + (int)b8;
                    }
                }
            }
        }

        /// <summary>
        /// Single-colour form: the colour channels b..b3 never change, so they are unpacked once
        /// before the loop. The alpha b4 is re-read from rootCaption for each pixel because the
        /// mask scaling overwrites it.
        /// </summary>
        internal override void SortOptions(int[] lastManager, int fontAvailable, int captionMap, int rootCaption, byte[] generatorLength, int captionEnabled)
        {
            byte b = (byte)(rootCaption >> 16 & 255);
            byte b2 = (byte)(rootCaption >> 8 & 255);
            byte b3 = (byte)(rootCaption & 255);
            for (int i = 0; i < captionMap; i++)
            {
                if (generatorLength[captionEnabled + i] != 0)
                {
                    byte b4 = (byte)(rootCaption >> 24 & 255);
                    if (generatorLength[captionEnabled + i] < byte.MaxValue)
                    {
                        b4 = (byte)(((int)b4 * (int)generatorLength[captionEnabled + i] + 255) >> 8);
                    }
                    if (b4 != 0)
                    {
                        byte b5 = (byte)(lastManager[fontAvailable + i] >> 24 & 255);
                        byte b6 = (byte)(lastManager[fontAvailable + i] >> 16 & 255);
                        byte b7 = (byte)(lastManager[fontAvailable + i] >> 8 & 255);
                        byte b8 = (byte)(lastManager[fontAvailable + i] & 255);
                        byte b9 = (byte)(255 - b5);
                        byte b10 = (byte)(255 - b4);
                        int num = (int)b6 * (int)b4;
                        int num2 = (int)b7 * (int)b4;
                        int num3 = (int)b8 * (int)b4;
                        int num4 = (int)b * (int)b5;
                        int num5 = (int)b2 * (int)b5;
                        int num6 = (int)b3 * (int)b5;
                        int num7 = (int)b4 * (int)b5;
                        b6 = (byte)(((b == 0 || num4 + num <= num7) ? ((int)b * (int)b9 + (int)b6 * (int)b10) : System.Math.Min((int)b4 * (num4 + num - num7) / (int)b + (int)b * (int)b9 + (int)b6 * (int)b10 + 255, 0xffff)) >> 8);
                        b7 = (byte)(((b2 == 0 || num5 + num2 <= num7) ? ((int)b2 * (int)b9 + (int)b7 * (int)b10) : System.Math.Min((int)b4 * (num5 + num2 - num7) / (int)b2 + (int)b2 * (int)b9 + (int)b7 * (int)b10 + 255, 0xffff)) >> 8);
                        b8 = (byte)(((b3 == 0 || num6 + num3 <= num7) ? ((int)b3 * (int)b9 + (int)b8 * (int)b10) : System.Math.Min((int)b4 * (num6 + num3 - num7) / (int)b3 + (int)b3 * (int)b9 + (int)b8 * (int)b10 + 255, 0xffff)) >> 8);
                        b5 = (byte)((int)b4 + (int)b5 - ((int)b4 * (int)b5 + 255 >> 8));
                        lastManager[fontAvailable + i] = ((int)b5 << 24) + ((int)b6 << 16) + ((int)b7 << 8) + (int)b8;
                    }
                }
            }
        }

        /// <summary>
        /// Four-byte pixels in source and destination, colour at +0..+2 and alpha at +3. Only the
        /// source alpha b4 is scaled by the mask.
        /// </summary>
        internal override void SortOptions(byte[] lastManager, int fontAvailable, int captionMap, byte[] rootCaption, int generatorLength, byte[] captionEnabled, int previousData)
        {
            for (int i = 0; i < captionMap; i++)
            {
                if (captionEnabled[previousData + i] != 0)
                {
                    byte b = rootCaption[generatorLength + 4 * i];
                    byte b2 = rootCaption[generatorLength + 4 * i + 1];
                    byte b3 = rootCaption[generatorLength + 4 * i + 2];
                    byte b4 = rootCaption[generatorLength + 4 * i + 3];
                    if (captionEnabled[previousData + i] < byte.MaxValue)
                    {
                        b4 = (byte)(((int)b4 * (int)captionEnabled[previousData + i] + 255) >> 8);
                    }
                    if (b4 != 0)
                    {
                        byte b5 = lastManager[fontAvailable + 4 * i];
                        byte b6 = lastManager[fontAvailable + 4 * i + 1];
                        byte b7 = lastManager[fontAvailable + 4 * i + 2];
                        byte b8 = lastManager[fontAvailable + 4 * i + 3];
                        // Here b8 is the destination alpha and b4 the source alpha; the
                        // per-channel rule matches the int form.
                        byte b9 = (byte)(255 - b8);
                        byte b10 = (byte)(255 - b4);
                        int num = (int)b5 * (int)b4;
                        int num2 = (int)b6 * (int)b4;
                        int num3 = (int)b7 * (int)b4;
                        int num4 = (int)b * (int)b8;
                        int num5 = (int)b2 * (int)b8;
                        int num6 = (int)b3 * (int)b8;
                        int num7 = (int)b4 * (int)b8;
                        b5 = (byte)(((b == 0 || num4 + num <= num7) ? ((int)b * (int)b9 + (int)b5 * (int)b10) : System.Math.Min((int)b4 * (num4 + num - num7) / (int)b + (int)b * (int)b9 + (int)b5 * (int)b10 + 255, 0xffff)) >> 8);
                        b6 = (byte)(((b2 == 0 || num5 + num2 <= num7) ? ((int)b2 * (int)b9 + (int)b6 * (int)b10) : System.Math.Min((int)b4 * (num5 + num2 - num7) / (int)b2 + (int)b2 * (int)b9 + (int)b6 * (int)b10 + 255, 0xffff)) >> 8);
                        b7 = (byte)(((b3 == 0 || num6 + num3 <= num7) ? ((int)b3 * (int)b9 + (int)b7 * (int)b10) : System.Math.Min((int)b4 * (num6 + num3 - num7) / (int)b3 + (int)b3 * (int)b9 + (int)b7 * (int)b10 + 255, 0xffff)) >> 8);
                        // b8 is overwritten only after the three colour channels have used its old
                        // value.
                        b8 = (byte)((int)b4 + (int)b8 - ((int)b4 * (int)b8 + 255 >> 8));
                        lastManager[fontAvailable + 4 * i] = b5;
                        lastManager[fontAvailable + 4 * i + 1] = b6;
                        lastManager[fontAvailable + 4 * i + 2] = b7;
                        lastManager[fontAvailable + 4 * i + 3] = b8;
                    }
                }
            }
        }

        /// <summary>
        /// Byte destination with one packed int colour: the colour channels are unpacked once from
        /// bits 16–23, 8–15 and 0–7, and the alpha from bits 24–31 for each pixel.
        /// </summary>
        internal override void SortOptions(byte[] lastManager, int fontAvailable, int captionMap, int rootCaption, byte[] generatorLength, int captionEnabled)
        {
            byte b = (byte)(rootCaption >> 16 & 255);
            byte b2 = (byte)(rootCaption >> 8 & 255);
            byte b3 = (byte)(rootCaption & 255);
            for (int i = 0; i < captionMap; i++)
            {
                if (generatorLength[captionEnabled + i] != 0)
                {
                    byte b4 = (byte)(rootCaption >> 24 & 255);
                    if (generatorLength[captionEnabled + i] < byte.MaxValue)
                    {
                        b4 = (byte)(((int)b4 * (int)generatorLength[captionEnabled + i] + 255) >> 8);
                    }
                    if (b4 != 0)
                    {
                        byte b5 = lastManager[fontAvailable + 4 * i];
                        byte b6 = lastManager[fontAvailable + 4 * i + 1];
                        byte b7 = lastManager[fontAvailable + 4 * i + 2];
                        byte b8 = lastManager[fontAvailable + 4 * i + 3];
                        byte b9 = (byte)(255 - b8);
                        byte b10 = (byte)(255 - b4);
                        int num = (int)b5 * (int)b4;
                        int num2 = (int)b6 * (int)b4;
                        int num3 = (int)b7 * (int)b4;
                        int num4 = (int)b * (int)b8;
                        int num5 = (int)b2 * (int)b8;
                        int num6 = (int)b3 * (int)b8;
                        int num7 = (int)b4 * (int)b8;
                        b5 = (byte)(((b == 0 || num4 + num <= num7) ? ((int)b * (int)b9 + (int)b5 * (int)b10) : System.Math.Min((int)b4 * (num4 + num - num7) / (int)b + (int)b * (int)b9 + (int)b5 * (int)b10 + 255, 0xffff)) >> 8);
                        b6 = (byte)(((b2 == 0 || num5 + num2 <= num7) ? ((int)b2 * (int)b9 + (int)b6 * (int)b10) : System.Math.Min((int)b4 * (num5 + num2 - num7) / (int)b2 + (int)b2 * (int)b9 + (int)b6 * (int)b10 + 255, 0xffff)) >> 8);
                        b7 = (byte)(((b3 == 0 || num6 + num3 <= num7) ? ((int)b3 * (int)b9 + (int)b7 * (int)b10) : System.Math.Min((int)b4 * (num6 + num3 - num7) / (int)b3 + (int)b3 * (int)b9 + (int)b7 * (int)b10 + 255, 0xffff)) >> 8);
                        b8 = (byte)((int)b4 + (int)b8 - ((int)b4 * (int)b8 + 255 >> 8));
                        lastManager[fontAvailable + 4 * i] = b5;
                        lastManager[fontAvailable + 4 * i + 1] = b6;
                        lastManager[fontAvailable + 4 * i + 2] = b7;
                        lastManager[fontAvailable + 4 * i + 3] = b8;
                    }
                }
            }
        }

        /// <summary>
        /// Three-byte destination pixels have no alpha, so b is fixed at 255 and the destination
        /// counts as opaque. That makes b9 = 0, which drops the s*(255-da) term. The source is four
        /// bytes per pixel with alpha at +3, and only that alpha is scaled by the mask. The
        /// destination index is offset + 3*i.
        /// </summary>
        internal override void ConnectMenuItem(byte[] lastManager, int fontAvailable, int captionMap, byte[] rootCaption, int generatorLength, byte[] captionEnabled, int previousData)
        {
            byte b = byte.MaxValue;
            for (int i = 0; i < captionMap; i++)
            {
                if (captionEnabled[previousData + i] != 0)
                {
                    byte b2 = rootCaption[generatorLength + 4 * i];
                    byte b3 = rootCaption[generatorLength + 4 * i + 1];
                    byte b4 = rootCaption[generatorLength + 4 * i + 2];
                    byte b5 = rootCaption[generatorLength + 4 * i + 3];
                    if (captionEnabled[previousData + i] < byte.MaxValue)
                    {
                        b5 = (byte)(((int)b5 * (int)captionEnabled[previousData + i] + 255) >> 8);
                    }
                    // A source whose alpha is 0 after scaling leaves the three destination bytes
                    // unchanged.
                    if (b5 != 0)
                    {
                        byte b6 = lastManager[fontAvailable + 3 * i];
                        byte b7 = lastManager[fontAvailable + 3 * i + 1];
                        byte b8 = lastManager[fontAvailable + 3 * i + 2];
                        byte b9 = (byte)(255 - b);
                        byte b10 = (byte)(255 - b5);
                        int num = (int)b6 * (int)b5;
                        int num2 = (int)b7 * (int)b5;
                        int num3 = (int)b8 * (int)b5;
                        int num4 = (int)b2 * (int)b;
                        int num5 = (int)b3 * (int)b;
                        int num6 = (int)b4 * (int)b;
                        int num7 = (int)b5 * (int)b;
                        // With da fixed at 255, s = 0 makes num4 = 0 and num = d*sa <= 255*sa =
                        // num7, so the first branch is taken and b2 is never a divisor. Example:
                        // s=0, d=180, sa=128 gives 180*127 = 22860, >>8 = 89.
                        b6 = (byte)(((num4 + num <= num7) ? ((int)b2 * (int)b9 + (int)b6 * (int)b10) : ((int)b5 * (num4 + num - num7) / (int)b2 + (int)b2 * (int)b9 + (int)b6 * (int)b10 + 255)) >> 8);
                        b7 = (byte)(((num5 + num2 <= num7) ? ((int)b3 * (int)b9 + (int)b7 * (int)b10) : ((int)b5 * (num5 + num2 - num7) / (int)b3 + (int)b3 * (int)b9 + (int)b7 * (int)b10 + 255)) >> 8);
                        b8 = (byte)(((num6 + num3 <= num7) ? ((int)b4 * (int)b9 + (int)b8 * (int)b10) : ((int)b5 * (num6 + num3 - num7) / (int)b4 + (int)b4 * (int)b9 + (int)b8 * (int)b10 + 255)) >> 8);
                        // Only the three colour bytes are written, since there is no alpha byte to
                        // update.
                        lastManager[fontAvailable + 3 * i] = b6;
                        lastManager[fontAvailable + 3 * i + 1] = b7;
                        lastManager[fontAvailable + 3 * i + 2] = b8;
                    }
                }
            }
        }

        /// <summary>
        /// Single-colour form for three-byte pixels: here the mask scales all four channels of the
        /// colour, not only alpha. The colour is therefore unpacked again for each pixel.
        /// </summary>
        internal override void ConnectMenuItem(byte[] lastManager, int fontAvailable, int captionMap, int rootCaption, byte[] generatorLength, int captionEnabled)
        {
            byte b = byte.MaxValue;
            for (int i = 0; i < captionMap; i++)
            {
                if (generatorLength[captionEnabled + i] != 0)
                {
                    byte b2 = (byte)(rootCaption >> 16 & 255);
                    byte b3 = (byte)(rootCaption >> 8 & 255);
                    byte b4 = (byte)(rootCaption & 255);
                    byte b5 = (byte)(rootCaption >> 24 & 255);
                    if (generatorLength[captionEnabled + i] < byte.MaxValue)
                    {
                        b2 = (byte)(((int)b2 * (int)generatorLength[captionEnabled + i] + 255) >> 8);
                        b3 = (byte)(((int)b3 * (int)generatorLength[captionEnabled + i] + 255) >> 8);
                        b4 = (byte)(((int)b4 * (int)generatorLength[captionEnabled + i] + 255) >> 8);
                        b5 = (byte)(((int)b5 * (int)generatorLength[captionEnabled + i] + 255) >> 8);
                    }
                    if (b5 != 0)
                    {
                        byte b6 = lastManager[fontAvailable + 3 * i];
                        byte b7 = lastManager[fontAvailable + 3 * i + 1];
                        byte b8 = lastManager[fontAvailable + 3 * i + 2];
                        byte b9 = (byte)(255 - b);
                        byte b10 = (byte)(255 - b5);
                        int num = (int)b6 * (int)b5;
                        int num2 = (int)b7 * (int)b5;
                        int num3 = (int)b8 * (int)b5;
                        int num4 = (int)b2 * (int)b;
                        int num5 = (int)b3 * (int)b;
                        int num6 = (int)b4 * (int)b;
                        int num7 = (int)b5 * (int)b;
                        b6 = (byte)(((num4 + num <= num7) ? ((int)b2 * (int)b9 + (int)b6 * (int)b10) : ((int)b5 * (num4 + num - num7) / (int)b2 + (int)b2 * (int)b9 + (int)b6 * (int)b10 + 255)) >> 8);
                        b7 = (byte)(((num5 + num2 <= num7) ? ((int)b3 * (int)b9 + (int)b7 * (int)b10) : ((int)b5 * (num5 + num2 - num7) / (int)b3 + (int)b3 * (int)b9 + (int)b7 * (int)b10 + 255)) >> 8);
                        b8 = (byte)(((num6 + num3 <= num7) ? ((int)b4 * (int)b9 + (int)b8 * (int)b10) : ((int)b5 * (num6 + num3 - num7) / (int)b4 + (int)b4 * (int)b9 + (int)b8 * (int)b10 + 255)) >> 8);
                        lastManager[fontAvailable + 3 * i] = b6;
                        lastManager[fontAvailable + 3 * i + 1] = b7;
                        lastManager[fontAvailable + 3 * i + 2] = b8;
                    }
                }
            }
        }

        /// <summary>
        /// One-byte destination, a single value treated as opaque through b = 255. The source has
        /// two bytes per pixel, value at +0 and alpha at +1, and only its alpha is scaled by the
        /// mask.
        /// </summary>
        internal override void HideLine(byte[] lastManager, int fontAvailable, int captionMap, byte[] rootCaption, int generatorLength, byte[] captionEnabled, int previousData)
        {
            byte b = byte.MaxValue;
            for (int i = 0; i < captionMap; i++)
            {
                if (captionEnabled[previousData + i] != 0)
                {
                    byte b2 = rootCaption[generatorLength + 2 * i];
                    byte b3 = rootCaption[generatorLength + 2 * i + 1];
                    if (captionEnabled[previousData + i] < byte.MaxValue)
                    {
                        b3 = (byte)(((int)b3 * (int)captionEnabled[previousData + i] + 255) >> 8);
                    }
                    if (b3 != 0)
                    {
                        byte b4 = lastManager[fontAvailable + i];
                        byte b5 = (byte)(255 - b);
                        byte b6 = (byte)(255 - b3);
                        int num = (int)b4 * (int)b3;
                        int num2 = (int)b2 * (int)b;
                        int num3 = (int)b3 * (int)b;
                        // Same two-case rule on one channel. Because da is fixed at 255, a zero
                        // source value always takes the first branch, so b2 is never a zero
                        // divisor.
                        b4 = (byte)(((num2 + num <= num3) ? ((int)b2 * (int)b5 + (int)b4 * (int)b6) : ((int)b3 * (num2 + num - num3) / (int)b2 + (int)b2 * (int)b5 + (int)b4 * (int)b6 + 255)) >> 8);
                        lastManager[fontAvailable + i] = b4;
                    }
                }
            }
        }

        /// <summary>
        /// Single-colour form: the value comes from bits 0–7 of rootCaption and is read once. The
        /// alpha comes from bits 8–15 and is re-read for each pixel before the mask scaling.
        /// </summary>
        internal override void HideLine(byte[] lastManager, int fontAvailable, int captionMap, int rootCaption, byte[] generatorLength, int captionEnabled)
        {
            byte b = byte.MaxValue;
            byte b3 = (byte)(rootCaption & 255);
            for (int i = 0; i < captionMap; i++)
            {
                if (generatorLength[captionEnabled + i] != 0)
                {
                    byte b2 = (byte)(rootCaption >> 8 & 255);
                    if (generatorLength[captionEnabled + i] < byte.MaxValue)
                    {
                        b2 = (byte)(((int)b2 * (int)generatorLength[captionEnabled + i] + 255) >> 8);
                    }
                    if (b2 != 0)
                    {
                        byte b4 = lastManager[fontAvailable + i];
                        byte b5 = (byte)(255 - b);
                        byte b6 = (byte)(255 - b2);
                        int num = (int)b4 * (int)b2;
                        int num2 = (int)b3 * (int)b;
                        int num3 = (int)b2 * (int)b;
                        b4 = (byte)(((num2 + num <= num3) ? ((int)b3 * (int)b5 + (int)b4 * (int)b6) : ((int)b2 * (num2 + num - num3) / (int)b3 + (int)b3 * (int)b5 + (int)b4 * (int)b6 + 255)) >> 8);
                        lastManager[fontAvailable + i] = b4;
                    }
                }
            }
        }

        /// <summary>
        /// Two-byte value-plus-alpha pixels on both sides, value at +0 and alpha at +1, so pixel i
        /// starts at offset + 2*i. Only the source alpha b2 is scaled by the mask.
        /// </summary>
        internal override void EnableTemplate(byte[] lastManager, int fontAvailable, int captionMap, byte[] rootCaption, int generatorLength, byte[] captionEnabled, int previousData)
        {
            for (int i = 0; i < captionMap; i++)
            {
                if (captionEnabled[previousData + i] != 0)
                {
                    byte b = rootCaption[generatorLength + 2 * i];
                    byte b2 = rootCaption[generatorLength + 2 * i + 1];
                    if (captionEnabled[previousData + i] < byte.MaxValue)
                    {
                        b2 = (byte)(((int)b2 * (int)captionEnabled[previousData + i] + 255) >> 8);
                    }
                    if (b2 != 0)
                    {
                        byte b3 = lastManager[fontAvailable + 2 * i];
                        byte b4 = lastManager[fontAvailable + 2 * i + 1];
                        byte b5 = (byte)(255 - b4);
                        byte b6 = (byte)(255 - b2);
                        int num = (int)b3 * (int)b2;
                        int num2 = (int)b * (int)b4;
                        int num3 = (int)b2 * (int)b4;
                        // The destination alpha b4 can be below 255 here, so s = 0 does not force
                        // the first branch. The b == 0 test is what keeps the division by b away
                        // from zero, and the 0xffff cap holds the result within a byte after the
                        // shift.
                        b3 = (byte)(((b == 0 || num2 + num <= num3) ? ((int)b * (int)b5 + (int)b3 * (int)b6) : System.Math.Min((int)b2 * (num2 + num - num3) / (int)b + (int)b * (int)b5 + (int)b3 * (int)b6 + 255, 0xffff)) >> 8);
                        // Alpha union, written after the value line has used the old alpha. For
                        // example, sa=128 and da=128 give 256 - ((16384+255)>>8) = 256 - 64 = 192.
                        b4 = (byte)((int)b2 + (int)b4 - ((int)b2 * (int)b4 + 255 >> 8));
                        lastManager[fontAvailable + 2 * i] = b3;
                        lastManager[fontAvailable + 2 * i + 1] = b4;
                    }
                }
            }
        }

        /// <summary>
        /// Single-colour form: the value comes from bits 0–7 and is read once. The alpha comes from
        /// bits 8–15 and is re-read for each pixel because the mask scaling changes it.
        /// </summary>
        internal override void EnableTemplate(byte[] lastManager, int fontAvailable, int captionMap, int rootCaption, byte[] generatorLength, int captionEnabled)
        {
            byte b3 = (byte)(rootCaption & 255);
            for (int i = 0; i < captionMap; i++)
            {
                if (generatorLength[captionEnabled + i] != 0)
                {
                    byte b2 = (byte)(rootCaption >> 8 & 255);
                    if (generatorLength[captionEnabled + i] < byte.MaxValue)
                    {
                        b2 = (byte)(((int)b2 * (int)generatorLength[captionEnabled + i] + 255) >> 8);
                    }
                    if (b2 != 0)
                    {
                        byte b4 = lastManager[fontAvailable + 2 * i];
                        byte b5 = lastManager[fontAvailable + 2 * i + 1];
                        byte b6 = (byte)(255 - b5);
                        byte b7 = (byte)(255 - b2);
                        int num = (int)b4 * (int)b2;
                        int num2 = (int)b3 * (int)b5;
                        int num3 = (int)b2 * (int)b5;
                        b4 = (byte)(((b3 == 0 || num2 + num <= num3) ? ((int)b3 * (int)b6 + (int)b4 * (int)b7) : System.Math.Min((int)b2 * (num2 + num - num3) / (int)b3 + (int)b3 * (int)b6 + (int)b4 * (int)b7 + 255, 0xffff)) >> 8);
                        b5 = (byte)((int)b2 + (int)b5 - ((int)b2 * (int)b5 + 255 >> 8));
                        lastManager[fontAvailable + 2 * i] = b4;
                        lastManager[fontAvailable + 2 * i + 1] = b5;
                    }
                }
            }
        }
    }
}
