/*
 * Blends source pixels into a destination buffer in place, channel by channel, with a two-branch
 * integer formula that has the form of the premultiplied colour-dodge equation in 0–255 units.
 * Each overload walks keywordsEnabled pixels from its start offsets and reads one coverage byte
 * per pixel. A coverage of 0 leaves the pixel untouched, a coverage below 255 scales only the
 * source alpha, and a source alpha that ends at 0 also leaves the pixel untouched. The overloads
 * differ in buffer layout (packed 32-bit ints, four bytes, three bytes over an opaque backdrop, or
 * one byte) and in whether the source is an array or one int colour used for every pixel. No state
 * is carried between pixels or between calls.
 */
namespace MivaFen.Render.Uwp
{
    /// <summary>
    /// The class adds no fields and the constructor does nothing, so each result depends only on
    /// the arguments passed to the overload.
    /// </summary>
    internal class DirectoryAttribute : ActivatorEditor
    {
        public DirectoryAttribute()
        {
        }

        /// <summary>
        /// Source and destination are both packed ints with alpha in bits 24–31, red in 16–23,
        /// green in 8–15 and blue in 0–7. Pixel step is read from addressList[nameInstance + step]
        /// and its coverage from timerHandle[currentGenerator + step], and the result replaces
        /// logCollection[childUrl + step]. Callers must size all three arrays so these indices stay
        /// in range for every step below keywordsEnabled.
        /// </summary>
        internal override void ExtractDirectory(int[] logCollection, int childUrl, int keywordsEnabled, int[] addressList, int nameInstance, byte[] timerHandle, int currentGenerator)
        {
            byte backgroundA, backgroundR, backgroundG, backgroundB;
            byte foregroundA, foregroundR, foregroundG, foregroundB;

            // A keywordsEnabled of zero or less skips the loop and leaves the destination
            // unchanged.
            for (int step = 0; step < keywordsEnabled; step++)
            {
                // Zero coverage means this pixel is not touched at all, so the destination keeps
                // its old value exactly rather than being blended with a transparent source.
                if (timerHandle[currentGenerator + step] == 0) continue;

                // The 0xFF mask after each shift keeps a single byte, so a negative packed int
                // (alpha 128 or more) still unpacks to the right channel values.
                foregroundA = (byte)((addressList[nameInstance + step] >> 24) & 0xFF);
                foregroundR = (byte)((addressList[nameInstance + step] >> 16) & 0xFF);
                foregroundG = (byte)((addressList[nameInstance + step] >> 8) & 0xFF);
                foregroundB = (byte)((addressList[nameInstance + step]) & 0xFF);

                // Only alpha is scaled here; red, green and blue keep their full values. The +255
                // rounds up, so any nonzero alpha with nonzero coverage stays at least 1: alpha
                // 200 at coverage 128 gives (25600 + 255) >> 8 = 100, and alpha 1 at coverage 1
                // gives 256 >> 8 = 1. Full coverage 255 skips the multiply entirely.
                if (timerHandle[currentGenerator + step] < 255)
                {
                    foregroundA = (byte)((foregroundA * timerHandle[currentGenerator + step] + 255) >> 8);
                }

                // Because of the rounding above, only a source alpha that was already 0 reaches
                // this skip. It also keeps foregroundA nonzero for the division by it in the
                // channel formula.
                if (foregroundA == 0x00)
                {
                    continue;
                }

                // Destination channels are unpacked with the same masks; backgroundA feeds both
                // the channel products and the alpha union further down.
                backgroundA = (byte)((logCollection[childUrl + step] >> 24) & 0xFF);
                backgroundR = (byte)((logCollection[childUrl + step] >> 16) & 0xFF);
                backgroundG = (byte)((logCollection[childUrl + step] >> 8) & 0xFF);
                backgroundB = (byte)(logCollection[childUrl + step] & 0xFF);

                // Complements of the two alphas, each 0–255; they weight the part of each layer
                // that the other one does not cover.
                byte invertAlpha = (byte)(255 - backgroundA);
                byte invertForegroundAlpha = (byte)(255 - foregroundA);

                // S·Ba for each channel. Together with D·Sa below, it forms the left side of the
                // branch test. Every product is at most 255·255 = 65025, so nothing here comes
                // near the int range.
                int foregroundTimesAlpha = foregroundR * backgroundA;
                int foregroundTimesAlpha1 = foregroundG * backgroundA;
                int foregroundTimesAlpha2 = foregroundB * backgroundA;

                int backgroundTimesAlpha = backgroundR * foregroundA;
                int backgroundTimesAlpha1 = backgroundG * foregroundA;
                int backgroundTimesAlpha2 = backgroundB * foregroundA;

                // Sa·Ba, which is both the threshold of the branch test and the base value of the
                // saturated branch.
                int alpha = foregroundA * backgroundA;

                // When D·Sa + S·Ba reaches Sa·Ba, the channel saturates to (Sa·Ba + S·(255−Ba) +
                // D·(255−Sa) + 255) >> 8; since + binds tighter than >>, the whole sum is shifted.
                // With both alphas 255, S 100 and D 200: 51000 + 25500 ≥ 65025, so the result is
                // (65025 + 255) >> 8 = 255. Otherwise D·Sa is divided by 255 − S·256/Sa and the
                // cross terms are added. With S 50 and D 100: 25500 / (255 − 50) = 124, plus 255
                // >> 8 = 0, giving 124.
                backgroundR = (byte)(backgroundTimesAlpha + foregroundTimesAlpha >= alpha ? alpha + foregroundR * invertAlpha + backgroundR * invertForegroundAlpha + 0xFF >> 8 : backgroundTimesAlpha / (255 - (foregroundR << 8 ) / foregroundA) + (foregroundR * invertAlpha + backgroundR * invertForegroundAlpha + 0xFF >> 8) );
                // The divisor cannot reach zero. The divide branch needs D·Sa + S·Ba < Sa·Ba,
                // which is impossible when Ba is 0 and otherwise forces S < Sa. For S ≤ Sa − 1,
                // the quotient (S << 8) / Sa is at most 254, so the divisor is at least 1.
                backgroundG = (byte)(backgroundTimesAlpha1 + foregroundTimesAlpha1 >= alpha ? alpha + foregroundG * invertAlpha + backgroundG * invertForegroundAlpha + 0xFF >> 8 : backgroundTimesAlpha1 / (255 - (foregroundG << 8) / foregroundA) +( foregroundG * invertAlpha + backgroundG * invertForegroundAlpha + 0xFF >> 8));
                // Each channel picks its branch independently, so within one pixel red can
                // saturate while blue takes the divide branch.
                backgroundB = (byte)(backgroundTimesAlpha2 + foregroundTimesAlpha2 >= alpha ? alpha + foregroundB * invertAlpha + backgroundB * invertForegroundAlpha + 0xFF >> 8 : backgroundTimesAlpha2 / (255 - (foregroundB << 8) / foregroundA) + (foregroundB * invertAlpha + backgroundB * invertForegroundAlpha + 0xFF >> 8));

                // Alpha union Sa + Ba − Sa·Ba/255, with the product rounded by +255. Alphas 128
                // and 128 give 256 − ((16384 + 255) >> 8) = 256 − 64 = 192, and two alphas of 255
                // give 510 − 255 = 255.
                backgroundA = (byte)(foregroundA + backgroundA - (foregroundA * backgroundA + 0xFF >> 8));

                // Repacked with + rather than |. Each byte lands in its own bit range, so no
                // carries cross channels, and an alpha of 128 or more simply yields a negative int
                // with the expected bit pattern.
                logCollection[childUrl + step] = (backgroundA << 24) + (backgroundR << 16) + (backgroundG << 8) + backgroundB;
            }
        }

