/*
 * Blends source pixels into a destination run with an overlay blend, and weights each pixel by a
 * byte from a coverage mask. Each operation has two overloads. One reads a source run alongside
 * the destination; the other applies one packed colour to every pixel and passes the mask array
 * and offset in different parameter positions. InsertAssistant handles four-channel pixels,
 * EnableControl opaque three-byte RGB and CopyFunction opaque one-byte gray. No state is kept:
 * each method rewrites the destination in place and picks a dark or light formula per channel by
 * comparing twice the destination channel with its alpha.
 */
namespace SeldaZo
{
    internal class VectorTable : TemplateInvoker
    {
        public VectorTable() { }

        /// <summary>
        /// Overlay of per-pixel packed source ints onto packed destination ints. lockInstance and
        /// outputLength are the start offsets into lockAvailable and into the mask rootValues. Both
        /// sides are premultiplied before the per-channel branch, and alpha combines as Sa + Da -
        /// Sa*Da/255.
        /// </summary>
        internal override void InsertAssistant(int[] previousName, int nextLog, int versionList, int[] lockAvailable, int lockInstance, byte[] rootValues, int outputLength)
        {
            byte backAlpha, backRed, backGreen, backBlue, backPremulRed, backPremulGreen, backPremulBlue;
            byte colorAlpha, colorRed, colorGreen, colorBlue, premulRed, premulGreen, premulBlue;
            int pixel;
            for (pixel = 0; pixel < versionList; pixel++)
            {
                // Zero coverage leaves the pixel untouched and skips all work for it.
                if (rootValues[outputLength + pixel] == 0)
                {
                    continue;
                }
                // Masking after the shift keeps one byte even when an alpha of 128 or more has
                // made the int negative.
                colorAlpha = (byte)((lockAvailable[lockInstance + pixel] >> 0x18) & 0xff);
                colorRed = (byte)((lockAvailable[lockInstance + pixel] >> 0x10) & 0xff);
                colorGreen = (byte)((lockAvailable[lockInstance + pixel] >> 8) & 0xff);
                colorBlue = (byte)(lockAvailable[lockInstance + pixel] & 0xff);
                // Only alpha is scaled here; the colour feels coverage through the premultiply
                // that follows. Alpha 255 at coverage 64 gives (16320 + 255) >> 8 = 64.
                if (rootValues[outputLength + pixel] < 0xff)
                {
                    colorAlpha = (byte)(((colorAlpha * rootValues[outputLength + pixel]) + 0xff) >> 8);
                }
                // Fully transparent after scaling, so the pixel cannot change and is skipped.
                if (colorAlpha == 0)
                {
                    continue;
                }
                premulRed = (byte)(((colorRed * colorAlpha) + 0xff) >> 8);
                premulGreen = (byte)(((colorGreen * colorAlpha) + 0xff) >> 8);
                premulBlue = (byte)(((colorBlue * colorAlpha) + 0xff) >> 8);
                // No shortcut exists for an empty destination. With backAlpha 0 every backPremul
                // is 0 and the test 0 < 0 fails. The light branch then reduces to (Sc*255 + 255)
                // >> 8, which is Sc, so the pixel receives the premultiplied source with the
                // source's alpha.
                backAlpha = (byte)((previousName[nextLog + pixel] >> 0x18) & 0xff);
                backRed = (byte)((previousName[nextLog + pixel] >> 0x10) & 0xff);
                backGreen = (byte)((previousName[nextLog + pixel] >> 8) & 0xff);
                backBlue = (byte)(previousName[nextLog + pixel] & 0xff);
                // Premultiplying first places the dark/light split below at half of the
                // destination's own alpha rather than at a fixed 128.
                backPremulRed = (byte)(((backRed * backAlpha) + 0xff) >> 8);
                backPremulGreen = (byte)(((backGreen * backAlpha) + 0xff) >> 8);
                backPremulBlue = (byte)(((backBlue * backAlpha) + 0xff) >> 8);
                // The complements of both alphas weight the parts of each layer that the other
                // does not cover.
                byte invBackAlpha = (byte)(0xff - backAlpha);
                byte invColorAlpha = (byte)(0xff - colorAlpha);
                // If 2*Dc < Da (the dark half) the result is 2*Sc*Dc plus the uncovered terms.
                // Otherwise it is the screen form Sc(1+Da) + Dc(1+Sa) - 2*Sc*Dc - Sa*Da. The test
                // and the formulas both use premultiplied values. The cast keeps only the low
                // byte of each sum.
                backRed = (byte)((((backPremulRed * 2) < backAlpha) ? ((premulRed * 2) * backPremulRed) + (premulRed * invBackAlpha) + (backPremulRed * invColorAlpha) : (premulRed * (0xff + backAlpha)) + (backPremulRed * (0xff + colorAlpha)) - ((backPremulRed * 2) * premulRed) - (backAlpha * colorAlpha) + 0xff) >> 8);
                // The + 0xff sits inside the ternary's second operand, so only the light branch is
                // rounded; the dark one is truncated by the shift. Opaque Dc 100 under opaque Sc
                // 100 tests 200 < 255 and gives (2*100*100) >> 8 = 78.
                backGreen = (byte)((((backPremulGreen * 2) < backAlpha) ? ((premulGreen * 2) * backPremulGreen) + (premulGreen * invBackAlpha) + (backPremulGreen * invColorAlpha) : (premulGreen * (0xff + backAlpha)) + (backPremulGreen * (0xff + colorAlpha)) - ((backPremulGreen * 2) * premulGreen) - (backAlpha * colorAlpha) + 0xff) >> 8);
                backBlue = (byte)((((backPremulBlue * 2) < backAlpha) ? ((premulBlue * 2) * backPremulBlue) + (premulBlue * invBackAlpha) + (backPremulBlue * invColorAlpha) : (premulBlue * (0xff + backAlpha)) + (backPremulBlue * (0xff + colorAlpha)) - ((backPremulBlue * 2) * premulBlue) - (backAlpha * colorAlpha) + 0xff) >> 8);
                // Same alpha union as the other blends. A source alpha of 255 gives 255 + Da - Da
                // = 255 whatever the destination alpha.
                backAlpha = (byte)(colorAlpha + backAlpha - (((colorAlpha * backAlpha) + 0xff) >> 8));
                // Repacked in the read layout; an alpha of 128 or more sets the sign bit.
                previousName[nextLog + pixel] = ((((backAlpha << 0x18) + (backRed << 0x10)) + (backGreen << 8)) + backBlue);
            }
        }

