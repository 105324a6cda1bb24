/*
 * Blends source pixels into a destination run with a multiply blend, one pixel at a time, and
 * weights each pixel by a byte from a coverage mask. Each operation has two overloads. One reads a
 * source run beside the destination; the other spreads one packed colour over the whole run, and
 * the argument roles shift between the two. InsertAssistant handles four-channel pixels,
 * EnableControl opaque three-byte RGB, CopyFunction opaque one-byte gray, and ReplacePartition
 * gray-plus-alpha pairs. No state is kept: each method rewrites the destination in place and
 * divides by 255 approximately with (x + 255) >> 8.
 */
namespace SeldaZo
{
    internal class ProjectList : TemplateInvoker
    {
        public ProjectList() { }

        /// <summary>
        /// Blends versionList source ints, read from lockAvailable starting at lockInstance, into
        /// previousName starting at nextLog. Coverage bytes come from rootValues starting at
        /// outputLength. All three runs must hold versionList entries from their offsets, or the
        /// array access throws. Each destination pixel is read completely before it is written.
        /// </summary>
        internal override void InsertAssistant(int[] previousName, int nextLog, int versionList, int[] lockAvailable, int lockInstance, byte[] rootValues, int outputLength)
        {
            // The src* locals first hold the destination pixel's unpacked channels, then are
            // overwritten with the blended result before repacking.
            byte srcAlpha, srcB, srcG, srcR;
            byte premulGreen;
            byte premulBlue;
            byte backRed;
            byte backGreen;
            byte backBlue;
            byte colorAlpha;
            byte colorRed;
            byte colorGreen;
            byte colorBlue;
            byte premulRed;

            for (int pixel = 0; pixel < versionList; pixel++)
            {
                // Zero coverage leaves the destination pixel exactly as it was and skips all
                // arithmetic for it.
                if (rootValues[outputLength + pixel] == 0)
                {
                    continue;
                }
                // Alpha sits in bits 24 to 31, then red, green and blue. For alpha 128 or more the
                // int is negative and >> sign-extends, so the & 0xff mask is what keeps only the
                // wanted byte.
                colorAlpha = (byte)((lockAvailable[lockInstance + pixel] >> 0x18) & 0xff);
                colorRed = (byte)((lockAvailable[lockInstance + pixel] >> 0x10) & 0xff);
                colorGreen = (byte)((lockAvailable[lockInstance + pixel] >> 8) & 0xff);
                colorBlue = (byte)(lockAvailable[lockInstance + pixel] & 0xff);
                // At full coverage 255 the scaling would return the same alpha anyway, since
                // (a*255 + 255) >> 8 equals a for every byte a. The test only saves work.
                if (rootValues[outputLength + pixel] < 0xff)
                {
                    // Coverage scales only the alpha, with (a*m + 255) >> 8, roughly a*m/255.
                    // Alpha 200 at coverage 128 gives (25600 + 255) >> 8 = 100.
                    colorAlpha = (byte)(((colorAlpha * rootValues[outputLength + pixel]) + 0xff) >> 8);
                }
                // A source whose effective alpha is 0, from its own alpha or from the scaling
                // above, cannot change the pixel, so it is skipped before any colour work.
                if (colorAlpha == 0)
                {
                    continue;
                }
                // Colour is premultiplied by the effective alpha, so coverage reaches the colour
                // through this step. Red 200 at alpha 128 becomes (25600 + 255) >> 8 = 100.
                premulRed = (byte)(((colorRed * colorAlpha) + 0xff) >> 8);
                premulGreen = (byte)(((colorGreen * colorAlpha) + 0xff) >> 8);
                premulBlue = (byte)(((colorBlue * colorAlpha) + 0xff) >> 8);
                srcAlpha = (byte)((previousName[nextLog + pixel] >> 0x18) & 0xff);
                srcR = (byte)((previousName[nextLog + pixel] >> 0x10) & 0xff);
                srcG = (byte)((previousName[nextLog + pixel] >> 8) & 0xff);
                srcB = (byte)(previousName[nextLog + pixel] & 0xff);
                // A destination with alpha 0 has nothing to multiply against. The else branch
                // therefore stores the straight source colour with its effective alpha instead of
                // running the formula.
                if (srcAlpha != 0)
                {
                    // The destination channels are premultiplied by their own alpha so both
                    // operands of the blend are on the same scale.
                    backRed = (byte)(((srcR * srcAlpha) + 0xff) >> 8);
                    backGreen = (byte)(((srcG * srcAlpha) + 0xff) >> 8);
                    backBlue = (byte)(((srcB * srcAlpha) + 0xff) >> 8);
                    byte invColorAlpha = (byte)(0xff - colorAlpha);
                    byte invSrcAlpha = (byte)(0xff - srcAlpha);
                    // Multiply in premultiplied form, Sc*Dc + Sc*(255-Da) + Dc*(255-Sa), scaled
                    // back by the shift. Opaque red 200 over opaque red 100 gives (20000 + 0 + 0 +
                    // 255) >> 8 = 79, close to 200*100/255. A premultiplied channel never exceeds
                    // its alpha, so the sum stays within 255*255 and the shifted value fits a
                    // byte.
                    srcR = (byte)(((((premulRed * backRed) + (premulRed * invSrcAlpha)) + (backRed * invColorAlpha)) + 0xff) >> 8);
                    srcG = (byte)(((((premulGreen * backGreen) + (premulGreen * invSrcAlpha)) + (backGreen * invColorAlpha)) + 0xff) >> 8);
                    srcB = (byte)(((((premulBlue * backBlue) + (premulBlue * invSrcAlpha)) + (backBlue * invColorAlpha)) + 0xff) >> 8);
                    // Result alpha is Sa + Da - Sa*Da/255. Two alphas of 128 give 128 + 128 -
                    // ((16384 + 255) >> 8) = 128 + 128 - 64 = 192.
                    srcAlpha = (byte)(colorAlpha + srcAlpha - (((colorAlpha * srcAlpha) + 0xff) >> 8));
                }
                else
                {
                    srcR = colorRed;
                    srcG = colorGreen;
                    srcB = colorBlue;
                    srcAlpha = colorAlpha;
                }
                // Repacks in the same bit layout it was read from. An alpha of 128 or more sets
                // the sign bit, which the masked reads above tolerate.
                previousName[nextLog + pixel] = ((((srcAlpha << 0x18) + (srcR << 0x10)) + (srcG << 8)) + srcB);
            }
        }

