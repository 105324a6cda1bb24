/*
 * Composites a run of source pixels onto destination pixels in place with an exclusion blend,
 * weighting each source pixel by its own coverage byte. The four ReduceDomain overloads differ
 * only in layout. The destination is either packed ints with alpha in the top byte, or four bytes
 * per pixel with alpha last. The source is either a parallel array in the same layout or one
 * packed colour reused for every pixel. Every overload runs the same per-pixel steps: skip on zero
 * coverage, scale the source by coverage, skip on zero source alpha, then blend colour and alpha.
 */
namespace MivaFen.Render.Xamarin.Mac {
    internal class ComponentProvider : AspectSerializer {
        /// <summary>
        /// Blends length pixels from blend, starting at blendOffset, into input, starting at
        /// offset. Coverage supplies one byte per pixel from coverageOffset, so all three ranges
        /// need length entries. Source and destination ints share one layout: alpha in bits 24-31,
        /// then the channels read into b, c and d.
        /// </summary>
        internal override void ReduceDomain(int[] input, int offset, int length,
         int[] blend, int blendOffset, byte[] coverage, int coverageOffset) {
            {
                byte a, b, c, d, osa, osr, sa;

                for (var i = 0; i < length; i++) {
                    // Zero coverage leaves the destination pixel exactly as it was, without
                    // reading the source.
                    if (coverage[coverageOffset + i] == 0) {
                        continue;
                    }

                    sa = (byte) ((blend[blendOffset + i] >> 24) & 0xff);

                    var sb = (byte) ((blend[blendOffset + i] >> 16) & 0xff);
                    var sg = (byte) ((blend[blendOffset + i] >> 8) & 0xff);
                    var sr = (byte) (blend[blendOffset + i] & 0xff);

                    // Partial coverage scales all four source bytes by (x*cov+255)>>8, so x=255 at
                    // cov=128 gives (32640+255)>>8 = 128, while x=0 stays 0. Full coverage skips
                    // the scaling.
                    if (coverage[coverageOffset + i] < 255) {
                        sb = (byte) ((sb*coverage[coverageOffset + i] + 255) >> 8);
                        sg = (byte) ((sg*coverage[coverageOffset + i] + 255) >> 8);
                        sr = (byte) ((sr*coverage[coverageOffset + i] + 255) >> 8);
                        sa = (byte) ((sa*coverage[coverageOffset + i] + 255) >> 8);
                    }

                    // A source that is fully transparent after coverage scaling leaves the pixel
                    // unchanged.
                    if (sa == 0) {
                        continue;
                    }

                    a = (byte) ((input[offset + i] >> 24) & 0xff);
                    b = (byte) ((input[offset + i] >> 16) & 0xff);
                    c = (byte) ((input[offset + i] >> 8) & 0xff);
                    d = (byte) (input[offset + i] & 0xff);

                    osa = (byte) (255 - a);
                    osr = (byte) (255 - sa);

                    // Because sb*a + sb*osa = 255*sb and b*sa + b*osr = 255*b, each channel
                    // reduces to (255*sb + 255*b - 2*sb*b + 255) >> 8, the exclusion formula on
                    // the 0-255 scale. With sb=200 and b=100 this is (51000+25500-40000+255)>>8 =
                    // 143. The sum never exceeds 65280, so the result always fits in a byte.
                    b = (byte) ((sb*a + b*sa - 2*sb*b + sb*osa + b*osr + 255) >> 8);
                    c = (byte) ((sg*a + c*sa - 2*sg*c + sg*osa + c*osr + 255) >> 8);
                    d = (byte) ((sr*a + d*sa - 2*sr*d + sr*osa + d*osr + 255) >> 8);
                    // Result alpha is the union sa + a minus their product, with the product taken
                    // as (sa*a+255)>>8. For example, sa=a=128 gives 128+128-64 = 192.
                    a = (byte) (sa + a - ((sa*a + 255) >> 8));

                    input[offset + i] = (a << 24) + (b << 16) + (c << 8) + d;
                }
            }
        }

        /// <summary>
        /// Same blend as the array overload, but blend is one packed colour in the same int layout,
        /// applied to every pixel. Its bytes are unpacked again on each pass because coverage
        /// scaling overwrites the local copies.
        /// </summary>
        internal override void ReduceDomain(int[] input, int offset, int length,
         int blend,
         byte[]
          coverage, int coverageOffset) {
            {
                byte a, b, c, d, osa, osr;
                byte sa;

                for (var i = 0; i < length; i++) {
                    if (coverage[coverageOffset + i] == 0) {
                        continue;
                    }

                    sa = (byte) ((blend >> 24) & 0xff);

                    var sb = (byte) ((blend >> 16) & 0xff);
                    var sg = (byte) ((blend >> 8) & 0xff);
                    var sr = (byte) (blend & 0xff);

                    if (coverage[coverageOffset + i] < 255) {
                        sb = (byte) ((sb*coverage[coverageOffset + i] + 255) >> 8);
                        sg = (byte) ((sg*coverage[coverageOffset + i] + 255) >> 8);
                        sr = (byte) ((sr*coverage[coverageOffset + i] + 255) >> 8);
                        sa = (byte) ((sa*coverage[coverageOffset + i] + 255) >> 8);
                    }

                    if (sa == 0) {
                        continue;
                    }

                    a = (byte) ((input[offset + i] >> 24) & 0xff);
                    b = (byte) ((input[offset + i] >> 16) & 0xff);
                    c = (byte) ((input[offset + i] >> 8) & 0xff);
                    d = (byte) (input[offset + i] & 0xff);

                    osa = (byte) (255 - a);
                    osr = (byte) (255 - sa);

                    b = (byte) ((sb*a + b*sa - 2*sb*b + sb*osa + b*osr + 255) >> 8);
                    c = (byte) ((sg*a + c*sa - 2*sg*c + sg*osa + c*osr + 255) >> 8);
                    d = (byte) ((sr*a + d*sa - 2*sr*d + sr*osa + d*osr + 255) >> 8);
                    a = (byte) (sa + a - ((sa*a + 255) >> 8));

                    input[offset + i] = (a << 24) + (b << 16) + (c << 8) + d;
                }
            }
        }