        /// <summary>
        /// Packed-colour overload. lockAvailable is the colour for every pixel, and the mask is
        /// lockInstance starting at rootValues. All four channels are unpacked inside the loop, so
        /// nothing carries over between pixels.
        /// </summary>
        internal override void InsertAssistant(int[] previousName, int nextLog, int versionList, int lockAvailable, byte[] lockInstance, int rootValues)
        {
            byte backAlpha, backRed, backGreen, backBlue, backPremulRed, backPremulGreen, backPremulBlue;
            byte colorAlpha, colorRed, colorGreen, colorBlue, premulRed, premulGreen, premulBlue;
            int pixel;
            for (pixel = 0; pixel < versionList; pixel++)
            {
                if (lockInstance[rootValues + pixel] == 0)
                {
                    continue;
                }
                colorAlpha = (byte)((lockAvailable >> 0x18) & 0xff);
                colorRed = (byte)((lockAvailable >> 0x10) & 0xff);
                colorGreen = (byte)((lockAvailable >> 8) & 0xff);
                colorBlue = (byte)(lockAvailable & 0xff);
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
                backAlpha = (byte)((previousName[nextLog + pixel] >> 0x18) & 0xff);
                backRed = (byte)((previousName[nextLog + pixel] >> 0x10) & 0xff);
                backGreen = (byte)((previousName[nextLog + pixel] >> 8) & 0xff);
                backBlue = (byte)(previousName[nextLog + pixel] & 0xff);
                backPremulRed = (byte)(((backRed * backAlpha) + 0xff) >> 8);
                backPremulGreen = (byte)(((backGreen * backAlpha) + 0xff) >> 8);
                backPremulBlue = (byte)(((backBlue * backAlpha) + 0xff) >> 8);
                byte invBackAlpha = (byte)(0xff - backAlpha);
                byte invColorAlpha = (byte)(0xff - colorAlpha);
                backRed = (byte)((((backPremulRed * 2) < backAlpha) ? ((premulRed * 2) * backPremulRed) + (premulRed * invBackAlpha) + (backPremulRed * invColorAlpha) : (premulRed * (0xff + backAlpha)) + (backPremulRed * (0xff + colorAlpha)) - ((backPremulRed * 2) * premulRed) - (backAlpha * colorAlpha) + 0xff) >> 8);
                backGreen = (byte)((((backPremulGreen * 2) < backAlpha) ? ((premulGreen * 2) * backPremulGreen) + (premulGreen * invBackAlpha) + (backPremulGreen * invColorAlpha) : (premulGreen * (0xff + backAlpha)) + (backPremulGreen * (0xff + colorAlpha)) - ((backPremulGreen * 2) * premulGreen) - (backAlpha * colorAlpha) + 0xff) >> 8);
                backBlue = (byte)((((backPremulBlue * 2) < backAlpha) ? ((premulBlue * 2) * backPremulBlue) + (premulBlue * invBackAlpha) + (backPremulBlue * invColorAlpha) : (premulBlue * (0xff + backAlpha)) + (backPremulBlue * (0xff + colorAlpha)) - ((backPremulBlue * 2) * premulBlue) - (backAlpha * colorAlpha) + 0xff) >> 8);
                backAlpha = (byte)(colorAlpha + backAlpha - (((colorAlpha * backAlpha) + 0xff) >> 8));
                previousName[nextLog + pixel] = ((((backAlpha << 0x18) + (backRed << 0x10)) + (backGreen << 8)) + backBlue);
            }
        }

