/*
 * Composites runs of masked pixels onto destination buffers using one conditional per-channel
 * blend, repeated for five pixel layouts: packed ARGB ints, four-byte RGBA, three-byte opaque RGB,
 * two-byte gray plus alpha, and one-byte opaque gray. Every method walks count pixels and skips
 * any pixel whose mask byte is zero. It then scales the source alpha by the mask, skips fully
 * transparent results, and blends each color channel with the destination. Where the destination
 * stores alpha, it also writes back a combined alpha. The source is either a parallel pixel array
 * or one constant color int, and no state is kept, so calls are independent and need no order.
 */
namespace MivaFen.Render.Xamarin.Android
{
    /// <summary>
    /// The class has no fields. Each override reads only its arguments and writes only into
    /// destination, so results depend on nothing left behind by an earlier call.
    /// </summary>
    internal class BookmarkDictionary : ProcessLayout
    {
        public BookmarkDictionary()
        {
        }

        /// <summary>
        /// Blends int-packed pixels from source into destination, one int per pixel, with alpha in
        /// bits 24–31, red in 16–23, green in 8–15 and blue in 0–7.
        /// </summary>
        internal override void SortStub(int[] destination, int destinationOffset, int count, int[] source, int sourceOffset, byte[] mask, int maskOffset)
        {
            byte destAlpha;
            byte destRed;
            byte destGreen;
            byte destBlue;
            byte srcAlpha;
            byte srcRed;
            byte srcGreen;
            byte srcBlue;
            // Pixels are handled independently in index order. Each pixel's mask, source and
            // destination sit at their offset plus i, so every array must hold its offset plus
            // count entries. A count of zero or less writes nothing.
            for (int i = 0; i < count; i++)
            {
                // A zero mask byte leaves the destination pixel untouched, and nothing is read
                // from source for it.
                if (mask[maskOffset + i] != 0)
                {
                    // The int is signed, so >> sign-extends whenever alpha is 128 or more. The &
                    // 255 keeps only the wanted byte.
                    srcAlpha = (byte)(source[sourceOffset + i] >> 24 & 255);
                    srcRed = (byte)(source[sourceOffset + i] >> 16 & 255);
                    srcGreen = (byte)(source[sourceOffset + i] >> 8 & 255);
                    srcBlue = (byte)(source[sourceOffset + i] & 255);
                    // A mask of 255 keeps the source alpha as is. Any other nonzero mask scales it
                    // as (alpha·mask + 255) >> 8; for example, alpha 200 and mask 128 give (25600
                    // + 255) >> 8 = 100. With both factors at least 1 the result is at least 1, so
                    // mask scaling never turns a visible source transparent.
                    if (mask[maskOffset + i] < 255)
                    {
                        srcAlpha = (byte)(srcAlpha * mask[maskOffset + i] + 255 >> 8);
                    }
                    // Only a stored source alpha of zero reaches this skip, which leaves the
                    // destination pixel, alpha included, exactly as it was.
                    if (srcAlpha != 0)
                    {
                        destAlpha = (byte)(destination[destinationOffset + i] >> 24 & 255);
                        destRed = (byte)(destination[destinationOffset + i] >> 16 & 255);
                        destGreen = (byte)(destination[destinationOffset + i] >> 8 & 255);
                        destBlue = (byte)(destination[destinationOffset + i] & 255);
                        // The complements stand for 1 − Da and 1 − Sa on a 0–255 scale. Every sum
                        // below is therefore up to about 255 times a byte value, and the final >>
                        // 8 scales it back into one byte.
                        byte invDestAlpha = (byte)(255 - destAlpha);
                        byte invSrcAlpha = (byte)(255 - srcAlpha);
                        // These are D·Sa, and the source products after them are S·Da. Compared
                        // with Sa·Da, their sum decides which branch each channel takes.
                        int destRedTerm = destRed * srcAlpha;
                        int destGreenTerm = destGreen * srcAlpha;
                        int destBlueTerm = destBlue * srcAlpha;
                        int srcRedTerm = srcRed * destAlpha;
                        int srcGreenTerm = srcGreen * destAlpha;
                        int srcBlueTerm = srcBlue * destAlpha;
                        int alphaProduct = srcAlpha * destAlpha;
                        // If S·Da + D·Sa ≤ Sa·Da, the channel is just S·(1−Da) + D·(1−Sa).
                        // Otherwise Sa·(S·Da + D·Sa − Sa·Da)/S is added to that. The whole ternary
                        // is shifted by 8, but only the second branch adds 255 first. Sa is
                        // multiplied in before dividing by S, and the product stays under about 33
                        // million, well inside int. Example with an opaque destination, S 200, Sa
                        // 255, D 100: 255·11475/200 = 14630, and (14630 + 255) >> 8 = 58. A zero
                        // source channel takes the first branch, and the second is capped at
                        // 0xFFFF before the shift.
                        destRed = (byte)((srcRed == 0 || srcRedTerm + destRedTerm <= alphaProduct ? srcRed * invDestAlpha + destRed * invSrcAlpha : System.Math.Min(srcAlpha * (srcRedTerm + destRedTerm - alphaProduct) / srcRed + srcRed * invDestAlpha + destRed * invSrcAlpha + 255, 0xffff)) >> 8);
                        destGreen = (byte)((srcGreen == 0 || srcGreenTerm + destGreenTerm <= alphaProduct ? srcGreen * invDestAlpha + destGreen * invSrcAlpha : System.Math.Min(srcAlpha * (srcGreenTerm + destGreenTerm - alphaProduct) / srcGreen + srcGreen * invDestAlpha + destGreen * invSrcAlpha + 255, 0xffff)) >> 8);
                        destBlue = (byte)((srcBlue == 0 || srcBlueTerm + destBlueTerm <= alphaProduct ? srcBlue * invDestAlpha + destBlue * invSrcAlpha : System.Math.Min(srcAlpha * (srcBlueTerm + destBlueTerm - alphaProduct) / srcBlue + srcBlue * invDestAlpha + destBlue * invSrcAlpha + 255, 0xffff)) >> 8);
                        // Combined alpha is Sa + Da minus Sa·Da/255, rounded with +255 >> 8. For
                        // example, Sa 128 and Da 128 give 128 + 128 − ((16384 + 255) >> 8) = 256 −
                        // 64 = 192, and two opaque inputs stay at 255.
                        destAlpha = (byte)(srcAlpha + destAlpha - (srcAlpha * destAlpha + 255 >> 8));
                        // Repacks into the same bit positions used when unpacking. An alpha of 128
                        // or more makes the int negative, and the & 255 on the next read undoes
                        // that.
                        destination[destinationOffset + i] = (destAlpha << 24) + (destRed << 16) + (destGreen << 8) + destBlue;
                    }
                }
            }
        }