        /// <summary>
        /// Packed-colour overload. lockAvailable is one colour used for every pixel, lockInstance
        /// is the coverage mask and rootValues its start offset. The same parameter names therefore
        /// carry different roles than in the overload above.
        /// </summary>
        internal override void InsertAssistant(int[] previousName, int nextLog, int versionList, int lockAvailable, byte[] lockInstance, int rootValues)
        {
            byte srcAlpha, srcB, srcG, srcR;
            // Red, green and blue do not change from pixel to pixel, so they are unpacked once
            // before the loop.
            byte colorRed = (byte)((lockAvailable >> 0x10) & 0xff);
            byte colorGreen = (byte)((lockAvailable >> 8) & 0xff);
            byte colorBlue = (byte)(lockAvailable & 0xff);
            byte premulGreen;
            byte premulBlue;
            byte backRed;
            byte backGreen;
            byte backBlue;
            byte colorAlpha;
            byte premulRed;

            for (int pixel = 0; pixel < versionList; pixel++)
            {
                if (lockInstance[rootValues + pixel] == 0)
                {
                    continue;
                }
                // Alpha is reloaded from the packed colour on each pixel because the coverage step
                // below overwrites colorAlpha. Unpacking it once would let one pixel's reduced
                // alpha carry into the next.
                colorAlpha = (byte)((lockAvailable >> 0x18) & 0xff);
                if (lockInstance[rootValues + pixel] < 0xff)
                {
                    colorAlpha = (byte)(((colorAlpha * lockInstance[rootValues + pixel]) + 0xff) >> 8);
                }
                if (colorAlpha == 0)
                {
                    continue;
                }
                premulRed = (byte)(((colorRed * colorAlpha) + 0xff) >> 8);
                premulGreen = (byte)(((colorGreen * colorAlpha) + 0xff) >> 8);
                premulBlue = (byte)(((colorBlue * colorAlpha) + 0xff) >> 8);
                srcAlpha = (byte)((previousName[nextLog + pixel] >> 0x18) & 0xff);
                srcR = (byte)((previousName[nextLog + pixel] >> 0x10) & 0xff);
                srcG = (byte)((previousName[nextLog + pixel] >> 8) & 0xff);
                srcB = (byte)(previousName[nextLog + pixel] & 0xff);
                // Same empty-destination shortcut as the per-pixel overload: a destination alpha
                // of 0 takes the colour straight with its effective alpha.
                if (srcAlpha != 0)
                {
                    backRed = (byte)(((srcR * srcAlpha) + 0xff) >> 8);
                    backGreen = (byte)(((srcG * srcAlpha) + 0xff) >> 8);
                    backBlue = (byte)(((srcB * srcAlpha) + 0xff) >> 8);
                    byte invColorAlpha = (byte)(0xff - colorAlpha);
                    byte invSrcAlpha = (byte)(0xff - srcAlpha);
                    srcR = (byte)(((((premulRed * backRed) + (premulRed * invSrcAlpha)) + (backRed * invColorAlpha)) + 0xff) >> 8);
                    srcG = (byte)(((((premulGreen * backGreen) + (premulGreen * invSrcAlpha)) + (backGreen * invColorAlpha)) + 0xff) >> 8);
                    srcB = (byte)(((((premulBlue * backBlue) + (premulBlue * invSrcAlpha)) + (backBlue * invColorAlpha)) + 0xff) >> 8);
                    srcAlpha = (byte)(colorAlpha + srcAlpha - (((colorAlpha * srcAlpha) + 0xff) >> 8));
                }
                else
                {
                    srcR = colorRed;
                    srcG = colorGreen;
                    srcB = colorBlue;
                    srcAlpha = colorAlpha;
                }
                previousName[nextLog + pixel] = ((((srcAlpha << 0x18) + (srcR << 0x10)) + (srcG << 8)) + srcB);
            }
        }

