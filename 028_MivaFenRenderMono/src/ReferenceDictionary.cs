/*
 * Blends a run of count pixels, taken either from a source buffer or from one packed color, into a
 * destination buffer in place, weighted by a mask of one byte per pixel. Each overload serves one
 * pixel layout: packed ARGB ints, four-byte RGBA, three-byte RGB or one-byte gray destinations
 * taken as opaque, and two-byte value-plus-alpha. Every loop follows the same steps. It skips
 * pixels whose mask is zero, scales the source alpha by the mask, and skips pixels whose alpha is
 * zero. It then sets each channel with a two-case formula built from products of channels and
 * alphas and, where the destination stores alpha, merges the two alphas. The class holds no
 * fields, so calls do not affect each other.
 */
using System.Security;

namespace MivaFen.Render.Mono
{
    internal class ReferenceDictionary : ProjectStack
    {

        public ReferenceDictionary()
        {
        }

        /// <summary>
        /// Both buffers hold packed ints with alpha in the top byte, then red, green and blue.
        /// Pixel i is source[sourceOffset + i] and destination[destinationOffset + i], and its
        /// coverage is mask[maskOffset + i], so each array needs count entries past its offset.
        /// </summary>
        internal override void TestAspect(int[] destination, int destinationOffset, int count, int[] source, int sourceOffset, byte[] mask, int maskOffset)
        {
            for (int i = 0; i < count; i++)
            {
                // A zero mask byte leaves the destination pixel exactly as it was.
                if (mask[maskOffset + i] == 0) continue;

                byte dstA, dstR, dstG, dstB;
                byte srcA, srcR, srcG, srcB;

                srcA = (byte)((source[sourceOffset + i] >> 24) & 0xff);
                srcR = (byte)((source[sourceOffset + i] >> 16) & 0xff);
                srcG = (byte)((source[sourceOffset + i] >> 8) & 0xff);
                srcB = (byte)(source[sourceOffset + i] & 0xff);

                // A partial mask scales alpha by mask/255, with +255 and >> 8 standing in for the
                // divide. For example, srcA 200 and mask 128 give (25600 + 255) >> 8 = 100. A mask
                // of 255 skips this step, so full coverage keeps the alpha exact.
                if (mask[maskOffset + i] < 255)
                {
                    srcA = (byte)(srcA * mask[maskOffset + i] + 255 >> 8);
                }

                // For any srcA and mask of 1 or more, the scaled value is at least 256 >> 8 = 1.
                // So this only skips pixels whose source alpha was already zero.
                if (srcA == 0) continue;

                dstA = (byte)((destination[destinationOffset + i] >> 24) & 0xff);
                dstR = (byte)((destination[destinationOffset + i] >> 16) & 0xff);
                dstG = (byte)((destination[destinationOffset + i] >> 8) & 0xff);
                dstB = (byte)(destination[destinationOffset + i] & 0xff);

                // The inverse alphas weight the part of each layer that the other layer does not
                // cover.
                byte invDstA = (byte)(255 - dstA);
                byte invSrcA = (byte)(255 - srcA);

                // Each product is at most 255 * 255 = 65025, so the sums below stay far inside the
                // int range.
                int dstRTerm = dstR * srcA;
                int dstGTerm = dstG * srcA;
                int dstBTerm = dstB * srcA;

                int srcRTerm = srcR * dstA;
                int srcGTerm = srcG * dstA;
                int srcBTerm = srcB * dstA;
                // Worked red values with both alphas 255: srcR 200 and dstR 100 give 51000 + 25500
                // = 76500 > 65025, so the second branch runs. It gives 255 * 11475 / 200 = 14630,
                // plus 0 + 0 + 255, which is 14885 >> 8 = 58. With srcA 128, dstA 255, srcR 100
                // and dstR 50, the sum is 31900 ≤ 32640, so the result is (0 + 50 * 127) >> 8 =
                // 24. The formula has the same shape as the premultiplied color-burn formula.
                int alphaProduct = srcA * dstA;

                // When source and destination terms together do not exceed the alpha product the
                // result is plain source-over; otherwise an extra term divided by the source
                // channel is added. A zero source channel takes the plain branch, so that
                // divisor is nonzero.
                dstR = (byte)(((srcR == 0 || srcRTerm + dstRTerm <= alphaProduct) ?
                    srcR * invDstA + dstR * invSrcA :
                    System.Math.Min(srcA * (srcRTerm + dstRTerm - alphaProduct) / srcR +
                        srcR * invDstA + dstR * invSrcA + 255, 0xffff)) >> 8);

                // Green and blue use the red formula on their own channels. The Min with 0xffff
                // keeps the shifted value at 255 or below before the byte cast.
                dstG = (byte)(((srcG == 0 || srcGTerm + dstGTerm <= alphaProduct) ?
                    srcG * invDstA + dstG * invSrcA :
                    System.Math.Min(srcA * (srcGTerm + dstGTerm - alphaProduct) / srcG +
                        srcG * invDstA + dstG * invSrcA + 255, 0xffff)) >> 8);

                dstB = (byte)(((srcB == 0 || srcBTerm + dstBTerm <= alphaProduct) ?
                    srcB * invDstA + dstB * invSrcA :
                    System.Math.Min(srcA * (srcBTerm + dstBTerm - alphaProduct) / srcB +
                        srcB * invDstA + dstB * invSrcA + 255, 0xffff)) >> 8);

                // The merged alpha is srcA + dstA - srcA*dstA/255 with the same rounding. For
                // example, 128 and 128 give 128 + 128 - ((16384 + 255) >> 8) = 256 - 64 = 192.
                dstA = (byte)(srcA + dstA - (srcA * dstA + 255 >> 8));

                // The channels are repacked as ARGB. For an alpha of 128 or more, the shift by 24
                // gives a negative int, and later reads still take it apart correctly with >> and
                // & 0xff.
                destination[destinationOffset + i] = (dstA << 24) + (dstR << 16) + (dstG << 8) + dstB;

            }
        }