        /// <summary>
        /// Same blend as the overload above, but the source is the single packed colour addressList
        /// applied to every pixel. Only the coverage bytes nameInstance[timerHandle + step] vary
        /// from pixel to pixel.
        /// </summary>
        internal override void ExtractDirectory(int[] logCollection, int childUrl, int keywordsEnabled, int addressList, byte[] nameInstance, int timerHandle)
        {
            byte backgroundA, backgroundR, backgroundG, backgroundB;
            byte foregroundA, foregroundR, foregroundG, foregroundB;

            for (int step = 0; step < keywordsEnabled; step++)
            {
                if (nameInstance[timerHandle + step] == 0) continue;

                // The colour is unpacked again on every step because the coverage scaling below
                // overwrites foregroundA. Hoisting this out of the loop would carry one pixel's
                // scaled alpha into the next.
                foregroundA = (byte)((addressList >> 24) & 0xFF);
                foregroundR = (byte)((addressList >> 16) & 0xFF);
                foregroundG = (byte)((addressList >> 8) & 0xFF);
                foregroundB = (byte)((addressList) & 0xFF);

                if (nameInstance[timerHandle + step] < 255)
                {
                    foregroundA = (byte)((foregroundA * nameInstance[timerHandle + step] + 255) >> 8);
                }

                if (foregroundA == 0x00)
                {
                    continue;
                }

                // The destination is still one packed int per pixel, indexed by childUrl + step.
                backgroundA = (byte)((logCollection[childUrl + step] >> 24) & 0xFF);
                backgroundR = (byte)((logCollection[childUrl + step] >> 16) & 0xFF);
                backgroundG = (byte)((logCollection[childUrl + step] >> 8) & 0xFF);
                backgroundB = (byte)(logCollection[childUrl + step] & 0xFF);

                byte invertAlpha = (byte)(255 - backgroundA);
                byte invertForegroundAlpha = (byte)(255 - foregroundA);

                int foregroundTimesAlpha = foregroundR * backgroundA;
                int foregroundTimesAlpha1 = foregroundG * backgroundA;
                int foregroundTimesAlpha2 = foregroundB * backgroundA;

                int backgroundTimesAlpha = backgroundR * foregroundA;
                int backgroundTimesAlpha1 = backgroundG * foregroundA;
                int backgroundTimesAlpha2 = backgroundB * foregroundA;

                int alpha = foregroundA * backgroundA;

                // Channel blend identical to the per-pixel int overload, including the guarantee
                // that the divisor stays at least 1.
                backgroundR = (byte)(backgroundTimesAlpha + foregroundTimesAlpha >= alpha ? alpha + foregroundR * invertAlpha + backgroundR * invertForegroundAlpha + 0xFF >> 8 : backgroundTimesAlpha / (255 - (foregroundR << 8) / foregroundA) + (foregroundR * invertAlpha + backgroundR * invertForegroundAlpha + 0xFF >> 8));
                backgroundG = (byte)(backgroundTimesAlpha1 + foregroundTimesAlpha1 >= alpha ? alpha + foregroundG * invertAlpha + backgroundG * invertForegroundAlpha + 0xFF >> 8 : backgroundTimesAlpha1 / (255 - (foregroundG << 8) / foregroundA) + (foregroundG * invertAlpha + backgroundG * invertForegroundAlpha + 0xFF >> 8));
                backgroundB = (byte)(backgroundTimesAlpha2 + foregroundTimesAlpha2 >= alpha ? alpha + foregroundB * invertAlpha + backgroundB * invertForegroundAlpha + 0xFF >> 8 : backgroundTimesAlpha2 / (255 - (foregroundB << 8) / foregroundA) + (foregroundB * invertAlpha + backgroundB * invertForegroundAlpha + 0xFF >> 8));

                backgroundA = (byte)(foregroundA + backgroundA - (foregroundA * backgroundA + 0xFF >> 8));

                // Written back as one packed int; pixels skipped by either check keep their
                // previous value.
                logCollection[childUrl + step] = (backgroundA << 24) + (backgroundR << 16) + (backgroundG << 8) + backgroundB;
            }
        }