        /// <summary>
        /// Byte-buffer overload. Source and destination both store four bytes per pixel in R, G, B,
        /// A order, so pixel i starts at its offset plus 4*i. The mask still holds one byte per
        /// pixel.
        /// </summary>
        internal override void InsertAssistant(byte[] previousName, int nextLog, int versionList, byte[] lockAvailable, int lockInstance, byte[] rootValues, int outputLength)
        {
            byte srcA, srcB, srcG, srcR;
            byte premulGreen;
            byte premulBlue;
            byte backRed;
            byte backGreen;
            byte backBlue;
            byte colorAlpha;
            byte colorRed;
            byte colorGreen;
            byte colorBlue;
            byte premulRed;

            for (int pixel = 0; pixel < versionList; pixel++)
            {
                if (rootValues[outputLength + pixel] == 0)
                {
                    continue;
                }
                // Source channels are read in R, G, B, A order with alpha last, unlike the packed
                // ints, where alpha is the top byte.
                colorRed = lockAvailable[lockInstance + (4 * pixel)];
                colorGreen = lockAvailable[(lockInstance + (4 * pixel)) + 1];
                colorBlue = lockAvailable[(lockInstance + (4 * pixel)) + 2];
                colorAlpha = lockAvailable[(lockInstance + (4 * pixel)) + 3];
                if (rootValues[outputLength + pixel] < 0xff)
                {
                    colorAlpha = (byte)(((colorAlpha * rootValues[outputLength + pixel]) + 0xff) >> 8);
                }
                if (colorAlpha == 0)
                {
                    continue;
                }
                premulRed = (byte)(((colorRed * colorAlpha) + 0xff) >> 8);
                premulGreen = (byte)(((colorGreen * colorAlpha) + 0xff) >> 8);
                premulBlue = (byte)(((colorBlue * colorAlpha) + 0xff) >> 8);
                srcR = previousName[nextLog + (4 * pixel)];
                srcG = previousName[(nextLog + (4 * pixel)) + 1];
                srcB = previousName[(nextLog + (4 * pixel)) + 2];
                srcA = previousName[(nextLog + (4 * pixel)) + 3];
                // As in the packed version, a destination alpha of 0 takes the straight source
                // colour rather than the blended value.
                if (srcA != 0)
                {
                    backRed = (byte)(((srcR * srcA) + 0xff) >> 8);
                    backGreen = (byte)(((srcG * srcA) + 0xff) >> 8);
                    backBlue = (byte)(((srcB * srcA) + 0xff) >> 8);
                    byte invColorAlpha = (byte)(0xff - colorAlpha);
                    byte invSrcAlpha = (byte)(0xff - srcA);
                    srcR = (byte)(((((premulRed * backRed) + (premulRed * invSrcAlpha)) + (backRed * invColorAlpha)) + 0xff) >> 8);
                    srcG = (byte)(((((premulGreen * backGreen) + (premulGreen * invSrcAlpha)) + (backGreen * invColorAlpha)) + 0xff) >> 8);
                    srcB = (byte)(((((premulBlue * backBlue) + (premulBlue * invSrcAlpha)) + (backBlue * invColorAlpha)) + 0xff) >> 8);
                    srcA = (byte)(colorAlpha + srcA - (((colorAlpha * srcA) + 0xff) >> 8));
                }
                else
                {
                    srcR = colorRed;
                    srcG = colorGreen;
                    srcB = colorBlue;
                    srcA = colorAlpha;
                }
                // Writes back in the same R, G, B, A order, so the buffer layout is preserved.
                previousName[nextLog + (4 * pixel)] = srcR;
                previousName[(nextLog + (4 * pixel)) + 1] = srcG;
                previousName[(nextLog + (4 * pixel)) + 2] = srcB;
                previousName[(nextLog + (4 * pixel)) + 3] = srcA;
            }
        }

