/*
 * Blends a source into a destination buffer in place, pixel by pixel, using integer arithmetic and
 * a per-pixel coverage byte. Each overload pairs one destination layout with either a per-pixel
 * source buffer or one packed color used for every pixel. The destination layouts are packed
 * 32-bit ARGB ints, 4-byte R,G,B,A, 3-byte R,G,B, or a single byte channel. For each pixel the
 * source is first scaled by its coverage. Then, if any source alpha is left, each channel takes
 * the smaller of source-times-destination-alpha and destination-times-source-alpha, plus both
 * uncovered remainders. BatchBuild is not overridden here, so calling it reaches the base body and
 * throws.
 */
using System;
using System.Linq;

namespace SeldaZo
{
    internal class AspectResolver : MenuItemContext
    {
        /// <summary>
        /// Blends valuesAvailable packed ARGB pixels from colorHandle, starting at timerDisposed,
        /// into userDataAvailable, starting at userDataInitialized. Each pixel is weighted by its
        /// coverage byte activePath[rootHandler + i]. All three arrays must hold valuesAvailable
        /// entries past their offsets, or indexing throws IndexOutOfRangeException.
        /// </summary>
        internal override void QuoteSymbol(int[] userDataAvailable, int userDataInitialized, int valuesAvailable, int[] colorHandle, int timerDisposed, byte[] activePath, int rootHandler)
        {
            byte a, r, g, b, Ca, G, R, B;
            for (int i = 0; i < valuesAvailable; i++)
            {
                // Zero coverage skips the pixel entirely, without reading the source or the
                // destination.
                if (activePath[rootHandler + i] != 0)
                {

                    // The source is unpacked as alpha from bits 24-31, then red, green and blue
                    // down to bits 0-7.
                    Ca = (byte)((colorHandle[timerDisposed + i] >> 24 & 0xFF));
                    R = (byte)(colorHandle[timerDisposed + i] >> 16 & 0xFF);
                    G = (byte)(colorHandle[timerDisposed + i] >> 8 & 0xFF);
                    B = (byte)(colorHandle[timerDisposed + i] & 0xFF);
                    // Full coverage (255) leaves the source unchanged. Lower coverage scales all
                    // four source components, color included, so the color terms below stay in
                    // proportion to the reduced alpha.
                    if (activePath[rootHandler + i] < 255)
                    {
                        // (x * m + 255) >> 8 approximates x * m / 255 in integer math: x = 200 and
                        // m = 128 give (25600 + 255) >> 8 = 100, against an exact 100.4. Any
                        // nonzero x with nonzero m gives at least 1, e.g. (1 + 255) >> 8 = 1.
                        R = (byte)((R * activePath[rootHandler + i] + 0xFF) >> 8);
                        G = (byte)((G * activePath[rootHandler + i] + 0xFF) >> 8);
                        B = (byte)((B * activePath[rootHandler + i] + 0xFF) >> 8);
                        Ca = (byte)((Ca * activePath[rootHandler + i] + 0xFF) >> 8);
                    }
                    // Because the scaling above turns any nonzero product into at least 1, Ca is 0
                    // only when the source alpha itself is 0. Such pixels leave the destination
                    // unchanged.
                    if (Ca != 0)
                    {
                        // The destination uses the same ARGB layout and is read only after both
                        // early exits, so skipped pixels never touch it.
                        a = (byte)(userDataAvailable[userDataInitialized + i] >> 24 & 0xFF);
                        r = (byte)(userDataAvailable[userDataInitialized + i] >> 16 & 0xFF);
                        g = (byte)(userDataAvailable[userDataInitialized + i] >> 8 & 0xFF);
                        b = (byte)(userDataAvailable[userDataInitialized + i] & 0xFF);

                        // Csr and Csb are the uncovered shares of destination alpha and source
                        // alpha. They weight the parts of each color where only the other layer
                        // contributes.
                        byte Csr = (byte)(0xFF - a);
                        byte Csb = (byte)(0xFF - Ca);
                        // Each channel is (min(S*Da, D*Sa) + S*(255-Da) + D*(255-Sa) + 255) >> 8.
                        // Example: S = 100, Sa = 128, D = 50, Da = 128 gives 6400 + 12700 + 6350 +
                        // 255 = 25705, which shifts to 100. The shifted sum stays within 0..255
                        // when every color channel is at most its pixel's alpha, as with
                        // premultiplied colors.
                        r = (byte)(Math.Min(R * a, r * Ca) + R * Csr + r * Csb + 0xFF >> 8);
                        g = (byte)(Math.Min(G * a, g * Ca) + G * Csr + g * Csb + 0xFF >> 8);
                        b = (byte)(Math.Min(B * a, b * Ca) + B * Csr + b * Csb + 0xFF >> 8);
                        // Alpha becomes the union Sa + Da - Sa*Da/255, rounded by the +255.
                        // Example: Sa = 128 and Da = 128 give 256 - 64 = 192.
                        a = (byte)(Ca + a - (Ca * a + 0xFF >> 8));

                        // Adding the shifted parts equals OR-ing them because they do not overlap.
                        // An alpha of 128 or more sets the sign bit, which in the default
                        // unchecked context just yields a negative int.
                        userDataAvailable[userDataInitialized + i] = (a << 24) + (r << 16) + (g << 8) + b;
                    }
                }
            }
        }