        /// <summary>
        /// Byte-array form: each pixel takes four bytes, so pixel i starts at offset+4*i in input
        /// and at blendOffset+4*i in blend, while coverage still advances one byte per pixel. The
        /// first three bytes are the colour channels and the fourth is alpha.
        /// </summary>
        internal override void ReduceDomain(byte[] input, int offset, int length,
         byte[]
          blend, int blendOffset, byte[] coverage, int coverageOffset) {
            {
                byte a, b, c, d, osa, osr;
                byte sa;

                for (var i = 0; i < length; i++) {
                    if (coverage[coverageOffset + i] == 0) {
                        continue;
                    }

                    var sb = blend[blendOffset + 4*i];
                    var sg = blend[blendOffset + 4*i + 1];
                    var sr = blend[blendOffset + 4*i + 2];
                    sa = blend[blendOffset + 4*i + 3];

                    if (coverage[coverageOffset + i] < 255) {
                        sb = (byte) ((sb*coverage[coverageOffset + i] + 255) >> 8);
                        sg = (byte) ((sg*coverage[coverageOffset + i] + 255) >> 8);
                        sr = (byte) ((sr*coverage[coverageOffset + i] + 255) >> 8);
                        sa = (byte) ((sa*coverage[coverageOffset + i] + 255) >> 8);
                    }

                    if (sa == 0) {
                        continue;
                    }

                    // Destination bytes are read in the same order as the source, so byte 0 pairs
                    // with sb and byte 3 is alpha.
                    b = input[offset + 4*i];
                    c = input[offset + 4*i + 1];
                    d = input[offset + 4*i + 2];
                    a = input[offset + 4*i + 3];

                    osa = (byte) (255 - a);
                    osr = (byte) (255 - sa);

                    b = (byte) ((sb*a + b*sa - 2*sb*b + sb*osa + b*osr + 255) >> 8);
                    c = (byte) ((sg*a + c*sa - 2*sg*c + sg*osa + c*osr + 255) >> 8);
                    d = (byte) ((sr*a + d*sa - 2*sr*d + sr*osa + d*osr + 255) >> 8);
                    a = (byte) (sa + a - ((sa*a + 255) >> 8));

                    input[offset + 4*i] = b;
                    input[offset + 4*i + 1] = c;
                    input[offset + 4*i + 2] = d;
                    input[offset + 4*i + 3] = a;
                }
            }
        }

        /// <summary>
        /// Byte-array destination with one packed int colour: the int's bits 16-23, 8-15 and 0-7
        /// are matched with destination bytes 0, 1 and 2, and bits 24-31 with the alpha byte 3.
        /// </summary>
        internal override void ReduceDomain(byte[] input, int offset, int length,
         int blend,
         byte[]
          coverage, int coverageOffset) {
            {
                byte a, b, c, d, osa, osr;
                byte sa;

                for (var i = 0; i < length; i++) {
                    if (coverage[coverageOffset + i] == 0) {
                        continue;
                    }

                    sa = (byte) ((blend >> 24) & 0xff);

                    var sb = (byte) ((blend >> 16) & 0xff);
                    var sg = (byte) ((blend >> 8) & 0xff);
                    var sr = (byte) (blend & 0xff);

                    if (coverage[coverageOffset + i] < 255) {
                        sb = (byte) ((sb*coverage[coverageOffset + i] + 255) >> 8);
                        sg = (byte) ((sg*coverage[coverageOffset + i] + 255) >> 8);
                        sr = (byte) ((sr*coverage[coverageOffset + i] + 255) >> 8);
                        sa = (byte) ((sa*coverage[coverageOffset + i] + 255) >> 8);
                    }

                    if (sa == 0) {
                        continue;
                    }

                    b = input[offset + 4*i];
                    c = input[offset + 4*i + 1];
                    d = input[offset + 4*i + 2];
                    a = input[offset + 4*i + 3];

                    osa = (byte) (255 - a);
                    osr = (byte) (255 - sa);

                    b = (byte) ((sb*a + b*sa - 2*sb*b + sb*osa + b*osr + 255) >> 8);
                    c = (byte) ((sg*a + c*sa - 2*sg*c + sg*osa + c*osr + 255) >> 8);
                    d = (byte) ((sr*a + d*sa - 2*sr*d + sr*osa + d*osr + 255) >> 8);
                    a = (byte) (sa + a - ((sa*a + 255) >> 8));

                    input[offset + 4*i] = b;
                    input[offset + 4*i + 1] = c;
                    input[offset + 4*i + 2] = d;
                    input[offset + 4*i + 3] = a;
                }
            }
        }
    }
}
