/*
 * Blends source pixels into a destination buffer in place with the overlay rule: each destination
 * colour channel, measured against its own alpha, chooses the multiply or the screen half of the
 * formula. Every loop walks captionMap pixels and reads a coverage byte per pixel from a mask
 * array. It skips pixels whose mask or masked source alpha is zero, so those destination pixels
 * keep their old value. SortOptions handles destinations that carry alpha, either packed ARGB ints
 * or RGBA bytes, fed by a source array or by one packed colour. ConnectMenuItem handles three-byte
 * RGB destinations and HideLine one-byte gray destinations, both treated as opaque.
 */
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Xamarin.Android
{
    /// <summary>
    /// Overrides the per-pixel blend entry points of MethodSettings; it keeps no state, so one
    /// instance can serve any number of calls.
    /// </summary>
    internal class ImageList : MethodSettings
    {
        public ImageList()
        {
        }

        /// <summary>
        /// Source and destination are packed ARGB ints at rootCaption[generatorLength + i] and
        /// lastManager[fontAvailable + i], and the mask byte is captionEnabled[previousData + i].
        /// Colours are premultiplied for the blend and divided back to straight colour before they
        /// are stored.
        /// </summary>
        internal override void SortOptions(int[] lastManager, int fontAvailable, int captionMap, int[] rootCaption, int generatorLength, byte[] captionEnabled, int previousData)
        {
            byte dstA, dstR, dstG, dstB, dstPR, dstPG, dstPB, srcA, srcR, srcG, srcB, srcPR, srcPG, srcPB;
            for (int i = 0; i < captionMap; i++)
            {
                // A zero mask byte means no coverage, so the pixel is left untouched and nothing
                // is read from the source.
                if (captionEnabled[previousData + i] == 0) continue;

                // Alpha sits in bits 24 to 31 and red, green and blue in the lower three bytes;
                // the mask & 0xFF after the shift drops the sign bits an arithmetic shift would
                // copy down.
                srcA = (byte)(rootCaption[generatorLength + i] >> 24 & 0xFF);
                srcR = (byte)(rootCaption[generatorLength + i] >> 16 & 0xFF);
                srcG = (byte)(rootCaption[generatorLength + i] >> 8 & 0xFF);
                srcB = (byte)(rootCaption[generatorLength + i] & 0xFF);
                // Full coverage (255) skips the scaling. Otherwise (a*m + 255) >> 8 approximates
                // a*m/255; for example alpha 200 with mask 128 gives (25600 + 255) >> 8 = 100.
                if (captionEnabled[previousData + i] < 255)
                {
                    srcA = (byte)((srcA * captionEnabled[previousData + i]) + 255 >> 8);
                }
                // Because the mask is at least 1 here, the masked alpha is zero only when the
                // source alpha was already zero, and such a pixel cannot change the destination.
                if (srcA == 0) continue;

                // Premultiplies each channel by the masked alpha with the same rounding; red 255
                // at alpha 255 stays (65025 + 255) >> 8 = 255, while any channel at alpha 0
                // becomes 0.
                srcPR = (byte)((srcR * srcA) + 255 >> 8);
                srcPG = (byte)((srcG * srcA) + 255 >> 8);
                srcPB = (byte)((srcB * srcA) + 255 >> 8);

                // The destination is read from the same slot it will be written back to, and it is
                // premultiplied by its own stored alpha so both sides of the blend use the same
                // form.
                dstA = (byte)(lastManager[fontAvailable + i] >> 24 & 0xFF);
                dstR = (byte)(lastManager[fontAvailable + i] >> 16 & 0xFF);
                dstG = (byte)(lastManager[fontAvailable + i] >> 8 & 0xFF);
                dstB = (byte)(lastManager[fontAvailable + i] & 0xFF);
                dstPR = (byte)((dstR * dstA) + 255 >> 8);
                dstPG = (byte)((dstG * dstA) + 255 >> 8);
                dstPB = (byte)((dstB * dstA) + 255 >> 8);

                // These complements stand in for 1 - alpha in the 0..255 scale and weight the
                // parts of each pixel that the other one does not cover.
                byte invDstA = (byte)(255 - dstA),
                        invSrcA;

                invSrcA = (byte)(255 - srcA);

                // The branch tests 2*dstP < dstA, so the premultiplied destination channel
                // decides between multiply and screen, relative to its own alpha. Intermediate
                // sums stay within int range and are scaled back by >> 8.
                dstR = (byte)(((2 * dstPR < dstA) ? 2 * srcPR * dstPR + srcPR * invDstA + dstPR * invSrcA : srcPR * (255 + dstA) + dstPR * (255 + srcA) - 2 * dstPR * srcPR - dstA * srcA + 255) >> 8);
                // Same rule as the red channel. Example for the multiply half: srcPG 100, srcA
                // 255, dstPG 50, dstA 200 gives 2*100*50 + 100*55 + 50*0 = 15500, and 15500 >> 8 =
                // 60.
                dstG = (byte)(((2 * dstPG < dstA) ? 2 * srcPG * dstPG + srcPG * invDstA + dstPG * invSrcA : srcPG * (255 + dstA) + dstPG * (255 + srcA) - 2 * dstPG * srcPG - dstA * srcA + 255) >> 8);
                dstB = (byte)(((2 * dstPB < dstA) ? 2 * srcPB * dstPB + srcPB * invDstA + dstPB * invSrcA : srcPB * (255 + dstA) + dstPB * (255 + srcA) - 2 * dstPB * srcPB - dstA * srcA + 255) >> 8);
                // Combined alpha is srcA + dstA - srcA*dstA/255, rounded. It is never below srcA,
                // which is at least 1 here, so the divisions below never divide by zero; srcA 128
                // over dstA 128 gives 256 - 64 = 192.
                dstA = (byte)(srcA + dstA - (srcA * dstA + 255 >> 8));
                // Dividing by the new alpha turns the premultiplied result back into straight
                // colour. Rounding can push a channel slightly above its alpha, so Math.Min caps
                // the result at 255.
                dstR = (byte)System.Math.Min(255, dstR * 255 / dstA);
                dstG = (byte)System.Math.Min(255, dstG * 255 / dstA);
                dstB = (byte)System.Math.Min(255, dstB * 255 / dstA);

                // The result channels are divided by the new alpha above, so they are written
                // back straight.
                lastManager[fontAvailable + i] = (dstA << 24) +
                       (dstR << 16) +
                       (dstG << 8) +
                       (dstB);
            }
        }

        /// <summary>
        /// Solid-colour form: rootCaption is one packed ARGB colour used for every pixel,
        /// generatorLength is the mask array and captionEnabled is its start offset. The
        /// destination is a packed ARGB int array as above.
        /// </summary>
        internal override void SortOptions(int[] lastManager, int fontAvailable, int captionMap, int rootCaption, byte[] generatorLength, int captionEnabled)
        {
            byte dstA, dstR, dstG, dstB, dstPR, dstPG, dstPB, srcA, srcR, srcG, srcB, srcPR, srcPG, srcPB;
            for (int i = 0; i < captionMap; i++)
            {
                if (generatorLength[captionEnabled + i] == 0) continue;

                // The colour is unpacked again for each pixel because srcA is overwritten by the
                // mask scaling below and must start from the colour's own alpha for the next
                // pixel.
                srcA = (byte)(rootCaption >> 24 & 0xFF);
                srcR = (byte)(rootCaption >> 16 & 0xFF);
                srcG = (byte)(rootCaption >> 8 & 0xFF);
                srcB = (byte)(rootCaption & 0xFF);
                if (generatorLength[captionEnabled + i] < 255)
                {
                    // Only the alpha takes the coverage; the colour channels are then
                    // premultiplied by that reduced alpha, so coverage and opacity combine in one
                    // factor.
                    srcA = (byte)((srcA * generatorLength[captionEnabled + i]) + 255 >> 8);
                }
                if (srcA == 0) continue;

                srcPR = (byte)((srcR * srcA) + 255 >> 8);
                srcPG = (byte)((srcG * srcA) + 255 >> 8);
                srcPB = (byte)((srcB * srcA) + 255 >> 8);

                // Destination pixels are packed ARGB ints at lastManager[fontAvailable + i], read
                // and written in the same slot.
                dstA = (byte)(lastManager[fontAvailable + i] >> 24 & 0xFF);
                dstR = (byte)(lastManager[fontAvailable + i] >> 16 & 0xFF);
                dstG = (byte)(lastManager[fontAvailable + i] >> 8 & 0xFF);
                dstB = (byte)(lastManager[fontAvailable + i] & 0xFF);
                dstPR = (byte)((dstR * dstA) + 255 >> 8);
                dstPG = (byte)((dstG * dstA) + 255 >> 8);
                dstPB = (byte)((dstB * dstA) + 255 >> 8);

                byte invDstA = (byte)(255 - dstA),
                        invSrcA;

                invSrcA = (byte)(255 - srcA);

                dstR = (byte)(((2 * dstPR < dstA) ? 2 * srcPR * dstPR + srcPR * invDstA + dstPR * invSrcA : srcPR * (255 + dstA) + dstPR * (255 + srcA) - 2 * dstPR * srcPR - dstA * srcA + 255) >> 8);
                dstG = (byte)(((2 * dstPG < dstA) ? 2 * srcPG * dstPG + srcPG * invDstA + dstPG * invSrcA : srcPG * (255 + dstA) + dstPG * (255 + srcA) - 2 * dstPG * srcPG - dstA * srcA + 255) >> 8);
                dstB = (byte)(((2 * dstPB < dstA) ? 2 * srcPB * dstPB + srcPB * invDstA + dstPB * invSrcA : srcPB * (255 + dstA) + dstPB * (255 + srcA) - 2 * dstPB * srcPB - dstA * srcA + 255) >> 8);
                // Same union of alphas as the array form, so the result is again at least the
                // masked source alpha and the divisions below stay away from zero.
                dstA = (byte)(srcA + dstA - (srcA * dstA + 255 >> 8));
                dstR = (byte)System.Math.Min(255, dstR * 255 / dstA);
                dstG = (byte)System.Math.Min(255, dstG * 255 / dstA);
                dstB = (byte)System.Math.Min(255, dstB * 255 / dstA);

                // The shifts rebuild the ARGB layout that was unpacked above; with alpha in the
                // top byte a result alpha of 128 or more makes the int negative, which is the same
                // bit pattern.
                lastManager[fontAvailable + i] = (dstA << 24) +
                       (dstR << 16) +
                       (dstG << 8) +
                       (dstB);
            }
        }

        /// <summary>
        /// Byte layout with four bytes per pixel in R, G, B, A order for both source and
        /// destination, so pixel i starts at offset + 4*i; the mask is still one byte per pixel at
        /// captionEnabled[previousData + i].
        /// </summary>
        internal override void SortOptions(byte[] lastManager, int fontAvailable, int captionMap, byte[] rootCaption, int generatorLength, byte[] captionEnabled, int previousData)
        {
            byte dstA, dstR, dstG, dstB, dstPR, dstPG, dstPB, srcA, srcR, srcG, srcB, srcPR, srcPG, srcPB;
            for (int i = 0; i < captionMap; i++)
            {
                if (captionEnabled[previousData + i] == 0) continue;

                // The alpha comes from the fourth byte of the pixel, not from a top bit field as
                // in the int overloads.
                srcR = rootCaption[generatorLength + 4 * i];
                srcG = rootCaption[generatorLength + 4 * i + 1];
                srcB = rootCaption[generatorLength + 4 * i + 2];
                srcA = rootCaption[generatorLength + 4 * i + 3];
                if (captionEnabled[previousData + i] < 255)
                {
                    srcA = (byte)((srcA * captionEnabled[previousData + i]) + 255 >> 8);
                }
                if (srcA == 0) continue;

                srcPR = (byte)((srcR * srcA) + 255 >> 8);
                srcPG = (byte)((srcG * srcA) + 255 >> 8);
                srcPB = (byte)((srcB * srcA) + 255 >> 8);

                // The destination alpha is the stored fourth byte and is used to premultiply the
                // destination channels before the blend.
                dstR = lastManager[fontAvailable + 4 * i];
                dstG = lastManager[fontAvailable + 4 * i + 1];
                dstB = lastManager[fontAvailable + 4 * i + 2];
                dstA = lastManager[fontAvailable + 4 * i + 3];
                dstPR = (byte)((dstR * dstA) + 255 >> 8);
                dstPG = (byte)((dstG * dstA) + 255 >> 8);
                dstPB = (byte)((dstB * dstA) + 255 >> 8);

                byte invDstA = (byte)(255 - dstA),
                        invSrcA;

                invSrcA = (byte)(255 - srcA);

                dstR = (byte)(((2 * dstPR < dstA) ? 2 * srcPR * dstPR + srcPR * invDstA + dstPR * invSrcA : srcPR * (255 + dstA) + dstPR * (255 + srcA) - 2 * dstPR * srcPR - dstA * srcA + 255) >> 8);
                dstG = (byte)(((2 * dstPG < dstA) ? 2 * srcPG * dstPG + srcPG * invDstA + dstPG * invSrcA : srcPG * (255 + dstA) + dstPG * (255 + srcA) - 2 * dstPG * srcPG - dstA * srcA + 255) >> 8);
                dstB = (byte)(((2 * dstPB < dstA) ? 2 * srcPB * dstPB + srcPB * invDstA + dstPB * invSrcA : srcPB * (255 + dstA) + dstPB * (255 + srcA) - 2 * dstPB * srcPB - dstA * srcA + 255) >> 8);
                // The new alpha is stored in the fourth byte, and the straight colour computed
                // from it goes into the first three.
                dstA = (byte)(srcA + dstA - (srcA * dstA + 255 >> 8));
                dstR = (byte)System.Math.Min(255, dstR * 255 / dstA);
                dstG = (byte)System.Math.Min(255, dstG * 255 / dstA);
                dstB = (byte)System.Math.Min(255, dstB * 255 / dstA);

                // Written in the same R, G, B, A order they were read, so one buffer can go
                // through several calls in a row.
                lastManager[fontAvailable + 4 * i] = dstR;
                lastManager[fontAvailable + 4 * i + 1] = dstG;
                lastManager[fontAvailable + 4 * i + 2] = dstB;
                lastManager[fontAvailable + 4 * i + 3] = dstA;
            }
        }

        /// <summary>
        /// Solid packed ARGB colour blended into an RGBA byte buffer; rootCaption supplies the
        /// colour, generatorLength is the mask array and captionEnabled its offset.
        /// </summary>
        internal override void SortOptions(byte[] lastManager, int fontAvailable, int captionMap, int rootCaption, byte[] generatorLength, int captionEnabled)
        {
            byte dstA, dstR, dstG, dstB, dstPR, dstPG, dstPB, srcA, srcR, srcG, srcB, srcPR, srcPG, srcPB;
            for (int i = 0; i < captionMap; i++)
            {
                if (generatorLength[captionEnabled + i] == 0) continue;

                // Even though the destination holds bytes in R, G, B, A order, the solid colour is
                // still packed as an int with alpha in the top byte.
                srcA = (byte)(rootCaption >> 24 & 0xFF);
                srcR = (byte)(rootCaption >> 16 & 0xFF);
                srcG = (byte)(rootCaption >> 8 & 0xFF);
                srcB = (byte)(rootCaption & 0xFF);
                if (generatorLength[captionEnabled + i] < 255)
                {
                    srcA = (byte)((srcA * generatorLength[captionEnabled + i]) + 255 >> 8);
                }
                if (srcA == 0) continue;

                srcPR = (byte)((srcR * srcA) + 255 >> 8);
                srcPG = (byte)((srcG * srcA) + 255 >> 8);
                srcPB = (byte)((srcB * srcA) + 255 >> 8);

                // Destination pixel i occupies four bytes starting at fontAvailable + 4*i.
                dstR = lastManager[fontAvailable + 4 * i];
                dstG = lastManager[fontAvailable + 4 * i + 1];
                dstB = lastManager[fontAvailable + 4 * i + 2];
                dstA = lastManager[fontAvailable + 4 * i + 3];
                dstPR = (byte)((dstR * dstA) + 255 >> 8);
                dstPG = (byte)((dstG * dstA) + 255 >> 8);
                dstPB = (byte)((dstB * dstA) + 255 >> 8);

                byte invDstA = (byte)(255 - dstA),
                        invSrcA;

                invSrcA = (byte)(255 - srcA);

                dstR = (byte)(((2 * dstPR < dstA) ? 2 * srcPR * dstPR + srcPR * invDstA + dstPR * invSrcA : srcPR * (255 + dstA) + dstPR * (255 + srcA) - 2 * dstPR * srcPR - dstA * srcA + 255) >> 8);
                dstG = (byte)(((2 * dstPG < dstA) ? 2 * srcPG * dstPG + srcPG * invDstA + dstPG * invSrcA : srcPG * (255 + dstA) + dstPG * (255 + srcA) - 2 * dstPG * srcPG - dstA * srcA + 255) >> 8);
                dstB = (byte)(((2 * dstPB < dstA) ? 2 * srcPB * dstPB + srcPB * invDstA + dstPB * invSrcA : srcPB * (255 + dstA) + dstPB * (255 + srcA) - 2 * dstPB * srcPB - dstA * srcA + 255) >> 8);
                dstA = (byte)(srcA + dstA - (srcA * dstA + 255 >> 8));
                dstR = (byte)System.Math.Min(255, dstR * 255 / dstA);
                dstG = (byte)System.Math.Min(255, dstG * 255 / dstA);
                dstB = (byte)System.Math.Min(255, dstB * 255 / dstA);

                lastManager[fontAvailable + 4 * i] = dstR;
                lastManager[fontAvailable + 4 * i + 1] = dstG;
                lastManager[fontAvailable + 4 * i + 2] = dstB;
                lastManager[fontAvailable + 4 * i + 3] = dstA;
            }
        }

        /// <summary>
        /// Destination is three bytes per pixel (R, G, B) with no alpha channel and is treated as
        /// fully opaque; the source is RGBA bytes, four per pixel, and the mask is one byte per
        /// pixel at captionEnabled[previousData + i].
        /// </summary>
        internal override void ConnectMenuItem(byte[] lastManager, int fontAvailable, int captionMap, byte[] rootCaption, int generatorLength, byte[] captionEnabled, int previousData)
        {
            // The fixed destination alpha of 255 makes invDstA zero, which drops the terms that
            // would add source colour over uncovered destination, and it means no division back to
            // straight colour is needed afterwards.
            byte dstA = 255;
            byte dstB, dstR, dstG, srcA, srcR, srcG, srcB;
            for (int i = 0; i < captionMap; i++)
            {
                if (captionEnabled[previousData + i] == 0) continue;

                srcR = rootCaption[generatorLength + 4 * i];
                srcG = rootCaption[generatorLength + 4 * i + 1];
                srcB = rootCaption[generatorLength + 4 * i + 2];
                srcA = rootCaption[generatorLength + 4 * i + 3];
                // The colour is premultiplied by the source's own alpha before the mask is
                // applied, so a half-transparent red 255 at alpha 128 becomes (32640 + 255) >> 8 =
                // 128.
                srcR = (byte)((srcR * srcA) + 255 >> 8);
                srcG = (byte)((srcG * srcA) + 255 >> 8);
                srcB = (byte)((srcB * srcA) + 255 >> 8);
                if (captionEnabled[previousData + i] < 255)
                {
                    // The colour is premultiplied by its alpha, and the mask scales colour as well
                    // as alpha here, so the source stays premultiplied.
                    srcR = (byte)((srcR * captionEnabled[previousData + i]) + 255 >> 8);
                    srcG = (byte)((srcG * captionEnabled[previousData + i]) + 255 >> 8);
                    srcB = (byte)((srcB * captionEnabled[previousData + i]) + 255 >> 8);
                    srcA = (byte)((srcA * captionEnabled[previousData + i]) + 255 >> 8);
                }
                // A zero alpha after masking means the source adds nothing, so the destination
                // bytes are left as they are.
                if (srcA == 0) continue;

                // Stride is 3 here, unlike the 4-byte source stride, so source and destination
                // offsets grow at different rates.
                dstR = lastManager[fontAvailable + 3 * i];
                dstG = lastManager[fontAvailable + 3 * i + 1];
                dstB = lastManager[fontAvailable + 3 * i + 2];

                byte invDstA = (byte)(255 - dstA),
                        invSrcA;

                invSrcA = (byte)(255 - srcA);
                // Product of the two alphas in the 0..65025 range, used in the screen half of the
                // formula below.
                int alphaProduct = srcA * dstA;

                // Overlay in premultiplied form: multiply when 2*dst < 255, otherwise screen
                // expressed as alphaProduct - 2*(dstA - dst)*(srcA - src). Example: src 128 at
                // srcA 255 over dst 200 takes the screen half: 65025 - 2*55*127 + 0 + 0 + 255 =
                // 51310, and 51310 >> 8 = 200.
                dstR = (byte)(((2 * dstR < dstA) ? 2 * srcR * dstR + srcR * invDstA + dstR * invSrcA : alphaProduct - 2 * (dstA - dstR) * (srcA - srcR) + srcR * invDstA + dstR * invSrcA + 255) >> 8);
                dstG = (byte)(((2 * dstG < dstA) ? 2 * srcG * dstG + srcG * invDstA + dstG * invSrcA : alphaProduct - 2 * (dstA - dstG) * (srcA - srcG) + srcG * invDstA + dstG * invSrcA + 255) >> 8);
                dstB = (byte)(((2 * dstB < dstA) ? 2 * srcB * dstB + srcB * invDstA + dstB * invSrcA : alphaProduct - 2 * (dstA - dstB) * (srcA - srcB) + srcB * invDstA + dstB * invSrcA + 255) >> 8);

                // The result is stored without alpha, since the destination is taken as opaque and
                // its channels are already their own premultiplied values.
                lastManager[fontAvailable + 3 * i] = dstR;
                lastManager[fontAvailable + 3 * i + 1] = dstG;
                lastManager[fontAvailable + 3 * i + 2] = dstB;
            }
        }

        /// <summary>
        /// Solid packed ARGB colour blended into an opaque three-byte RGB buffer; the mask array is
        /// generatorLength and its offset captionEnabled.
        /// </summary>
        internal override void ConnectMenuItem(byte[] lastManager, int fontAvailable, int captionMap, int rootCaption, byte[] generatorLength, int captionEnabled)
        {
            byte dstA = 255;
            byte dstB, dstR, dstG, srcA, srcR, srcG, srcB;
            for (int i = 0; i < captionMap; i++)
            {
                if (generatorLength[captionEnabled + i] == 0) continue;

                srcA = (byte)(rootCaption >> 24 & 0xFF);
                srcR = (byte)(rootCaption >> 16 & 0xFF);
                srcG = (byte)(rootCaption >> 8 & 0xFF);
                srcB = (byte)(rootCaption & 0xFF);
                // Premultiply first, then scale colour and alpha together by the mask, the same
                // order as the array form, so both forms give the same result for equal inputs.
                srcR = (byte)((srcR * srcA) + 255 >> 8);
                srcG = (byte)((srcG * srcA) + 255 >> 8);
                srcB = (byte)((srcB * srcA) + 255 >> 8);
                if (generatorLength[captionEnabled + i] < 255)
                {
                    srcA = (byte)((srcA * generatorLength[captionEnabled + i]) + 255 >> 8);
                    srcR = (byte)((srcR * generatorLength[captionEnabled + i]) + 255 >> 8);
                    srcG = (byte)((srcG * generatorLength[captionEnabled + i]) + 255 >> 8);
                    srcB = (byte)((srcB * generatorLength[captionEnabled + i]) + 255 >> 8);
                }
                // With coverage at least 1, this is reached only when the colour's own alpha is
                // zero.
                if (srcA == 0) continue;

                dstR = lastManager[fontAvailable + 3 * i];
                dstG = lastManager[fontAvailable + 3 * i + 1];
                dstB = lastManager[fontAvailable + 3 * i + 2];

                byte invDstA = (byte)(255 - dstA),
                        invSrcA;

                invSrcA = (byte)(255 - srcA);
                int alphaProduct = srcA * dstA;

                // Same overlay arithmetic as the array form; with dstA fixed at 255 the invDstA
                // terms are always zero.
                dstR = (byte)(((2 * dstR < dstA) ? 2 * srcR * dstR + srcR * invDstA + dstR * invSrcA : alphaProduct - 2 * (dstA - dstR) * (srcA - srcR) + srcR * invDstA + dstR * invSrcA + 255) >> 8);
                dstG = (byte)(((2 * dstG < dstA) ? 2 * srcG * dstG + srcG * invDstA + dstG * invSrcA : alphaProduct - 2 * (dstA - dstG) * (srcA - srcG) + srcG * invDstA + dstG * invSrcA + 255) >> 8);
                dstB = (byte)(((2 * dstB < dstA) ? 2 * srcB * dstB + srcB * invDstA + dstB * invSrcA : alphaProduct - 2 * (dstA - dstB) * (srcA - srcB) + srcB * invDstA + dstB * invSrcA + 255) >> 8);

                lastManager[fontAvailable + 3 * i] = dstR;
                lastManager[fontAvailable + 3 * i + 1] = dstG;
                lastManager[fontAvailable + 3 * i + 2] = dstB;
            }
        }

        /// <summary>
        /// Gray form: the source is two bytes per pixel (gray, alpha), the destination is one gray
        /// byte per pixel treated as opaque, and the mask is one byte per pixel at
        /// captionEnabled[previousData + i].
        /// </summary>
        internal override void HideLine(byte[] lastManager, int fontAvailable, int captionMap, byte[] rootCaption, int generatorLength, byte[] captionEnabled, int previousData)
        {
            byte dstA = 255;
            byte dstGray, srcGray, srcA;
            for (int i = 0; i < captionMap; i++)
            {
                if (captionEnabled[previousData + i] == 0) continue;
                
                // Pixel i of the source starts at generatorLength + 2*i, with gray first and alpha
                // second.
                srcGray = rootCaption[generatorLength + 2 * i];
                srcA = rootCaption[generatorLength + 2 * i + 1];
                // Gray is premultiplied by its alpha before the mask scales both, matching the
                // colour forms.
                srcGray = (byte)((srcGray * srcA) + 255 >> 8);
                if (captionEnabled[previousData + i] < 255)
                {
                    srcGray = (byte)((srcGray * captionEnabled[previousData + i]) + 255 >> 8);
                    srcA = (byte)((srcA * captionEnabled[previousData + i]) + 255 >> 8);
                }
                if (srcA == 0) continue;

                // The destination gray is read and written at fontAvailable + i, one byte per
                // pixel with no stride.
                dstGray = lastManager[fontAvailable + i];

                byte invDstA = (byte)(255 - dstA),
                        invSrcA;

                invSrcA = (byte)(255 - srcA);
                int alphaProduct = srcA * dstA;

                // The overlay rule applied to the single gray channel; for example gray 50 over a
                // destination of 100 takes the multiply half because 200 < 255.
                dstGray = (byte)(((2 * dstGray < dstA) ? 2 * srcGray * dstGray + srcGray * invDstA + dstGray * invSrcA : alphaProduct - 2 * (dstA - dstGray) * (srcA - srcGray) + srcGray * invDstA + dstGray * invSrcA + 255) >> 8);

                lastManager[fontAvailable + i] = dstGray;
            }
        }

        /// <summary>
        /// Solid gray colour: alpha is in bits 8 to 15 and gray in bits 0 to 7 of rootCaption,
        /// generatorLength is the mask array and captionEnabled its offset.
        /// </summary>
        internal override void HideLine(byte[] lastManager, int fontAvailable, int captionMap, int rootCaption, byte[] generatorLength, int captionEnabled)
        {
            byte dstA = 255;
            byte dstGray, srcA, srcGray;
            for (int i = 0; i < captionMap; i++)
            {
                if (generatorLength[captionEnabled + i] == 0) continue;
                
                // Only the low 16 bits are read, so any higher bits of rootCaption have no effect.
                srcA = (byte)(rootCaption >> 8 & 0xFF);
                srcGray = (byte)(rootCaption & 0xFF);
                srcGray = (byte)((srcGray * srcA) + 255 >> 8);
                if (generatorLength[captionEnabled + i] < 255)
                {
                    srcGray = (byte)((srcGray * generatorLength[captionEnabled + i]) + 255 >> 8);
                    srcA = (byte)((srcA * generatorLength[captionEnabled + i]) + 255 >> 8);
                }
                // Skips pixels when the gray colour's alpha is zero, since they cannot change the
                // destination.
                if (srcA == 0) continue;

                dstGray = lastManager[fontAvailable + i];

                byte invDstA = (byte)(255 - dstA),
                        invSrcA;

                invSrcA = (byte)(255 - srcA);
                int alphaProduct = srcA * dstA;

                // The result is stored straight back as the single gray byte, since the
                // destination alpha is fixed at 255.
                dstGray = (byte)(((2 * dstGray < dstA) ? 2 * srcGray * dstGray + srcGray * invDstA + dstGray * invSrcA : alphaProduct - 2 * (dstA - dstGray) * (srcA - srcGray) + srcGray * invDstA + dstGray * invSrcA + 255) >> 8);

                lastManager[fontAvailable + i] = dstGray;
            }
        }
    }
}
