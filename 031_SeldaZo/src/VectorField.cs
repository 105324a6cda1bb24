/*
 * Blends runs of pixels into a destination buffer in place, using 8-bit integer arithmetic where
 * products of two 0–255 values are brought back to the 0–255 range by shifting right 8 bits.
 * DomainStack declares the overload set and by default throws NotSupportedException, so callers
 * can rely only on overloads that a subclass overrides. DomainStream applies a per-channel formula
 * that picks between two branches, and TreeNodeSite applies a difference-style formula. Every
 * override walks urlDisposed pixels and skips pixels whose coverage byte is zero. It then scales
 * the source alpha by coverage, skips pixels whose scaled alpha is zero, and writes the blended
 * result back to the same slot. Overloads differ in pixel layout (packed 32-bit ints, 4-byte RGBA,
 * 3-byte RGB, 2-byte value-plus-alpha or 1-byte value) and in whether the source is a per-pixel
 * array or a single packed colour.
 */
using System;
using System.Windows;

namespace SeldaZo
{
    /// <summary>
    /// Base of the blender hierarchy. The seven-argument overloads take a per-pixel source array
    /// and its start offset, then a coverage array and its offset. The six-argument overloads take
    /// one packed source colour, then a coverage array and its offset. In both forms the first
    /// three arguments are the destination buffer, the start offset into it and the pixel count.
    /// </summary>
    internal class DomainStack
    {
        /// <summary>
        /// Initializes a new instance of the DomainStack class.
        /// </summary>
        public DomainStack()
        {
        }

        /// <summary>
        /// Every overload on these lines throws NotSupportedException, so calling one that a
        /// subclass has not overridden fails at run time instead of leaving the buffer unchanged.
        /// TreeNodeSite, for instance, overrides only the four FreeVector overloads.
        /// </summary>
        internal virtual void FreeVector(int[] addressDisposed, int parentSession, int urlDisposed, int[] categoryPosition, int addressLength, byte[] versionDisposed, int queryCount) => throw new NotSupportedException();
        internal virtual void FreeVector(int[] addressDisposed, int parentSession, int urlDisposed, int categoryPosition, byte[] addressLength, int versionDisposed) => throw new NotSupportedException();
        internal virtual void FreeVector(byte[] addressDisposed, int parentSession, int urlDisposed, byte[] categoryPosition, int addressLength, byte[] versionDisposed, int queryCount) => throw new NotSupportedException();
        internal virtual void FreeVector(byte[] addressDisposed, int parentSession, int urlDisposed, int categoryPosition, byte[] addressLength, int versionDisposed) => throw new NotSupportedException();
        internal virtual void OrderProcess(byte[] addressDisposed, int parentSession, int urlDisposed, byte[] categoryPosition, int addressLength, byte[] versionDisposed, int queryCount) => throw new NotSupportedException();
        internal virtual void OrderProcess(byte[] addressDisposed, int parentSession, int urlDisposed, int categoryPosition, byte[] addressLength, int versionDisposed) => throw new NotSupportedException();
        internal virtual void SaveStub(byte[] addressDisposed, int parentSession, int urlDisposed, byte[] categoryPosition, int addressLength, byte[] versionDisposed, int queryCount) => throw new NotSupportedException();
        internal virtual void SaveStub(byte[] addressDisposed, int parentSession, int urlDisposed, int categoryPosition, byte[] addressLength, int versionDisposed) => throw new NotSupportedException();
        internal virtual void CloseIcon(byte[] addressDisposed, int parentSession, int urlDisposed, byte[] categoryPosition, int addressLength, byte[] versionDisposed, int queryCount) => throw new NotSupportedException();
        /// <summary>
        /// Unlike its siblings, this single-colour CloseIcon has an empty body, so a subclass that
        /// does not override it leaves the destination untouched instead of throwing.
        /// </summary>
        internal virtual void CloseIcon(byte[] addressDisposed, int parentSession, int urlDisposed, int categoryPosition, byte[] addressLength, int versionDisposed) { }
    }

    /// <summary>
    /// Picks a per-channel rule by comparing c·Da + d·Sa against Sa·Da, where c and d are the
    /// source and destination channels and Sa and Da are the source and destination alphas.
    /// Overloads whose destination carries an alpha also update it with the union formula;
    /// overloads whose destination has no alpha treat it as opaque.
    /// </summary>
    internal class DomainStream : DomainStack
    {
        /// <summary>
        /// Initializes a new instance of the DomainStream class.
        /// </summary>
        public DomainStream()
        {
        }

