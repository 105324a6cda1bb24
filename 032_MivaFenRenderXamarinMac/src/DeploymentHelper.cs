/*
 * Composites a source onto a destination buffer in place with an overlay-style blend, under an
 * 8-bit mask where zero skips a pixel. For each channel the destination picks the formula. When
 * twice its premultiplied value is below its alpha, a multiply-type sum is used. Otherwise a
 * screen-type sum is used, then the result is shifted right by 8 to rescale. The overloads cover
 * the same layouts as CommandTree, each in a buffer-source form and a single packed-colour form.
 * In the ARGB and RGBA forms the mask scales only source alpha. In the 3-byte and 1-byte forms it
 * scales colour and alpha after the source has been premultiplied.
 */
namespace MivaFen.Render.Xamarin.Mac {
    /// <summary>
    /// Has no fields. Each override works only on the arrays and values it is given.
    /// </summary>
    internal class DeploymentHelper : IconFactory {
        public DeploymentHelper() {
        }

        // values between 1..255
        internal override void ReplaceSelection(int[] firstGenerator, int childData, int addressDisposed, int[] sessionList, int nextOptions, byte[] currentNames, int childManager) {
            {
                // invNormalized holds 255 minus the destination alpha, and invOpacitySrc holds 255
                // minus the source alpha. They weight the part of each operand that the other
                // operand does not cover. Index ranges follow CommandTree: destination
                // firstGenerator from childData, source sessionList from nextOptions, and mask
                // currentNames from childManager, one element per pixel.
                byte   dstA, dstR, dstG, dstB, preDstR, preDstG, preDstB, srcA, srcR, srcG, srcB, preSrcR, preSrcG, preSrcB, invNormalized, invOpacitySrc;
                for (int i = 0; i < addressDisposed; i++) {
                    // A zero mask entry leaves the pixel untouched.
                    if (currentNames[childManager + i] != 0) {
                        srcA = (byte)((sessionList[nextOptions + i] >> 24) & 0xFF);
                        srcR = (byte)((sessionList[nextOptions + i] >> 16) & 0xFF);
                        srcG = (byte)((sessionList[nextOptions + i] >> 8) & 0xFF);
                        srcB = (byte)(sessionList[nextOptions + i] & 0xFF);

                        // Only the source alpha is scaled by a partial mask here. The colour is
                        // reduced only through the premultiplication that follows.
                        if (currentNames[childManager + i] < 0xFF) {
                            srcA = (byte)((srcA * currentNames[childManager + i] + 0xFF) >> 8);
                        }

                        // A zero alpha after masking skips the pixel.
                        if (srcA != 0) {
                            preSrcR = (byte)((srcR * srcA + 0xFF) >> 8);
                            preSrcG = (byte)((srcG * srcA + 0xFF) >> 8);
                            preSrcB = (byte)((srcB * srcA + 0xFF) >> 8);

                            // The destination is unpacked from ARGB bits and then premultiplied by
                            // its own alpha below.
                            dstA = (byte)((firstGenerator[childData + i] >> 24) & 0xFF);
                            dstR = (byte)((firstGenerator[childData + i] >> 16) & 0xFF);
                            dstG = (byte)((firstGenerator[childData + i] >> 8) & 0xFF);
                            dstB = (byte)(firstGenerator[childData + i] & 0xFF);

                            preDstR = (byte)((dstR * dstA + 0xFF) >> 8);
                            preDstG = (byte)((dstG * dstA + 0xFF) >> 8);
                            preDstB = (byte)((dstB * dstA + 0xFF) >> 8);

                            // Both complements fit in a byte, because each alpha is 0..255.
                            invNormalized = (byte)(0xFF - dstA);
                            invOpacitySrc = (byte)(0xFF - srcA);

                            // The branch is chosen by 2 * preDst against dstA. Example with both
                            // alphas 255 and premultiplied source 100: a destination of 100 gives
                            // 200 < 255, so the first branch runs, 2 * 100 * 100 = 20000, and
                            // 20000 >> 8 = 78. A destination of 200 gives 400 >= 255, so the
                            // second branch runs: 51000 + 102000 - 40000 - 65025 + 255 = 48230,
                            // and 48230 >> 8 = 188. The + 0xFF is part of the second branch only,
                            // because ?: binds more loosely than +.
                            dstR = (byte)((2 * preDstR < dstA ? 2 * preSrcR * preDstR + preSrcR * invNormalized + preDstR * invOpacitySrc : preSrcR * (0xFF + dstA) + preDstR * (0xFF + srcA) - 2 * preDstR * preSrcR - dstA * srcA
                            + 0xFF) >> 8);

                            // Green uses the same branch test, on its own premultiplied
                            // destination value.
                            dstG = (byte)((2 * preDstG < dstA ? 2 * preSrcG * preDstG + preSrcG * invNormalized + preDstG * invOpacitySrc : preSrcG * (0xFF + dstA) + preDstG * (0xFF + srcA) - 2 * preDstG * preSrcG - dstA * srcA
                                + 0xFF) >> 8);

                            // Blue is handled the same way. All sums stay in int, so the products
                            // of byte values cannot overflow before the shift.
                            dstB = (byte)((2 * preDstB < dstA ? 2 * preSrcB * preDstB + preSrcB * invNormalized + preDstB * invOpacitySrc : preSrcB * (0xFF + dstA) + preDstB * (0xFF + srcA) - 2 * preDstB * preSrcB - dstA * srcA
                                + 0xFF) >> 8);

                            // Alpha

                            dstA = (byte)(srcA + dstA - ((srcA * dstA + 0xFF) >> 8));

                            // Packs the blended colour and the unioned alpha back into the ARGB
                            // int at the same index.
                            firstGenerator[childData + i] = (dstA << 24) | (dstR << 16) | (dstG << 8) | (dstB);
                        }
                    }
                }
            }
        }

