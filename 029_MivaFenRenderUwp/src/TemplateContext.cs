/*
 * Blends spans with an exclusion-style rule in integer arithmetic. Wherever the masked source
 * alpha is nonzero, each colour channel becomes roughly s + d − 2·s·d/255 and alpha becomes the
 * union sa + da − sa·da/255. The mask premultiplies every source channel, alpha included, using
 * the (x·m + 255) >> 8 estimate, and pixels with a zero mask or zero source alpha are left as they
 * are. The four overrides differ only in layout (packed ARGB ints or 4-byte R, G, B, A) and in
 * whether the source is a buffer or a single colour. The grey and RGB layouts keep the base class
 * behaviour.
 */
namespace MivaFen.Render.Uwp
{
    internal class TemplateContext : ConfigInfo
    {
        /// <summary>
        /// Int pixels are packed ARGB with alpha in bits 24–31. The mask test runs first, so fully
        /// masked-out pixels are never unpacked.
        /// </summary>
        internal override void ExitDatabase(int[] destination, int destinationOffset, int count, int[] source, int sourceOffset, byte[] mask, int maskOffset)
        {
            byte dstAlpha;
            byte dstRed;
            byte srcAlpha;
            byte dstBlue;
            byte srcRed;
            byte dstGreen;
            byte srcBlue;
            byte srcGreen;
            for (int i = 0; i < count; i++)
            {
                if (mask[maskOffset + i] != 0)
                {
                    srcAlpha = (byte)((source[sourceOffset + i] >> 24) & 255);
                    srcRed = (byte)((source[sourceOffset + i] >> 16) & 255);
                    srcGreen = (byte)((source[sourceOffset + i] >> 8) & 255);
                    srcBlue = (byte)(source[sourceOffset + i] & 255);
                    // At mask 255 the estimate returns x unchanged: (255x + 255) >> 8 = x for
                    // every byte x (x = 255 gives 65280 >> 8 = 255). Skipping the scaling there
                    // therefore changes no result.
                    if (mask[maskOffset + i] < 255)
                    {
                        srcRed = (byte)((srcRed * mask[maskOffset + i] + 255) >> 8);
                        srcGreen = (byte)((srcGreen * mask[maskOffset + i] + 255) >> 8);
                        srcBlue = (byte)((srcBlue * mask[maskOffset + i] + 255) >> 8);
                        srcAlpha = (byte)((srcAlpha * mask[maskOffset + i] + 255) >> 8);
                    }
                    // Because mask is at least 1 here, (x·m + 255) >> 8 is at least 1 for any
                    // nonzero x. srcAlpha is therefore zero only when the source alpha itself is
                    // zero.
                    if (srcAlpha != 0)
                    {
                        dstAlpha = (byte)((destination[destinationOffset + i] >> 24) & 255);
                        dstRed = (byte)((destination[destinationOffset + i] >> 16) & 255);
                        dstGreen = (byte)((destination[destinationOffset + i] >> 8) & 255);
                        dstBlue = (byte)(destination[destinationOffset + i] & 255);
                        byte invDstAlpha = (byte)(255 - dstAlpha);
                        byte invSrcAlpha = (byte)(255 - srcAlpha);
                        // The alpha terms cancel: s·da + s·(255 − da) is 255·s, and likewise for
                        // d. The sum is therefore 255·s + 255·d − 2·s·d + 255, which stays within
                        // 0..65280 and shifts back to a byte. Example: s = d = 128 gives 32640 +
                        // 32640 − 32768 + 255 = 32767, and >> 8 gives 127; s = d = 255 gives 255
                        // >> 8 = 0.
                        dstRed = (byte)((srcRed * dstAlpha + dstRed * srcAlpha - 2 * srcRed * dstRed + srcRed * invDstAlpha + dstRed * invSrcAlpha + 255) >> 8);
                        dstGreen = (byte)((srcGreen * dstAlpha + dstGreen * srcAlpha - 2 * srcGreen * dstGreen + srcGreen * invDstAlpha + dstGreen * invSrcAlpha + 255) >> 8);
                        dstBlue = (byte)((srcBlue * dstAlpha + dstBlue * srcAlpha - 2 * srcBlue * dstBlue + srcBlue * invDstAlpha + dstBlue * invSrcAlpha + 255) >> 8);
                        // Union alpha with the shift estimate for the product: sa = da = 128 gives
                        // 256 − ((16384 + 255) >> 8) = 256 − 64 = 192.
                        dstAlpha = (byte)(srcAlpha + dstAlpha - ((srcAlpha * dstAlpha + 255) >> 8));
                        destination[destinationOffset + i] = (dstAlpha << 24) + (dstRed << 16) + (dstGreen << 8) + dstBlue;
                    }
                }
            }
        }