        /// <summary>
        /// Both buffers hold four bytes per pixel. childUrl and nameInstance are byte offsets, so
        /// pixel step starts at offset + step·4, while coverage stays at one byte per pixel at
        /// timerHandle[currentGenerator + step]. Both layouts keep alpha in byte 3.
        /// </summary>
        internal override void ExtractDirectory(byte[] logCollection, int childUrl, int keywordsEnabled, byte[] addressList, int nameInstance, byte[] timerHandle, int currentGenerator)
        {
            byte backgroundA, backgroundR, backgroundG, backgroundB;
            byte foregroundA, foregroundR, foregroundG, foregroundB;

            for (int step = 0; step < keywordsEnabled; step++)
            {
                if (timerHandle[currentGenerator + step] == 0) continue;

                // Source bytes 0, 1 and 2 go to foregroundR, foregroundG and foregroundB, and byte
                // 3 to foregroundA.
                foregroundA = addressList[nameInstance + step * 4 + 3];
                foregroundR = addressList[nameInstance + step * 4];
                foregroundG = addressList[nameInstance + step * 4 + 1];
                foregroundB = addressList[nameInstance + step * 4 + 2];

                if (timerHandle[currentGenerator + step] < 255)
                {
                    foregroundA = (byte)((foregroundA * timerHandle[currentGenerator + step] + 255) >> 8);
                }

                if (foregroundA == 0x00)
                {
                    continue;
                }

                // Destination bytes 0, 1 and 2 go to backgroundB, backgroundG and backgroundR. As
                // a result, foregroundR and backgroundB both come from byte 0, and foregroundB and
                // backgroundR both come from byte 2.
                backgroundB = logCollection[childUrl + step * 4];
                backgroundG = logCollection[childUrl + step * 4 + 1];
                backgroundR = logCollection[childUrl + step * 4 + 2];
                backgroundA = logCollection[childUrl + step * 4 + 3];

                byte invertAlpha = (byte)(255 - backgroundA);
                byte invertForegroundAlpha = (byte)(255 - foregroundA);

                int foregroundTimesAlpha = foregroundR * backgroundA;
                int foregroundTimesAlpha1 = foregroundG * backgroundA;
                int foregroundTimesAlpha2 = foregroundB * backgroundA;

                // The products pair bytes by position: source byte 0 with destination byte 0
                // (foregroundR with backgroundB), byte 1 with byte 1, and byte 2 with byte 2.
                int backgroundTimesAlpha = backgroundB * foregroundA;
                int backgroundTimesAlpha1 = backgroundG * foregroundA;
                int backgroundTimesAlpha2 = backgroundR * foregroundA;

                int alpha = foregroundA * backgroundA;

                // Same two-branch formula as the int overloads; its result goes back into byte 0,
                // the same position both of its inputs came from.
                backgroundB = (byte)(backgroundTimesAlpha + foregroundTimesAlpha >= alpha ? alpha + foregroundR * invertAlpha + backgroundB * invertForegroundAlpha + 0xFF >> 8 : backgroundTimesAlpha / (255 - (foregroundR << 8) / foregroundA) + (foregroundR * invertAlpha + backgroundB * invertForegroundAlpha + 0xFF >> 8));
                backgroundG = (byte)(backgroundTimesAlpha1 + foregroundTimesAlpha1 >= alpha ? alpha + foregroundG * invertAlpha + backgroundG * invertForegroundAlpha + 0xFF >> 8 : backgroundTimesAlpha1 / (255 - (foregroundG << 8) / foregroundA) + (foregroundG * invertAlpha + backgroundG * invertForegroundAlpha + 0xFF >> 8));
                backgroundR = (byte)(backgroundTimesAlpha2 + foregroundTimesAlpha2 >= alpha ? alpha + foregroundB * invertAlpha + backgroundR * invertForegroundAlpha + 0xFF >> 8 : backgroundTimesAlpha2 / (255 - (foregroundB << 8) / foregroundA) + (foregroundB * invertAlpha + backgroundR * invertForegroundAlpha + 0xFF >> 8));

                // Same alpha union as the int overloads, stored in byte 3.
                backgroundA = (byte)(foregroundA + backgroundA - (foregroundA * backgroundA + 0xFF >> 8));

                // Four separate byte stores. Pixels skipped above keep all four bytes unchanged.
                logCollection[childUrl + step * 4] = backgroundB;
                logCollection[childUrl + step * 4 + 1] = backgroundG;
                logCollection[childUrl + step * 4 + 2] = backgroundR;
                logCollection[childUrl + step * 4 + 3] = backgroundA;
            }
        }