        /// <summary>
        /// R, G, B, A byte overload. Source and destination use four bytes per pixel with alpha
        /// last, so pixel i begins at offset + 4*i. The mask has one byte per pixel.
        /// </summary>
        internal override void InsertAssistant(byte[] previousName, int nextLog, int versionList, byte[] lockAvailable, int lockInstance, byte[] rootValues, int outputLength)
        {
            byte backAlpha, backRed, backGreen, backBlue, backPremulRed, backPremulGreen, backPremulBlue;
            byte colorAlpha, colorRed, colorGreen, colorBlue, premulRed, premulGreen, premulBlue;
            int pixel;
            for (pixel = 0; pixel < versionList; pixel++)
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
                // The destination pixel is read fully into locals before any of its bytes are
                // overwritten.
                backRed = previousName[nextLog + (4 * pixel)];
                backGreen = previousName[(nextLog + (4 * pixel)) + 1];
                backBlue = previousName[(nextLog + (4 * pixel)) + 2];
                backAlpha = previousName[(nextLog + (4 * pixel)) + 3];
                backPremulRed = (byte)(((backRed * backAlpha) + 0xff) >> 8);
                backPremulGreen = (byte)(((backGreen * backAlpha) + 0xff) >> 8);
                backPremulBlue = (byte)(((backBlue * backAlpha) + 0xff) >> 8);
                byte invBackAlpha = (byte)(0xff - backAlpha);
                byte invColorAlpha = (byte)(0xff - colorAlpha);
                backRed = (byte)((((backPremulRed * 2) < backAlpha) ? ((premulRed * 2) * backPremulRed) + (premulRed * invBackAlpha) + (backPremulRed * invColorAlpha) : (premulRed * (0xff + backAlpha)) + (backPremulRed * (0xff + colorAlpha)) - ((backPremulRed * 2) * premulRed) - (backAlpha * colorAlpha) + 0xff) >> 8);
                backGreen = (byte)((((backPremulGreen * 2) < backAlpha) ? ((premulGreen * 2) * backPremulGreen) + (premulGreen * invBackAlpha) + (backPremulGreen * invColorAlpha) : (premulGreen * (0xff + backAlpha)) + (backPremulGreen * (0xff + colorAlpha)) - ((backPremulGreen * 2) * premulGreen) - (backAlpha * colorAlpha) + 0xff) >> 8);
                backBlue = (byte)((((backPremulBlue * 2) < backAlpha) ? ((premulBlue * 2) * backPremulBlue) + (premulBlue * invBackAlpha) + (backPremulBlue * invColorAlpha) : (premulBlue * (0xff + backAlpha)) + (backPremulBlue * (0xff + colorAlpha)) - ((backPremulBlue * 2) * premulBlue) - (backAlpha * colorAlpha) + 0xff) >> 8);
                backAlpha = (byte)(colorAlpha + backAlpha - (((colorAlpha * backAlpha) + 0xff) >> 8));
                // Written back in R, G, B, A order, preserving the buffer layout.
                previousName[nextLog + (4 * pixel)] = backRed;
                previousName[(nextLog + (4 * pixel)) + 1] = backGreen;
                previousName[(nextLog + (4 * pixel)) + 2] = backBlue;
                previousName[(nextLog + (4 * pixel)) + 3] = backAlpha;
            }
        }

