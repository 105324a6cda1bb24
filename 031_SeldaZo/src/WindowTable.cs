/*
 * Implements the same layouts and overloads as ResourceCollection, but as a plain weighted mix in
 * double precision. Each destination channel becomes dst*(1-w)+src*w, where w is the source alpha
 * times the mask byte, scaled to the range 0–1. Where the destination stores alpha, the result
 * alpha is the union of the two coverages, and w is divided by it so colors are weighted by each
 * side's share of the combined coverage. SortImage and ShowStub destinations carry no alpha and
 * are only mixed. Casts from double to byte truncate rather than round.
 */
namespace SeldaZo {
    internal class WindowTable : ActivityStack {
        public WindowTable() {
        }
        /// <summary>
        /// Packed-int form with alpha in bits 24–31 for both destination and source. The mask is
        /// folded into alpha with integer &gt;&gt;8 before the zero test. A zero mask gives
        /// (0+255)&gt;&gt;8 = 0, so the pixel is skipped without a separate mask check.
        /// </summary>
        internal override void PrintForm(int[] generator, int currentManager, int parentAddress, int[] syncObjectLength, int childName, byte[] keywordsHandle, int rootGenerator) {
            {
                byte a, b, c, d, e, f, g, h;
                double i, j, k;
                int l = 0;
                for (; l < parentAddress; l++) {
                    e = (byte)((syncObjectLength[childName + l] >> 24 & 255) * keywordsHandle[rootGenerator + l] + 255 >> 8);
                    if (e != 0) {
                        // A fully opaque masked source replaces the destination int outright.
                        // Alpha 255 under mask 255 qualifies, since (65025+255)>>8 = 255.
                        if (e == 255) {
                            generator[currentManager + l] = syncObjectLength[childName + l];
                        } else {
                            f = (byte)(syncObjectLength[childName + l] >> 16 & 255);
                            g = (byte)(syncObjectLength[childName + l] >> 8 & 255);
                            h = (byte)(syncObjectLength[childName + l] & 255);
                            a = (byte)(generator[currentManager + l] >> 24 & 255);
                            b = (byte)(generator[currentManager + l] >> 16 & 255);
                            c = (byte)(generator[currentManager + l] >> 8 & 255);
                            d = (byte)(generator[currentManager + l] & 255);
                            i = e / 255d;
                            // An opaque destination stays opaque and keeps w. Otherwise the new
                            // alpha is da+w-da*w, and w is divided by it; since that sum is at
                            // least w and w is above zero here, the divisor is nonzero and w stays
                            // at most 1. Over a fully transparent destination w becomes 1, so the
                            // source color is copied and alpha comes out about e.
                            if (a != 255) {
                                k = a / 255d;
                                k = k + i - k * i;
                                a = (byte)(k * 255d);
                                i /= k;
                            }
                            j = 1d - i;
                            // The two weights sum to 1 and every input is at most 255, so each
                            // product stays within a byte before the cast drops its fraction.
                            d = (byte)(d * j + h * i);
                            c = (byte)(c * j + g * i);
                            b = (byte)(b * j + f * i);
                            generator[currentManager + l] = (a << 24) + (b << 16) + (c << 8) + d;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// A single packed color blended under the mask. Its alpha e is fixed for the call, so the
        /// masked alpha f is the only per-pixel alpha. A masked alpha of 255 writes the whole
        /// packed color, alpha byte included.
        /// </summary>
        internal override void PrintForm(int[] generator, int currentManager, int parentAddress, int syncObjectLength, byte[] childName, int keywordsHandle) {
            byte a, b, c, d;
            byte e = (byte)(syncObjectLength >> 24 & 255);
            byte f;
            byte g = (byte)(syncObjectLength >> 16 & 255);
            byte h = (byte)(syncObjectLength >> 8 & 255);
            byte i = (byte)(syncObjectLength & 255);
            {
                double j, k, l;
                int m = 0;
                for (; m < parentAddress; m++) {
                    f = (byte)(e * childName[keywordsHandle + m] + 255 >> 8);
                    if (f != 0) {
                        if (f == 255) {
                            generator[currentManager + m] = syncObjectLength;
                        } else {
                            a = (byte)(generator[currentManager + m] >> 24 & 255);
                            b = (byte)(generator[currentManager + m] >> 16 & 255);
                            c = (byte)(generator[currentManager + m] >> 8 & 255);
                            d = (byte)(generator[currentManager + m] & 255);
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
                            generator[currentManager + m] = (a << 24) + (b << 16) + (c << 8) + d;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Four bytes per pixel with alpha at offset 3. Here w is computed directly in double as
        /// mask*alpha/65025, with no shortcut for full coverage. A full mask over full alpha still
        /// goes through the mix with w = 1, which yields the source color and alpha 255.
        /// </summary>
        internal override void PrintForm(byte[] generator, int currentManager, int parentAddress, byte[] syncObjectLength, int childName, byte[] keywordsHandle, int rootGenerator) {
            {
                byte a, b, c, d, e, f, g, h;
                double i, j, k;
                int l = 0;
                for (; l < parentAddress; l++) {
                    if (keywordsHandle[rootGenerator + l] != 0) {
                        e = syncObjectLength[childName + 4 * l + 3];
                        if (e != 0) {
                            f = syncObjectLength[childName + 4 * l];
                            g = syncObjectLength[childName + 4 * l + 1];
                            h = syncObjectLength[childName + 4 * l + 2];
                            b = generator[currentManager + 4 * l];
                            c = generator[currentManager + 4 * l + 1];
                            d = generator[currentManager + 4 * l + 2];
                            a = generator[currentManager + 4 * l + 3];
                            i = keywordsHandle[rootGenerator + l] * e / 255d / 255d;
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
                            generator[currentManager + 4 * l] = b;
                            generator[currentManager + 4 * l + 1] = c;
                            generator[currentManager + 4 * l + 2] = d;
                            generator[currentManager + 4 * l + 3] = a;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Packed color into four-byte pixels, with bits 16–23, 8–15 and 0–7 going to offsets 0, 1
        /// and 2. When the masked alpha reaches 255, the three channels and alpha 255 are written
        /// without mixing.
        /// </summary>
        internal override void PrintForm(byte[] generator, int currentManager, int parentAddress, int syncObjectLength, byte[] childName, int keywordsHandle) {
            byte a, b, c, d, e;
            byte f = (byte)(syncObjectLength >> 16 & 255);
            byte g = (byte)(syncObjectLength >> 8 & 255);
            byte h = (byte)(syncObjectLength & 255);
            {
                double i, j, k;
                int l = 0;
                for (; l < parentAddress; l++) {
                    if (childName[keywordsHandle + l] != 0) {
                        // e is reloaded for each pixel because the masking step overwrites it.
                        e = (byte)(syncObjectLength >> 24 & 255);
                        if (e != 0) {
                            e = (byte)(e * childName[keywordsHandle + l] + 255 >> 8);
                            if (e == 255) {
                                generator[currentManager + 4 * l] = f;
                                generator[currentManager + 4 * l + 1] = g;
                                generator[currentManager + 4 * l + 2] = h;
                                generator[currentManager + 4 * l + 3] = e;
                            } else {
                                b = generator[currentManager + 4 * l];
                                c = generator[currentManager + 4 * l + 1];
                                d = generator[currentManager + 4 * l + 2];
                                a = generator[currentManager + 4 * l + 3];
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
                                generator[currentManager + 4 * l] = b;
                                generator[currentManager + 4 * l + 1] = c;
                                generator[currentManager + 4 * l + 2] = d;
                                generator[currentManager + 4 * l + 3] = a;
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// One-byte destination with no alpha, blended from a two-byte source of value then alpha.
        /// The value is mixed with weight mask*alpha/65025. For example, mask 255 and alpha 128
        /// give about 0.502, so a source value of 200 over 0 becomes 100.
        /// </summary>
        internal override void ShowStub(byte[] generator, int currentManager, int parentAddress, byte[] syncObjectLength, int childName, byte[] keywordsHandle, int rootGenerator) {
            {
                byte a, b, c;
                double d, e;
                int f = 0;
                for (; f < parentAddress; f++) {
                    if (keywordsHandle[rootGenerator + f] != 0) {
                        b = syncObjectLength[childName + 2 * f + 1];
                        if (b != 0) {
                            c = syncObjectLength[childName + 2 * f];
                            a = generator[currentManager + f];
                            d = keywordsHandle[rootGenerator + f] * b / 255d / 255d;
                            e = 1d - d;
                            a = (byte)(a * e + c * d);
                            generator[currentManager + f] = a;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Bits 8–15 are the alpha and bits 0–7 the value. A zero alpha fails the test for every
        /// pixel, leaving the destination untouched.
        /// </summary>
        internal override void ShowStub(byte[] generator, int currentManager, int parentAddress, int syncObjectLength, byte[] childName, int keywordsHandle) {
            byte a;
            byte b = (byte)(syncObjectLength >> 8 & 255);
            byte c = (byte)(syncObjectLength & 255);
            {
                double d, e;
                int f = 0;
                for (; f < parentAddress; f++) {
                    if (childName[keywordsHandle + f] != 0 && b != 0) {
                        a = generator[currentManager + f];
                        d = childName[keywordsHandle + f] * b / 255d / 255d;
                        e = 1d - d;
                        a = (byte)(a * e + c * d);
                        generator[currentManager + f] = a;
                    }
                }
            }
        }
        /// <summary>
        /// Two-byte destination of value then alpha, blended from a two-byte source with the same
        /// layout. The alpha union and reweighting follow the four-channel forms. The alpha byte is
        /// written back even when it was 255 and stays unchanged.
        /// </summary>
        internal override void ConnectPath(byte[] generator, int currentManager, int parentAddress, byte[] syncObjectLength, int childName, byte[] keywordsHandle, int rootGenerator) {
            {
                byte a, b, c, d;
                double e, f, g;
                int h = 0;
                for (; h < parentAddress; h++) {
                    if (keywordsHandle[rootGenerator + h] != 0) {
                        c = syncObjectLength[childName + 2 * h + 1];
                        if (c != 0) {
                            d = syncObjectLength[childName + 2 * h];
                            b = generator[currentManager + 2 * h];
                            a = generator[currentManager + 2 * h + 1];
                            e = keywordsHandle[rootGenerator + h] * c / 255d / 255d;
                            if (a != 255) {
                                g = a / 255d;
                                g = g + e - g * e;
                                a = (byte)(g * 255d);
                                e /= g;
                            }
                            f = 1d - e;
                            b = (byte)(b * f + d * e);
                            generator[currentManager + 2 * h] = b;
                            generator[currentManager + 2 * h + 1] = a;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Packed form with alpha from bits 8–15 and value from bits 0–7; a zero alpha skips every
        /// pixel.
        /// </summary>
        internal override void ConnectPath(byte[] generator, int currentManager, int parentAddress, int syncObjectLength, byte[] childName, int keywordsHandle) {
            byte a, b;
            byte c = (byte)(syncObjectLength >> 8 & 255);
            byte d = (byte)(syncObjectLength & 255);
            {
                double e, f, g;
                int h = 0;
                for (; h < parentAddress; h++) {
                    if (childName[keywordsHandle + h] != 0 && c != 0) {
                        b = generator[currentManager + 2 * h];
                        a = generator[currentManager + 2 * h + 1];
                        e = childName[keywordsHandle + h] * c / 255d / 255d;
                        if (a != 255) {
                            g = a / 255d;
                            g = g + e - g * e;
                            a = (byte)(g * 255d);
                            e /= g;
                        }
                        f = 1d - e;
                        b = (byte)(b * f + d * e);
                        generator[currentManager + 2 * h] = b;
                        generator[currentManager + 2 * h + 1] = a;
                    }
                }
            }
        }
        /// <summary>
        /// Three-byte destination without alpha, blended from a four-byte source with alpha at
        /// offset 3. Destination offsets 0–2 pair with source offsets 0–2 and are mixed by the
        /// masked source alpha alone, with no destination alpha to update.
        /// </summary>
        internal override void SortImage(byte[] generator, int currentManager, int parentAddress, byte[] syncObjectLength, int childName, byte[] keywordsHandle, int rootGenerator) {
            {
                byte a, b, c, d, e, f, g;
                double h, i;
                int j = 0;
                for (; j < parentAddress; j++) {
                    if (keywordsHandle[rootGenerator + j] != 0) {
                        d = syncObjectLength[childName + 4 * j + 3];
                        if (d != 0) {
                            e = syncObjectLength[childName + 4 * j];
                            f = syncObjectLength[childName + 4 * j + 1];
                            g = syncObjectLength[childName + 4 * j + 2];
                            a = generator[currentManager + 3 * j];
                            b = generator[currentManager + 3 * j + 1];
                            c = generator[currentManager + 3 * j + 2];
                            h = keywordsHandle[rootGenerator + j] * d / 255d / 255d;
                            i = 1d - h;
                            c = (byte)(c * i + g * h);
                            b = (byte)(b * i + f * h);
                            a = (byte)(a * i + e * h);
                            generator[currentManager + 3 * j] = a;
                            generator[currentManager + 3 * j + 1] = b;
                            generator[currentManager + 3 * j + 2] = c;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Packed color into three-byte pixels, with bits 16–23 going to offset 0, bits 8–15 to
        /// offset 1 and bits 0–7 to offset 2. The alpha d is tested at every pixel although it is
        /// fixed for the call, so a zero alpha leaves the buffer unchanged.
        /// </summary>
        internal override void SortImage(byte[] generator, int currentManager, int parentAddress, int syncObjectLength, byte[] childName, int keywordsHandle) {
            byte a, b, c;
            byte d = (byte)(syncObjectLength >> 24 & 255);
            byte e = (byte)(syncObjectLength >> 16 & 255);
            byte f = (byte)(syncObjectLength >> 8 & 255);
            byte g = (byte)(syncObjectLength & 255);
            {
                double h, i;
                int j = 0;
                for (; j < parentAddress; j++) {
                    if (childName[keywordsHandle + j] != 0 && d != 0) {
                        a = generator[currentManager + 3 * j];
                        b = generator[currentManager + 3 * j + 1];
                        c = generator[currentManager + 3 * j + 2];
                        h = childName[keywordsHandle + j] * d / 255d / 255d;
                        i = 1d - h;
                        c = (byte)(c * i + g * h);
                        b = (byte)(b * i + f * h);
                        a = (byte)(a * i + e * h);
                        generator[currentManager + 3 * j] = a;
                        generator[currentManager + 3 * j + 1] = b;
                        generator[currentManager + 3 * j + 2] = c;
                    }
                }
            }
        }
    }
}