        /// <summary>
        /// Same blend as the array form, but every pixel uses the single packed ARGB color
        /// colorHandle. Here timerDisposed is the coverage array and activePath is its start
        /// offset.
        /// </summary>
        internal override void QuoteSymbol(int[] userDataAvailable, int userDataInitialized, int valuesAvailable, int colorHandle, byte[] timerDisposed, int activePath)
        {
            byte a, r, g, b, Ca, G, R, B;
            for (int i = 0; i < valuesAvailable; i++)
            {

                if (timerDisposed[activePath + i] != 0)
                {
                    // The color is unpacked again for each covered pixel because the coverage
                    // scaling below overwrites R, G, B and Ca.
                    Ca = (byte)((colorHandle >> 24 & 0xFF));
                    R = (byte)(colorHandle >> 16 & 0xFF);
                    G = (byte)(colorHandle >> 8 & 0xFF);
                    B = (byte)(colorHandle & 0xFF);
                    if (timerDisposed[activePath + i] < 255)
                    {
                        R = (byte)((R * timerDisposed[activePath + i] + 0xFF) >> 8);
                        G = (byte)((G * timerDisposed[activePath + i] + 0xFF) >> 8);
                        B = (byte)((B * timerDisposed[activePath + i] + 0xFF) >> 8);
                        Ca = (byte)((Ca * timerDisposed[activePath + i] + 0xFF) >> 8);
                    }
                    if (Ca != 0)
                    {
                        a = (byte)(userDataAvailable[userDataInitialized + i] >> 24 & 0xFF);
                        r = (byte)(userDataAvailable[userDataInitialized + i] >> 16 & 0xFF);
                        g = (byte)(userDataAvailable[userDataInitialized + i] >> 8 & 0xFF);
                        b = (byte)(userDataAvailable[userDataInitialized + i] & 0xFF);

                        byte Csr = (byte)(0xFF - a);
                        byte Csb = (byte)(0xFF - Ca);
                        r = (byte)(Math.Min(R * a, r * Ca) + R * Csr + r * Csb + 0xFF >> 8);
                        g = (byte)(Math.Min(G * a, g * Ca) + G * Csr + g * Csb + 0xFF >> 8);
                        b = (byte)(Math.Min(B * a, b * Ca) + B * Csr + b * Csb + 0xFF >> 8);
                        a = (byte)(Ca + a - (Ca * a + 0xFF >> 8));

                        userDataAvailable[userDataInitialized + i] = (a << 24) + (r << 16) + (g << 8) + b;
                    }
                }
            }
        }