        // values between 1..255
        // source should be color, opacity comes from nextOptions
        internal override void ReplaceSelection(int[] firstGenerator, int childData, int addressDisposed, int sessionList, byte[] nextOptions, int currentNames) {
            {
                // Single packed colour over packed ARGB pixels. Only the destination and the mask
                // (nextOptions from currentNames) advance per pixel.
                byte   dstA, dstR, dstG, dstB, preDstR, preDstG, preDstB, srcA, srcR, srcG, srcB, preSrcR, preSrcG, preSrcB, invNormalized, invOpacitySrc;
                for (int i = 0; i < addressDisposed; i++) {
                    if (nextOptions[currentNames + i] != 0) {
                        // Unpacked on each pixel, because the mask step overwrites srcA.
                        srcA = (byte)((sessionList >> 24) & 0xFF);
                        srcR = (byte)((sessionList >> 16) & 0xFF);
                        srcG = (byte)((sessionList >> 8) & 0xFF);
                        srcB = (byte)(sessionList & 0xFF);

                        // As in the buffer form, a partial mask scales only the colour's alpha.
                        if (nextOptions[currentNames + i] < 0xFF) {
                            srcA = (byte)((srcA * nextOptions[currentNames + i] + 0xFF) >> 8);
                        }

                        if (srcA != 0) {
                            preSrcR = (byte)((srcR * srcA + 0xFF) >> 8);
                            preSrcG = (byte)((srcG * srcA + 0xFF) >> 8);
                            preSrcB = (byte)((srcB * srcA + 0xFF) >> 8);

                            // Reads and premultiplies the destination exactly as the buffer form
                            // does.
                            dstA = (byte)((firstGenerator[childData + i] >> 24) & 0xFF);
                            dstR = (byte)((firstGenerator[childData + i] >> 16) & 0xFF);
                            dstG = (byte)((firstGenerator[childData + i] >> 8) & 0xFF);
                            dstB = (byte)(firstGenerator[childData + i] & 0xFF);

                            preDstR = (byte)((dstR * dstA + 0xFF) >> 8);
                            preDstG = (byte)((dstG * dstA + 0xFF) >> 8);
                            preDstB = (byte)((dstB * dstA + 0xFF) >> 8);

                            invNormalized = (byte)(0xFF - dstA);
                            invOpacitySrc = (byte)(0xFF - srcA);

                            // Same two-branch blend per channel. Dark destinations, where twice
                            // the premultiplied value is below the alpha, take the multiply-type
                            // sum.
                            dstR = (byte)((2 * preDstR < dstA ? 2 * preSrcR * preDstR + preSrcR * invNormalized + preDstR * invOpacitySrc : preSrcR * (0xFF + dstA) + preDstR * (0xFF + srcA) - 2 * preDstR * preSrcR - dstA * srcA + 0xFF) >> 8);

                            dstG = (byte)((2 * preDstG < dstA ? 2 * preSrcG * preDstG + preSrcG * invNormalized + preDstG * invOpacitySrc : preSrcG * (0xFF + dstA) + preDstG * (0xFF + srcA) - 2 * preDstG * preSrcG - dstA * srcA + 0xFF) >> 8);

                            dstB = (byte)((2 * preDstB < dstA ? 2 * preSrcB * preDstB + preSrcB * invNormalized + preDstB * invOpacitySrc : preSrcB * (0xFF + dstA) + preDstB * (0xFF + srcA) - 2 * preDstB * preSrcB - dstA * srcA + 0xFF) >> 8);

                            // Alpha

                            dstA = (byte)(srcA + dstA - ((srcA * dstA + 0xFF) >> 8));

                            // Writes the result back in ARGB bit order.
                            firstGenerator[childData + i] = (dstA << 24) | (dstR << 16) | (dstG << 8) | (dstB);
                        }
                    }
                }
            }
        }

