/*
 * Overlay-blends source pixels into a destination buffer in place, under a per-pixel coverage
 * mask, for a run of containerCache pixels per call. Each AspectQueue override handles one
 * destination layout: packed 32-bit ARGB ints, 4-byte RGBA, opaque 3-byte RGB or opaque 1-byte
 * gray. Each layout has a pair of overloads, one reading a source buffer at an offset and one
 * applying a single packed colour to every pixel. Every method skips pixels whose mask byte is 0,
 * scales the source alpha by the mask, premultiplies, picks the dark or light overlay branch per
 * channel from the destination, and writes the result back in place. No state is kept between
 * calls.
 */
namespace MivaFen.Render.Xamarin.Android
{
    /// <summary>
    /// All channel arithmetic is 8-bit fixed point, with (x*y + 255) &gt;&gt; 8 standing in for
    /// x*y/255. It gives 0 when either factor is 0 and exactly x when the other factor is 255,
    /// because x*255 + 255 = 256x + (255 - x). So full alpha and full coverage leave values
    /// unchanged, e.g. (65025+255)&gt;&gt;8 = 255.
    /// </summary>
    internal class Drive : AspectQueue
    {
        public Drive()
        {
        }

        /// <summary>
        /// Blends containerCache packed ARGB pixels from cancelEnabled, starting at outputList,
        /// into versionCache, starting at rootContainer, with one mask byte per pixel in
        /// activeCancel from optionsMap. Both int buffers hold alpha in bits 24–31, red in 16–23,
        /// green in 8–15 and blue in 0–7. The destination is premultiplied for the blend and
        /// divided back by the new alpha before storing, so versionCache holds straight,
        /// non-premultiplied colour both on entry and on exit.
        /// </summary>
        internal override void FreeDialog(int[] versionCache, int rootContainer, int containerCache, int[] cancelEnabled, int outputList, byte[] activeCancel, int optionsMap)
        {
            {
                byte dstAlpha, dstRed, dstGreen, dstBlue, dstRedPre, dstGreenPre, dstBluePre, srcAlpha, srcRed, srcGreen, srcBlue, srcRedPre, srcGreenPre, srcBluePre;
                for (int index = 0; index < containerCache; index++)
                {
                    // A mask byte of 0 skips the pixel and leaves the destination untouched. A
                    // mask of 255 keeps the source alpha as read, and any value in between scales
                    // it below.
                    if (activeCancel[optionsMap + index] != 0)
                    {

                        srcAlpha = (byte)((cancelEnabled[outputList + index] >> 24) & 255);
                        srcRed = (byte)((cancelEnabled[outputList + index] >> 16) & 255);
                        srcGreen = (byte)((cancelEnabled[outputList + index] >> 8) & 255);
                        srcBlue = (byte)(cancelEnabled[outputList + index] & 255);

                        if (activeCancel[optionsMap + index] < 255)
                        {
                            // Coverage scales only the alpha here: srcAlpha 200 under mask 128
                            // gives (25600+255)>>8 = 100. The colour picks up the mask later,
                            // through the premultiply by this reduced alpha.
                            srcAlpha = (byte)(((srcAlpha * activeCancel[optionsMap + index]) + 255) >> 8);
                        }

                        // Alpha reaches 0 here only when the source pixel's own alpha is 0,
                        // because for nonzero alpha and mask (a*m + 255) >> 8 is at least 1 (1 and
                        // 1 give 256>>8 = 1). Skipping such pixels leaves the destination as it
                        // was and keeps the divisor of the un-premultiply below nonzero.
                        if (srcAlpha != 0)
                        {
                            // Premultiply example: srcRed 199 at srcAlpha 128 gives (25472+255)>>8
                            // = 100.
                            srcRedPre = (byte)(((srcRed * srcAlpha) + 255) >> 8);
                            srcGreenPre = (byte)(((srcGreen * srcAlpha) + 255) >> 8);
                            srcBluePre = (byte)(((srcBlue * srcAlpha) + 255) >> 8);

                            dstAlpha = (byte)((versionCache[rootContainer + index] >> 24) & 255);
                            dstRed = (byte)((versionCache[rootContainer + index] >> 16) & 255);
                            dstGreen = (byte)((versionCache[rootContainer + index] >> 8) & 255);
                            dstBlue = (byte)(versionCache[rootContainer + index] & 255);

                            // The destination is read as straight colour, so it is premultiplied
                            // by its own alpha before the blend. A fully transparent destination
                            // (dstAlpha 0) therefore enters the formula with all premultiplied
                            // channels at 0.
                            dstRedPre = (byte)(((dstRed * dstAlpha) + 255) >> 8);
                            dstGreenPre = (byte)(((dstGreen * dstAlpha) + 255) >> 8);
                            dstBluePre = (byte)(((dstBlue * dstAlpha) + 255) >> 8);

                            // These inverse alphas weight each layer where the other is absent:
                            // S*(255-Da) keeps source where the destination is empty, and
                            // D*(255-Sa) keeps destination where the source is empty.
                            byte dstAlphaInverse = (byte)(255 - dstAlpha);
                            byte srcAlphaInverse = (byte)(255 - srcAlpha);

                            // The branch test uses the premultiplied dstRedPre against dstAlpha.
                            // The dark branch doubles the S*D product, and the light branch is the
                            // screen-like form. The light branch adds +255 for rounding and the
                            // dark branch does not, so the two round differently.
                            dstRed = (byte)((((2 * dstRedPre) < dstAlpha) ? ((2 * srcRedPre * dstRedPre) + (srcRedPre * dstAlphaInverse) + (dstRedPre * srcAlphaInverse)) : (srcRedPre * (255 + dstAlpha) + dstRedPre * (255 + srcAlpha) - 2 * dstRedPre * srcRedPre - dstAlpha * srcAlpha + 255)) >> 8);
                            dstGreen = (byte)((((2 * dstGreenPre) < dstAlpha) ? ((2 * srcGreenPre * dstGreenPre) + (srcGreenPre * dstAlphaInverse) + (dstGreenPre * srcAlphaInverse)) : (srcGreenPre * (255 + dstAlpha) + dstGreenPre * (255 + srcAlpha) - 2 * dstGreenPre * srcGreenPre - dstAlpha * srcAlpha + 255)) >> 8);
                            dstBlue = (byte)((((2 * dstBluePre) < dstAlpha) ? ((2 * srcBluePre * dstBluePre) + (srcBluePre * dstAlphaInverse) + (dstBluePre * srcAlphaInverse)) : (srcBluePre * (255 + dstAlpha) + dstBluePre * (255 + srcAlpha) - 2 * dstBluePre * srcBluePre - dstAlpha * srcAlpha + 255)) >> 8);
                            // Alpha union Sa + Da - Sa*Da/255. For Sa 128 and Da 128 it gives 256
                            // - (16639>>8 = 64) = 192. The subtracted term never exceeds either
                            // input alpha, so the result is at least srcAlpha, which is nonzero on
                            // this path, and the three divisions below never divide by zero.
                            dstAlpha = (byte)(srcAlpha + dstAlpha - (((int)(srcAlpha * dstAlpha + 255) >> 8)));
                            // Dividing by the new alpha turns the premultiplied result back into
                            // straight colour, and Min caps any channel whose quotient would pass
                            // 255. Take a transparent destination: 2*0 < 0 fails, so the light
                            // branch gives (100*255 + 255)>>8 = 100 for srcRedPre 100. The new
                            // alpha equals srcAlpha 128, and 100*255/128 = 199 recovers the
                            // source's straight red.
                            dstRed = (byte)System.Math.Min(255, dstRed * 255 / dstAlpha);
                            dstGreen = (byte)System.Math.Min(255, dstGreen * 255 / dstAlpha);
                            dstBlue = (byte)System.Math.Min(255, dstBlue * 255 / dstAlpha);

                            // Repacks into the same ARGB bit layout it was read from. dstAlpha is
                            // promoted to int before the shift, so alphas of 128 and above land in
                            // the sign bit of the stored int.
                            versionCache[rootContainer + index] = (int)((dstAlpha << 24) + (dstRed << 16) + (dstGreen << 8) + dstBlue);
                        }
                    }
                }
            }

        }
        /// <summary>
        /// Same overlay as the array overload, but cancelEnabled is one packed ARGB colour applied
        /// to every pixel. Here outputList is the mask array and activeCancel is its start offset,
        /// while the destination is again packed ARGB ints.
        /// </summary>
        internal override void FreeDialog(int[] versionCache, int rootContainer, int containerCache, int cancelEnabled, byte[] outputList, int activeCancel)
        {
            {
                byte dstAlpha, dstRed, dstGreen, dstBlue, dstRedPre, dstGreenPre, dstBluePre, srcAlpha, srcRed, srcGreen, srcBlue, srcRedPre, srcGreenPre, srcBluePre;
                for (int index = 0; index < containerCache; index++)
                {
                    if (outputList[activeCancel + index] != 0)
                    {

                        // srcAlpha must be reset from the packed colour on every pixel, because
                        // the mask scaling below overwrites it. Without the reset, one pixel's
                        // reduced alpha would compound into the next.
                        srcAlpha = (byte)((cancelEnabled >> 24) & 255);
                        srcRed = (byte)((cancelEnabled >> 16) & 255);
                        srcGreen = (byte)((cancelEnabled >> 8) & 255);
                        srcBlue = (byte)(cancelEnabled & 255);

                        if (outputList[activeCancel + index] < 255)
                        {
                            // Example: packed alpha 255 under mask 64 gives (16320+255)>>8 = 64,
                            // so the colour is laid on at roughly a quarter strength.
                            srcAlpha = (byte)(((srcAlpha * outputList[activeCancel + index]) + 255) >> 8);
                        }

                        if (srcAlpha != 0)
                        {
                            srcRedPre = (byte)(((srcRed * srcAlpha) + 255) >> 8);
                            srcGreenPre = (byte)(((srcGreen * srcAlpha) + 255) >> 8);
                            srcBluePre = (byte)(((srcBlue * srcAlpha) + 255) >> 8);

                            dstAlpha = (byte)((versionCache[rootContainer + index] >> 24) & 255);
                            dstRed = (byte)((versionCache[rootContainer + index] >> 16) & 255);
                            dstGreen = (byte)((versionCache[rootContainer + index] >> 8) & 255);
                            dstBlue = (byte)(versionCache[rootContainer + index] & 255);

                            dstRedPre = (byte)(((dstRed * dstAlpha) + 255) >> 8);
                            dstGreenPre = (byte)(((dstGreen * dstAlpha) + 255) >> 8);
                            dstBluePre = (byte)(((dstBlue * dstAlpha) + 255) >> 8);

                            byte dstAlphaInverse = (byte)(255 - dstAlpha);
                            byte srcAlphaInverse = (byte)(255 - srcAlpha);

                            // The light branch S*(255+Da) + D*(255+Sa) - 2*S*D - Da*Sa expands to
                            // exactly the same integer as Sa*Da - 2*(Da-D)*(Sa-S) + S*(255-Da) +
                            // D*(255-Sa). That second form is the one OrderMenuItem and OpenNode
                            // write out with alphaProduct, so a change to one form has to be
                            // matched in the other.
                            dstRed = (byte)((((2 * dstRedPre) < dstAlpha) ? ((2 * srcRedPre * dstRedPre) + (srcRedPre * dstAlphaInverse) + (dstRedPre * srcAlphaInverse)) : (srcRedPre * (255 + dstAlpha) + dstRedPre * (255 + srcAlpha) - 2 * dstRedPre * srcRedPre - dstAlpha * srcAlpha + 255)) >> 8);
                            dstGreen = (byte)((((2 * dstGreenPre) < dstAlpha) ? ((2 * srcGreenPre * dstGreenPre) + (srcGreenPre * dstAlphaInverse) + (dstGreenPre * srcAlphaInverse)) : (srcGreenPre * (255 + dstAlpha) + dstGreenPre * (255 + srcAlpha) - 2 * dstGreenPre * srcGreenPre - dstAlpha * srcAlpha + 255)) >> 8);
                            // Dark-branch example with both alphas 255: dstBluePre 40 (80 < 255)
                            // and srcBluePre 200 give 2*200*40 = 16000, and both inverse terms are
                            // 0. 16000 >> 8 = 62, and dividing by the new alpha 255 below leaves
                            // 62.
                            dstBlue = (byte)((((2 * dstBluePre) < dstAlpha) ? ((2 * srcBluePre * dstBluePre) + (srcBluePre * dstAlphaInverse) + (dstBluePre * srcAlphaInverse)) : (srcBluePre * (255 + dstAlpha) + dstBluePre * (255 + srcAlpha) - 2 * dstBluePre * srcBluePre - dstAlpha * srcAlpha + 255)) >> 8);
                            dstAlpha = (byte)(srcAlpha + dstAlpha - (((int)(srcAlpha * dstAlpha + 255) >> 8)));
                            dstRed = (byte)System.Math.Min(255, dstRed * 255 / dstAlpha);
                            dstGreen = (byte)System.Math.Min(255, dstGreen * 255 / dstAlpha);
                            dstBlue = (byte)System.Math.Min(255, dstBlue * 255 / dstAlpha);

                            versionCache[rootContainer + index] = (int)((dstAlpha << 24) + (dstRed << 16) + (dstGreen << 8) + dstBlue);
                        }
                    }
                }
            }

        }
        /// <summary>
        /// Byte-buffer form of the array overload. Both cancelEnabled and versionCache hold 4 bytes
        /// per pixel in R, G, B, A order, so pixel i starts at offset + 4*i, while the mask still
        /// has one byte per pixel. The result is un-premultiplied and stored back in the same byte
        /// order.
        /// </summary>
        internal override void FreeDialog(byte[] versionCache, int rootContainer, int containerCache, byte[] cancelEnabled, int outputList, byte[] activeCancel, int optionsMap)
        {
            {
                byte dstAlpha, dstRed, dstGreen, dstBlue, dstRedPre, dstGreenPre, dstBluePre, srcAlpha, srcRed, srcGreen, srcBlue, srcRedPre, srcGreenPre, srcBluePre;
                for (int index = 0; index < containerCache; index++)
                {
                    if (activeCancel[optionsMap + index] != 0)
                    {

                        // Alpha is the last byte of each pixel here, unlike the packed-int
                        // overloads where alpha is the top byte.
                        srcRed = cancelEnabled[outputList + 4 * index + 0];
                        srcGreen = cancelEnabled[outputList + 4 * index + 1];
                        srcBlue = cancelEnabled[outputList + 4 * index + 2];
                        srcAlpha = cancelEnabled[outputList + 4 * index + 3];

                        if (activeCancel[optionsMap + index] < 255)
                        {
                            srcAlpha = (byte)(((srcAlpha * activeCancel[optionsMap + index]) + 255) >> 8);
                        }

                        if (srcAlpha != 0)
                        {
                            srcRedPre = (byte)(((srcRed * srcAlpha) + 255) >> 8);
                            srcGreenPre = (byte)(((srcGreen * srcAlpha) + 255) >> 8);
                            srcBluePre = (byte)(((srcBlue * srcAlpha) + 255) >> 8);

                            dstRed = versionCache[rootContainer + 4 * index + 0];
                            dstGreen = versionCache[rootContainer + 4 * index + 1];
                            dstBlue = versionCache[rootContainer + 4 * index + 2];
                            dstAlpha = versionCache[rootContainer + 4 * index + 3];

                            // Example: dstRed 200 at dstAlpha 100 premultiplies to (20000+255)>>8
                            // = 79. A channel of 255 at dstAlpha 255 stays 255.
                            dstRedPre = (byte)(((dstRed * dstAlpha) + 255) >> 8);
                            dstGreenPre = (byte)(((dstGreen * dstAlpha) + 255) >> 8);
                            dstBluePre = (byte)(((dstBlue * dstAlpha) + 255) >> 8);

                            byte dstAlphaInverse = (byte)(255 - dstAlpha);
                            byte srcAlphaInverse = (byte)(255 - srcAlpha);

                            // Light-branch example with both alphas 255: dstRedPre 200 (400 is not
                            // below 255) and srcRedPre 100 give 100*510 + 200*510 - 2*200*100 -
                            // 65025 + 255 = 48230. 48230 >> 8 = 188.
                            dstRed = (byte)((((2 * dstRedPre) < dstAlpha) ? ((2 * srcRedPre * dstRedPre) + (srcRedPre * dstAlphaInverse) + (dstRedPre * srcAlphaInverse)) : (srcRedPre * (255 + dstAlpha) + dstRedPre * (255 + srcAlpha) - 2 * dstRedPre * srcRedPre - dstAlpha * srcAlpha + 255)) >> 8);
                            dstGreen = (byte)((((2 * dstGreenPre) < dstAlpha) ? ((2 * srcGreenPre * dstGreenPre) + (srcGreenPre * dstAlphaInverse) + (dstGreenPre * srcAlphaInverse)) : (srcGreenPre * (255 + dstAlpha) + dstGreenPre * (255 + srcAlpha) - 2 * dstGreenPre * srcGreenPre - dstAlpha * srcAlpha + 255)) >> 8);
                            dstBlue = (byte)((((2 * dstBluePre) < dstAlpha) ? ((2 * srcBluePre * dstBluePre) + (srcBluePre * dstAlphaInverse) + (dstBluePre * srcAlphaInverse)) : (srcBluePre * (255 + dstAlpha) + dstBluePre * (255 + srcAlpha) - 2 * dstBluePre * srcBluePre - dstAlpha * srcAlpha + 255)) >> 8);
                            dstAlpha = (byte)(srcAlpha + dstAlpha - (((int)(srcAlpha * dstAlpha + 255) >> 8)));
                            // Dividing by the new alpha keeps the buffer in the straight form this
                            // method reads on entry, so the stored bytes can go through the same
                            // blend again for a further layer.
                            dstRed = (byte)System.Math.Min(255, dstRed * 255 / dstAlpha);
                            dstGreen = (byte)System.Math.Min(255, dstGreen * 255 / dstAlpha);
                            dstBlue = (byte)System.Math.Min(255, dstBlue * 255 / dstAlpha);

                            versionCache[rootContainer + 4 * index + 0] = dstRed;
                            versionCache[rootContainer + 4 * index + 1] = dstGreen;
                            versionCache[rootContainer + 4 * index + 2] = dstBlue;
                            versionCache[rootContainer + 4 * index + 3] = dstAlpha;
                        }
                    }
                }
            }

        }
        /// <summary>
        /// Combines the single packed ARGB colour of the second overload with the RGBA byte
        /// destination of the third. Source channels come from the int's bytes, with alpha on top,
        /// and destination channels come from four consecutive bytes, with alpha last.
        /// </summary>
        internal override void FreeDialog(byte[] versionCache, int rootContainer, int containerCache, int cancelEnabled, byte[] outputList, int activeCancel)
        {
            {
                byte dstAlpha, dstRed, dstGreen, dstBlue, dstRedPre, dstGreenPre, dstBluePre, srcAlpha, srcRed, srcGreen, srcBlue, srcRedPre, srcGreenPre, srcBluePre;
                for (int index = 0; index < containerCache; index++)
                {
                    if (outputList[activeCancel + index] != 0)
                    {
                        // As in the int[] single-colour overload, the colour is unpacked again for
                        // every covered pixel, and this resets srcAlpha after the previous pixel's
                        // mask scaling.
                        srcAlpha = (byte)((cancelEnabled >> 24) & 255);
                        srcRed = (byte)((cancelEnabled >> 16) & 255);
                        srcGreen = (byte)((cancelEnabled >> 8) & 255);
                        srcBlue = (byte)(cancelEnabled & 255);

                        if (outputList[activeCancel + index] < 255)
                        {
                            srcAlpha = (byte)(((srcAlpha * outputList[activeCancel + index]) + 255) >> 8);
                        }

                        if (srcAlpha != 0)
                        {
                            srcRedPre = (byte)(((srcRed * srcAlpha) + 255) >> 8);
                            srcGreenPre = (byte)(((srcGreen * srcAlpha) + 255) >> 8);
                            srcBluePre = (byte)(((srcBlue * srcAlpha) + 255) >> 8);

                            dstRed = versionCache[rootContainer + 4 * index + 0];
                            dstGreen = versionCache[rootContainer + 4 * index + 1];
                            dstBlue = versionCache[rootContainer + 4 * index + 2];
                            dstAlpha = versionCache[rootContainer + 4 * index + 3];

                            dstRedPre = (byte)(((dstRed * dstAlpha) + 255) >> 8);
                            dstGreenPre = (byte)(((dstGreen * dstAlpha) + 255) >> 8);
                            dstBluePre = (byte)(((dstBlue * dstAlpha) + 255) >> 8);

                            byte dstAlphaInverse = (byte)(255 - dstAlpha);
                            byte srcAlphaInverse = (byte)(255 - srcAlpha);

                            // The branch is chosen per channel: a destination channel below half
                            // its own alpha takes the doubled-product dark branch, otherwise it
                            // takes the light one. With dstAlpha 200, dstRedPre 99 goes dark (198
                            // < 200) and 100 goes light.
                            dstRed = (byte)((((2 * dstRedPre) < dstAlpha) ? ((2 * srcRedPre * dstRedPre) + (srcRedPre * dstAlphaInverse) + (dstRedPre * srcAlphaInverse)) : (srcRedPre * (255 + dstAlpha) + dstRedPre * (255 + srcAlpha) - 2 * dstRedPre * srcRedPre - dstAlpha * srcAlpha + 255)) >> 8);
                            dstGreen = (byte)((((2 * dstGreenPre) < dstAlpha) ? ((2 * srcGreenPre * dstGreenPre) + (srcGreenPre * dstAlphaInverse) + (dstGreenPre * srcAlphaInverse)) : (srcGreenPre * (255 + dstAlpha) + dstGreenPre * (255 + srcAlpha) - 2 * dstGreenPre * srcGreenPre - dstAlpha * srcAlpha + 255)) >> 8);
                            dstBlue = (byte)((((2 * dstBluePre) < dstAlpha) ? ((2 * srcBluePre * dstBluePre) + (srcBluePre * dstAlphaInverse) + (dstBluePre * srcAlphaInverse)) : (srcBluePre * (255 + dstAlpha) + dstBluePre * (255 + srcAlpha) - 2 * dstBluePre * srcBluePre - dstAlpha * srcAlpha + 255)) >> 8);
                            dstAlpha = (byte)(srcAlpha + dstAlpha - (((int)(srcAlpha * dstAlpha + 255) >> 8)));
                            dstRed = (byte)System.Math.Min(255, dstRed * 255 / dstAlpha);
                            dstGreen = (byte)System.Math.Min(255, dstGreen * 255 / dstAlpha);
                            dstBlue = (byte)System.Math.Min(255, dstBlue * 255 / dstAlpha);

                            versionCache[rootContainer + 4 * index + 0] = dstRed;
                            versionCache[rootContainer + 4 * index + 1] = dstGreen;
                            versionCache[rootContainer + 4 * index + 2] = dstBlue;
                            versionCache[rootContainer + 4 * index + 3] = dstAlpha;
                        }
                    }
                }
            }

        }