        /// <summary>
        /// Byte-buffer form of the array blend. Source and destination each hold 4 bytes per pixel
        /// in R, G, B, A order, so pixel i starts at offset + 4 * i. Coverage is still one byte per
        /// pixel.
        /// </summary>
        internal override void QuoteSymbol(byte[] userDataAvailable, int userDataInitialized, int valuesAvailable, byte[] colorHandle, int timerDisposed, byte[] activePath, int rootHandler)
        {
            byte a, r, g, b, Ca, G, R, B;
            for (int i = 0; i < valuesAvailable; i++)
            {
                if (activePath[rootHandler + i] != 0)
                {
                    R = colorHandle[timerDisposed + 4 * i];
                    G = colorHandle[timerDisposed + 4 * i + 1];
                    B = colorHandle[timerDisposed + 4 * i + 2];
                    Ca = colorHandle[timerDisposed + 4 * i + 3];
                    if (activePath[rootHandler + i] < 255)
                    {
                        R = (byte)((R * activePath[rootHandler + i] + 0xFF) >> 8);
                        G = (byte)((G * activePath[rootHandler + i] + 0xFF) >> 8);
                        B = (byte)((B * activePath[rootHandler + i] + 0xFF) >> 8);
                        Ca = (byte)((Ca * activePath[rootHandler + i] + 0xFF) >> 8);
                    }
                    if (Ca != 0)
                    {
                        r = userDataAvailable[userDataInitialized + 4 * i];
                        g = userDataAvailable[userDataInitialized + 4 * i + 1];
                        b = userDataAvailable[userDataInitialized + 4 * i + 2];
                        a = userDataAvailable[userDataInitialized + 4 * i + 3];

                        byte Csr = (byte)(0xFF - a);
                        byte Csb = (byte)(0xFF - Ca);
                        r = (byte)(Math.Min(R * a, r * Ca) + R * Csr + r * Csb + 0xFF >> 8);
                        g = (byte)(Math.Min(G * a, g * Ca) + G * Csr + g * Csb + 0xFF >> 8);
                        b = (byte)(Math.Min(B * a, b * Ca) + B * Csr + b * Csb + 0xFF >> 8);
                        a = (byte)(Ca + a - (Ca * a + 0xFF >> 8));

                        userDataAvailable[userDataInitialized + 4 * i] = r;
                        userDataAvailable[userDataInitialized + 4 * i + 1] = g;
                        userDataAvailable[userDataInitialized + 4 * i + 2] = b;
                        userDataAvailable[userDataInitialized + 4 * i + 3] = a;
                    }
                }
            }
        }

        /// <summary>
        /// Single-color form for 4-byte R, G, B, A buffers. colorHandle is still read as packed
        /// ARGB with alpha in the top byte, even though the buffer stores alpha last.
        /// </summary>
        internal override void QuoteSymbol(byte[] userDataAvailable, int userDataInitialized, int valuesAvailable, int colorHandle, byte[] timerDisposed, int activePath)
        {
            byte a, r, g, b, Ca, G, R, B;
            for (int i = 0; i < valuesAvailable; i++)
            {

                if (timerDisposed[activePath + i] != 0)
                {
                    Ca = (byte)((colorHandle >> 24 & 0xFF));
                    R = (byte)(colorHandle >> 16 & 0xFF);
                    G = (byte)(colorHandle >> 8 & 0xFF);
                    B = (byte)(colorHandle & 0xFF);
                    if (timerDisposed[activePath + i] < 255)
                    {
                        R = (byte)((R * timerDisposed[activePath + i] + 0xFF) >> 8);
                        G = (byte)((G * timerDisposed[activePath + i] + 0xFF) >> 8);
                        B = (byte)((B * timerDisposed[activePath + i] + 0xFF) >> 8);
                        Ca = (byte)((Ca * timerDisposed[activePath + i] + 0xFF) >> 8);
                    }
                    if (Ca != 0)
                    {

                        r = userDataAvailable[userDataInitialized + 4 * i];
                        g = userDataAvailable[userDataInitialized + 4 * i + 1];
                        b = userDataAvailable[userDataInitialized + 4 * i + 2];
                        a = userDataAvailable[userDataInitialized + 4 * i + 3];

                        byte Csr = (byte)(0xFF - a);
                        byte Csb = (byte)(0xFF - Ca);
                        r = (byte)(Math.Min(R * a, r * Ca) + R * Csr + r * Csb + 0xFF >> 8);
                        g = (byte)(Math.Min(G * a, g * Ca) + G * Csr + g * Csb + 0xFF >> 8);
                        b = (byte)(Math.Min(B * a, b * Ca) + B * Csr + b * Csb + 0xFF >> 8);
                        a = (byte)(Ca + a - (Ca * a + 0xFF >> 8));

                        userDataAvailable[userDataInitialized + 4 * i] = r;
                        userDataAvailable[userDataInitialized + 4 * i + 1] = g;
                        userDataAvailable[userDataInitialized + 4 * i + 2] = b;
                        userDataAvailable[userDataInitialized + 4 * i + 3] = a;
                    }
                }
            }
        }

