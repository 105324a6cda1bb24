/*
 * Blends a source into a destination pixel buffer, pixel by pixel, under a per-pixel byte mask,
 * using integer arithmetic in which >>8 stands in for division by 255. ActivityStack declares one
 * overload family per destination layout. PrintForm covers four-channel pixels, either packed in
 * ints with alpha in the top byte or stored as four bytes with alpha last. SortImage covers
 * three-byte pixels treated as opaque, ShowStub one-byte pixels, and ConnectPath two-byte
 * value-plus-alpha pixels. Each layout has one form taking a source array and one taking a single
 * packed color. ResourceCollection overrides them all with one conditional per-channel formula.
 */
namespace SeldaZo {
    /// <summary>
    /// The overloads share a parameter order: destination array, destination start, pixel count,
    /// then either source array, source start, mask array and mask start, or a packed color, mask
    /// array and mask start. Most base versions throw NotSupportedException, so a subclass must
    /// override any layout it is called with.
    /// </summary>
    internal class ActivityStack {
        public ActivityStack() {
        }
        internal virtual void PrintForm(int[] generator, int currentManager, int parentAddress, int[] syncObjectLength, int childName, byte[] keywordsHandle, int rootGenerator) {
            throw new System.NotSupportedException();
        }
        internal virtual void PrintForm(int[] generator, int currentManager, int parentAddress, int syncObjectLength, byte[] childName, int keywordsHandle) {
            throw new System.NotSupportedException();
        }
        internal virtual void PrintForm(byte[] generator, int currentManager, int parentAddress, byte[] syncObjectLength, int childName, byte[] keywordsHandle, int rootGenerator) {
            throw new System.NotSupportedException();
        }
        internal virtual void PrintForm(byte[] generator, int currentManager, int parentAddress, int syncObjectLength, byte[] childName, int keywordsHandle) {
            throw new System.NotSupportedException();
        }
        internal virtual void ShowStub(byte[] generator, int currentManager, int parentAddress, byte[] syncObjectLength, int childName, byte[] keywordsHandle, int rootGenerator) {
            throw new System.NotSupportedException();
        }
        internal virtual void ShowStub(byte[] generator, int currentManager, int parentAddress, int syncObjectLength, byte[] childName, int keywordsHandle) {
            throw new System.NotSupportedException();
        }
        internal virtual void ConnectPath(byte[] generator, int currentManager, int parentAddress, byte[] syncObjectLength, int childName, byte[] keywordsHandle, int rootGenerator) {
            throw new System.NotSupportedException();
        }
        internal virtual void ConnectPath(byte[] generator, int currentManager, int parentAddress, int syncObjectLength, byte[] childName, int keywordsHandle) {
            throw new System.NotSupportedException();
        }
        internal virtual void SortImage(byte[] generator, int currentManager, int parentAddress, byte[] syncObjectLength, int childName, byte[] keywordsHandle, int rootGenerator) {
            throw new System.NotSupportedException();
        }
        internal virtual void SortImage(byte[] generator, int currentManager, int parentAddress, int syncObjectLength, byte[] childName, int keywordsHandle) {
        }
    }
    /// <summary>
    /// Applies one rule to every layout, all values on a 0–255 scale. Let sa be the masked source
    /// alpha, da the destination alpha, and src and dst the channel values. Each channel becomes
    /// src*(255-da)+dst*(255-sa). When src*da+dst*sa exceeds sa*da, sa*(src*da+dst*sa-sa*da)/src is
    /// added. The sum is then shifted right by 8. A stored alpha becomes sa+da-sa*da/255.
    /// </summary>
    internal class ResourceCollection : ActivityStack {
        public ResourceCollection() {
        }
        /// <summary>
        /// Destination and source are ints packed as alpha followed by three channels from high
        /// byte to low, and the result is written back into generator in place. parentAddress
        /// pixels are processed, starting at currentManager in the destination, childName in the
        /// source and rootGenerator in the mask. Indexes beyond the arrays raise
        /// IndexOutOfRangeException partway through, leaving earlier pixels already changed.
        /// </summary>
        internal override void PrintForm(int[] generator, int currentManager, int parentAddress, int[] syncObjectLength, int childName, byte[] keywordsHandle, int rootGenerator) {
            {
                // a is the destination alpha and b, c, d its channels; e is the source alpha and
                // f, g, h its channels. They are bytes, so their products are computed as int.
                byte a, b, c, d, e, f, g, h;
                int i = 0;
                for (; i < parentAddress; i++) {
                    // A zero mask byte leaves the destination pixel untouched.
                    if (keywordsHandle[rootGenerator + i] != 0) {
                        e = (byte)(syncObjectLength[childName + i] >> 24 & 255);
                        f = (byte)(syncObjectLength[childName + i] >> 16 & 255);
                        g = (byte)(syncObjectLength[childName + i] >> 8 & 255);
                        h = (byte)(syncObjectLength[childName + i] & 255);
                        // A mask of 255 keeps the source alpha unchanged, and smaller masks scale
                        // it. For example, alpha 200 under mask 128 gives (25600+255)>>8 = 100.
                        if (keywordsHandle[rootGenerator + i] < 255) {
                            e = (byte)(e * keywordsHandle[rootGenerator + i] + 255 >> 8);
                        }
                        // If masking drives the alpha to zero, the pixel would not change, so it
                        // is skipped.
                        if (e != 0) {
                            a = (byte)(generator[currentManager + i] >> 24 & 255);
                            b = (byte)(generator[currentManager + i] >> 16 & 255);
                            c = (byte)(generator[currentManager + i] >> 8 & 255);
                            d = (byte)(generator[currentManager + i] & 255);
                            // j and k are 255-da and 255-sa. l, m, n are dst*sa per channel, o, p,
                            // q are src*da, and r is sa*da, the threshold each channel's sum is
                            // compared with.
                            byte j = (byte)(255 - a);
                            byte k = (byte)(255 - e);
                            int l = b * e;
                            int m = c * e;
                            int n = d * e;
                            int o = f * a;
                            int p = g * a;
                            int q = h * a;
                            int r = e * a;
                            // When src*da+dst*sa <= sa*da, the result is src*(1-da)+dst*(1-sa).
                            // Otherwise a term sa*(excess)/src is added. The division runs only
                            // when src*da+dst*sa > sa*da and the source channel is above zero, so
                            // the divisor is never zero. The dividend must fit in an int, which it
                            // does for byte inputs.
                            b = (byte)((o + l <= r || f == 0 ? f * j + b * k : System.Math.Min(e * (o + l - r) / f + f * j + b * k + 255, 0xffff)) >> 8);
                            // Math.Min caps the sum at 0xffff so the value after >>8 fits a byte;
                            // without the cap a larger sum would lose its high bits in the
                            // unchecked byte cast.
                            c = (byte)((p + m <= r || g == 0 ? g * j + c * k : System.Math.Min(e * (p + m - r) / g + g * j + c * k + 255, 0xffff)) >> 8);
                            d = (byte)((q + n <= r || h == 0 ? h * j + d * k : System.Math.Min(e * (q + n - r) / h + h * j + d * k + 255, 0xffff)) >> 8);
                            // Alpha union sa+da-sa*da/255: sa 128 over da 128 gives
                            // 128+128-((16384+255)>>8) = 192.
                            a = (byte)(e + a - (e * a + 255 >> 8));
                            // Alpha values of 128 or more make the packed int negative; the & 255
                            // applied after each shift when reading removes the sign bits again.
                            generator[currentManager + i] = (a << 24) + (b << 16) + (c << 8) + d;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Blends one packed color, fixed for the call, into parentAddress destination ints under
        /// the mask at childName from keywordsHandle on. The color channels are unpacked once
        /// before the loop, but alpha is re-read for each pixel because the mask scaling overwrites
        /// e.
        /// </summary>
        internal override void PrintForm(int[] generator, int currentManager, int parentAddress, int syncObjectLength, byte[] childName, int keywordsHandle) {
            byte a, b, c, d, e;
            byte f = (byte)(syncObjectLength >> 16 & 255);
            byte g = (byte)(syncObjectLength >> 8 & 255);
            byte h = (byte)(syncObjectLength & 255);
            for (int i = 0; i < parentAddress; i++) {
                if (childName[keywordsHandle + i] != 0) {
                    e = (byte)(syncObjectLength >> 24 & 255);
                    if (childName[keywordsHandle + i] < 255) {
                        e = (byte)(e * childName[keywordsHandle + i] + 255 >> 8);
                    }
                    if (e != 0) {
                        a = (byte)(generator[currentManager + i] >> 24 & 255);
                        b = (byte)(generator[currentManager + i] >> 16 & 255);
                        c = (byte)(generator[currentManager + i] >> 8 & 255);
                        d = (byte)(generator[currentManager + i] & 255);
                        byte j = (byte)(255 - a);
                        byte k = (byte)(255 - e);
                        int l = b * e;
                        int m = c * e;
                        int n = d * e;
                        int o = f * a;
                        int p = g * a;
                        int q = h * a;
                        int r = e * a;
                        b = (byte)((o + l <= r || f == 0 ? f * j + b * k : System.Math.Min(e * (o + l - r) / f + f * j + b * k + 255, 0xffff)) >> 8);
                        c = (byte)((p + m <= r || g == 0 ? g * j + c * k : System.Math.Min(e * (p + m - r) / g + g * j + c * k + 255, 0xffff)) >> 8);
                        d = (byte)((q + n <= r || h == 0 ? h * j + d * k : System.Math.Min(e * (q + n - r) / h + h * j + d * k + 255, 0xffff)) >> 8);
                        a = (byte)(e + a - (e * a + 255 >> 8));
                        generator[currentManager + i] = (a << 24) + (b << 16) + (c << 8) + d;
                    }
                }
            }
        }
        /// <summary>
        /// Same blend on four bytes per pixel, with channels at offsets 0–2 and alpha at offset 3,
        /// so offset 0 corresponds to bits 16–23 of the packed form. Source pixels start at
        /// childName and are also four bytes apart, while the mask stays one byte per pixel.
        /// </summary>
        internal override void PrintForm(byte[] generator, int currentManager, int parentAddress, byte[] syncObjectLength, int childName, byte[] keywordsHandle, int rootGenerator) {
            {
                byte a, b, c, d, e, f, g, h;
                int i = 0;
                for (; i < parentAddress; i++) {
                    if (keywordsHandle[rootGenerator + i] != 0) {
                        f = syncObjectLength[childName + 4 * i];
                        g = syncObjectLength[childName + 4 * i + 1];
                        h = syncObjectLength[childName + 4 * i + 2];
                        e = syncObjectLength[childName + 4 * i + 3];
                        if (keywordsHandle[rootGenerator + i] < 255) {
                            e = (byte)(e * keywordsHandle[rootGenerator + i] + 255 >> 8);
                        }
                        if (e != 0) {
                            b = generator[currentManager + 4 * i];
                            c = generator[currentManager + 4 * i + 1];
                            d = generator[currentManager + 4 * i + 2];
                            a = generator[currentManager + 4 * i + 3];
                            byte j = (byte)(255 - a);
                            byte k = (byte)(255 - e);
                            int l = b * e;
                            int m = c * e;
                            int n = d * e;
                            int o = f * a;
                            int p = g * a;
                            int q = h * a;
                            int r = e * a;
                            b = (byte)((o + l <= r || f == 0 ? f * j + b * k : System.Math.Min(e * (o + l - r) / f + f * j + b * k + 255, 0xffff)) >> 8);
                            c = (byte)((p + m <= r || g == 0 ? g * j + c * k : System.Math.Min(e * (p + m - r) / g + g * j + c * k + 255, 0xffff)) >> 8);
                            d = (byte)((q + n <= r || h == 0 ? h * j + d * k : System.Math.Min(e * (q + n - r) / h + h * j + d * k + 255, 0xffff)) >> 8);
                            a = (byte)(e + a - (e * a + 255 >> 8));
                            generator[currentManager + 4 * i] = b;
                            generator[currentManager + 4 * i + 1] = c;
                            generator[currentManager + 4 * i + 2] = d;
                            generator[currentManager + 4 * i + 3] = a;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Packed-color form of the four-byte blend. The color's bits 16–23, 8–15 and 0–7 pair with
        /// destination offsets 0, 1 and 2, and bits 24–31 are its alpha.
        /// </summary>
        internal override void PrintForm(byte[] generator, int currentManager, int parentAddress, int syncObjectLength, byte[] childName, int keywordsHandle) {
            byte a, b, c, d, e;
            byte f = (byte)(syncObjectLength >> 16 & 255);
            byte g = (byte)(syncObjectLength >> 8 & 255);
            byte h = (byte)(syncObjectLength & 255);
            for (int i = 0; i < parentAddress; i++) {
                if (childName[keywordsHandle + i] != 0) {
                    e = (byte)(syncObjectLength >> 24 & 255);
                    if (childName[keywordsHandle + i] < 255) {
                        e = (byte)(e * childName[keywordsHandle + i] + 255 >> 8);
                    }
                    if (e != 0) {
                        b = generator[currentManager + 4 * i];
                        c = generator[currentManager + 4 * i + 1];
                        d = generator[currentManager + 4 * i + 2];
                        a = generator[currentManager + 4 * i + 3];
                        byte j = (byte)(255 - a);
                        byte k = (byte)(255 - e);
                        int l = b * e;
                        int m = c * e;
                        int n = d * e;
                        int o = f * a;
                        int p = g * a;
                        int q = h * a;
                        int r = e * a;
                        b = (byte)((o + l <= r || f == 0 ? f * j + b * k : System.Math.Min(e * (o + l - r) / f + f * j + b * k + 255, 0xffff)) >> 8);
                        c = (byte)((p + m <= r || g == 0 ? g * j + c * k : System.Math.Min(e * (p + m - r) / g + g * j + c * k + 255, 0xffff)) >> 8);
                        d = (byte)((q + n <= r || h == 0 ? h * j + d * k : System.Math.Min(e * (q + n - r) / h + h * j + d * k + 255, 0xffff)) >> 8);
                        a = (byte)(e + a - (e * a + 255 >> 8));
                        generator[currentManager + 4 * i] = b;
                        generator[currentManager + 4 * i + 1] = c;
                        generator[currentManager + 4 * i + 2] = d;
                        generator[currentManager + 4 * i + 3] = a;
                    }
                }
            }
        }
        /// <summary>
        /// Three-byte destination treated as opaque: da is fixed at 255, so j is 0, the
        /// src*(255-da) term drops out and no alpha is stored. Source pixels are four bytes with
        /// alpha at offset 3, and destination pixels are three bytes apart.
        /// </summary>
        internal override void SortImage(byte[] generator, int currentManager, int parentAddress, byte[] syncObjectLength, int childName, byte[] keywordsHandle, int rootGenerator) {
            byte a = 255;
            {
                byte b, c, d, e, f, g, h;
                int i = 0;
                for (; i < parentAddress; i++) {
                    if (keywordsHandle[rootGenerator + i] != 0) {
                        f = syncObjectLength[childName + 4 * i];
                        g = syncObjectLength[childName + 4 * i + 1];
                        h = syncObjectLength[childName + 4 * i + 2];
                        e = syncObjectLength[childName + 4 * i + 3];
                        if (keywordsHandle[rootGenerator + i] < 255) {
                            e = (byte)(e * keywordsHandle[rootGenerator + i] + 255 >> 8);
                        }
                        if (e != 0) {
                            b = generator[currentManager + 3 * i];
                            c = generator[currentManager + 3 * i + 1];
                            d = generator[currentManager + 3 * i + 2];
                            byte j = (byte)(255 - a);
                            byte k = (byte)(255 - e);
                            int l = b * e;
                            int m = c * e;
                            int n = d * e;
                            int o = f * a;
                            int p = g * a;
                            int q = h * a;
                            int r = e * a;
                            // There is no src == 0 guard or 0xffff cap here. With da at 255, a
                            // zero src makes o zero, and l = dst*sa is at most 255*sa = r, so the
                            // first branch is taken and the division is never reached. In the
                            // second branch the sum is at most 255*255+255 = 65280, so the shifted
                            // result stays within a byte.
                            b = (byte)((o + l <= r ? f * j + b * k : e * (o + l - r) / f + f * j + b * k + 255) >> 8);
                            c = (byte)((p + m <= r ? g * j + c * k : e * (p + m - r) / g + g * j + c * k + 255) >> 8);
                            d = (byte)((q + n <= r ? h * j + d * k : e * (q + n - r) / h + h * j + d * k + 255) >> 8);
                            generator[currentManager + 3 * i] = b;
                            generator[currentManager + 3 * i + 1] = c;
                            generator[currentManager + 3 * i + 2] = d;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Packed-color form for three-byte destinations. A partial mask here scales the three
        /// color channels as well as alpha. For that reason f, g and h are reloaded from the packed
        /// color at each pixel, rather than kept from before the loop. The zero-channel reasoning
        /// of the array form still holds, since da is again 255.
        /// </summary>
        internal override void SortImage(byte[] generator, int currentManager, int parentAddress, int syncObjectLength, byte[] childName, int keywordsHandle) {
            byte a = 255;
            byte b, c, d, e;
            byte f = (byte)(syncObjectLength >> 16 & 255);
            byte g = (byte)(syncObjectLength >> 8 & 255);
            byte h = (byte)(syncObjectLength & 255);
            for (int i = 0; i < parentAddress; i++) {
                if (childName[keywordsHandle + i] != 0) {
                    e = (byte)(syncObjectLength >> 24 & 255);
                    f = (byte)(syncObjectLength >> 16 & 255);
                    g = (byte)(syncObjectLength >> 8 & 255);
                    h = (byte)(syncObjectLength & 255);
                    if (childName[keywordsHandle + i] < 255) {
                        f = (byte)(f * childName[keywordsHandle + i] + 255 >> 8);
                        g = (byte)(g * childName[keywordsHandle + i] + 255 >> 8);
                        h = (byte)(h * childName[keywordsHandle + i] + 255 >> 8);
                        e = (byte)(e * childName[keywordsHandle + i] + 255 >> 8);
                    }
                    if (e != 0) {
                        b = generator[currentManager + 3 * i];
                        c = generator[currentManager + 3 * i + 1];
                        d = generator[currentManager + 3 * i + 2];
                        byte j = (byte)(255 - a);
                        byte k = (byte)(255 - e);
                        int l = b * e;
                        int m = c * e;
                        int n = d * e;
                        int o = f * a;
                        int p = g * a;
                        int q = h * a;
                        int r = e * a;
                        b = (byte)((o + l <= r ? f * j + b * k : e * (o + l - r) / f + f * j + b * k + 255) >> 8);
                        c = (byte)((p + m <= r ? g * j + c * k : e * (p + m - r) / g + g * j + c * k + 255) >> 8);
                        d = (byte)((q + n <= r ? h * j + d * k : e * (q + n - r) / h + h * j + d * k + 255) >> 8);
                        generator[currentManager + 3 * i] = b;
                        generator[currentManager + 3 * i + 1] = c;
                        generator[currentManager + 3 * i + 2] = d;
                    }
                }
            }
        }
        /// <summary>
        /// One-byte destination treated as opaque (da 255), blended from a two-byte source holding
        /// value then alpha. The single channel follows the three-byte rule. A zero source value d
        /// makes i zero, and h = dst*sa is at most j, so the division by d runs only when d is
        /// nonzero.
        /// </summary>
        internal override void ShowStub(byte[] generator, int currentManager, int parentAddress, byte[] syncObjectLength, int childName, byte[] keywordsHandle, int rootGenerator) {
            byte a = 255;
            {
                byte b, c, d;
                int e = 0;
                for (; e < parentAddress; e++) {
                    if (keywordsHandle[rootGenerator + e] != 0) {
                        d = syncObjectLength[childName + 2 * e];
                        c = syncObjectLength[childName + 2 * e + 1];
                        if (keywordsHandle[rootGenerator + e] < 255) {
                            c = (byte)(c * keywordsHandle[rootGenerator + e] + 255 >> 8);
                        }
                        if (c != 0) {
                            b = generator[currentManager + e];
                            byte f = (byte)(255 - a);
                            byte g = (byte)(255 - c);
                            int h = b * c;
                            int i = d * a;
                            int j = c * a;
                            b = (byte)((i + h <= j ? d * f + b * g : c * (i + h - j) / d + d * f + b * g + 255) >> 8);
                            generator[currentManager + e] = b;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Packed form: bits 8–15 are the alpha and bits 0–7 the value, and higher bits are
        /// ignored. c is reloaded for each pixel because a partial mask overwrites it.
        /// </summary>
        internal override void ShowStub(byte[] generator, int currentManager, int parentAddress, int syncObjectLength, byte[] childName, int keywordsHandle) {
            byte a = 255;
            byte b;
            byte c = (byte)(syncObjectLength >> 8 & 255);
            byte d = (byte)(syncObjectLength & 255);
            for (int e = 0; e < parentAddress; e++) {
                if (childName[keywordsHandle + e] != 0) {
                    c = (byte)(syncObjectLength >> 8 & 255);
                    if (childName[keywordsHandle + e] < 255) {
                        c = (byte)(c * childName[keywordsHandle + e] + 255 >> 8);
                    }
                    if (c != 0) {
                        b = generator[currentManager + e];
                        byte f = (byte)(255 - a);
                        byte g = (byte)(255 - c);
                        int h = b * c;
                        int i = d * a;
                        int j = c * a;
                        b = (byte)((i + h <= j ? d * f + b * g : c * (i + h - j) / d + d * f + b * g + 255) >> 8);
                        generator[currentManager + e] = b;
                    }
                }
            }
        }
        /// <summary>
        /// Two-byte destination of value then alpha, blended from a two-byte source with the same
        /// layout. Because the destination carries a real alpha, this form keeps the src == 0 guard
        /// and the 0xffff cap of the four-channel forms. The stored alpha becomes the coverage
        /// union.
        /// </summary>
        internal override void ConnectPath(byte[] generator, int currentManager, int parentAddress, byte[] syncObjectLength, int childName, byte[] keywordsHandle, int rootGenerator) {
            {
                byte a, b, c, d;
                int e = 0;
                for (; e < parentAddress; e++) {
                    if (keywordsHandle[rootGenerator + e] != 0) {
                        d = syncObjectLength[childName + 2 * e];
                        c = syncObjectLength[childName + 2 * e + 1];
                        if (keywordsHandle[rootGenerator + e] < 255) {
                            c = (byte)(c * keywordsHandle[rootGenerator + e] + 255 >> 8);
                        }
                        if (c != 0) {
                            b = generator[currentManager + 2 * e];
                            a = generator[currentManager + 2 * e + 1];
                            byte f = (byte)(255 - a);
                            byte g = (byte)(255 - c);
                            int h = b * c;
                            int i = d * a;
                            int j = c * a;
                            b = (byte)((i + h <= j || d == 0 ? d * f + b * g : System.Math.Min(c * (i + h - j) / d + d * f + b * g + 255, 0xffff)) >> 8);
                            a = (byte)(c + a - (c * a + 255 >> 8));
                            generator[currentManager + 2 * e] = b;
                            generator[currentManager + 2 * e + 1] = a;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Packed form with alpha from bits 8–15 and value from bits 0–7. Each pixel's own alpha
        /// byte is read from generator before blending, so the initial value of a is replaced
        /// before it is used.
        /// </summary>
        internal override void ConnectPath(byte[] generator, int currentManager, int parentAddress, int syncObjectLength, byte[] childName, int keywordsHandle) {
            byte a = 255;
            byte b;
            byte c = (byte)(syncObjectLength >> 8 & 255);
            byte d = (byte)(syncObjectLength & 255);
            for (int e = 0; e < parentAddress; e++) {
                if (childName[keywordsHandle + e] != 0) {
                    c = (byte)(syncObjectLength >> 8 & 255);
                    if (childName[keywordsHandle + e] < 255) {
                        c = (byte)(c * childName[keywordsHandle + e] + 255 >> 8);
                    }
                    if (c != 0) {
                        b = generator[currentManager + 2 * e];
                        a = generator[currentManager + 2 * e + 1];
                        byte f = (byte)(255 - a);
                        byte g = (byte)(255 - c);
                        int h = b * c;
                        int i = d * a;
                        int j = c * a;
                        b = (byte)((i + h <= j || d == 0 ? d * f + b * g : System.Math.Min(c * (i + h - j) / d + d * f + b * g + 255, 0xffff)) >> 8);
                        a = (byte)(c + a - (c * a + 255 >> 8));
                        generator[currentManager + 2 * e] = b;
                        generator[currentManager + 2 * e + 1] = a;
                    }
                }
            }
        }
    }
}