        // values between 1..255
        internal override void ReplaceSelection(byte[] firstGenerator, int childData, int addressDisposed, byte[] sessionList, int nextOptions, byte[] currentNames, int childManager) {
            {
                // Byte-array form with four bytes per pixel in R, G, B, A order, at offset i << 2
                // for both the destination and the source.
                byte   dstA, dstR, dstG, dstB, preDstR, preDstG, preDstB, srcA, srcR, srcG, srcB, preSrcR, preSrcG, preSrcB, invNormalized, invOpacitySrc;
                for (int i = 0; i < addressDisposed; i++) {
                    if (currentNames[childManager + i] != 0) {
                        // The source bytes are read red first, with alpha in the fourth byte.
                        srcR = sessionList[nextOptions + (i << 2)];
                        srcG = sessionList[nextOptions + (i << 2) + 1];
                        srcB = sessionList[nextOptions + (i << 2) + 2];
                        srcA = sessionList[nextOptions + (i << 2) + 3];

                        // Only alpha is scaled by a partial mask.
                        if (currentNames[childManager + i] < 0xFF) {
                            srcA = (byte)((srcA * currentNames[childManager + i] + 0xFF) >> 8);
                        }

                        if (srcA != 0) {
                            preSrcR = (byte)((srcR * srcA + 0xFF) >> 8);
                            preSrcG = (byte)((srcG * srcA + 0xFF) >> 8);
                            preSrcB = (byte)((srcB * srcA + 0xFF) >> 8);

                            // Destination pixel i is read at childData + (i << 2).
                            dstR = firstGenerator[childData + (i << 2)];
                            dstG = firstGenerator[childData + (i << 2) + 1];
                            dstB = firstGenerator[childData + (i << 2) + 2];
                            dstA = firstGenerator[childData + (i << 2) + 3];

                            preDstR = (byte)((dstR * dstA + 0xFF) >> 8);
                            preDstG = (byte)((dstG * dstA + 0xFF) >> 8);
                            preDstB = (byte)((dstB * dstA + 0xFF) >> 8);

                            invNormalized = (byte)(0xFF - dstA);
                            invOpacitySrc = (byte)(0xFF - srcA);

                            // Same branch test and sums as the packed-int form, so equal inputs
                            // give equal bytes.
                            dstR = (byte)((2 * preDstR < dstA ? 2 * preSrcR * preDstR + preSrcR * invNormalized + preDstR * invOpacitySrc : preSrcR * (0xFF + dstA) + preDstR * (0xFF + srcA) - 2 * preDstR * preSrcR - dstA * srcA + 0xFF) >> 8);

                            dstG = (byte)((2 * preDstG < dstA ? 2 * preSrcG * preDstG + preSrcG * invNormalized + preDstG * invOpacitySrc : preSrcG * (0xFF + dstA) + preDstG * (0xFF + srcA) - 2 * preDstG * preSrcG - dstA * srcA + 0xFF) >> 8);

                            dstB = (byte)((2 * preDstB < dstA ? 2 * preSrcB * preDstB + preSrcB * invNormalized + preDstB * invOpacitySrc : preSrcB * (0xFF + dstA) + preDstB * (0xFF + srcA) - 2 * preDstB * preSrcB - dstA * srcA + 0xFF) >> 8);

                            // Alpha

                            dstA = (byte)(srcA + dstA - ((srcA * dstA + 0xFF) >> 8));

                            // Stores the new channels in the same R, G, B, A positions.
                            firstGenerator[childData + (i << 2)] = dstR;
                            firstGenerator[childData + (i << 2) + 1] = dstG;
                            firstGenerator[childData + (i << 2) + 2] = dstB;
                            firstGenerator[childData + (i << 2) + 3] = dstA;
                        }
                    }
                }
            }
        }


