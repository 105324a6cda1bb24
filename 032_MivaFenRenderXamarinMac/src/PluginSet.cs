/*
 * Overrides every IconFactory operation with one per-channel blend, differing only in pixel
 * layout: packed ARGB ints, 4-byte RGBA, 3-byte RGB, 2-byte gray plus alpha, or 1-byte gray. For
 * each pixel whose mask byte is non-zero, the source alpha is scaled by the mask, and pixels whose
 * scaled alpha is 0 are skipped. Each channel is then combined with the two-branch color-burn
 * formula, using +255 and a right shift by 8 as a rounded divide by about 255. Where the
 * destination stores alpha, that alpha becomes the union of both alphas. The methods share no
 * state and write only destination, within count pixels.
 */
namespace MivaFen.Render.Xamarin.Mac
{
    /// <summary>
    /// The formula uses the stored channel values directly, with no conversion. Layouts without a
    /// destination alpha byte are treated as fully opaque (alpha 255).
    /// </summary>
    internal class PluginSet : IconFactory
    {
        public PluginSet()
        {
        }
        /// <summary>
        /// Blends packed ARGB ints: alpha in bits 24 to 31, then red, green and blue. The mask,
        /// source and destination must each hold count entries from their offsets.
        /// </summary>
        internal override void ReplaceSelection(int[] destination, int destinationOffset, int count, int[] source, int sourceOffset, byte[] mask, int maskOffset)
        {
            byte dstAlpha, dstRed, dstGreen, dstBlue, srcAlpha, srcRed, srcGreen, srcBlue;
            int index = 0;
            for (; index < count; index++)
            {
                // A mask byte of 0 means no coverage, so that pixel keeps its destination value
                // untouched.
                if (mask[maskOffset + index] != 0)
                {
                    // The shift is arithmetic, so a negative int (alpha 128 or more) pulls in sign
                    // bits; the & 0xff keeps only the wanted byte.
                    srcAlpha = (byte)((source[sourceOffset + index] >> 24) & 0xff);
                    srcRed = (byte)((source[sourceOffset + index] >> 16) & 0xff);
                    srcGreen = (byte)((source[sourceOffset + index] >> 8) & 0xff);
                    srcBlue = (byte)(source[sourceOffset + index] & 0xff);
                    // Partial coverage scales alpha as (alpha * mask + 255) >> 8. For example,
                    // alpha 255 with mask 128 gives (32640 + 255) >> 8 = 128. A mask of 255 skips
                    // the multiply and keeps alpha unchanged.
                    if (mask[maskOffset + index] < 255)
                    {
                        srcAlpha = (byte)((srcAlpha * mask[maskOffset + index] + 0xff) >> 8);
                    }
                    // After mask scaling, an alpha of 0 would add nothing, so the read and write
                    // are skipped.
                    if (srcAlpha != 0)
                    {
                        dstAlpha = (byte)((destination[destinationOffset + index] >> 24) & 0xff);
                        dstRed = (byte)((destination[destinationOffset + index] >> 16) & 0xff);
                        dstGreen = (byte)((destination[destinationOffset + index] >> 8) & 0xff);
                        dstBlue = (byte)(destination[destinationOffset + index] & 0xff);
                        // These are (1 - alpha) on a 0..255 scale, used for the parts of each
                        // pixel that the other layer does not cover.
                        byte invDstAlpha = (byte)(255 - dstAlpha);
                        byte invSrcAlpha = (byte)(255 - srcAlpha);
                        // Each product is on a 0..65025 scale. Comparing src*dstAlpha +
                        // dst*srcAlpha with srcAlpha*dstAlpha chooses the burn branch.
                        int dstRedTerm = dstRed * srcAlpha;
                        int dstGreenTerm = dstGreen * srcAlpha;
                        int dstBlueTerm = dstBlue * srcAlpha;
                        int srcRedTerm = srcRed * dstAlpha;
                        int srcGreenTerm = srcGreen * dstAlpha;
                        int srcBlueTerm = srcBlue * dstAlpha;
                        int alphaTerm = srcAlpha * dstAlpha;
                        // If the sum is at most alphaTerm, the burned part is 0 and only the
                        // uncovered parts remain; otherwise the burn term is added. For example,
                        // with both alphas 255, source red 100 and destination red 200: 25500 +
                        // 51000 = 76500 > 65025, so 255 * 11475 / 100 = 29261, plus 255 gives
                        // 29516, and >> 8 gives 115. The srcRed == 0 test avoids dividing by zero,
                        // and Min(…, 0xffff) keeps the value within 16 bits so the result fits a
                        // byte.
                        dstRed = (byte)(((srcRed == 0 || srcRedTerm + dstRedTerm <= alphaTerm) ? (srcRed * invDstAlpha + dstRed * invSrcAlpha) : System.Math.Min(srcAlpha * (srcRedTerm + dstRedTerm - alphaTerm) / srcRed + srcRed * invDstAlpha + dstRed * invSrcAlpha + 255, 0xffff)) >> 8);
                        dstGreen = (byte)(((srcGreen == 0 || srcGreenTerm + dstGreenTerm <= alphaTerm) ? (srcGreen * invDstAlpha + dstGreen * invSrcAlpha) : System.Math.Min(srcAlpha * (srcGreenTerm + dstGreenTerm - alphaTerm) / srcGreen + srcGreen * invDstAlpha + dstGreen * invSrcAlpha + 255, 0xffff)) >> 8);
                        dstBlue = (byte)(((srcBlue == 0 || srcBlueTerm + dstBlueTerm <= alphaTerm) ? (srcBlue * invDstAlpha + dstBlue * invSrcAlpha) : System.Math.Min(srcAlpha * (srcBlueTerm + dstBlueTerm - alphaTerm) / srcBlue + srcBlue * invDstAlpha + dstBlue * invSrcAlpha + 255, 0xffff)) >> 8);
                        // Union of the alphas, a + b - a*b. For example, 128 and 128 give 256 -
                        // ((16384 + 255) >> 8) = 256 - 64 = 192.
                        dstAlpha = (byte)(srcAlpha + dstAlpha - ((srcAlpha * dstAlpha + 255) >> 8));
                        // Repacks in ARGB order. Alpha 128 or more sets the sign bit, and the
                        // shifts above read it back correctly.
                        destination[destinationOffset + index] = (dstAlpha << 24) + (dstRed << 16) + (dstGreen << 8) + dstBlue;
                    }
                }
            }
        }
        /// <summary>
        /// Same blend as the array overload, but every covered pixel takes its source from one
        /// packed ARGB color.
        /// </summary>
        internal override void ReplaceSelection(int[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
        {
            byte dstAlpha, dstRed, dstGreen, dstBlue, srcAlpha;
            // Only the color channels are extracted once, before the loop, because they never
            // change per pixel.
            byte srcRed = (byte)((color >> 16) & 0xff);
            byte srcGreen = (byte)((color >> 8) & 0xff);
            byte srcBlue = (byte)(color & 0xff);
            for (int index = 0; index < count; index++)
            {
                if (mask[maskOffset + index] != 0)
                {
                    // Alpha is re-read for each pixel because the mask scaling below overwrites
                    // it.
                    srcAlpha = (byte)((color >> 24) & 0xff);
                    if (mask[maskOffset + index] < 255)
                    {
                        srcAlpha = (byte)((srcAlpha * mask[maskOffset + index] + 0xff) >> 8);
                    }
                    if (srcAlpha != 0)
                    {
                        dstAlpha = (byte)((destination[destinationOffset + index] >> 24) & 0xff);
                        dstRed = (byte)((destination[destinationOffset + index] >> 16) & 0xff);
                        dstGreen = (byte)((destination[destinationOffset + index] >> 8) & 0xff);
                        dstBlue = (byte)(destination[destinationOffset + index] & 0xff);
                        byte invDstAlpha = (byte)(255 - dstAlpha);
                        byte invSrcAlpha = (byte)(255 - srcAlpha);
                        int dstRedTerm = dstRed * srcAlpha;
                        int dstGreenTerm = dstGreen * srcAlpha;
                        int dstBlueTerm = dstBlue * srcAlpha;
                        int srcRedTerm = srcRed * dstAlpha;
                        int srcGreenTerm = srcGreen * dstAlpha;
                        int srcBlueTerm = srcBlue * dstAlpha;
                        int alphaTerm = srcAlpha * dstAlpha;
                        // Same guarded, clamped branch as the array overload. For example, a white
                        // source (255) over an opaque destination takes the burn branch, and the
                        // division is by 255.
                        dstRed = (byte)(((srcRed == 0 || srcRedTerm + dstRedTerm <= alphaTerm) ? (srcRed * invDstAlpha + dstRed * invSrcAlpha) : System.Math.Min(srcAlpha * (srcRedTerm + dstRedTerm - alphaTerm) / srcRed + srcRed * invDstAlpha + dstRed * invSrcAlpha + 255, 0xffff)) >> 8);
                        dstGreen = (byte)(((srcGreen == 0 || srcGreenTerm + dstGreenTerm <= alphaTerm) ? (srcGreen * invDstAlpha + dstGreen * invSrcAlpha) : System.Math.Min(srcAlpha * (srcGreenTerm + dstGreenTerm - alphaTerm) / srcGreen + srcGreen * invDstAlpha + dstGreen * invSrcAlpha + 255, 0xffff)) >> 8);
                        dstBlue = (byte)(((srcBlue == 0 || srcBlueTerm + dstBlueTerm <= alphaTerm) ? (srcBlue * invDstAlpha + dstBlue * invSrcAlpha) : System.Math.Min(srcAlpha * (srcBlueTerm + dstBlueTerm - alphaTerm) / srcBlue + srcBlue * invDstAlpha + dstBlue * invSrcAlpha + 255, 0xffff)) >> 8);
                        dstAlpha = (byte)(srcAlpha + dstAlpha - ((srcAlpha * dstAlpha + 255) >> 8));
                        destination[destinationOffset + index] = (dstAlpha << 24) + (dstRed << 16) + (dstGreen << 8) + dstBlue;
                    }
                }
            }
        }
        /// <summary>
        /// Blends 4-byte pixels stored in R, G, B, A order. Source and destination both advance 4
        /// bytes per pixel, while the mask advances 1 byte per pixel.
        /// </summary>
        internal override void ReplaceSelection(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
        {
            byte dstAlpha, dstRed, dstGreen, dstBlue, srcAlpha, srcRed, srcGreen, srcBlue;
            int index = 0;
            for (; index < count; index++)
            {
                if (mask[maskOffset + index] != 0)
                {
                    // Byte order is red, green, blue, then alpha at offset +3.
                    srcRed = source[sourceOffset + 4 * index];
                    srcGreen = source[sourceOffset + 4 * index + 1];
                    srcBlue = source[sourceOffset + 4 * index + 2];
                    srcAlpha = source[sourceOffset + 4 * index + 3];
                    if (mask[maskOffset + index] < 255)
                    {
                        srcAlpha = (byte)((srcAlpha * mask[maskOffset + index] + 0xff) >> 8);
                    }
                    if (srcAlpha != 0)
                    {
                        // The destination alpha comes from the pixel itself, so invDstAlpha can be
                        // non-zero, and both uncovered parts can contribute.
                        dstRed = destination[destinationOffset + 4 * index];
                        dstGreen = destination[destinationOffset + 4 * index + 1];
                        dstBlue = destination[destinationOffset + 4 * index + 2];
                        dstAlpha = destination[destinationOffset + 4 * index + 3];
                        byte invDstAlpha = (byte)(255 - dstAlpha);
                        byte invSrcAlpha = (byte)(255 - srcAlpha);
                        int dstRedTerm = dstRed * srcAlpha;
                        int dstGreenTerm = dstGreen * srcAlpha;
                        int dstBlueTerm = dstBlue * srcAlpha;
                        int srcRedTerm = srcRed * dstAlpha;
                        int srcGreenTerm = srcGreen * dstAlpha;
                        int srcBlueTerm = srcBlue * dstAlpha;
                        int alphaTerm = srcAlpha * dstAlpha;
                        dstRed = (byte)(((srcRed == 0 || srcRedTerm + dstRedTerm <= alphaTerm) ? (srcRed * invDstAlpha + dstRed * invSrcAlpha) : System.Math.Min(srcAlpha * (srcRedTerm + dstRedTerm - alphaTerm) / srcRed + srcRed * invDstAlpha + dstRed * invSrcAlpha + 255, 0xffff)) >> 8);
                        dstGreen = (byte)(((srcGreen == 0 || srcGreenTerm + dstGreenTerm <= alphaTerm) ? (srcGreen * invDstAlpha + dstGreen * invSrcAlpha) : System.Math.Min(srcAlpha * (srcGreenTerm + dstGreenTerm - alphaTerm) / srcGreen + srcGreen * invDstAlpha + dstGreen * invSrcAlpha + 255, 0xffff)) >> 8);
                        dstBlue = (byte)(((srcBlue == 0 || srcBlueTerm + dstBlueTerm <= alphaTerm) ? (srcBlue * invDstAlpha + dstBlue * invSrcAlpha) : System.Math.Min(srcAlpha * (srcBlueTerm + dstBlueTerm - alphaTerm) / srcBlue + srcBlue * invDstAlpha + dstBlue * invSrcAlpha + 255, 0xffff)) >> 8);
                        dstAlpha = (byte)(srcAlpha + dstAlpha - ((srcAlpha * dstAlpha + 255) >> 8));
                        // All four bytes are written back, including the alpha union.
                        destination[destinationOffset + 4 * index] = dstRed;
                        destination[destinationOffset + 4 * index + 1] = dstGreen;
                        destination[destinationOffset + 4 * index + 2] = dstBlue;
                        destination[destinationOffset + 4 * index + 3] = dstAlpha;
                    }
                }
            }
        }
        /// <summary>
        /// Applies one packed ARGB color to 4-byte RGBA destination pixels, with the same guard,
        /// clamp and alpha union as the other RGBA overload.
        /// </summary>
        internal override void ReplaceSelection(byte[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
        {
            byte dstAlpha, dstRed, dstGreen, dstBlue, srcAlpha;
            byte srcRed = (byte)((color >> 16) & 0xff);
            byte srcGreen = (byte)((color >> 8) & 0xff);
            byte srcBlue = (byte)(color & 0xff);
            for (int index = 0; index < count; index++)
            {
                if (mask[maskOffset + index] != 0)
                {
                    srcAlpha = (byte)((color >> 24) & 0xff);
                    if (mask[maskOffset + index] < 255)
                    {
                        srcAlpha = (byte)((srcAlpha * mask[maskOffset + index] + 0xff) >> 8);
                    }
                    if (srcAlpha != 0)
                    {
                        dstRed = destination[destinationOffset + 4 * index];
                        dstGreen = destination[destinationOffset + 4 * index + 1];
                        dstBlue = destination[destinationOffset + 4 * index + 2];
                        dstAlpha = destination[destinationOffset + 4 * index + 3];
                        byte invDstAlpha = (byte)(255 - dstAlpha);
                        byte invSrcAlpha = (byte)(255 - srcAlpha);
                        int dstRedTerm = dstRed * srcAlpha;
                        int dstGreenTerm = dstGreen * srcAlpha;
                        int dstBlueTerm = dstBlue * srcAlpha;
                        int srcRedTerm = srcRed * dstAlpha;
                        int srcGreenTerm = srcGreen * dstAlpha;
                        int srcBlueTerm = srcBlue * dstAlpha;
                        int alphaTerm = srcAlpha * dstAlpha;
                        dstRed = (byte)(((srcRed == 0 || srcRedTerm + dstRedTerm <= alphaTerm) ? (srcRed * invDstAlpha + dstRed * invSrcAlpha) : System.Math.Min(srcAlpha * (srcRedTerm + dstRedTerm - alphaTerm) / srcRed + srcRed * invDstAlpha + dstRed * invSrcAlpha + 255, 0xffff)) >> 8);
                        dstGreen = (byte)(((srcGreen == 0 || srcGreenTerm + dstGreenTerm <= alphaTerm) ? (srcGreen * invDstAlpha + dstGreen * invSrcAlpha) : System.Math.Min(srcAlpha * (srcGreenTerm + dstGreenTerm - alphaTerm) / srcGreen + srcGreen * invDstAlpha + dstGreen * invSrcAlpha + 255, 0xffff)) >> 8);
                        dstBlue = (byte)(((srcBlue == 0 || srcBlueTerm + dstBlueTerm <= alphaTerm) ? (srcBlue * invDstAlpha + dstBlue * invSrcAlpha) : System.Math.Min(srcAlpha * (srcBlueTerm + dstBlueTerm - alphaTerm) / srcBlue + srcBlue * invDstAlpha + dstBlue * invSrcAlpha + 255, 0xffff)) >> 8);
                        dstAlpha = (byte)(srcAlpha + dstAlpha - ((srcAlpha * dstAlpha + 255) >> 8));
                        destination[destinationOffset + 4 * index] = dstRed;
                        destination[destinationOffset + 4 * index + 1] = dstGreen;
                        destination[destinationOffset + 4 * index + 2] = dstBlue;
                        destination[destinationOffset + 4 * index + 3] = dstAlpha;
                    }
                }
            }
        }
        /// <summary>
        /// Blends 4-byte RGBA source pixels onto 3-byte RGB destination pixels that have no alpha
        /// byte. The destination is treated as opaque, and only its color bytes change.
        /// </summary>
        internal override void OpenDrive(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
        {
            // Fixed at 255, so invDstAlpha is 0 and the srcX * invDstAlpha parts drop out. The
            // result is burn plus dst * (1 - srcAlpha).
            byte dstAlpha = 255;
            byte dstRed, dstGreen, dstBlue, srcAlpha, srcRed, srcGreen, srcBlue;
            int index = 0;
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
                        srcAlpha = (byte)((srcAlpha * mask[maskOffset + index] + 0xff) >> 8);
                    }
                    if (srcAlpha != 0)
                    {
                        // The destination advances 3 bytes per pixel, while the source advances 4.
                        dstRed = destination[destinationOffset + 3 * index];
                        dstGreen = destination[destinationOffset + 3 * index + 1];
                        dstBlue = destination[destinationOffset + 3 * index + 2];
                        byte invDstAlpha = (byte)(255 - dstAlpha);
                        byte invSrcAlpha = (byte)(255 - srcAlpha);
                        int dstRedTerm = dstRed * srcAlpha;
                        int dstGreenTerm = dstGreen * srcAlpha;
                        int dstBlueTerm = dstBlue * srcAlpha;
                        int srcRedTerm = srcRed * dstAlpha;
                        int srcGreenTerm = srcGreen * dstAlpha;
                        int srcBlueTerm = srcBlue * dstAlpha;
                        int alphaTerm = srcAlpha * dstAlpha;
                        // With dstAlpha fixed at 255, these branches need no zero guard or clamp.
                        // A source channel of 0 makes the sum dst * srcAlpha, which can be at most
                        // 255 * srcAlpha, so the first branch is taken and the division is never
                        // reached. In the burn branch the quotient is at most 255 * srcAlpha, so
                        // the total stays at or below 65280.
                        dstRed = (byte)(((srcRedTerm + dstRedTerm <= alphaTerm) ? (srcRed * invDstAlpha + dstRed * invSrcAlpha) : (srcAlpha * (srcRedTerm + dstRedTerm - alphaTerm) / srcRed + srcRed * invDstAlpha + dstRed * invSrcAlpha + 255)) >> 8);
                        dstGreen = (byte)(((srcGreenTerm + dstGreenTerm <= alphaTerm) ? (srcGreen * invDstAlpha + dstGreen * invSrcAlpha) : (srcAlpha * (srcGreenTerm + dstGreenTerm - alphaTerm) / srcGreen + srcGreen * invDstAlpha + dstGreen * invSrcAlpha + 255)) >> 8);
                        dstBlue = (byte)(((srcBlueTerm + dstBlueTerm <= alphaTerm) ? (srcBlue * invDstAlpha + dstBlue * invSrcAlpha) : (srcAlpha * (srcBlueTerm + dstBlueTerm - alphaTerm) / srcBlue + srcBlue * invDstAlpha + dstBlue * invSrcAlpha + 255)) >> 8);
                        // No alpha is written, because the destination layout has none.
                        destination[destinationOffset + 3 * index] = dstRed;
                        destination[destinationOffset + 3 * index + 1] = dstGreen;
                        destination[destinationOffset + 3 * index + 2] = dstBlue;
                    }
                }
            }
        }
        /// <summary>
        /// Applies one packed ARGB color to 3-byte RGB destination pixels, treating the destination
        /// as opaque.
        /// </summary>
        internal override void OpenDrive(byte[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
        {
            byte dstAlpha = 255;
            byte dstRed, dstGreen, dstBlue, srcAlpha;
            byte srcRed, srcGreen, srcBlue;
            for (int index = 0; index < count; index++)
            {
                if (mask[maskOffset + index] != 0)
                {
                    srcRed = (byte)((color >> 16) & 0xff);
                    srcGreen = (byte)((color >> 8) & 0xff);
                    srcBlue = (byte)(color & 0xff);
                    srcAlpha = (byte)((color >> 24) & 0xff);
                    if (mask[maskOffset + index] < 255)
                    {
                        // Unlike the other overloads, partial coverage here scales the color
                        // channels as well as alpha. For example, red 200 with mask 128 becomes
                        // (25600 + 255) >> 8 = 100, and alpha 255 becomes 128.
                        srcRed = (byte)((srcRed * mask[maskOffset + index] + 0xff) >> 8);
                        srcGreen = (byte)((srcGreen * mask[maskOffset + index] + 0xff) >> 8);
                        srcBlue = (byte)((srcBlue * mask[maskOffset + index] + 0xff) >> 8);
                        srcAlpha = (byte)((srcAlpha * mask[maskOffset + index] + 0xff) >> 8);
                    }
                    if (srcAlpha != 0)
                    {
                        dstRed = destination[destinationOffset + 3 * index];
                        dstGreen = destination[destinationOffset + 3 * index + 1];
                        dstBlue = destination[destinationOffset + 3 * index + 2];
                        byte invDstAlpha = (byte)(255 - dstAlpha);
                        byte invSrcAlpha = (byte)(255 - srcAlpha);
                        int dstRedTerm = dstRed * srcAlpha;
                        int dstGreenTerm = dstGreen * srcAlpha;
                        int dstBlueTerm = dstBlue * srcAlpha;
                        int srcRedTerm = srcRed * dstAlpha;
                        int srcGreenTerm = srcGreen * dstAlpha;
                        int srcBlueTerm = srcBlue * dstAlpha;
                        int alphaTerm = srcAlpha * dstAlpha;
                        // A channel scaled down to 0 still takes the first branch, as the
                        // zero-guard reasoning for the array overload shows.
                        dstRed = (byte)(((srcRedTerm + dstRedTerm <= alphaTerm) ? (srcRed * invDstAlpha + dstRed * invSrcAlpha) : (srcAlpha * (srcRedTerm + dstRedTerm - alphaTerm) / srcRed + srcRed * invDstAlpha + dstRed * invSrcAlpha + 255)) >> 8);
                        dstGreen = (byte)(((srcGreenTerm + dstGreenTerm <= alphaTerm) ? (srcGreen * invDstAlpha + dstGreen * invSrcAlpha) : (srcAlpha * (srcGreenTerm + dstGreenTerm - alphaTerm) / srcGreen + srcGreen * invDstAlpha + dstGreen * invSrcAlpha + 255)) >> 8);
                        dstBlue = (byte)(((srcBlueTerm + dstBlueTerm <= alphaTerm) ? (srcBlue * invDstAlpha + dstBlue * invSrcAlpha) : (srcAlpha * (srcBlueTerm + dstBlueTerm - alphaTerm) / srcBlue + srcBlue * invDstAlpha + dstBlue * invSrcAlpha + 255)) >> 8);
                        destination[destinationOffset + 3 * index] = dstRed;
                        destination[destinationOffset + 3 * index + 1] = dstGreen;
                        destination[destinationOffset + 3 * index + 2] = dstBlue;
                    }
                }
            }
        }
        /// <summary>
        /// Blends 2-byte gray-plus-alpha source pixels onto 1-byte gray destination pixels. The
        /// destination is treated as opaque, and only its gray byte changes.
        /// </summary>
        internal override void RegisterOutline(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
        {
            byte dstAlpha = 255;
            byte dstGray, srcAlpha, srcGray;
            int index = 0;
            for (; index < count; index++)
            {
                if (mask[maskOffset + index] != 0)
                {
                    // The source stores gray first, then its alpha.
                    srcGray = source[sourceOffset + 2 * index];
                    srcAlpha = source[sourceOffset + 2 * index + 1];
                    if (mask[maskOffset + index] < 255)
                    {
                        srcAlpha = (byte)((srcAlpha * mask[maskOffset + index] + 0xff) >> 8);
                    }
                    if (srcAlpha != 0)
                    {
                        // The destination advances 1 byte per pixel, while the source advances 2.
                        dstGray = destination[destinationOffset + index];
                        byte invDstAlpha = (byte)(255 - dstAlpha);
                        byte invSrcAlpha = (byte)(255 - srcAlpha);
                        int dstGrayTerm = dstGray * srcAlpha;
                        int srcGrayTerm = srcGray * dstAlpha;
                        int alphaTerm = srcAlpha * dstAlpha;
                        // This is the single-channel form of the opaque-destination burn. For
                        // example, with source gray 200, destination gray 100 and alpha 255: 51000
                        // + 25500 = 76500 > 65025, so 255 * 11475 / 200 = 14630, plus 255 gives
                        // 14885, and >> 8 gives 58.
                        dstGray = (byte)(((srcGrayTerm + dstGrayTerm <= alphaTerm) ? (srcGray * invDstAlpha + dstGray * invSrcAlpha) : (srcAlpha * (srcGrayTerm + dstGrayTerm - alphaTerm) / srcGray + srcGray * invDstAlpha + dstGray * invSrcAlpha + 255)) >> 8);
                        destination[destinationOffset + index] = dstGray;
                    }
                }
            }
        }
        /// <summary>
        /// Applies one packed gray color to 1-byte gray destination pixels. The low byte of color
        /// is gray and the next byte is alpha.
        /// </summary>
        internal override void RegisterOutline(byte[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
        {
            byte dstAlpha = 255;
            byte dstGray;
            byte srcAlpha;
            byte srcGray = (byte)(color & 0xff);
            for (int index = 0; index < count; index++)
            {
                if (mask[maskOffset + index] != 0)
                {
                    // Alpha comes from bits 8 to 15, not 24 to 31, matching the gray color
                    // packing. It is re-read per pixel because mask scaling overwrites it.
                    srcAlpha = (byte)((color >> 8) & 0xff);
                    if (mask[maskOffset + index] < 255)
                    {
                        srcAlpha = (byte)((srcAlpha * mask[maskOffset + index] + 0xff) >> 8);
                    }
                    if (srcAlpha != 0)
                    {
                        dstGray = destination[destinationOffset + index];
                        byte invDstAlpha = (byte)(255 - dstAlpha);
                        byte invSrcAlpha = (byte)(255 - srcAlpha);
                        int dstGrayTerm = dstGray * srcAlpha;
                        int srcGrayTerm = srcGray * dstAlpha;
                        int alphaTerm = srcAlpha * dstAlpha;
                        dstGray = (byte)(((srcGrayTerm + dstGrayTerm <= alphaTerm) ? (srcGray * invDstAlpha + dstGray * invSrcAlpha) : (srcAlpha * (srcGrayTerm + dstGrayTerm - alphaTerm) / srcGray + srcGray * invDstAlpha + dstGray * invSrcAlpha + 255)) >> 8);
                        destination[destinationOffset + index] = dstGray;
                    }
                }
            }
        }
        /// <summary>
        /// Blends 2-byte gray-plus-alpha pixels onto 2-byte gray-plus-alpha pixels. The destination
        /// alpha is read from each pixel and updated as a union.
        /// </summary>
        internal override void PrintTextFile(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
        {
            byte dstAlpha, dstGray, srcAlpha, srcGray;
            int index = 0;
            for (; index < count; index++)
            {
                if (mask[maskOffset + index] != 0)
                {
                    srcGray = source[sourceOffset + 2 * index];
                    srcAlpha = source[sourceOffset + 2 * index + 1];
                    if (mask[maskOffset + index] < 255)
                    {
                        srcAlpha = (byte)((srcAlpha * mask[maskOffset + index] + 0xff) >> 8);
                    }
                    if (srcAlpha != 0)
                    {
                        // The destination alpha varies per pixel, so the zero guard and the 0xffff
                        // clamp below are needed.
                        dstGray = destination[destinationOffset + 2 * index];
                        dstAlpha = destination[destinationOffset + 2 * index + 1];
                        byte invDstAlpha = (byte)(255 - dstAlpha);
                        byte invSrcAlpha = (byte)(255 - srcAlpha);
                        int dstGrayTerm = dstGray * srcAlpha;
                        int srcGrayTerm = srcGray * dstAlpha;
                        int alphaTerm = srcAlpha * dstAlpha;
                        // Without the srcGray == 0 test, a destination gray above its own alpha
                        // would reach the burn branch and divide by zero.
                        dstGray = (byte)(((srcGray == 0 || srcGrayTerm + dstGrayTerm <= alphaTerm) ? (srcGray * invDstAlpha + dstGray * invSrcAlpha) : System.Math.Min(srcAlpha * (srcGrayTerm + dstGrayTerm - alphaTerm) / srcGray + srcGray * invDstAlpha + dstGray * invSrcAlpha + 255, 0xffff)) >> 8);
                        // For example, source 255 over destination 0 gives 255 + 0 - ((0 + 255) >>
                        // 8) = 255.
                        dstAlpha = (byte)(srcAlpha + dstAlpha - ((srcAlpha * dstAlpha + 255) >> 8));
                        destination[destinationOffset + 2 * index] = dstGray;
                        destination[destinationOffset + 2 * index + 1] = dstAlpha;
                    }
                }
            }
        }
        /// <summary>
        /// Applies one packed gray color, with gray in the low byte and alpha in the next, to
        /// 2-byte gray-plus-alpha destination pixels.
        /// </summary>
        internal override void PrintTextFile(byte[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
        {
            // This starting value is not used: every blended pixel overwrites dstAlpha from
            // destination before using it.
            byte dstAlpha = 255;
            byte dstGray;
            byte srcAlpha;
            byte srcGray = (byte)(color & 0xff);
            for (int index = 0; index < count; index++)
            {
                if (mask[maskOffset + index] != 0)
                {
                    srcAlpha = (byte)((color >> 8) & 0xff);
                    if (mask[maskOffset + index] < 255)
                    {
                        srcAlpha = (byte)((srcAlpha * mask[maskOffset + index] + 0xff) >> 8);
                    }
                    if (srcAlpha != 0)
                    {
                        dstGray = destination[destinationOffset + 2 * index];
                        dstAlpha = destination[destinationOffset + 2 * index + 1];
                        byte invDstAlpha = (byte)(255 - dstAlpha);
                        byte invSrcAlpha = (byte)(255 - srcAlpha);
                        int dstGrayTerm = dstGray * srcAlpha;
                        int srcGrayTerm = srcGray * dstAlpha;
                        int alphaTerm = srcAlpha * dstAlpha;
                        // Guarded and clamped like the array overload, because the destination
                        // alpha can be below 255.
                        dstGray = (byte)(((srcGray == 0 || srcGrayTerm + dstGrayTerm <= alphaTerm) ? (srcGray * invDstAlpha + dstGray * invSrcAlpha) : System.Math.Min(srcAlpha * (srcGrayTerm + dstGrayTerm - alphaTerm) / srcGray + srcGray * invDstAlpha + dstGray * invSrcAlpha + 255, 0xffff)) >> 8);
                        // The union result is written back so later blends over the same pixel see
                        // the combined coverage.
                        dstAlpha = (byte)(srcAlpha + dstAlpha - ((srcAlpha * dstAlpha + 255) >> 8));
                        destination[destinationOffset + 2 * index] = dstGray;
                        destination[destinationOffset + 2 * index + 1] = dstAlpha;
                    }
                }
            }
        }
    }
}
