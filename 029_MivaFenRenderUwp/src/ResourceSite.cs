/*
 * Blends source pixels into a destination buffer in place using the integer form of the
 * premultiplied darken equation. For each channel it takes the smaller of S·Ba and D·Sa, adds the
 * uncovered part of each layer, and shifts the sum down by 8 bits. Every overload walks
 * keywordsEnabled pixels from its start offsets and reads one coverage byte per pixel. A coverage
 * of 0 leaves the pixel untouched, a coverage below 255 scales the source colour and alpha alike,
 * and a resulting alpha of 0 also skips the pixel. The buffer layouts and argument shapes match
 * the DirectoryAttribute overloads of the same name.
 */
using System;
using System.Linq;

namespace MivaFen.Render.Uwp
{
    /// <summary>
    /// Like DirectoryAttribute, this class adds no fields; only the channel formula and the
    /// coverage scaling differ.
    /// </summary>
    internal class ResourceSite : ActivatorEditor
    {
        public ResourceSite()
        {
        }

        /// <summary>
        /// Packed ARGB ints for both source and destination, using the same index pattern as the
        /// matching DirectoryAttribute overload.
        /// </summary>
        internal override void ExtractDirectory(int[] logCollection, int childUrl, int keywordsEnabled, int[] addressList, int nameInstance, byte[] timerHandle, int currentGenerator)
        {
            byte backgroundA, backgroundR, backgroundG, backgroundB;
            byte foregroundA, foregroundR, foregroundG, foregroundB;

            for (int step = 0; step < keywordsEnabled; step++)
            {
                if (timerHandle[currentGenerator + step] == 0) continue;

                foregroundA = (byte)((addressList[nameInstance + step] >> 24) & 0xFF);
                foregroundR = (byte)((addressList[nameInstance + step] >> 16) & 0xFF);
                foregroundG = (byte)((addressList[nameInstance + step] >> 8) & 0xFF);
                foregroundB = (byte)((addressList[nameInstance + step]) & 0xFF);

                // All four source channels are scaled, which keeps colour in proportion to alpha.
                // With the +255 rounding, red 200 at coverage 64 becomes (12800 + 255) >> 8 = 50,
                // and any nonzero channel with nonzero coverage stays at least 1.
                if (timerHandle[currentGenerator + step] < 255)
                {
                    foregroundR = (byte)((foregroundR * timerHandle[currentGenerator + step] + 255) >> 8);
                    foregroundG = (byte)((foregroundG * timerHandle[currentGenerator + step] + 255) >> 8);
                    foregroundB = (byte)((foregroundB * timerHandle[currentGenerator + step] + 255) >> 8);
                    foregroundA = (byte)((foregroundA * timerHandle[currentGenerator + step] + 255) >> 8);
                }

                // Because scaled nonzero values stay nonzero, only a source alpha that was already
                // 0 ends up here.
                if (foregroundA == 0x00)
                {
                    continue;
                }

                // The destination is unpacked only after both skips; its alpha feeds the channel
                // terms and the union below.
                backgroundA = (byte)((logCollection[childUrl + step] >> 24) & 0xFF);
                backgroundR = (byte)((logCollection[childUrl + step] >> 16) & 0xFF);
                backgroundG = (byte)((logCollection[childUrl + step] >> 8) & 0xFF);
                backgroundB = (byte)(logCollection[childUrl + step] & 0xFF);

                // Complement weights for the part of each layer the other one does not cover.
                byte invertAlpha = (byte)(255 - backgroundA);
                byte invertForegroundAlpha = (byte)(255 - foregroundA);

                // Math.Min picks the darker of the two cross products. With both alphas 255, S 80
                // and D 200: min(20400, 51000) = 20400, both cross terms are 0, and (20400 + 255)
                // >> 8 = 80, so the darker value wins. There is no division, and each term is at
                // most 255·255, so the sum fits easily in an int.
                backgroundR = (byte)(Math.Min(foregroundR * backgroundA, backgroundR * foregroundA) + foregroundR * invertAlpha + backgroundR * invertForegroundAlpha + 0xFF >> 8);
                backgroundG = (byte)(Math.Min(foregroundG * backgroundA, backgroundG * foregroundA) + foregroundG * invertAlpha + backgroundG * invertForegroundAlpha + 0xFF >> 8);
                backgroundB = (byte)(Math.Min(foregroundB * backgroundA, backgroundB * foregroundA) + foregroundB * invertAlpha + backgroundB * invertForegroundAlpha + 0xFF >> 8);

                // The alpha union matches DirectoryAttribute. With Sa 255 and Ba 0: 255 + 0 − ((0
                // + 255) >> 8) = 255, so an empty destination takes on the source alpha.
                backgroundA = (byte)(foregroundA + backgroundA - (foregroundA * backgroundA + 0xFF >> 8));

                // Packed with +; the channels occupy disjoint bit ranges, so no carries cross
                // between them.
                logCollection[childUrl + step] = (backgroundA << 24) + (backgroundR << 16) + (backgroundG << 8) + backgroundB;
            }
        }