        /// <summary>
        /// One packed colour is blended into every pixel of a four-byte destination. By the
        /// position pairing of the overload above, its bits 16–23 (foregroundR) blend into
        /// destination byte 0 and bits 0–7 (foregroundB) into byte 2.
        /// </summary>
        internal override void ExtractDirectory(byte[] logCollection, int childUrl, int keywordsEnabled, int addressList, byte[] nameInstance, int timerHandle)
        {
            byte backgroundA, backgroundR, backgroundG, backgroundB;
            byte foregroundA, foregroundR, foregroundG, foregroundB;

            for (int step = 0; step < keywordsEnabled; step++)
            {
                if (nameInstance[timerHandle + step] == 0) continue;

                // Unpacked on every step for the same reason as the int single-colour overload:
                // the coverage scaling overwrites foregroundA.
                foregroundA = (byte)((addressList >> 24) & 0xFF);
                foregroundR = (byte)((addressList >> 16) & 0xFF);
                foregroundG = (byte)((addressList >> 8) & 0xFF);
                foregroundB = (byte)((addressList) & 0xFF);

                if (nameInstance[timerHandle + step] < 255)
                {
                    foregroundA = (byte)((foregroundA * nameInstance[timerHandle + step] + 255) >> 8);
                }

                if (foregroundA == 0x00)
                {
                    continue;
                }

                // The destination stride is four bytes, while coverage advances one byte per
                // pixel.
                backgroundB = logCollection[childUrl + step * 4];
                backgroundG = logCollection[childUrl + step * 4 + 1];
                backgroundR = logCollection[childUrl + step * 4 + 2];
                backgroundA = logCollection[childUrl + step * 4 + 3];

                byte invertAlpha = (byte)(255 - backgroundA);
                byte invertForegroundAlpha = (byte)(255 - foregroundA);

                int foregroundTimesAlpha = foregroundR * backgroundA;
                int foregroundTimesAlpha1 = foregroundG * backgroundA;
                int foregroundTimesAlpha2 = foregroundB * backgroundA;

                int backgroundTimesAlpha = backgroundB * foregroundA;
                int backgroundTimesAlpha1 = backgroundG * foregroundA;
                int backgroundTimesAlpha2 = backgroundR * foregroundA;

                int alpha = foregroundA * backgroundA;

                // Shared two-branch formula; the divisor stays at least 1 as shown in the first
                // overload.
                backgroundB = (byte)(backgroundTimesAlpha + foregroundTimesAlpha >= alpha ? alpha + foregroundR * invertAlpha + backgroundB * invertForegroundAlpha + 0xFF >> 8 : backgroundTimesAlpha / (255 - (foregroundR << 8) / foregroundA) + (foregroundR * invertAlpha + backgroundB * invertForegroundAlpha + 0xFF >> 8));
                backgroundG = (byte)(backgroundTimesAlpha1 + foregroundTimesAlpha1 >= alpha ? alpha + foregroundG * invertAlpha + backgroundG * invertForegroundAlpha + 0xFF >> 8 : backgroundTimesAlpha1 / (255 - (foregroundG << 8) / foregroundA) + (foregroundG * invertAlpha + backgroundG * invertForegroundAlpha + 0xFF >> 8));
                backgroundR = (byte)(backgroundTimesAlpha2 + foregroundTimesAlpha2 >= alpha ? alpha + foregroundB * invertAlpha + backgroundR * invertForegroundAlpha + 0xFF >> 8 : backgroundTimesAlpha2 / (255 - (foregroundB << 8) / foregroundA) + (foregroundB * invertAlpha + backgroundR * invertForegroundAlpha + 0xFF >> 8));

                backgroundA = (byte)(foregroundA + backgroundA - (foregroundA * backgroundA + 0xFF >> 8));

                // Only these four bytes of the current pixel are written.
                logCollection[childUrl + step * 4] = backgroundB;
                logCollection[childUrl + step * 4 + 1] = backgroundG;
                logCollection[childUrl + step * 4 + 2] = backgroundR;
                logCollection[childUrl + step * 4 + 3] = backgroundA;
            }
        }

