/*
 * Blends spans of pixels into a destination buffer through an 8-bit coverage mask with one byte
 * per pixel. It uses the multiply compositing rule cs·cb + cs·(1−ab) + cb·(1−as) on premultiplied
 * channels. Each override pairs one destination layout with either a source buffer that carries
 * straight alpha or a single packed color. The destination layouts are packed 32-bit ARGB
 * integers, four-byte RGBA, three-byte opaque RGB, one-byte opaque gray, or two-byte gray plus
 * alpha. Every method walks the span once: it scales source alpha by the mask, premultiplies,
 * blends, and, where the destination keeps alpha, un-premultiplies to straight color before
 * writing.
 */
namespace MivaFen.Render.Uwp
{
    using System;
    /// <summary>
    /// Holds no fields, so each override depends only on its arguments. In every method, count is a
    /// number of pixels rather than array elements or bytes, and the mask is indexed once per
    /// pixel.
    /// </summary>
    internal class AssistantContext : PageSite
    {
        public AssistantContext()
        {
        }
        
        /// <summary>
        /// Blends packed ARGB source integers onto packed ARGB destination integers, with alpha in
        /// bits 24–31, red in 16–23, green in 8–15 and blue in 0–7. Both offsets count whole
        /// integers. A pixel whose mask byte is zero, or whose masked source alpha is zero, is left
        /// exactly as it was.
        /// </summary>
        internal override void DisableNode(System.Int32[] destination, System.Int32 destinationOffset, System.Int32 count, System.Int32[] source, System.Int32 sourceOffset, System.Byte[] mask, System.Int32 maskOffset)
        {
            {
                System.Byte dstAlpha;
                System.Byte dstRed;
                System.Byte dstGreen;
                System.Byte dstBlue;
                System.Byte dstRedPm;
                System.Byte dstGreenPm;
                System.Byte dstBluePm;
                byte srcAlpha;
                byte srcRed;
                byte srcGreen;
                byte srcBlue;
                byte srcRedPm;
                byte srcGreenPm;
                byte srcBluePm;
                // A count of zero or less runs no iterations and changes nothing. An index past an
                // array's end throws IndexOutOfRangeException partway through the span, and any
                // pixels before it have already been written.
                System.Int32 index = 0;
                for (; index < count; index++)
                {
                    // A zero mask byte means no coverage, so the pixel is skipped before its
                    // source is even read.
                    if (mask[maskOffset + index] != 0)
                    {
                        // Shifting and masking with 255 splits the integer into bytes. For a
                        // negative integer (alpha 128 or more) the arithmetic shift fills the high
                        // bits with ones, and the & 255 discards them.
                        srcAlpha = (System.Byte)(source[sourceOffset + index] >> 24 & 255);
                        srcRed = (System.Byte)(source[sourceOffset + index] >> 16 & 255);
                        srcGreen = (System.Byte)(source[sourceOffset + index] >> 8 & 255);
                        srcBlue = (System.Byte)(source[sourceOffset + index] & 255);
                        // Partial coverage scales alpha by mask/255 using (a·m + 255) >> 8 as an
                        // integer approximation. Full coverage (255) skips this step, so alpha
                        // stays exact. Example: alpha 200 with mask 128 gives (25600 + 255) >> 8 =
                        // 100.
                        if (mask[maskOffset + index] < 255)
                        {
                            srcAlpha = (System.Byte)(srcAlpha * mask[maskOffset + index] + 255 >> 8);
                        }
                        // Masked alpha is zero only when the source alpha itself is zero, because
                        // any nonzero alpha times a nonzero mask gives at least (1 + 255) >> 8 =
                        // 1. Such pixels leave the destination untouched.
                        if (srcAlpha != 0)
                        {
                            // Premultiplies with the same (x·a + 255) >> 8 rounding, which maps 0
                            // to 0 and 255·255 to 255 exactly. For example, red 255 at alpha 128
                            // gives (32640 + 255) >> 8 = 128.
                            srcRedPm = (System.Byte)(srcRed * srcAlpha + 255 >> 8);
                            srcGreenPm = (System.Byte)(srcGreen * srcAlpha + 255 >> 8);
                            srcBluePm = (System.Byte)(srcBlue * srcAlpha + 255 >> 8);
                            // The destination is read only after the source passes both checks, so
                            // skipped pixels never touch it.
                            dstAlpha = (System.Byte)(destination[destinationOffset + index] >> 24 & 255);
                            dstRed = (System.Byte)(destination[destinationOffset + index] >> 16 & 255);
                            dstGreen = (System.Byte)(destination[destinationOffset + index] >> 8 & 255);
                            dstBlue = (System.Byte)(destination[destinationOffset + index] & 255);
                            // With zero destination alpha, the blend formula reduces to the source
                            // itself. The else branch therefore writes the straight source color
                            // and masked alpha directly, which avoids two rounding steps.
                            if (dstAlpha != 0)
                            {
                                dstRedPm = (System.Byte)(dstRed * dstAlpha + 255 >> 8);
                                dstGreenPm = (System.Byte)(dstGreen * dstAlpha + 255 >> 8);
                                dstBluePm = (System.Byte)(dstBlue * dstAlpha + 255 >> 8);
                                // Both inverses fit in a byte because each alpha is at most 255.
                                // Each one weights the part of its layer that the other layer does
                                // not cover.
                                System.Byte srcInverse = (System.Byte)(255 - srcAlpha);
                                System.Byte dstInverse = (System.Byte)(255 - dstAlpha);
                                // This is multiply compositing in premultiplied form: the overlap
                                // multiplies the two colors, and each layer's uncovered part keeps
                                // its own color. Example with both alphas 255: source red 255 and
                                // destination red 128 (premultiplied 128) give (255·128 + 255) >>
                                // 8 = 128. Multiplying by white leaves the destination unchanged.
                                dstRed = (System.Byte)(srcRedPm * dstRedPm + srcRedPm * dstInverse + dstRedPm * srcInverse + 255 >> 8);
                                dstGreen = (System.Byte)(srcGreenPm * dstGreenPm + srcGreenPm * dstInverse + dstGreenPm * srcInverse + 255 >> 8);
                                dstBlue = (System.Byte)(srcBluePm * dstBluePm + srcBluePm * dstInverse + dstBluePm * srcInverse + 255 >> 8);
                                // Result alpha is the union sa + da − sa·da/255. For example, 128
                                // and 128 give 256 − ((16384 + 255) >> 8) = 256 − 64 = 192. Both
                                // inputs are at least 1 here, so the result is at least 1 (1 and 1
                                // give 2 − 1 = 1), and the divisions below have a nonzero divisor.
                                dstAlpha = (System.Byte)(srcAlpha + dstAlpha - (srcAlpha * dstAlpha + 255 >> 8));
                                // Converts back to straight color for storage. Rounding can push a
                                // channel's quotient past 255, so Math.Min caps it before the byte
                                // cast, which would otherwise wrap.
                                dstRed = (System.Byte)System.Math.Min(255, dstRed * 255 / dstAlpha);
                                dstGreen = (System.Byte)System.Math.Min(255, dstGreen * 255 / dstAlpha);
                                dstBlue = (System.Byte)System.Math.Min(255, dstBlue * 255 / dstAlpha);
                            }
                            else
                            {
                                // Straight source values are used here, not the premultiplied
                                // ones, because the buffer stores straight color.
                                dstRed = srcRed;
                                dstGreen = srcGreen;
                                dstBlue = srcBlue;
                                dstAlpha = srcAlpha;
                            }
                            // Repacks the channels as ARGB. The byte fields do not overlap, so +
                            // acts like bitwise OR. An alpha of 128 or more lands in the sign bit
                            // and yields a negative integer.
                            destination[destinationOffset + index] = (dstAlpha << 24) + (dstRed << 16) + (dstGreen << 8) + dstBlue;
                        }
                    }
                }
            }
        }
        