        /// <summary>
        /// A single packed colour for every pixel. All four channels are scaled in place by
        /// coverage, so they must be unpacked again on each step rather than once before the loop.
        /// </summary>
        internal override void ExtractDirectory(int[] logCollection, int childUrl, int keywordsEnabled, int addressList, byte[] nameInstance, int timerHandle)
        {
            byte backgroundA, backgroundR, backgroundG, backgroundB;
            byte foregroundA, foregroundR, foregroundG, foregroundB;

            for (int step = 0; step < keywordsEnabled; step++)
            {
                if (nameInstance[timerHandle + step] == 0) continue;

                // Fresh copies of the colour each step; the scaling below would otherwise compound
                // across pixels.
                foregroundA = (byte)((addressList >> 24) & 0xFF);
                foregroundR = (byte)((addressList >> 16) & 0xFF);
                foregroundG = (byte)((addressList >> 8) & 0xFF);
                foregroundB = (byte)((addressList) & 0xFF);

                if (nameInstance[timerHandle + step] < 255)
                {
                    foregroundR = (byte)((foregroundR * nameInstance[timerHandle + step] + 255) >> 8);
                    foregroundG = (byte)((foregroundG * nameInstance[timerHandle + step] + 255) >> 8);
                    foregroundB = (byte)((foregroundB * nameInstance[timerHandle + step] + 255) >> 8);
                    foregroundA = (byte)((foregroundA * nameInstance[timerHandle + step] + 255) >> 8);
                }

                if (foregroundA == 0x00)
                {
                    continue;
                }

                // Destination pixel step is a single packed int at childUrl + step.
                backgroundA = (byte)((logCollection[childUrl + step] >> 24) & 0xFF);
                backgroundR = (byte)((logCollection[childUrl + step] >> 16) & 0xFF);
                backgroundG = (byte)((logCollection[childUrl + step] >> 8) & 0xFF);
                backgroundB = (byte)(logCollection[childUrl + step] & 0xFF);

                byte invertAlpha = (byte)(255 - backgroundA);
                byte invertForegroundAlpha = (byte)(255 - foregroundA);

                // Same darken formula as the array-source overload.
                backgroundR = (byte)(Math.Min(foregroundR * backgroundA, backgroundR * foregroundA) + foregroundR * invertAlpha + backgroundR * invertForegroundAlpha + 0xFF >> 8);
                backgroundG = (byte)(Math.Min(foregroundG * backgroundA, backgroundG * foregroundA) + foregroundG * invertAlpha + backgroundG * invertForegroundAlpha + 0xFF >> 8);
                backgroundB = (byte)(Math.Min(foregroundB * backgroundA, backgroundB * foregroundA) + foregroundB * invertAlpha + backgroundB * invertForegroundAlpha + 0xFF >> 8);

                backgroundA = (byte)(foregroundA + backgroundA - (foregroundA * backgroundA + 0xFF >> 8));

                logCollection[childUrl + step] = (backgroundA << 24) + (backgroundR << 16) + (backgroundG << 8) + backgroundB;
            }
        }