        /// <summary>
        /// Packed-colour overload for R, G, B, A byte destinations. The colour still arrives as an
        /// int with alpha in the top byte, and the mask is lockInstance starting at rootValues.
        /// </summary>
        internal override void InsertAssistant(byte[] previousName, int nextLog, int versionList, int lockAvailable, byte[] lockInstance, int rootValues)
        {
            byte srcA, srcB, srcG, srcR;
            byte colorRed = (byte)((lockAvailable >> 0x10) & 0xff);
            byte colorGreen = (byte)((lockAvailable >> 8) & 0xff);
            byte colorBlue = (byte)(lockAvailable & 0xff);
            byte premulGreen;
            byte premulBlue;
            byte backRed;
            byte backGreen;
            byte backBlue;
            byte colorAlpha;
            byte premulRed;

            for (int pixel = 0; pixel < versionList; pixel++)
            {
                if (lockInstance[rootValues + pixel] == 0)
                {
                    continue;
                }
                // Reloaded every pixel for the same reason as in the packed-int overload: the
                // coverage step rescales it in place.
                colorAlpha = (byte)((lockAvailable >> 0x18) & 0xff);
                if (lockInstance[rootValues + pixel] < 0xff)
                {
                    colorAlpha = (byte)(((colorAlpha * lockInstance[rootValues + pixel]) + 0xff) >> 8);
                }
                if (colorAlpha == 0)
                {
                    continue;
                }
                premulRed = (byte)(((colorRed * colorAlpha) + 0xff) >> 8);
                premulGreen = (byte)(((colorGreen * colorAlpha) + 0xff) >> 8);
                premulBlue = (byte)(((colorBlue * colorAlpha) + 0xff) >> 8);
                srcR = previousName[nextLog + (4 * pixel)];
                srcG = previousName[(nextLog + (4 * pixel)) + 1];
                srcB = previousName[(nextLog + (4 * pixel)) + 2];
                srcA = previousName[(nextLog + (4 * pixel)) + 3];
                if (srcA != 0)
                {
                    backRed = (byte)(((srcR * srcA) + 0xff) >> 8);
                    backGreen = (byte)(((srcG * srcA) + 0xff) >> 8);
                    backBlue = (byte)(((srcB * srcA) + 0xff) >> 8);
                    byte invColorAlpha = (byte)(0xff - colorAlpha);
                    byte invSrcAlpha = (byte)(0xff - srcA);
                    srcR = (byte)(((((premulRed * backRed) + (premulRed * invSrcAlpha)) + (backRed * invColorAlpha)) + 0xff) >> 8);
                    srcG = (byte)(((((premulGreen * backGreen) + (premulGreen * invSrcAlpha)) + (backGreen * invColorAlpha)) + 0xff) >> 8);
                    srcB = (byte)(((((premulBlue * backBlue) + (premulBlue * invSrcAlpha)) + (backBlue * invColorAlpha)) + 0xff) >> 8);
                    srcA = (byte)(colorAlpha + srcA - (((colorAlpha * srcA) + 0xff) >> 8));
                }
                else
                {
                    srcR = colorRed;
                    srcG = colorGreen;
                    srcB = colorBlue;
                    srcA = colorAlpha;
                }
                previousName[nextLog + (4 * pixel)] = srcR;
                previousName[(nextLog + (4 * pixel)) + 1] = srcG;
                previousName[(nextLog + (4 * pixel)) + 2] = srcB;
                previousName[(nextLog + (4 * pixel)) + 3] = srcA;
            }
        }