        /// <summary>
        /// Performs the same blend as the packed-source overload, but every covered pixel takes one
        /// packed ARGB color, varying only by its mask byte.
        /// </summary>
        internal override void DisableNode(System.Int32[] destination, System.Int32 destinationOffset, System.Int32 count, System.Int32 color, System.Byte[] mask, System.Int32 maskOffset)
        {
            System.Byte dstAlpha;
            System.Byte dstRed;
            System.Byte dstGreen;
            System.Byte dstBlue;
            System.Byte dstRedPm;
            System.Byte dstGreenPm;
            System.Byte dstBluePm;
            byte srcAlpha;
            // The color channels are unpacked once, outside the loop, because they never change
            // across the span.
            byte srcRed = (System.Byte)(color >> 16 & 255);
            byte srcGreen = (System.Byte)(color >> 8 & 255);
            byte srcBlue = (System.Byte)(color & 255);
            {
                System.Byte srcRedPm;
                System.Byte srcGreenPm;
                System.Byte srcBluePm;
                System.Int32 index = 0;
                for (; index < count; index++)
                {
                    if (mask[maskOffset + index] != 0)
                    {
                        // Alpha is reloaded from color on every covered pixel because the mask
                        // scaling below overwrites srcAlpha. Unpacking it once outside the loop
                        // would carry one pixel's scaling into the next.
                        srcAlpha = (System.Byte)(color >> 24 & 255);
                        if (mask[maskOffset + index] < 255)
                        {
                            srcAlpha = (System.Byte)(srcAlpha * mask[maskOffset + index] + 255 >> 8);
                        }
                        if (srcAlpha != 0)
                        {
                            // Premultiplying stays inside the loop because the masked alpha can
                            // differ from pixel to pixel.
                            srcRedPm = (System.Byte)(srcRed * srcAlpha + 255 >> 8);
                            srcGreenPm = (System.Byte)(srcGreen * srcAlpha + 255 >> 8);
                            srcBluePm = (System.Byte)(srcBlue * srcAlpha + 255 >> 8);
                            dstAlpha = (System.Byte)(destination[destinationOffset + index] >> 24 & 255);
                            dstRed = (System.Byte)(destination[destinationOffset + index] >> 16 & 255);
                            dstGreen = (System.Byte)(destination[destinationOffset + index] >> 8 & 255);
                            dstBlue = (System.Byte)(destination[destinationOffset + index] & 255);
                            if (dstAlpha != 0)
                            {
                                dstRedPm = (System.Byte)(dstRed * dstAlpha + 255 >> 8);
                                dstGreenPm = (System.Byte)(dstGreen * dstAlpha + 255 >> 8);
                                dstBluePm = (System.Byte)(dstBlue * dstAlpha + 255 >> 8);
                                System.Byte srcInverse = (System.Byte)(255 - srcAlpha);
                                System.Byte dstInverse = (System.Byte)(255 - dstAlpha);
                                dstRed = (System.Byte)(srcRedPm * dstRedPm + srcRedPm * dstInverse + dstRedPm * srcInverse + 255 >> 8);
                                dstGreen = (System.Byte)(srcGreenPm * dstGreenPm + srcGreenPm * dstInverse + dstGreenPm * srcInverse + 255 >> 8);
                                dstBlue = (System.Byte)(srcBluePm * dstBluePm + srcBluePm * dstInverse + dstBluePm * srcInverse + 255 >> 8);
                                dstAlpha = (System.Byte)(srcAlpha + dstAlpha - (srcAlpha * dstAlpha + 255 >> 8));
                                dstRed = (System.Byte)System.Math.Min(255, dstRed * 255 / dstAlpha);
                                dstGreen = (System.Byte)System.Math.Min(255, dstGreen * 255 / dstAlpha);
                                dstBlue = (System.Byte)System.Math.Min(255, dstBlue * 255 / dstAlpha);
                            }
                            else
                            {
                                dstRed = srcRed;
                                dstGreen = srcGreen;
                                dstBlue = srcBlue;
                                dstAlpha = srcAlpha;
                            }
                            destination[destinationOffset + index] = (dstAlpha << 24) + (dstRed << 16) + (dstGreen << 8) + dstBlue;
                        }
                    }
                }
            }
        }
        