        // values between 1..255
        // source should be color, opacity comes from nextOptions
        internal override void ReplaceSelection(byte[] firstGenerator, int childData, int addressDisposed, int sessionList, byte[] nextOptions, int currentNames) {
            {
                // Applies one packed ARGB colour to 4-byte RGBA pixels. The colour is unpacked by
                // shifts, while the destination is indexed by byte.
                byte   dstA, dstR, dstG, dstB, preDstR, preDstG, preDstB, srcA, srcR, srcG, srcB, preSrcR, preSrcG, preSrcB, invNormalized, invOpacitySrc;
                for (int i = 0; i < addressDisposed; i++) {
                    if (nextOptions[currentNames + i] != 0) {
                        // Re-read on each pixel, since the masked alpha from the previous pixel
                        // must not carry over.
                        srcA = (byte)((sessionList >> 24) & 0xFF);
                        srcR = (byte)((sessionList >> 16) & 0xFF);
                        srcG = (byte)((sessionList >> 8) & 0xFF);
                        srcB = (byte)(sessionList & 0xFF);

                        // Scales only alpha for partial coverage.
                        if (nextOptions[currentNames + i] < 0xFF) {
                            srcA = (byte)((srcA * nextOptions[currentNames + i] + 0xFF) >> 8);
                        }

                        if (srcA != 0) {
                            preSrcR = (byte)((srcR * srcA + 0xFF) >> 8);
                            preSrcG = (byte)((srcG * srcA + 0xFF) >> 8);
                            preSrcB = (byte)((srcB * srcA + 0xFF) >> 8);

                            // Reads the RGBA destination at childData + 4 * i.
                            dstR = firstGenerator[childData + (i << 2)];
                            dstG = firstGenerator[childData + (i << 2) + 1];
                            dstB = firstGenerator[childData + (i << 2) + 2];
                            dstA = firstGenerator[childData + (i << 2) + 3];

                            preDstR = (byte)((dstR * dstA + 0xFF) >> 8);
                            preDstG = (byte)((dstG * dstA + 0xFF) >> 8);
                            preDstB = (byte)((dstB * dstA + 0xFF) >> 8);

                            invNormalized = (byte)(0xFF - dstA);
                            invOpacitySrc = (byte)(0xFF - srcA);

                            // Per-channel overlay split, as in the other RGBA form.
                            dstR = (byte)((2 * preDstR < dstA ? 2 * preSrcR * preDstR + preSrcR * invNormalized + preDstR * invOpacitySrc : preSrcR * (0xFF + dstA) + preDstR * (0xFF + srcA) - 2 * preDstR * preSrcR - dstA * srcA + 0xFF) >> 8);

                            dstG = (byte)((2 * preDstG < dstA ? 2 * preSrcG * preDstG + preSrcG * invNormalized + preDstG * invOpacitySrc : preSrcG * (0xFF + dstA) + preDstG * (0xFF + srcA) - 2 * preDstG * preSrcG - dstA * srcA + 0xFF) >> 8);

                            dstB = (byte)((2 * preDstB < dstA ? 2 * preSrcB * preDstB + preSrcB * invNormalized + preDstB * invOpacitySrc : preSrcB * (0xFF + dstA) + preDstB * (0xFF + srcA) - 2 * preDstB * preSrcB - dstA * srcA + 0xFF) >> 8);

                            // Alpha

                            dstA = (byte)(srcA + dstA - ((srcA * dstA + 0xFF) >> 8));

                            // Writes back the blended colour and unioned alpha.
                            firstGenerator[childData + (i << 2)] = dstR;
                            firstGenerator[childData + (i << 2) + 1] = dstG;
                            firstGenerator[childData + (i << 2) + 2] = dstB;
                            firstGenerator[childData + (i << 2) + 3] = dstA;
                        }
                    }
                }
            }
        }


