/*
 * Blends a source color into a destination pixel buffer in place, with a per-pixel coverage byte
 * that scales the source alpha or, when zero, skips the pixel. Each overload pair takes either a
 * per-pixel source buffer at its own offset or one packed color for the whole run. The method
 * groups differ only in destination layout: packed ints, four bytes with alpha last, three bytes
 * without alpha, one gray byte, or gray plus alpha. Each combines premultiplied source S and
 * destination D as S*D + S*(255-Da) + D*(255-Sa), the multiply blend form, and unpremultiplies
 * again where the destination keeps alpha.
 */
namespace MivaFen.Render.Uwp
{
    /// <summary>
    /// Holds no fields, so every override works only on the arrays and offsets passed in, and calls
    /// can run in any order.
    /// </summary>
    class ConditionManager : AspectTable
    {
        /// <summary>
        /// Blends a run of query packed pixels. Source colors come from windowEnabled starting at
        /// activeTimer, coverage from activeGenerator starting at optionsList, and results
        /// overwrite childSession starting at firstId. All three arrays advance by one element per
        /// pixel, and a pixel is left untouched when its coverage or its scaled source alpha is
        /// zero.
        /// </summary>
        internal override void PublishDatabase(int[] childSession, int firstId, int query, int[] windowEnabled, int activeTimer, byte[] activeGenerator, int optionsList)
        {
            byte charA, charB, charG, charR, maskA, maskB, maskG, maskR, interpolatedR, interpolatedG, interpolatedB;
            for (int channelY = 0; channelY < query; channelY++)
            {
                if (activeGenerator[optionsList + channelY] == 0) continue;
                // Unpacks the source with alpha in bits 24–31 and the three color channels in bits
                // 16, 8 and 0. The result is repacked in the same positions, so whatever channel
                // order the caller uses is kept.
                maskA = (byte)((windowEnabled[activeTimer + channelY] >> 24) & 0xff);
                maskB = (byte)((windowEnabled[activeTimer + channelY] >> 16) & 0xff);
                maskG = (byte)((windowEnabled[activeTimer + channelY] >> 8) & 0xff);
                maskR = (byte)(windowEnabled[activeTimer + channelY] & 0xff);

                // Full coverage 255 keeps the source alpha. Below that, the alpha is scaled with
                // (a*c+255)>>8, which approximates a*c/255 and rounds up. Example: alpha 200 at
                // coverage 128 gives (25600+255)>>8 = 100.
                if (activeGenerator[optionsList + channelY] < 255)
                {
                    maskA = (byte)((maskA * activeGenerator[optionsList + channelY] + 0xff) >> 8);
                }
                // A source alpha scaled down to zero would change nothing, so the pixel is skipped
                // before the destination is read.
                if (maskA == 0) continue;


                // Premultiplies the source channels by the scaled alpha, so the blend below works
                // on premultiplied values.
                interpolatedR = (byte)((maskB * maskA + 0xff) >> 8);
                interpolatedG = (byte)((maskG * maskA + 0xff) >> 8);
                interpolatedB = (byte)((maskR * maskA + 0xff) >> 8);

                charA = (byte)((childSession[firstId + channelY] >> 24) & 0xff);
                charB = (byte)((childSession[firstId + channelY] >> 16) & 0xff);
                charG = (byte)((childSession[firstId + channelY] >> 8) & 0xff);
                charR = (byte)(childSession[firstId + channelY] & 0xff);

                // A zero destination alpha takes the else branch, which copies the straight source
                // color. The blend path needs a nonzero result alpha to divide by.
                if (charA != 0)
                {
                    // Premultiplies the destination channels by its alpha, so both sides of the
                    // blend are in the same form.
                    var alphaR = (byte)((charB * charA + 0xff) >> 8);
                    var alphaG = (byte)((charG * charA + 0xff) >> 8);
                    var alphaB = (byte)((charR * charA + 0xff) >> 8);

                    var invAlpha = (byte)(255 - maskA);
                    var baseAlpha = (byte)(255 - charA);
                    // Each channel is S*D + S*(255-Da) + D*(255-Sa), scaled back with >>8. Example
                    // with both alphas 255: a source of 128 over a destination of 128 gives
                    // (128*128+255)>>8 = 64, while a source of 255 leaves 128 unchanged.
                    charB = (byte)((interpolatedR * alphaR + interpolatedR * baseAlpha + alphaR * invAlpha + 0xff) >> 8);
                    charG = (byte)((interpolatedG * alphaG + interpolatedG * baseAlpha + alphaG * invAlpha + 0xff) >> 8);
                    charR = (byte)((interpolatedB * alphaB + interpolatedB * baseAlpha + alphaB * invAlpha + 0xff) >> 8);
                    // Result alpha is Sa + Da - Sa*Da/255. Since (Sa*Da+255)>>8 never exceeds Da,
                    // the result is at least Sa, which is nonzero here, so the divisions below
                    // cannot divide by zero. Example: 128 and 128 give 256 - 64 = 192.
                    charA = (byte)(maskA + charA - ((maskA * charA + 0xff) >> 8));
                    // Unpremultiplies with the new alpha. The Min clamp keeps the quotient within
                    // byte range before the cast, which would otherwise wrap.
                    charB = (byte)System.Math.Min(255, charB * 255 / charA);
                    charG = (byte)System.Math.Min(255, charG * 255 / charA);
                    charR = (byte)System.Math.Min(255, charR * 255 / charA);
                }

                else
                {
                    // Over a fully transparent destination, the result is the straight source
                    // color with its coverage-scaled alpha.
                    charB = maskB;
                    charG = maskG;
                    charR = maskR;
                    charA = maskA;
                }

                // Repacks in the same bit positions. A result alpha of 128 or more sets the sign
                // bit, so the stored int is negative.
                childSession[firstId + channelY] = ((charA << 24) + (charB << 16) + (charG << 8) + (charR));
            }
        }

