/*
 * Blends source pixels into a destination buffer in place, using the premultiplied lighten formula
 * for colour and the source-over union for alpha, with each pixel weighted by its own coverage
 * byte. Each method name handles one destination layout. AddImage handles a value plus alpha in
 * two bytes, UnregisterTextFile one value byte, and RegisterNetwork three colour bytes with no
 * alpha. PublishEditor covers both packed 32-bit ints and four-byte groups with alpha last. For
 * each layout, one overload reads a source buffer pixel by pixel and the other applies a single
 * packed colour to every pixel. No state is kept between calls, and the destination array is the
 * only thing any method writes.
 */
using System;

namespace MivaFen.Render.Xamarin.Android
{
    /// <summary>
    /// Four members numbered 0 to 3, whose names and values repeat the first four members of
    /// FormSite.
    /// </summary>
    internal enum FormTree
    {
        activeContainer = 0,
        categoryInitialized = 1,
        activeWindow = 2,
        lastVariable = 3
    }

    /// <summary>
    /// Three members numbered 0 to 2, matching the first three members of FormSite and FormTree.
    /// </summary>
    internal enum ProcessDictionary
    {
        activeContainer = 0,
        categoryInitialized = 1,
        activeWindow = 2
    }

    /// <summary>
    /// Holds no fields, and every override follows the same per-pixel recipe. It skips a pixel
    /// whose coverage byte is 0 and scales the source alpha by coverage unless coverage is 255. It
    /// skips again if the scaled alpha is 0, then premultiplies both sides, blends and writes back.
    /// Arithmetic stays in int until the final byte cast. Because + binds tighter than &gt;&gt;, x
    /// * y + 255 &gt;&gt; 8 is (x * y + 255) &gt;&gt; 8, an approximate division by 255 that keeps
    /// 0 at 0 and 255 * 255 at 255.
    /// </summary>
    internal class IconAttribute : PluginStack
    {
        /// <summary>
        /// Blends a packed-int source into a packed-int destination for activeWindow pixels. Pixel
        /// i2 comes from lastVariable[timerDisposed + i2], its coverage from
        /// firstCancel[propStoreID + i2], and the result goes to
        /// activeContainer[categoryInitialized + i2]. Every array must reach its offset plus
        /// activeWindow, or indexing throws. Zero or a negative count leaves the destination
        /// untouched.
        /// </summary>
        internal override void PublishEditor(int[] activeContainer, int categoryInitialized, int activeWindow, int[] lastVariable, int timerDisposed, byte[] firstCancel, int propStoreID)
        {
            // h, i, j and k hold the source alpha and colours, and a, b, c and d the destination
            // alpha and colours. e to g and l to n are the premultiplied forms.
            byte a, b, c, d, e, f, g, h, i, j, k, l, m, n;
            for (int i2 = 0; i2 < activeWindow; i2++)
            {
                if (firstCancel[propStoreID + i2] != 0)
                {
                    // Alpha is the top byte (bits 24-31), followed by three colour bytes. Masking
                    // with 0xff drops the sign bits that the arithmetic shift copies in when the
                    // top byte is 128 or more.
                    h = (byte)(lastVariable[timerDisposed + i2] >> 24 & 0xff);
                    i = (byte)(lastVariable[timerDisposed + i2] >> 16 & 0xff);
                    j = (byte)(lastVariable[timerDisposed + i2] >> 8 & 0xff);
                    k = (byte)(lastVariable[timerDisposed + i2] & 0xff);
                    // Coverage 255 leaves alpha unchanged without a multiply. Otherwise, for
                    // example, alpha 255 with coverage 128 gives (32640 + 255) >> 8 = 128.
                    if (firstCancel[propStoreID + i2] < 255)
                    {
                        h = (byte)(h * firstCancel[propStoreID + i2] + 255 >> 8);
                    }

                    // A source whose scaled alpha is 0 cannot change the pixel, so the destination
                    // word is not rewritten.
                    if (h != 0)
                    {
                        // l, m and n are the source colours premultiplied by the scaled source
                        // alpha h.
                        l = (byte)(i * h + 255 >> 8);
                        m = (byte)(j * h + 255 >> 8);
                        n = (byte)(k * h + 255 >> 8);
                        a = (byte)(activeContainer[categoryInitialized + i2] >> 24 & 0xff);
                        b = (byte)(activeContainer[categoryInitialized + i2] >> 16 & 0xff);
                        c = (byte)(activeContainer[categoryInitialized + i2] >> 8 & 0xff);
                        d = (byte)(activeContainer[categoryInitialized + i2] & 0xff);
                        // e, f and g are the destination colours premultiplied by the destination
                        // alpha a.
                        e = (byte)(b * a + 255 >> 8);
                        f = (byte)(c * a + 255 >> 8);
                        g = (byte)(d * a + 255 >> 8);
                        // Despite the names, invSrcA is 255 minus the destination alpha and
                        // invDstA is 255 minus the source alpha, and the formulas below use them
                        // that way.
                        byte invSrcA = (byte)(255 - a);
                        byte invDstA = (byte)(255 - h);
                        // Per channel this computes max(Sc·Da, Dc·Sa) + Sc·(1 − Da) + Dc·(1 − Sa),
                        // scaled by 255 and shifted back. With both sides opaque it picks the
                        // larger channel: source 200 against destination 90 gives max(51000,
                        // 22950) + 255 = 51255, and 51255 >> 8 = 200.
                        b = (byte)(Math.Max(l * a, e * h) + l * invSrcA + e * invDstA + 255 >> 8);
                        c = (byte)(Math.Max(m * a, f * h) + m * invSrcA + f * invDstA + 255 >> 8);
                        d = (byte)(Math.Max(n * a, g * h) + n * invSrcA + g * invDstA + 255 >> 8);
                        // The new alpha is the union Sa + Da − Sa·Da. For example, 128 and 128
                        // give 256 − ((16384 + 255) >> 8) = 256 − 64 = 192.
                        a = (byte)(h + a - (h * a + 255 >> 8));
                        // Repacks with alpha on top. The channel bytes stored are the blended
                        // products as computed, with no division by the new alpha, and a top byte
                        // of 128 or more simply makes the int negative.
                        activeContainer[categoryInitialized + i2] = (a << 24) + (b << 16) + (c << 8) + d;
                    }
                }
            }
        }