        /// <summary>
        /// Four bytes per pixel in both buffers, at offset + step·4, with alpha in byte 3 and one
        /// coverage byte per pixel.
        /// </summary>
        internal override void ExtractDirectory(byte[] logCollection, int childUrl, int keywordsEnabled, byte[] addressList, int nameInstance, byte[] timerHandle, int currentGenerator)
        {
            byte backgroundA, backgroundR, backgroundG, backgroundB;
            byte foregroundA, foregroundR, foregroundG, foregroundB;

            for (int step = 0; step < keywordsEnabled; step++)
            {
                if (timerHandle[currentGenerator + step] == 0) continue;

                // Source bytes 0, 1 and 2 feed foregroundR, foregroundG and foregroundB.
                foregroundA = addressList[nameInstance + step * 4 + 3];
                foregroundR = addressList[nameInstance + step * 4];
                foregroundG = addressList[nameInstance + step * 4 + 1];
                foregroundB = addressList[nameInstance + step * 4 + 2];

                if (timerHandle[currentGenerator + step] < 255)
                {
                    foregroundR = (byte)((foregroundR * timerHandle[currentGenerator + step] + 255) >> 8);
                    foregroundG = (byte)((foregroundG * timerHandle[currentGenerator + step] + 255) >> 8);
                    foregroundB = (byte)((foregroundB * timerHandle[currentGenerator + step] + 255) >> 8);
                    foregroundA = (byte)((foregroundA * timerHandle[currentGenerator + step] + 255) >> 8);
                }

                if (foregroundA == 0x00)
                {
                    continue;
                }

                // Destination bytes 0, 1 and 2 feed backgroundB, backgroundG and backgroundR.
                backgroundB = logCollection[childUrl + step * 4];
                backgroundG = logCollection[childUrl + step * 4 + 1];
                backgroundR = logCollection[childUrl + step * 4 + 2];
                backgroundA = logCollection[childUrl + step * 4 + 3];

                byte invertAlpha = (byte)(255 - backgroundA);
                byte invertForegroundAlpha = (byte)(255 - foregroundA);

                // Terms pair bytes by position: foregroundR (source byte 0) with backgroundB
                // (destination byte 0), and foregroundB (byte 2) with backgroundR (byte 2). Each
                // result returns to that same position.
                backgroundB = (byte)(Math.Min(foregroundR * backgroundA, backgroundB * foregroundA) + foregroundR * invertAlpha + backgroundB * invertForegroundAlpha + 0xFF >> 8);
                backgroundG = (byte)(Math.Min(foregroundG * backgroundA, backgroundG * foregroundA) + foregroundG * invertAlpha + backgroundG * invertForegroundAlpha + 0xFF >> 8);
                backgroundR = (byte)(Math.Min(foregroundB * backgroundA, backgroundR * foregroundA) + foregroundB * invertAlpha + backgroundR * invertForegroundAlpha + 0xFF >> 8);

                // Alpha union stored in byte 3.
                backgroundA = (byte)(foregroundA + backgroundA - (foregroundA * backgroundA + 0xFF >> 8));

                // Only the current pixel's four bytes change.
                logCollection[childUrl + step * 4] = backgroundB;
                logCollection[childUrl + step * 4 + 1] = backgroundG;
                logCollection[childUrl + step * 4 + 2] = backgroundR;
                logCollection[childUrl + step * 4 + 3] = backgroundA;
            }
        }