        /// <summary>
        /// Same blend as the overload above, but one packed color windowEnabled is used for every
        /// pixel. Only coverage is read per pixel, from activeTimer at activeGenerator.
        /// </summary>
        internal override void PublishDatabase(int[] childSession, int firstId, int query, int windowEnabled, byte[] activeTimer, int activeGenerator)
        {
            byte charA, charB, charG, charR, maskA, interpolatedR, interpolatedG, interpolatedB;
            // The color channels never change across the run, so they are unpacked once before the
            // loop.
            byte colorB = (byte)((windowEnabled >> 16) & 0xff); // color.R
            byte colorG = (byte)((windowEnabled >> 8) & 0xff); // color.G
            byte colorR = (byte)(windowEnabled & 0xff); // color.B
            for (int channelY = 0; channelY < query; channelY++)
            {
                if (activeTimer[activeGenerator + channelY] == 0) continue;
                // Alpha is reloaded each pixel because coverage scaling overwrites maskA. Without
                // the reload, scaling would compound from pixel to pixel.
                maskA = (byte)((windowEnabled >> 24) & 0xff); // color.A

                if (activeTimer[activeGenerator + channelY] < 255)
                {
                    maskA = (byte)((maskA * activeTimer[activeGenerator + channelY] + 0xff) >> 8);
                }
                if (maskA == 0) continue;

                interpolatedR = (byte)((colorB * maskA + 0xff) >> 8);
                interpolatedG = (byte)((colorG * maskA + 0xff) >> 8);
                interpolatedB = (byte)((colorR * maskA + 0xff) >> 8);

                charA = (byte)((childSession[firstId + channelY] >> 24) & 0xff);
                charB = (byte)((childSession[firstId + channelY] >> 16) & 0xff);
                charG = (byte)((childSession[firstId + channelY] >> 8) & 0xff);
                charR = (byte)(childSession[firstId + channelY] & 0xff);

                if (charA != 0)
                {
                    var alphaR = (byte)((charB * charA + 0xff) >> 8);
                    var alphaG = (byte)((charG * charA + 0xff) >> 8);
                    var alphaB = (byte)((charR * charA + 0xff) >> 8);

                    var invAlpha = (byte)(255 - maskA);
                    var baseAlpha = (byte)(255 - charA);
                    charB = (byte)((interpolatedR * alphaR + interpolatedR * baseAlpha + alphaR * invAlpha + 0xff) >> 8);
                    charG = (byte)((interpolatedG * alphaG + interpolatedG * baseAlpha + alphaG * invAlpha + 0xff) >> 8);
                    charR = (byte)((interpolatedB * alphaB + interpolatedB * baseAlpha + alphaB * invAlpha + 0xff) >> 8);
                    charA = (byte)(maskA + charA - ((maskA * charA + 0xff) >> 8));
                    charB = (byte)System.Math.Min(255, charB * 255 / charA);
                    charG = (byte)System.Math.Min(255, charG * 255 / charA);
                    charR = (byte)System.Math.Min(255, charR * 255 / charA);
                }

                else
                {
                    charB = colorB;
                    charG = colorG;
                    charR = colorR;
                    charA = maskA;
                }

                childSession[firstId + channelY] = ((charA << 24) + (charB << 16) + (charG << 8) + (charR));
            }
        }