        /// <summary>
        /// The destination has three bytes per pixel and stores no alpha, so the backdrop is
        /// treated as fully opaque. The source is four bytes per pixel as in the four-byte
        /// overload, and coverage is one byte per pixel.
        /// </summary>
        internal override void BatchBuildIcon(byte[] logCollection, int childUrl, int keywordsEnabled, byte[] addressList, int nameInstance, byte[] timerHandle, int currentGenerator)
        {
            // Fixed at 255 and never reassigned, so it can sit outside the loop; every pixel
            // blends against an opaque backdrop.
            byte backgroundA = 255;
            byte backgroundR, backgroundG, backgroundB;
            byte foregroundA, foregroundR, foregroundG, foregroundB;

            for (int step = 0; step < keywordsEnabled; step++)
            {
                if (timerHandle[currentGenerator + step] == 0) continue;

                foregroundA = addressList[nameInstance + step * 4 + 3];
                foregroundR = addressList[nameInstance + step * 4];
                foregroundG = addressList[nameInstance + step * 4 + 1];
                foregroundB = addressList[nameInstance + step * 4 + 2];

                if (timerHandle[currentGenerator + step] < 255)
                {
                    foregroundA = (byte)((foregroundA * timerHandle[currentGenerator + step] + 255) >> 8);
                }

                if (foregroundA == 0x00)
                {
                    continue;
                }

                // The destination stride is step·3 while the source uses step·4; keep the two
                // strides apart when changing offsets.
                backgroundB = logCollection[childUrl + step * 3];
                backgroundG = logCollection[childUrl + step * 3 + 1];
                backgroundR = logCollection[childUrl + step * 3 + 2];

                // Always 0 here, so the S·(255 − Ba) term drops out of both branches.
                byte invertAlpha = (byte)(255 - backgroundA);
                byte invertForegroundAlpha = (byte)(255 - foregroundA);
                
                int foregroundTimesAlpha =  foregroundR * backgroundA;
                int foregroundTimesAlpha1 = foregroundG * backgroundA;
                int foregroundTimesAlpha2 = foregroundB * backgroundA;

                // Bytes are paired by position as in the four-byte overload: source byte 0 with
                // destination byte 0, and byte 2 with byte 2.
                int backgroundTimesAlpha = backgroundB * foregroundA;
                int backgroundTimesAlpha1 = backgroundG * foregroundA;
                int backgroundTimesAlpha2 = backgroundR * foregroundA;

                int alpha = foregroundA * backgroundA;

                // With Ba = 255, the test reduces to D·Sa + S·255 ≥ Sa·255. For Sa 255, S 50 and D
                // 100: 25500 + 12750 < 65025, so the divide branch gives 25500 / (255 − 50) = 124,
                // plus (0 + 0 + 255) >> 8 = 0, giving 124.
                backgroundB = (byte)(backgroundTimesAlpha + foregroundTimesAlpha >= alpha ? alpha + foregroundR * invertAlpha + backgroundB * invertForegroundAlpha + 0xFF >> 8 : backgroundTimesAlpha / (255 - (foregroundR << 8) / foregroundA) + (foregroundR * invertAlpha + backgroundB * invertForegroundAlpha + 0xFF >> 8));
                backgroundG = (byte)(backgroundTimesAlpha1 + foregroundTimesAlpha1 >= alpha ? alpha + foregroundG * invertAlpha + backgroundG * invertForegroundAlpha + 0xFF >> 8 : backgroundTimesAlpha1 / (255 - (foregroundG << 8) / foregroundA) + (foregroundG * invertAlpha + backgroundG * invertForegroundAlpha + 0xFF >> 8));
                backgroundR = (byte)(backgroundTimesAlpha2 + foregroundTimesAlpha2 >= alpha ? alpha + foregroundB * invertAlpha + backgroundR * invertForegroundAlpha + 0xFF >> 8 : backgroundTimesAlpha2 / (255 - (foregroundB << 8) / foregroundA) + (foregroundB * invertAlpha + backgroundR * invertForegroundAlpha + 0xFF >> 8));

                // No alpha is computed or written; the destination stays at three bytes per pixel.
                logCollection[childUrl + step * 3] = backgroundB;
                logCollection[childUrl + step * 3 + 1] = backgroundG;
                logCollection[childUrl + step * 3 + 2] = backgroundR;
            }
        }