        /// <summary>
        /// Byte-array variant of the ARGB blend. Source and destination both hold four bytes per
        /// pixel in R, G, B, A order. The offsets are byte positions of the first pixel, while the
        /// mask still has one byte per pixel.
        /// </summary>
        internal override void DisableNode(System.Byte[] destination, System.Int32 destinationOffset, System.Int32 count, System.Byte[] source, System.Int32 sourceOffset, System.Byte[] mask, System.Int32 maskOffset)
        {
            {
                System.Byte dstAlpha;
                System.Byte dstRed;
                System.Byte dstGreen;
                System.Byte dstBlue;
                byte dstRedPm;
                byte dstGreenPm;
                byte dstBluePm;
                byte srcAlpha;
                byte srcRed;
                byte srcGreen;
                byte srcBlue;
                byte srcRedPm;
                byte srcGreenPm;
                byte srcBluePm;
                System.Int32 index = 0;
                for (; index < count; index++)
                {
                    if (mask[maskOffset + index] != 0)
                    {
                        // The pixel index times 4 locates the red byte. The mask is indexed by
                        // pixel rather than by byte, so the mask and the source advance at
                        // different rates.
                        srcRed = source[sourceOffset + 4 * index];
                        srcGreen = source[sourceOffset + 4 * index + 1];
                        srcBlue = source[sourceOffset + 4 * index + 2];
                        srcAlpha = source[sourceOffset + 4 * index + 3];
                        if (mask[maskOffset + index] < 255)
                        {
                            srcAlpha = (System.Byte)(srcAlpha * mask[maskOffset + index] + 255 >> 8);
                        }
                        if (srcAlpha != 0)
                        {
                            srcRedPm = (System.Byte)(srcRed * srcAlpha + 255 >> 8);
                            srcGreenPm = (System.Byte)(srcGreen * srcAlpha + 255 >> 8);
                            srcBluePm = (System.Byte)(srcBlue * srcAlpha + 255 >> 8);
                            dstRed = destination[destinationOffset + 4 * index];
                            dstGreen = destination[destinationOffset + 4 * index + 1];
                            dstBlue = destination[destinationOffset + 4 * index + 2];
                            dstAlpha = destination[destinationOffset + 4 * index + 3];
                            if (dstAlpha != 0)
                            {
                                dstRedPm = (System.Byte)(dstRed * dstAlpha + 255 >> 8);
                                dstGreenPm = (System.Byte)(dstGreen * dstAlpha + 255 >> 8);
                                dstBluePm = (System.Byte)(dstBlue * dstAlpha + 255 >> 8);
                                System.Byte srcInverse = (System.Byte)(255 - srcAlpha);
                                System.Byte dstInverse = (System.Byte)(255 - dstAlpha);
                                dstRed = (System.Byte)(srcRedPm * dstRedPm + srcRedPm * dstInverse + dstRedPm * srcInverse + 255 >> 8);
                                dstGreen = (System.Byte)(srcGreenPm * dstGreenPm + srcGreenPm * dstInverse + dstGreenPm * srcInverse + 255 >> 8);
                                dstBlue = (System.Byte)(srcBluePm * dstBluePm + srcBluePm * dstInverse + dstBluePm * srcInverse + 255 >> 8);
                                dstAlpha = (System.Byte)(srcAlpha + dstAlpha - (srcAlpha * dstAlpha + 255 >> 8));
                                dstRed = (System.Byte)System.Math.Min(255, dstRed * 255 / dstAlpha);
                                dstGreen = (System.Byte)System.Math.Min(255, dstGreen * 255 / dstAlpha);
                                dstBlue = (System.Byte)System.Math.Min(255, dstBlue * 255 / dstAlpha);
                            }
                            else
                            {
                                dstRed = srcRed;
                                dstGreen = srcGreen;
                                dstBlue = srcBlue;
                                dstAlpha = srcAlpha;
                            }
                            // Writes all four bytes back, including the updated alpha, in the same
                            // R, G, B, A order they were read.
                            destination[destinationOffset + 4 * index] = dstRed;
                            destination[destinationOffset + 4 * index + 1] = dstGreen;
                            destination[destinationOffset + 4 * index + 2] = dstBlue;
                            destination[destinationOffset + 4 * index + 3] = dstAlpha;
                        }
                    }
                }
            }
        }
        