        /// <summary>
        /// Byte-buffer form of the per-pixel blend. Source and destination use four bytes per pixel
        /// with alpha in the last byte, while coverage stays one byte per pixel. firstId and
        /// activeTimer are byte offsets, so pixel i starts at offset + i*4.
        /// </summary>
        internal override void PublishDatabase(byte[] childSession, int firstId, int query, byte[] windowEnabled, int activeTimer, byte[] activeGenerator, int optionsList)
        {
            byte charA, charB, charG, charR, maskA, maskB, maskG, maskR, interpolatedR, interpolatedG, interpolatedB;
            for (int channelY = 0; channelY < query; channelY++)
            {
                if (activeGenerator[optionsList + channelY] == 0) continue;
                // Byte 0 of each source pixel pairs with bits 16–23 of the packed layout and byte
                // 2 with bits 0–7. The destination reads and writes use the same order.
                maskB = windowEnabled[activeTimer + channelY * 4]; // color.R;
                maskG = windowEnabled[activeTimer + channelY * 4 + 1]; // color.G;
                maskR = windowEnabled[activeTimer + channelY * 4 + 2]; // color.B;
                maskA = windowEnabled[activeTimer + channelY * 4 + 3];  // color.A;

                if (activeGenerator[optionsList + channelY] < 255)
                {
                    maskA = (byte)((maskA * activeGenerator[optionsList + channelY] + 0xff) >> 8);
                }
                if (maskA == 0) continue;

                interpolatedR = (byte)((maskB * maskA + 0xff) >> 8);
                interpolatedG = (byte)((maskG * maskA + 0xff) >> 8);
                interpolatedB = (byte)((maskR * maskA + 0xff) >> 8);

                charB = (byte)(childSession[firstId + channelY * 4]);
                charG = (byte)(childSession[firstId + channelY * 4 + 1]);
                charR = (byte)(childSession[firstId + channelY * 4 + 2]);
                charA = (byte)(childSession[firstId + channelY * 4 + 3]);

                if (charA != 0)
                {
                    var alphaR = (byte)((charB * charA + 0xff) >> 8);
                    var alphaG = (byte)((charG * charA + 0xff) >> 8);
                    var alphaB = (byte)((charR * charA + 0xff) >> 8);

                    var invAlpha = (byte)(255 - maskA);
                    var baseAlpha = (byte)(255 - charA);
                    charB = (byte)((interpolatedR * alphaR + interpolatedR * baseAlpha + alphaR * invAlpha + 0xff) >> 8);
                    charG = (byte)((interpolatedG * alphaG + interpolatedG * baseAlpha + alphaG * invAlpha + 0xff) >> 8);
                    charR = (byte)((interpolatedB * alphaB + interpolatedB * baseAlpha + alphaB * invAlpha + 0xff) >> 8);
                    charA = (byte)(maskA + charA - ((maskA * charA + 0xff) >> 8));
                    charB = (byte)System.Math.Min(255, charB * 255 / charA);
                    charG = (byte)System.Math.Min(255, charG * 255 / charA);
                    charR = (byte)System.Math.Min(255, charR * 255 / charA);
                }

                else
                {
                    charB = maskB;
                    charG = maskG;
                    charR = maskR;
                    charA = maskA;
                }
                childSession[firstId + channelY * 4] = charB;
                childSession[firstId + channelY * 4 + 1] = charG;
                childSession[firstId + channelY * 4 + 2] = charR;
                childSession[firstId + channelY * 4 + 3] = charA;
            }
        }