        /// <summary>
        /// One packed colour over a four-byte destination. Its bits 16–23 blend into byte 0 and
        /// bits 0–7 into byte 2, following the position pairing above.
        /// </summary>
        internal override void ExtractDirectory(byte[] logCollection, int childUrl, int keywordsEnabled, int addressList, byte[] nameInstance, int timerHandle)
        {
            byte backgroundA, backgroundR, backgroundG, backgroundB;
            byte foregroundA, foregroundR, foregroundG, foregroundB;

            for (int step = 0; step < keywordsEnabled; step++)
            {
                if (nameInstance[timerHandle + step] == 0) continue;

                // Unpacked each step because all four channels are overwritten by the coverage
                // scaling.
                foregroundA = (byte)((addressList >> 24) & 0xFF);
                foregroundR = (byte)((addressList >> 16) & 0xFF);
                foregroundG = (byte)((addressList >> 8) & 0xFF);
                foregroundB = (byte)((addressList) & 0xFF);

                if (nameInstance[timerHandle + step] < 255)
                {
                    foregroundR = (byte)((foregroundR * nameInstance[timerHandle + step] + 255) >> 8);
                    foregroundG = (byte)((foregroundG * nameInstance[timerHandle + step] + 255) >> 8);
                    foregroundB = (byte)((foregroundB * nameInstance[timerHandle + step] + 255) >> 8);
                    foregroundA = (byte)((foregroundA * nameInstance[timerHandle + step] + 255) >> 8);
                }

                if (foregroundA == 0x00)
                {
                    continue;
                }

                // Four-byte destination stride with one coverage byte per pixel.
                backgroundB = logCollection[childUrl + step * 4];
                backgroundG = logCollection[childUrl + step * 4 + 1];
                backgroundR = logCollection[childUrl + step * 4 + 2];
                backgroundA = logCollection[childUrl + step * 4 + 3];

                byte invertAlpha = (byte)(255 - backgroundA);
                byte invertForegroundAlpha = (byte)(255 - foregroundA);

                // Same darken formula as the four-byte array-source overload.
                backgroundB = (byte)(Math.Min(foregroundR * backgroundA, backgroundB * foregroundA) + foregroundR * invertAlpha + backgroundB * invertForegroundAlpha + 0xFF >> 8);
                backgroundG = (byte)(Math.Min(foregroundG * backgroundA, backgroundG * foregroundA) + foregroundG * invertAlpha + backgroundG * invertForegroundAlpha + 0xFF >> 8);
                backgroundR = (byte)(Math.Min(foregroundB * backgroundA, backgroundR * foregroundA) + foregroundB * invertAlpha + backgroundR * invertForegroundAlpha + 0xFF >> 8);

                backgroundA = (byte)(foregroundA + backgroundA - (foregroundA * backgroundA + 0xFF >> 8));

                logCollection[childUrl + step * 4] = backgroundB;
                logCollection[childUrl + step * 4 + 1] = backgroundG;
                logCollection[childUrl + step * 4 + 2] = backgroundR;
                logCollection[childUrl + step * 4 + 3] = backgroundA;
            }
        }

        /// <summary>
        /// The destination holds three bytes per pixel and no alpha, so the backdrop alpha appears
        /// only as the literal 255 in the formula below. The source is four bytes per pixel.
        /// </summary>
        internal override void BatchBuildIcon(byte[] logCollection, int childUrl, int keywordsEnabled, byte[] addressList, int nameInstance, byte[] timerHandle, int currentGenerator)
        {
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
                    foregroundR = (byte)((foregroundR * timerHandle[currentGenerator + step] + 255) >> 8);
                    foregroundG = (byte)((foregroundG * timerHandle[currentGenerator + step] + 255) >> 8);
                    foregroundB = (byte)((foregroundB * timerHandle[currentGenerator + step] + 255) >> 8);
                    foregroundA = (byte)((foregroundA * timerHandle[currentGenerator + step] + 255) >> 8);
                }

                if (foregroundA == 0x00)
                {
                    continue;
                }

                // The destination stride is step·3, the source stride step·4.
                backgroundB = logCollection[childUrl + step * 3];
                backgroundG = logCollection[childUrl + step * 3 + 1];
                backgroundR = logCollection[childUrl + step * 3 + 2];

