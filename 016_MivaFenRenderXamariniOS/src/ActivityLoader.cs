/*
 * Composites spans of pixels into a destination buffer using the multiply blend on premultiplied
 * channels: result = Cs·Cd + Cs·(1−αd) + Cd·(1−αs), with result alpha αs + αd − αs·αd. A coverage
 * byte for each pixel scales the source alpha. SymbolHelper declares the entry points as virtual
 * methods and ActivityLoader overrides them, one name for each destination layout: packed ARGB
 * ints or four-byte RGBA (TestDrive), three-byte RGB (GeneratePath), one byte (ShowForm) and
 * two-byte value plus alpha (ProcessSolution). Each name has an overload that reads a source span
 * and one that blends a single packed colour across the span. Division by 255 is approximated
 * throughout as (x + 255) >> 8, which maps 255·v back to v and keeps zero at zero.
 */
using System;

namespace MivaFen.Render.Xamarin.iOS
{
    /// <summary>
    /// Declares the blending entry points as virtual methods. Most base bodies throw
    /// NotSupportedException, so a subclass has to override each one it supports. Each name comes
    /// in two overloads: one reads source pixels from an array at src_offset, and the other blends
    /// one packed colour across the whole span.
    /// </summary>
    internal class SymbolHelper
    {
        internal virtual void TestDrive(int[] destination, int dest_offset, int length, int[] source, int src_offset,
            byte[] src_alphas, int src_alphas_offset)
        {
            throw new NotSupportedException();
        }

        internal virtual void TestDrive(int[] destination, int dest_offset, int length,
            int source_color, byte[] src_alphas, int src_alphas_offset)
        {
            throw new NotSupportedException();
        }

        internal virtual void TestDrive(byte[] destination, int dest_offset, int length, byte[] source,
            int src_offset, byte[] src_alphas, int src_alphas_offset)
        {
            throw new NotSupportedException();
        }

        internal virtual void TestDrive(byte[] destination, int dest_offset, int length,
            int source_color, byte[] src_alphas, int src_alphas_offset)
        {
            throw new NotSupportedException();
        }

        internal virtual void ShowForm(byte[] destination, int dest_offset, int length, byte[] source,
            int src_offset, byte[] src_alphas, int src_alphas_offset)
        {
            throw new NotSupportedException();
        }

        internal virtual void ShowForm(byte[] destination, int dest_offset, int length, int source_color,
            byte[] src_alphas, int src_alphas_offset)
        {
            throw new NotSupportedException();
        }

        internal virtual void ProcessSolution(byte[] destination, int dest_offset, int length, byte[] source,
            int src_offset, byte[] src_alphas, int src_alphas_offset)
        {
            throw new NotSupportedException();
        }

        internal virtual void ProcessSolution(byte[] destination, int dest_offset, int length, int source_color,
            byte[] src_alphas, int src_alphas_offset)
        {
            throw new NotSupportedException();
        }

        internal virtual void GeneratePath(byte[] destination, int dest_offset, int length, byte[] source,
            int src_offset, byte[] src_alphas, int src_alphas_offset)
        {
            throw new NotSupportedException();
        }

        internal virtual void GeneratePath(byte[] destination, int dest_offset, int length,
            int source_color, byte[] src_alphas, int src_alphas_offset)
        {
        }
    }