        /// <summary>
        /// Packed-colour overload for R, G, B, A bytes. Alpha comes from the top byte of the int
        /// but is stored as the fourth byte of each destination pixel; the mask is lockInstance
        /// from rootValues.
        /// </summary>
        internal override void InsertAssistant(byte[] previousName, int nextLog, int versionList, int lockAvailable, byte[] lockInstance, int rootValues)
        {
            byte backAlpha, backRed, backGreen, backBlue, backPremulRed, backPremulGreen, backPremulBlue;
            byte colorAlpha, colorRed, colorGreen, colorBlue, premulRed, premulGreen, premulBlue;
            int pixel;
            for (pixel = 0; pixel < versionList; pixel++)
            {
                if (lockInstance[rootValues + pixel] == 0)
                {
                    continue;
                }
                colorAlpha = (byte)((lockAvailable >> 0x18) & 0xff);
                colorRed = (byte)((lockAvailable >> 0x10) & 0xff);
                colorGreen = (byte)((lockAvailable >> 8) & 0xff);
                colorBlue = (byte)(lockAvailable & 0xff);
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
                backRed = previousName[nextLog + (4 * pixel)];
                backGreen = previousName[(nextLog + (4 * pixel)) + 1];
                backBlue = previousName[(nextLog + (4 * pixel)) + 2];
                backAlpha = previousName[(nextLog + (4 * pixel)) + 3];
                backPremulRed = (byte)(((backRed * backAlpha) + 0xff) >> 8);
                backPremulGreen = (byte)(((backGreen * backAlpha) + 0xff) >> 8);
                backPremulBlue = (byte)(((backBlue * backAlpha) + 0xff) >> 8);
                byte invBackAlpha = (byte)(0xff - backAlpha);
                byte invColorAlpha = (byte)(0xff - colorAlpha);
                backRed = (byte)((((backPremulRed * 2) < backAlpha) ? ((premulRed * 2) * backPremulRed) + (premulRed * invBackAlpha) + (backPremulRed * invColorAlpha) : (premulRed * (0xff + backAlpha)) + (backPremulRed * (0xff + colorAlpha)) - ((backPremulRed * 2) * premulRed) - (backAlpha * colorAlpha) + 0xff) >> 8);
                backGreen = (byte)((((backPremulGreen * 2) < backAlpha) ? ((premulGreen * 2) * backPremulGreen) + (premulGreen * invBackAlpha) + (backPremulGreen * invColorAlpha) : (premulGreen * (0xff + backAlpha)) + (backPremulGreen * (0xff + colorAlpha)) - ((backPremulGreen * 2) * premulGreen) - (backAlpha * colorAlpha) + 0xff) >> 8);
                backBlue = (byte)((((backPremulBlue * 2) < backAlpha) ? ((premulBlue * 2) * backPremulBlue) + (premulBlue * invBackAlpha) + (backPremulBlue * invColorAlpha) : (premulBlue * (0xff + backAlpha)) + (backPremulBlue * (0xff + colorAlpha)) - ((backPremulBlue * 2) * premulBlue) - (backAlpha * colorAlpha) + 0xff) >> 8);
                backAlpha = (byte)(colorAlpha + backAlpha - (((colorAlpha * backAlpha) + 0xff) >> 8));
                previousName[nextLog + (4 * pixel)] = backRed;
                previousName[(nextLog + (4 * pixel)) + 1] = backGreen;
                previousName[(nextLog + (4 * pixel)) + 2] = backBlue;
                previousName[(nextLog + (4 * pixel)) + 3] = backAlpha;
            }
        }