        /// <summary>
        /// Opaque RGB destination, three bytes per pixel, with no alpha byte. srcA is fixed at 255,
        /// so invSrcAlpha is 0, the Sc*(255-Da) term vanishes and the formula becomes Sc*Dc +
        /// Dc*(255-Sa). The source stays at four bytes per pixel.
        /// </summary>
        internal override void EnableControl(byte[] previousName, int nextLog, int versionList, byte[] lockAvailable, int lockInstance, byte[] rootValues, int outputLength)
        {
            byte srcA = 0xff;
            byte srcB, srcG, srcR;
            byte premulBlue;
            byte backRed;
            byte backGreen;
            byte backBlue;
            byte colorAlpha;
            byte colorRed;
            byte colorGreen;
            byte colorBlue;
            byte premulRed;
            byte premulGreen;

            for (int pixel = 0; pixel < versionList; pixel++)
            {
                if (rootValues[outputLength + pixel] == 0)
                {
                    continue;
                }
                colorRed = lockAvailable[lockInstance + (4 * pixel)];
                colorGreen = lockAvailable[(lockInstance + (4 * pixel)) + 1];
                colorBlue = lockAvailable[(lockInstance + (4 * pixel)) + 2];
                colorAlpha = lockAvailable[(lockInstance + (4 * pixel)) + 3];
                if (rootValues[outputLength + pixel] < 0xff)
                {
                    colorAlpha = (byte)(((colorAlpha * rootValues[outputLength + pixel]) + 0xff) >> 8);
                }
                if (colorAlpha == 0)
                {
                    continue;
                }
                premulRed = (byte)(((colorRed * colorAlpha) + 0xff) >> 8);
                premulGreen = (byte)(((colorGreen * colorAlpha) + 0xff) >> 8);
                premulBlue = (byte)(((colorBlue * colorAlpha) + 0xff) >> 8);
                srcR = previousName[nextLog + (3 * pixel)];
                srcG = previousName[(nextLog + (3 * pixel)) + 1];
                srcB = previousName[(nextLog + (3 * pixel)) + 2];
                // With a destination alpha of 255, premultiplying would return each channel
                // unchanged, so the raw bytes serve as the premultiplied values.
                backRed = srcR;
                backGreen = srcG;
                backBlue = srcB;
                byte invColorAlpha = (byte)(0xff - colorAlpha);
                byte invSrcAlpha = (byte)(0xff - srcA);
                // A white source at alpha 128 (premultiplied 128) over a destination channel of
                // 200 gives (25600 + 0 + 25400 + 255) >> 8 = 200. A white source thus leaves the
                // pixel unchanged, as multiply should.
                srcR = (byte)(((((premulRed * backRed) + (premulRed * invSrcAlpha)) + (backRed * invColorAlpha)) + 0xff) >> 8);
                srcG = (byte)(((((premulGreen * backGreen) + (premulGreen * invSrcAlpha)) + (backGreen * invColorAlpha)) + 0xff) >> 8);
                srcB = (byte)(((((premulBlue * backBlue) + (premulBlue * invSrcAlpha)) + (backBlue * invColorAlpha)) + 0xff) >> 8);
                // Only three bytes are written, since the destination has no alpha to update.
                previousName[nextLog + (3 * pixel)] = srcR;
                previousName[(nextLog + (3 * pixel)) + 1] = srcG;
                previousName[(nextLog + (3 * pixel)) + 2] = srcB;
            }
        }