        /// <summary>
        /// Blends one packed colour, lastVariable, into activeContainer from categoryInitialized
        /// for activeWindow pixels. Each pixel is weighted by timerDisposed[firstCancel + i2], and
        /// the lighten and union steps match the overload above.
        /// </summary>
        internal override void PublishEditor(int[] activeContainer, int categoryInitialized, int activeWindow, int lastVariable, byte[] timerDisposed, int firstCancel)
        {
            byte a, b, c, d, e, f, g, h;
            // The colour bytes are the same for every pixel, so they are unpacked once before the
            // loop.
            byte i = (byte)(lastVariable >> 16 & 0xff);
            byte j = (byte)(lastVariable >> 8 & 0xff);
            byte k = (byte)(lastVariable & 0xff);
            // unchecked makes the byte casts truncate whatever the project's overflow-checking
            // setting is.
            unchecked
            {
                byte l, m, n;
                for (int i2 = 0; i2 < activeWindow; i2++)
                {
                    if (timerDisposed[firstCancel + i2] != 0)
                    {
                        // Alpha is reread from the colour on every pixel because the coverage
                        // scaling overwrites h. Reading it once would compound the scaling from
                        // pixel to pixel.
                        h = (byte)(lastVariable >> 24 & 0xff);
                        if (timerDisposed[firstCancel + i2] < 255)
                        {
                            h = (byte)(h * timerDisposed[firstCancel + i2] + 255 >> 8);
                        }

                        if (h != 0)
                        {
                            l = (byte)(i * h + 255 >> 8);
                            m = (byte)(j * h + 255 >> 8);
                            n = (byte)(k * h + 255 >> 8);
                            a = (byte)(activeContainer[categoryInitialized + i2] >> 24 & 0xff);
                            b = (byte)(activeContainer[categoryInitialized + i2] >> 16 & 0xff);
                            c = (byte)(activeContainer[categoryInitialized + i2] >> 8 & 0xff);
                            d = (byte)(activeContainer[categoryInitialized + i2] & 0xff);
                            e = (byte)(b * a + 255 >> 8);
                            f = (byte)(c * a + 255 >> 8);
                            g = (byte)(d * a + 255 >> 8);
                            byte invSrcA = (byte)(255 - a);
                            byte invDstA = (byte)(255 - h);
                            b = (byte)(Math.Max(l * a, e * h) + l * invSrcA + e * invDstA + 255 >> 8);
                            c = (byte)(Math.Max(m * a, f * h) + m * invSrcA + f * invDstA + 255 >> 8);
                            d = (byte)(Math.Max(n * a, g * h) + n * invSrcA + g * invDstA + 255 >> 8);
                            a = (byte)(h + a - (h * a + 255 >> 8));
                            activeContainer[categoryInitialized + i2] = (a << 24) + (b << 16) + (c << 8) + d;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Uses the same blend as the packed-int overload, but both buffers hold four bytes per
        /// pixel: three colour bytes, then alpha. Pixel i2 therefore starts at offset + 4 * i2,
        /// while coverage stays one byte per pixel at propStoreID + i2. The destination must hold
        /// categoryInitialized + 4 * activeWindow bytes and the source timerDisposed + 4 *
        /// activeWindow.
        /// </summary>
        internal override void PublishEditor(byte[] activeContainer, int categoryInitialized, int activeWindow, byte[] lastVariable, int timerDisposed, byte[] firstCancel, int propStoreID)
        {
            byte a, b, c, d, e, f, g, h, i, j, k, l, m, n;
            for (int i2 = 0; i2 < activeWindow; i2++)
            {
                if (firstCancel[propStoreID + i2] != 0)
                {
                    i = lastVariable[timerDisposed + 4 * i2];
                    j = lastVariable[timerDisposed + 4 * i2 + 1];
                    k = lastVariable[timerDisposed + 4 * i2 + 2];
                    // Alpha sits at byte 3 of each group here, whereas in the packed form it is
                    // the top byte.
                    h = lastVariable[timerDisposed + 4 * i2 + 3];
                    if (firstCancel[propStoreID + i2] < 255)
                    {
                        h = (byte)(h * firstCancel[propStoreID + i2] + 255 >> 8);
                    }

                    if (h != 0)
                    {
                        l = (byte)(i * h + 255 >> 8);
                        m = (byte)(j * h + 255 >> 8);
                        n = (byte)(k * h + 255 >> 8);
                        b = activeContainer[categoryInitialized + 4 * i2];
                        c = activeContainer[categoryInitialized + 4 * i2 + 1];
                        d = activeContainer[categoryInitialized + 4 * i2 + 2];
                        a = activeContainer[categoryInitialized + 4 * i2 + 3];
                        e = (byte)(b * a + 255 >> 8);
                        f = (byte)(c * a + 255 >> 8);
                        g = (byte)(d * a + 255 >> 8);
                        byte invSrcA = (byte)(255 - a);
                        byte invDstA = (byte)(255 - h);
                        b = (byte)(Math.Max(l * a, e * h) + l * invSrcA + e * invDstA + 255 >> 8);
                        c = (byte)(Math.Max(m * a, f * h) + m * invSrcA + f * invDstA + 255 >> 8);
                        d = (byte)(Math.Max(n * a, g * h) + n * invSrcA + g * invDstA + 255 >> 8);
                        a = (byte)(h + a - (h * a + 255 >> 8));
                        // The bytes are stored back in the order they were read, three colours
                        // then alpha.
                        activeContainer[categoryInitialized + 4 * i2] = b;
                        activeContainer[categoryInitialized + 4 * i2 + 1] = c;
                        activeContainer[categoryInitialized + 4 * i2 + 2] = d;
                        activeContainer[categoryInitialized + 4 * i2 + 3] = a;
                    }
                }
            }
        }

        /// <summary>
        /// Blends a single packed colour into four-byte groups, each pixel weighted by
        /// timerDisposed[firstCancel + i2]. The colour's alpha is in bits 24-31 and its colours in
        /// the bytes below.
        /// </summary>
        internal override void PublishEditor(byte[] activeContainer, int categoryInitialized, int activeWindow, int lastVariable, byte[] timerDisposed, int firstCancel)
        {
            byte a, b, c, d, e, f, g, h;
            byte i = (byte)(lastVariable >> 16 & 0xff);
            byte j = (byte)(lastVariable >> 8 & 0xff);
            byte k = (byte)(lastVariable & 0xff);
            unchecked
            {
                byte l, m, n;
                for (int i2 = 0; i2 < activeWindow; i2++)
                {
                    if (timerDisposed[firstCancel + i2] != 0)
                    {
                        // As in the packed-colour int overload, alpha is restored from the colour
                        // for each pixel before coverage scales it.
                        h = (byte)(lastVariable >> 24 & 0xff);
                        if (timerDisposed[firstCancel + i2] < 255)
                        {
                            h = (byte)(h * timerDisposed[firstCancel + i2] + 255 >> 8);
                        }

                        if (h != 0)
                        {
                            l = (byte)(i * h + 255 >> 8);
                            m = (byte)(j * h + 255 >> 8);
                            n = (byte)(k * h + 255 >> 8);
                            b = activeContainer[categoryInitialized + 4 * i2];
                            c = activeContainer[categoryInitialized + 4 * i2 + 1];
                            d = activeContainer[categoryInitialized + 4 * i2 + 2];
                            a = activeContainer[categoryInitialized + 4 * i2 + 3];
                            e = (byte)(b * a + 255 >> 8);
                            f = (byte)(c * a + 255 >> 8);
                            g = (byte)(d * a + 255 >> 8);
                            byte invSrcA = (byte)(255 - a);
                            byte invDstA = (byte)(255 - h);
                            b = (byte)(Math.Max(l * a, e * h) + l * invSrcA + e * invDstA + 255 >> 8);
                            c = (byte)(Math.Max(m * a, f * h) + m * invSrcA + f * invDstA + 255 >> 8);
                            d = (byte)(Math.Max(n * a, g * h) + n * invSrcA + g * invDstA + 255 >> 8);
                            a = (byte)(h + a - (h * a + 255 >> 8));
                            activeContainer[categoryInitialized + 4 * i2] = b;
                            activeContainer[categoryInitialized + 4 * i2 + 1] = c;
                            activeContainer[categoryInitialized + 4 * i2 + 2] = d;
                            activeContainer[categoryInitialized + 4 * i2 + 3] = a;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Blends a four-byte source (alpha in byte 3) into a destination of three bytes per pixel
        /// with no alpha byte. The fixed a = 255 treats that destination as opaque, and only its
        /// three colour bytes are written. Source pixel i2 starts at timerDisposed + 4 * i2 and
        /// destination pixel i2 at categoryInitialized + 3 * i2.
        /// </summary>
        internal override void RegisterNetwork(byte[] activeContainer, int categoryInitialized, int activeWindow, byte[] lastVariable, int timerDisposed, byte[] firstCancel, int propStoreID)
        {
            byte a = 255, h, i, j, k, l, m, n;
            for (int i2 = 0; i2 < activeWindow; i2++)
            {
                if (firstCancel[propStoreID + i2] != 0)
                {
                    i = lastVariable[timerDisposed + 4 * i2];
                    j = lastVariable[timerDisposed + 4 * i2 + 1];
                    k = lastVariable[timerDisposed + 4 * i2 + 2];
                    h = lastVariable[timerDisposed + 4 * i2 + 3];
                    if (firstCancel[propStoreID + i2] < 255)
                    {
                        h = (byte)(h * firstCancel[propStoreID + i2] + 255 >> 8);
                    }

                    if (h != 0)
                    {
                        l = (byte)(i * h + 255 >> 8);
                        m = (byte)(j * h + 255 >> 8);
                        n = (byte)(k * h + 255 >> 8);
                        byte b, c, d, e, f, g;
                        b = activeContainer[categoryInitialized + 3 * i2];
                        c = activeContainer[categoryInitialized + 3 * i2 + 1];
                        d = activeContainer[categoryInitialized + 3 * i2 + 2];
                        // With a at 255, e, f and g equal the destination bytes. b * 255 + 255 is
                        // 255 * (b + 1), and shifting right by 8 returns b for every b from 0 to
                        // 255; for example, 100 gives 25755 >> 8 = 100.
                        e = (byte)(b * a + 255 >> 8);
                        f = (byte)(c * a + 255 >> 8);
                        g = (byte)(d * a + 255 >> 8);
                        // invSrcA is therefore 0, so the l * invSrcA term drops out and each
                        // channel becomes max(l * 255, e * h) + e * (255 − h), shifted down.
                        byte invSrcA = (byte)(255 - a);
                        byte invDstA = (byte)(255 - h);
                        b = (byte)(Math.Max(l * a, e * h) + l * invSrcA + e * invDstA + 255 >> 8);
                        c = (byte)(Math.Max(m * a, f * h) + m * invSrcA + f * invDstA + 255 >> 8);
                        d = (byte)(Math.Max(n * a, g * h) + n * invSrcA + g * invDstA + 255 >> 8);
                        // Only colour is written back, since this destination layout holds no
                        // alpha byte.
                        activeContainer[categoryInitialized + 3 * i2] = b;
                        activeContainer[categoryInitialized + 3 * i2 + 1] = c;
                        activeContainer[categoryInitialized + 3 * i2 + 2] = d;
                    }
                }
            }
        }

        /// <summary>
        /// Blends a single colour into the three-byte destination, which is treated as opaque. The
        /// colour bytes are unpacked once from lastVariable, and alpha is reread per pixel and
        /// scaled by timerDisposed[firstCancel + i2]. The result goes to categoryInitialized + 3 *
        /// i2.
        /// </summary>
        internal override void RegisterNetwork(byte[] activeContainer, int categoryInitialized, int activeWindow, int lastVariable, byte[] timerDisposed, int firstCancel)
        {
            byte a = 255;
            byte b, c, d, e, f, g, h;
            byte i = (byte)(lastVariable >> 16 & 0xff);
            byte j = (byte)(lastVariable >> 8 & 0xff);
            byte k = (byte)(lastVariable & 0xff);
            unchecked
            {
                byte l, m, n;
                for (int i2 = 0; i2 < activeWindow; i2++)
                {
                    if (timerDisposed[firstCancel + i2] != 0)
                    {
                        h = (byte)(lastVariable >> 24 & 0xff);
                        if (timerDisposed[firstCancel + i2] < 255)
                        {
                            h = (byte)(h * timerDisposed[firstCancel + i2] + 255 >> 8);
                        }

                        if (h != 0)
                        {
                            l = (byte)(i * h + 255 >> 8);
                            m = (byte)(j * h + 255 >> 8);
                            n = (byte)(k * h + 255 >> 8);
                            b = activeContainer[categoryInitialized + 3 * i2];
                            c = activeContainer[categoryInitialized + 3 * i2 + 1];
                            d = activeContainer[categoryInitialized + 3 * i2 + 2];
                            e = (byte)(b * a + 255 >> 8);
                            f = (byte)(c * a + 255 >> 8);
                            g = (byte)(d * a + 255 >> 8);
                            byte invSrcA = (byte)(255 - a);
                            byte invDstA = (byte)(255 - h);
                            b = (byte)(Math.Max(l * a, e * h) + l * invSrcA + e * invDstA + 255 >> 8);
                            c = (byte)(Math.Max(m * a, f * h) + m * invSrcA + f * invDstA + 255 >> 8);
                            d = (byte)(Math.Max(n * a, g * h) + n * invSrcA + g * invDstA + 255 >> 8);
                            activeContainer[categoryInitialized + 3 * i2] = b;
                            activeContainer[categoryInitialized + 3 * i2 + 1] = c;
                            activeContainer[categoryInitialized + 3 * i2 + 2] = d;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Blends a two-byte source, a value then its alpha, into a destination of one value byte
        /// per pixel with an implied alpha of 255. That single channel goes through the same
        /// lighten formula as the colour channels elsewhere. Source pixel i starts at timerDisposed
        /// + 2 * i and destination pixel i at categoryInitialized + i.
        /// </summary>
        internal override void UnregisterTextFile(byte[] activeContainer, int categoryInitialized, int activeWindow, byte[] lastVariable, int timerDisposed, byte[] firstCancel, int propStoreID)
        {
            byte a = 255, e, d;
            for (int i = 0; i < activeWindow; i++)
            {
                if (firstCancel[propStoreID + i] != 0)
                {
                    e = lastVariable[timerDisposed + 2 * i];
                    d = lastVariable[timerDisposed + 2 * i + 1];
                    if (firstCancel[propStoreID + i] < 255)
                    {
                        d = (byte)(d * firstCancel[propStoreID + i] + 255 >> 8);
                    }

                    if (d != 0)
                    {
                        byte f, b, c;
                        // f is the source value premultiplied by its scaled alpha d, and c equals
                        // the destination byte because a is 255.
                        f = (byte)(e * d + 255 >> 8);
                        b = activeContainer[categoryInitialized + i];
                        c = (byte)(b * a + 255 >> 8);
                        byte invSrcA = (byte)(255 - a);
                        byte invDstA = (byte)(255 - d);
                        // Take an opaque source (d = 255) with value 60 over destination 150: f =
                        // 60 and c = 150, so max(15300, 38250) + 0 + 0 + 255 = 38505. 38505 >> 8 =
                        // 150, the larger of the two values.
                        b = (byte)(Math.Max(f * a, c * d) + f * invSrcA + c * invDstA + 255 >> 8);
                        activeContainer[categoryInitialized + i] = b;
                    }
                }
            }
        }

        /// <summary>
        /// Blends a single value into the one-byte destination. The value is the low byte of
        /// lastVariable and its alpha is bits 8-15, reread per pixel before coverage from
        /// timerDisposed[firstCancel + i] scales it. Higher bits are not used.
        /// </summary>
        internal override void UnregisterTextFile(byte[] activeContainer, int categoryInitialized, int activeWindow, int lastVariable, byte[] timerDisposed, int firstCancel)
        {
            byte a = 255, b, c, d;
            byte e = (byte)(lastVariable & 0xff);
            unchecked
            {
                byte f;
                for (int i = 0; i < activeWindow; i++)
                {
                    if (timerDisposed[firstCancel + i] != 0)
                    {
                        d = (byte)(lastVariable >> 8 & 0xff);
                        if (timerDisposed[firstCancel + i] < 255)
                        {
                            d = (byte)(d * timerDisposed[firstCancel + i] + 255 >> 8);
                        }

                        if (d != 0)
                        {
                            f = (byte)(e * d + 255 >> 8);
                            b = activeContainer[categoryInitialized + i];
                            c = (byte)(b * a + 255 >> 8);
                            byte invSrcA = (byte)(255 - a);
                            byte invDstA = (byte)(255 - d);
                            b = (byte)(Math.Max(f * a, c * d) + f * invSrcA + c * invDstA + 255 >> 8);
                            activeContainer[categoryInitialized + i] = b;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Blends a two-byte source into a two-byte destination, each pixel a value then alpha.
        /// Unlike UnregisterTextFile, this reads the destination alpha, uses it in the blend and
        /// updates it with the source-over union. Pixel i starts at offset + 2 * i in both buffers,
        /// and its coverage is firstCancel[propStoreID + i].
        /// </summary>
        internal override void AddImage(byte[] activeContainer, int categoryInitialized, int activeWindow, byte[] lastVariable, int timerDisposed, byte[] firstCancel, int propStoreID)
        {
            byte a, b, c, d, e, f;
            for (int i = 0; i < activeWindow; i++)
            {
                if (firstCancel[propStoreID + i] != 0)
                {
                    e = lastVariable[timerDisposed + 2 * i];
                    d = lastVariable[timerDisposed + 2 * i + 1];
                    if (firstCancel[propStoreID + i] < 255)
                    {
                        d = (byte)(d * firstCancel[propStoreID + i] + 255 >> 8);
                    }

                    if (d != 0)
                    {
                        f = (byte)(e * d + 255 >> 8);
                        b = activeContainer[categoryInitialized + 2 * i];
                        a = activeContainer[categoryInitialized + 2 * i + 1];
                        // c is the destination value premultiplied by the destination's own alpha.
                        c = (byte)(b * a + 255 >> 8);
                        byte invSrcA = (byte)(255 - a);
                        byte invDstA = (byte)(255 - d);
                        b = (byte)(Math.Max(f * a, c * d) + f * invSrcA + c * invDstA + 255 >> 8);
                        // The union keeps opaque sources opaque: with d = 255 this gives 255 + a −
                        // ((255 * a + 255) >> 8) = 255 + a − a = 255.
                        a = (byte)(d + a - (d * a + 255 >> 8));
                        activeContainer[categoryInitialized + 2 * i] = b;
                        activeContainer[categoryInitialized + 2 * i + 1] = a;
                    }
                }
            }
        }

        /// <summary>
        /// Blends a single value into the two-byte destination. The value is the low byte of
        /// lastVariable and its alpha is bits 8-15, reread for each pixel before coverage scales
        /// it.
        /// </summary>
        internal override void AddImage(byte[] activeContainer, int categoryInitialized, int activeWindow, int lastVariable, byte[] timerDisposed, int firstCancel)
        {
            byte a, b, c, d;
            byte e = (byte)(lastVariable & 0xff);
            unchecked
            {
                byte f;
                for (int i = 0; i < activeWindow; i++)
                {
                    if (timerDisposed[firstCancel + i] != 0)
                    {
                        d = (byte)(lastVariable >> 8 & 0xff);
                        if (timerDisposed[firstCancel + i] < 255)
                        {
                            d = (byte)(d * timerDisposed[firstCancel + i] + 255 >> 8);
                        }

                        if (d != 0)
                        {
                            f = (byte)(e * d + 255 >> 8);
                            b = activeContainer[categoryInitialized + 2 * i];
                            a = activeContainer[categoryInitialized + 2 * i + 1];
                            c = (byte)(b * a + 255 >> 8);
                            byte invSrcA = (byte)(255 - a);
                            byte invDstA = (byte)(255 - d);
                            b = (byte)(Math.Max(f * a, c * d) + f * invSrcA + c * invDstA + 255 >> 8);
                            a = (byte)(d + a - (d * a + 255 >> 8));
                            activeContainer[categoryInitialized + 2 * i] = b;
                            activeContainer[categoryInitialized + 2 * i + 1] = a;
                        }
                    }
                }
            }
        }
    }
}