        /// <summary>
        /// Same rule with the source taken from a packed ARGB colour. The channels are re-extracted
        /// inside the loop because the mask scaling overwrites them for the current pixel, and the
        /// next pixel needs the unscaled values.
        /// </summary>
        internal override void ExitDatabase(int[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
        {
            byte dstAlpha;
            byte dstRed;
            byte srcAlpha;
            byte dstBlue;
            byte srcRed;
            byte dstGreen;
            byte srcBlue;
            byte srcGreen;
            for (int i = 0; i < count; i++)
            {
                if (mask[maskOffset + i] != 0)
                {
                    srcAlpha = (byte)((color >> 24) & 255);
                    srcRed = (byte)((color >> 16) & 255);
                    srcGreen = (byte)((color >> 8) & 255);
                    srcBlue = (byte)(color & 255);
                    if (mask[maskOffset + i] < 255)
                    {
                        srcRed = (byte)((srcRed * mask[maskOffset + i] + 255) >> 8);
                        srcGreen = (byte)((srcGreen * mask[maskOffset + i] + 255) >> 8);
                        srcBlue = (byte)((srcBlue * mask[maskOffset + i] + 255) >> 8);
                        srcAlpha = (byte)((srcAlpha * mask[maskOffset + i] + 255) >> 8);
                    }
                    if (srcAlpha != 0)
                    {
                        dstAlpha = (byte)((destination[destinationOffset + i] >> 24) & 255);
                        dstRed = (byte)((destination[destinationOffset + i] >> 16) & 255);
                        dstGreen = (byte)((destination[destinationOffset + i] >> 8) & 255);
                        dstBlue = (byte)(destination[destinationOffset + i] & 255);
                        byte invDstAlpha = (byte)(255 - dstAlpha);
                        byte invSrcAlpha = (byte)(255 - srcAlpha);
                        dstRed = (byte)((srcRed * dstAlpha + dstRed * srcAlpha - 2 * srcRed * dstRed + srcRed * invDstAlpha + dstRed * invSrcAlpha + 255) >> 8);
                        dstGreen = (byte)((srcGreen * dstAlpha + dstGreen * srcAlpha - 2 * srcGreen * dstGreen + srcGreen * invDstAlpha + dstGreen * invSrcAlpha + 255) >> 8);
                        dstBlue = (byte)((srcBlue * dstAlpha + dstBlue * srcAlpha - 2 * srcBlue * dstBlue + srcBlue * invDstAlpha + dstBlue * invSrcAlpha + 255) >> 8);
                        dstAlpha = (byte)(srcAlpha + dstAlpha - ((srcAlpha * dstAlpha + 255) >> 8));
                        destination[destinationOffset + i] = (dstAlpha << 24) + (dstRed << 16) + (dstGreen << 8) + dstBlue;
                    }
                }
            }
        }

        /// <summary>
        /// Both buffers hold 4 bytes per pixel in R, G, B, A order, indexed by 4·i while the mask
        /// uses i. Apart from the layout, the arithmetic matches the int[] overloads step for step.
        /// </summary>
        internal override void ExitDatabase(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
        {
            byte dstAlpha;
            byte dstRed;
            byte srcAlpha;
            byte dstBlue;
            byte srcRed;
            byte dstGreen;
            byte srcBlue;
            byte srcGreen;
            int i = 0;
            for (; i < count; i++)
            {
                if (mask[maskOffset + i] != 0)
                {
                    srcRed = source[sourceOffset + (4 * i)];
                    srcGreen = source[sourceOffset + (4 * i) + 1];
                    srcBlue = source[sourceOffset + (4 * i) + 2];
                    srcAlpha = source[sourceOffset + (4 * i) + 3];
                    if (mask[maskOffset + i] < 255)
                    {
                        srcRed = (byte)((srcRed * mask[maskOffset + i] + 255) >> 8);
                        srcGreen = (byte)((srcGreen * mask[maskOffset + i] + 255) >> 8);
                        srcBlue = (byte)((srcBlue * mask[maskOffset + i] + 255) >> 8);
                        srcAlpha = (byte)((srcAlpha * mask[maskOffset + i] + 255) >> 8);
                    }
                    if (srcAlpha != 0)
                    {
                        dstRed = destination[destinationOffset + (4 * i)];
                        dstGreen = destination[destinationOffset + (4 * i) + 1];
                        dstBlue = destination[destinationOffset + (4 * i) + 2];
                        dstAlpha = destination[destinationOffset + (4 * i) + 3];
                        byte invDstAlpha = (byte)(255 - dstAlpha);
                        byte invSrcAlpha = (byte)(255 - srcAlpha);
                        dstRed = (byte)((srcRed * dstAlpha + dstRed * srcAlpha - 2 * srcRed * dstRed + srcRed * invDstAlpha + dstRed * invSrcAlpha + 255) >> 8);
                        dstGreen = (byte)((srcGreen * dstAlpha + dstGreen * srcAlpha - 2 * srcGreen * dstGreen + srcGreen * invDstAlpha + dstGreen * invSrcAlpha + 255) >> 8);
                        dstBlue = (byte)((srcBlue * dstAlpha + dstBlue * srcAlpha - 2 * srcBlue * dstBlue + srcBlue * invDstAlpha + dstBlue * invSrcAlpha + 255) >> 8);
                        dstAlpha = (byte)(srcAlpha + dstAlpha - ((srcAlpha * dstAlpha + 255) >> 8));
                        destination[destinationOffset + (4 * i)] = dstRed;
                        destination[destinationOffset + (4 * i) + 1] = dstGreen;
                        destination[destinationOffset + (4 * i) + 2] = dstBlue;
                        destination[destinationOffset + (4 * i) + 3] = dstAlpha;
                    }
                }
            }
        }

        /// <summary>
        /// Single-colour source over a 4-byte R, G, B, A destination. Each pixel restarts from
        /// color, since otherwise the masked values from the previous pixel would carry over and
        /// shrink with every partial mask.
        /// </summary>
        internal override void ExitDatabase(byte[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
        {
            byte dstAlpha;
            byte dstRed;
            byte srcAlpha;
            byte dstBlue;
            byte srcRed;
            byte dstGreen;
            byte srcBlue;
            byte srcGreen;
            for (int i = 0; i < count; i++)
            {
                if (mask[maskOffset + i] != 0)
                {
                    srcAlpha = (byte)((color >> 24) & 255);
                    srcRed = (byte)((color >> 16) & 255);
                    srcGreen = (byte)((color >> 8) & 255);
                    srcBlue = (byte)(color & 255);
                    if (mask[maskOffset + i] < 255)
                    {
                        srcRed = (byte)((srcRed * mask[maskOffset + i] + 255) >> 8);
                        srcGreen = (byte)((srcGreen * mask[maskOffset + i] + 255) >> 8);
                        srcBlue = (byte)((srcBlue * mask[maskOffset + i] + 255) >> 8);
                        srcAlpha = (byte)((srcAlpha * mask[maskOffset + i] + 255) >> 8);
                    }
                    if (srcAlpha != 0)
                    {
                        dstRed = destination[destinationOffset + (4 * i)];
                        dstGreen = destination[destinationOffset + (4 * i) + 1];
                        dstBlue = destination[destinationOffset + (4 * i) + 2];
                        dstAlpha = destination[destinationOffset + (4 * i) + 3];
                        byte invDstAlpha = (byte)(255 - dstAlpha);
                        byte invSrcAlpha = (byte)(255 - srcAlpha);
                        dstRed = (byte)((srcRed * dstAlpha + dstRed * srcAlpha - 2 * srcRed * dstRed + srcRed * invDstAlpha + dstRed * invSrcAlpha + 255) >> 8);
                        dstGreen = (byte)((srcGreen * dstAlpha + dstGreen * srcAlpha - 2 * srcGreen * dstGreen + srcGreen * invDstAlpha + dstGreen * invSrcAlpha + 255) >> 8);
                        dstBlue = (byte)((srcBlue * dstAlpha + dstBlue * srcAlpha - 2 * srcBlue * dstBlue + srcBlue * invDstAlpha + dstBlue * invSrcAlpha + 255) >> 8);
                        dstAlpha = (byte)(srcAlpha + dstAlpha - ((srcAlpha * dstAlpha + 255) >> 8));
                        destination[destinationOffset + (4 * i)] = dstRed;
                        destination[destinationOffset + (4 * i) + 1] = dstGreen;
                        destination[destinationOffset + (4 * i) + 2] = dstBlue;
                        destination[destinationOffset + (4 * i) + 3] = dstAlpha;
                    }
                }
            }
        }
    }
}