        /// <summary>
        /// Packed-colour overload for three-byte RGB destinations. The mask is lockInstance
        /// starting at rootValues, and only the colour's alpha changes from pixel to pixel.
        /// </summary>
        internal override void EnableControl(byte[] previousName, int nextLog, int versionList, int lockAvailable, byte[] lockInstance, int rootValues)
        {
            byte srcA = 0xff;
            byte srcB, srcG, srcR;
            byte backRed;
            byte backGreen;
            byte backBlue;
            byte colorAlpha;
            byte colorRed = (byte)((lockAvailable >> 0x10) & 0xff);
            byte colorGreen = (byte)((lockAvailable >> 8) & 0xff);
            byte colorBlue = (byte)(lockAvailable & 0xff);
            byte premulRed;
            byte premulGreen;
            byte premulBlue;

            for (int pixel = 0; pixel < versionList; pixel++)
            {
                if (lockInstance[rootValues + pixel] == 0)
                {
                    continue;
                }
                colorAlpha = (byte)((lockAvailable >> 0x18) & 0xff);
                if (lockInstance[rootValues + pixel] < 0xff)
                {
                    colorAlpha = (byte)(((colorAlpha * lockInstance[rootValues + pixel]) + 0xff) >> 8);
                }
                if (colorAlpha == 0)
                {
                    continue;
                }
                premulRed = (byte)(((colorRed * colorAlpha) + 0xff) >> 8);
                premulGreen = (byte)(((colorGreen * colorAlpha) + 0xff) >> 8);
                premulBlue = (byte)(((colorBlue * colorAlpha) + 0xff) >> 8);
                // The destination colour is read at offset + 3*pixel, matching the three-byte
                // stride.
                srcR = previousName[nextLog + (3 * pixel)];
                srcG = previousName[(nextLog + (3 * pixel)) + 1];
                srcB = previousName[(nextLog + (3 * pixel)) + 2];
                backRed = srcR;
                backGreen = srcG;
                backBlue = srcB;
                byte invColorAlpha = (byte)(0xff - colorAlpha);
                byte invSrcAlpha = (byte)(0xff - srcA);
                srcR = (byte)(((((premulRed * backRed) + (premulRed * invSrcAlpha)) + (backRed * invColorAlpha)) + 0xff) >> 8);
                srcG = (byte)(((((premulGreen * backGreen) + (premulGreen * invSrcAlpha)) + (backGreen * invColorAlpha)) + 0xff) >> 8);
                srcB = (byte)(((((premulBlue * backBlue) + (premulBlue * invSrcAlpha)) + (backBlue * invColorAlpha)) + 0xff) >> 8);
                previousName[nextLog + (3 * pixel)] = srcR;
                previousName[(nextLog + (3 * pixel)) + 1] = srcG;
                previousName[(nextLog + (3 * pixel)) + 2] = srcB;
            }
        }