                // Evaluates to 0, so the S·(255 − Ba) term drops out of every channel.
                byte invertAlpha = (byte)(255 - 255);
                byte invertForegroundAlpha = (byte)(255 - foregroundA);

                // With Ba 255 this reduces to (min(S·255, D·Sa) + D·(255 − Sa) + 255) >> 8. With
                // Sa 128, S 100 and D 200 after coverage scaling: min(25500, 25600) = 25500, plus
                // 200·127 = 25400, plus 255 gives 51155 >> 8 = 199.
                backgroundB = (byte)(Math.Min(foregroundR * 255, backgroundB * foregroundA) + foregroundR * invertAlpha + backgroundB * invertForegroundAlpha + 0xFF >> 8);
                backgroundG = (byte)(Math.Min(foregroundG * 255, backgroundG * foregroundA) + foregroundG * invertAlpha + backgroundG * invertForegroundAlpha + 0xFF >> 8);
                backgroundR = (byte)(Math.Min(foregroundB * 255, backgroundR * foregroundA) + foregroundB * invertAlpha + backgroundR * invertForegroundAlpha + 0xFF >> 8);

                // No alpha byte is written; the layout stays three bytes per pixel.
                logCollection[childUrl + step * 3] = backgroundB;
                logCollection[childUrl + step * 3 + 1] = backgroundG;
                logCollection[childUrl + step * 3 + 2] = backgroundR;
            }
        }

        /// <summary>
        /// A single packed colour over the three-byte destination: bits 16–23 blend into byte 0 and
        /// bits 0–7 into byte 2.
        /// </summary>
        internal override void BatchBuildIcon(byte[] logCollection, int childUrl, int keywordsEnabled, int addressList, byte[] nameInstance, int timerHandle)
        {
            byte backgroundR, backgroundG, backgroundB;
            byte foregroundA, foregroundR, foregroundG, foregroundB;

            for (int step = 0; step < keywordsEnabled; step++)
            {
                if (nameInstance[timerHandle + step] == 0) continue;

                // Unpacked each step because the coverage scaling rewrites every channel.
                foregroundA = (byte)((addressList >> 24) & 0xFF);
                foregroundR = (byte)((addressList >> 16) & 0xFF);
                foregroundG = (byte)((addressList >> 8) & 0xFF);
                foregroundB = (byte)((addressList) & 0xFF);

                if (nameInstance[timerHandle + step] < 255)
                {
                    foregroundR = (byte)((foregroundR * nameInstance[timerHandle + step] + 255) >> 8);
                    foregroundG = (byte)((foregroundG * nameInstance[timerHandle + step] + 255) >> 8);
                    foregroundB = (byte)((foregroundB * nameInstance[timerHandle + step] + 255) >> 8);
                    foregroundA = (byte)((foregroundA * nameInstance[timerHandle + step] + 255) >> 8);
                }

                if (foregroundA == 0x00)
                {
                    continue;
                }

                // Three-byte destination stride.
                backgroundB = logCollection[childUrl + step * 3];
                backgroundG = logCollection[childUrl + step * 3 + 1];
                backgroundR = logCollection[childUrl + step * 3 + 2];

                byte invertAlpha = (byte)(255 - 255);
                byte invertForegroundAlpha = (byte)(255 - foregroundA);

                // Same reduced form as the array-source three-byte overload.
                backgroundB = (byte)(Math.Min(foregroundR * 255, backgroundB * foregroundA) + foregroundR * invertAlpha + backgroundB * invertForegroundAlpha + 0xFF >> 8);
                backgroundG = (byte)(Math.Min(foregroundG * 255, backgroundG * foregroundA) + foregroundG * invertAlpha + backgroundG * invertForegroundAlpha + 0xFF >> 8);
                backgroundR = (byte)(Math.Min(foregroundB * 255, backgroundR * foregroundA) + foregroundB * invertAlpha + backgroundR * invertForegroundAlpha + 0xFF >> 8);

                logCollection[childUrl + step * 3] = backgroundB;
                logCollection[childUrl + step * 3 + 1] = backgroundG;
                logCollection[childUrl + step * 3 + 2] = backgroundR;
            }
        }

        /// <summary>
        /// The destination has one byte per pixel over an opaque backdrop. The source has two bytes
        /// per pixel, value in byte 0 and alpha in byte 1, so it advances by step·2.
        /// </summary>
        internal override void RegisterContext(byte[] logCollection, int childUrl, int keywordsEnabled, byte[] addressList, int nameInstance, byte[] timerHandle, int currentGenerator)
        {
            byte backgroundA = 255;
            byte backgroundR;
            byte foregroundA, foregroundR;

            for (int step = 0; step < keywordsEnabled; step++)
            {
                if (timerHandle[currentGenerator + step] == 0) continue;

                // Byte 1 of the pair is alpha and byte 0 is the value.
                foregroundA = addressList[nameInstance + step * 2 + 1];
                foregroundR = addressList[nameInstance + step * 2];

                // Value and alpha are weighted by coverage here, as in the colour overloads of
                // this class.
                if (timerHandle[currentGenerator + step] < 255)
                {
                    foregroundR = (byte)((foregroundR * timerHandle[currentGenerator + step] + 255) >> 8);
                    foregroundA = (byte)((foregroundA * timerHandle[currentGenerator + step] + 255) >> 8);
                }

                if (foregroundA == 0x00)
                {
                    continue;
                }

                // One destination byte per pixel.
                backgroundR = logCollection[childUrl + step];

                byte invertAlpha = (byte)(255 - backgroundA);
                byte invertForegroundAlpha = (byte)(255 - foregroundA);

                // With Sa 255, S 40 and D 90: min(10200, 22950) = 10200, both cross terms are 0,
                // and (10200 + 255) >> 8 = 40.
                backgroundR = (byte)(Math.Min(foregroundR * backgroundA, backgroundR * foregroundA) + foregroundR * invertAlpha + backgroundR * invertForegroundAlpha + 0xFF >> 8);

                logCollection[childUrl + step] = backgroundR;
            }
        }

        /// <summary>
        /// A single int source: bits 8–15 are alpha and bits 0–7 the value, and bits 16–31 are
        /// never read.
        /// </summary>
        internal override void RegisterContext(byte[] logCollection, int childUrl, int keywordsEnabled, int addressList, byte[] nameInstance, int timerHandle)
        {
            byte backgroundA = 255;
            byte backgroundR;
            byte foregroundA, foregroundR;

            for (int step = 0; step < keywordsEnabled; step++)
            {
                if (nameInstance[timerHandle + step] == 0) continue;

                // Unpacked each step because both value and alpha are rescaled in place.
                foregroundA = (byte)((addressList >> 8) & 0xFF);
                foregroundR = (byte)((addressList) & 0xFF);

                if (nameInstance[timerHandle + step] < 255)
                {
                    foregroundR = (byte)((foregroundR * nameInstance[timerHandle + step] + 255) >> 8);
                    foregroundA = (byte)((foregroundA * nameInstance[timerHandle + step] + 255) >> 8);
                }

                if (foregroundA == 0x00)
                {
                    continue;
                }

                backgroundR = logCollection[childUrl + step];

                byte invertAlpha = (byte)(255 - backgroundA);
                byte invertForegroundAlpha = (byte)(255 - foregroundA);
                
                // Same single-channel darken formula as the array-source overload above.
                backgroundR = (byte)(Math.Min(foregroundR * backgroundA, backgroundR * foregroundA) + foregroundR * invertAlpha + backgroundR * invertForegroundAlpha + 0xFF >> 8);

                logCollection[childUrl + step] = backgroundR;
            }
        }
    }
}