        /// <summary>
        /// Blends packed 32-bit source pixels onto packed destination pixels, both with alpha in
        /// bits 24–31 and red, green, blue below it. Source, destination and coverage arrays are
        /// each indexed one element per pixel from their own offsets. Each must hold at least
        /// offset plus urlDisposed elements, or an IndexOutOfRangeException is thrown part-way
        /// through, with earlier pixels already blended.
        /// </summary>
        internal override void FreeVector(int[] addressDisposed, int parentSession, int urlDisposed, int[] categoryPosition, int addressLength, byte[] versionDisposed, int queryCount)
        {
            byte alpha_s;
            byte alpha_c;
            byte red_c;
            byte green_c;
            byte blue_c;
            byte red_o;
            byte green_o;
            byte blue_o;
            byte tmpByte;

            // A zero or negative urlDisposed skips the loop and leaves the buffer as it was.
            for (int index = 0; index < urlDisposed; index++)
            {
                // Coverage 0 leaves this pixel alone: the destination word is neither read nor
                // written.
                if (versionDisposed[queryCount + index] != 0)
                {
                    // Channels are unpacked by shift-and-mask. The & 255 also strips the sign
                    // extension that >> 24 produces on a negative int, so an alpha of 200 comes
                    // out as 200.
                    alpha_c = (byte)((categoryPosition[addressLength + index] >> 24) & 255);
                    red_c = (byte)((categoryPosition[addressLength + index] >> 16) & 255);
                    green_c = (byte)((categoryPosition[addressLength + index] >> 8) & 255);
                    blue_c = (byte)(categoryPosition[addressLength + index] & 255);

                    // Partial coverage scales only the alpha, not the colour channels. With alpha
                    // 200 and coverage 128, (200·128 + 255) >> 8 = 25855 >> 8 = 100. Coverage 255
                    // can be skipped because (a·255 + 255) >> 8 equals a for every a from 0 to
                    // 255.
                    if (versionDisposed[queryCount + index] < 255)
                    {
                        alpha_c = (byte)(((alpha_c * versionDisposed[queryCount + index]) + 255) >> 8);
                    }

                    // Because the scaling adds 255 before shifting, a nonzero alpha never scales
                    // down to 0. This test therefore skips only source pixels whose own alpha byte
                    // is 0.
                    if (alpha_c != 0)
                    {
                        alpha_s = (byte)((addressDisposed[parentSession + index] >> 24) & 255);
                        red_o = (byte)((addressDisposed[parentSession + index] >> 16) & 255);
                        green_o = (byte)((addressDisposed[parentSession + index] >> 8) & 255);
                        blue_o = (byte)(addressDisposed[parentSession + index] & 255);

                        // tmpByte is the share of the destination not covered by its own alpha,
                        // and br below is the share not covered by the source; each one weights
                        // the other side's colour in the result.
                        tmpByte = (byte)(255 - alpha_s);

                        byte br = (byte)(255 - alpha_c);
                        // Each of the six products below is at most 255·255 = 65025, so sums of
                        // them, and alpha_c times a difference of them, stay far inside int range.
                        int bg = red_o * alpha_c;
                        int bb = green_o * alpha_c;
                        int bba = blue_o * alpha_c;

                        int fg = red_c * alpha_s;
                        int fb = green_c * alpha_s;
                        int fba = blue_c * alpha_s;

                        // ba2 is Sa·Da on the same 0–65025 scale; it is the threshold that each
                        // channel's fg + bg is compared with.
                        int ba2 = alpha_c * alpha_s;

                        // Colour-dodge test: fg + bg <= ba2 means red_c*alpha_s + red_o*alpha_c <=
                        // alpha_c*alpha_s. When it holds, the result is only the two "uncovered"
                        // terms. Otherwise the dodge term alpha_c*(fg+bg-ba2)/red_c is added.
                        // red_c is never 0 here: with red_c = 0 the test alone holds only if
                        // red_o <= alpha_s, so a zero red_c takes the first branch, and the sum is
                        // capped at 0xFFFF.
                        red_o = (byte)((red_c == 0 || fg + bg <= ba2
                                ? (red_c * tmpByte) + (red_o * br)
                                : System.Math.Min((alpha_c * (fg + bg - ba2) / red_c) + (red_c * tmpByte) + (red_o * br) + 255, 0xffff)) >> 8);

                        // Worked case, both pixels opaque, green_c = 200, green_o = 100: fb + bb =
                        // 51000 + 25500 = 76500 exceeds 65025, so the second branch runs. It gives
                        // 255·11475/200 = 14630, plus 0 + 0 + 255, capped at 0xFFFF and shifted to
                        // 58. With green_c = green_o = 50, the sum is 25500, which is under 65025,
                        // and the first branch gives 0.
                        green_o = (byte)((green_c == 0 || fb + bb <= ba2
                                ? (green_c * tmpByte) + (green_o * br)
                                : System.Math.Min((alpha_c * (fb + bb - ba2) / green_c) + (green_c * tmpByte) + (green_o * br) + 255, 0xffff)) >> 8);

                        blue_o = (byte)((blue_c == 0 || fba + bba <= ba2
                                ? (blue_c * tmpByte) + (blue_o * br)
                                : System.Math.Min((alpha_c * (fba + bba - ba2) / blue_c) + (blue_c * tmpByte) + (blue_o * br) + 255, 0xffff)) >> 8);

                        // Result alpha is Sa + Da − Sa·Da with the product rounded up. Sa = Da =
                        // 128 gives (16384 + 255) >> 8 = 64, so 128 + 128 − 64 = 192.
                        alpha_s = (byte)(alpha_c + alpha_s - (((alpha_c * alpha_s) + 255) >> 8));

                        // Channels are repacked with + rather than |, which gives the same bits
                        // because each value sits in its own byte. An alpha of 128 or more sets
                        // the sign bit, so the stored int is negative.
                        addressDisposed[parentSession + index] = (alpha_s << 24) + (red_o << 16) + (green_o << 8) + blue_o;
                    }
                }
            }
        }

