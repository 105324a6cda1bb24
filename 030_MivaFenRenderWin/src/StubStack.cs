/*
 * Blends spans of pixels through a per-pixel coverage mask with an overlay rule, where the
 * destination channel decides whether that channel is multiplied or screened. Eight overrides
 * cover four layouts: packed ARGB ints, 4-byte R, G, B, A bytes, 3-byte R, G, B bytes treated as
 * opaque, and 2-byte gray-plus-alpha sources onto 1-byte gray. Each layout has one overload that
 * reads a source span and one that paints a single packed colour. Every overload walks count
 * pixels and skips any pixel whose mask byte is zero or whose mask-scaled source alpha is zero. It
 * rewrites the remaining pixels in place and keeps no state between calls.
 */
namespace MivaFen.Render.Win {
    /// <summary>
    /// Holds only overrides and declares no fields, so calls on one instance do not affect each
    /// other.
    /// </summary>
    internal class StubStack : ImageAttribute {
        public StubStack() {
        }
        /// <summary>
        /// Source and destination are packed ARGB ints, with alpha in bits 24-31 and then red,
        /// green and blue, and both are read as straight colour. Both arrays need offset + count
        /// elements, and the mask needs maskOffset + count bytes, or indexing throws. A count of
        /// zero or less leaves the destination unchanged.
        /// </summary>
        internal override void UpdateRegistry(int[] destination, int destinationOffset, int count, int[] source, int sourceOffset, byte[] mask, int maskOffset) {
            {
                byte destA, destR, destG, destB, destPR, destPG, destPB, srcA, srcR, srcG, srcB, srcPR, srcPG, srcPB;
                int index = 0;
                for (; index < count; index++) {
                    if (mask[maskOffset + index] != 0) {
                        // The shift is arithmetic, so it sign-extends when alpha is 128 or more;
                        // the & 255 keeps only the wanted byte.
                        srcA = (byte)(source[sourceOffset + index] >> 24 & 255);
                        srcR = (byte)(source[sourceOffset + index] >> 16 & 255);
                        srcG = (byte)(source[sourceOffset + index] >> 8 & 255);
                        srcB = (byte)(source[sourceOffset + index] & 255);
                        // Partial coverage scales only the alpha here, and the colour follows
                        // because it is premultiplied by this scaled alpha just below. For srcA
                        // 200 and mask 128, (25600 + 255) >> 8 gives 100.
                        if (mask[maskOffset + index] < 255) {
                            srcA = (byte)(srcA * mask[maskOffset + index] + 255 >> 8);
                        }
                        // After scaling, alpha can be zero only if the source alpha was zero,
                        // since any nonzero product plus 255 shifts to at least 1. Such pixels
                        // leave the destination untouched.
                        if (srcA != 0) {
                            srcPR = (byte)(srcR * srcA + 255 >> 8);
                            srcPG = (byte)(srcG * srcA + 255 >> 8);
                            srcPB = (byte)(srcB * srcA + 255 >> 8);
                            destA = (byte)(destination[destinationOffset + index] >> 24 & 255);
                            destR = (byte)(destination[destinationOffset + index] >> 16 & 255);
                            destG = (byte)(destination[destinationOffset + index] >> 8 & 255);
                            destB = (byte)(destination[destinationOffset + index] & 255);
                            // The destination is premultiplied with the same rounding, so every
                            // overlay term below works on premultiplied values on a 0..255 scale.
                            destPR = (byte)(destR * destA + 255 >> 8);
                            destPG = (byte)(destG * destA + 255 >> 8);
                            destPB = (byte)(destB * destA + 255 >> 8);
                            // The first branch is the multiply half, 2·S·D + S·(255 − Da) + D·(255
                            // − Sa). The second is the screen half written expanded as S·(255 +
                            // Da) + D·(255 + Sa) − 2·S·D − Sa·Da, which equals Sa·Da − 2·(Da −
                            // D)·(Sa − S) + S·(255 − Da) + D·(255 − Sa), the form used by the
                            // opaque overloads further down.
                            byte invDestA = (byte)(255 - destA);
                            byte invSrcA = (byte)(255 - srcA);
                            // The overlay branch is chosen by the premultiplied destination
                            // channel against its alpha, that is, whether the backdrop colour is
                            // below half intensity. The +255 before >> 8 repeats the rounding
                            // used above.
                            destR = (byte)((2 * destPR < destA ? 2 * srcPR * destPR + srcPR * invDestA + destPR * invSrcA : srcPR * (255 + destA) + destPR * (255 + srcA) - 2 * destPR * srcPR - destA * srcA + 255) >> 8);
                            destG = (byte)((2 * destPG < destA ? 2 * srcPG * destPG + srcPG * invDestA + destPG * invSrcA : srcPG * (255 + destA) + destPG * (255 + srcA) - 2 * destPG * srcPG - destA * srcA + 255) >> 8);
                            destB = (byte)((2 * destPB < destA ? 2 * srcPB * destPB + srcPB * invDestA + destPB * invSrcA : srcPB * (255 + destA) + destPB * (255 + srcA) - 2 * destPB * srcPB - destA * srcA + 255) >> 8);
                            // The union alpha is Sa + Da − Sa·Da/255, with the product rounded as
                            // elsewhere. For Sa 128 and Da 128 the product gives (16384 + 255) >>
                            // 8 = 64, so the result is 192.
                            destA = (byte)(srcA + destA - (srcA * destA + 255 >> 8));
                            // Addition acts as OR because the four fields do not overlap. An alpha
                            // of 128 or more makes the int negative, which has the same bit
                            // pattern. The channels are stored as the blend produced them, next to
                            // the union alpha.
                            destination[destinationOffset + index] = (destA << 24) + (destR << 16) + (destG << 8) + destB;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Runs the same blend as the span overload, with every source pixel taken from one packed
        /// ARGB colour.
        /// </summary>
        internal override void UpdateRegistry(int[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset) {
            {
                byte destA, destR, destG, destB, destPR, destPG, destPB, srcA, srcR, srcG, srcB, srcPR, srcPG, srcPB;
                int index = 0;
                for (; index < count; index++) {
                    if (mask[maskOffset + index] != 0) {
                        // The colour is unpacked again for each pixel because the mask step below
                        // overwrites srcA. Unpacking once outside the loop would carry one pixel's
                        // reduced alpha into the next.
                        srcA = (byte)(color >> 24 & 255);
                        srcR = (byte)(color >> 16 & 255);
                        srcG = (byte)(color >> 8 & 255);
                        srcB = (byte)(color & 255);
                        if (mask[maskOffset + index] < 255) {
                            srcA = (byte)(srcA * mask[maskOffset + index] + 255 >> 8);
                        }
                        if (srcA != 0) {
                            srcPR = (byte)(srcR * srcA + 255 >> 8);
                            srcPG = (byte)(srcG * srcA + 255 >> 8);
                            srcPB = (byte)(srcB * srcA + 255 >> 8);
                            destA = (byte)(destination[destinationOffset + index] >> 24 & 255);
                            destR = (byte)(destination[destinationOffset + index] >> 16 & 255);
                            destG = (byte)(destination[destinationOffset + index] >> 8 & 255);
                            destB = (byte)(destination[destinationOffset + index] & 255);
                            destPR = (byte)(destR * destA + 255 >> 8);
                            destPG = (byte)(destG * destA + 255 >> 8);
                            destPB = (byte)(destB * destA + 255 >> 8);
                            byte invDestA = (byte)(255 - destA);
                            byte invSrcA = (byte)(255 - srcA);
                            destR = (byte)((2 * destPR < destA ? 2 * srcPR * destPR + srcPR * invDestA + destPR * invSrcA : srcPR * (255 + destA) + destPR * (255 + srcA) - 2 * destPR * srcPR - destA * srcA + 255) >> 8);
                            destG = (byte)((2 * destPG < destA ? 2 * srcPG * destPG + srcPG * invDestA + destPG * invSrcA : srcPG * (255 + destA) + destPG * (255 + srcA) - 2 * destPG * srcPG - destA * srcA + 255) >> 8);
                            destB = (byte)((2 * destPB < destA ? 2 * srcPB * destPB + srcPB * invDestA + destPB * invSrcA : srcPB * (255 + destA) + destPB * (255 + srcA) - 2 * destPB * srcPB - destA * srcA + 255) >> 8);
                            destA = (byte)(srcA + destA - (srcA * destA + 255 >> 8));
                            destination[destinationOffset + index] = (destA << 24) + (destR << 16) + (destG << 8) + destB;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Both buffers use four bytes per pixel in R, G, B, A order, so each needs offset +
        /// 4·count bytes. The mask still has one byte per pixel at maskOffset + index.
        /// </summary>
        internal override void UpdateRegistry(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset) {
            {
                byte destA, destR, destG, destB, destPR, destPG, destPB, srcA, srcR, srcG, srcB, srcPR, srcPG, srcPB;
                int index = 0;
                for (; index < count; index++) {
                    if (mask[maskOffset + index] != 0) {
                        // The byte order is the reverse of the packed int: red comes first and
                        // alpha last.
                        srcR = source[sourceOffset + 4 * index];
                        srcG = source[sourceOffset + 4 * index + 1];
                        srcB = source[sourceOffset + 4 * index + 2];
                        srcA = source[sourceOffset + 4 * index + 3];
                        if (mask[maskOffset + index] < 255) {
                            srcA = (byte)(srcA * mask[maskOffset + index] + 255 >> 8);
                        }
                        if (srcA != 0) {
                            srcPR = (byte)(srcR * srcA + 255 >> 8);
                            srcPG = (byte)(srcG * srcA + 255 >> 8);
                            srcPB = (byte)(srcB * srcA + 255 >> 8);
                            // The destination is read from the same 4-byte slot it is written back
                            // to below, so the blend happens in place, one pixel at a time.
                            destR = destination[destinationOffset + 4 * index];
                            destG = destination[destinationOffset + 4 * index + 1];
                            destB = destination[destinationOffset + 4 * index + 2];
                            destA = destination[destinationOffset + 4 * index + 3];
                            destPR = (byte)(destR * destA + 255 >> 8);
                            destPG = (byte)(destG * destA + 255 >> 8);
                            destPB = (byte)(destB * destA + 255 >> 8);
                            byte invDestA = (byte)(255 - destA);
                            byte invSrcA = (byte)(255 - srcA);
                            destR = (byte)((2 * destPR < destA ? 2 * srcPR * destPR + srcPR * invDestA + destPR * invSrcA : srcPR * (255 + destA) + destPR * (255 + srcA) - 2 * destPR * srcPR - destA * srcA + 255) >> 8);
                            destG = (byte)((2 * destPG < destA ? 2 * srcPG * destPG + srcPG * invDestA + destPG * invSrcA : srcPG * (255 + destA) + destPG * (255 + srcA) - 2 * destPG * srcPG - destA * srcA + 255) >> 8);
                            destB = (byte)((2 * destPB < destA ? 2 * srcPB * destPB + srcPB * invDestA + destPB * invSrcA : srcPB * (255 + destA) + destPB * (255 + srcA) - 2 * destPB * srcPB - destA * srcA + 255) >> 8);
                            destA = (byte)(srcA + destA - (srcA * destA + 255 >> 8));
                            // The bytes are stored back in the R, G, B, A order they were read in.
                            destination[destinationOffset + 4 * index] = destR;
                            destination[destinationOffset + 4 * index + 1] = destG;
                            destination[destinationOffset + 4 * index + 2] = destB;
                            destination[destinationOffset + 4 * index + 3] = destA;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Paints one packed ARGB int onto the 4-byte R, G, B, A buffer, so the colour keeps alpha
        /// in its high bits while the buffer stores alpha last.
        /// </summary>
        internal override void UpdateRegistry(byte[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset) {
            {
                byte destA, destR, destG, destB, destPR, destPG, destPB, srcA, srcR, srcG, srcB, srcPR, srcPG, srcPB;
                int index = 0;
                for (; index < count; index++) {
                    if (mask[maskOffset + index] != 0) {
                        // The colour is unpacked per pixel for the same reason as in the int
                        // colour overload: the mask scaling overwrites srcA.
                        srcA = (byte)(color >> 24 & 255);
                        srcR = (byte)(color >> 16 & 255);
                        srcG = (byte)(color >> 8 & 255);
                        srcB = (byte)(color & 255);
                        if (mask[maskOffset + index] < 255) {
                            srcA = (byte)(srcA * mask[maskOffset + index] + 255 >> 8);
                        }
                        if (srcA != 0) {
                            srcPR = (byte)(srcR * srcA + 255 >> 8);
                            srcPG = (byte)(srcG * srcA + 255 >> 8);
                            srcPB = (byte)(srcB * srcA + 255 >> 8);
                            destR = destination[destinationOffset + 4 * index];
                            destG = destination[destinationOffset + 4 * index + 1];
                            destB = destination[destinationOffset + 4 * index + 2];
                            destA = destination[destinationOffset + 4 * index + 3];
                            destPR = (byte)(destR * destA + 255 >> 8);
                            destPG = (byte)(destG * destA + 255 >> 8);
                            destPB = (byte)(destB * destA + 255 >> 8);
                            byte invDestA = (byte)(255 - destA);
                            byte invSrcA = (byte)(255 - srcA);
                            destR = (byte)((2 * destPR < destA ? 2 * srcPR * destPR + srcPR * invDestA + destPR * invSrcA : srcPR * (255 + destA) + destPR * (255 + srcA) - 2 * destPR * srcPR - destA * srcA + 255) >> 8);
                            destG = (byte)((2 * destPG < destA ? 2 * srcPG * destPG + srcPG * invDestA + destPG * invSrcA : srcPG * (255 + destA) + destPG * (255 + srcA) - 2 * destPG * srcPG - destA * srcA + 255) >> 8);
                            destB = (byte)((2 * destPB < destA ? 2 * srcPB * destPB + srcPB * invDestA + destPB * invSrcA : srcPB * (255 + destA) + destPB * (255 + srcA) - 2 * destPB * srcPB - destA * srcA + 255) >> 8);
                            destA = (byte)(srcA + destA - (srcA * destA + 255 >> 8));
                            destination[destinationOffset + 4 * index] = destR;
                            destination[destinationOffset + 4 * index + 1] = destG;
                            destination[destinationOffset + 4 * index + 2] = destB;
                            destination[destinationOffset + 4 * index + 3] = destA;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// The destination has three bytes per pixel and no alpha, and the fixed destA of 255 makes
        /// it opaque. As a result invDestA is 0 and the S·(255 − Da) terms vanish. The source keeps
        /// four bytes per pixel in R, G, B, A order, while the mask has one byte per pixel.
        /// </summary>
        internal override void SelectFunction(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset) {
            byte destA = 255;
            {
                byte destR, destG, destB, srcA, srcR, srcG, srcB;
                int index = 0;
                for (; index < count; index++) {
                    if (mask[maskOffset + index] != 0) {
                        srcR = source[sourceOffset + 4 * index];
                        srcG = source[sourceOffset + 4 * index + 1];
                        srcB = source[sourceOffset + 4 * index + 2];
                        srcA = source[sourceOffset + 4 * index + 3];
                        // Colour is premultiplied by its own alpha first. Then, only on partial
                        // coverage, colour and alpha are both scaled by the mask, so all four stay
                        // premultiplied together.
                        srcR = (byte)(srcR * srcA + 255 >> 8);
                        srcG = (byte)(srcG * srcA + 255 >> 8);
                        srcB = (byte)(srcB * srcA + 255 >> 8);
                        if (mask[maskOffset + index] < 255) {
                            srcR = (byte)(srcR * mask[maskOffset + index] + 255 >> 8);
                            srcG = (byte)(srcG * mask[maskOffset + index] + 255 >> 8);
                            srcB = (byte)(srcB * mask[maskOffset + index] + 255 >> 8);
                            srcA = (byte)(srcA * mask[maskOffset + index] + 255 >> 8);
                        }
                        if (srcA != 0) {
                            // No premultiply step is needed for an alpha of 255: with this
                            // rounding, (x·255 + 255) >> 8 returns x for every byte x.
                            destR = destination[destinationOffset + 3 * index];
                            destG = destination[destinationOffset + 3 * index + 1];
                            destB = destination[destinationOffset + 3 * index + 2];
                            // The value is always 0 here, so the srcR·invDestA terms add nothing.
                            byte invDestA = (byte)(255 - destA);
                            byte invSrcA = (byte)(255 - srcA);
                            int alphaProduct = srcA * destA;
                            // With Da fixed at 255 the test becomes destR ≤ 127: a value of 127
                            // gives 254 < 255 and multiplies, while 128 screens. For opaque white
                            // over destR 100, 2·255·100 = 51000 >> 8 gives 199. Over destR 200 the
                            // screen branch gives (65025 + 255) >> 8 = 255.
                            destR = (byte)((2 * destR < destA ? 2 * srcR * destR + srcR * invDestA + destR * invSrcA : alphaProduct - 2 * (destA - destR) * (srcA - srcR) + srcR * invDestA + destR * invSrcA + 255) >> 8);
                            destG = (byte)((2 * destG < destA ? 2 * srcG * destG + srcG * invDestA + destG * invSrcA : alphaProduct - 2 * (destA - destG) * (srcA - srcG) + srcG * invDestA + destG * invSrcA + 255) >> 8);
                            destB = (byte)((2 * destB < destA ? 2 * srcB * destB + srcB * invDestA + destB * invSrcA : alphaProduct - 2 * (destA - destB) * (srcA - srcB) + srcB * invDestA + destB * invSrcA + 255) >> 8);
                            // Only the three colour bytes are written; the buffer has no alpha to
                            // update.
                            destination[destinationOffset + 3 * index] = destR;
                            destination[destinationOffset + 3 * index + 1] = destG;
                            destination[destinationOffset + 3 * index + 2] = destB;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Solid ARGB colour painted onto a 3-byte R, G, B buffer treated as opaque. The colour is
        /// taken as straight, premultiplied by its alpha, and by the mask only on partial coverage.
        /// </summary>
        internal override void SelectFunction(byte[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset) {
            // The fixed destA again treats the 3-byte destination as opaque, as in the span
            // overload.
            byte destA = 255;
            {
                byte destR, destG, destB, srcA, srcR, srcG, srcB;
                int index = 0;
                for (; index < count; index++) {
                    if (mask[maskOffset + index] != 0) {
                        // Colour and alpha are unpacked and premultiplied again for each pixel,
                        // because the mask step below overwrites all four values.
                        srcA = (byte)(color >> 24 & 255);
                        srcR = (byte)((color >> 16 & 255) * srcA + 255 >> 8);
                        srcG = (byte)((color >> 8 & 255) * srcA + 255 >> 8);
                        srcB = (byte)((color & 255) * srcA + 255 >> 8);
                        if (mask[maskOffset + index] < 255) {
                            srcR = (byte)(srcR * mask[maskOffset + index] + 255 >> 8);
                            srcG = (byte)(srcG * mask[maskOffset + index] + 255 >> 8);
                            srcB = (byte)(srcB * mask[maskOffset + index] + 255 >> 8);
                            srcA = (byte)(srcA * mask[maskOffset + index] + 255 >> 8);
                        }
                        if (srcA != 0) {
                            // Uses the same 3-byte stride as the span overload, and the blend that
                            // follows matches it term for term.
                            destR = destination[destinationOffset + 3 * index];
                            destG = destination[destinationOffset + 3 * index + 1];
                            destB = destination[destinationOffset + 3 * index + 2];
                            byte invDestA = (byte)(255 - destA);
                            byte invSrcA = (byte)(255 - srcA);
                            int alphaProduct = srcA * destA;
                            destR = (byte)((2 * destR < destA ? 2 * srcR * destR + srcR * invDestA + destR * invSrcA : alphaProduct - 2 * (destA - destR) * (srcA - srcR) + srcR * invDestA + destR * invSrcA + 255) >> 8);
                            destG = (byte)((2 * destG < destA ? 2 * srcG * destG + srcG * invDestA + destG * invSrcA : alphaProduct - 2 * (destA - destG) * (srcA - srcG) + srcG * invDestA + destG * invSrcA + 255) >> 8);
                            destB = (byte)((2 * destB < destA ? 2 * srcB * destB + srcB * invDestA + destB * invSrcA : alphaProduct - 2 * (destA - destB) * (srcA - srcB) + srcB * invDestA + destB * invSrcA + 255) >> 8);
                            destination[destinationOffset + 3 * index] = destR;
                            destination[destinationOffset + 3 * index + 1] = destG;
                            destination[destinationOffset + 3 * index + 2] = destB;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// The source has two bytes per pixel, gray then alpha, and the destination has one gray
        /// byte per pixel, treated as opaque through destA = 255. The single channel goes through
        /// the same overlay rule as the 3-byte overloads.
        /// </summary>
        internal override void EnableEmulator(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset) {
            byte destA = 255;
            {
                byte destGray, srcA, srcGray;
                int index = 0;
                for (; index < count; index++) {
                    if (mask[maskOffset + index] != 0) {
                        srcGray = source[sourceOffset + 2 * index];
                        srcA = source[sourceOffset + 2 * index + 1];
                        // Gray is premultiplied by its alpha before the mask scales both gray and
                        // alpha, keeping them consistent.
                        srcGray = (byte)(srcGray * srcA + 255 >> 8);
                        if (mask[maskOffset + index] < 255) {
                            srcGray = (byte)(srcGray * mask[maskOffset + index] + 255 >> 8);
                            srcA = (byte)(srcA * mask[maskOffset + index] + 255 >> 8);
                        }
                        if (srcA != 0) {
                            // The destination gray is used as it stands, since premultiplying by
                            // 255 would not change it.
                            destGray = destination[destinationOffset + index];
                            byte invDestA = (byte)(255 - destA);
                            byte invSrcA = (byte)(255 - srcA);
                            int alphaProduct = srcA * destA;
                            // The threshold is gray ≤ 127, as in the 3-byte case. Opaque black
                            // over gray 50 multiplies to 0. Over 200 the screen branch gives 65025
                            // − 2·55·255 + 255 = 37230, and >> 8 gives 145.
                            destGray = (byte)((2 * destGray < destA ? 2 * srcGray * destGray + srcGray * invDestA + destGray * invSrcA : alphaProduct - 2 * (destA - destGray) * (srcA - srcGray) + srcGray * invDestA + destGray * invSrcA + 255) >> 8);
                            destination[destinationOffset + index] = destGray;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// The solid colour packs gray in bits 0-7 and alpha in bits 8-15; higher bits are masked
        /// away.
        /// </summary>
        internal override void EnableEmulator(byte[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset) {
            byte destA = 255;
            {
                byte destGray, srcA, srcGray;
                int index = 0;
                for (; index < count; index++) {
                    if (mask[maskOffset + index] != 0) {
                        // These are re-read per pixel because the mask scaling below overwrites
                        // srcA and srcGray.
                        srcA = (byte)(color >> 8 & 255);
                        srcGray = (byte)((color & 255) * srcA + 255 >> 8);
                        if (mask[maskOffset + index] < 255) {
                            srcGray = (byte)(srcGray * mask[maskOffset + index] + 255 >> 8);
                            srcA = (byte)(srcA * mask[maskOffset + index] + 255 >> 8);
                        }
                        if (srcA != 0) {
                            destGray = destination[destinationOffset + index];
                            byte invDestA = (byte)(255 - destA);
                            byte invSrcA = (byte)(255 - srcA);
                            int alphaProduct = srcA * destA;
                            // The blend is identical to the span overload, so only the source of
                            // gray and alpha differs.
                            destGray = (byte)((2 * destGray < destA ? 2 * srcGray * destGray + srcGray * invDestA + destGray * invSrcA : alphaProduct - 2 * (destA - destGray) * (srcA - srcGray) + srcGray * invDestA + destGray * invSrcA + 255) >> 8);
                            destination[destinationOffset + index] = destGray;
                        }
                    }
                }
            }
        }
    }
}
