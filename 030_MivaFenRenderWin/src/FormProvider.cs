/*
 * Blends a run of pixels into a destination buffer in place, using a two-branch per-channel
 * formula that divides by the source channel. Where the destination carries alpha, it is merged as
 * srcA + dstA minus their product over 256. Each method pairs a per-pixel source buffer with a
 * per-pixel coverage byte array, or one packed color with that coverage array. The layouts are
 * packed 32-bit ARGB ints, four bytes R,G,B,A, three-byte R,G,B with an implied opaque
 * destination, two-byte value/alpha pairs, or one-byte values. Coverage 0 leaves a pixel
 * untouched, coverage below 255 scales the source alpha first, and a scaled alpha of 0 also skips
 * the pixel. All arithmetic is integer, rounding up by adding 0xff before shifting right by 8.
 */
using System;
using System.Drawing.Imaging;

namespace MivaFen.Render.Win
{
    /// <summary>
    /// Overrides every virtual of ViewCollection and keeps no fields, so one instance can serve any
    /// number of calls.
    /// </summary>
    internal class FormProvider : ViewCollection
    {
        public FormProvider()
        {
        }

        /// <summary>
        /// Packed-int form: pixel i reads source containerHeader[valuesSet + i] and coverage
        /// dataPosition[messageMap + i], and rewrites reasonSet[wrapperSet + i]; queryID is the
        /// pixel count. Each array must reach its offset plus queryID, or indexing throws
        /// IndexOutOfRangeException. Channels sit as A in bits 24-31, R 16-23, G 8-15, B 0-7.
        /// </summary>
        internal override void AttachEditor(int[] reasonSet, int wrapperSet, int queryID, int[] containerHeader, int valuesSet, Byte[] dataPosition, int messageMap)
        {
            // Keeps the (Byte) narrowing casts truncating rather than throwing, even if the
            // project turns on overflow checking.
            unchecked
            {
                Byte dstA, dstR, dstG, dstB, srcA, srcR, srcG, srcB;

                for (int i = 0; i < queryID; i++)
                {
                    // Coverage 0 skips the pixel before the destination is even read.
                    if (dataPosition[messageMap + i] != 0)
                    {
                        // Shifting the signed int and masking with 0xff still yields 0-255 when
                        // the alpha is 128 or more and the int is negative.
                        srcA = (Byte)((containerHeader[valuesSet + i] >> 24) & 0xff);
                        srcR = (Byte)((containerHeader[valuesSet + i] >> 16) & 0xff);
                        srcG = (Byte)((containerHeader[valuesSet + i] >> 8) & 0xff);
                        srcB = (Byte)(containerHeader[valuesSet + i] & 0xff);

                        // Partial coverage scales the alpha by coverage/256, rounded up: srcA 200
                        // at coverage 128 gives (25600 + 255) >> 8 = 100. Coverage 255 bypasses
                        // this, so full coverage does not shave the alpha to 254/256 of itself.
                        if (dataPosition[messageMap + i] < 255)
                        {
                            srcA = (Byte)((srcA * dataPosition[messageMap + i] + 0xff) >> 8);
                        }

                        // A scaled alpha of 0 would change nothing, so the destination pixel is
                        // left as it was.
                        if (srcA != 0)
                        {
                            dstA = (Byte)((reasonSet[wrapperSet + i] >> 24) & 0xff);
                            dstR = (Byte)((reasonSet[wrapperSet + i] >> 16) & 0xff);
                            dstG = (Byte)((reasonSet[wrapperSet + i] >> 8) & 0xff);
                            dstB = (Byte)(reasonSet[wrapperSet + i] & 0xff);

                            // Every product here is two bytes, at most 65025, and the largest
                            // intermediate below, srcA * (fsr + fsa - x), stays under 255 *
                            // 130050, well inside int.
                            Byte _dstA = (Byte)(0xff - dstA);
                            Byte _srcA = (Byte)(0xff - srcA);
                            int fsa = (dstR * srcA);
                            int fsa2 = (dstG * srcA);
                            int fsa3 = (dstB * srcA);
                            int fsr = (srcR * dstA);
                            int fsr2 = (srcG * dstA);
                            int fsr3 = (srcB * dstA);
                            int x = srcA * dstA;

                            // If srcR*dstA + dstR*srcA exceeds srcA*dstA and srcR is nonzero, the
                            // result is srcA times that excess divided by srcR, plus both
                            // inverse-alpha terms, capped at 0xffff before the shift. Otherwise
                            // only the inverse-alpha terms remain. Example with both alphas 255,
                            // srcR 100 and dstR 200: the excess is 25500 + 51000 - 65025 = 11475,
                            // 255*11475/100 = 29261, adding 0xff gives 29516, and >> 8 yields 115.
                            // The srcR test keeps the division away from zero.
                            dstR = (Byte)(((srcR != 0 && fsr + fsa > x) ? System.Math.Min((srcA * (fsr + fsa - x)) / srcR + srcR * _dstA + dstR * _srcA + 0xff, 0xffff) >> 8 : (srcR * _dstA + dstR * _srcA) >> 8));

                            // Green and blue apply the red rule with their own cross products.
                            dstG = (Byte)(((srcG != 0 && fsr2 + fsa2 > x) ? System.Math.Min((srcA * (fsr2 + fsa2 - x)) / srcG + srcG * _dstA + dstG * _srcA + 0xff, 0xffff) >> 8 : (srcG * _dstA + dstG * _srcA) >> 8));

                            dstB = (Byte)(((srcB != 0 && fsr3 + fsa3 > x) ? System.Math.Min((srcA * (fsr3 + fsa3 - x)) / srcB + srcB * _dstA + dstB * _srcA + 0xff, 0xffff) >> 8 : (srcB * _dstA + dstB * _srcA) >> 8));


                            // Alpha union rounded up: srcA 100 over dstA 200 gives 100 + 200 -
                            // ((20000 + 255) >> 8) = 300 - 79 = 221.
                            dstA = (Byte)(srcA + dstA - ((srcA * dstA + 0xff) >> 8));

                            // Repacks in the same ARGB bit layout the pixel was read from.
                            reasonSet[wrapperSet + i] = unchecked((Int32)((dstA << 24) + (dstR << 16) + (dstG << 8) + dstB));
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Blends one packed ARGB color through the coverage array valuesSet[dataPosition + i]. The
        /// R, G and B bytes are split out once before the loop because nothing in the loop changes
        /// them.
        /// </summary>
        internal override void AttachEditor(int[] reasonSet, int wrapperSet, int queryID, int containerHeader, Byte[] valuesSet, int dataPosition)
        {
            Byte dstA, dstR, dstG, dstB, srcA;

            Byte containerHeader_srcR = (Byte)((containerHeader >> 16) & 0xff);
            Byte containerHeader_srcG = (Byte)((containerHeader >> 8) & 0xff);
            Byte containerHeader_srcB = (Byte)(containerHeader & 0xff);
            for (int i = 0; i < queryID; i++)
            {
                if (valuesSet[dataPosition + i] != 0)
                {

                    // Reread from the packed color on every pixel because the coverage scaling
                    // below overwrites srcA; without this, one partly covered pixel would shrink
                    // the alpha of every later pixel.
                    srcA = (Byte)((containerHeader >> 24) & 0xff);
                    if (valuesSet[dataPosition + i] < 255)
                    {
                        srcA = (Byte)((srcA * valuesSet[dataPosition + i] + 0xff) >> 8);
                    }

                    if (srcA != 0)
                    {
                        // From here the blend matches the packed-array overload, with the fixed
                        // color bytes standing in for per-pixel source channels.
                        dstA = (Byte)((reasonSet[wrapperSet + i] >> 24) & 0xff);
                        dstR = (Byte)((reasonSet[wrapperSet + i] >> 16) & 0xff);
                        dstG = (Byte)((reasonSet[wrapperSet + i] >> 8) & 0xff);
                        dstB = (Byte)(reasonSet[wrapperSet + i] & 0xff);

                        Byte _dstA = (Byte)(0xff - dstA);
                        Byte _srcA = (Byte)(0xff - srcA);
                        int fsa = (dstR * srcA);
                        int fsa2 = (dstG * srcA);
                        int fsa3 = (dstB * srcA);
                        int fsr = (containerHeader_srcR * dstA);
                        int fsr2 = (containerHeader_srcG * dstA);
                        int fsr3 = (containerHeader_srcB * dstA);
                        int x = srcA * dstA;


                        dstR = (Byte)(((containerHeader_srcR != 0 && fsr + fsa > x) ? System.Math.Min((srcA * (fsr + fsa - x)) / containerHeader_srcR + containerHeader_srcR * _dstA + dstR * _srcA + 0xff, 0xffff) >> 8 : (containerHeader_srcR * _dstA + dstR * _srcA) >> 8));

                        dstG = (Byte)(((containerHeader_srcG != 0 && fsr2 + fsa2 > x) ? System.Math.Min((srcA * (fsr2 + fsa2 - x)) / containerHeader_srcG + containerHeader_srcG * _dstA + dstG * _srcA + 0xff, 0xffff) >> 8 : (containerHeader_srcG * _dstA + dstG * _srcA) >> 8));

                        dstB = (Byte)(((containerHeader_srcB != 0 && fsr3 + fsa3 > x) ? System.Math.Min((srcA * (fsr3 + fsa3 - x)) / containerHeader_srcB + containerHeader_srcB * _dstA + dstB * _srcA + 0xff, 0xffff) >> 8 : (containerHeader_srcB * _dstA + dstB * _srcA) >> 8));

                        dstA = (Byte)(srcA + dstA - ((srcA * dstA + 0xff) >> 8));

                        reasonSet[wrapperSet + i] = unchecked((Int32)((dstA << 24) + (dstR << 16) + (dstG << 8) + dstB));
                    }
                }
            }
        }
        /// <summary>
        /// Byte-buffer form: both source and destination hold four bytes per pixel in the order R,
        /// G, B, A, at valuesSet + 4*i and wrapperSet + 4*i. Coverage stays one byte per pixel at
        /// messageMap + i. The offsets are byte indexes, and each buffer must hold at least
        /// 4*queryID bytes past its offset.
        /// </summary>
        internal override void AttachEditor(Byte[] reasonSet, int wrapperSet, int queryID, Byte[] containerHeader, int valuesSet, Byte[] dataPosition, int messageMap)
        {
            unchecked
            {
                Byte dstA, dstR, dstG, dstB, srcA, srcR, srcG, srcB;

                for (int i = 0; i < queryID; i++)
                {
                    if (dataPosition[messageMap + i] != 0)
                    {
                        srcR = containerHeader[valuesSet + 4 * i];
                        srcG = containerHeader[valuesSet + 4 * i + 1];
                        srcB = containerHeader[valuesSet + 4 * i + 2];
                        srcA = containerHeader[valuesSet + 4 * i + 3];
                        if (dataPosition[messageMap + i] < 255)
                        {
                            srcA = (Byte)((srcA * dataPosition[messageMap + i] + 0xff) >> 8);
                        }

                        if (srcA != 0)
                        {
                            dstR = reasonSet[wrapperSet + 4 * i];
                            dstG = reasonSet[wrapperSet + 4 * i + 1];
                            dstB = reasonSet[wrapperSet + 4 * i + 2];
                            dstA = reasonSet[wrapperSet + 4 * i + 3];

                            Byte _dstA = (Byte)(0xff - dstA);
                            Byte _srcA = (Byte)(0xff - srcA);
                            int fsa = (dstR * srcA);
                            int fsa2 = (dstG * srcA);
                            int fsa3 = (dstB * srcA);
                            int fsr = (srcR * dstA);
                            int fsr2 = (srcG * dstA);
                            int fsr3 = (srcB * dstA);
                            int x = srcA * dstA;

                            dstR = (Byte)(((srcR != 0 && fsr + fsa > x) ? System.Math.Min((srcA * (fsr + fsa - x)) / srcR + srcR * _dstA + dstR * _srcA + 0xff, 0xffff) >> 8 : (srcR * _dstA + dstR * _srcA) >> 8));

                            dstG = (Byte)(((srcG != 0 && fsr2 + fsa2 > x) ? System.Math.Min((srcA * (fsr2 + fsa2 - x)) / srcG + srcG * _dstA + dstG * _srcA + 0xff, 0xffff) >> 8 : (srcG * _dstA + dstG * _srcA) >> 8));

                            dstB = (Byte)(((srcB != 0 && fsr3 + fsa3 > x) ? System.Math.Min((srcA * (fsr3 + fsa3 - x)) / srcB + srcB * _dstA + dstB * _srcA + 0xff, 0xffff) >> 8 : (srcB * _dstA + dstB * _srcA) >> 8));

                            dstA = (Byte)(srcA + dstA - ((srcA * dstA + 0xff) >> 8));

                            // Written back in the same R, G, B, A byte order it was read in.
                            reasonSet[wrapperSet + 4 * i] = dstR;
                            reasonSet[wrapperSet + 4 * i + 1] = dstG;
                            reasonSet[wrapperSet + 4 * i + 2] = dstB;
                            reasonSet[wrapperSet + 4 * i + 3] = dstA;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Blends a packed ARGB color into the four-byte buffer. The color is unpacked by bit
        /// position but stored by byte position, so the mapping from int layout to byte layout
        /// happens in this method.
        /// </summary>
        internal override void AttachEditor(Byte[] reasonSet, int wrapperSet, int queryID, int containerHeader, Byte[] valuesSet, int dataPosition)
        {
            Byte dstA, dstR, dstG, dstB, srcA;

            Byte containerHeader_srcR = (Byte)((containerHeader >> 16) & 0xff);
            Byte containerHeader_srcG = (Byte)((containerHeader >> 8) & 0xff);
            Byte containerHeader_srcB = (Byte)(containerHeader & 0xff);

            for (int i = 0; i < queryID; i++)
            {
                if (valuesSet[dataPosition + i] != 0)
                {

                    // Reset from the color for each pixel because the coverage scaling overwrites
                    // it.
                    srcA = (Byte)((containerHeader >> 24) & 0xff);
                    if (valuesSet[dataPosition + i] < 255)
                    {
                        srcA = (Byte)((srcA * valuesSet[dataPosition + i] + 0xff) >> 8);
                    }

                    if (srcA != 0)
                    {

                        dstR = reasonSet[wrapperSet + 4 * i];
                        dstG = reasonSet[wrapperSet + 4 * i + 1];
                        dstB = reasonSet[wrapperSet + 4 * i + 2];
                        dstA = reasonSet[wrapperSet + 4 * i + 3];

                        Byte _dstA = (Byte)(0xff - dstA);
                        Byte _srcA = (Byte)(0xff - srcA);
                        int fsa = (dstR * srcA);
                        int fsa2 = (dstG * srcA);
                        int fsa3 = (dstB * srcA);
                        int fsr = (containerHeader_srcR * dstA);
                        int fsr2 = (containerHeader_srcG * dstA);
                        int fsr3 = (containerHeader_srcB * dstA);
                        int x = srcA * dstA;

                        dstR = (Byte)(((containerHeader_srcR != 0 && fsr + fsa > x) ? System.Math.Min((srcA * (fsr + fsa - x)) / containerHeader_srcR + containerHeader_srcR * _dstA + dstR * _srcA + 0xff, 0xffff) >> 8 : (containerHeader_srcR * _dstA + dstR * _srcA) >> 8));

                        dstG = (Byte)(((containerHeader_srcG != 0 && fsr2 + fsa2 > x) ? System.Math.Min((srcA * (fsr2 + fsa2 - x)) / containerHeader_srcG + containerHeader_srcG * _dstA + dstG * _srcA + 0xff, 0xffff) >> 8 : (containerHeader_srcG * _dstA + dstG * _srcA) >> 8));

                        dstB = (Byte)(((containerHeader_srcB != 0 && fsr3 + fsa3 > x) ? System.Math.Min((srcA * (fsr3 + fsa3 - x)) / containerHeader_srcB + containerHeader_srcB * _dstA + dstB * _srcA + 0xff, 0xffff) >> 8 : (containerHeader_srcB * _dstA + dstB * _srcA) >> 8));

                        dstA = (Byte)(srcA + dstA - ((srcA * dstA + 0xff) >> 8));

                        reasonSet[wrapperSet + 4 * i] = dstR;
                        reasonSet[wrapperSet + 4 * i + 1] = dstG;
                        reasonSet[wrapperSet + 4 * i + 2] = dstB;
                        reasonSet[wrapperSet + 4 * i + 3] = dstA;
                    }
                }
            }
        }
        /// <summary>
        /// Destination is three bytes per pixel, R, G, B at wrapperSet + 3*i, with no alpha; the
        /// source keeps four bytes per pixel. The destination is treated as opaque through dstA
        /// fixed at 255, which makes _dstA 0 so the inverse-destination terms drop out, and no
        /// alpha is written back.
        /// </summary>
        internal override void CloneStore(Byte[] reasonSet, int wrapperSet, int queryID, Byte[] containerHeader, int valuesSet, Byte[] dataPosition, int messageMap)
        {
            Byte dstA = 255;

            unchecked
            {
                Byte dstR, dstG, dstB, srcA, srcR, srcG, srcB;

                for (int i = 0; i < queryID; i++)
                {
                    if (dataPosition[messageMap + i] != 0)
                    {
                        srcR = containerHeader[valuesSet + 4 * i];
                        srcG = containerHeader[valuesSet + 4 * i + 1];
                        srcB = containerHeader[valuesSet + 4 * i + 2];
                        srcA = containerHeader[valuesSet + 4 * i + 3];
                        if (dataPosition[messageMap + i] < 255)
                        {
                            srcA = (Byte)((srcA * dataPosition[messageMap + i] + 0xff) >> 8);
                        }

                        if (srcA != 0)
                        {
                            // reasonSet must hold at least wrapperSet + 3*queryID bytes.
                            dstR = reasonSet[wrapperSet + 3 * i];
                            dstG = reasonSet[wrapperSet + 3 * i + 1];
                            dstB = reasonSet[wrapperSet + 3 * i + 2];

                            Byte _dstA = (Byte)(0xff - dstA);
                            Byte _srcA = (Byte)(0xff - srcA);
                            int fsa = (dstR * srcA);
                            int fsa2 = (dstG * srcA);
                            int fsa3 = (dstB * srcA);
                            int fsr = (srcR * dstA);
                            int fsr2 = (srcG * dstA);
                            int fsr3 = (srcB * dstA);
                            int x = srcA * dstA;

                            // No zero test or 0xffff cap is needed here. With dstA at 255, a srcR
                            // of 0 makes fsr + fsa equal dstR*srcA, which never exceeds x =
                            // 255*srcA, so the division branch is not taken. When that branch is
                            // taken, the sum is at most 65025 + 0xff, so the shift yields at most
                            // 255.
                            dstR = (Byte)(((fsr + fsa > x) ? ((srcA * (fsr + fsa - x)) / srcR + srcR * _dstA + dstR * _srcA + 0xff) >> 8 : (srcR * _dstA + dstR * _srcA) >> 8));

                            dstG = (Byte)(((fsr2 + fsa2 > x) ? ((srcA * (fsr2 + fsa2 - x)) / srcG + srcG * _dstA + dstG * _srcA + 0xff) >> 8 : (srcG * _dstA + dstG * _srcA) >> 8));

                            dstB = (Byte)(((fsr3 + fsa3 > x) ? ((srcA * (fsr3 + fsa3 - x)) / srcB + srcB * _dstA + dstB * _srcA + 0xff) >> 8 : (srcB * _dstA + dstB * _srcA) >> 8));

                            reasonSet[wrapperSet + 3 * i] = dstR;
                            reasonSet[wrapperSet + 3 * i + 1] = dstG;
                            reasonSet[wrapperSet + 3 * i + 2] = dstB;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Blends a solid color into the three-byte opaque destination. Unlike the other
        /// solid-color methods here, partial coverage scales the R, G and B bytes along with the
        /// alpha.
        /// </summary>
        internal override void CloneStore(Byte[] reasonSet, int wrapperSet, int queryID, int containerHeader, Byte[] valuesSet, int dataPosition)
        {
            Byte dstA = 255;

            Byte dstR, dstG, dstB, srcA;

            Byte containerHeader_srcR = (Byte)((containerHeader >> 16) & 0xff);

            Byte containerHeader_srcG = (Byte)((containerHeader >> 8) & 0xff);

            Byte containerHeader_srcB = (Byte)(containerHeader & 0xff);

            for (int i = 0; i < queryID; i++)
            {

                if (valuesSet[dataPosition + i] != 0)
                {

                    srcA = (Byte)((containerHeader >> 24) & 0xff);
                    // All four channels are reset from the packed color at the top of each covered
                    // pixel, since the scaling below overwrites them.
                    containerHeader_srcR = (Byte)((containerHeader >> 16) & 0xff);
                    containerHeader_srcG = (Byte)((containerHeader >> 8) & 0xff);
                    containerHeader_srcB = (Byte)(containerHeader & 0xff);
                    if (valuesSet[dataPosition + i] < 255)
                    {
                        // Scaling rounds up, so a nonzero channel stays nonzero. For example, 200
                        // at coverage 128 becomes 100 and 1 at coverage 1 stays 1.
                        containerHeader_srcR = (Byte)((containerHeader_srcR * valuesSet[dataPosition + i] + 0xff) >> 8);
                        containerHeader_srcG = (Byte)((containerHeader_srcG * valuesSet[dataPosition + i] + 0xff) >> 8);
                        containerHeader_srcB = (Byte)((containerHeader_srcB * valuesSet[dataPosition + i] + 0xff) >> 8);
                        srcA = (Byte)((srcA * valuesSet[dataPosition + i] + 0xff) >> 8);
                    }

                    if (srcA != 0)
                    {

                        dstR = reasonSet[wrapperSet + 3 * i];
                        dstG = reasonSet[wrapperSet + 3 * i + 1];
                        dstB = reasonSet[wrapperSet + 3 * i + 2];

                        Byte _dstA = (Byte)(0xff - dstA);

                        Byte _srcA = (Byte)(0xff - srcA);

                        int fsa = (dstR * srcA);

                        int fsa2 = (dstG * srcA);

                        int fsa3 = (dstB * srcA);

                        int fsr = (containerHeader_srcR * dstA);

                        int fsr2 = (containerHeader_srcG * dstA);

                        int fsr3 = (containerHeader_srcB * dstA);

                        int x = srcA * dstA;

                        // The division branch never sees a zero channel, by the same reasoning as
                        // the array overload, because dstA is fixed at 255.
                        dstR = (Byte)(((fsr + fsa > x) ? ((srcA * (fsr + fsa - x)) / containerHeader_srcR + containerHeader_srcR * _dstA + dstR * _srcA + 0xff) >> 8 : (containerHeader_srcR * _dstA + dstR * _srcA) >> 8));

                        dstG = (Byte)(((fsr2 + fsa2 > x) ? ((srcA * (fsr2 + fsa2 - x)) / containerHeader_srcG + containerHeader_srcG * _dstA + dstG * _srcA + 0xff) >> 8 : (containerHeader_srcG * _dstA + dstG * _srcA) >> 8));

                        dstB = (Byte)(((fsr3 + fsa3 > x) ? ((srcA * (fsr3 + fsa3 - x)) / containerHeader_srcB + containerHeader_srcB * _dstA + dstB * _srcA + 0xff) >> 8 : (containerHeader_srcB * _dstA + dstB * _srcA) >> 8));

                        reasonSet[wrapperSet + 3 * i] = dstR;
                        reasonSet[wrapperSet + 3 * i + 1] = dstG;
                        reasonSet[wrapperSet + 3 * i + 2] = dstB;
                    }

                }
            }
        }
        /// <summary>
        /// Destination is one byte per pixel at wrapperSet + i, treated as opaque. The source is
        /// two bytes per pixel: the value first, then its alpha. The code names these srcR and
        /// srcG, and srcG plays the alpha role throughout.
        /// </summary>
        internal override void JoinLine(Byte[] reasonSet, int wrapperSet, int queryID, Byte[] containerHeader, int valuesSet, Byte[] dataPosition, int messageMap)
        {
            Byte dstA = 255;
            unchecked
            {
                Byte dstR;

                for (int i = 0; i < queryID; i++)
                {
                    if (dataPosition[messageMap + i] != 0)
                    {
                        Byte srcR, srcG;
                        srcR = containerHeader[valuesSet + 2 * i];
                        srcG = containerHeader[valuesSet + 2 * i + 1];
                        if (dataPosition[messageMap + i] < 255)
                        {
                            srcG = (byte)((srcG * dataPosition[messageMap + i] + 0xff) >> 8);
                        }

                        if (srcG != 0)
                        {
                            dstR = reasonSet[wrapperSet + i];

                            Byte _dstA = (Byte)(0xff - dstA);
                            Byte _srcG = (Byte)(0xff - srcG);

                            int fsa2 = (dstR * srcG);
                            int fsr2 = (srcR * dstA);
                            int x = srcG * dstA;

                            // This is the one-channel version of the three-byte rule. With dstA at
                            // 255, a source value of 0 makes the test false, so the division never
                            // meets 0.
                            dstR = (Byte)(((fsr2 + fsa2 > x) ? ((srcG * (fsr2 + fsa2 - x)) / srcR + srcR * _dstA + dstR * _srcG + 0xff) >> 8 : (srcR * _dstA + dstR * _srcG) >> 8));

                            reasonSet[wrapperSet + i] = dstR;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// In the packed value, bits 8-15 hold the alpha and bits 0-7 the value to blend in; any
        /// higher bits are ignored.
        /// </summary>
        internal override void JoinLine(Byte[] reasonSet, int wrapperSet, int queryID, int containerHeader, Byte[] valuesSet, int dataPosition)
        {
            Byte dstA = 255;
            Byte dstR;
            Byte containerHeader_srcG = (byte)((containerHeader >> 8) & 0xff);
            Byte containerHeader_srcRG = (byte)(containerHeader & 0xff);
            unchecked
            {
                for (int i = 0; i < queryID; i++)
                {
                    if (valuesSet[dataPosition + i] != 0)
                    {
                        // Alpha is reread for each pixel because the coverage scaling overwrites
                        // it.
                        containerHeader_srcG = (byte)((containerHeader >> 8) & 0xff);
                        if (valuesSet[dataPosition + i] < 255)
                        {
                            containerHeader_srcG = (byte)((containerHeader_srcG * valuesSet[dataPosition + i] + 0xff) >> 8);
                        }

                        if (containerHeader_srcG != 0)
                        {
                            dstR = reasonSet[wrapperSet + i];

                            Byte _dstA = (Byte)(0xff - dstA);
                            Byte _srcG = (Byte)(0xff - containerHeader_srcG);

                            int fsa2 = (dstR * containerHeader_srcG);
                            int fsr2 = (containerHeader_srcRG * dstA);
                            int x = containerHeader_srcG * dstA;

                            dstR = (Byte)(((fsr2 + fsa2 > x) ? ((containerHeader_srcG * (fsr2 + fsa2 - x)) / containerHeader_srcRG + containerHeader_srcRG * _dstA + dstR * _srcG + 0xff) >> 8 : (containerHeader_srcRG * _dstA + dstR * _srcG) >> 8));

                            reasonSet[wrapperSet + i] = dstR;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Both buffers hold two bytes per pixel, the value then the alpha, at offset 2*i; coverage
        /// is one byte per pixel. The value goes through the guarded and capped rule, and the
        /// destination alpha is merged and stored back.
        /// </summary>
        internal override void SortTeltanex(Byte[] reasonSet, int wrapperSet, int queryID, Byte[] containerHeader, int valuesSet, Byte[] dataPosition, int messageMap)
        {
            unchecked
            {
                Byte dstW, dstA, srcA, srcW;
                for (int i = 0; i < queryID; i++)
                {
                    if (dataPosition[messageMap + i] != 0)
                    {
                        srcW = containerHeader[valuesSet + 2 * i];
                        srcA = containerHeader[valuesSet + 2 * i + 1];
                        if (dataPosition[messageMap + i] < 255)
                        {
                            srcA = (Byte)((srcA * dataPosition[messageMap + i] + 0xff) >> 8);
                        }

                        if (srcA != 0)
                        {
                            dstW = reasonSet[wrapperSet + 2 * i];
                            dstA = reasonSet[wrapperSet + 2 * i + 1];

                            Byte _dstA = (Byte)(0xff - dstA);
                            Byte _srcA = (Byte)(0xff - srcA);
                            int fsa = (dstW * srcA);
                            int fsr = (srcW * dstA);

                            int x = srcA * dstA;

                            // Here dstA can be below 255, so a zero srcW could pass the test; the
                            // srcW check prevents division by zero, and the 0xffff cap keeps the
                            // shifted result within a byte.
                            dstW = (Byte)(((srcW != 0 && fsr + fsa > x) ? System.Math.Min((srcA * (fsr + fsa - x)) / srcW + srcW * _dstA + dstW * _srcA + 0xff, 0xffff) >> 8 : (srcW * _dstA + dstW * _srcA) >> 8));

                            dstA = (Byte)(srcA + dstA - ((srcA * dstA + 0xff) >> 8));

                            reasonSet[wrapperSet + 2 * i] = dstW;
                            reasonSet[wrapperSet + 2 * i + 1] = dstA;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Solid form of the value/alpha blend: the alpha comes from bits 8-15 and the value from
        /// bits 0-7. The alpha is reset for each pixel because coverage scaling overwrites it.
        /// </summary>
        internal override void SortTeltanex(Byte[] reasonSet, int wrapperSet, int queryID, int containerHeader, Byte[] valuesSet, int dataPosition)
        {
            Byte dstW, dstA;
            Byte containerHeader_srcA = (Byte)((containerHeader >> 8) & 0xff);
            Byte containerHeader_srcW = (Byte)(containerHeader & 0xff);
            unchecked
            {
                for (int i = 0; i < queryID; i++)
                {
                    if (valuesSet[dataPosition + i] != 0)
                    {
                        containerHeader_srcA = (Byte)((containerHeader >> 8) & 0xff);
                        if (valuesSet[dataPosition + i] < 255)
                        {
                            containerHeader_srcA = (Byte)((containerHeader_srcA * valuesSet[dataPosition + i] + 0xff) >> 8);
                        }

                        if (containerHeader_srcA != 0)
                        {
                            dstW = reasonSet[wrapperSet + 2 * i];
                            dstA = reasonSet[wrapperSet + 2 * i + 1];

                            Byte _dstA = (Byte)(0xff - dstA);
                            Byte _srcA = (Byte)(0xff - containerHeader_srcA);
                            int fsa = (dstW * containerHeader_srcA);
                            int fsr = (containerHeader_srcW * dstA);

                            int x = containerHeader_srcA * dstA;

                            dstW = (Byte)(((containerHeader_srcW != 0 && fsr + fsa > x) ? System.Math.Min((containerHeader_srcA * (fsr + fsa - x)) / containerHeader_srcW + containerHeader_srcW * _dstA + dstW * _srcA + 0xff, 0xffff) >> 8 : (containerHeader_srcW * _dstA + dstW * _srcA) >> 8));

                            dstA = (Byte)(containerHeader_srcA + dstA - ((containerHeader_srcA * dstA + 0xff) >> 8));

                            reasonSet[wrapperSet + 2 * i] = dstW;
                            reasonSet[wrapperSet + 2 * i + 1] = dstA;
                        }
                    }
                }
            }
        }

    }
}