        /// <summary>
        /// Same blend as the array overload, except every pixel uses the one packed ARGB colour in
        /// categoryPosition. Here addressLength is the coverage array and versionDisposed is its
        /// start offset.
        /// </summary>
        internal override void FreeVector(int[] addressDisposed, int parentSession, int urlDisposed, int categoryPosition, byte[] addressLength, int versionDisposed)
        {
            byte alpha_s;
            byte alpha_c;
            byte red_o;
            byte green_o;
            byte blue_o;
            byte tmpByte;

            // The colour channels stay constant for the whole run, so they are unpacked once
            // before the loop.
            byte red1_c = (byte)((categoryPosition >> 16) & 255);
            byte green1_c = (byte)((categoryPosition >> 8) & 255);
            byte blue1_c = (byte)(categoryPosition & 255);

            for (int index = 0; index < urlDisposed; index++)
            {
                if (addressLength[versionDisposed + index] != 0)
                {
                    // Alpha is re-read from the packed colour for every pixel. The coverage
                    // scaling below overwrites alpha_c, and reusing the scaled value would
                    // compound coverage from earlier pixels.
                    alpha_c = (byte)((categoryPosition >> 24) & 255);

                    if (addressLength[versionDisposed + index] < 255)
                    {
                        alpha_c = (byte)(((alpha_c * addressLength[versionDisposed + index]) + 255) >> 8);
                    }

                    // Only a packed colour whose alpha byte is 0 reaches a zero here, so that
                    // colour never changes any pixel.
                    if (alpha_c != 0)
                    {
                        alpha_s = (byte)((addressDisposed[parentSession + index] >> 24) & 255);
                        red_o = (byte)((addressDisposed[parentSession + index] >> 16) & 255);
                        green_o = (byte)((addressDisposed[parentSession + index] >> 8) & 255);
                        blue_o = (byte)(addressDisposed[parentSession + index] & 255);

                        tmpByte = (byte)(255 - alpha_s);
                        byte br = (byte)(255 - alpha_c);
                        int bg = red_o * alpha_c;
                        int bb = green_o * alpha_c;
                        int bba = blue_o * alpha_c;

                        int fg = red1_c * alpha_s;
                        int fb = green1_c * alpha_s;
                        int fba = blue1_c * alpha_s;

                        int ba = alpha_c * alpha_s;

                        // Per channel, a zero source channel or fg + bg ≤ ba takes the plain
                        // weighted sum. Otherwise the term alpha_c·(fg + bg − ba)/red1_c is added
                        // and the total is capped at 0xFFFF, which keeps the >> 8 result at or
                        // below 255.
                        red_o = (byte)((red1_c == 0 || fg + bg <= ba
                                ? (red1_c * tmpByte) + (red_o * br)
                                : System.Math.Min((alpha_c * (fg + bg - ba) / red1_c) + (red1_c * tmpByte) + (red_o * br) + 255, 0xffff)) >> 8);

                        green_o = (byte)((green1_c == 0 || fb + bb <= ba
                                ? (green1_c * tmpByte) + (green_o * br)
                                : System.Math.Min((alpha_c * (fb + bb - ba) / green1_c) + (green1_c * tmpByte) + (green_o * br) + 255, 0xffff)) >> 8);

                        blue_o = (byte)((blue1_c == 0 || fba + bba <= ba
                                ? (blue1_c * tmpByte) + (blue_o * br)
                                : System.Math.Min((alpha_c * (fba + bba - ba) / blue1_c) + (blue1_c * tmpByte) + (blue_o * br) + 255, 0xffff)) >> 8);

                        alpha_s = (byte)(alpha_c + alpha_s - (((alpha_c * alpha_s) + 255) >> 8));
                        addressDisposed[parentSession + index] = (alpha_s << 24) + (red_o << 16) + (green_o << 8) + blue_o;
                    }
                }
            }
        }

        /// <summary>
        /// Byte-buffer form of the per-pixel blend. Source and destination store four bytes per
        /// pixel in red, green, blue, alpha order, so both need offset + 4·urlDisposed bytes, while
        /// coverage still has one byte per pixel.
        /// </summary>
        internal override void FreeVector(byte[] addressDisposed, int parentSession, int urlDisposed, byte[] categoryPosition, int addressLength, byte[] versionDisposed, int queryCount)
        {
            byte alpha_s;
            byte alpha_c;
            byte red_c;
            byte green_c;
            byte blue_c;
            byte red_o;
            byte green_o;
            byte blue_o;
            byte tmpByte;

            for (int index = 0; index < urlDisposed; index++)
            {
                if (versionDisposed[queryCount + index] != 0)
                {
                    // The 4 * index stride makes addressLength a byte offset, not a pixel index.
                    red_c = categoryPosition[addressLength + (4 * index)];
                    green_c = categoryPosition[addressLength + (4 * index) + 1];
                    blue_c = categoryPosition[addressLength + (4 * index) + 2];
                    alpha_c = categoryPosition[addressLength + (4 * index) + 3];

                    if (versionDisposed[queryCount + index] < 255)
                    {
                        alpha_c = (byte)(((alpha_c * versionDisposed[queryCount + index]) + 255) >> 8);
                    }

                    if (alpha_c != 0)
                    {
                        // parentSession is likewise a byte offset into the destination.
                        red_o = addressDisposed[parentSession + (4 * index)];
                        green_o = addressDisposed[parentSession + (4 * index) + 1];
                        blue_o = addressDisposed[parentSession + (4 * index) + 2];
                        alpha_s = addressDisposed[parentSession + (4 * index) + 3];

                        tmpByte = (byte)(255 - alpha_s);

                        byte br = (byte)(255 - alpha_c);
                        int bg = red_o * alpha_c;
                        int bb = green_o * alpha_c;
                        int bba = blue_o * alpha_c;

                        int fg = red_c * alpha_s;
                        int fb = green_c * alpha_s;
                        int fba = blue_c * alpha_s;

                        int ba2 = alpha_c * alpha_s;

                        // The channel arithmetic matches the packed-int overload exactly; only how
                        // channels are read and stored differs, so a formula change has to be
                        // repeated in every overload.
                        red_o = (byte)((red_c == 0 || fg + bg <= ba2
                                ? (red_c * tmpByte) + (red_o * br)
                                : System.Math.Min((alpha_c * (fg + bg - ba2) / red_c) + (red_c * tmpByte) + (red_o * br) + 255, 0xffff)) >> 8);

                        green_o = (byte)((green_c == 0 || fb + bb <= ba2
                                ? (green_c * tmpByte) + (green_o * br)
                                : System.Math.Min((alpha_c * (fb + bb - ba2) / green_c) + (green_c * tmpByte) + (green_o * br) + 255, 0xffff)) >> 8);

                        blue_o = (byte)((blue_c == 0 || fba + bba <= ba2
                                ? (blue_c * tmpByte) + (blue_o * br)
                                : System.Math.Min((alpha_c * (fba + bba - ba2) / blue_c) + (blue_c * tmpByte) + (blue_o * br) + 255, 0xffff)) >> 8);

                        alpha_s = (byte)(alpha_c + alpha_s - (((alpha_c * alpha_s) + 255) >> 8));

                        // Results go back into the same four bytes in the same order, alpha last.
                        addressDisposed[parentSession + (4 * index)] = red_o;
                        addressDisposed[parentSession + (4 * index) + 1] = green_o;
                        addressDisposed[parentSession + (4 * index) + 2] = blue_o;
                        addressDisposed[parentSession + (4 * index) + 3] = alpha_s;
                    }
                }
            }
        }