        /// <summary>
        /// Same blend, but one constant ARGB color is the source for every pixel. Its three color
        /// channels are unpacked once before the loop because they never change.
        /// </summary>
        internal override void SortStub(int[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
        {
            byte destAlpha;
            byte destRed;
            byte destGreen;
            byte destBlue;
            byte srcAlpha;
            byte srcRed = (byte)(color >> 16 & 255);
            byte srcGreen = (byte)(color >> 8 & 255);
            byte srcBlue = (byte)(color & 255);
            for (int i = 0; i < count; i++)
            {
                if (mask[maskOffset + i] != 0)
                {
                    // Alpha is reloaded from color on each pixel because the mask scaling below
                    // overwrites srcAlpha. Without the reload, the next pixel would start from an
                    // already scaled value.
                    srcAlpha = (byte)(color >> 24 & 255);
                    if (mask[maskOffset + i] < 255)
                    {
                        srcAlpha = (byte)(srcAlpha * mask[maskOffset + i] + 255 >> 8);
                    }
                    if (srcAlpha != 0)
                    {
                        destAlpha = (byte)(destination[destinationOffset + i] >> 24 & 255);
                        destRed = (byte)(destination[destinationOffset + i] >> 16 & 255);
                        destGreen = (byte)(destination[destinationOffset + i] >> 8 & 255);
                        destBlue = (byte)(destination[destinationOffset + i] & 255);
                        byte invDestAlpha = (byte)(255 - destAlpha);
                        byte invSrcAlpha = (byte)(255 - srcAlpha);
                        int destRedTerm = destRed * srcAlpha;
                        int destGreenTerm = destGreen * srcAlpha;
                        int destBlueTerm = destBlue * srcAlpha;
                        int srcRedTerm = srcRed * destAlpha;
                        int srcGreenTerm = srcGreen * destAlpha;
                        int srcBlueTerm = srcBlue * destAlpha;
                        int alphaProduct = srcAlpha * destAlpha;
                        // The srcRed == 0 test keeps the second branch from dividing by zero. With
                        // Da below 255 a zero source channel can still pass the threshold: Da 100,
                        // D 200 and Sa 255 give 0 + 51000 > 25500. The guard sends it to the first
                        // branch instead, which gives (0·155 + 200·0) >> 8 = 0.
                        destRed = (byte)((srcRed == 0 || srcRedTerm + destRedTerm <= alphaProduct ? srcRed * invDestAlpha + destRed * invSrcAlpha : System.Math.Min(srcAlpha * (srcRedTerm + destRedTerm - alphaProduct) / srcRed + srcRed * invDestAlpha + destRed * invSrcAlpha + 255, 0xffff)) >> 8);
                        destGreen = (byte)((srcGreen == 0 || srcGreenTerm + destGreenTerm <= alphaProduct ? srcGreen * invDestAlpha + destGreen * invSrcAlpha : System.Math.Min(srcAlpha * (srcGreenTerm + destGreenTerm - alphaProduct) / srcGreen + srcGreen * invDestAlpha + destGreen * invSrcAlpha + 255, 0xffff)) >> 8);
                        destBlue = (byte)((srcBlue == 0 || srcBlueTerm + destBlueTerm <= alphaProduct ? srcBlue * invDestAlpha + destBlue * invSrcAlpha : System.Math.Min(srcAlpha * (srcBlueTerm + destBlueTerm - alphaProduct) / srcBlue + srcBlue * invDestAlpha + destBlue * invSrcAlpha + 255, 0xffff)) >> 8);
                        destAlpha = (byte)(srcAlpha + destAlpha - (srcAlpha * destAlpha + 255 >> 8));
                        // Alpha is shifted into the top byte, so a pixel that was skipped above
                        // and one blended here share the same packing.
                        destination[destinationOffset + i] = (destAlpha << 24) + (destRed << 16) + (destGreen << 8) + destBlue;
                    }
                }
            }
        }

        /// <summary>
        /// Byte-array form: source and destination both store four bytes per pixel in R, G, B, A
        /// order. Pixel i therefore starts at offset + 4·i, while mask stays one byte per pixel at
        /// maskOffset + i.
        /// </summary>
        internal override void SortStub(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
        {
            byte destAlpha;
            byte destRed;
            byte destGreen;
            byte destBlue;
            byte srcAlpha;
            byte srcRed;
            byte srcGreen;
            byte srcBlue;
            for (int i = 0; i < count; i++)
            {
                if (mask[maskOffset + i] != 0)
                {
                    // In this layout alpha is the last byte, unlike the packed int, where it is
                    // the top byte.
                    srcRed = source[sourceOffset + 4 * i];
                    srcGreen = source[sourceOffset + 4 * i + 1];
                    srcBlue = source[sourceOffset + 4 * i + 2];
                    srcAlpha = source[sourceOffset + 4 * i + 3];
                    if (mask[maskOffset + i] < 255)
                    {
                        srcAlpha = (byte)(srcAlpha * mask[maskOffset + i] + 255 >> 8);
                    }
                    if (srcAlpha != 0)
                    {
                        // Destination alpha comes from the pixel's own fourth byte. A partly
                        // transparent destination therefore both weights the source terms and
                        // feeds the combined alpha below.
                        destRed = destination[destinationOffset + 4 * i];
                        destGreen = destination[destinationOffset + 4 * i + 1];
                        destBlue = destination[destinationOffset + 4 * i + 2];
                        destAlpha = destination[destinationOffset + 4 * i + 3];
                        byte invDestAlpha = (byte)(255 - destAlpha);
                        byte invSrcAlpha = (byte)(255 - srcAlpha);
                        int destRedTerm = destRed * srcAlpha;
                        int destGreenTerm = destGreen * srcAlpha;
                        int destBlueTerm = destBlue * srcAlpha;
                        int srcRedTerm = srcRed * destAlpha;
                        int srcGreenTerm = srcGreen * destAlpha;
                        int srcBlueTerm = srcBlue * destAlpha;
                        int alphaProduct = srcAlpha * destAlpha;
                        destRed = (byte)((srcRed == 0 || srcRedTerm + destRedTerm <= alphaProduct ? srcRed * invDestAlpha + destRed * invSrcAlpha : System.Math.Min(srcAlpha * (srcRedTerm + destRedTerm - alphaProduct) / srcRed + srcRed * invDestAlpha + destRed * invSrcAlpha + 255, 0xffff)) >> 8);
                        destGreen = (byte)((srcGreen == 0 || srcGreenTerm + destGreenTerm <= alphaProduct ? srcGreen * invDestAlpha + destGreen * invSrcAlpha : System.Math.Min(srcAlpha * (srcGreenTerm + destGreenTerm - alphaProduct) / srcGreen + srcGreen * invDestAlpha + destGreen * invSrcAlpha + 255, 0xffff)) >> 8);
                        destBlue = (byte)((srcBlue == 0 || srcBlueTerm + destBlueTerm <= alphaProduct ? srcBlue * invDestAlpha + destBlue * invSrcAlpha : System.Math.Min(srcAlpha * (srcBlueTerm + destBlueTerm - alphaProduct) / srcBlue + srcBlue * invDestAlpha + destBlue * invSrcAlpha + 255, 0xffff)) >> 8);
                        destAlpha = (byte)(srcAlpha + destAlpha - (srcAlpha * destAlpha + 255 >> 8));
                        // The results are already bytes, so each goes straight into its own slot
                        // instead of being repacked.
                        destination[destinationOffset + 4 * i] = destRed;
                        destination[destinationOffset + 4 * i + 1] = destGreen;
                        destination[destinationOffset + 4 * i + 2] = destBlue;
                        destination[destinationOffset + 4 * i + 3] = destAlpha;
                    }
                }
            }
        }

        /// <summary>
        /// Constant color onto four-byte RGBA pixels. The color is still read as a packed ARGB int,
        /// but results are written in R, G, B, A byte order.
        /// </summary>
        internal override void SortStub(byte[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
        {
            byte destAlpha;
            byte destRed;
            byte destGreen;
            byte destBlue;
            byte srcAlpha;
            byte srcRed = (byte)(color >> 16 & 255);
            byte srcGreen = (byte)(color >> 8 & 255);
            byte srcBlue = (byte)(color & 255);
            for (int i = 0; i < count; i++)
            {
                if (mask[maskOffset + i] != 0)
                {
                    // Taken afresh from color for each pixel, since the mask scaling just below
                    // replaces it.
                    srcAlpha = (byte)(color >> 24 & 255);
                    if (mask[maskOffset + i] < 255)
                    {
                        srcAlpha = (byte)(srcAlpha * mask[maskOffset + i] + 255 >> 8);
                    }
                    if (srcAlpha != 0)
                    {
                        // Each destination pixel keeps its own alpha here, so the blend weights
                        // differ pixel by pixel even though the source color is fixed.
                        destRed = destination[destinationOffset + 4 * i];
                        destGreen = destination[destinationOffset + 4 * i + 1];
                        destBlue = destination[destinationOffset + 4 * i + 2];
                        destAlpha = destination[destinationOffset + 4 * i + 3];
                        byte invDestAlpha = (byte)(255 - destAlpha);
                        byte invSrcAlpha = (byte)(255 - srcAlpha);
                        int destRedTerm = destRed * srcAlpha;
                        int destGreenTerm = destGreen * srcAlpha;
                        int destBlueTerm = destBlue * srcAlpha;
                        int srcRedTerm = srcRed * destAlpha;
                        int srcGreenTerm = srcGreen * destAlpha;
                        int srcBlueTerm = srcBlue * destAlpha;
                        int alphaProduct = srcAlpha * destAlpha;
                        destRed = (byte)((srcRed == 0 || srcRedTerm + destRedTerm <= alphaProduct ? srcRed * invDestAlpha + destRed * invSrcAlpha : System.Math.Min(srcAlpha * (srcRedTerm + destRedTerm - alphaProduct) / srcRed + srcRed * invDestAlpha + destRed * invSrcAlpha + 255, 0xffff)) >> 8);
                        destGreen = (byte)((srcGreen == 0 || srcGreenTerm + destGreenTerm <= alphaProduct ? srcGreen * invDestAlpha + destGreen * invSrcAlpha : System.Math.Min(srcAlpha * (srcGreenTerm + destGreenTerm - alphaProduct) / srcGreen + srcGreen * invDestAlpha + destGreen * invSrcAlpha + 255, 0xffff)) >> 8);
                        destBlue = (byte)((srcBlue == 0 || srcBlueTerm + destBlueTerm <= alphaProduct ? srcBlue * invDestAlpha + destBlue * invSrcAlpha : System.Math.Min(srcAlpha * (srcBlueTerm + destBlueTerm - alphaProduct) / srcBlue + srcBlue * invDestAlpha + destBlue * invSrcAlpha + 255, 0xffff)) >> 8);
                        destAlpha = (byte)(srcAlpha + destAlpha - (srcAlpha * destAlpha + 255 >> 8));
                        destination[destinationOffset + 4 * i] = destRed;
                        destination[destinationOffset + 4 * i + 1] = destGreen;
                        destination[destinationOffset + 4 * i + 2] = destBlue;
                        destination[destinationOffset + 4 * i + 3] = destAlpha;
                    }
                }
            }
        }

        /// <summary>
        /// Four-byte RGBA source onto a three-byte RGB destination that stores no alpha. The
        /// destination is treated as fully opaque throughout.
        /// </summary>
        internal override void TestSolution(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
        {
            // Fixing Da at 255 makes 1 − Da zero, so the S·(1 − Da) term always drops out and
            // every source product becomes S·255.
            byte destAlpha = 255;
            byte destRed;
            byte destGreen;
            byte destBlue;
            byte srcAlpha;
            byte srcRed;
            byte srcGreen;
            byte srcBlue;
            for (int i = 0; i < count; i++)
            {
                if (mask[maskOffset + i] != 0)
                {
                    srcRed = source[sourceOffset + 4 * i];
                    srcGreen = source[sourceOffset + 4 * i + 1];
                    srcBlue = source[sourceOffset + 4 * i + 2];
                    srcAlpha = source[sourceOffset + 4 * i + 3];
                    if (mask[maskOffset + i] < 255)
                    {
                        srcAlpha = (byte)(srcAlpha * mask[maskOffset + i] + 255 >> 8);
                    }
                    if (srcAlpha != 0)
                    {
                        // The destination steps three bytes per pixel while the source steps four,
                        // so the two offsets advance at different rates.
                        destRed = destination[destinationOffset + 3 * i];
                        destGreen = destination[destinationOffset + 3 * i + 1];
                        destBlue = destination[destinationOffset + 3 * i + 2];
                        byte invDestAlpha = (byte)(255 - destAlpha);
                        byte invSrcAlpha = (byte)(255 - srcAlpha);
                        int destRedTerm = destRed * srcAlpha;
                        int destGreenTerm = destGreen * srcAlpha;
                        int destBlueTerm = destBlue * srcAlpha;
                        int srcRedTerm = srcRed * destAlpha;
                        int srcGreenTerm = srcGreen * destAlpha;
                        int srcBlueTerm = srcBlue * destAlpha;
                        int alphaProduct = srcAlpha * destAlpha;
                        // There is no srcRed == 0 test here, and the division is still never
                        // reached with a zero channel. With Da fixed at 255, a zero S gives D·Sa ≤
                        // 255·Sa, so the first branch is taken. For example, S 0, D 255 and Sa 255
                        // give 65025 ≤ 65025 and a result of (0 + 255·0) >> 8 = 0.
                        destRed = (byte)((srcRedTerm + destRedTerm <= alphaProduct ? srcRed * invDestAlpha + destRed * invSrcAlpha : srcAlpha * (srcRedTerm + destRedTerm - alphaProduct) / srcRed + srcRed * invDestAlpha + destRed * invSrcAlpha + 255) >> 8);
                        destGreen = (byte)((srcGreenTerm + destGreenTerm <= alphaProduct ? srcGreen * invDestAlpha + destGreen * invSrcAlpha : srcAlpha * (srcGreenTerm + destGreenTerm - alphaProduct) / srcGreen + srcGreen * invDestAlpha + destGreen * invSrcAlpha + 255) >> 8);
                        destBlue = (byte)((srcBlueTerm + destBlueTerm <= alphaProduct ? srcBlue * invDestAlpha + destBlue * invSrcAlpha : srcAlpha * (srcBlueTerm + destBlueTerm - alphaProduct) / srcBlue + srcBlue * invDestAlpha + destBlue * invSrcAlpha + 255) >> 8);
                        // Only the three color bytes are written. No combined alpha is computed,
                        // because this layout has nowhere to keep it.
                        destination[destinationOffset + 3 * i] = destRed;
                        destination[destinationOffset + 3 * i + 1] = destGreen;
                        destination[destinationOffset + 3 * i + 2] = destBlue;
                    }
                }
            }
        }

        /// <summary>
        /// Constant ARGB color onto opaque three-byte RGB pixels. The color channels are unpacked
        /// once, and alpha is taken per pixel.
        /// </summary>
        internal override void TestSolution(byte[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
        {
            byte destAlpha = 255;
            byte destRed;
            byte destGreen;
            byte destBlue;
            byte srcAlpha;
            byte srcRed = (byte)(color >> 16 & 255);
            byte srcGreen = (byte)(color >> 8 & 255);
            byte srcBlue = (byte)(color & 255);
            for (int i = 0; i < count; i++)
            {
                if (mask[maskOffset + i] != 0)
                {
                    // Starts from the color's own alpha on every pixel before the mask is applied.
                    srcAlpha = (byte)(color >> 24 & 255);
                    if (mask[maskOffset + i] < 255)
                    {
                        srcAlpha = (byte)(srcAlpha * mask[maskOffset + i] + 255 >> 8);
                    }
                    if (srcAlpha != 0)
                    {
                        // Three bytes per pixel at 3·i, with no alpha byte to read.
                        destRed = destination[destinationOffset + 3 * i];
                        destGreen = destination[destinationOffset + 3 * i + 1];
                        destBlue = destination[destinationOffset + 3 * i + 2];
                        byte invDestAlpha = (byte)(255 - destAlpha);
                        byte invSrcAlpha = (byte)(255 - srcAlpha);
                        int destRedTerm = destRed * srcAlpha;
                        int destGreenTerm = destGreen * srcAlpha;
                        int destBlueTerm = destBlue * srcAlpha;
                        int srcRedTerm = srcRed * destAlpha;
                        int srcGreenTerm = srcGreen * destAlpha;
                        int srcBlueTerm = srcBlue * destAlpha;
                        int alphaProduct = srcAlpha * destAlpha;
                        // Second-branch example with the opaque destination: S 128, D 64 and Sa
                        // 128 give 32640 + 8192 > 32640. That yields 128·8192/128 = 8192, plus
                        // 64·127 = 8128, plus 255, for 16575, and >> 8 gives 64.
                        destRed = (byte)((srcRedTerm + destRedTerm <= alphaProduct ? srcRed * invDestAlpha + destRed * invSrcAlpha : srcAlpha * (srcRedTerm + destRedTerm - alphaProduct) / srcRed + srcRed * invDestAlpha + destRed * invSrcAlpha + 255) >> 8);
                        destGreen = (byte)((srcGreenTerm + destGreenTerm <= alphaProduct ? srcGreen * invDestAlpha + destGreen * invSrcAlpha : srcAlpha * (srcGreenTerm + destGreenTerm - alphaProduct) / srcGreen + srcGreen * invDestAlpha + destGreen * invSrcAlpha + 255) >> 8);
                        destBlue = (byte)((srcBlueTerm + destBlueTerm <= alphaProduct ? srcBlue * invDestAlpha + destBlue * invSrcAlpha : srcAlpha * (srcBlueTerm + destBlueTerm - alphaProduct) / srcBlue + srcBlue * invDestAlpha + destBlue * invSrcAlpha + 255) >> 8);
                        destination[destinationOffset + 3 * i] = destRed;
                        destination[destinationOffset + 3 * i + 1] = destGreen;
                        destination[destinationOffset + 3 * i + 2] = destBlue;
                    }
                }
            }
        }

        /// <summary>
        /// Two-byte gray-plus-alpha source onto a one-byte gray destination that is treated as
        /// opaque. Source pixel i starts at 2·i, destination pixel i at i.
        /// </summary>
        internal override void UpdateDisk(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
        {
            byte destAlpha = 255;
            byte destGray;
            byte srcAlpha;
            byte srcGray;
            for (int i = 0; i < count; i++)
            {
                if (mask[maskOffset + i] != 0)
                {
                    // Gray comes first and alpha second in each source pair.
                    srcGray = source[sourceOffset + 2 * i];
                    srcAlpha = source[sourceOffset + 2 * i + 1];
                    if (mask[maskOffset + i] < 255)
                    {
                        srcAlpha = (byte)(srcAlpha * mask[maskOffset + i] + 255 >> 8);
                    }
                    if (srcAlpha != 0)
                    {
                        // The destination has no alpha byte beside its gray; destAlpha keeps the
                        // 255 it was declared with.
                        destGray = destination[destinationOffset + i];
                        byte invDestAlpha = (byte)(255 - destAlpha);
                        byte invSrcAlpha = (byte)(255 - srcAlpha);
                        int destGrayTerm = destGray * srcAlpha;
                        int srcGrayTerm = srcGray * destAlpha;
                        int alphaProduct = srcAlpha * destAlpha;
                        // This is the color formula for a single channel with Da at 255. As in the
                        // RGB case, a zero srcGray always lands in the first branch. A non-zero
                        // example: S 50, D 50 and Sa 255 give 12750 + 12750 ≤ 65025, and (0 +
                        // 50·0) >> 8 = 0.
                        destGray = (byte)((srcGrayTerm + destGrayTerm <= alphaProduct ? srcGray * invDestAlpha + destGray * invSrcAlpha : srcAlpha * (srcGrayTerm + destGrayTerm - alphaProduct) / srcGray + srcGray * invDestAlpha + destGray * invSrcAlpha + 255) >> 8);
                        destination[destinationOffset + i] = destGray;
                    }
                }
            }
        }

        /// <summary>
        /// Constant gray color onto opaque one-byte gray pixels. Here color packs only two bytes,
        /// alpha in bits 8–15 and gray in bits 0–7, unlike the ARGB int used by the color methods
        /// above.
        /// </summary>
        internal override void UpdateDisk(byte[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
        {
            byte destAlpha = 255;
            byte destGray;
            byte colorAlpha = (byte)(color >> 8 & 255);
            byte srcGray = (byte)(color & 255);
            for (int i = 0; i < count; i++)
            {
                if (mask[maskOffset + i] != 0)
                {
                    // A per-pixel copy of the color's alpha, so one pixel's mask scaling does not
                    // carry over to the next.
                    byte srcAlpha = colorAlpha;
                    if (mask[maskOffset + i] < 255)
                    {
                        srcAlpha = (byte)(srcAlpha * mask[maskOffset + i] + 255 >> 8);
                    }
                    if (srcAlpha != 0)
                    {
                        destGray = destination[destinationOffset + i];
                        byte invDestAlpha = (byte)(255 - destAlpha);
                        byte invSrcAlpha = (byte)(255 - srcAlpha);
                        int destGrayTerm = destGray * srcAlpha;
                        int srcGrayTerm = srcGray * destAlpha;
                        int alphaProduct = srcAlpha * destAlpha;
                        destGray = (byte)((srcGrayTerm + destGrayTerm <= alphaProduct ? srcGray * invDestAlpha + destGray * invSrcAlpha : srcAlpha * (srcGrayTerm + destGrayTerm - alphaProduct) / srcGray + srcGray * invDestAlpha + destGray * invSrcAlpha + 255) >> 8);
                        destination[destinationOffset + i] = destGray;
                    }
                }
            }
        }

        /// <summary>
        /// Gray-plus-alpha pairs blended onto gray-plus-alpha pairs. Destination alpha is read and
        /// rewritten, and the formula keeps the zero-source test and the 0xFFFF cap, because with
        /// Da below 255 a zero gray can pass the threshold.
        /// </summary>
        internal override void CleanDisk(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
        {
            byte destAlpha;
            byte destGray;
            byte srcAlpha;
            byte srcGray;
            for (int i = 0; i < count; i++)
            {
                if (mask[maskOffset + i] != 0)
                {
                    srcGray = source[sourceOffset + 2 * i];
                    srcAlpha = source[sourceOffset + 2 * i + 1];
                    if (mask[maskOffset + i] < 255)
                    {
                        srcAlpha = (byte)(srcAlpha * mask[maskOffset + i] + 255 >> 8);
                    }
                    if (srcAlpha != 0)
                    {
                        // The destination pair mirrors the source pair: gray at 2·i, alpha at 2·i
                        // + 1.
                        destGray = destination[destinationOffset + 2 * i];
                        destAlpha = destination[destinationOffset + 2 * i + 1];
                        byte invDestAlpha = (byte)(255 - destAlpha);
                        byte invSrcAlpha = (byte)(255 - srcAlpha);
                        int destGrayTerm = destGray * srcAlpha;
                        int srcGrayTerm = srcGray * destAlpha;
                        int alphaProduct = srcAlpha * destAlpha;
                        // Example of the guard at work: S 0, D 128, Da 64 and Sa 128 give 0 +
                        // 16384 > 8192, so without the srcGray == 0 test the second branch would
                        // divide by zero. The first branch gives (0·191 + 128·127) >> 8 = 16256 >>
                        // 8 = 63.
                        destGray = (byte)((srcGray == 0 || srcGrayTerm + destGrayTerm <= alphaProduct ? srcGray * invDestAlpha + destGray * invSrcAlpha : System.Math.Min(srcAlpha * (srcGrayTerm + destGrayTerm - alphaProduct) / srcGray + srcGray * invDestAlpha + destGray * invSrcAlpha + 255, 0xffff)) >> 8);
                        // An opaque source always yields 255 here, since (255·Da + 255) >> 8
                        // equals Da for every Da from 0 to 255. For example, Da 100 gives 255 +
                        // 100 − 100 = 255.
                        destAlpha = (byte)(srcAlpha + destAlpha - (srcAlpha * destAlpha + 255 >> 8));
                        destination[destinationOffset + 2 * i] = destGray;
                        destination[destinationOffset + 2 * i + 1] = destAlpha;
                    }
                }
            }
        }

        /// <summary>
        /// Constant gray color, packed as in the opaque-gray color method, blended onto
        /// gray-plus-alpha pairs.
        /// </summary>
        internal override void CleanDisk(byte[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
        {
            byte destAlpha;
            byte destGray;
            byte colorAlpha = (byte)(color >> 8 & 255);
            byte srcGray = (byte)(color & 255);
            for (int i = 0; i < count; i++)
            {
                if (mask[maskOffset + i] != 0)
                {
                    // Reset from the color's alpha for each pixel before the mask scales it.
                    byte srcAlpha = colorAlpha;
                    if (mask[maskOffset + i] < 255)
                    {
                        srcAlpha = (byte)(srcAlpha * mask[maskOffset + i] + 255 >> 8);
                    }
                    if (srcAlpha != 0)
                    {
                        destGray = destination[destinationOffset + 2 * i];
                        destAlpha = destination[destinationOffset + 2 * i + 1];
                        byte invDestAlpha = (byte)(255 - destAlpha);
                        byte invSrcAlpha = (byte)(255 - srcAlpha);
                        int destGrayTerm = destGray * srcAlpha;
                        int srcGrayTerm = srcGray * destAlpha;
                        int alphaProduct = srcAlpha * destAlpha;
                        // Same guarded and capped gray blend as the pair-source method above, with
                        // srcGray fixed for the whole run.
                        destGray = (byte)((srcGray == 0 || srcGrayTerm + destGrayTerm <= alphaProduct ? srcGray * invDestAlpha + destGray * invSrcAlpha : System.Math.Min(srcAlpha * (srcGrayTerm + destGrayTerm - alphaProduct) / srcGray + srcGray * invDestAlpha + destGray * invSrcAlpha + 255, 0xffff)) >> 8);
                        // The combined alpha is stored beside the gray, so a later blend onto this
                        // pixel sees the accumulated coverage.
                        destAlpha = (byte)(srcAlpha + destAlpha - (srcAlpha * destAlpha + 255 >> 8));
                        destination[destinationOffset + 2 * i] = destGray;
                        destination[destinationOffset + 2 * i + 1] = destAlpha;
                    }
                }
            }
        }
    }
}