        /// <summary>
        /// A single packed colour over the three-byte opaque destination: bits 16–23 blend into
        /// byte 0 and bits 0–7 into byte 2.
        /// </summary>
        internal override void BatchBuildIcon(byte[] logCollection, int childUrl, int keywordsEnabled, int addressList, byte[] nameInstance, int timerHandle)
        {
            byte backgroundA = 255;
            byte backgroundR, backgroundG, backgroundB;
            byte foregroundA, foregroundR, foregroundG, foregroundB;

            for (int step = 0; step < keywordsEnabled; step++)
            {
                if (nameInstance[timerHandle + step] == 0) continue;

                // All four channels are unpacked each step because foregroundA is rescaled for
                // every pixel.
                foregroundA = (byte)((addressList >> 24) & 0xFF);
                foregroundR = (byte)((addressList >> 16) & 0xFF);
                foregroundG = (byte)((addressList >> 8) & 0xFF);
                foregroundB = (byte)((addressList) & 0xFF);

                if (nameInstance[timerHandle + step] < 255)
                {
                    foregroundA = (byte)((foregroundA * nameInstance[timerHandle + step] + 255) >> 8);
                }

                if (foregroundA == 0x00)
                {
                    continue;
                }

                // Three-byte destination stride, one coverage byte per pixel.
                backgroundB = logCollection[childUrl + step * 3];
                backgroundG = logCollection[childUrl + step * 3 + 1];
                backgroundR = logCollection[childUrl + step * 3 + 2];

                byte invertAlpha = (byte)(255 - backgroundA);
                byte invertForegroundAlpha = (byte)(255 - foregroundA);

                int foregroundTimesAlpha = foregroundR * backgroundA;
                int foregroundTimesAlpha1 = foregroundG * backgroundA;
                int foregroundTimesAlpha2 = foregroundB * backgroundA;

                int backgroundTimesAlpha = backgroundB * foregroundA;
                int backgroundTimesAlpha1 = backgroundG * foregroundA;
                int backgroundTimesAlpha2 = backgroundR * foregroundA;

                int alpha = foregroundA * backgroundA;

                backgroundB = (byte)(backgroundTimesAlpha + foregroundTimesAlpha >= alpha ? alpha + foregroundR * invertAlpha + backgroundB * invertForegroundAlpha + 0xFF >> 8 : backgroundTimesAlpha / (255 - (foregroundR << 8) / foregroundA) + (foregroundR * invertAlpha + backgroundB * invertForegroundAlpha + 0xFF >> 8));
                backgroundG = (byte)(backgroundTimesAlpha1 + foregroundTimesAlpha1 >= alpha ? alpha + foregroundG * invertAlpha + backgroundG * invertForegroundAlpha + 0xFF >> 8 : backgroundTimesAlpha1 / (255 - (foregroundG << 8) / foregroundA) + (foregroundG * invertAlpha + backgroundG * invertForegroundAlpha + 0xFF >> 8));
                backgroundR = (byte)(backgroundTimesAlpha2 + foregroundTimesAlpha2 >= alpha ? alpha + foregroundB * invertAlpha + backgroundR * invertForegroundAlpha + 0xFF >> 8 : backgroundTimesAlpha2 / (255 - (foregroundB << 8) / foregroundA) + (foregroundB * invertAlpha + backgroundR * invertForegroundAlpha + 0xFF >> 8));

                logCollection[childUrl + step * 3] = backgroundB;
                logCollection[childUrl + step * 3 + 1] = backgroundG;
                logCollection[childUrl + step * 3 + 2] = backgroundR;
            }
        }