        /// <summary>
        /// Single-colour form for the RGBA byte buffer. The colour arrives packed as ARGB in an int
        /// but is written in R, G, B, A byte order. Coverage is one byte per pixel, read from
        /// addressLength starting at versionDisposed.
        /// </summary>
        internal override void FreeVector(byte[] addressDisposed, int parentSession, int urlDisposed, int categoryPosition, byte[] addressLength, int versionDisposed)
        {
            byte alpha_s;
            byte alpha_c;
            byte red_o;
            byte green_o;
            byte blue_o;
            byte tmpByte;

            byte red1_c = (byte)((categoryPosition >> 16) & 255);
            byte green1_c = (byte)((categoryPosition >> 8) & 255);
            byte blue1_c = (byte)(categoryPosition & 255);

            for (int index = 0; index < urlDisposed; index++)
            {
                if (addressLength[versionDisposed + index] != 0)
                {
                    // Re-read for every pixel for the same reason as in the packed single-colour
                    // overload: coverage scaling overwrites alpha_c.
                    alpha_c = (byte)((categoryPosition >> 24) & 255);

                    if (addressLength[versionDisposed + index] < 255)
                    {
                        alpha_c = (byte)(((alpha_c * addressLength[versionDisposed + index]) + 255) >> 8);
                    }

                    if (alpha_c != 0)
                    {
                        red_o = addressDisposed[parentSession + (4 * index)];
                        green_o = addressDisposed[parentSession + (4 * index) + 1];
                        blue_o = addressDisposed[parentSession + (4 * index) + 2];
                        alpha_s = addressDisposed[parentSession + (4 * index) + 3];

                        tmpByte = (byte)(255 - alpha_s);
                        byte br = (byte)(255 - alpha_c);
                        int bg = red_o * alpha_c;
                        int bb = green_o * alpha_c;
                        int bba = blue_o * alpha_c;

                        int fg = red1_c * alpha_s;
                        int fb = green1_c * alpha_s;
                        int fba = blue1_c * alpha_s;

                        int ba = alpha_c * alpha_s;

                        red_o = (byte)((red1_c == 0 || fg + bg <= ba
                                ? (red1_c * tmpByte) + (red_o * br)
                                : System.Math.Min((alpha_c * (fg + bg - ba) / red1_c) + (red1_c * tmpByte) + (red_o * br) + 255, 0xffff)) >> 8);

                        green_o = (byte)((green1_c == 0 || fb + bb <= ba
                                ? (green1_c * tmpByte) + (green_o * br)
                                : System.Math.Min((alpha_c * (fb + bb - ba) / green1_c) + (green1_c * tmpByte) + (green_o * br) + 255, 0xffff)) >> 8);

                        blue_o = (byte)((blue1_c == 0 || fba + bba <= ba
                                ? (blue1_c * tmpByte) + (blue_o * br)
                                : System.Math.Min((alpha_c * (fba + bba - ba) / blue1_c) + (blue1_c * tmpByte) + (blue_o * br) + 255, 0xffff)) >> 8);

                        alpha_s = (byte)(alpha_c + alpha_s - (((alpha_c * alpha_s) + 255) >> 8));

                        addressDisposed[parentSession + (4 * index)] = red_o;
                        addressDisposed[parentSession + (4 * index) + 1] = green_o;
                        addressDisposed[parentSession + (4 * index) + 2] = blue_o;
                        addressDisposed[parentSession + (4 * index) + 3] = alpha_s;
                    }
                }
            }
        }

        /// <summary>
        /// Blends 4-byte RGBA source pixels onto a 3-byte RGB destination that has no alpha. The
        /// destination is treated as fully opaque, and its alpha is never computed or stored.
        /// </summary>
        internal override void CloseIcon(byte[] addressDisposed, int parentSession, int urlDisposed, byte[] categoryPosition, int addressLength, byte[] versionDisposed, int queryCount)
        {
            // With alpha_s fixed at 255, tmpByte below is always 0, so the c·(255 − Da) term drops
            // out, fg becomes c·255 and ba2 becomes Sa·255.
            byte alpha_s = 255;
            byte alpha_c;
            byte red_c;
            byte green_c;
            byte blue_c;
            byte red_o;
            byte green_o;
            byte blue_o;
            byte tmpByte;

            for (int index = 0; index < urlDisposed; index++)
            {
                if (versionDisposed[queryCount + index] != 0)
                {
                    red_c = categoryPosition[addressLength + (4 * index)];
                    green_c = categoryPosition[addressLength + (4 * index) + 1];
                    blue_c = categoryPosition[addressLength + (4 * index) + 2];
                    alpha_c = categoryPosition[addressLength + (4 * index) + 3];

                    if (versionDisposed[queryCount + index] < 255)
                    {
                        alpha_c = (byte)(((alpha_c * versionDisposed[queryCount + index]) + 255) >> 8);
                    }

                    if (alpha_c != 0)
                    {
                        // The destination stride is 3 bytes while the source stride is 4. Pixel 2,
                        // for example, reads source bytes addressLength + 8 to + 11 and
                        // destination bytes parentSession + 6 to + 8.
                        red_o = addressDisposed[parentSession + (3 * index)];
                        green_o = addressDisposed[parentSession + (3 * index) + 1];
                        blue_o = addressDisposed[parentSession + (3 * index) + 2];

                        tmpByte = (byte)(255 - alpha_s);

                        byte br = (byte)(255 - alpha_c);
                        int bg = red_o * alpha_c;
                        int bb = green_o * alpha_c;
                        int bba = blue_o * alpha_c;

                        int fg = red_c * alpha_s;
                        int fb = green_c * alpha_s;
                        int fba = blue_c * alpha_s;

                        int ba2 = alpha_c * alpha_s;

                        // With alpha_s = 255, a red_c of 0 makes fg = 0 and bg = red_o·alpha_c ≤
                        // 255·alpha_c = ba2. The first branch is therefore always taken, and the
                        // division never runs with a zero divisor.
                        red_o = (byte)((fg + bg <= ba2
                                ? (red_c * tmpByte) + (red_o * br)
                                : (alpha_c * (fg + bg - ba2) / red_c) + (red_c * tmpByte) + (red_o * br) + 255) >> 8);

                        green_o = (byte)((fb + bb <= ba2
                                ? (green_c * tmpByte) + (green_o * br)
                                : (alpha_c * (fb + bb - ba2) / green_c) + (green_c * tmpByte) + (green_o * br) + 255) >> 8);

                        blue_o = (byte)((fba + bba <= ba2
                                ? (blue_c * tmpByte) + (blue_o * br)
                                : (alpha_c * (fba + bba - ba2) / blue_c) + (blue_c * tmpByte) + (blue_o * br) + 255) >> 8);

                        // Only the three colour bytes are written, since the destination has no
                        // alpha to update.
                        addressDisposed[parentSession + (3 * index)] = red_o;
                        addressDisposed[parentSession + (3 * index) + 1] = green_o;
                        addressDisposed[parentSession + (3 * index) + 2] = blue_o;
                    }
                }
            }
        }