        /// <summary>
        /// Does the same blend with one packed ARGB color for every pixel. The color channels are
        /// unpacked once before the loop, but alpha is read again for each pixel because the mask
        /// step overwrites srcA.
        /// </summary>
        internal override void TestAspect(int[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
        {
            byte dstA, dstR, dstG, dstB;
            byte srcA;

            byte srcR = (byte)((color >> 16) & 0xff);
            byte srcG = (byte)((color >> 8) & 0xff);
            byte srcB = (byte)(color & 0xff);

            for (int i = 0; i < count; i++)
            {
                if (mask[maskOffset + i] == 0) continue;

                srcA = (byte)((color >> 24) & 0xff);

                if (mask[maskOffset + i] < 255)
                {
                    srcA = (byte)(srcA * mask[maskOffset + i] + 255 >> 8);
                }

                if (srcA == 0) continue;

                // The destination stays packed ARGB, as in the overload that takes a source array.
                dstA = (byte)((destination[destinationOffset + i] >> 24) & 0xff);
                dstR = (byte)((destination[destinationOffset + i] >> 16) & 0xff);
                dstG = (byte)((destination[destinationOffset + i] >> 8) & 0xff);
                dstB = (byte)(destination[destinationOffset + i] & 0xff);

                byte invDstA = (byte)(255 - dstA);
                byte invSrcA = (byte)(255 - srcA);

                int dstRTerm = dstR * srcA;
                int dstGTerm = dstG * srcA;
                int dstBTerm = dstB * srcA;

                int srcRTerm = srcR * dstA;
                int srcGTerm = srcG * dstA;
                int srcBTerm = srcB * dstA;
                int alphaProduct = srcA * dstA;

                dstR = (byte)(((srcR == 0 || srcRTerm + dstRTerm <= alphaProduct) ?
                    srcR * invDstA + dstR * invSrcA :
                    System.Math.Min(srcA * (srcRTerm + dstRTerm - alphaProduct) / srcR +
                        srcR * invDstA + dstR * invSrcA + 255, 0xffff)) >> 8);

                dstG = (byte)(((srcG == 0 || srcGTerm + dstGTerm <= alphaProduct) ?
                    srcG * invDstA + dstG * invSrcA :
                    System.Math.Min(srcA * (srcGTerm + dstGTerm - alphaProduct) / srcG +
                        srcG * invDstA + dstG * invSrcA + 255, 0xffff)) >> 8);

                dstB = (byte)(((srcB == 0 || srcBTerm + dstBTerm <= alphaProduct) ?
                    srcB * invDstA + dstB * invSrcA :
                    System.Math.Min(srcA * (srcBTerm + dstBTerm - alphaProduct) / srcB +
                        srcB * invDstA + dstB * invSrcA + 255, 0xffff)) >> 8);

                dstA = (byte)(srcA + dstA - (srcA * dstA + 255 >> 8));

                destination[destinationOffset + i] = (dstA << 24) + (dstR << 16) + (dstG << 8) + dstB;

            }
        }

        /// <summary>
        /// Both buffers hold four bytes per pixel in red, green, blue, alpha order, so pixel i
        /// starts at offset + 4 * i. The mask still has one byte per pixel at maskOffset + i.
        /// </summary>
        internal override void TestAspect(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
        {
            for (int i = 0; i < count; i++)
            {
                if (mask[maskOffset + i] == 0) continue;

                byte dstA, dstR, dstG, dstB;
                byte srcA, srcR, srcG, srcB;

                srcR = source[sourceOffset + 4 * i];    // Red

                srcG = source[sourceOffset + 4 * i + 1];    // Green

                srcB = source[sourceOffset + 4 * i + 2];    // Blue

                srcA = source[sourceOffset + 4 * i + 3];    // Alpha

                if (mask[maskOffset + i] < 255)
                {
                    srcA = (byte)(srcA * mask[maskOffset + i] + 255 >> 8);
                }

                // With the source alpha and mask both nonzero the scaled alpha is at least 1, so
                // only a zero source alpha skips the pixel here.
                if (srcA == 0) continue;  // no need to blend

                dstR = destination[destinationOffset + 4 * i];  // red

                dstG = destination[destinationOffset + 4 * i + 1];    // green

                dstB = destination[destinationOffset + 4 * i + 2];    // blue

                dstA = destination[destinationOffset + 4 * i + 3];  // alpha

                byte invDstA = (byte)(255 - dstA);
                byte invSrcA = (byte)(255 - srcA);

                int dstRTerm = dstR * srcA;
                int dstGTerm = dstG * srcA;
                int dstBTerm = dstB * srcA;

                int srcRTerm = srcR * dstA;
                int srcGTerm = srcG * dstA;
                int srcBTerm = srcB * dstA;
                int alphaProduct = srcA * dstA;

                // Uses the same two-case formula and 0xffff clamp as the int overloads, now on
                // channels read from the byte buffer.
                dstR = (byte)(((srcR == 0 || srcRTerm + dstRTerm <= alphaProduct) ?
                    srcR * invDstA + dstR * invSrcA :
                    System.Math.Min(srcA * (srcRTerm + dstRTerm - alphaProduct) / srcR +
                        srcR * invDstA + dstR * invSrcA + 255, 0xffff)) >> 8);

                dstG = (byte)(((srcG == 0 || srcGTerm + dstGTerm <= alphaProduct) ?
                    srcG * invDstA + dstG * invSrcA :
                    System.Math.Min(srcA * (srcGTerm + dstGTerm - alphaProduct) / srcG +
                        srcG * invDstA + dstG * invSrcA + 255, 0xffff)) >> 8);

                dstB = (byte)(((srcB == 0 || srcBTerm + dstBTerm <= alphaProduct) ?
                    srcB * invDstA + dstB * invSrcA :
                    System.Math.Min(srcA * (srcBTerm + dstBTerm - alphaProduct) / srcB +
                        srcB * invDstA + dstB * invSrcA + 255, 0xffff)) >> 8);

                // Alpha is written back to the fourth byte, so a later blend onto this buffer sees
                // the combined coverage.
                dstA = (byte)(srcA + dstA - (srcA * dstA + 255 >> 8));

                destination[destinationOffset + 4 * i] = dstR;       // red
                destination[destinationOffset + 4 * i + 1] = dstG;   // green
                destination[destinationOffset + 4 * i + 2] = dstB;   // blue
                destination[destinationOffset + 4 * i + 3] = dstA; // alpha

            }
        }


        /// <summary>
        /// Takes one color for all pixels but as a packed ARGB int, so it reads the color with
        /// shifts while the buffer stays in byte order R, G, B, A.
        /// </summary>
        internal override void TestAspect(byte[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
        {
            byte dstA, dstR, dstG, dstB;
            byte srcA;

            byte srcR = (byte)((color >> 16) & 0xff);
            byte srcG = (byte)((color >> 8) & 0xff);
            byte srcB = (byte)(color & 0xff);

            for (int i = 0; i < count; i++)
            {
                if (mask[maskOffset + i] == 0) continue;

                // Alpha is read again on every pass because the mask scaling below overwrites srcA
                // for the current pixel.
                srcA = (byte)((color >> 24) & 0xff);  // Alpha

                if (mask[maskOffset + i] < 255)
                {
                    srcA = (byte)(srcA * mask[maskOffset + i] + 255 >> 8);
                }

                if (srcA == 0) continue;

                dstR = destination[destinationOffset + 4 * i];  // red

                dstG = destination[destinationOffset + 4 * i + 1];    // green

                dstB = destination[destinationOffset + 4 * i + 2];    // blue

                dstA = destination[destinationOffset + 4 * i + 3];  // alpha

                byte invDstA = (byte)(255 - dstA);
                byte invSrcA = (byte)(255 - srcA);

                int dstRTerm = dstR * srcA;
                int dstGTerm = dstG * srcA;
                int dstBTerm = dstB * srcA;

                int srcRTerm = srcR * dstA;
                int srcGTerm = srcG * dstA;
                int srcBTerm = srcB * dstA;
                int alphaProduct = srcA * dstA;

                dstR = (byte)(((srcR == 0 || srcRTerm + dstRTerm <= alphaProduct) ?
                    srcR * invDstA + dstR * invSrcA :
                    System.Math.Min(srcA * (srcRTerm + dstRTerm - alphaProduct) / srcR +
                        srcR * invDstA + dstR * invSrcA + 255, 0xffff)) >> 8);

                dstG = (byte)(((srcG == 0 || srcGTerm + dstGTerm <= alphaProduct) ?
                    srcG * invDstA + dstG * invSrcA :
                    System.Math.Min(srcA * (srcGTerm + dstGTerm - alphaProduct) / srcG +
                        srcG * invDstA + dstG * invSrcA + 255, 0xffff)) >> 8);

                dstB = (byte)(((srcB == 0 || srcBTerm + dstBTerm <= alphaProduct) ?
                    srcB * invDstA + dstB * invSrcA :
                    System.Math.Min(srcA * (srcBTerm + dstBTerm - alphaProduct) / srcB +
                        srcB * invDstA + dstB * invSrcA + 255, 0xffff)) >> 8);

                dstA = (byte)(srcA + dstA - (srcA * dstA + 255 >> 8));

                destination[destinationOffset + 4 * i] = dstR;       // red
                destination[destinationOffset + 4 * i + 1] = dstG;   // green
                destination[destinationOffset + 4 * i + 2] = dstB;   // blue
                destination[destinationOffset + 4 * i + 3] = dstA; // alpha
            }
        }

        /// <summary>
        /// The destination has three bytes per pixel and no alpha, so it is treated as fully opaque
        /// with dstA fixed at 255. The source is four-byte RGBA read at 4 * i. No alpha is written
        /// back.
        /// </summary>
        internal override void UpdateXmlFile(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
        {
            byte dstA = 255;
            byte dstR, dstG, dstB;
            byte srcA, srcR, srcG, srcB;

            for (int i = 0; i < count; i++)
            {
                if (mask[maskOffset + i] == 0) continue;

                srcR = source[sourceOffset + 4 * i];    // Red

                srcG = source[sourceOffset + 4 * i + 1];    // Green

                srcB = source[sourceOffset + 4 * i + 2];    // Blue

                srcA = source[sourceOffset + 4 * i + 3];    // Alpha

                if (mask[maskOffset + i] < 255)
                {
                    srcA = (byte)(srcA * mask[maskOffset + i] + 255 >> 8);
                }

                if (srcA == 0) continue;  // no need to blend

                // The destination index steps by 3 while the source index steps by 4, so each
                // buffer must hold its own stride times count bytes past its offset.
                dstR = destination[destinationOffset + 3 * i];  // red

                dstG = destination[destinationOffset + 3 * i + 1];    // green

                dstB = destination[destinationOffset + 3 * i + 2];    // blue

                // invDstA is always 0 here, so in the first branch only the destination term
                // survives, scaled by invSrcA.
                byte invDstA = (byte)(255 - dstA);
                byte invSrcA = (byte)(255 - srcA);

                int dstRTerm = dstR * srcA;
                int dstGTerm = dstG * srcA;
                int dstBTerm = dstB * srcA;

                int srcRTerm = srcR * dstA;
                int srcGTerm = srcG * dstA;
                int srcBTerm = srcB * dstA;
                int alphaProduct = srcA * dstA;

                // No zero test on srcR is needed here. With dstA at 255 and srcR zero, the left
                // side is dstR * srcA, which is at most 255 * srcA, the alpha product. So the
                // division runs only when srcR is nonzero. The same holds for green and blue.
                dstR = (byte)(((srcRTerm + dstRTerm <= alphaProduct) ?
                    srcR * invDstA + dstR * invSrcA :
                    srcA * (srcRTerm + dstRTerm - alphaProduct) / srcR +
                        srcR * invDstA + dstR * invSrcA + 255) >> 8);

                dstG = (byte)(((srcGTerm + dstGTerm <= alphaProduct) ?
                    srcG * invDstA + dstG * invSrcA :
                    srcA * (srcGTerm + dstGTerm - alphaProduct) / srcG +
                        srcG * invDstA + dstG * invSrcA + 255) >> 8);

                dstB = (byte)(((srcBTerm + dstBTerm <= alphaProduct) ?
                    srcB * invDstA + dstB * invSrcA :
                    srcA * (srcBTerm + dstBTerm - alphaProduct) / srcB +
                        srcB * invDstA + dstB * invSrcA + 255) >> 8);

                destination[destinationOffset + 3 * i] = dstR;        // red
                destination[destinationOffset + 3 * i + 1] = dstG;    // green
                destination[destinationOffset + 3 * i + 2] = dstB;    // blue

            }
        }

        /// <summary>
        /// Blends one color onto an opaque RGB buffer. Unlike the other color overloads, a partial
        /// mask here scales the three color channels as well as alpha. For example, red 200 under
        /// mask 128 becomes (25600 + 255) &gt;&gt; 8 = 100 before blending.
        /// </summary>
        internal override void UpdateXmlFile(byte[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
        {
            byte dstA = 255;
            byte dstR, dstG, dstB;

            byte srcA, srcR, srcG, srcB;
            byte colorR = (byte)((color >> 16) & 0xff);
            byte colorG = (byte)((color >> 8) & 0xff);
            byte colorB = (byte)(color & 0xff);

            for (int i = 0; i < count; i++)
            {
                if (mask[maskOffset + i] == 0) continue;

                srcA = (byte)((color >> 24) & 0xff);  // Alpha
                srcR = colorR;
                srcG = colorG;
                srcB = colorB;

                if (mask[maskOffset + i] < 255)
                {
                    srcR = (byte)(srcR * mask[maskOffset + i] + 255 >> 8);
                    srcG = (byte)(srcG * mask[maskOffset + i] + 255 >> 8);
                    srcB = (byte)(srcB * mask[maskOffset + i] + 255 >> 8);
                    srcA = (byte)(srcA * mask[maskOffset + i] + 255 >> 8);
                }

                // After the mask step srcA is zero only when the color's own alpha is zero.
                if (srcA == 0) continue;

                dstR = destination[destinationOffset + 3 * i];  // red

                dstG = destination[destinationOffset + 3 * i + 1];    // green

                dstB = destination[destinationOffset + 3 * i + 2];    // blue

                byte invDstA = (byte)(255 - dstA);
                byte invSrcA = (byte)(255 - srcA);

                int dstRTerm = dstR * srcA;
                int dstGTerm = dstG * srcA;
                int dstBTerm = dstB * srcA;

                int srcRTerm = srcR * dstA;
                int srcGTerm = srcG * dstA;
                int srcBTerm = srcB * dstA;
                int alphaProduct = srcA * dstA;

                // Because the mask step may reduce srcR, the dstA of 255 still keeps a zero srcR
                // out of the division branch.
                dstR = (byte)(((srcRTerm + dstRTerm <= alphaProduct) ?
                    srcR * invDstA + dstR * invSrcA :
                    srcA * (srcRTerm + dstRTerm - alphaProduct) / srcR +
                        srcR * invDstA + dstR * invSrcA + 255) >> 8);

                dstG = (byte)(((srcGTerm + dstGTerm <= alphaProduct) ?
                    srcG * invDstA + dstG * invSrcA :
                    srcA * (srcGTerm + dstGTerm - alphaProduct) / srcG +
                        srcG * invDstA + dstG * invSrcA + 255) >> 8);

                dstB = (byte)(((srcBTerm + dstBTerm <= alphaProduct) ?
                    srcB * invDstA + dstB * invSrcA :
                    srcA * (srcBTerm + dstBTerm - alphaProduct) / srcB +
                        srcB * invDstA + dstB * invSrcA + 255) >> 8);

                destination[destinationOffset + 3 * i] = dstR;        // red
                destination[destinationOffset + 3 * i + 1] = dstG;    // green
                destination[destinationOffset + 3 * i + 2] = dstB;    // blue
            }

        }

        /// <summary>
        /// The destination is one gray byte per pixel, treated as opaque. The source has two bytes
        /// per pixel, value then alpha, so pixel i is read at sourceOffset + 2 * i but written at
        /// destinationOffset + i.
        /// </summary>
        internal override void ShowConfig(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
        {
            byte dstA = 255;
            byte dstValue;

            byte srcValue, srcA;

            for (int i = 0; i < count; i++)
            {
                if (mask[maskOffset + i] == 0) continue;

                srcValue = source[sourceOffset + 2 * i];    // color value

                srcA = source[sourceOffset + 2 * i + 1];    // Alpha

                if (mask[maskOffset + i] < 255)
                {
                    srcA = (byte)(srcA * mask[maskOffset + i] + 255 >> 8);
                }

                if (srcA == 0) continue;

                dstValue = destination[destinationOffset + i];   //color value

                byte invDstA = (byte)(255 - dstA);
                byte invSrcA = (byte)(255 - srcA);

                // The single gray channel goes through the same two-case formula as each RGB
                // channel. With dstA at 255, a zero srcValue always takes the first branch, so the
                // division cannot reach zero.
                int dstTerm = dstValue * srcA;

                int srcTerm = srcValue * dstA;
                int alphaProduct = srcA * dstA;

                dstValue = (byte)(((srcTerm + dstTerm <= alphaProduct) ?
                    srcValue * invDstA + dstValue * invSrcA :
                    srcA * (srcTerm + dstTerm - alphaProduct) / srcValue +
                        srcValue * invDstA + dstValue * invSrcA + 255) >> 8);

                destination[destinationOffset + i] = dstValue;    //color value

            }
        }

        /// <summary>
        /// The color holds the gray value in its low byte and alpha in the next byte up. The higher
        /// 16 bits are never read, and only alpha is scaled by the mask.
        /// </summary>
        internal override void ShowConfig(byte[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
        {
            byte dstA = 255;
            byte dstValue;

            byte srcA;
            byte colorA = (byte)((color >> 8) & 0xff);
            byte srcValue = (byte)(color & 0xff);

            for (int i = 0; i < count; i++)
            {
                if (mask[maskOffset + i] == 0) continue;

                srcA = colorA;

                if (mask[maskOffset + i] < 255)
                {
                    srcA = (byte)(srcA * mask[maskOffset + i] + 255 >> 8);
                }

                if (srcA == 0) continue;

                dstValue = destination[destinationOffset + i];   //color value

                byte invDstA = (byte)(255 - dstA);
                byte invSrcA = (byte)(255 - srcA);

                int dstTerm = dstValue * srcA;

                int srcTerm = srcValue * dstA;
                int alphaProduct = srcA * dstA;

                dstValue = (byte)(((srcTerm + dstTerm <= alphaProduct) ?
                    srcValue * invDstA + dstValue * invSrcA :
                    srcA * (srcTerm + dstTerm - alphaProduct) / srcValue +
                        srcValue * invDstA + dstValue * invSrcA + 255) >> 8);

                destination[destinationOffset + i] = dstValue;    //color value

            }
        }

        /// <summary>
        /// Source and destination both hold two bytes per pixel, value then alpha, so this overload
        /// keeps and updates destination coverage.
        /// </summary>
        internal override void ListLine(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
        {
            byte dstA, dstValue;

            byte srcValue, srcA;

            for (int i = 0; i < count; i++)
            {
                if (mask[maskOffset + i] == 0) continue;

                srcValue = source[sourceOffset + 2 * i];    // color value

                srcA = source[sourceOffset + 2 * i + 1];    // Alpha

                if (mask[maskOffset + i] < 255)
                {
                    srcA = (byte)(srcA * mask[maskOffset + i] + 255 >> 8);
                }

                if (srcA == 0) continue;

                // Unlike the opaque gray overload, the destination alpha read here can be below
                // 255.
                dstValue = destination[destinationOffset + 2 * i];   //color value

                dstA = destination[destinationOffset + 2 * i + 1];

                byte invDstA = (byte)(255 - dstA);
                byte invSrcA = (byte)(255 - srcA);

                int dstTerm = dstValue * srcA;

                int srcTerm = srcValue * dstA;
                int alphaProduct = srcA * dstA;

                // The srcValue == 0 test is needed here because dstA can be below 255. A zero
                // value with dstValue above dstA would otherwise reach the division, since
                // dstValue * srcA would exceed srcA * dstA.
                dstValue = (byte)(((srcValue == 0 || srcTerm + dstTerm <= alphaProduct) ?
                    srcValue * invDstA + dstValue * invSrcA :
                    System.Math.Min(srcA * (srcTerm + dstTerm - alphaProduct) / srcValue +
                        srcValue * invDstA + dstValue * invSrcA + 255, 0xffff)) >> 8);

                // Alpha merges with the same rounded union as the four-channel overloads, so 128
                // onto 128 gives 192.
                dstA = (byte)(srcA + dstA - (srcA * dstA + 255 >> 8));

                destination[destinationOffset + 2 * i] = dstValue;   //color value
                destination[destinationOffset + 2 * i + 1] = dstA;

            }
        }

        /// <summary>
        /// The color layout matches the single-color gray overload: value in the low byte and alpha
        /// in the next byte. The destination, though, keeps a second byte per pixel for alpha.
        /// </summary>
        internal override void ListLine(byte[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
        {
            byte dstA, dstValue;

            byte srcA;
            byte colorA = (byte)((color >> 8) & 0xff);
            byte srcValue = (byte)(color & 0xff);

            for (int i = 0; i < count; i++)
            {
                if (mask[maskOffset + i] == 0) continue;

                srcA = colorA;

                if (mask[maskOffset + i] < 255)
                {
                    srcA = (byte)(srcA * mask[maskOffset + i] + 255 >> 8);
                }

                if (srcA == 0) continue;

                dstValue = destination[destinationOffset + 2 * i];   //color value

                dstA = destination[destinationOffset + 2 * i + 1];

                byte invDstA = (byte)(255 - dstA);
                byte invSrcA = (byte)(255 - srcA);

                int dstTerm = dstValue * srcA;

                int srcTerm = srcValue * dstA;
                int alphaProduct = srcA * dstA;

                dstValue = (byte)(((srcValue == 0 || srcTerm + dstTerm <= alphaProduct) ?
                    srcValue * invDstA + dstValue * invSrcA :
                    System.Math.Min(srcA * (srcTerm + dstTerm - alphaProduct) / srcValue +
                        srcValue * invDstA + dstValue * invSrcA + 255, 0xffff)) >> 8);

                dstA = (byte)(srcA + dstA - (srcA * dstA + 255 >> 8));

                destination[destinationOffset + 2 * i] = dstValue;   //color value
                destination[destinationOffset + 2 * i + 1] = dstA;

            }
        }

    }

}