        /// <summary>
        /// The destination has one byte per pixel over an implied opaque backdrop. The source has
        /// two bytes per pixel, value in byte 0 and alpha in byte 1, so nameInstance advances by
        /// step·2. Only the alpha is scaled by coverage.
        /// </summary>
        internal override void RegisterContext(byte[] logCollection, int childUrl, int keywordsEnabled, byte[] addressList, int nameInstance, byte[] timerHandle, int currentGenerator)
        {
            byte backgroundA = 255;
            byte backgroundR;
            byte foregroundA, foregroundR;

            for (int step = 0; step < keywordsEnabled; step++)
            {
                if (timerHandle[currentGenerator + step] == 0) continue;

                // Byte 1 of each source pair is alpha and byte 0 is the value.
                foregroundA = addressList[nameInstance + step * 2 + 1];
                foregroundR = addressList[nameInstance + step * 2];

                if (timerHandle[currentGenerator + step] < 255)
                {
                    foregroundA = (byte)((foregroundA * timerHandle[currentGenerator + step] + 255) >> 8);
                }

                if (foregroundA == 0x00)
                {
                    continue;
                }

                // The destination index advances by one per pixel, unlike the source's two.
                backgroundR = logCollection[childUrl + step];

                // invertAlpha is 0 because backgroundA is fixed at 255.
                byte invertAlpha = (byte)(255 - backgroundA);
                byte invertForegroundAlpha = (byte)(255 - foregroundA);

                int foregroundTimesAlpha = foregroundR * backgroundA;

                int backgroundTimesAlpha = backgroundR * foregroundA;

                int alpha = foregroundA * backgroundA;

                // Single-channel version of the same formula. For Sa 128, S 64 and D 100: 12800 +
                // 16320 = 29120 < 32640, so the result is 12800 / (255 − 16384 / 128) = 12800 /
                // 127 = 100, plus (0 + 100·127 + 255) >> 8 = 12955 >> 8 = 50, giving 150.
                backgroundR = (byte)(backgroundTimesAlpha + foregroundTimesAlpha >= alpha ? alpha + foregroundR * invertAlpha + backgroundR * invertForegroundAlpha + 0xFF >> 8 : backgroundTimesAlpha / (255 - (foregroundR << 8) / foregroundA) + (foregroundR * invertAlpha + backgroundR * invertForegroundAlpha + 0xFF >> 8));

                // A single byte is written back; skipped pixels keep their value.
                logCollection[childUrl + step] = backgroundR;
            }
        }

