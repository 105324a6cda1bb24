/*
 * Blends a run of pixels from a source into a destination buffer under an 8-bit coverage mask. The
 * source is either another pixel run or one packed colour. Each colour channel is combined as
 * source plus destination minus twice the smaller of source times destination alpha and
 * destination times source alpha. The four SortOptions overloads cover packed 32-bit int pixels
 * and four-byte pixels in byte arrays, each with a per-pixel source or a single colour. Every
 * overload walks captionMap pixels from the given offsets and skips pixels whose mask byte is 0.
 * It scales the source by the mask when the mask is below 255, and writes back only when the
 * scaled source alpha is non-zero.
 */
using System;
using System.Linq;

namespace MivaFen.Render.Xamarin.Android
{
    /// <summary>
    /// Overrides the SortOptions overloads of MethodSettings and keeps no fields, so nothing
    /// carries over from one call to the next.
    /// </summary>
    internal class OutlineResolver : MethodSettings
    {
        public OutlineResolver()
        {
        }

        /// <summary>
        /// Int-pixel form: lastManager and rootCaption hold one pixel per int, with alpha in bits
        /// 24–31 and the three colour channels below it. fontAvailable, generatorLength and
        /// previousData are the start indexes into destination, source and mask, and captionMap is
        /// the pixel count. Every index from each offset up to offset + captionMap - 1 must exist,
        /// or the array access throws.
        /// </summary>
        internal override void SortOptions(int[] lastManager, int fontAvailable, int captionMap, int[] rootCaption, int generatorLength, byte[] captionEnabled, int previousData)
        {
            for (int i = 0; i < captionMap; i++)
            {
                // A mask byte of 0 means no coverage, so the pixel is left as it is and the source
                // is not read.
                if (captionEnabled[previousData + i] != 0)
                {
                    // Unpack the source into alpha (b) and the three colour channels b2..b4.
                    byte b = (byte)(rootCaption[generatorLength + i] >> 24 & 255);
                    byte b2 = (byte)(rootCaption[generatorLength + i] >> 16 & 255);
                    byte b3 = (byte)(rootCaption[generatorLength + i] >> 8 & 255);
                    byte b4 = (byte)(rootCaption[generatorLength + i] & 255);
                    // At full coverage (255) the source is used unchanged. Otherwise every
                    // channel, alpha included, is scaled by mask/255 using (x*m+255)>>8, so colour
                    // and alpha keep their proportion; e.g. channel 200 at mask 128 gives
                    // (25600+255)>>8 = 100.
                    if (captionEnabled[previousData + i] < byte.MaxValue)
                    {
                        b2 = (byte)(((int)b2 * (int)captionEnabled[previousData + i] + 255) >> 8);
                        b3 = (byte)(((int)b3 * (int)captionEnabled[previousData + i] + 255) >> 8);
                        b4 = (byte)(((int)b4 * (int)captionEnabled[previousData + i] + 255) >> 8);
                        b = (byte)(((int)b * (int)captionEnabled[previousData + i] + 255) >> 8);
                    }
                    // A source that ends up fully transparent would leave the destination
                    // unchanged, so the read-modify-write is skipped.
                    if (b != 0)
                    {
                        byte b5 = (byte)(lastManager[fontAvailable + i] >> 24 & 255);
                        byte b6 = (byte)(lastManager[fontAvailable + i] >> 16 & 255);
                        byte b7 = (byte)(lastManager[fontAvailable + i] >> 8 & 255);
                        byte b8 = (byte)(lastManager[fontAvailable + i] & 255);
                        // Each destination colour channel becomes s + d - ((2*min(s*da, d*sa) +
                        // 255) >> 8), because the shift binds after the addition. Example: s=200,
                        // sa=128, d=100, da=255 gives min(51000, 12800) = 12800 and (25600+255)>>8
                        // = 100, so 200+100-100 = 200.
                        b6 = (byte)((int)b2 + (int)b6 - (2 * Math.Min((int)b2 * (int)b5, (int)b6 * (int)b) + 255 >> 8));
                        b7 = (byte)((int)b3 + (int)b7 - (2 * Math.Min((int)b3 * (int)b5, (int)b7 * (int)b) + 255 >> 8));
                        b8 = (byte)((int)b4 + (int)b8 - (2 * Math.Min((int)b4 * (int)b5, (int)b8 * (int)b) + 255 >> 8));
                        // Alpha is combined as sa + da - sa*da/255 with round-up; in the example
                        // 128+255-((32640+255)>>8) = 383-128 = 255. It is computed after the
                        // colour lines because those still read the old destination alpha in b5.
                        b5 = (byte)((int)b + (int)b5 - ((int)b * (int)b5 + 255 >> 8));
                        // Repack in the same bit layout the pixel was read from.
                        lastManager[fontAvailable + i] = ((int)b5 << 24) + ((int)b6 << 16) + ((int)b7 << 8) + (int)b8;
                    }
                }
            }
        }