        /// <summary>
        /// Byte-buffer destination with one packed color for the run. The color's bits 16–23 go to
        /// byte 0, bits 8–15 to byte 1, bits 0–7 to byte 2 and alpha to byte 3.
        /// </summary>
        internal override void PublishDatabase(byte[] childSession, int firstId, int query, int windowEnabled, byte[] activeTimer, int activeGenerator)
        {
            byte charA, charB, charG, charR, maskA, interpolatedR, interpolatedG, interpolatedB;
            byte colorB = (byte)((windowEnabled >> 16) & 0xff); // color.R
            byte colorG = (byte)((windowEnabled >> 8) & 0xff); // color.G
            byte colorR = (byte)(windowEnabled & 0xff); // color.B
            for (int channelY = 0; channelY < query; channelY++)
            {
                if (activeTimer[activeGenerator + channelY] == 0) continue;
                // Reloaded per pixel because coverage scaling overwrites it.
                maskA = (byte)((windowEnabled >> 24) & 0xff); // color.A

                if (activeTimer[activeGenerator + channelY] < 255)
                {
                    maskA = (byte)((maskA * activeTimer[activeGenerator + channelY] + 0xff) >> 8);
                }
                if (maskA == 0) continue;

                interpolatedR = (byte)((colorB * maskA + 0xff) >> 8);
                interpolatedG = (byte)((colorG * maskA + 0xff) >> 8);
                interpolatedB = (byte)((colorR * maskA + 0xff) >> 8);

                charB = (byte)(childSession[firstId + channelY * 4]);
                charG = (byte)(childSession[firstId + channelY * 4 + 1]);
                charR = (byte)(childSession[firstId + channelY * 4 + 2]);
                charA = (byte)(childSession[firstId + channelY * 4 + 3]);

                if (charA != 0)
                {
                    var alphaR = (byte)((charB * charA + 0xff) >> 8);
                    var alphaG = (byte)((charG * charA + 0xff) >> 8);
                    var alphaB = (byte)((charR * charA + 0xff) >> 8);

                    var invAlpha = (byte)(255 - maskA);
                    var baseAlpha = (byte)(255 - charA);
                    charB = (byte)((interpolatedR * alphaR + interpolatedR * baseAlpha + alphaR * invAlpha + 0xff) >> 8);
                    charG = (byte)((interpolatedG * alphaG + interpolatedG * baseAlpha + alphaG * invAlpha + 0xff) >> 8);
                    charR = (byte)((interpolatedB * alphaB + interpolatedB * baseAlpha + alphaB * invAlpha + 0xff) >> 8);
                    charA = (byte)(maskA + charA - ((maskA * charA + 0xff) >> 8));
                    charB = (byte)System.Math.Min(255, charB * 255 / charA);
                    charG = (byte)System.Math.Min(255, charG * 255 / charA);
                    charR = (byte)System.Math.Min(255, charR * 255 / charA);
                }

                else
                {
                    charB = colorB;
                    charG = colorG;
                    charR = colorR;
                    charA = maskA;
                }
                childSession[firstId + channelY * 4] = charB;
                childSession[firstId + channelY * 4 + 1] = charG;
                childSession[firstId + channelY * 4 + 2] = charR;
                childSession[firstId + channelY * 4 + 3] = charA;
            }
        }
        /// <summary>
        /// Blends into a destination of three bytes per pixel that has no alpha and is treated as
        /// opaque. The source has four bytes per pixel with alpha last, and coverage is one byte
        /// per pixel. Destination pixel i starts at firstId + i*3 and source pixel i at activeTimer
        /// + i*4; no alpha is written.
        /// </summary>
        internal override void ToggleDockingPane(byte[] childSession, int firstId, int query, byte[] windowEnabled, int activeTimer, byte[] activeGenerator, int optionsList)
        {
            byte maskA, charR, charG, charB, appliedR, appliedG, appliedB;
            // Stands in the formula for the destination alpha, so every destination pixel counts
            // as fully opaque.
            const byte one = 255;
            byte maskB, maskG, maskR, interpolatedR, interpolatedG, interpolatedB;
            for (int channelY = 0; channelY < query; channelY++)
            {
                if (activeGenerator[optionsList + channelY] == 0) continue;
                maskB = windowEnabled[activeTimer + channelY * 4]; // color.R;
                maskG = windowEnabled[activeTimer + channelY * 4 + 1]; // color.G;
                maskR = windowEnabled[activeTimer + channelY * 4 + 2]; // color.B;
                maskA = windowEnabled[activeTimer + channelY * 4 + 3]; // color.A;

                if (activeGenerator[optionsList + channelY] < 255)
                {
                    maskA = (byte)((maskA * activeGenerator[optionsList + channelY] + 0xff) >> 8);
                }
                if (maskA == 0) continue;

                interpolatedR = (byte)((maskB * maskA + 0xff) >> 8);
                interpolatedG = (byte)((maskG * maskA + 0xff) >> 8);
                interpolatedB = (byte)((maskR * maskA + 0xff) >> 8);

                // Channels are used as stored. With an opaque destination, straight and
                // premultiplied values are the same, so no premultiply or unpremultiply step is
                // needed.
                charB = (byte)(childSession[firstId + channelY * 3]);
                charG = (byte)(childSession[firstId + channelY * 3 + 1]);
                charR = (byte)(childSession[firstId + channelY * 3 + 2]);

                var invAlpha = (byte)(255 - maskA);
                // 255 - one is zero, so the S*(255-Da) term drops out and each channel reduces to
                // (S*D + D*(255-Sa) + 255)>>8. Example: an opaque source of 128 over a destination
                // of 200 gives (25600+255)>>8 = 100.
                var baseAlpha = (byte)(255 - one);
                appliedB = (byte)((interpolatedR * charB + interpolatedR * baseAlpha + charB * invAlpha + 0xff) >> 8);
                appliedG = (byte)((interpolatedG * charG + interpolatedG * baseAlpha + charG * invAlpha + 0xff) >> 8);
                appliedR = (byte)((interpolatedB * charR + interpolatedB * baseAlpha + charR * invAlpha + 0xff) >> 8);

                childSession[firstId + channelY * 3] = appliedB;
                childSession[firstId + channelY * 3 + 1] = appliedG;
                childSession[firstId + channelY * 3 + 2] = appliedR;
            }
        }