        /// <summary>
        /// Blends onto a 3-byte R, G, B destination that has no alpha, from a 4-byte R, G, B, A
        /// source. Pixel i sits at 3 * i in the destination and at 4 * i in the source.
        /// </summary>
        internal override void SortOutline(byte[] userDataAvailable, int userDataInitialized, int valuesAvailable, byte[] colorHandle, int timerDisposed, byte[] activePath, int rootHandler)
        {
            byte a, r, g, b, Ca, G, R, B;
            for (int i = 0; i < valuesAvailable; i++)
            {
                if (activePath[rootHandler + i] != 0)
                {
                    R = colorHandle[timerDisposed + 4 * i];
                    G = colorHandle[timerDisposed + 4 * i + 1];
                    B = colorHandle[timerDisposed + 4 * i + 2];
                    Ca = colorHandle[timerDisposed + 4 * i + 3];
                    if (activePath[rootHandler + i] < 255)
                    {
                        R = (byte)((R * activePath[rootHandler + i] + 0xFF) >> 8);
                        G = (byte)((G * activePath[rootHandler + i] + 0xFF) >> 8);
                        B = (byte)((B * activePath[rootHandler + i] + 0xFF) >> 8);
                        Ca = (byte)((Ca * activePath[rootHandler + i] + 0xFF) >> 8);
                    }
                    if (Ca != 0)
                    {
                        r = userDataAvailable[userDataInitialized + 3 * i];
                        g = userDataAvailable[userDataInitialized + 3 * i + 1];
                        b = userDataAvailable[userDataInitialized + 3 * i + 2];
                        // The destination counts as opaque, so Csr is 0 and each channel reduces
                        // to (min(S*255, D*Sa) + D*(255-Sa) + 255) >> 8. Example: S = 200, D =
                        // 100, Sa = 255 gives 25500 + 255 = 25755, which shifts to 100, so the
                        // smaller value wins. No alpha is written back.
                        a = 0xFF;

                        byte Csr = (byte)(0xFF - a);
                        byte Csb = (byte)(0xFF - Ca);
                        r = (byte)(Math.Min(R * a, r * Ca) + R * Csr + r * Csb + 0xFF >> 8);
                        g = (byte)(Math.Min(G * a, g * Ca) + G * Csr + g * Csb + 0xFF >> 8);
                        b = (byte)(Math.Min(B * a, b * Ca) + B * Csr + b * Csb + 0xFF >> 8);

                        userDataAvailable[userDataInitialized + 3 * i] = r;
                        userDataAvailable[userDataInitialized + 3 * i + 1] = g;
                        userDataAvailable[userDataInitialized + 3 * i + 2] = b;
                    }
                }
            }
        }

        /// <summary>
        /// Single-color version of the 3-byte blend. The color is read as packed ARGB and the
        /// coverage comes from timerDisposed starting at activePath.
        /// </summary>
        internal override void SortOutline(byte[] userDataAvailable, int userDataInitialized, int valuesAvailable, int colorHandle, byte[] timerDisposed, int activePath)
        {
            byte a, r, g, b, Ca, G, R, B;
            for (int i = 0; i < valuesAvailable; i++)
            {

                if (timerDisposed[activePath + i] != 0)
                {
                    Ca = (byte)((colorHandle >> 24 & 0xFF));
                    R = (byte)(colorHandle >> 16 & 0xFF);
                    G = (byte)(colorHandle >> 8 & 0xFF);
                    B = (byte)(colorHandle & 0xFF);
                    if (timerDisposed[activePath + i] < 255)
                    {
                        R = (byte)((R * timerDisposed[activePath + i] + 0xFF) >> 8);
                        G = (byte)((G * timerDisposed[activePath + i] + 0xFF) >> 8);
                        B = (byte)((B * timerDisposed[activePath + i] + 0xFF) >> 8);
                        Ca = (byte)((Ca * timerDisposed[activePath + i] + 0xFF) >> 8);
                    }
                    if (Ca != 0)
                    {

                        r = userDataAvailable[userDataInitialized + 3 * i];
                        g = userDataAvailable[userDataInitialized + 3 * i + 1];
                        b = userDataAvailable[userDataInitialized + 3 * i + 2];
                        a = 0xFF;

                        byte Csr = (byte)(0xFF - a);
                        byte Csb = (byte)(0xFF - Ca);
                        r = (byte)(Math.Min(R * a, r * Ca) + R * Csr + r * Csb + 0xFF >> 8);
                        g = (byte)(Math.Min(G * a, g * Ca) + G * Csr + g * Csb + 0xFF >> 8);
                        b = (byte)(Math.Min(B * a, b * Ca) + B * Csr + b * Csb + 0xFF >> 8);

                        userDataAvailable[userDataInitialized + 3 * i] = r;
                        userDataAvailable[userDataInitialized + 3 * i + 1] = g;
                        userDataAvailable[userDataInitialized + 3 * i + 2] = b;
                    }
                }
            }
        }
        