        /// <summary>
        /// Single-colour form: rootCaption is one packed colour applied to every pixel, and
        /// generatorLength/captionEnabled are the mask array and its start index. The colour is
        /// unpacked again inside the loop because the coverage scaling overwrites the locals for
        /// each pixel.
        /// </summary>
        internal override void SortOptions(int[] lastManager, int fontAvailable, int captionMap, int rootCaption, byte[] generatorLength, int captionEnabled)
        {
            for (int i = 0; i < captionMap; i++)
            {
                if (generatorLength[captionEnabled + i] != 0)
                {
                    byte b = (byte)(rootCaption >> 24 & 255);
                    byte b2 = (byte)(rootCaption >> 16 & 255);
                    byte b3 = (byte)(rootCaption >> 8 & 255);
                    byte b4 = (byte)(rootCaption & 255);
                    if (generatorLength[captionEnabled + i] < byte.MaxValue)
                    {
                        b2 = (byte)(((int)b2 * (int)generatorLength[captionEnabled + i] + 255) >> 8);
                        b3 = (byte)(((int)b3 * (int)generatorLength[captionEnabled + i] + 255) >> 8);
                        b4 = (byte)(((int)b4 * (int)generatorLength[captionEnabled + i] + 255) >> 8);
                        b = (byte)(((int)b * (int)generatorLength[captionEnabled + i] + 255) >> 8);
                    }
                    if (b != 0)
                    {
                        byte b5 = (byte)(lastManager[fontAvailable + i] >> 24 & 255);
                        byte b6 = (byte)(lastManager[fontAvailable + i] >> 16 & 255);
                        byte b7 = (byte)(lastManager[fontAvailable + i] >> 8 & 255);
                        byte b8 = (byte)(lastManager[fontAvailable + i] & 255);
                        b6 = (byte)((int)b2 + (int)b6 - (2 * Math.Min((int)b2 * (int)b5, (int)b6 * (int)b) + 255 >> 8));
                        b7 = (byte)((int)b3 + (int)b7 - (2 * Math.Min((int)b3 * (int)b5, (int)b7 * (int)b) + 255 >> 8));
                        b8 = (byte)((int)b4 + (int)b8 - (2 * Math.Min((int)b4 * (int)b5, (int)b8 * (int)b) + 255 >> 8));
                        b5 = (byte)((int)b + (int)b5 - ((int)b * (int)b5 + 255 >> 8));
                        lastManager[fontAvailable + i] = ((int)b5 << 24) + ((int)b6 << 16) + ((int)b7 << 8) + (int)b8;
                    }
                }
            }
        }