        /// <summary>
        /// Single-colour form onto the 3-byte RGB destination. The packed ARGB colour is unpacked
        /// inside the loop because partial coverage scales all four of its channels, and each pixel
        /// must start from the unscaled values.
        /// </summary>
        internal override void CloseIcon(byte[] addressDisposed, int parentSession, int urlDisposed, int categoryPosition, byte[] addressLength, int versionDisposed)
        {
            byte alpha_s = 255;
            byte alpha_c;
            byte red_o;
            byte green_o;
            byte blue_o;
            byte tmpByte;

            byte red1_c;
            byte green1_c;
            byte blue1_c;

            for (int index = 0; index < urlDisposed; index++)
            {
                if (addressLength[versionDisposed + index] != 0)
                {
                    red1_c = (byte)((categoryPosition >> 16) & 255);
                    green1_c = (byte)((categoryPosition >> 8) & 255);
                    blue1_c = (byte)(categoryPosition & 255);
                    alpha_c = (byte)((categoryPosition >> 24) & 255);

                    // Scaling colour and alpha together differs from DomainStream's FreeVector
                    // overloads, which scale alpha alone. With coverage 128, colour (200, 100, 50)
                    // at alpha 200 becomes (100, 50, 25) at alpha 100.
                    if (addressLength[versionDisposed + index] < 255)
                    {
                        red1_c = (byte)(((red1_c * addressLength[versionDisposed + index]) + 255) >> 8);
                        green1_c = (byte)(((green1_c * addressLength[versionDisposed + index]) + 255) >> 8);
                        blue1_c = (byte)(((blue1_c * addressLength[versionDisposed + index]) + 255) >> 8);
                        alpha_c = (byte)(((alpha_c * addressLength[versionDisposed + index]) + 255) >> 8);
                    }

                    if (alpha_c != 0)
                    {
                        red_o = addressDisposed[parentSession + (3 * index)];
                        green_o = addressDisposed[parentSession + (3 * index) + 1];
                        blue_o = addressDisposed[parentSession + (3 * index) + 2];

                        tmpByte = (byte)(255 - alpha_s);
                        byte br = (byte)(255 - alpha_c);
                        int bg = red_o * alpha_c;
                        int bb = green_o * alpha_c;
                        int bba = blue_o * alpha_c;

                        int fg = red1_c * alpha_s;
                        int fb = green1_c * alpha_s;
                        int fba = blue1_c * alpha_s;

                        int ba2 = alpha_c * alpha_s;

                        // A scaled colour channel of 0 still lands in the first branch, because
                        // alpha_s is 255 and so bg cannot exceed ba2.
                        red_o = (byte)((fg + bg <= ba2
                                ? (red1_c * tmpByte) + (red_o * br)
                                : (alpha_c * (fg + bg - ba2) / red1_c) + (red1_c * tmpByte) + (red_o * br) + 255) >> 8);

                        green_o = (byte)((fb + bb <= ba2
                                ? (green1_c * tmpByte) + (green_o * br)
                                : (alpha_c * (fb + bb - ba2) / green1_c) + (green1_c * tmpByte) + (green_o * br) + 255) >> 8);

                        blue_o = (byte)((fba + bba <= ba2
                                ? (blue1_c * tmpByte) + (blue_o * br)
                                : (alpha_c * (fba + bba - ba2) / blue1_c) + (blue1_c * tmpByte) + (blue_o * br) + 255) >> 8);

                        addressDisposed[parentSession + (3 * index)] = red_o;
                        addressDisposed[parentSession + (3 * index) + 1] = green_o;
                        addressDisposed[parentSession + (3 * index) + 2] = blue_o;
                    }
                }
            }
        }

        /// <summary>
        /// Blends two-byte source pixels (a value byte, then an alpha byte) onto a
        /// one-byte-per-pixel destination that has no alpha and is treated as opaque, as in
        /// CloseIcon.
        /// </summary>
        internal override void OrderProcess(byte[] addressDisposed, int parentSession, int urlDisposed, byte[] categoryPosition, int addressLength, byte[] versionDisposed, int queryCount)
        {
            byte alpha_s = 255;
            byte alpha_c;
            byte color_c;
            byte color_o;
            byte tmpByte1;

            for (int index = 0; index < urlDisposed; index++)
            {
                if (versionDisposed[queryCount + index] != 0)
                {
                    // The source offset steps by 2 per pixel and the destination offset by 1.
                    color_c = categoryPosition[addressLength + (2 * index)];
                    alpha_c = categoryPosition[addressLength + (2 * index) + 1];

                    if (versionDisposed[queryCount + index] < 255)
                    {
                        alpha_c = (byte)(((alpha_c * versionDisposed[queryCount + index]) + 255) >> 8);
                    }

                    if (alpha_c != 0)
                    {
                        color_o = addressDisposed[parentSession + (index)];

                        // tmpByte1 is 0 because alpha_s is 255, so the first branch reduces to
                        // color_o·(255 − alpha_c) >> 8.
                        tmpByte1 = (byte)(255 - alpha_s);

                        byte br = (byte)(255 - alpha_c);
                        int bg = color_o * alpha_c;

                        int fg = color_c * alpha_s;

                        int ba = alpha_c * alpha_s;

                        // As in CloseIcon, a zero color_c always takes the first branch, so the
                        // division never sees a zero divisor.
                        color_o = (byte)((fg + bg <= ba
                                ? (color_c * tmpByte1) + (color_o * br)
                                : (alpha_c * (fg + bg - ba) / color_c) + (color_c * tmpByte1) + (color_o * br) + 255) >> 8);

                        addressDisposed[parentSession + (index)] = color_o;
                    }
                }
            }
        }