       /// <summary>
       /// Same opaque three-byte blend with one packed color for the run. The three color channels
       /// are unpacked once in the declaration below, and alpha is reloaded per pixel because
       /// coverage scaling overwrites it.
       /// </summary>
       internal override void ToggleDockingPane(byte[] childSession, int firstId, int query, int windowEnabled, byte[] activeTimer, int activeGenerator)
        {
            byte maskA, charR, charG, charB, appliedR, appliedG, appliedB;
            const byte one = 255;
            byte maskB = (byte)((windowEnabled >> 16) & 0xff), maskG = (byte)((windowEnabled >> 8) & 0xff), maskR = (byte)(windowEnabled & 0xff), interpolatedR, interpolatedG, interpolatedB;
            for (int channelY = 0; channelY < query; channelY++)
            {
                if (activeTimer[activeGenerator + channelY] == 0) continue;
                maskA = (byte)((windowEnabled >> 24) & 0xff); // color.A

                if (activeTimer[activeGenerator + channelY] < 255)
                {
                    maskA = (byte)((maskA * activeTimer[activeGenerator + channelY] + 0xff) >> 8);
                }
                if (maskA == 0) continue;

                interpolatedR = (byte)((maskB * maskA + 0xff) >> 8);
                interpolatedG = (byte)((maskG * maskA + 0xff) >> 8);
                interpolatedB = (byte)((maskR * maskA + 0xff) >> 8);

                charB = (byte)(childSession[firstId + channelY * 3]);
                charG = (byte)(childSession[firstId + channelY * 3 + 1]);
                charR = (byte)(childSession[firstId + channelY * 3 + 2]);

                var invAlpha = (byte)(255 - maskA);
                var baseAlpha = (byte)(255 - one);
                appliedB = (byte)((interpolatedR * charB + interpolatedR * baseAlpha + charB * invAlpha + 0xff) >> 8);
                appliedG = (byte)((interpolatedG * charG + interpolatedG * baseAlpha + charG * invAlpha + 0xff) >> 8);
                appliedR = (byte)((interpolatedB * charR + interpolatedB * baseAlpha + charR * invAlpha + 0xff) >> 8);

                childSession[firstId + channelY * 3] = appliedB;
                childSession[firstId + channelY * 3 + 1] = appliedG;
                childSession[firstId + channelY * 3 + 2] = appliedR;
            }
        }
        /// <summary>
        /// Blends into a gray destination of one byte per pixel, treated as opaque. The source
        /// holds two bytes per pixel, gray then alpha, at activeTimer + i*2. Coverage scales the
        /// source alpha, and zero skips the pixel, as in the color overloads.
        /// </summary>
        internal override void DisposeStore(byte[] childSession, int firstId, int query, byte[] windowEnabled, int activeTimer, byte[] activeGenerator, int optionsList)
        {
            byte charA, layered;
            const byte one = 255;
            byte charG, charB, charR;
            for (int channelY = 0; channelY < query; channelY++)
            {
                if (activeGenerator[optionsList + channelY] == 0) continue;
                charG = (byte)(windowEnabled[activeTimer + channelY * 2]);
                charB = (byte)(windowEnabled[activeTimer + channelY * 2 + 1]);
                if (activeGenerator[optionsList + channelY] < 255)
                {
                    charB = (byte)((charB * activeGenerator[optionsList + channelY] + 0xff) >> 8);
                }
                if (charB == 0) continue;

                // layered is the source gray premultiplied by its scaled alpha.
                layered = (byte)((charG * charB + 0xff) >> 8);
                charA = (byte)(childSession[firstId + channelY]);

                charR = charA;
                var invAlpha = (byte)(255 - charB);
                var baseAlpha = (byte)(255 - one);
                // With the destination opaque, baseAlpha is zero and the result is (S*D +
                // D*(255-Sa) + 255)>>8. Example: a source gray of 255 at alpha 255 keeps a
                // destination of 90, since (255*90+255)>>8 = 90.
                charA = (byte)((layered * charR + layered * baseAlpha + charR * invAlpha + 0xff) >> 8);

                childSession[firstId + channelY] = charA;
            }
        }