        /// <summary>
        /// Byte-pixel form: each pixel takes four bytes, with colour channels at +0, +1, +2 and
        /// alpha at +3, so pixel i starts at offset + 4*i. The mask still has one byte per pixel.
        /// </summary>
        internal override void SortOptions(byte[] lastManager, int fontAvailable, int captionMap, byte[] rootCaption, int generatorLength, byte[] captionEnabled, int previousData)
        {
            for (int i = 0; i < captionMap; i++)
            {
                if (captionEnabled[previousData + i] != 0)
                {
                    byte b = rootCaption[generatorLength + 4 * i + 3];
                    byte b2 = rootCaption[generatorLength + 4 * i];
                    byte b3 = rootCaption[generatorLength + 4 * i + 1];
                    byte b4 = rootCaption[generatorLength + 4 * i + 2];
                    if (captionEnabled[previousData + i] < byte.MaxValue)
                    {
                        b2 = (byte)(((int)b2 * (int)captionEnabled[previousData + i] + 255) >> 8);
                        b3 = (byte)(((int)b3 * (int)captionEnabled[previousData + i] + 255) >> 8);
                        b4 = (byte)(((int)b4 * (int)captionEnabled[previousData + i] + 255) >> 8);
                        b = (byte)(((int)b * (int)captionEnabled[previousData + i] + 255) >> 8);
                    }
                    if (b != 0)
                    {
                        // The destination is read in the same channel order. b5 keeps the old
                        // alpha until all three colour channels have been computed.
                        byte b5 = lastManager[fontAvailable + 4 * i + 3];
                        byte b6 = lastManager[fontAvailable + 4 * i];
                        byte b7 = lastManager[fontAvailable + 4 * i + 1];
                        byte b8 = lastManager[fontAvailable + 4 * i + 2];
                        b6 = (byte)((int)b2 + (int)b6 - (2 * Math.Min((int)b2 * (int)b5, (int)b6 * (int)b) + 255 >> 8));
                        b7 = (byte)((int)b3 + (int)b7 - (2 * Math.Min((int)b3 * (int)b5, (int)b7 * (int)b) + 255 >> 8));
                        b8 = (byte)((int)b4 + (int)b8 - (2 * Math.Min((int)b4 * (int)b5, (int)b8 * (int)b) + 255 >> 8));
                        b5 = (byte)((int)b + (int)b5 - ((int)b * (int)b5 + 255 >> 8));
                        // The results are written back in the order they were read, alpha last.
                        lastManager[fontAvailable + 4 * i] = b6;
                        lastManager[fontAvailable + 4 * i + 1] = b7;
                        lastManager[fontAvailable + 4 * i + 2] = b8;
                        lastManager[fontAvailable + 4 * i + 3] = b5;
                    }
                }
            }
        }

        /// <summary>
        /// Byte destination with one packed int colour: the colour is unpacked from the int layout
        /// (alpha in the high byte), while the destination uses the four-byte layout with alpha at
        /// +3.
        /// </summary>
        internal override void SortOptions(byte[] lastManager, int fontAvailable, int captionMap, int rootCaption, byte[] generatorLength, int captionEnabled)
        {
            for (int i = 0; i < captionMap; i++)
            {
                if (generatorLength[captionEnabled + i] != 0)
                {
                    byte b = (byte)(rootCaption >> 24 & 255);
                    byte b2 = (byte)(rootCaption >> 16 & 255);
                    byte b3 = (byte)(rootCaption >> 8 & 255);
                    byte b4 = (byte)(rootCaption & 255);
                    if (generatorLength[captionEnabled + i] < byte.MaxValue)
                    {
                        b2 = (byte)(((int)b2 * (int)generatorLength[captionEnabled + i] + 255) >> 8);
                        b3 = (byte)(((int)b3 * (int)generatorLength[captionEnabled + i] + 255) >> 8);
                        b4 = (byte)(((int)b4 * (int)generatorLength[captionEnabled + i] + 255) >> 8);
                        b = (byte)(((int)b * (int)generatorLength[captionEnabled + i] + 255) >> 8);
                    }
                    if (b != 0)
                    {
                        byte b5 = lastManager[fontAvailable + 4 * i + 3];
                        byte b6 = lastManager[fontAvailable + 4 * i];
                        byte b7 = lastManager[fontAvailable + 4 * i + 1];
                        byte b8 = lastManager[fontAvailable + 4 * i + 2];
                        b6 = (byte)((int)b2 + (int)b6 - (2 * Math.Min((int)b2 * (int)b5, (int)b6 * (int)b) + 255 >> 8));
                        b7 = (byte)((int)b3 + (int)b7 - (2 * Math.Min((int)b3 * (int)b5, (int)b7 * (int)b) + 255 >> 8));
                        b8 = (byte)((int)b4 + (int)b8 - (2 * Math.Min((int)b4 * (int)b5, (int)b8 * (int)b) + 255 >> 8));
                        b5 = (byte)((int)b + (int)b5 - ((int)b * (int)b5 + 255 >> 8));
                        lastManager[fontAvailable + 4 * i] = b6;
                        lastManager[fontAvailable + 4 * i + 1] = b7;
                        lastManager[fontAvailable + 4 * i + 2] = b8;
                        lastManager[fontAvailable + 4 * i + 3] = b5;
                    }
                }
            }
        }
    }
}