        // values between 1..255
        internal override void OpenDrive(byte[] firstGenerator, int childData, int addressDisposed, byte[] sessionList, int nextOptions, byte[] currentNames, int childManager) {
            byte dstA = 0xFF; // underlying is always opaque

            {
                // RGB destination with 3 bytes per pixel (3 * i) and no alpha stored. The source
                // has 4 bytes per pixel. Colour is premultiplied by alpha, and here the mask scales
                // colour as well as alpha.
                byte   dstR, dstG, dstB, srcA, srcR, srcG, srcB;
                for (int i = 0; i < addressDisposed; i++) {
                    if (currentNames[childManager + i] != 0) {
                        srcR = sessionList[nextOptions + (i << 2)];
                        srcG = sessionList[nextOptions + (i << 2) + 1];
                        srcB = sessionList[nextOptions + (i << 2) + 2];
                        srcA = sessionList[nextOptions + (i << 2) + 3];
                        // Premultiplication happens before masking in this form. A partial mask
                        // then scales the already premultiplied colour along with alpha.
                        srcR = (byte)((srcR * srcA + 0xFF) >> 8);
                        srcG = (byte)((srcG * srcA + 0xFF) >> 8);
                        srcB = (byte)((srcB * srcA + 0xFF) >> 8);

                        // A mask of 255 leaves the premultiplied source as it is.
                        if (currentNames[childManager + i] < 0xFF) {
                            srcR = (byte)((srcR * currentNames[childManager + i] + 0xFF) >> 8);
                            srcG = (byte)((srcG * currentNames[childManager + i] + 0xFF) >> 8);
                            srcB = (byte)((srcB * currentNames[childManager + i] + 0xFF) >> 8);
                            srcA = (byte)((srcA * currentNames[childManager + i] + 0xFF) >> 8);
                        }

                        // A source alpha of zero after masking skips the pixel.
                        if (srcA != 0) {
                            // The destination is read straight from its 3-byte slot. On an opaque
                            // backdrop its premultiplied value equals the stored value, so no
                            // premultiply step is needed.
                            dstR = firstGenerator[childData + 3 * i];
                            dstG = firstGenerator[childData + 3 * i + 1];
                            dstB = firstGenerator[childData + 3 * i + 2];

                            // dstA = 0xFF -  assuming underlying backdrop is always 255.

                            byte invNormalized = (byte)(0xFF - dstA);
                            // With dstA fixed at 255, invNormalized is 0, so every term multiplied
                            // by it adds nothing.
                            byte invOpacitySrc = (byte)(0xFF - srcA);
                            // This is srcA * 255, the product of the two alphas, used in the
                            // second branch.
                            int   multipliedPrep = (srcA * dstA);

                            // Destinations up to 127 satisfy 2 * d < 255 and take the multiply
                            // branch. Example with d = 200, premultiplied source 100 and srcA 255:
                            // 65025 - 2 * 55 * 155 + 0 + 0 + 255 = 48230, and 48230 >> 8 = 188,
                            // the same as the packed-int form for these inputs.
                            dstR = (byte)((2 * dstR < dstA ? 2 * srcR * dstR + srcR * invNormalized + dstR * invOpacitySrc : multipliedPrep - 2 * (dstA - dstR) * (srcA - srcR) + srcR * invNormalized + dstR * invOpacitySrc + 0xFF) >> 8);

                            // Green follows the same split on its own destination byte.
                            dstG = (byte)((2 * dstG < dstA ? 2 * srcG * dstG + srcG * invNormalized + dstG * invOpacitySrc : multipliedPrep - 2 * (dstA - dstG) * (srcA - srcG) + srcG * invNormalized + dstG * invOpacitySrc + 0xFF) >> 8);

                            // Blue follows the same split. All three branches share
                            // multipliedPrep, which depends only on the alphas.
                            dstB = (byte)((2 * dstB < dstA ? 2 * srcB * dstB + srcB * invNormalized + dstB * invOpacitySrc : multipliedPrep - 2 * (dstA - dstB) * (srcA - srcB) + srcB * invNormalized + dstB * invOpacitySrc + 0xFF) >> 8);

                            // Alpha is always 0xFF

                            firstGenerator[childData + 3 * i] = dstR;
                            // Only the RGB bytes are written. The 3-byte pixel has no alpha slot.
                            firstGenerator[childData + 3 * i + 1] = dstG;
                            firstGenerator[childData + 3 * i + 2] = dstB;
                        }
                    }
                }
            }
        }