        /// <summary>
        /// Packed-color form: gray comes from bits 0–7 and alpha from bits 8–15 of windowEnabled.
        /// Gray is read once, and alpha is reloaded per pixel because coverage scaling overwrites
        /// it.
        /// </summary>
        internal override void DisposeStore(byte[] childSession, int firstId, int query, int windowEnabled, byte[] activeTimer, int activeGenerator)
        {
            byte charA, layered;
            const byte one = 255;
            byte charG = (byte)(windowEnabled & 0xff), charB, charR;
            for (int channelY = 0; channelY < query; channelY++)
            {
                if (activeTimer[activeGenerator + channelY] == 0) continue;
                charB = (byte)((windowEnabled >> 8) & 0xff);
                if (activeTimer[activeGenerator + channelY] < 255)
                {
                    charB = (byte)((charB * activeTimer[activeGenerator + channelY] + 0xff) >> 8);
                }
                if (charB == 0) continue;

                layered = (byte)((charG * charB + 0xff) >> 8);
                charA = (byte)(childSession[firstId + channelY]);

                charR = charA;
                var invAlpha = (byte)(255 - charB);
                var baseAlpha = (byte)(255 - one);
                charA = (byte)((layered * charR + layered * baseAlpha + charR * invAlpha + 0xff) >> 8);

                childSession[firstId + channelY] = charA;
            }
        }
        /// <summary>
        /// Blends into a destination of two bytes per pixel, gray then alpha, from a source with
        /// the same layout. It is the four-channel blend reduced to one color channel, including
        /// the union alpha and the unpremultiply step.
        /// </summary>
        internal override void CleanOptions(byte[] childSession, int firstId, int query, byte[] windowEnabled, int activeTimer, byte[] activeGenerator, int optionsList)
        {
            byte maskA, charA, layered;
            byte charG, maskR, charR;
            for (int channelY = 0; channelY < query; channelY++)
            {
                if (activeGenerator[optionsList + channelY] == 0) continue;
                charG = (byte)(windowEnabled[activeTimer + channelY * 2]);
                maskR = (byte)(windowEnabled[activeTimer + channelY * 2 + 1]);
                if (activeGenerator[optionsList + channelY] < 255)
                {
                    maskR = (byte)((maskR * activeGenerator[optionsList + channelY] + 0xff) >> 8);
                }
                if (maskR == 0) continue;

                layered = (byte)((charG * maskR + 0xff) >> 8);
                // Here maskA holds the destination gray and charA its alpha. maskA is reused below
                // for the blended gray.
                maskA = (byte)(childSession[firstId + channelY * 2]);
                charA = (byte)(childSession[firstId + channelY * 2 + 1]);

                if (charA != 0)
                {
                    // Premultiplies the stored gray by its alpha, as the four-channel overloads do.
                    charR = (byte)((maskA * charA + 0xff) >> 8);
                    // Same S*D + S*(255-Da) + D*(255-Sa) blend, with layered as S and charR as D.
                    maskA = (byte)((layered * charR + layered * (255 - charA) + charR * (255 - maskR) + 0xff) >> 8);
                    charA = (byte)(maskR + charA - ((maskR * charA + 0xff) >> 8));
                    // The result alpha is at least the nonzero source alpha maskR, so the division
                    // is defined. The clamp keeps the quotient in byte range.
                    maskA = (byte)System.Math.Min(255, maskA * 255 / charA);
                }
                else
                {
                    // Transparent destination: copy the straight source gray and its scaled alpha.
                    maskA = charG;
                    charA = maskR;
                }

                childSession[firstId + channelY * 2] = maskA;
                childSession[firstId + channelY * 2 + 1] = charA;
            }
        }