        /// <summary>
        /// Single-value form of the one-byte blend. categoryPosition packs the alpha in bits 8–15
        /// and the value in bits 0–7; higher bits are ignored.
        /// </summary>
        internal override void OrderProcess(byte[] addressDisposed, int parentSession, int urlDisposed, int categoryPosition, byte[] addressLength, int versionDisposed)
        {
            byte alpha_s = 255;
            byte alpha_c;
            byte color_o;
            byte tmpByte1;

            byte alpha1_c = (byte)((categoryPosition >> 8) & 255);
            byte color1_c = (byte)(categoryPosition & 255);

            for (int index = 0; index < urlDisposed; index++)
            {
                if (addressLength[versionDisposed + index] != 0)
                {
                    // The unscaled alpha is copied fresh for every pixel, since coverage scaling
                    // overwrites alpha_c.
                    alpha_c = alpha1_c;

                    if (addressLength[versionDisposed + index] < 255)
                    {
                        alpha_c = (byte)(((alpha_c * addressLength[versionDisposed + index]) + 255) >> 8);
                    }

                    if (alpha_c != 0)
                    {
                        color_o = addressDisposed[parentSession + (index)];

                        tmpByte1 = (byte)(255 - alpha_s);
                        byte br = (byte)(255 - alpha_c);
                        int bg = color_o * alpha_c;

                        int fg = color1_c * alpha_s;

                        int ba = alpha_c * alpha_s;

                        // Example: alpha_c = 255 and color1_c = 0 give fg = 0 and the first branch
                        // yields color_o·0 = 0, so a fully covered zero value sets the destination
                        // byte to 0.
                        color_o = (byte)((fg + bg <= ba
                                ? (color1_c * tmpByte1) + (color_o * br)
                                : (alpha_c * (fg + bg - ba) / color1_c) + (color1_c * tmpByte1) + (color_o * br) + 255) >> 8);

                        addressDisposed[parentSession + (index)] = color_o;
                    }
                }
            }
        }

        /// <summary>
        /// Blends two-byte value-plus-alpha source pixels onto a destination with the same two-byte
        /// layout. Unlike OrderProcess, it reads the destination alpha, guards against a zero
        /// color_c, caps the sum at 0xFFFF and writes back an updated alpha.
        /// </summary>
        internal override void SaveStub(byte[] addressDisposed, int parentSession, int urlDisposed, byte[] categoryPosition, int addressLength, byte[] versionDisposed, int queryCount)
        {
            byte alpha_s;
            byte alpha_c;
            byte color_c;
            byte color_o;
            byte tmpByte1;

            for (int index = 0; index < urlDisposed; index++)
            {
                if (versionDisposed[queryCount + index] != 0)
                {
                    color_c = categoryPosition[addressLength + (2 * index)];
                    alpha_c = categoryPosition[addressLength + (2 * index) + 1];

                    if (versionDisposed[queryCount + index] < 255)
                    {
                        alpha_c = (byte)(((alpha_c * versionDisposed[queryCount + index]) + 255) >> 8);
                    }

                    if (alpha_c != 0)
                    {
                        // Both arrays step 2 bytes per pixel, and the destination alpha sits in
                        // the second byte.
                        color_o = addressDisposed[parentSession + (2 * index)];
                        alpha_s = addressDisposed[parentSession + (2 * index) + 1];

                        tmpByte1 = (byte)(255 - alpha_s);

                        byte br = (byte)(255 - alpha_c);
                        int bg = color_o * alpha_c;

                        int fg = color_c * alpha_s;

                        int ba = alpha_c * alpha_s;

                        color_o = (byte)((color_c == 0 || fg + bg <= ba
                                ? (color_c * tmpByte1) + (color_o * br)
                                : System.Math.Min((alpha_c * (fg + bg - ba) / color_c) + (color_c * tmpByte1) + (color_o * br) + 255, 0xffff)) >> 8);

                        // Destination alpha becomes the union of the two alphas, using the same
                        // formula as the RGBA overloads.
                        alpha_s = (byte)(alpha_c + alpha_s - (((alpha_c * alpha_s) + 255) >> 8));

                        addressDisposed[parentSession + (2 * index)] = color_o;
                        addressDisposed[parentSession + (2 * index) + 1] = alpha_s;
                    }
                }
            }
        }

