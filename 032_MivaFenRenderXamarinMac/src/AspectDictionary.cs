/*
 * Blends a source colour onto a run of destination pixels in place, weighted per pixel by a
 * coverage byte. It handles several buffer layouts: packed 32-bit ints, and 4-, 3-, 2- and
 * 1-byte-per-pixel byte arrays. Each layout has two overloads: one reads a per-pixel source array
 * at an offset, the other uses a single packed colour int. Both take a mask array and offset and
 * walk containerCount pixels from fontList in messageCache. Source alpha is halved before use
 * throughout, and a pixel whose effective alpha comes out zero is left untouched. The methods
 * share no state, so each call stands alone.
 */
namespace MivaFen.Render.Xamarin.Mac {
    /// <summary>
    /// Overrides the PaneLayout blending hooks, one method pair per pixel layout, and keeps no
    /// fields of its own.
    /// </summary>
    internal class AspectDictionary : PaneLayout {
        public AspectDictionary() {
        }
        /// <summary>
        /// Packed-int layout with a per-pixel source: currentAddress from uriHandle holds source
        /// pixels, dataCache from addressHandle holds one coverage byte per pixel, and messageCache
        /// from fontList is blended in place. Alpha sits in bits 24-31 of each int.
        /// </summary>
        internal override void JoinBookmark(int[] messageCache, int fontList, int containerCount, int[] currentAddress, int uriHandle, byte[] dataCache, int addressHandle) {
            {
                byte a, b, c, d, e, f, g, h;
                double i, j, k;
                int l = 0;
                for (; l < containerCount; l++) {
                    // The shift binds looser than the addition, so this computes (srcAlpha * mask
                    // + 255) >> 8, an integer approximation of srcAlpha * mask / 255. For example,
                    // alpha 200 and mask 128 give (25600 + 255) >> 8 = 100.
                    e = (byte)((currentAddress[uriHandle + l] >> 24 & 255) * dataCache[addressHandle + l] + 255 >> 8);
                    // Halving caps the effective alpha at 127, so the example value 100 becomes
                    // 50. A zero mask or zero source alpha ends up as 0 and skips the pixel.
                    e /= 2;
                    if (e != 0) {
                        if (e == 255) {
                            messageCache[fontList + l] = currentAddress[uriHandle + l];
                        } else {
                            f = (byte)(currentAddress[uriHandle + l] >> 16 & 255);
                            g = (byte)(currentAddress[uriHandle + l] >> 8 & 255);
                            h = (byte)(currentAddress[uriHandle + l] & 255);
                            a = (byte)(messageCache[fontList + l] >> 24 & 255);
                            b = (byte)(messageCache[fontList + l] >> 16 & 255);
                            c = (byte)(messageCache[fontList + l] >> 8 & 255);
                            d = (byte)(messageCache[fontList + l] & 255);
                            // i is the source weight in 0..1. Because e is non-zero here, i is
                            // positive, which keeps the later division by k away from zero.
                            i = e / 255d;
                            // An opaque destination stays opaque whatever the source, so its alpha
                            // and the plain weight i are kept as they are.
                            if (a != 255) {
                                k = a / 255d;
                                // Porter-Duff "over" for alpha: k = dst + src - dst*src. For dst
                                // 128 and src 127, k = 0.502 + 0.498 - 0.25 = 0.75, so the new
                                // alpha is (byte)191.25 = 191.
                                k = k + i - k * i;
                                a = (byte)(k * 255d);
                                // Rescales the source weight by the combined alpha, so colour
                                // shares stay proportional on a partly transparent destination.
                                // The example gives 0.498 / 0.75 ≈ 0.664, and a fully transparent
                                // destination (k = i) gives weight 1, which takes the source
                                // colour outright.
                                i /= k;
                            }
                            j = 1d - i;
                            // The byte cast truncates rather than rounds. With destination 0,
                            // source 255 and weight 0.664, the result is 255 * 0.664 = 169.3,
                            // stored as 169.
                            d = (byte)(d * j + h * i);
                            c = (byte)(c * j + g * i);
                            b = (byte)(b * j + f * i);
                            // The channels are repacked in the same bit positions they were read
                            // from. An alpha of 128 or more lands in the sign bit of the int.
                            messageCache[fontList + l] = (a << 24) + (b << 16) + (c << 8) + d;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Packed-int layout with one solid colour: currentAddress is the colour, uriHandle from
        /// dataCache supplies the per-pixel coverage, and the channels are unpacked once before the
        /// loop.
        /// </summary>
        internal override void JoinBookmark(int[] messageCache, int fontList, int containerCount, int currentAddress, byte[] uriHandle, int dataCache) {
            byte a, b, c, d;
            byte e = (byte)(currentAddress >> 24 & 255);
            byte f;
            byte g = (byte)(currentAddress >> 16 & 255);
            byte h = (byte)(currentAddress >> 8 & 255);
            byte i = (byte)(currentAddress & 255);
            {
                double j, k, l;
                int m = 0;
                for (; m < containerCount; m++) {
                    // Same rounding shift as the per-pixel overload, followed by the same halving.
                    // The colour's alpha e is fixed, so only the mask varies from pixel to pixel.
                    f = (byte)(e * uriHandle[dataCache + m] + 255 >> 8);
                    f /= 2;
                    if (f != 0) {
                        if (f == 255) {
                            messageCache[fontList + m] = currentAddress;
                        } else {
                            a = (byte)(messageCache[fontList + m] >> 24 & 255);
                            b = (byte)(messageCache[fontList + m] >> 16 & 255);
                            c = (byte)(messageCache[fontList + m] >> 8 & 255);
                            d = (byte)(messageCache[fontList + m] & 255);
                            j = f / 255d;
                            if (a != 255) {
                                l = a / 255d;
                                l = l + j - l * j;
                                a = (byte)(l * 255d);
                                j /= l;
                            }
                            k = 1d - j;
                            d = (byte)(d * k + i * j);
                            c = (byte)(c * k + h * j);
                            b = (byte)(b * k + g * j);
                            messageCache[fontList + m] = (a << 24) + (b << 16) + (c << 8) + d;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Four-byte layout: bytes 0-2 are colour and byte 3 is alpha, for both the source
        /// (currentAddress from uriHandle) and the destination (messageCache from fontList). The
        /// mask stays at one byte per pixel.
        /// </summary>
        internal override void JoinBookmark(byte[] messageCache, int fontList, int containerCount, byte[] currentAddress, int uriHandle, byte[] dataCache, int addressHandle) {
            {
                byte a, b, c, d, e, f, g, h;
                double i, j, k;
                int l = 0;
                for (; l < containerCount; l++) {
                    // A zero mask skips the pixel before any source bytes are read.
                    if (dataCache[addressHandle + l] != 0) {
                        // Only the source alpha is halved here; the mask enters the weight below
                        // unchanged.
                        e = currentAddress[uriHandle + 4 * l + 3];
                        e /= 2;
                        if (e != 0) {
                            f = currentAddress[uriHandle + 4 * l];
                            g = currentAddress[uriHandle + 4 * l + 1];
                            h = currentAddress[uriHandle + 4 * l + 2];
                            b = messageCache[fontList + 4 * l];
                            c = messageCache[fontList + 4 * l + 1];
                            d = messageCache[fontList + 4 * l + 2];
                            a = messageCache[fontList + 4 * l + 3];
                            // The weight is computed in floating point as mask * halvedAlpha /
                            // 255². Mask 255 with source alpha 255 gives 127/255 ≈ 0.498, and mask
                            // 128 gives 16256 / 65025 = 0.25.
                            i = dataCache[addressHandle + l] * e / 255d / 255d;
                            if (a != 255) {
                                k = a / 255d;
                                k = k + i - k * i;
                                a = (byte)(k * 255d);
                                i /= k;
                            }
                            j = 1d - i;
                            d = (byte)(d * j + h * i);
                            c = (byte)(c * j + g * i);
                            b = (byte)(b * j + f * i);
                            // Colour bytes go back to the same offsets they came from, so channel
                            // order is kept positionally and never reinterpreted.
                            messageCache[fontList + 4 * l] = b;
                            messageCache[fontList + 4 * l + 1] = c;
                            messageCache[fontList + 4 * l + 2] = d;
                            messageCache[fontList + 4 * l + 3] = a;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Four-byte layout with one solid colour. Bits 16, 8 and 0 of currentAddress map to
        /// destination bytes 0, 1 and 2, and bits 24-31 supply the alpha.
        /// </summary>
        internal override void JoinBookmark(byte[] messageCache, int fontList, int containerCount, int currentAddress, byte[] uriHandle, int dataCache) {
            byte a, b, c, d, e;
            // These colour channels never change inside the loop, so they are extracted once
            // before it.
            byte f = (byte)(currentAddress >> 16 & 255);
            byte g = (byte)(currentAddress >> 8 & 255);
            byte h = (byte)(currentAddress & 255);
            {
                double i, j, k;
                int l = 0;
                for (; l < containerCount; l++) {
                    // The colour alpha is re-read on every pixel because e is overwritten below by
                    // the halved and mask-scaled value.
                    if (uriHandle[dataCache + l] != 0) {
                        e = (byte)(currentAddress >> 24 & 255);
                        e /= 2;
                        if (e != 0) {
                            // Here halving happens before the mask scaling, which is the reverse
                            // of the packed-int overloads. The rounding shift is the same: alpha
                            // 255 becomes 127, and with mask 255 gives (32385 + 255) >> 8 = 127.
                            e = (byte)(e * uriHandle[dataCache + l] + 255 >> 8);
                            if (e == 255) {
                                messageCache[fontList + 4 * l] = f;
                                messageCache[fontList + 4 * l + 1] = g;
                                messageCache[fontList + 4 * l + 2] = h;
                                messageCache[fontList + 4 * l + 3] = e;
                            } else {
                                b = messageCache[fontList + 4 * l];
                                c = messageCache[fontList + 4 * l + 1];
                                d = messageCache[fontList + 4 * l + 2];
                                a = messageCache[fontList + 4 * l + 3];
                                i = e / 255d;
                                if (a != 255) {
                                    k = a / 255d;
                                    k = k + i - k * i;
                                    a = (byte)(k * 255d);
                                    i /= k;
                                }
                                j = 1d - i;
                                d = (byte)(d * j + h * i);
                                c = (byte)(c * j + g * i);
                                b = (byte)(b * j + f * i);
                                messageCache[fontList + 4 * l] = b;
                                messageCache[fontList + 4 * l + 1] = c;
                                messageCache[fontList + 4 * l + 2] = d;
                                messageCache[fontList + 4 * l + 3] = a;
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// One-byte destination with a two-byte source (value, then alpha at +1). The destination
        /// has no alpha, so the result is a plain linear mix of the value bytes.
        /// </summary>
        internal override void ShowComponent(byte[] messageCache, int fontList, int containerCount, byte[] currentAddress, int uriHandle, byte[] dataCache, int addressHandle) {
            {
                byte a, b, c;
                double d, e;
                int f = 0;
                for (; f < containerCount; f++) {
                    if (dataCache[addressHandle + f] != 0) {
                        // The source alpha is at odd offsets, and it is halved just like in the
                        // other layouts.
                        b = currentAddress[uriHandle + 2 * f + 1];
                        b /= 2;
                        if (b != 0) {
                            c = currentAddress[uriHandle + 2 * f];
                            a = messageCache[fontList + f];
                            // The same mask * halvedAlpha / 255² weight as the four-byte overload.
                            // With no destination alpha there is no rescaling step, so the value
                            // is simply d parts source to e parts destination.
                            d = dataCache[addressHandle + f] * b / 255d / 255d;
                            e = 1d - d;
                            a = (byte)(a * e + c * d);
                            messageCache[fontList + f] = a;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// One-byte destination with one solid colour: bits 8-15 of currentAddress act as alpha and
        /// bits 0-7 as the grey value.
        /// </summary>
        internal override void ShowComponent(byte[] messageCache, int fontList, int containerCount, int currentAddress, byte[] uriHandle, int dataCache) {
            byte a;
            // This initial alpha read is overwritten on each pixel. Only c, the value byte,
            // carries across iterations unchanged.
            byte b = (byte)(currentAddress >> 8 & 255);
            byte c = (byte)(currentAddress & 255);
            {
                double d, e;
                int f = 0;
                for (; f < containerCount; f++) {
                    if (uriHandle[dataCache + f] != 0) {
                        // b is reloaded on every pixel because the next line halves it in place.
                        // Without this reload the halving would compound across the run and fade
                        // the colour towards zero.
                        b = (byte)(currentAddress >> 8 & 255);
                        b /= 2;
                        if (b != 0) {
                            a = messageCache[fontList + f];
                            d = uriHandle[dataCache + f] * b / 255d / 255d;
                            e = 1d - d;
                            a = (byte)(a * e + c * d);
                            messageCache[fontList + f] = a;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Two-byte destination (value, then alpha) with a two-byte source. This is the alpha-aware
        /// counterpart of ShowComponent.
        /// </summary>
        internal override void FormatMemory(byte[] messageCache, int fontList, int containerCount, byte[] currentAddress, int uriHandle, byte[] dataCache, int addressHandle) {
            {
                byte a, b, c, d;
                double e, f, g;
                int h = 0;
                for (; h < containerCount; h++) {
                    if (dataCache[addressHandle + h] != 0) {
                        c = currentAddress[uriHandle + 2 * h + 1];
                        c /= 2;
                        if (c != 0) {
                            d = currentAddress[uriHandle + 2 * h];
                            // The destination value is at even offsets and its alpha at odd
                            // offsets. The alpha takes part in the "over" combination below.
                            b = messageCache[fontList + 2 * h];
                            a = messageCache[fontList + 2 * h + 1];
                            e = dataCache[addressHandle + h] * c / 255d / 255d;
                            // The same alpha combination and weight rescaling as the four-byte
                            // path. For example, destination alpha 0 makes the weight 1, so the
                            // source value replaces the destination value.
                            if (a != 255) {
                                g = a / 255d;
                                g = g + e - g * e;
                                a = (byte)(g * 255d);
                                e /= g;
                            }
                            f = 1d - e;
                            b = (byte)(b * f + d * e);
                            messageCache[fontList + 2 * h] = b;
                            messageCache[fontList + 2 * h + 1] = a;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Two-byte destination with one solid colour: bits 8-15 are the alpha and bits 0-7 the
        /// value, as in the one-byte solid overload.
        /// </summary>
        internal override void FormatMemory(byte[] messageCache, int fontList, int containerCount, int currentAddress, byte[] uriHandle, int dataCache) {
            byte a, b;
            byte c = (byte)(currentAddress >> 8 & 255);
            byte d = (byte)(currentAddress & 255);
            {
                double e, f, g;
                int h = 0;
                for (; h < containerCount; h++) {
                    if (uriHandle[dataCache + h] != 0) {
                        // The alpha is reloaded each pixel because it is halved in place right
                        // after. Without the reload the halving would compound across iterations.
                        c = (byte)(currentAddress >> 8 & 255);
                        c /= 2;
                        if (c != 0) {
                            b = messageCache[fontList + 2 * h];
                            a = messageCache[fontList + 2 * h + 1];
                            e = uriHandle[dataCache + h] * c / 255d / 255d;
                            if (a != 255) {
                                g = a / 255d;
                                g = g + e - g * e;
                                a = (byte)(g * 255d);
                                e /= g;
                            }
                            f = 1d - e;
                            b = (byte)(b * f + d * e);
                            messageCache[fontList + 2 * h] = b;
                            messageCache[fontList + 2 * h + 1] = a;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Three-byte destination with no alpha, and a four-byte source whose alpha is at +3.
        /// Source bytes 0-2 blend positionally into destination bytes 0-2.
        /// </summary>
        internal override void InsertDialog(byte[] messageCache, int fontList, int containerCount, byte[] currentAddress, int uriHandle, byte[] dataCache, int addressHandle) {
            {
                byte a, b, c, d, e, f, g;
                double h, i;
                int j = 0;
                for (; j < containerCount; j++) {
                    if (dataCache[addressHandle + j] != 0) {
                        d = currentAddress[uriHandle + 4 * j + 3];
                        d /= 2;
                        if (d != 0) {
                            e = currentAddress[uriHandle + 4 * j];
                            f = currentAddress[uriHandle + 4 * j + 1];
                            g = currentAddress[uriHandle + 4 * j + 2];
                            // Destination pixels are three bytes apart while source pixels are
                            // four, hence the differing strides 3*j and 4*j.
                            a = messageCache[fontList + 3 * j];
                            b = messageCache[fontList + 3 * j + 1];
                            c = messageCache[fontList + 3 * j + 2];
                            // The same mask-times-halved-alpha weight as the other byte layouts.
                            // Since there is no destination alpha to update, this is a direct
                            // linear mix.
                            h = dataCache[addressHandle + j] * d / 255d / 255d;
                            i = 1d - h;
                            c = (byte)(c * i + g * h);
                            b = (byte)(b * i + f * h);
                            a = (byte)(a * i + e * h);
                            messageCache[fontList + 3 * j] = a;
                            messageCache[fontList + 3 * j + 1] = b;
                            messageCache[fontList + 3 * j + 2] = c;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Three-byte destination with one solid colour. Bits 24-31 are the alpha, and bits 16, 8
        /// and 0 map to destination bytes 0, 1 and 2.
        /// </summary>
        internal override void InsertDialog(byte[] messageCache, int fontList, int containerCount, int currentAddress, byte[] uriHandle, int dataCache) {
            byte a, b, c;
            byte d = (byte)(currentAddress >> 24 & 255);
            byte e = (byte)(currentAddress >> 16 & 255);
            byte f = (byte)(currentAddress >> 8 & 255);
            byte g = (byte)(currentAddress & 255);
            {
                double h, i;
                int j = 0;
                for (; j < containerCount; j++) {
                    if (uriHandle[dataCache + j] != 0) {
                        // d is reloaded each pixel because it is halved in place on the next line.
                        // Reusing the halved value would keep shrinking the alpha along the run.
                        d = (byte)(currentAddress >> 24 & 255);
                        d /= 2;
                        if (d != 0) {
                            a = messageCache[fontList + 3 * j];
                            b = messageCache[fontList + 3 * j + 1];
                            c = messageCache[fontList + 3 * j + 2];
                            h = uriHandle[dataCache + j] * d / 255d / 255d;
                            i = 1d - h;
                            c = (byte)(c * i + g * h);
                            b = (byte)(b * i + f * h);
                            a = (byte)(a * i + e * h);
                            messageCache[fontList + 3 * j] = a;
                            messageCache[fontList + 3 * j + 1] = b;
                            messageCache[fontList + 3 * j + 2] = c;
                        }
                    }
                }
            }
        }
    }
}