        /// <summary>
        /// Overlay blend into a 3-byte opaque RGB destination. Unlike the multiply set, coverage
        /// scales the source colour channels as well as alpha, after the source colour is
        /// premultiplied by its own alpha.
        /// </summary>
        internal override void EnableControl(byte[] previousName, int nextLog, int versionList, byte[] lockAvailable, int lockInstance, byte[] rootValues, int outputLength)
        {
            // The destination has no alpha byte, so backAlpha is fixed at 255. invBackAlpha
            // becomes 0, and the dark test reduces to 2*Dc < 255, that is Dc of 127 or less.
            byte backAlpha = 0xff;
            byte backRed, backGreen, backBlue;
            byte colorAlpha, colorRed;
            byte colorGreen, colorBlue;
            int pixel;
            for (pixel = 0; pixel < versionList; pixel++)
            {
                if (rootValues[outputLength + pixel] == 0)
                {
                    continue;
                }
                colorRed = lockAvailable[lockInstance + (4 * pixel)];
                colorGreen = lockAvailable[(lockInstance + (4 * pixel)) + 1];
                colorBlue = lockAvailable[(lockInstance + (4 * pixel)) + 2];
                colorAlpha = lockAvailable[(lockInstance + (4 * pixel)) + 3];
                // Premultiplying first means the coverage scaling below applies to colour and
                // alpha alike, keeping the colour premultiplied by the reduced alpha.
                colorRed = (byte)(((colorRed * colorAlpha) + 0xff) >> 8);
                colorGreen = (byte)(((colorGreen * colorAlpha) + 0xff) >> 8);
                colorBlue = (byte)(((colorBlue * colorAlpha) + 0xff) >> 8);
                // Full coverage would return every value unchanged, so the four multiplications
                // are skipped.
                if (rootValues[outputLength + pixel] < 0xff)
                {
                    colorRed = (byte)(((colorRed * rootValues[outputLength + pixel]) + 0xff) >> 8);
                    colorGreen = (byte)(((colorGreen * rootValues[outputLength + pixel]) + 0xff) >> 8);
                    colorBlue = (byte)(((colorBlue * rootValues[outputLength + pixel]) + 0xff) >> 8);
                    colorAlpha = (byte)(((colorAlpha * rootValues[outputLength + pixel]) + 0xff) >> 8);
                }
                // Transparent after coverage, so the pixel is skipped.
                if (colorAlpha == 0)
                {
                    continue;
                }
                // Opaque destination bytes already equal their premultiplied values, so they are
                // used directly.
                backRed = previousName[nextLog + (3 * pixel)];
                backGreen = previousName[(nextLog + (3 * pixel)) + 1];
                backBlue = previousName[(nextLog + (3 * pixel)) + 2];
                byte invBackAlpha = (byte)(0xff - backAlpha);
                byte invColorAlpha = (byte)(0xff - colorAlpha);
                // Sa*Da is shared by the three channels, so it is computed once per pixel.
                int alphaProduct = colorAlpha * backAlpha;
                // The light branch writes the screen form with complements, Sa*Da -
                // 2*(Da-Dc)*(Sa-Sc), plus the uncovered terms, and only it adds 0xff before the
                // shift. Opaque white over 200 gives 65025 - 0 + 0 + 0 + 255 = 65280, shifted to
                // 255. Opaque Sc 100 over Dc 100 takes the dark branch and gives 20000 >> 8 = 78.
                backRed = (byte)((((backRed * 2) < backAlpha) ? ((colorRed * 2) * backRed) + (colorRed * invBackAlpha) + (backRed * invColorAlpha) : alphaProduct - ((2 * (backAlpha - backRed)) * (colorAlpha - colorRed)) + (colorRed * invBackAlpha) + (backRed * invColorAlpha) + 0xff) >> 8);
                backGreen = (byte)((((backGreen * 2) < backAlpha) ? ((colorGreen * 2) * backGreen) + (colorGreen * invBackAlpha) + (backGreen * invColorAlpha) : alphaProduct - ((2 * (backAlpha - backGreen)) * (colorAlpha - colorGreen)) + (colorGreen * invBackAlpha) + (backGreen * invColorAlpha) + 0xff) >> 8);
                backBlue = (byte)((((backBlue * 2) < backAlpha) ? ((colorBlue * 2) * backBlue) + (colorBlue * invBackAlpha) + (backBlue * invColorAlpha) : alphaProduct - ((2 * (backAlpha - backBlue)) * (colorAlpha - colorBlue)) + (colorBlue * invBackAlpha) + (backBlue * invColorAlpha) + 0xff) >> 8);
                // Three bytes are written; there is no alpha to store.
                previousName[nextLog + (3 * pixel)] = backRed;
                previousName[(nextLog + (3 * pixel)) + 1] = backGreen;
                previousName[(nextLog + (3 * pixel)) + 2] = backBlue;
            }
        }