        /// <summary>
        /// A single int source for a one-byte destination: bits 8–15 are alpha and bits 0–7 the
        /// value, and bits 16–31 are never read.
        /// </summary>
        internal override void RegisterContext(byte[] logCollection, int childUrl, int keywordsEnabled, int addressList, byte[] nameInstance, int timerHandle)
        {
            byte backgroundA = 255;
            byte backgroundR;
            byte foregroundA, foregroundR;

            for (int step = 0; step < keywordsEnabled; step++)
            {
                if (nameInstance[timerHandle + step] == 0) continue;

                // Unpacked again each step because the coverage scaling overwrites foregroundA.
                foregroundA = (byte)((addressList >> 8) & 0xFF);
                foregroundR = (byte)((addressList) & 0xFF);

                if (nameInstance[timerHandle + step] < 255)
                {
                    foregroundA = (byte)((foregroundA * nameInstance[timerHandle + step] + 255) >> 8);
                }

                if (foregroundA == 0x00)
                {
                    continue;
                }

                backgroundR = logCollection[childUrl + step];

                byte invertAlpha = (byte)(255 - backgroundA);
                byte invertForegroundAlpha = (byte)(255 - foregroundA);
                
                int foregroundTimesAlpha = foregroundR * backgroundA;

                int backgroundTimesAlpha = backgroundR * foregroundA;

                int alpha = foregroundA * backgroundA;

                // Same formula as the array-source overload, with an opaque backdrop and a divisor
                // of at least 1.
                backgroundR = (byte)(backgroundTimesAlpha + foregroundTimesAlpha >= alpha ? alpha + foregroundR * invertAlpha + backgroundR * invertForegroundAlpha + 0xFF >> 8 : backgroundTimesAlpha / (255 - (foregroundR << 8) / foregroundA) + (foregroundR * invertAlpha + backgroundR * invertForegroundAlpha + 0xFF >> 8));

                logCollection[childUrl + step] = backgroundR;
            }
        }
    }

}