        /// <summary>
        /// Solid-color version of the RGBA byte blend. The color is packed ARGB with alpha in the
        /// top byte, while the destination stores R, G, B, A bytes, so the channel order differs
        /// between input and output.
        /// </summary>
        internal override void DisableNode(System.Byte[] destination, System.Int32 destinationOffset, System.Int32 count, System.Int32 color, System.Byte[] mask, System.Int32 maskOffset)
        {
            System.Byte dstAlpha;
            System.Byte dstRed;
            System.Byte dstGreen;
            System.Byte dstBlue;
            System.Byte dstRedPm;
            System.Byte dstGreenPm;
            System.Byte dstBluePm;
            byte srcAlpha;
            byte srcRed = (System.Byte)(color >> 16 & 255);
            byte srcGreen = (System.Byte)(color >> 8 & 255);
            byte srcBlue = (System.Byte)(color & 255);
            {
                System.Byte srcRedPm;
                System.Byte srcGreenPm;
                System.Byte srcBluePm;
                System.Int32 index = 0;
                for (; index < count; index++)
                {
                    if (mask[maskOffset + index] != 0)
                    {
                        // Reloaded on each covered pixel, as in the packed-integer color overload,
                        // because the mask step overwrites it.
                        srcAlpha = (System.Byte)(color >> 24 & 255);
                        if (mask[maskOffset + index] < 255)
                        {
                            srcAlpha = (System.Byte)(srcAlpha * mask[maskOffset + index] + 255 >> 8);
                        }
                        if (srcAlpha != 0)
                        {
                            srcRedPm = (System.Byte)(srcRed * srcAlpha + 255 >> 8);
                            srcGreenPm = (System.Byte)(srcGreen * srcAlpha + 255 >> 8);
                            srcBluePm = (System.Byte)(srcBlue * srcAlpha + 255 >> 8);
                            dstRed = destination[destinationOffset + 4 * index];
                            dstGreen = destination[destinationOffset + 4 * index + 1];
                            dstBlue = destination[destinationOffset + 4 * index + 2];
                            dstAlpha = destination[destinationOffset + 4 * index + 3];
                            if (dstAlpha != 0)
                            {
                                dstRedPm = (System.Byte)(dstRed * dstAlpha + 255 >> 8);
                                dstGreenPm = (System.Byte)(dstGreen * dstAlpha + 255 >> 8);
                                dstBluePm = (System.Byte)(dstBlue * dstAlpha + 255 >> 8);
                                System.Byte srcInverse = (System.Byte)(255 - srcAlpha);
                                System.Byte dstInverse = (System.Byte)(255 - dstAlpha);
                                dstRed = (System.Byte)(srcRedPm * dstRedPm + srcRedPm * dstInverse + dstRedPm * srcInverse + 255 >> 8);
                                dstGreen = (System.Byte)(srcGreenPm * dstGreenPm + srcGreenPm * dstInverse + dstGreenPm * srcInverse + 255 >> 8);
                                dstBlue = (System.Byte)(srcBluePm * dstBluePm + srcBluePm * dstInverse + dstBluePm * srcInverse + 255 >> 8);
                                dstAlpha = (System.Byte)(srcAlpha + dstAlpha - (srcAlpha * dstAlpha + 255 >> 8));
                                dstRed = (System.Byte)System.Math.Min(255, dstRed * 255 / dstAlpha);
                                dstGreen = (System.Byte)System.Math.Min(255, dstGreen * 255 / dstAlpha);
                                dstBlue = (System.Byte)System.Math.Min(255, dstBlue * 255 / dstAlpha);
                            }
                            else
                            {
                                dstRed = srcRed;
                                dstGreen = srcGreen;
                                dstBlue = srcBlue;
                                dstAlpha = srcAlpha;
                            }
                            destination[destinationOffset + 4 * index] = dstRed;
                            destination[destinationOffset + 4 * index + 1] = dstGreen;
                            destination[destinationOffset + 4 * index + 2] = dstBlue;
                            destination[destinationOffset + 4 * index + 3] = dstAlpha;
                        }
                    }
                }
            }
        }
        