        /// <summary>
        /// Overlay onto opaque RGB rows (dstAlpha fixed at 255). The source colour is
        /// premultiplied by its own alpha, and partial coverage then scales every source channel,
        /// including colour, by the coverage.
        /// </summary>
        internal override void OrderMenuItem(byte[] versionCache, int rootContainer, int containerCache, byte[] cancelEnabled, int outputList, byte[] activeCancel, int optionsMap)
        {
            // Fixing dstAlpha at 255 makes dstAlphaInverse 0, so every S*(255-Da) term below
            // vanishes. The branch test 2*D < 255 then sends channel values 0..127 to the dark
            // branch and 128..255 to the light one.
            byte dstAlpha = 255;
            {
                byte dstRed, dstGreen, dstBlue, srcAlpha, srcRed, srcGreen, srcBlue;
                for (int index = 0; index < containerCache; index++)
                {
                    if (activeCancel[optionsMap + index] != 0)
                    {
                        srcRed = cancelEnabled[outputList + 4 * index + 0];
                        srcGreen = cancelEnabled[outputList + 4 * index + 1];
                        srcBlue = cancelEnabled[outputList + 4 * index + 2];
                        srcAlpha = cancelEnabled[outputList + 4 * index + 3];
                        // The colour is premultiplied before the mask step: red 200 at alpha 128
                        // gives (25600+255)>>8 = 100. Mask 128 then takes it to (12800+255)>>8 =
                        // 50 and the alpha to (16384+255)>>8 = 64.
                        srcRed = (byte)(((srcRed * srcAlpha) + 255) >> 8);
                        srcGreen = (byte)(((srcGreen * srcAlpha) + 255) >> 8);
                        srcBlue = (byte)(((srcBlue * srcAlpha) + 255) >> 8);

                        if (activeCancel[optionsMap + index] < 255)
                        {
                            srcRed = (byte)(((srcRed * activeCancel[optionsMap + index]) + 255) >> 8);
                            srcGreen = (byte)(((srcGreen * activeCancel[optionsMap + index]) + 255) >> 8);
                            srcBlue = (byte)(((srcBlue * activeCancel[optionsMap + index]) + 255) >> 8);
                            srcAlpha = (byte)(((srcAlpha * activeCancel[optionsMap + index]) + 255) >> 8);
                        }

                        if (srcAlpha != 0)
                        {
                            // The source advances 4 bytes per pixel but the destination only 3,
                            // since the destination holds no alpha.
                            dstRed = versionCache[rootContainer + 3 * index + 0];
                            dstGreen = versionCache[rootContainer + 3 * index + 1];
                            dstBlue = versionCache[rootContainer + 3 * index + 2];

                            byte dstAlphaInverse = (byte)(255 - dstAlpha);
                            byte srcAlphaInverse = (byte)(255 - srcAlpha);
                            // With dstAlpha 255 this is srcAlpha*255, the Sa*Da term of the light
                            // branch.
                            int alphaProduct = srcAlpha * dstAlpha;

                            // Examples with srcAlpha 255 and srcRed 100. dstRed 100 takes the dark
                            // branch: 2*100*100 = 20000, and >> 8 gives 78. dstRed 200 takes the
                            // light branch: 65025 - 2*55*155 + 255 = 48230, and >> 8 gives 188.
                            dstRed = (byte)((((2 * dstRed) < dstAlpha) ? ((2 * srcRed * dstRed) + (srcRed * dstAlphaInverse) + (dstRed * srcAlphaInverse)) : (alphaProduct - 2 * (dstAlpha - dstRed) * (srcAlpha - srcRed) + (srcRed * dstAlphaInverse) + (dstRed * srcAlphaInverse) + 255)) >> 8);
                            dstGreen = (byte)((((2 * dstGreen) < dstAlpha) ? ((2 * srcGreen * dstGreen) + (srcGreen * dstAlphaInverse) + (dstGreen * srcAlphaInverse)) : (alphaProduct - 2 * (dstAlpha - dstGreen) * (srcAlpha - srcGreen) + (srcGreen * dstAlphaInverse) + (dstGreen * srcAlphaInverse) + 255)) >> 8);
                            dstBlue = (byte)((((2 * dstBlue) < dstAlpha) ? ((2 * srcBlue * dstBlue) + (srcBlue * dstAlphaInverse) + (dstBlue * srcAlphaInverse)) : (alphaProduct - 2 * (dstAlpha - dstBlue) * (srcAlpha - srcBlue) + (srcBlue * dstAlphaInverse) + (dstBlue * srcAlphaInverse) + 255)) >> 8);

                            // No alpha is stored and no division is needed: the union of any
                            // srcAlpha with 255 is srcAlpha + 255 - ((srcAlpha*255 + 255) >> 8) =
                            // 255, so the pixel stays opaque.
                            versionCache[rootContainer + 3 * index + 0] = dstRed;
                            versionCache[rootContainer + 3 * index + 1] = dstGreen;
                            versionCache[rootContainer + 3 * index + 2] = dstBlue;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Single-colour form of the RGB overlay. cancelEnabled is one packed ARGB colour,
        /// outputList is the mask and activeCancel is its offset, and the destination is again 3
        /// bytes per pixel.
        /// </summary>
        internal override void OrderMenuItem(byte[] versionCache, int rootContainer, int containerCache, int cancelEnabled, byte[] outputList, int activeCancel)
        {
            byte dstAlpha = 255;
            {
                byte dstRed, dstGreen, dstBlue, srcAlpha, srcRed, srcGreen, srcBlue;
                for (int index = 0; index < containerCache; index++)
                {
                    if (outputList[activeCancel + index] != 0)
                    {
                        // Every channel is rebuilt from the packed colour on each pixel, because
                        // the mask step below overwrites all four of them, not only alpha.
                        srcAlpha = (byte)((cancelEnabled >> 24) & 255);
                        srcRed = (byte)((cancelEnabled >> 16) & 255);
                        srcGreen = (byte)((cancelEnabled >> 8) & 255);
                        srcBlue = (byte)(cancelEnabled & 255);
                        srcRed = (byte)(((srcRed * srcAlpha) + 255) >> 8);
                        srcGreen = (byte)(((srcGreen * srcAlpha) + 255) >> 8);
                        srcBlue = (byte)(((srcBlue * srcAlpha) + 255) >> 8);

                        if (outputList[activeCancel + index] < 255)
                        {
                            srcRed = (byte)(((srcRed * outputList[activeCancel + index]) + 255) >> 8);
                            srcGreen = (byte)(((srcGreen * outputList[activeCancel + index]) + 255) >> 8);
                            srcBlue = (byte)(((srcBlue * outputList[activeCancel + index]) + 255) >> 8);
                            srcAlpha = (byte)(((srcAlpha * outputList[activeCancel + index]) + 255) >> 8);
                        }

                        if (srcAlpha != 0)
                        {
                            dstRed = versionCache[rootContainer + 3 * index + 0];
                            dstGreen = versionCache[rootContainer + 3 * index + 1];
                            dstBlue = versionCache[rootContainer + 3 * index + 2];

                            byte dstAlphaInverse = (byte)(255 - dstAlpha);
                            byte srcAlphaInverse = (byte)(255 - srcAlpha);
                            int alphaProduct = srcAlpha * dstAlpha;

                            // A white destination channel stays white for any source: with D 255
                            // the middle product is 0, and the sum is Sa*255 + 255*(255-Sa) + 255
                            // = 65280, and >> 8 gives 255. A black channel takes the dark branch,
                            // where every term has D as a factor, so it stays 0.
                            dstRed = (byte)((((2 * dstRed) < dstAlpha) ? ((2 * srcRed * dstRed) + (srcRed * dstAlphaInverse) + (dstRed * srcAlphaInverse)) : (alphaProduct - 2 * (dstAlpha - dstRed) * (srcAlpha - srcRed) + (srcRed * dstAlphaInverse) + (dstRed * srcAlphaInverse) + 255)) >> 8);
                            dstGreen = (byte)((((2 * dstGreen) < dstAlpha) ? ((2 * srcGreen * dstGreen) + (srcGreen * dstAlphaInverse) + (dstGreen * srcAlphaInverse)) : (alphaProduct - 2 * (dstAlpha - dstGreen) * (srcAlpha - srcGreen) + (srcGreen * dstAlphaInverse) + (dstGreen * srcAlphaInverse) + 255)) >> 8);
                            dstBlue = (byte)((((2 * dstBlue) < dstAlpha) ? ((2 * srcBlue * dstBlue) + (srcBlue * dstAlphaInverse) + (dstBlue * srcAlphaInverse)) : (alphaProduct - 2 * (dstAlpha - dstBlue) * (srcAlpha - srcBlue) + (srcBlue * dstAlphaInverse) + (dstBlue * srcAlphaInverse) + 255)) >> 8);

                            versionCache[rootContainer + 3 * index + 0] = dstRed;
                            versionCache[rootContainer + 3 * index + 1] = dstGreen;
                            versionCache[rootContainer + 3 * index + 2] = dstBlue;
                        }
                    }
                }
            }

        }

        /// <summary>
        /// Gray form of the opaque overlay. The source has 2 bytes per pixel (gray, then alpha) and
        /// the destination 1 byte per pixel with an implied alpha of 255, so one channel is blended
        /// and no alpha is written.
        /// </summary>
        internal override void OpenNode(byte[] versionCache, int rootContainer, int containerCache, byte[] cancelEnabled, int outputList, byte[] activeCancel, int optionsMap)
        {
            byte dstAlpha = 255;
            {
                byte dstGray, srcAlpha, srcGray;
                for (int index = 0; index < containerCache; index++)
                {
                    if (activeCancel[optionsMap + index] != 0)
                    {
                        srcGray = cancelEnabled[outputList + 2 * index + 0];
                        srcAlpha = cancelEnabled[outputList + 2 * index + 1];
                        // Same order as the RGB overload: premultiply by the pixel's own alpha
                        // first, then scale both gray and alpha by the mask.
                        srcGray = (byte)(((srcGray * srcAlpha) + 255) >> 8);

                        if (activeCancel[optionsMap + index] < 255)
                        {
                            srcGray = (byte)(((srcGray * activeCancel[optionsMap + index]) + 255) >> 8);
                            srcAlpha = (byte)(((srcAlpha * activeCancel[optionsMap + index]) + 255) >> 8);
                        }

                        if (srcAlpha != 0)
                        {
                            // index alone addresses the 1-byte destination, while the source
                            // advances by 2*index.
                            dstGray = versionCache[rootContainer + index + 0];

                            byte dstAlphaInverse = (byte)(255 - dstAlpha);
                            byte srcAlphaInverse = (byte)(255 - srcAlpha);
                            int alphaProduct = srcAlpha * dstAlpha;

                            // Example: srcGray 255 at alpha 255 over dstGray 64 takes the dark
                            // branch (128 < 255). 2*255*64 = 32640, and >> 8 gives 127.
                            dstGray = (byte)((((2 * dstGray) < dstAlpha) ? ((2 * srcGray * dstGray) + (srcGray * dstAlphaInverse) + (dstGray * srcAlphaInverse)) : (alphaProduct - 2 * (dstAlpha - dstGray) * (srcAlpha - srcGray) + (srcGray * dstAlphaInverse) + (dstGray * srcAlphaInverse) + 255)) >> 8);

                            versionCache[rootContainer + index + 0] = dstGray;
                        }
                    }
                }
            }

        }
        /// <summary>
        /// cancelEnabled is a packed gray colour with alpha in bits 8–15 and gray in bits 0–7. Any
        /// higher bits are masked off.
        /// </summary>
        internal override void OpenNode(byte[] versionCache, int rootContainer, int containerCache, int cancelEnabled, byte[] outputList, int activeCancel)
        {
            byte dstAlpha = 255;
            {
                byte dstGray, srcAlpha, srcGray;
                for (int index = 0; index < containerCache; index++)
                {
                    if (outputList[activeCancel + index] != 0)
                    {
                        // Both values are re-read on each pixel, because the mask step below
                        // overwrites srcGray as well as srcAlpha.
                        srcAlpha = (byte)((cancelEnabled >> 8) & 255);
                        srcGray = (byte)(cancelEnabled & 255);
                        srcGray = (byte)(((srcGray * srcAlpha) + 255) >> 8);

                        if (outputList[activeCancel + index] < 255)
                        {
                            srcGray = (byte)(((srcGray * outputList[activeCancel + index]) + 255) >> 8);
                            srcAlpha = (byte)(((srcAlpha * outputList[activeCancel + index]) + 255) >> 8);
                        }

                        if (srcAlpha != 0)
                        {
                            dstGray = versionCache[rootContainer + index];

                            byte dstAlphaInverse = (byte)(255 - dstAlpha);
                            byte srcAlphaInverse = (byte)(255 - srcAlpha);
                            int alphaProduct = srcAlpha * dstAlpha;

                            // Light-branch example: dstGray 200 under a black source (srcGray 0)
                            // at srcAlpha 255 gives 65025 - 2*55*255 + 255 = 37230. >> 8 gives
                            // 145, so the bright destination is darkened rather than driven to 0.
                            dstGray = (byte)((((2 * dstGray) < dstAlpha) ? ((2 * srcGray * dstGray) + (srcGray * dstAlphaInverse) + (dstGray * srcAlphaInverse)) : (alphaProduct - 2 * (dstAlpha - dstGray) * (srcAlpha - srcGray) + (srcGray * dstAlphaInverse) + (dstGray * srcAlphaInverse) + 255)) >> 8);

                            versionCache[rootContainer + index] = dstGray;
                        }
                    }
                }
            }
        }
    }
}