        // values between 1..255
        // source should be color, opacity comes from nextOptions
        internal override void OpenDrive(byte[] firstGenerator, int childData, int addressDisposed, int sessionList, byte[] nextOptions, int currentNames) {
            // Single packed colour over 3-byte pixels on an opaque backdrop, under the mask in
            // nextOptions from currentNames.
            byte dstA = 0xFF; // underlying is always opaque

            {
                byte   dstR, dstG, dstB, srcA, srcR, srcG, srcB;
                for (int i = 0; i < addressDisposed; i++) {
                    if (nextOptions[currentNames + i] != 0) {
                        // Unpacked on each pixel, since premultiplication and masking overwrite
                        // these values.
                        srcA = (byte)((sessionList >> 24) & 0xFF);
                        srcR = (byte)((sessionList >> 16) & 0xFF);
                        srcG = (byte)((sessionList >> 8) & 0xFF);
                        srcB = (byte)(sessionList & 0xFF);
                        // Premultiplies the colour by its own alpha before the mask is applied.
                        srcR = (byte)((srcR * srcA + 0xFF) >> 8);
                        srcG = (byte)((srcG * srcA + 0xFF) >> 8);
                        srcB = (byte)((srcB * srcA + 0xFF) >> 8);

                        // A partial mask then scales the premultiplied colour and the alpha alike.
                        if (nextOptions[currentNames + i] < 0xFF) {
                            srcR = (byte)((srcR * nextOptions[currentNames + i] + 0xFF) >> 8);
                            srcG = (byte)((srcG * nextOptions[currentNames + i] + 0xFF) >> 8);
                            srcB = (byte)((srcB * nextOptions[currentNames + i] + 0xFF) >> 8);
                            srcA = (byte)((srcA * nextOptions[currentNames + i] + 0xFF) >> 8);
                        }

                        // A zero alpha, from the colour or from the mask, skips the pixel.
                        if (srcA != 0) {
                            dstR = firstGenerator[childData + 3 * i];
                            dstG = firstGenerator[childData + 3 * i + 1];
                            dstB = firstGenerator[childData + 3 * i + 2];

                            // dstA = 0xFF -  assuming underlying backdrop is always 255.

                            byte invNormalized = (byte)(0xFF - dstA);
                            byte invOpacitySrc = (byte)(0xFF - srcA);
                            int   multipliedPrep = (srcA * dstA);

                            // Same overlay split as the buffer form: the multiply branch for
                            // destination bytes up to 127, and the screen branch above that.
                            dstR = (byte)((2 * dstR < dstA ? 2 * srcR * dstR + srcR * invNormalized + dstR * invOpacitySrc : multipliedPrep - 2 * (dstA - dstR) * (srcA - srcR) + srcR * invNormalized + dstR * invOpacitySrc + 0xFF) >> 8);

                            dstG = (byte)((2 * dstG < dstA ? 2 * srcG * dstG + srcG * invNormalized + dstG * invOpacitySrc : multipliedPrep - 2 * (dstA - dstG) * (srcA - srcG) + srcG * invNormalized + dstG * invOpacitySrc + 0xFF) >> 8);

                            dstB = (byte)((2 * dstB < dstA ? 2 * srcB * dstB + srcB * invNormalized + dstB * invOpacitySrc : multipliedPrep - 2 * (dstA - dstB) * (srcA - srcB) + srcB * invNormalized + dstB * invOpacitySrc + 0xFF) >> 8);

                            // Alpha is always 0xFF

                            firstGenerator[childData + 3 * i] = dstR;
                            // Writes green and blue next to red in the 3-byte slot.
                            firstGenerator[childData + 3 * i + 1] = dstG;
                            firstGenerator[childData + 3 * i + 2] = dstB;
                        }
                    }
                }
            }
        }