        /// <summary>
        /// Blends four-byte R, G, B, A source pixels onto a three-byte R, G, B destination that has
        /// no alpha channel and is treated as fully opaque.
        /// </summary>
        internal override void HideBookmark(System.Byte[] destination, System.Int32 destinationOffset, System.Int32 count, System.Byte[] source, System.Int32 sourceOffset, System.Byte[] mask, System.Int32 maskOffset)
        {
            // A fixed destination alpha of 255 makes dstInverse zero, which drops the source's
            // uncovered term. It also keeps the result opaque, so no alpha is computed, no
            // un-premultiply is needed, and there is no branch for an empty destination.
            byte dstAlpha = 255;
            {
                System.Byte dstRed;
                System.Byte dstGreen;
                System.Byte dstBlue;
                System.Byte dstRedPm;
                System.Byte dstGreenPm;
                System.Byte dstBluePm;
                byte srcAlpha;
                byte srcRed;
                byte srcGreen;
                byte srcBlue;
                byte srcRedPm;
                byte srcGreenPm;
                byte srcBluePm;
                System.Int32 index = 0;
                for (; index < count; index++)
                {
                    if (mask[maskOffset + index] != 0)
                    {
                        srcRed = source[sourceOffset + 4 * index];
                        srcGreen = source[sourceOffset + 4 * index + 1];
                        srcBlue = source[sourceOffset + 4 * index + 2];
                        srcAlpha = source[sourceOffset + 4 * index + 3];
                        if (mask[maskOffset + index] < 255)
                        {
                            srcAlpha = (System.Byte)(srcAlpha * mask[maskOffset + index] + 255 >> 8);
                        }
                        if (srcAlpha != 0)
                        {
                            srcRedPm = (System.Byte)(srcRed * srcAlpha + 255 >> 8);
                            srcGreenPm = (System.Byte)(srcGreen * srcAlpha + 255 >> 8);
                            srcBluePm = (System.Byte)(srcBlue * srcAlpha + 255 >> 8);
                            // The destination advances three bytes per pixel while the source
                            // advances four, so the two offsets move at different rates.
                            dstRed = destination[destinationOffset + 3 * index];
                            dstGreen = destination[destinationOffset + 3 * index + 1];
                            dstBlue = destination[destinationOffset + 3 * index + 2];
                            // An opaque color equals its premultiplied form (x·255/255 = x), so
                            // the values are copied rather than recomputed.
                            dstRedPm = dstRed;
                            dstGreenPm = dstGreen;
                            dstBluePm = dstBlue;
                            System.Byte srcInverse = (System.Byte)(255 - srcAlpha);
                            System.Byte dstInverse = (System.Byte)(255 - dstAlpha);
                            // With dstInverse zero, this reduces to (sPm·d + d·(255 − sa) + 255)
                            // >> 8. Example: an opaque source red of 100 (premultiplied 100) over
                            // destination red 200 gives (20000 + 255) >> 8 = 79, close to
                            // 100·200/255 ≈ 78.4.
                            dstRed = (System.Byte)(srcRedPm * dstRedPm + srcRedPm * dstInverse + dstRedPm * srcInverse + 255 >> 8);
                            dstGreen = (System.Byte)(srcGreenPm * dstGreenPm + srcGreenPm * dstInverse + dstGreenPm * srcInverse + 255 >> 8);
                            dstBlue = (System.Byte)(srcBluePm * dstBluePm + srcBluePm * dstInverse + dstBluePm * srcInverse + 255 >> 8);
                            // Only the three color bytes are written, and the destination stays
                            // opaque.
                            destination[destinationOffset + 3 * index] = dstRed;
                            destination[destinationOffset + 3 * index + 1] = dstGreen;
                            destination[destinationOffset + 3 * index + 2] = dstBlue;
                        }
                    }
                }
            }
        }
        