    /// <summary>
    /// Overrides every entry point of SymbolHelper. Each call walks length pixels. The coverage
    /// array always steps by one per pixel, while the colour arrays step by the layout's bytes per
    /// pixel. The methods do no bounds checks of their own. An array too short for offset plus
    /// length pixels throws IndexOutOfRangeException partway through, and the pixels before that
    /// point stay written.
    /// </summary>
    internal class ActivityLoader
        : SymbolHelper
    {
        /// <summary>
        /// Source and destination are packed ints with alpha in bits 24–31, then red, green and
        /// blue. Offsets count ints, not bytes. The result is stored as straight
        /// (non-premultiplied) colour.
        /// </summary>
        internal override void TestDrive(int[] destination, int dest_offset, int length, int[] source, int src_offset,
            byte[] src_alphas, int src_alphas_offset)
        {
            // unchecked makes the byte casts and the packing at the end truncate rather than throw
            // if the project is compiled with overflow checking.
            unchecked
            {
                for (var i = 0; i < length; i++)
                {
                    // A coverage of zero leaves the destination pixel untouched, without reading
                    // the source.
                    if (src_alphas[src_alphas_offset + i] != 0)
                    {
                        var sA = (byte) ((source[src_offset + i] >> 24) & 0xff);
                        var sR = (byte) ((source[src_offset + i] >> 16) & 0xff);
                        var sG = (byte) ((source[src_offset + i] >> 8) & 0xff);
                        var sB = (byte) (source[src_offset + i] & 0xff);

                        // Full coverage keeps the source alpha exactly. Otherwise alpha is scaled,
                        // e.g. sA 255 with coverage 128 gives (255·128 + 255) >> 8 = 128.
                        if (src_alphas[src_alphas_offset + i] < 255)
                        {
                            sA = (byte) ((sA*src_alphas[src_alphas_offset + i] + 255) >> 8);
                        }

                        // An alpha that scales down to zero would add nothing, so the pixel is
                        // skipped.
                        if (sA != 0)
                        {
                            // Premultiplies the source channels by the scaled alpha, e.g. sR 255
                            // at sA 128 gives 128, so that the blend terms below can be summed
                            // directly.
                            int ax = sR*sA + 255 >> 8;
                            int ay = sG*sA + 255 >> 8;
                            int az = sB*sA + 255 >> 8;

                            var dA = (byte) ((destination[dest_offset + i] >> 24) & 0xff);
                            int dR = (destination[dest_offset + i] >> 16) & 0xff;
                            int dG = (destination[dest_offset + i] >> 8) & 0xff;
                            int dB = destination[dest_offset + i] & 0xff;

                            byte B;
                            byte C;
                            byte D;
                            byte A;

                            // A destination with alpha needs the full blend. A fully transparent
                            // one has nothing to mix with, so it just takes the source.
                            if (dA != 0)
                            {
                                // Premultiplies the destination channels by dA, so both operands
                                // of the blend are in the same form.
                                int bx = dR*dA + 255 >> 8;
                                int by = dG*dA + 255 >> 8;
                                int bz = dB*dA + 255 >> 8;

                                // f1 is the share of the source not backed by destination alpha,
                                // and f2 the share of the destination that the source leaves
                                // showing. They feed the second and third blend terms.
                                var f1 = (byte) ((255 - dA));
                                var f2 = (byte) ((255 - sA));

                                // The three products sum to at most 255*255, so the shifted result
                                // fits a byte. The result is divided back by the new alpha, so both
                                // branches store straight colour.
                                B = (byte) ((ax*bx) + (ax*f1) + (bx*f2) + 255 >> 8);
                                C = (byte) ((ay*by) + (ay*f1) + (by*f2) + 255 >> 8);
                                D = (byte) ((az*bz) + (az*f1) + (bz*f2) + 255 >> 8);
                                // Union alpha. It never exceeds 255 and is at least sA, so it is
                                // never zero in this branch. For example, sA 128 over dA 255 gives
                                // 383 − 128 = 255.
                                A = (byte) ((sA + dA - (sA*dA + 255 >> 8)));
                                // Turns the premultiplied result back into straight colour,
                                // rounding to nearest with A / 2, and Min clamps any rounding
                                // overshoot. Example: opaque red at coverage 128 over opaque white
                                // gives red 255 and green (127·255 + 127) / 255 = 127, i.e. (255,
                                // 127, 127).
                                B = (byte)System.Math.Min(255, (B * 255 + A / 2) / A);
                                C = (byte)System.Math.Min(255, (C * 255 + A / 2) / A);
                                D = (byte)System.Math.Min(255, (D * 255 + A / 2) / A);
                            }
                            else
                            {
                                // Copies the straight source colour with its coverage-scaled
                                // alpha, so a transparent destination becomes a plain copy of the
                                // source pixel.
                                A = sA;
                                B = sR;
                                C = sG;
                                D = sB;
                            }

                            // The four fields do not overlap, so adding them equals OR-ing them.
                            // With A at 128 or more the int comes out negative, which is the same
                            // bit pattern.
                            destination[dest_offset + i] = (A << 24) + (B << 16) + (C << 8) + D;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Blends one packed ARGB colour into packed int pixels. The colour channels are unpacked
        /// once before the loop, since only alpha varies from pixel to pixel.
        /// </summary>
        internal override void TestDrive(int[] destination, int dest_offset, int length,
            int source_color, byte[] src_alphas, int src_alphas_offset)
        {
            unchecked
            {
                var sR = (byte) ((source_color >> 16)& 0xff);
                var sG = (byte) ((source_color >> 8)& 0xff);
                var sB = (byte) (source_color & 0xff);

                for (var i = 0; i < length; i++)
                {
                    // Alpha is reloaded on every pixel because the coverage scaling below
                    // overwrites it. Hoisting it out of the loop would compound the scaling across
                    // pixels.
                    var sA = (byte) ((source_color >> 24)& 0xff);
                    // There is no explicit zero-coverage test here. A coverage of 0 gives (sA·0 +
                    // 255) >> 8 = 0, so the sA check below skips the pixel.
                    if (src_alphas[src_alphas_offset + i] < 255)
                    {
                        sA = (byte) ((sA*src_alphas[src_alphas_offset + i] + 255) >> 8);
                    }

                    if (sA != 0)
                    {
                        // The byte casts lose nothing, since the largest value, (255·255 + 255) >>
                        // 8, is 255.
                        var ax = (byte) ((sR*sA + 255) >> 8);
                        var ay = (byte) ((sG*sA + 255) >> 8);
                        var az = (byte) ((sB*sA + 255) >> 8);

                        var dA = (byte) ((destination[dest_offset + i] >> 24) & 0xff);
                        var dR = (byte) ((destination[dest_offset + i] >> 16) & 0xff);
                        var dG = (byte) ((destination[dest_offset + i] >> 8) & 0xff);
                        var dB = (byte) (destination[dest_offset + i] & 0xff);

                        byte B;
                        byte C;
                        byte D;
                        byte A;

                        if (dA != 0)
                        {
                            // The same premultiply as in the array overload. Later terms multiply
                            // these bytes as ints, so the sums cannot wrap.
                            var bx = (byte) ((dR*dA + 255) >> 8);
                            var by = (byte) ((dG*dA + 255) >> 8);
                            var bz = (byte) ((dB*dA + 255) >> 8);

                            var f1 = (byte) ((255 - dA));
                            var f2 = (byte) ((255 - sA));

                            B = (byte) ((ax*bx) + (ax*f1) + (bx*f2) + 255 >> 8);
                            C = (byte) ((ay*by) + (ay*f1) + (by*f2) + 255 >> 8);
                            D = (byte) ((az*bz) + (az*f1) + (bz*f2) + 255 >> 8);
                            A = (byte) ((sA + dA - (sA*dA + 255 >> 8)));
                            B = (byte)System.Math.Min(255, (B * 255 + A / 2) / A);
                            C = (byte)System.Math.Min(255, (C * 255 + A / 2) / A);
                            D = (byte)System.Math.Min(255, (D * 255 + A / 2) / A);
                        }
                        else
                        {
                            A = sA;
                            B = sR;
                            C = sG;
                            D = sB;
                        }

                        // Writes straight ARGB back, with the same packing rules as the array
                        // overload.
                        destination[dest_offset + i] = (A << 24) + (B << 16) + (C << 8) + D;
                    }
                }
            }
        }

        /// <summary>
        /// Source and destination hold four bytes per pixel in R, G, B, A order. The offsets are
        /// byte indices, and i counts pixels, hence the 4·i stride.
        /// </summary>
        internal override void TestDrive(byte[] destination, int dest_offset, int length, byte[] source,
            int src_offset, byte[] src_alphas, int src_alphas_offset)
        {
            unchecked
            {
                for (var i = 0; i < length; i++)
                {
                    if (src_alphas[src_alphas_offset + i] != 0)
                    {
                        // The (byte) casts leave byte elements unchanged. Note the alpha is read
                        // last, from byte 3.
                        var sR = (byte) source[src_offset + 4*i + 0];
                        var sG = (byte) source[src_offset + 4*i + 1];
                        var sB = (byte) source[src_offset + 4*i + 2];
                        var sA = (byte) source[src_offset + 4*i + 3];

                        if (src_alphas[src_alphas_offset + i] < 255)
                        {
                            sA = (byte) ((sA*src_alphas[src_alphas_offset + i] + 255) >> 8);
                        }

                        if (sA != 0)
                        {
                            int ax = sR*sA + 255 >> 8;
                            int ay = sG*sA + 255 >> 8;
                            int az = sB*sA + 255 >> 8;

                            var dR = (byte) destination[dest_offset + 4*i + 0];
                            var dG = (byte) destination[dest_offset + 4*i + 1];
                            var dB = (byte) destination[dest_offset + 4*i + 2];
                            var dA = (byte) destination[dest_offset + 4*i + 3];

                            byte B;
                            byte C;
                            byte D;
                            byte A;

                            // Same blend as the packed-int overload, applied to byte channels.
                            if (dA != 0)
                            {
                                int bx = dR*dA + 255 >> 8;
                                int by = dG*dA + 255 >> 8;
                                int bz = dB*dA + 255 >> 8;

                                var f1 = (byte) ((255 - dA));
                                var f2 = (byte) ((255 - sA));

                                B = (byte) ((ax*bx) + (ax*f1) + (bx*f2) + 255 >> 8);
                                C = (byte) ((ay*by) + (ay*f1) + (by*f2) + 255 >> 8);
                                D = (byte) ((az*bz) + (az*f1) + (bz*f2) + 255 >> 8);
                                A = (byte) ((sA + dA - (sA*dA + 255 >> 8)));
                                B = (byte)System.Math.Min(255, (B * 255 + A / 2) / A);
                                C = (byte)System.Math.Min(255, (C * 255 + A / 2) / A);
                                D = (byte)System.Math.Min(255, (D * 255 + A / 2) / A);
                            }
                            else
                            {
                                // A transparent destination takes the straight source values
                                // directly.
                                B = sR;
                                C = sG;
                                D = sB;
                                A = sA;
                            }

                            // Writes back in the same R, G, B, A byte order that was read, with
                            // alpha in byte 3.
                            destination[dest_offset + 4*i + 0] = B;
                            destination[dest_offset + 4*i + 1] = C;
                            destination[dest_offset + 4*i + 2] = D;
                            destination[dest_offset + 4*i + 3] = A;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Blends one packed ARGB colour into four-byte RGBA pixels. The colour is unpacked from
        /// int bit positions but written in byte order R, G, B, A.
        /// </summary>
        internal override void TestDrive(byte[] destination, int dest_offset, int length,
            int source_color, byte[] src_alphas, int src_alphas_offset)
        {
            unchecked
            {
                var sR = (byte) ((source_color >> 16)& 0xff);
                var sG = (byte) ((source_color >> 8)& 0xff);
                var sB = (byte) (source_color & 0xff);

                for (var i = 0; i < length; i++)
                {
                    // Reloaded on every pixel, as in the int overload, because the coverage
                    // scaling overwrites sA.
                    var sA = (byte) ((source_color >> 24)& 0xff);
                    if (src_alphas[src_alphas_offset + i] < 255)
                    {
                        sA = (byte) ((sA*src_alphas[src_alphas_offset + i] + 255) >> 8);
                    }

                    if (sA != 0)
                    {
                        var ax = (byte) ((sR*sA + 255) >> 8);
                        var ay = (byte) ((sG*sA + 255) >> 8);
                        var az = (byte) ((sB*sA + 255) >> 8);

                        // Destination bytes are read in R, G, B, A order, four per pixel.
                        var dR = (byte) destination[dest_offset + 4*i + 0];
                        var dG = (byte) destination[dest_offset + 4*i + 1];
                        var dB = (byte) destination[dest_offset + 4*i + 2];
                        var dA = (byte) destination[dest_offset + 4*i + 3];

                        byte B;
                        byte C;
                        byte D;
                        byte A;

                        if (dA != 0)
                        {
                            var bx = (byte) ((dR*dA + 255) >> 8);
                            var by = (byte) ((dG*dA + 255) >> 8);
                            var bz = (byte) ((dB*dA + 255) >> 8);

                            var f1 = (byte) ((255 - dA));
                            var f2 = (byte) ((255 - sA));

                            B = (byte) ((ax*bx) + (ax*f1) + (bx*f2) + 255 >> 8);
                            C = (byte) ((ay*by) + (ay*f1) + (by*f2) + 255 >> 8);
                            D = (byte) ((az*bz) + (az*f1) + (bz*f2) + 255 >> 8);
                            A = (byte) ((sA + dA - (sA*dA + 255 >> 8)));
                            B = (byte)System.Math.Min(255, (B * 255 + A / 2) / A);
                            C = (byte)System.Math.Min(255, (C * 255 + A / 2) / A);
                            D = (byte)System.Math.Min(255, (D * 255 + A / 2) / A);
                        }
                        else
                        {
                            B = sR;
                            C = sG;
                            D = sB;
                            A = sA;
                        }

                        // Straight colour and the union alpha are stored back in place.
                        destination[dest_offset + 4*i + 0] = B;
                        destination[dest_offset + 4*i + 1] = C;
                        destination[dest_offset + 4*i + 2] = D;
                        destination[dest_offset + 4*i + 3] = A;
                    }
                }
            }
        }

        /// <summary>
        /// Source is four-byte RGBA, but the destination is three-byte RGB with no alpha channel,
        /// so the source advances 4·i and the destination 3·i.
        /// </summary>
        internal override void GeneratePath(byte[] destination, int dest_offset, int length, byte[] source,
            int src_offset, byte[] src_alphas, int src_alphas_offset)
        {
            unchecked
            {
                // The destination is treated as opaque. f1 becomes 0, so the ax·f1 term drops out.
                // Opaque channels already equal their premultiplied form, so no premultiply is
                // needed, and the result alpha stays 255, so no unpremultiply step follows.
                const byte dA = 255;

                for (var i = 0; i < length; i++)
                {
                    if (src_alphas[src_alphas_offset + i] != 0)
                    {
                        var sR = (byte) source[src_offset + 4*i + 0];
                        var sG = (byte) source[src_offset + 4*i + 1];
                        var sB = (byte) source[src_offset + 4*i + 2];
                        var sA = (byte) source[src_offset + 4*i + 3];

                        if (src_alphas[src_alphas_offset + i] < 255)
                        {
                            sA = (byte) ((sA*src_alphas[src_alphas_offset + i] + 255) >> 8);
                        }

                        // Only a source alpha above zero can change the pixel. Otherwise the RGB
                        // bytes stay as they are.
                        if (sA != 0)
                        {
                            int ax = sR*sA + 255 >> 8;
                            int ay = sG*sA + 255 >> 8;
                            int az = sB*sA + 255 >> 8;

                            var bx = (byte) destination[dest_offset + 3*i + 0];
                            var by = (byte) destination[dest_offset + 3*i + 1];
                            var bz = (byte) destination[dest_offset + 3*i + 2];

                            byte B;
                            byte C;
                            byte D;

                            var f1 = (byte) ((255 - dA));
                            var f2 = (byte) ((255 - sA));

                            // Example: red at sA 128 (ax 128) over white (bx 255) gives (128·255 +
                            // 0 + 255·127 + 255) >> 8 = 255. Green with ay 0 gives (255·127 + 255)
                            // >> 8 = 127.
                            B = (byte) ((ax*bx) + (ax*f1) + (bx*f2) + 255 >> 8);
                            C = (byte) ((ay*by) + (ay*f1) + (by*f2) + 255 >> 8);
                            D = (byte) ((az*bz) + (az*f1) + (bz*f2) + 255 >> 8);

                            // Only the three colour bytes are written back. There is no alpha slot
                            // to update.
                            destination[dest_offset + 3*i + 0] = B;
                            destination[dest_offset + 3*i + 1] = C;
                            destination[dest_offset + 3*i + 2] = D;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Blends one packed ARGB colour into three-byte RGB pixels treated as opaque. The colour
        /// channels are unpacked once, and alpha is rescaled per pixel.
        /// </summary>
        internal override void GeneratePath(byte[] destination, int dest_offset, int length,
            int source_color, byte[] src_alphas, int src_alphas_offset)
        {
            unchecked
            {
                const byte dA = 255;

                var sR = (byte) ((source_color >> 16)& 0xff);
                var sG = (byte) ((source_color >> 8)& 0xff);
                var sB = (byte) (source_color & 0xff);

                for (var i = 0; i < length; i++)
                {
                    // Reset each pass, since the coverage scaling below replaces it.
                    var sA = (byte) ((source_color >> 24)& 0xff);
                    if (src_alphas[src_alphas_offset + i] < 255)
                    {
                        sA = (byte) ((sA*src_alphas[src_alphas_offset + i] + 255) >> 8);
                    }

                    if (sA != 0)
                    {
                        var ax = (byte) ((sR*sA + 255) >> 8);
                        var ay = (byte) ((sG*sA + 255) >> 8);
                        var az = (byte) ((sB*sA + 255) >> 8);

                        // Destination bytes step by three per pixel.
                        var bx = (byte) destination[dest_offset + 3*i + 0];
                        var by = (byte) destination[dest_offset + 3*i + 1];
                        var bz = (byte) destination[dest_offset + 3*i + 2];

                        byte B;
                        byte C;
                        byte D;

                        var f1 = (byte) ((255 - dA));
                        var f2 = (byte) ((255 - sA));

                        // With f1 zero, only the product term and the destination-showing term
                        // contribute.
                        B = (byte) ((ax*bx) + (ax*f1) + (bx*f2) + 255 >> 8);
                        C = (byte) ((ay*by) + (ay*f1) + (by*f2) + 255 >> 8);
                        D = (byte) ((az*bz) + (az*f1) + (bz*f2) + 255 >> 8);

                        destination[dest_offset + 3*i + 0] = B;
                        destination[dest_offset + 3*i + 1] = C;
                        destination[dest_offset + 3*i + 2] = D;
                    }
                }
            }
        }

        /// <summary>
        /// Source has two bytes per pixel: the first is a value held in sA, the second a weight
        /// held in sG. The destination is one byte per pixel, treated as opaque.
        /// </summary>
        internal override void ShowForm(byte[] destination, int dest_offset, int length, byte[] source,
            int src_offset, byte[] src_alphas, int src_alphas_offset)
        {
            unchecked
            {
                // An opaque destination makes f2 zero, so sR·f2 vanishes and no alpha is read,
                // updated or divided back out.
                const byte dA = 255;

                for (var i = 0; i < length; i++)
                {
                    if (src_alphas[src_alphas_offset + i] != 0)
                    {
                        var sA = (byte) source[src_offset + 2*i + 0];
                        var sG = (byte) source[src_offset + 2*i + 1];

                        if (src_alphas[src_alphas_offset + i] < 255)
                        {
                            // Coverage scales the second source byte, which plays the alpha role
                            // here, not the first.
                            sG = (byte) ((sG*src_alphas[src_alphas_offset + i] + 255) >> 8);
                        }

                        if (sG != 0)
                        {
                            // Premultiplies the value byte by the scaled weight, using the same
                            // rounding as elsewhere.
                            int sR = sA*sG + 255 >> 8;

                            byte B;
                            byte dR = (byte) destination[dest_offset + i];

                            var f1 = (byte) ((255 - sG));
                            var f2 = (byte) ((255 - dA));

                            // Example: value 0 with weight 128 over dR 200 gives sR 0 and f1 127,
                            // so (127·200 + 255) >> 8 = 100. At weight 255 the result is 0.
                            B = (byte) ((sR*dR) + (sR*f2) + (f1*dR) + 255 >> 8);

                            destination[dest_offset + i] = B;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Blends one colour into one-byte pixels. The value comes from the low byte of
        /// source_color and the weight from bits 8–15. Higher bits are not read.
        /// </summary>
        internal override void ShowForm(byte[] destination, int dest_offset, int length, int source_color,
            byte[] src_alphas, int src_alphas_offset)
        {
            unchecked
            {
                const byte dA = 255;

                // The cast keeps only the low eight bits of source_color.
                byte sR = (byte) (source_color);

                for (var i = 0; i < length; i++)
                {
                    // Reloaded each pass because the coverage scaling overwrites it.
                    var sG = (byte) ((source_color >> 8)& 0xff);
                    if (src_alphas[src_alphas_offset + i] < 255)
                    {
                        sG = (byte) ((sG*src_alphas[src_alphas_offset + i] + 255) >> 8);
                    }

                    if (sG != 0)
                    {
                        // Premultiplied value, recomputed per pixel since the weight changes with
                        // coverage.
                        var sR2 = (byte) ((sR*sG + 255) >> 8);

                        byte B;
                        var dR = (byte) destination[dest_offset + i];

                        var f1 = (byte) ((255 - sG));
                        var f2 = (byte) ((255 - dA));

                        // Same blend as the array overload, with f2 zero from the opaque
                        // destination.
                        B = (byte) ((sR2*dR) + (sR2*f2) + (f1*dR) + 255 >> 8);

                        destination[dest_offset + i] = B;
                    }
                }
            }
        }

        /// <summary>
        /// Source and destination both hold two bytes per pixel: a value, then its alpha. The
        /// destination alpha is read and updated, so this path follows the four-channel blend with
        /// union alpha and division back to straight values.
        /// </summary>
        internal override void ProcessSolution(byte[] destination, int dest_offset, int length, byte[] source,
            int src_offset, byte[] src_alphas, int src_alphas_offset)
        {
            unchecked
            {
                for (var i = 0; i < length; i++)
                {
                    if (src_alphas[src_alphas_offset + i] != 0)
                    {
                        // sA receives the value byte and sG the alpha byte, and only sG is scaled
                        // by coverage.
                        var sA = (byte) source[src_offset + 2*i + 0];
                        var sG = (byte) source[src_offset + 2*i + 1];

                        if (src_alphas[src_alphas_offset + i] < 255)
                        {
                            sG = (byte) ((sG*src_alphas[src_alphas_offset + i] + 255) >> 8);
                        }

                        if (sG != 0)
                        {
                            // The source value premultiplied by its scaled alpha.
                            int sR = sA*sG + 255 >> 8;

                            byte B;
                            var dB = (byte) destination[dest_offset + 2*i + 0];
                            // dA holds the destination alpha now and later the resulting alpha
                            // written to byte 1.
                            byte dA = destination[dest_offset + 2*i + 1];

                            if (dA != 0)
                            {
                                // The destination grey is premultiplied by dA, as in the four-channel
                                // paths; a transparent destination takes the source as is.
                                dB = (byte) (dB*dA + 255 >> 8);

                                var f1 = (byte) ((255 - sG));
                                var f2 = (byte) ((255 - dA));

                                B = (byte) ((sR*dB) + (sR*f2) + (f1*dB) + 255 >> 8);
                                // Order matters here. f2 and B must use the old destination alpha
                                // before this line replaces it with the union alpha, e.g. 128 over
                                // 255 gives 255.
                                dA = (byte) ((sG + dA - (sG*dA + 255 >> 8)));
                                // The new alpha is at least sG, so it is never zero. The rounding
                                // and clamp match the four-channel paths.
                                B = (byte)System.Math.Min(255, (B * 255 + dA / 2) / dA);
                            }
                            else
                            {
                                // A transparent destination takes the source value and its
                                // coverage-scaled alpha unchanged.
                                B = sA;
                                dA = sG;
                            }

                            // Byte 0 receives the straight value and byte 1 the alpha.
                            destination[dest_offset + 2*i + 0] = B;
                            destination[dest_offset + 2*i + 1] = dA;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Blends one colour into two-byte value-plus-alpha pixels. The value comes from the low
        /// byte of source_color and the alpha from bits 8–15.
        /// </summary>
        internal override void ProcessSolution(byte[] destination, int dest_offset, int length, int source_color,
            byte[] src_alphas, int src_alphas_offset)
        {
            unchecked
            {
                // The value byte stays fixed for the whole span, so it is read once outside the
                // loop.
                var sA = (byte) source_color;

                for (var i = 0; i < length; i++)
                {
                    // The alpha is reloaded every pixel because the coverage scaling replaces it.
                    var sG = (byte) ((source_color >> 8)& 0xff);
                    if (src_alphas[src_alphas_offset + i] < 255)
                    {
                        sG = (byte) ((sG*src_alphas[src_alphas_offset + i] + 255) >> 8);
                    }

                    if (sG != 0)
                    {
                        int sR = sA*sG + 255 >> 8;

                        byte B;
                        var dB = (byte) destination[dest_offset + 2*i + 0];
                        byte dA = destination[dest_offset + 2*i + 1];

                        // Same branch as the array overload: blend into a destination that has
                        // alpha, or copy into a transparent one.
                        if (dA != 0)
                        {
                            dB = (byte) (dB*dA + 255 >> 8);

                            var f1 = (byte) ((255 - sG));
                            var f2 = (byte) ((255 - dA));

                            B = (byte) ((sR*dB) + (sR*f2) + (f1*dB) + 255 >> 8);
                            // As in the array overload, the union alpha overwrites dA only after
                            // f2 and B have used the old value.
                            dA = (byte) ((sG + dA - (sG*dA + 255 >> 8)));
                            B = (byte)System.Math.Min(255, (B * 255 + dA / 2) / dA);
                        }
                        else
                        {
                            B = sA;
                            dA = sG;
                        }

                        // Both bytes of the pixel are rewritten: the straight value and its new
                        // alpha.
                        destination[dest_offset + 2*i + 0] = B;
                        destination[dest_offset + 2*i + 1] = dA;
                    }
                }
            }
        }
    }
}