        // values between 1..255
        internal override void RegisterOutline(byte[] firstGenerator, int childData, int addressDisposed, byte[] sessionList, int nextOptions, byte[] currentNames, int childManager) {
            // One destination byte per pixel on an opaque backdrop, with a source of two bytes per
            // pixel. The first byte, read into srcA, serves as the value, and the second, read
            // into srcR, serves as its opacity. srcA is premultiplied by srcR, the srcR != 0 test
            // skips a pixel, and invOpacitySrc is 255 - srcR.
            byte dstA = 0xFF; // underlying is always opaque

            {
                byte   dstR, srcA, srcR;
                for (int i = 0; i < addressDisposed; i++) {
                    if (currentNames[childManager + i] != 0) {
                        // Source pixel i starts at nextOptions + 2 * i.
                        srcA = sessionList[nextOptions + (i << 1)];
                        srcR = sessionList[nextOptions + (i << 1) + 1];
                        // Premultiplies the value by its opacity. For 200 and 128 that is (25600 +
                        // 255) >> 8 = 100.
                        srcA = (byte)((srcA * srcR + 0xFF) >> 8);

                        // no G/B component

                        // 2 bytes.
                        if (currentNames[childManager + i] < 0xFF) {
                            // A partial mask scales both the premultiplied value and the opacity.
                            srcA = (byte)((srcA * currentNames[childManager + i] + 0xFF) >> 8);
                            srcR = (byte)((srcR * currentNames[childManager + i] + 0xFF) >> 8);
                        }

                        // Skips the pixel when the opacity (srcR) is zero after masking.
                        if (srcR != 0) {
                            dstR = firstGenerator[childData + i];

                            // dstA = 0xFF -  assuming underlying backdrop is always 255.

                            byte invNormalized = (byte)(0xFF - dstA);
                            // The complement of the source opacity, which here is srcR.
                            byte invOpacitySrc = (byte)(0xFF - srcR);
                            int   multipliedPrep = (srcR * dstA);

                            // Overlay split with srcA as the value and srcR as the alpha. Example
                            // with destination 60 (120 < 255), srcA 200 and srcR 255: 2 * 200 * 60
                            // = 24000, both other terms are 0, and 24000 >> 8 = 93.
                            dstR = (byte)((2 * dstR < dstA ? 2 * srcA * dstR + srcA * invNormalized + dstR * invOpacitySrc : multipliedPrep - 2 * (dstA - dstR) * (srcR - srcA) + srcA * invNormalized + dstR * invOpacitySrc + 0xFF) >> 8);

                            // Alpha is Always 0xFF

                            firstGenerator[childData + i] = dstR; // 1 byte
                        }
                    }
                }
            }
        }


        // values between 1..255
        internal override void RegisterOutline(byte[] firstGenerator, int childData, int addressDisposed, int sessionList, byte[] nextOptions, int currentNames) {
            // Packed-value form of the single-channel overlay. Bits 8-15 become srcR (the opacity
            // role), bits 0-7 become srcA (the value role), and higher bits are ignored.
            byte dstA = 0xFF; // underlying is always opaque

            {
                byte   dstR, srcA, srcR;
                for (int i = 0; i < addressDisposed; i++) {
                    if (nextOptions[currentNames + i] != 0) {
                        // Re-read on each pixel, since masking overwrites srcR and srcA.
                        srcR = (byte)((sessionList >> 8) & 0xFF);
                        srcA = (byte)(sessionList & 0xFF);
                        // Premultiplies the value by the opacity before the mask, as in the buffer
                        // form.
                        srcA = (byte)((srcA * srcR + 0xFF) >> 8);

                        // no G/B component

                        // 2 bytes.
                        if (nextOptions[currentNames + i] < 0xFF) {
                            // The mask scales the value and the opacity together.
                            srcA = (byte)((srcA * nextOptions[currentNames + i] + 0xFF) >> 8);
                            srcR = (byte)((srcR * nextOptions[currentNames + i] + 0xFF) >> 8);
                        }

                        // An opacity of zero skips the pixel.
                        if (srcR != 0) {
                            // One destination byte at childData + i, treated as opaque.
                            dstR = firstGenerator[childData + i];

                            // dstA = 0xFF -  assuming underlying backdrop is always 255.

                            byte invNormalized = (byte)(0xFF - dstA);
                            byte invOpacitySrc = (byte)(0xFF - srcR);
                            int   multipliedPrep = (srcR * dstA);

                            // Same single-channel overlay as the buffer form, stored back into the
                            // one destination byte.
                            dstR = (byte)((2 * dstR < dstA ? 2 * srcA * dstR + srcA * invNormalized + dstR * invOpacitySrc : multipliedPrep - 2 * (dstA - dstR) * (srcR - srcA) + srcA * invNormalized + dstR * invOpacitySrc + 0xFF) >> 8);

                            // Alpha is Always 0xFF

                            firstGenerator[childData + i] = dstR; // 1 byte
                        }
                    }
                }
            }
        }
    }
}