        /// <summary>
        /// Blends one packed ARGB color onto the three-byte opaque R, G, B destination, using the
        /// same reduced formula as the source-buffer overload above.
        /// </summary>
        internal override void HideBookmark(System.Byte[] destination, System.Int32 destinationOffset, System.Int32 count, System.Int32 color, System.Byte[] mask, System.Int32 maskOffset)
        {
            byte dstAlpha = 255;
            System.Byte dstRed;
            System.Byte dstGreen;
            System.Byte dstBlue;
            System.Byte dstRedPm;
            System.Byte dstGreenPm;
            System.Byte dstBluePm;
            byte srcAlpha;
            byte srcRed = (System.Byte)(color >> 16 & 255);
            byte srcGreen = (System.Byte)(color >> 8 & 255);
            byte srcBlue = (System.Byte)(color & 255);
            {
                System.Byte srcRedPm;
                System.Byte srcGreenPm;
                System.Byte srcBluePm;
                System.Int32 index = 0;
                for (; index < count; index++)
                {
                    if (mask[maskOffset + index] != 0)
                    {
                        // Reloaded on each covered pixel because the mask scaling overwrites it.
                        srcAlpha = (System.Byte)(color >> 24 & 255);
                        if (mask[maskOffset + index] < 255)
                        {
                            srcAlpha = (System.Byte)(srcAlpha * mask[maskOffset + index] + 255 >> 8);
                        }
                        if (srcAlpha != 0)
                        {
                            srcRedPm = (System.Byte)(srcRed * srcAlpha + 255 >> 8);
                            srcGreenPm = (System.Byte)(srcGreen * srcAlpha + 255 >> 8);
                            srcBluePm = (System.Byte)(srcBlue * srcAlpha + 255 >> 8);
                            dstRed = destination[destinationOffset + 3 * index];
                            dstGreen = destination[destinationOffset + 3 * index + 1];
                            dstBlue = destination[destinationOffset + 3 * index + 2];
                            dstRedPm = dstRed;
                            dstGreenPm = dstGreen;
                            dstBluePm = dstBlue;
                            System.Byte srcInverse = (System.Byte)(255 - srcAlpha);
                            System.Byte dstInverse = (System.Byte)(255 - dstAlpha);
                            dstRed = (System.Byte)(srcRedPm * dstRedPm + srcRedPm * dstInverse + dstRedPm * srcInverse + 255 >> 8);
                            dstGreen = (System.Byte)(srcGreenPm * dstGreenPm + srcGreenPm * dstInverse + dstGreenPm * srcInverse + 255 >> 8);
                            dstBlue = (System.Byte)(srcBluePm * dstBluePm + srcBluePm * dstInverse + dstBluePm * srcInverse + 255 >> 8);
                            destination[destinationOffset + 3 * index] = dstRed;
                            destination[destinationOffset + 3 * index + 1] = dstGreen;
                            destination[destinationOffset + 3 * index + 2] = dstBlue;
                        }
                    }
                }
            }
        }
        