        /// <summary>
        /// Opaque gray destination, one byte per pixel, fed by a source of two bytes per pixel,
        /// gray then alpha. srcA is fixed at 255, so the single channel goes through the reduced
        /// multiply Sc*Dc + Dc*(255-Sa).
        /// </summary>
        internal override void CopyFunction(byte[] previousName, int nextLog, int versionList, byte[] lockAvailable, int lockInstance, byte[] rootValues, int outputLength)
        {
            byte srcA = 0xff;
            byte srcR;
            byte backGray;
            byte colorAlpha;
            byte colorGray;
            byte premulGray;

            for (int pixel = 0; pixel < versionList; pixel++)
            {
                if (rootValues[outputLength + pixel] == 0)
                {
                    continue;
                }
                colorGray = lockAvailable[lockInstance + (2 * pixel)];
                colorAlpha = lockAvailable[(lockInstance + (2 * pixel)) + 1];
                if (rootValues[outputLength + pixel] < 0xff)
                {
                    colorAlpha = (byte)(((colorAlpha * rootValues[outputLength + pixel]) + 0xff) >> 8);
                }
                if (colorAlpha == 0)
                {
                    continue;
                }
                // Gray 200 at alpha 128 premultiplies to 100. Over a destination gray of 100 that
                // gives (10000 + 0 + 100*127 + 255) >> 8 = 89.
                premulGray = (byte)(((colorGray * colorAlpha) + 0xff) >> 8);
                srcR = previousName[nextLog + pixel];
                backGray = srcR;
                byte invColorAlpha = (byte)(0xff - colorAlpha);
                byte invSrcAlpha = (byte)(0xff - srcA);
                srcR = (byte)(((((premulGray * backGray) + (premulGray * invSrcAlpha)) + (backGray * invColorAlpha)) + 0xff) >> 8);
                previousName[nextLog + pixel] = srcR;
            }
        }

        /// <summary>
        /// Packed gray overload. Gray is the low byte of lockAvailable and alpha the byte above it;
        /// higher bytes are not read. The mask is lockInstance from offset rootValues.
        /// </summary>
        internal override void CopyFunction(byte[] previousName, int nextLog, int versionList, int lockAvailable, byte[] lockInstance, int rootValues)
        {
            byte srcA = 0xff;
            byte srcR;
            byte backGray;
            byte colorAlpha;
            byte colorGray = (byte)(lockAvailable & 0xff);
            byte premulGray;

            for (int pixel = 0; pixel < versionList; pixel++)
            {
                if (lockInstance[rootValues + pixel] == 0)
                {
                    continue;
                }
                // Alpha is read from bits 8 to 15 here, not from the top byte as in the
                // four-channel colours.
                colorAlpha = (byte)((lockAvailable >> 8) & 0xff);
                if (lockInstance[rootValues + pixel] < 0xff)
                {
                    colorAlpha = (byte)(((colorAlpha * lockInstance[rootValues + pixel]) + 0xff) >> 8);
                }
                if (colorAlpha == 0)
                {
                    continue;
                }
                premulGray = (byte)(((colorGray * colorAlpha) + 0xff) >> 8);
                srcR = previousName[nextLog + pixel];
                backGray = srcR;
                byte invColorAlpha = (byte)(0xff - colorAlpha);
                byte invSrcAlpha = (byte)(0xff - srcA);
                srcR = (byte)(((((premulGray * backGray) + (premulGray * invSrcAlpha)) + (backGray * invColorAlpha)) + 0xff) >> 8);
                previousName[nextLog + pixel] = srcR;
            }
        }