        /// <summary>
        /// Single-value form of the two-byte blend, using the same packing as the single-value
        /// OrderProcess: alpha in bits 8–15, value in bits 0–7.
        /// </summary>
        internal override void SaveStub(byte[] addressDisposed, int parentSession, int urlDisposed, int categoryPosition, byte[] addressLength, int versionDisposed)
        {
            byte alpha_s = 255;
            byte alpha_c;
            byte color_o;
            byte tmpByte1;

            byte alpha1_c = (byte)((categoryPosition >> 8) & 255);
            byte color1_c = (byte)(categoryPosition & 255);

            for (int index = 0; index < urlDisposed; index++)
            {
                if (addressLength[versionDisposed + index] != 0)
                {
                    alpha_c = alpha1_c;

                    if (addressLength[versionDisposed + index] < 255)
                    {
                        alpha_c = (byte)(((alpha_c * addressLength[versionDisposed + index]) + 255) >> 8);
                    }

                    if (alpha_c != 0)
                    {
                        color_o = addressDisposed[parentSession + (2 * index)];
                        // The destination alpha is read from the buffer for each pixel, so the
                        // blend varies per pixel even though the source value does not.
                        alpha_s = addressDisposed[parentSession + (2 * index) + 1];

                        tmpByte1 = (byte)(255 - alpha_s);
                        byte br = (byte)(255 - alpha_c);
                        int bg = color_o * alpha_c;

                        int fg = color1_c * alpha_s;

                        int ba = alpha_c * alpha_s;

                        color_o = (byte)((color1_c == 0 || fg + bg <= ba
                                ? (color1_c * tmpByte1) + (color_o * br)
                                : System.Math.Min((alpha_c * (fg + bg - ba) / color1_c) + (color1_c * tmpByte1) + (color_o * br) + 255, 0xffff)) >> 8);

                        alpha_s = (byte)(alpha_c + alpha_s - (((alpha_c * alpha_s) + 255) >> 8));

                        addressDisposed[parentSession + (2 * index)] = color_o;
                        addressDisposed[parentSession + (2 * index) + 1] = alpha_s;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Blends each colour channel with the difference-style formula c + d − 2·min(c·Da, d·Sa) and
    /// combines alpha with the union formula. It overrides only the four FreeVector overloads, so
    /// its OrderProcess, SaveStub and seven-argument CloseIcon throw, and its six-argument
    /// CloseIcon does nothing.
    /// </summary>
    internal class TreeNodeSite : DomainStack
    {
        /// <summary>
        /// Initializes a new instance of the TreeNodeSite class.
        /// </summary>
        public TreeNodeSite()
        {
        }

        /// <summary>
        /// Packed ARGB source array onto a packed ARGB destination, one int per pixel in each, with
        /// one coverage byte per pixel.
        /// </summary>
        internal override void FreeVector(int[] addressDisposed, int parentSession, int urlDisposed, int[] categoryPosition, int addressLength, byte[] versionDisposed, int queryCount)
        {
            byte alpha_s;
            byte alpha_c;
            byte red_c;
            byte green_c;
            byte blue_c;
            byte red_o;
            byte green_o;
            byte blue_o;

            for (int index = 0; index < urlDisposed; index++)
            {
                if (versionDisposed[queryCount + index] != 0)
                {

                    alpha_c = (byte)((categoryPosition[addressLength + index] >> 24) & 255);
                    red_c = (byte)((categoryPosition[addressLength + index] >> 16) & 255);
                    green_c = (byte)((categoryPosition[addressLength + index] >> 8) & 255);
                    blue_c = (byte)(categoryPosition[addressLength + index] & 255);

                    // Unlike DomainStream's FreeVector, partial coverage scales the colour
                    // channels as well as the alpha, so the colours entering the formula shrink in
                    // step with the alpha.
                    if (versionDisposed[queryCount + index] < 255)
                    {
                        red_c = (byte)(((red_c * versionDisposed[queryCount + index]) + 255) >> 8);
                        green_c = (byte)(((green_c * versionDisposed[queryCount + index]) + 255) >> 8);
                        blue_c = (byte)(((blue_c * versionDisposed[queryCount + index]) + 255) >> 8);
                        alpha_c = (byte)(((alpha_c * versionDisposed[queryCount + index]) + 255) >> 8);
                    }

                    if (alpha_c != 0)
                    {
                        alpha_s = (byte)((addressDisposed[parentSession + index] >> 24) & 255);
                        red_o = (byte)((addressDisposed[parentSession + index] >> 16) & 255);
                        green_o = (byte)((addressDisposed[parentSession + index] >> 8) & 255);
                        blue_o = (byte)(addressDisposed[parentSession + index] & 255);

                        // Example with both opaque: red_c = 200 and red_o = 100 give min(51000,
                        // 25500) = 25500, then (2·25500 + 255) >> 8 = 200, so 200 + 100 − 200 =
                        // 100, the absolute difference. With alpha_s = 0 the min is 0, and the
                        // source channel is simply added to the destination channel.
                        red_o = (byte)(red_c + red_o - ((((2 * (Math.Min(red_c * alpha_s, red_o * alpha_c)))) + 255) >> 8));
                        green_o = (byte)(green_c + green_o - ((((2 * (Math.Min(green_c * alpha_s, green_o * alpha_c)))) + 255) >> 8));
                        blue_o = (byte)(blue_c + blue_o - ((((2 * (Math.Min(blue_c * alpha_s, blue_o * alpha_c)))) + 255) >> 8));

                        // Alpha is combined after the channels because the channel lines above
                        // read the original alpha_s, which this line overwrites.
                        alpha_s = (byte)(alpha_c + alpha_s - (((alpha_c * alpha_s) + 255) >> 8));

                        // Stored back with the same + packing as DomainStream; an alpha of 128 or
                        // more yields a negative int.
                        addressDisposed[parentSession + index] = (alpha_s << 24) + (red_o << 16) + (green_o << 8) + blue_o;
                    }
                }
            }
        }

        /// <summary>
        /// Single packed colour onto packed destinations. All four channels are unpacked inside the
        /// loop because coverage scaling overwrites them, and each pixel must start from the
        /// unscaled colour.
        /// </summary>
        internal override void FreeVector(int[] addressDisposed, int parentSession, int urlDisposed, int categoryPosition, byte[] addressLength, int versionDisposed)
        {
            byte alpha_s;
            byte alpha_c;
            byte red_c;
            byte green_c;
            byte blue_c;
            byte red_o;
            byte green_o;
            byte blue_o;

            for (int index = 0; index < urlDisposed; index++)
            {
                if (addressLength[versionDisposed + index] != 0)
                {
                    alpha_c = (byte)((categoryPosition >> 24) & 255);
                    red_c = (byte)((categoryPosition >> 16) & 255);
                    green_c = (byte)((categoryPosition >> 8) & 255);
                    blue_c = (byte)(categoryPosition & 255);

                    // Coverage scales colour and alpha together, as in the per-pixel overload of
                    // this class.
                    if (addressLength[versionDisposed + index] < 255)
                    {
                        red_c = (byte)(((red_c * addressLength[versionDisposed + index]) + 255) >> 8);
                        green_c = (byte)(((green_c * addressLength[versionDisposed + index]) + 255) >> 8);
                        blue_c = (byte)(((blue_c * addressLength[versionDisposed + index]) + 255) >> 8);
                        alpha_c = (byte)(((alpha_c * addressLength[versionDisposed + index]) + 255) >> 8);
                    }

                    if (alpha_c != 0)
                    {
                        alpha_s = (byte)((addressDisposed[parentSession + index] >> 24) & 255);
                        red_o = (byte)((addressDisposed[parentSession + index] >> 16) & 255);
                        green_o = (byte)((addressDisposed[parentSession + index] >> 8) & 255);
                        blue_o = (byte)(addressDisposed[parentSession + index] & 255);

                        red_o = (byte)(red_c + red_o - ((((2 * (Math.Min(red_c * alpha_s, red_o * alpha_c)))) + 255) >> 8));
                        green_o = (byte)(green_c + green_o - ((((2 * (Math.Min(green_c * alpha_s, green_o * alpha_c)))) + 255) >> 8));
                        blue_o = (byte)(blue_c + blue_o - ((((2 * (Math.Min(blue_c * alpha_s, blue_o * alpha_c)))) + 255) >> 8));

                        alpha_s = (byte)(alpha_c + alpha_s - (((alpha_c * alpha_s) + 255) >> 8));

                        addressDisposed[parentSession + index] = (alpha_s << 24) + (red_o << 16) + (green_o << 8) + blue_o;
                    }
                }
            }
        }

        /// <summary>
        /// RGBA byte form: four bytes per pixel in red, green, blue, alpha order for both source
        /// and destination, with one coverage byte per pixel.
        /// </summary>
        internal override void FreeVector(byte[] addressDisposed, int parentSession, int urlDisposed, byte[] categoryPosition, int addressLength, byte[] versionDisposed, int queryCount)
        {
            byte alpha_s;
            byte alpha_c;
            byte red_c;
            byte green_c;
            byte blue_c;
            byte red_o;
            byte green_o;
            byte blue_o;

            for (int index = 0; index < urlDisposed; index++)
            {
                if (versionDisposed[queryCount + index] != 0)
                {
                    red_c = categoryPosition[addressLength + (4 * index)];
                    green_c = categoryPosition[addressLength + (4 * index) + 1];
                    blue_c = categoryPosition[addressLength + (4 * index) + 2];
                    alpha_c = categoryPosition[addressLength + (4 * index) + 3];

                    // All four channels scale with coverage, as in the packed overloads of this
                    // class.
                    if (versionDisposed[queryCount + index] < 255)
                    {
                        red_c = (byte)(((red_c * versionDisposed[queryCount + index]) + 255) >> 8);
                        green_c = (byte)(((green_c * versionDisposed[queryCount + index]) + 255) >> 8);
                        blue_c = (byte)(((blue_c * versionDisposed[queryCount + index]) + 255) >> 8);
                        alpha_c = (byte)(((alpha_c * versionDisposed[queryCount + index]) + 255) >> 8);
                    }

                    if (alpha_c != 0)
                    {
                        red_o = addressDisposed[parentSession + (4 * index)];
                        green_o = addressDisposed[parentSession + (4 * index) + 1];
                        blue_o = addressDisposed[parentSession + (4 * index) + 2];
                        alpha_s = addressDisposed[parentSession + (4 * index) + 3];

                        // The min term weighs the source channel by the destination alpha read
                        // from byte 3, and the destination channel by the coverage-scaled source
                        // alpha.
                        red_o = (byte)(red_c + red_o - ((((2 * (Math.Min(red_c * alpha_s, red_o * alpha_c)))) + 255) >> 8));
                        green_o = (byte)(green_c + green_o - ((((2 * (Math.Min(green_c * alpha_s, green_o * alpha_c)))) + 255) >> 8));
                        blue_o = (byte)(blue_c + blue_o - ((((2 * (Math.Min(blue_c * alpha_s, blue_o * alpha_c)))) + 255) >> 8));

                        alpha_s = (byte)(alpha_c + alpha_s - (((alpha_c * alpha_s) + 255) >> 8));

                        addressDisposed[parentSession + (4 * index)] = red_o;
                        addressDisposed[parentSession + (4 * index) + 1] = green_o;
                        addressDisposed[parentSession + (4 * index) + 2] = blue_o;
                        addressDisposed[parentSession + (4 * index) + 3] = alpha_s;
                    }
                }
            }
        }

        /// <summary>
        /// Single packed ARGB colour onto the RGBA byte destination. The colour is unpacked inside
        /// the loop so each pixel's coverage scaling starts from the original values.
        /// </summary>
        internal override void FreeVector(byte[] addressDisposed, int parentSession, int urlDisposed, int categoryPosition, byte[] addressLength, int versionDisposed)
        {
            byte alpha_s;
            byte alpha_c;
            byte red_c;
            byte green_c;
            byte blue_c;
            byte red_o;
            byte green_o;
            byte blue_o;

            for (int index = 0; index < urlDisposed; index++)
            {
                if (addressLength[versionDisposed + index] != 0)
                {
                    alpha_c = (byte)((categoryPosition >> 24) & 255);
                    red_c = (byte)((categoryPosition >> 16) & 255);
                    green_c = (byte)((categoryPosition >> 8) & 255);
                    blue_c = (byte)(categoryPosition & 255);

                    if (addressLength[versionDisposed + index] < 255)
                    {
                        red_c = (byte)(((red_c * addressLength[versionDisposed + index]) + 255) >> 8);
                        green_c = (byte)(((green_c * addressLength[versionDisposed + index]) + 255) >> 8);
                        blue_c = (byte)(((blue_c * addressLength[versionDisposed + index]) + 255) >> 8);
                        alpha_c = (byte)(((alpha_c * addressLength[versionDisposed + index]) + 255) >> 8);
                    }

                    if (alpha_c != 0)
                    {
                        red_o = addressDisposed[parentSession + (4 * index)];
                        green_o = addressDisposed[parentSession + (4 * index) + 1];
                        blue_o = addressDisposed[parentSession + (4 * index) + 2];
                        alpha_s = addressDisposed[parentSession + (4 * index) + 3];

                        // Same per-channel formula as the other TreeNodeSite overloads; only the
                        // source of the colour differs.
                        red_o = (byte)(red_c + red_o - ((((2 * (Math.Min(red_c * alpha_s, red_o * alpha_c)))) + 255) >> 8));
                        green_o = (byte)(green_c + green_o - ((((2 * (Math.Min(green_c * alpha_s, green_o * alpha_c)))) + 255) >> 8));
                        blue_o = (byte)(blue_c + blue_o - ((((2 * (Math.Min(blue_c * alpha_s, blue_o * alpha_c)))) + 255) >> 8));

                        alpha_s = (byte)(alpha_c + alpha_s - (((alpha_c * alpha_s) + 255) >> 8));

                        // Written back in the byte order it was read, with alpha in the fourth
                        // byte.
                        addressDisposed[parentSession + (4 * index)] = red_o;
                        addressDisposed[parentSession + (4 * index) + 1] = green_o;
                        addressDisposed[parentSession + (4 * index) + 2] = blue_o;
                        addressDisposed[parentSession + (4 * index) + 3] = alpha_s;
                    }
                }
            }
        }
    }
}