        /// <summary>
        /// Blends two-byte gray-plus-alpha source pixels onto a one-byte gray destination treated
        /// as opaque. It is the grayscale counterpart of the three-byte RGB blend.
        /// </summary>
        internal override void ResolveControl(System.Byte[] destination, System.Int32 destinationOffset, System.Int32 count, System.Byte[] source, System.Int32 sourceOffset, System.Byte[] mask, System.Int32 maskOffset)
        {
            // As in the RGB case, a fixed destination alpha of 255 zeroes dstInverse and keeps the
            // result opaque, so no alpha is stored or divided out.
            byte dstAlpha = 255;
            {
                System.Byte dstGray;
                System.Byte dstGrayPm;
                System.Byte srcAlpha;
                System.Byte srcGray;
                System.Byte srcGrayPm;
                System.Int32 index = 0;
                for (; index < count; index++)
                {
                    if (mask[maskOffset + index] != 0)
                    {
                        // Source bytes come in gray, alpha pairs, so the source advances two bytes
                        // per pixel while the destination and mask advance one.
                        srcGray = source[sourceOffset + 2 * index];
                        srcAlpha = source[sourceOffset + 2 * index + 1];
                        if (mask[maskOffset + index] < 255)
                        {
                            srcAlpha = (System.Byte)(srcAlpha * mask[maskOffset + index] + 255 >> 8);
                        }
                        if (srcAlpha != 0)
                        {
                            // Only the source gray needs premultiplying, because the opaque
                            // destination gray already equals its premultiplied form.
                            srcGrayPm = (System.Byte)(srcGray * srcAlpha + 255 >> 8);
                            dstGray = destination[destinationOffset + index];
                            dstGrayPm = dstGray;
                            System.Byte srcInverse = (System.Byte)(255 - srcAlpha);
                            System.Byte dstInverse = (System.Byte)(255 - dstAlpha);
                            // Example: gray 255 at alpha 128 (premultiplied 128, srcInverse 127)
                            // over destination gray 100 gives (12800 + 0 + 12700 + 255) >> 8 =
                            // 100. Multiplying by white changes nothing.
                            dstGray = (System.Byte)(srcGrayPm * dstGrayPm + srcGrayPm * dstInverse + dstGrayPm * srcInverse + 255 >> 8);
                            destination[destinationOffset + index] = dstGray;
                        }
                    }
                }
            }
        }
        
        /// <summary>
        /// Single-color grayscale blend. The color packs gray in its lowest byte and alpha in the
        /// next byte, unlike the ARGB packing the RGB overloads read.
        /// </summary>
        internal override void ResolveControl(System.Byte[] destination, System.Int32 destinationOffset, System.Int32 count, System.Int32 color, System.Byte[] mask, System.Int32 maskOffset)
        {
            byte dstAlpha = 255;
            System.Byte dstGray;
            System.Byte dstGrayPm;
            System.Byte srcAlpha;
            byte srcGray = (System.Byte)(color & 255);
            {
                System.Byte srcGrayPm;
                System.Int32 index = 0;
                for (; index < count; index++)
                {
                    if (mask[maskOffset + index] != 0)
                    {
                        // Alpha comes from bits 8–15 and is reloaded on each covered pixel because
                        // the mask step overwrites it.
                        srcAlpha = (System.Byte)(color >> 8 & 255);
                        if (mask[maskOffset + index] < 255)
                        {
                            srcAlpha = (System.Byte)(srcAlpha * mask[maskOffset + index] + 255 >> 8);
                        }
                        if (srcAlpha != 0)
                        {
                            srcGrayPm = (System.Byte)(srcGray * srcAlpha + 255 >> 8);
                            dstGray = destination[destinationOffset + index];
                            dstGrayPm = dstGray;
                            System.Byte srcInverse = (System.Byte)(255 - srcAlpha);
                            System.Byte dstInverse = (System.Byte)(255 - dstAlpha);
                            dstGray = (System.Byte)(srcGrayPm * dstGrayPm + srcGrayPm * dstInverse + dstGrayPm * srcInverse + 255 >> 8);
                            destination[destinationOffset + index] = dstGray;
                        }
                    }
                }
            }
        }
        