        /// <summary>
        /// Packed-color form: gray from bits 0–7 and alpha from bits 8–15, used for every pixel.
        /// Alpha is reloaded each pixel because coverage scaling overwrites it.
        /// </summary>
        internal override void CleanOptions(byte[] childSession, int firstId, int query, int windowEnabled, byte[] activeTimer, int activeGenerator)
        {
            byte maskA, charA, layered;
            byte charG = (byte)(windowEnabled & 0xff);
            byte maskR, charR;
            for (int channelY = 0; channelY < query; channelY++)
            {
                if (activeTimer[activeGenerator + channelY] == 0) continue;
                maskR = (byte)((windowEnabled >> 8) & 0xff);
                if (activeTimer[activeGenerator + channelY] < 255)
                {
                    maskR = (byte)((maskR * activeTimer[activeGenerator + channelY] + 0xff) >> 8);
                }
                if (maskR == 0) continue;

                layered = (byte)((charG * maskR + 0xff) >> 8);
                maskA = (byte)(childSession[firstId + channelY * 2]);
                charA = (byte)(childSession[firstId + channelY * 2 + 1]);

                if (charA != 0)
                {
                    charR = (byte)((maskA * charA + 0xff) >> 8);
                    maskA = (byte)((layered * charR + layered * (255 - charA) + charR * (255 - maskR) + 0xff) >> 8);
                    charA = (byte)(maskR + charA - ((maskR * charA + 0xff) >> 8));
                    maskA = (byte)System.Math.Min(255, maskA * 255 / charA);
                }
                else
                {
                    maskA = charG;
                    charA = maskR;
                }

                childSession[firstId + channelY * 2] = maskA;
                childSession[firstId + channelY * 2 + 1] = charA;
            }
        }
    }
}