        /// <summary>
        /// Blends a one-byte-per-pixel destination channel with a source of 2 bytes per pixel: a
        /// value followed by its alpha. Cs stays 255, treating the destination as opaque, so Csr is
        /// 0 and the R * Csr term adds nothing.
        /// </summary>
        internal override void CloneMenu(byte[] userDataAvailable, int userDataInitialized, int valuesAvailable, byte[] colorHandle, int timerDisposed, byte[] activePath, int rootHandler)
        {
            byte a, R, Ca;
            byte Cs = 0xFF;
            for (int i = 0; i < valuesAvailable; i++)
            {

                if (activePath[rootHandler + i] != 0)
                {
                    R = colorHandle[timerDisposed + 2 * i];
                    Ca = colorHandle[timerDisposed + 2 * i + 1];
                    if (activePath[rootHandler + i] < 255)
                    {
                        R = (byte)((R * activePath[rootHandler + i] + 0xFF) >> 8);
                        Ca = (byte)((Ca * activePath[rootHandler + i] + 0xFF) >> 8);
                    }
                    if (Ca != 0)
                    {
                        a = userDataAvailable[userDataInitialized + i];

                        byte Csr = (byte)(0xFF - Cs);
                        byte Csb = (byte)(0xFF - Ca);
                        // Example: R = 40, Ca = 255, a = 90 gives min(10200, 22950) + 0 + 255 =
                        // 10455, which shifts to 40. So a fully opaque source replaces the
                        // destination wherever its value is the smaller one.
                        a = (byte)(Math.Min(R * Cs, a * Ca) + R * Csr + a * Csb + 0xFF >> 8);

                        userDataAvailable[userDataInitialized + i] = a;
                    }
                }
            }
        }

        /// <summary>
        /// Single-color form of the one-channel blend. Only the low 16 bits of colorHandle are
        /// used: alpha from bits 8-15 and the value from bits 0-7.
        /// </summary>
        internal override void CloneMenu(byte[] userDataAvailable, int userDataInitialized, int valuesAvailable, int colorHandle, byte[] timerDisposed, int activePath)
        {
            byte a, Ca;
            byte Cs = 0xFF;
            for (int i = 0; i < valuesAvailable; i++)
            {


                if (timerDisposed[activePath + i] != 0)
                {
                    // Both bytes are re-read for each covered pixel because the coverage scaling
                    // below overwrites them.
                    Ca = (byte)(colorHandle >> 8 & 0xFF);
                    byte B = (byte)(colorHandle & 0xFF);
                    if (timerDisposed[activePath + i] < 255)
                    {
                        B = (byte)((B * timerDisposed[activePath + i] + 0xFF) >> 8);
                        Ca = (byte)((Ca * timerDisposed[activePath + i] + 0xFF) >> 8);
                    }
                    if (Ca != 0)
                    {
                        a = userDataAvailable[userDataInitialized + i];

                        byte Csr = (byte)(0xFF - Cs);
                        byte Csb = (byte)(0xFF - Ca);
                        a = (byte)(Math.Min(B * Cs, a * Ca) + B * Csr + a * Csb + 0xFF >> 8);

                        userDataAvailable[userDataInitialized + i] = a;
                    }
                }
            }
        }
    }

}