        /// <summary>
        /// Packed-colour overload for three-byte RGB. The colour is unpacked and premultiplied
        /// inside the loop, and the mask is lockInstance from offset rootValues.
        /// </summary>
        internal override void EnableControl(byte[] previousName, int nextLog, int versionList, int lockAvailable, byte[] lockInstance, int rootValues)
        {
            byte backAlpha = 0xff;
            byte backRed, backGreen, backBlue;
            byte colorAlpha, colorRed, colorGreen, colorBlue;
            int pixel;
            for (pixel = 0; pixel < versionList; pixel++)
            {
                if (lockInstance[rootValues + pixel] == 0)
                {
                    continue;
                }
                colorAlpha = (byte)((lockAvailable >> 0x18) & 0xff);
                colorRed = (byte)((lockAvailable >> 0x10) & 0xff);
                colorGreen = (byte)((lockAvailable >> 8) & 0xff);
                colorBlue = (byte)(lockAvailable & 0xff);
                // Premultiplied before the coverage step, the same order as in the per-pixel
                // overload.
                colorRed = (byte)(((colorRed * colorAlpha) + 0xff) >> 8);
                colorGreen = (byte)(((colorGreen * colorAlpha) + 0xff) >> 8);
                colorBlue = (byte)(((colorBlue * colorAlpha) + 0xff) >> 8);
                if (lockInstance[rootValues + pixel] < 0xff)
                {
                    colorRed = (byte)(((colorRed * lockInstance[rootValues + pixel]) + 0xff) >> 8);
                    colorGreen = (byte)(((colorGreen * lockInstance[rootValues + pixel]) + 0xff) >> 8);
                    colorBlue = (byte)(((colorBlue * lockInstance[rootValues + pixel]) + 0xff) >> 8);
                    colorAlpha = (byte)(((colorAlpha * lockInstance[rootValues + pixel]) + 0xff) >> 8);
                }
                if (colorAlpha == 0)
                {
                    continue;
                }
                backRed = previousName[nextLog + (3 * pixel)];
                backGreen = previousName[(nextLog + (3 * pixel)) + 1];
                backBlue = previousName[(nextLog + (3 * pixel)) + 2];
                byte invBackAlpha = (byte)(0xff - backAlpha);
                byte invColorAlpha = (byte)(0xff - colorAlpha);
                int alphaProduct = colorAlpha * backAlpha;
                backRed = (byte)((((backRed * 2) < backAlpha) ? ((colorRed * 2) * backRed) + (colorRed * invBackAlpha) + (backRed * invColorAlpha) : alphaProduct - ((2 * (backAlpha - backRed)) * (colorAlpha - colorRed)) + (colorRed * invBackAlpha) + (backRed * invColorAlpha) + 0xff) >> 8);
                backGreen = (byte)((((backGreen * 2) < backAlpha) ? ((colorGreen * 2) * backGreen) + (colorGreen * invBackAlpha) + (backGreen * invColorAlpha) : alphaProduct - ((2 * (backAlpha - backGreen)) * (colorAlpha - colorGreen)) + (colorGreen * invBackAlpha) + (backGreen * invColorAlpha) + 0xff) >> 8);
                backBlue = (byte)((((backBlue * 2) < backAlpha) ? ((colorBlue * 2) * backBlue) + (colorBlue * invBackAlpha) + (backBlue * invColorAlpha) : alphaProduct - ((2 * (backAlpha - backBlue)) * (colorAlpha - colorBlue)) + (colorBlue * invBackAlpha) + (backBlue * invColorAlpha) + 0xff) >> 8);
                previousName[nextLog + (3 * pixel)] = backRed;
                previousName[(nextLog + (3 * pixel)) + 1] = backGreen;
                previousName[(nextLog + (3 * pixel)) + 2] = backBlue;
            }
        }