        /// <summary>
        /// Gray-plus-alpha destination, two bytes per pixel like the source. There is no
        /// empty-destination shortcut. With alpha 0, backGray is 0 and invSrcAlpha is 255, so gray
        /// 200 at alpha 255 over an empty pixel yields (200*255 + 255) &gt;&gt; 8 = 200 and alpha
        /// 255 + 0 - 0 = 255.
        /// </summary>
        internal override void ReplacePartition(byte[] previousName, int nextLog, int versionList, byte[] lockAvailable, int lockInstance, byte[] rootValues, int outputLength)
        {
            byte srcA, srcR;
            byte backGray;
            byte colorAlpha;
            byte colorGray;
            byte premulGray;

            for (int pixel = 0; pixel < versionList; pixel++)
            {
                if (rootValues[outputLength + pixel] == 0)
                {
                    continue;
                }
                colorGray = lockAvailable[lockInstance + (2 * pixel)];
                colorAlpha = lockAvailable[(lockInstance + (2 * pixel)) + 1];
                if (rootValues[outputLength + pixel] < 0xff)
                {
                    colorAlpha = (byte)(((colorAlpha * rootValues[outputLength + pixel]) + 0xff) >> 8);
                }
                if (colorAlpha == 0)
                {
                    continue;
                }
                premulGray = (byte)(((colorGray * colorAlpha) + 0xff) >> 8);
                srcR = previousName[nextLog + (2 * pixel)];
                srcA = previousName[(nextLog + (2 * pixel)) + 1];
                // The destination gray is premultiplied by its own alpha so it is on the same
                // scale as premulGray.
                backGray = (byte)(((srcR * srcA) + 0xff) >> 8);
                byte invColorAlpha = (byte)(0xff - colorAlpha);
                byte invSrcAlpha = (byte)(0xff - srcA);
                srcR = (byte)(((((premulGray * backGray) + (premulGray * invSrcAlpha)) + (backGray * invColorAlpha)) + 0xff) >> 8);
                // Alpha union Sa + Da - Sa*Da/255. Gray and alpha are then written as a pair at
                // offset + 2*pixel.
                srcA = (byte)(colorAlpha + srcA - (((colorAlpha * srcA) + 0xff) >> 8));
                previousName[nextLog + (2 * pixel)] = srcR;
                previousName[(nextLog + (2 * pixel)) + 1] = srcA;
            }
        }

        /// <summary>
        /// Packed gray overload for gray-plus-alpha destinations. Gray comes from the low byte of
        /// lockAvailable, alpha from the next byte, and the mask from lockInstance starting at
        /// rootValues.
        /// </summary>
        internal override void ReplacePartition(byte[] previousName, int nextLog, int versionList, int lockAvailable, byte[] lockInstance, int rootValues)
        {
            byte srcA, srcR;
            byte backGray;
            byte colorAlpha;
            byte colorGray = (byte)(lockAvailable & 0xff);
            byte premulGray;

            for (int pixel = 0; pixel < versionList; pixel++)
            {
                if (lockInstance[rootValues + pixel] == 0)
                {
                    continue;
                }
                // Reloaded each pixel because coverage overwrites colorAlpha in place.
                colorAlpha = (byte)((lockAvailable >> 8) & 0xff);
                if (lockInstance[rootValues + pixel] < 0xff)
                {
                    colorAlpha = (byte)(((colorAlpha * lockInstance[rootValues + pixel]) + 0xff) >> 8);
                }
                if (colorAlpha == 0)
                {
                    continue;
                }
                premulGray = (byte)(((colorGray * colorAlpha) + 0xff) >> 8);
                srcR = previousName[nextLog + (2 * pixel)];
                srcA = previousName[(nextLog + (2 * pixel)) + 1];
                backGray = (byte)(((srcR * srcA) + 0xff) >> 8);
                byte invColorAlpha = (byte)(0xff - colorAlpha);
                byte invSrcAlpha = (byte)(0xff - srcA);
                srcR = (byte)(((((premulGray * backGray) + (premulGray * invSrcAlpha)) + (backGray * invColorAlpha)) + 0xff) >> 8);
                srcA = (byte)(colorAlpha + srcA - (((colorAlpha * srcA) + 0xff) >> 8));
                previousName[nextLog + (2 * pixel)] = srcR;
                previousName[(nextLog + (2 * pixel)) + 1] = srcA;
            }
        }
    }
}