        /// <summary>
        /// Blends two-byte gray-plus-alpha source pixels onto a destination of the same layout,
        /// keeping and updating the destination's alpha as the RGBA variant does.
        /// </summary>
        internal override void CheckToolbox(System.Byte[] destination, System.Int32 destinationOffset, System.Int32 count, System.Byte[] source, System.Int32 sourceOffset, System.Byte[] mask, System.Int32 maskOffset)
        {
            {
                System.Byte dstAlpha;
                System.Byte dstGray;
                System.Byte dstGrayPm;
                System.Byte srcAlpha;
                System.Byte srcGray;
                System.Byte srcGrayPm;
                System.Int32 index = 0;
                for (; index < count; index++)
                {
                    if (mask[maskOffset + index] != 0)
                    {
                        srcGray = source[sourceOffset + 2 * index];
                        srcAlpha = source[sourceOffset + 2 * index + 1];
                        if (mask[maskOffset + index] < 255)
                        {
                            srcAlpha = (System.Byte)(srcAlpha * mask[maskOffset + index] + 255 >> 8);
                        }
                        if (srcAlpha != 0)
                        {
                            srcGrayPm = (System.Byte)(srcGray * srcAlpha + 255 >> 8);
                            // Both buffers hold gray, alpha byte pairs starting at 2·index.
                            dstGray = destination[destinationOffset + 2 * index];
                            dstAlpha = destination[destinationOffset + 2 * index + 1];
                            // With zero destination alpha there is nothing underneath to multiply,
                            // so the source gray and masked alpha are taken as they are.
                            if (dstAlpha != 0)
                            {
                                dstGrayPm = (System.Byte)(dstGray * dstAlpha + 255 >> 8);
                                System.Byte srcInverse = (System.Byte)(255 - srcAlpha);
                                System.Byte dstInverse = (System.Byte)(255 - dstAlpha);
                                dstGray = (System.Byte)(srcGrayPm * dstGrayPm + srcGrayPm * dstInverse + dstGrayPm * srcInverse + 255 >> 8);
                                // The union alpha is at least 1 here because both inputs are
                                // nonzero, so the division that follows has a nonzero divisor.
                                dstAlpha = (System.Byte)(srcAlpha + dstAlpha - (srcAlpha * dstAlpha + 255 >> 8));
                                // Converts back to straight gray, capped at 255 so the byte cast
                                // cannot wrap when rounding overshoots.
                                dstGray = (System.Byte)System.Math.Min(255, dstGray * 255 / dstAlpha);
                            }
                            else
                            {
                                dstGray = srcGray;
                                dstAlpha = srcAlpha;
                            }
                            // Writes gray, then alpha, in the same pair order they were read.
                            destination[destinationOffset + 2 * index] = dstGray;
                            destination[destinationOffset + 2 * index + 1] = dstAlpha;
                        }
                    }
                }
            }
        }
        
        /// <summary>
        /// Single-color version of the gray-plus-alpha blend, with the color packed as gray in bits
        /// 0–7 and alpha in bits 8–15.
        /// </summary>
        internal override void CheckToolbox(System.Byte[] destination, System.Int32 destinationOffset, System.Int32 count, System.Int32 color, System.Byte[] mask, System.Int32 maskOffset)
        {
            System.Byte dstAlpha;
            System.Byte dstGray;
            System.Byte dstGrayPm;
            System.Byte srcAlpha;
            byte srcGray = (System.Byte)(color & 255);
            {
                System.Byte srcGrayPm;
                System.Int32 index = 0;
                for (; index < count; index++)
                {
                    if (mask[maskOffset + index] != 0)
                    {
                        // Reloaded on each covered pixel because the mask scaling overwrites it.
                        srcAlpha = (System.Byte)(color >> 8 & 255);
                        if (mask[maskOffset + index] < 255)
                        {
                            srcAlpha = (System.Byte)(srcAlpha * mask[maskOffset + index] + 255 >> 8);
                        }
                        if (srcAlpha != 0)
                        {
                            srcGrayPm = (System.Byte)(srcGray * srcAlpha + 255 >> 8);
                            dstGray = destination[destinationOffset + 2 * index];
                            dstAlpha = destination[destinationOffset + 2 * index + 1];
                            if (dstAlpha != 0)
                            {
                                dstGrayPm = (System.Byte)(dstGray * dstAlpha + 255 >> 8);
                                System.Byte srcInverse = (System.Byte)(255 - srcAlpha);
                                System.Byte dstInverse = (System.Byte)(255 - dstAlpha);
                                dstGray = (System.Byte)(srcGrayPm * dstGrayPm + srcGrayPm * dstInverse + dstGrayPm * srcInverse + 255 >> 8);
                                dstAlpha = (System.Byte)(srcAlpha + dstAlpha - (srcAlpha * dstAlpha + 255 >> 8));
                                dstGray = (System.Byte)System.Math.Min(255, dstGray * 255 / dstAlpha);
                            }
                            else
                            {
                                dstGray = srcGray;
                                dstAlpha = srcAlpha;
                            }
                            destination[destinationOffset + 2 * index] = dstGray;
                            destination[destinationOffset + 2 * index + 1] = dstAlpha;
                        }
                    }
                }
            }
        }
    }
}
