/*
 * Composites a source onto a destination buffer in place with a screen blend, one pixel at a time,
 * under an 8-bit mask. Each override handles one storage layout: packed 32-bit ARGB ints, 4-byte
 * RGBA pixels, 3-byte RGB pixels on a backdrop taken as opaque, or 1-byte single-channel pixels
 * fed by 2-byte value/opacity sources. Each layout comes in two forms: one reads a source buffer,
 * and the other applies one packed colour to every pixel. All of them follow the same order. A
 * zero mask entry is skipped. A mask below 255 scales the source, and a source whose alpha ends at
 * zero is skipped. The rest are premultiplied, screened and written back over the destination
 * bytes they were read from.
 */
namespace MivaFen.Render.Xamarin.Mac {
    /// <summary>
    /// Has no fields, so calls share no state and one instance can serve any number of calls in any
    /// order.
    /// </summary>
    internal class CommandTree : IconFactory {
        public CommandTree() {
        }

        // values between 1..255
        internal override void ReplaceSelection(int[] firstGenerator, int childData, int addressDisposed, int[] sessionList, int nextOptions, byte[] currentNames, int childManager) {
            {
                // The destination is firstGenerator from index childData, the source is
                // sessionList from nextOptions, and the mask is currentNames from childManager.
                // Each advances one element per pixel for addressDisposed pixels, so each range
                // must hold that many entries, or the indexer throws IndexOutOfRangeException. A
                // count of zero or less leaves the buffer untouched.
                byte   dstA, dstR, dstG, dstB, preDstR, preDstG, preDstB, srcA, srcR, srcG, srcB, preSrcR, preSrcG, preSrcB;
                for (int i = 0; i < addressDisposed; i++) {
                    // A zero mask entry means no coverage, so the destination pixel is left
                    // exactly as it was.
                    if (currentNames[childManager + i] != 0) {
                        // A packed pixel holds alpha in bits 24-31, then red and green, with blue
                        // in bits 0-7. Masking with 0xFF after the shift drops any sign bits from
                        // a negative int.
                        srcA = (byte)((sessionList[nextOptions + i] >> 24) & 0xFF);
                        srcR = (byte)((sessionList[nextOptions + i] >> 16) & 0xFF);
                        srcG = (byte)((sessionList[nextOptions + i] >> 8) & 0xFF);
                        srcB = (byte)(sessionList[nextOptions + i] & 0xFF);

                        if (currentNames[childManager + i] < 0xFF) {
                            srcR = (byte)((srcR * currentNames[childManager + i] + 0xFF) >> 8);
                            srcG = (byte)((srcG * currentNames[childManager + i] + 0xFF) >> 8);
                            srcB = (byte)((srcB * currentNames[childManager + i] + 0xFF) >> 8);
                            srcA = (byte)((srcA * currentNames[childManager + i] + 0xFF) >> 8);
                        }

                        // Once the source alpha is zero, the pixel is skipped and keeps its old
                        // value.
                        if (srcA != 0) {
                            // Premultiplies colour by alpha with the same rounding. Full stays
                            // full, since (255 * 255 + 255) >> 8 = 255, and a zero channel stays
                            // zero, since 255 >> 8 = 0.
                            preSrcR = (byte)((srcR * srcA + 0xFF) >> 8);
                            preSrcG = (byte)((srcG * srcA + 0xFF) >> 8);
                            preSrcB = (byte)((srcB * srcA + 0xFF) >> 8);

                            // The destination is read as unpremultiplied channels and
                            // premultiplied below, so both operands of the screen are on the same
                            // scale.
                            dstA = (byte)((firstGenerator[childData + i] >> 24) & 0xFF);
                            dstR = (byte)((firstGenerator[childData + i] >> 16) & 0xFF);
                            dstG = (byte)((firstGenerator[childData + i] >> 8) & 0xFF);
                            dstB = (byte)(firstGenerator[childData + i] & 0xFF);

                            preDstR = (byte)((dstR * dstA + 0xFF) >> 8);
                            preDstG = (byte)((dstG * dstA + 0xFF) >> 8);
                            preDstB = (byte)((dstB * dstA + 0xFF) >> 8);

                            // Screen per channel is s + d - s * d / 255. With both at 128, (16384
                            // + 255) >> 8 = 64, so the result is 128 + 128 - 64 = 192. The
                            // arithmetic runs in int, and the cast to byte comes last.
                            dstR = (byte)(preSrcR + preDstR - ((preSrcR * preDstR + 0xFF) >> 8));
                            dstG = (byte)(preSrcG + preDstG - ((preSrcG * preDstG + 0xFF) >> 8));
                            dstB = (byte)(preSrcB + preDstB - ((preSrcB * preDstB + 0xFF) >> 8));

                            // Alpha

                            dstA = (byte)(srcA + dstA - ((srcA * dstA + 0xFF) >> 8));

                            // The screened premultiplied colour and the screened alpha are packed
                            // back into the same bit positions they were read from. For alpha,
                            // srcA 128 over dstA 255 gives 128 + 255 - ((32640 + 255) >> 8) = 255.
                            // An alpha of 128 or more sets the sign bit of the int, which is the
                            // same bit pattern the source packing uses.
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
                // Same blend as the buffer overload, but sessionList is one packed ARGB colour
                // used for every pixel. Only the destination (firstGenerator from childData) and
                // the mask (nextOptions from currentNames) advance per pixel.
                byte   dstA, dstR, dstG, dstB, preDstR, preDstG, preDstB, srcA, srcR, srcG, srcB, preSrcR, preSrcG, preSrcB;
                for (int i = 0; i < addressDisposed; i++) {
                    if (nextOptions[currentNames + i] != 0) {
                        // The colour is unpacked again on each pixel because the mask scaling
                        // below overwrites the channel variables. Reusing the values from the
                        // previous pixel would compound that pixel's mask.
                        srcA = (byte)((sessionList >> 24) & 0xFF);
                        srcR = (byte)((sessionList >> 16) & 0xFF);
                        srcG = (byte)((sessionList >> 8) & 0xFF);
                        srcB = (byte)(sessionList & 0xFF);

                        // The same mask rule applies: 255 leaves the colour as given, and a lower
                        // value scales all four channels.
                        if (nextOptions[currentNames + i] < 0xFF) {
                            srcR = (byte)((srcR * nextOptions[currentNames + i] + 0xFF) >> 8);
                            srcG = (byte)((srcG * nextOptions[currentNames + i] + 0xFF) >> 8);
                            srcB = (byte)((srcB * nextOptions[currentNames + i] + 0xFF) >> 8);
                            srcA = (byte)((srcA * nextOptions[currentNames + i] + 0xFF) >> 8);
                        }

                        // A colour whose alpha is zero makes every pixel stop here, whatever the
                        // mask.
                        if (srcA != 0) {
                            preSrcR = (byte)((srcR * srcA + 0xFF) >> 8);
                            preSrcG = (byte)((srcG * srcA + 0xFF) >> 8);
                            preSrcB = (byte)((srcB * srcA + 0xFF) >> 8);

                            // The destination is unpacked from the same ARGB layout as the colour
                            // and then premultiplied by its own alpha.
                            dstA = (byte)((firstGenerator[childData + i] >> 24) & 0xFF);
                            dstR = (byte)((firstGenerator[childData + i] >> 16) & 0xFF);
                            dstG = (byte)((firstGenerator[childData + i] >> 8) & 0xFF);
                            dstB = (byte)(firstGenerator[childData + i] & 0xFF);

                            preDstR = (byte)((dstR * dstA + 0xFF) >> 8);
                            preDstG = (byte)((dstG * dstA + 0xFF) >> 8);
                            preDstB = (byte)((dstB * dstA + 0xFF) >> 8);

                            dstR = (byte)(preSrcR + preDstR - ((preSrcR * preDstR + 0xFF) >> 8));
                            dstG = (byte)(preSrcG + preDstG - ((preSrcG * preDstG + 0xFF) >> 8));
                            dstB = (byte)(preSrcB + preDstB - ((preSrcB * preDstB + 0xFF) >> 8));

                            // Alpha

                            dstA = (byte)(srcA + dstA - ((srcA * dstA + 0xFF) >> 8));

                            // Writes the screened colour and alpha back as one ARGB int at the
                            // same index.
                            firstGenerator[childData + i] = (dstA << 24) | (dstR << 16) | (dstG << 8) | (dstB);
                        }
                    }
                }
            }
        }

        // values between 1..255
        internal override void ReplaceSelection(byte[] firstGenerator, int childData, int addressDisposed, byte[] sessionList, int nextOptions, byte[] currentNames, int childManager) {
            {
                // Four bytes per pixel in R, G, B, A order, so pixel i starts at byte offset i <<
                // 2 in both the destination and the source. The mask still advances one byte per
                // pixel, so for addressDisposed pixels each colour range spans 4 * addressDisposed
                // bytes.
                byte   dstA, dstR, dstG, dstB, preDstR, preDstG, preDstB, srcA, srcR, srcG, srcB, preSrcR, preSrcG, preSrcB;
                for (int i = 0; i < addressDisposed; i++) {
                    if (currentNames[childManager + i] != 0) {
                        // Byte order here is red first and alpha last, unlike the packed int,
                        // where alpha is the high byte.
                        srcR = sessionList[nextOptions + (i << 2)];
                        srcG = sessionList[nextOptions + (i << 2) + 1];
                        srcB = sessionList[nextOptions + (i << 2) + 2];
                        srcA = sessionList[nextOptions + (i << 2) + 3];

                        // Scales all four source bytes by a partial mask before they are
                        // premultiplied.
                        if (currentNames[childManager + i] < 0xFF) {
                            srcR = (byte)((srcR * currentNames[childManager + i] + 0xFF) >> 8);
                            srcG = (byte)((srcG * currentNames[childManager + i] + 0xFF) >> 8);
                            srcB = (byte)((srcB * currentNames[childManager + i] + 0xFF) >> 8);
                            srcA = (byte)((srcA * currentNames[childManager + i] + 0xFF) >> 8);
                        }

                        // Skips pixels whose source alpha is zero after masking.
                        if (srcA != 0) {
                            preSrcR = (byte)((srcR * srcA + 0xFF) >> 8);
                            preSrcG = (byte)((srcG * srcA + 0xFF) >> 8);
                            preSrcB = (byte)((srcB * srcA + 0xFF) >> 8);

                            // The destination is read at the same i << 2 offset from childData,
                            // and its colour is premultiplied by its fourth byte.
                            dstR = firstGenerator[childData + (i << 2)];
                            dstG = firstGenerator[childData + (i << 2) + 1];
                            dstB = firstGenerator[childData + (i << 2) + 2];
                            dstA = firstGenerator[childData + (i << 2) + 3];

                            preDstR = (byte)((dstR * dstA + 0xFF) >> 8);
                            preDstG = (byte)((dstG * dstA + 0xFF) >> 8);
                            preDstB = (byte)((dstB * dstA + 0xFF) >> 8);

                            // The same screen formula as the packed form, applied to the
                            // premultiplied channels.
                            dstR = (byte)(preSrcR + preDstR - ((preSrcR * preDstR + 0xFF) >> 8));
                            dstG = (byte)(preSrcG + preDstG - ((preSrcG * preDstG + 0xFF) >> 8));
                            dstB = (byte)(preSrcB + preDstB - ((preSrcB * preDstB + 0xFF) >> 8));

                            // Alpha

                            dstA = (byte)(srcA + dstA - ((srcA * dstA + 0xFF) >> 8));

                            // Writes the channels back in the order they were read, with the new
                            // alpha in the fourth byte.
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
                // One packed ARGB colour over a 4-byte RGBA destination. The colour is unpacked by
                // shifts in A, R, G, B order, while the destination bytes run R, G, B, A, so the
                // two layouts must not be mixed up when editing.
                byte   dstA, dstR, dstG, dstB, preDstR, preDstG, preDstB, srcA, srcR, srcG, srcB, preSrcR, preSrcG, preSrcB;
                for (int i = 0; i < addressDisposed; i++) {
                    if (nextOptions[currentNames + i] != 0) {
                        // Unpacked anew on each pixel, since a partial mask overwrites these
                        // channel values.
                        srcA = (byte)((sessionList >> 24) & 0xFF);
                        srcR = (byte)((sessionList >> 16) & 0xFF);
                        srcG = (byte)((sessionList >> 8) & 0xFF);
                        srcB = (byte)(sessionList & 0xFF);

                        if (nextOptions[currentNames + i] < 0xFF) {
                            // The mask scales every channel of the colour, alpha included.
                            srcR = (byte)((srcR * nextOptions[currentNames + i] + 0xFF) >> 8);
                            srcG = (byte)((srcG * nextOptions[currentNames + i] + 0xFF) >> 8);
                            srcB = (byte)((srcB * nextOptions[currentNames + i] + 0xFF) >> 8);
                            srcA = (byte)((srcA * nextOptions[currentNames + i] + 0xFF) >> 8);
                        }

                        if (srcA != 0) {
                            // Premultiplies the masked colour by its masked alpha.
                            preSrcR = (byte)((srcR * srcA + 0xFF) >> 8);
                            preSrcG = (byte)((srcG * srcA + 0xFF) >> 8);
                            preSrcB = (byte)((srcB * srcA + 0xFF) >> 8);

                            dstR = firstGenerator[childData + (i << 2)];
                            dstG = firstGenerator[childData + (i << 2) + 1];
                            dstB = firstGenerator[childData + (i << 2) + 2];
                            dstA = firstGenerator[childData + (i << 2) + 3];

                            preDstR = (byte)((dstR * dstA + 0xFF) >> 8);
                            preDstG = (byte)((dstG * dstA + 0xFF) >> 8);
                            preDstB = (byte)((dstB * dstA + 0xFF) >> 8);

                            // Screen of the premultiplied values. Each result is stored as the new
                            // byte.
                            dstR = (byte)(preSrcR + preDstR - ((preSrcR * preDstR + 0xFF) >> 8));
                            dstG = (byte)(preSrcG + preDstG - ((preSrcG * preDstG + 0xFF) >> 8));
                            dstB = (byte)(preSrcB + preDstB - ((preSrcB * preDstB + 0xFF) >> 8));

                            // Alpha

                            dstA = (byte)(srcA + dstA - ((srcA * dstA + 0xFF) >> 8));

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
            // The destination has 3 bytes per pixel and no alpha, so the backdrop is taken as
            // opaque. With dstA = 255 the premultiplication below returns the destination
            // unchanged, since (d * 255 + 255) >> 8 = d for every d in 0..255.
            byte dstA = 0xFF; // underlying is always opaque

            {
                byte   dstR, dstG, dstB, preDstR, preDstG, preDstB, srcA, srcR, srcG, srcB, preSrcR, preSrcG, preSrcB;
                for (int i = 0; i < addressDisposed; i++) {
                    if (currentNames[childManager + i] != 0) {
                        // The source stays 4 bytes per pixel, R, G, B, A at offset i << 2.
                        srcR = sessionList[nextOptions + (i << 2)];
                        srcG = sessionList[nextOptions + (i << 2) + 1];
                        srcB = sessionList[nextOptions + (i << 2) + 2];
                        srcA = sessionList[nextOptions + (i << 2) + 3];

                        // A partial mask scales all four source channels, as in the RGBA form.
                        if (currentNames[childManager + i] < 0xFF) {
                            srcR = (byte)((srcR * currentNames[childManager + i] + 0xFF) >> 8);
                            srcG = (byte)((srcG * currentNames[childManager + i] + 0xFF) >> 8);
                            srcB = (byte)((srcB * currentNames[childManager + i] + 0xFF) >> 8);
                            srcA = (byte)((srcA * currentNames[childManager + i] + 0xFF) >> 8);
                        }

                        // A source whose alpha is zero after masking leaves the 3-byte pixel as it
                        // was.
                        if (srcA != 0) {
                            preSrcR = (byte)((srcR * srcA + 0xFF) >> 8);
                            preSrcG = (byte)((srcG * srcA + 0xFF) >> 8);
                            preSrcB = (byte)((srcB * srcA + 0xFF) >> 8);

                            // Destination pixel i starts at childData + 3 * i, while the source
                            // uses nextOptions + 4 * i. Each offset is added to its own start
                            // index.
                            dstR = firstGenerator[childData + 3 * i];
                            dstG = firstGenerator[childData + 3 * i + 1];
                            dstB = firstGenerator[childData + 3 * i + 2];

                            preDstR = (byte)((dstR * dstA + 0xFF) >> 8);
                            preDstG = (byte)((dstG * dstA + 0xFF) >> 8);
                            preDstB = (byte)((dstB * dstA + 0xFF) >> 8);

                            // Only the three colour channels are screened. No alpha byte exists to
                            // compute or write.
                            dstR = (byte)(preSrcR + preDstR - ((preSrcR * preDstR + 0xFF) >> 8));
                            dstG = (byte)(preSrcG + preDstG - ((preSrcG * preDstG + 0xFF) >> 8));
                            dstB = (byte)(preSrcB + preDstB - ((preSrcB * preDstB + 0xFF) >> 8));

                            // Alpha is always 0xFF

                            firstGenerator[childData + 3 * i] = dstR;
                            // The green and blue bytes follow red at the next two offsets of the
                            // 3-byte pixel.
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
            // Applies one packed ARGB colour to every 3-byte pixel on an opaque backdrop, under
            // the mask in nextOptions from currentNames.
            byte dstA = 0xFF; // underlying is always opaque

            {
                byte   dstR, dstG, dstB, preDstR, preDstG, preDstB, srcA, srcR, srcG, srcB, preSrcR, preSrcG, preSrcB;
                for (int i = 0; i < addressDisposed; i++) {
                    if (nextOptions[currentNames + i] != 0) {
                        // Re-read on each pixel because a partial mask overwrites these values.
                        srcA = (byte)((sessionList >> 24) & 0xFF);
                        srcR = (byte)((sessionList >> 16) & 0xFF);
                        srcG = (byte)((sessionList >> 8) & 0xFF);
                        srcB = (byte)(sessionList & 0xFF);

                        // The mask scales colour and alpha together before premultiplication.
                        if (nextOptions[currentNames + i] < 0xFF) {
                            srcR = (byte)((srcR * nextOptions[currentNames + i] + 0xFF) >> 8);
                            srcG = (byte)((srcG * nextOptions[currentNames + i] + 0xFF) >> 8);
                            srcB = (byte)((srcB * nextOptions[currentNames + i] + 0xFF) >> 8);
                            srcA = (byte)((srcA * nextOptions[currentNames + i] + 0xFF) >> 8);
                        }

                        // When the colour's own alpha is zero, no pixel passes this test.
                        if (srcA != 0) {
                            preSrcR = (byte)((srcR * srcA + 0xFF) >> 8);
                            preSrcG = (byte)((srcG * srcA + 0xFF) >> 8);
                            preSrcB = (byte)((srcB * srcA + 0xFF) >> 8);

                            // The 3-byte destination is read at 3 * i. The dstA = 255 above makes
                            // its premultiplied value equal to the stored value.
                            dstR = firstGenerator[childData + 3 * i];
                            dstG = firstGenerator[childData + 3 * i + 1];
                            dstB = firstGenerator[childData + 3 * i + 2];

                            preDstR = (byte)((dstR * dstA + 0xFF) >> 8);
                            preDstG = (byte)((dstG * dstA + 0xFF) >> 8);
                            preDstB = (byte)((dstB * dstA + 0xFF) >> 8);

                            // Screens the premultiplied colour into the opaque backdrop. Only RGB
                            // is written.
                            dstR = (byte)(preSrcR + preDstR - ((preSrcR * preDstR + 0xFF) >> 8));
                            dstG = (byte)(preSrcG + preDstG - ((preSrcG * preDstG + 0xFF) >> 8));
                            dstB = (byte)(preSrcB + preDstB - ((preSrcB * preDstB + 0xFF) >> 8));

                            // Alpha is always 0xFF

                            firstGenerator[childData + 3 * i] = dstR;
                            firstGenerator[childData + 3 * i + 1] = dstG;
                            firstGenerator[childData + 3 * i + 2] = dstB;
                        }
                    }
                }
            }
        }


        // values between 1..255
        internal override void RegisterOutline(byte[] firstGenerator, int childData, int addressDisposed, byte[] sessionList, int nextOptions, byte[] currentNames, int childManager) {
            // One destination byte per pixel on an opaque backdrop. The source has two bytes per
            // pixel: a value at offset i << 1 and its opacity in the following byte. The mask
            // advances one byte per pixel.
            byte dstA = 0xFF; // underlying is always opaque

            {
                byte   dstR, preDstR, srcA, srcR, preSrcR;
                for (int i = 0; i < addressDisposed; i++) {
                    if (currentNames[childManager + i] != 0) {
                        // Pixel i of the source starts at nextOptions + 2 * i. Its first byte is
                        // the value and its second the opacity.
                        srcR = sessionList[nextOptions + (i << 1)];
                        srcA = sessionList[nextOptions + (i << 1) + 1];

                        // 2 bytes.
                        if (currentNames[childManager + i] < 0xFF) {
                            // A partial mask scales both the value and its opacity.
                            srcR = (byte)((srcR * currentNames[childManager + i] + 0xFF) >> 8);
                            srcA = (byte)((srcA * currentNames[childManager + i] + 0xFF) >> 8);
                        }

                        // An opacity of zero after masking skips the pixel.
                        if (srcA != 0) {
                            // Premultiplies the value by its opacity. For value 200 and opacity
                            // 128 that is (25600 + 255) >> 8 = 100.
                            preSrcR = (byte)((srcR * srcA + 0xFF) >> 8);

                            dstR = firstGenerator[childData + i];
                            // With dstA fixed at 255 this yields the stored byte unchanged.
                            preDstR = (byte)((dstR * dstA + 0xFF) >> 8);

                            // Single-channel screen. A premultiplied source of 100 over 200 gives
                            // 100 + 200 - ((20000 + 255) >> 8) = 300 - 79 = 221.
                            dstR = (byte)(preSrcR + preDstR - ((preSrcR * preDstR + 0xFF) >> 8));

                            // Alpha is always 0xFF

                            firstGenerator[childData + i] = dstR; // 1 byte
                        }
                    }
                }
            }
        }


        // values between 1..255
        // source should be color, opacity comes from nextOptions
        internal override void RegisterOutline(byte[] firstGenerator, int childData, int addressDisposed, int sessionList, byte[] nextOptions, int currentNames) {
            // Packed-value form of the single-channel blend. Bits 8-15 of sessionList are the
            // opacity, bits 0-7 are the value, and any higher bits are ignored.
            byte dstA = 0xFF; // underlying is always opaque

            {
                byte   dstR, preDstR, srcA, srcR, preSrcR;
                for (int i = 0; i < addressDisposed; i++) {
                    if (nextOptions[currentNames + i] != 0) {
                        // Re-read on each pixel, since the partial-mask step overwrites both
                        // values.
                        srcA = (byte)((sessionList >> 8) & 0xFF);
                        srcR = (byte)(sessionList & 0xFF);

                        // 2 bytes.
                        if (nextOptions[currentNames + i] < 0xFF) {
                            // Scales the value and the opacity by the same mask entry.
                            srcR = (byte)((srcR * nextOptions[currentNames + i] + 0xFF) >> 8);
                            srcA = (byte)((srcA * nextOptions[currentNames + i] + 0xFF) >> 8);
                        }

                        // An opacity of zero, either in the packed value or after masking, leaves
                        // the byte untouched.
                        if (srcA != 0) {
                            preSrcR = (byte)((srcR * srcA + 0xFF) >> 8);

                            // Reads one destination byte per pixel at childData + i, treated as
                            // opaque.
                            dstR = firstGenerator[childData + i];
                            preDstR = (byte)((dstR * dstA + 0xFF) >> 8);

                            // Screens the single premultiplied channel and stores the result in
                            // the same byte.
                            dstR = (byte)(preSrcR + preDstR - ((preSrcR * preDstR + 0xFF) >> 8));

                            // Alpha is always 0xFF

                            firstGenerator[childData + i] = dstR; // 1 byte
                        }
                    }
                }
            }
        }
    }
}