        /// <summary>
        /// Gray overlay. The source is two bytes per pixel, gray then alpha, and the destination
        /// one opaque gray byte. The single channel follows the same formula as EnableControl, with
        /// backAlpha 255.
        /// </summary>
        internal override void CopyFunction(byte[] previousName, int nextLog, int versionList, byte[] lockAvailable, int lockInstance, byte[] rootValues, int outputLength)
        {
            byte backAlpha = 0xff;
            byte backGray;
            byte colorAlpha, colorGray;
            int pixel;
            for (pixel = 0; pixel < versionList; pixel++)
            {
                if (rootValues[outputLength + pixel] == 0)
                {
                    continue;
                }
                colorGray = lockAvailable[lockInstance + (2 * pixel)];
                colorAlpha = lockAvailable[(lockInstance + (2 * pixel)) + 1];
                // Gray 200 at alpha 128 premultiplies to (25600 + 255) >> 8 = 100 before coverage
                // is applied.
                colorGray = (byte)(((colorGray * colorAlpha) + 0xff) >> 8);
                if (rootValues[outputLength + pixel] < 0xff)
                {
                    colorGray = (byte)(((colorGray * rootValues[outputLength + pixel]) + 0xff) >> 8);
                    colorAlpha = (byte)(((colorAlpha * rootValues[outputLength + pixel]) + 0xff) >> 8);
                }
                if (colorAlpha == 0)
                {
                    continue;
                }
                backGray = previousName[nextLog + pixel];
                byte invBackAlpha = (byte)(0xff - backAlpha);
                byte invColorAlpha = (byte)(0xff - colorAlpha);
                int alphaProduct = colorAlpha * backAlpha;
                // Destination gray 100 under a source premultiplied to 100 at alpha 128 tests 200
                // < 255. It takes the dark branch: (20000 + 0 + 100*127) >> 8 = 32700 >> 8 = 127.
                backGray = (byte)((((backGray * 2) < backAlpha) ? ((colorGray * 2) * backGray) + (colorGray * invBackAlpha) + (backGray * invColorAlpha) : alphaProduct - ((2 * (backAlpha - backGray)) * (colorAlpha - colorGray)) + (colorGray * invBackAlpha) + (backGray * invColorAlpha) + 0xff) >> 8);
                previousName[nextLog + pixel] = backGray;
            }
        }

        /// <summary>
        /// Packed gray overload. Gray is the low byte of lockAvailable and alpha the next byte,
        /// with the mask read from lockInstance starting at rootValues.
        /// </summary>
        internal override void CopyFunction(byte[] previousName, int nextLog, int versionList, int lockAvailable, byte[] lockInstance, int rootValues)
        {
            byte backAlpha = 0xff;
            byte backGray;
            byte colorAlpha, colorGray;
            int pixel;
            for (pixel = 0; pixel < versionList; pixel++)
            {
                if (lockInstance[rootValues + pixel] == 0)
                {
                    continue;
                }
                // Alpha comes from bits 8 to 15, not the top byte, and is reloaded each pixel
                // because coverage rescales it.
                colorAlpha = (byte)((lockAvailable >> 8) & 0xff);
                colorGray = (byte)(lockAvailable & 0xff);
                colorGray = (byte)(((colorGray * colorAlpha) + 0xff) >> 8);
                if (lockInstance[rootValues + pixel] < 0xff)
                {
                    colorGray = (byte)(((colorGray * lockInstance[rootValues + pixel]) + 0xff) >> 8);
                    colorAlpha = (byte)(((colorAlpha * lockInstance[rootValues + pixel]) + 0xff) >> 8);
                }
                if (colorAlpha == 0)
                {
                    continue;
                }
                backGray = previousName[nextLog + pixel];
                byte invBackAlpha = (byte)(0xff - backAlpha);
                byte invColorAlpha = (byte)(0xff - colorAlpha);
                int alphaProduct = colorAlpha * backAlpha;
                backGray = (byte)((((backGray * 2) < backAlpha) ? ((colorGray * 2) * backGray) + (colorGray * invBackAlpha) + (backGray * invColorAlpha) : alphaProduct - ((2 * (backAlpha - backGray)) * (colorAlpha - colorGray)) + (colorGray * invBackAlpha) + (backGray * invColorAlpha) + 0xff) >> 8);
                previousName[nextLog + pixel] = backGray;
            }
        }
    }
}
