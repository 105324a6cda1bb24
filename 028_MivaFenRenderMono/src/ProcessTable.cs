/*
 * Blends source pixels onto destination pixels with a colour-dodge rule, one pixel at a time,
 * using a per-pixel coverage byte from mask. Each overload pairs a destination layout with either
 * a source array or one packed colour reused for every pixel. The layouts are packed ARGB ints,
 * four bytes in R, G, B, A order, three opaque RGB bytes, and one grey byte. Every overload
 * follows the same path: skip zero coverage, scale source alpha by coverage, skip a source whose
 * alpha is then zero, combine the channels and, where the target has alpha, write a merged alpha.
 * The overloads read and write only their arguments, so they can be called in any order.
 */
namespace MivaFen.Render.Mono
{
    /// <summary>
    /// Color dodge blend mode.
    /// </summary>
    internal class ProcessTable : ServerTable {
        /// <summary>
        /// Initializes a new instance of the <see cref="ProcessTable"/> class.
        /// </summary>
        public ProcessTable() {
        }

        /// <summary>
        /// Blends count packed ARGB source ints onto packed ARGB destination ints. Source and
        /// destination advance together from their own offsets, while coverage is read at mask[ofs
        /// + i], so the three arrays are indexed independently and each must hold count entries
        /// past its start or the indexing throws.
        /// </summary>
        internal override void SortPane(int[] dest, int destOffset, int count, int[] src, int srcOffset, byte[] mask, int ofs) {
            for (int i = 0; i < count; i++) {
                byte cia, r, g, b;

                // Zero coverage leaves the destination pixel exactly as it was.
                if (mask[ofs + i] != 0) {
                    //Get Source
                    var ca = (byte)((src[srcOffset + i] >> 24) & 0xff);
                    var cr = (byte)((src[srcOffset + i] >> 16) & 0xff);
                    var cg = (byte)((src[srcOffset + i] >> 8) & 0xff);
                    var cb = (byte)((src[srcOffset + i]) & 0xff);

                    // Coverage below 255 scales only the source alpha, not its colour channels. (a
                    // * m + 255) >> 8 approximates a * m / 255: alpha 255 at coverage 128 gives
                    // (32640 + 255) >> 8 = 128, and alpha 0 stays 0. Full coverage skips the
                    // multiply, so alpha is kept exactly.
                    if (mask[ofs + i] < 255) {
                        ca = (byte)((ca * mask[ofs + i] + 255) >> 8);
                    }

                    // A source that is fully transparent after scaling leaves the destination
                    // untouched, and this guard also keeps the later divisions by ca from seeing
                    // zero.
                    if (ca != 0) {
                        //Get Destination
                        cia = (byte)((dest[destOffset + i] >> 24) & 0xff);
                        r = (byte)((dest[destOffset + i] >> 16) & 0xff);
                        g = (byte)((dest[destOffset + i] >> 8) & 0xff);
                        b = (byte)((dest[destOffset + i]) & 0xff);

                        // cica and cica1 are the complements of destination and source alpha,
                        // weighting the part of each pixel that the other one does not cover.
                        var cica = (byte)(255 - cia);
                        var cica1 = (byte)(255 - ca);

                        //Products
                        var rb = r * ca;
                        var gb = g * ca;
                        var bb = b * ca;

                        // rb, ra and aa are the terms the dodge test compares: destination colour
                        // times source alpha, source colour times destination alpha, and the two
                        // alphas multiplied. They are int products of at most 255 * 255 = 65025.
                        var ra = cr * cia;
                        var ga = cg * cia;
                        var ba = cb * cia;
                        var aa = ca * cia;

                        //Color dodge
                        r = (byte)((ra + rb < aa)
                          ? ((rb / (255 - ((cr << 8) / ca))) + ((cr * cica + r * cica1 + 255) >> 8))
                          : ((aa + cr * cica + r * cica1 + 255) >> 8));

                        // Each channel takes the first branch only when cr * cia + r * ca < ca *
                        // cia, which needs cia > 0 and therefore cr < ca. So (cr << 8) / ca is at
                        // most 254 and the divisor is at least 1. Otherwise the overlap term is
                        // capped at aa. In both branches the trailing terms add source colour over
                        // the uncovered part of the destination and destination colour over the
                        // uncovered part of the source, rounded by + 255 before >> 8.
                        g = (byte)((ga + gb < aa)
                          ? ((gb / (255 - ((cg << 8) / ca))) + ((cg * cica + g * cica1 + 255) >> 8))
                          : ((aa + cg * cica + g * cica1 + 255) >> 8));

                        // Worked for red, both pixels opaque and cr = 128: with r = 100, 32640 +
                        // 25500 = 58140 < 65025, the divisor is 255 - 32768 / 255 = 127, and 25500
                        // / 127 = 200, so red becomes 200. With r = 200, 32640 + 51000 >= 65025,
                        // so red becomes (65025 + 255) >> 8 = 255.
                        b = (byte)((ba + bb < aa)
                          ? ((bb / (255 - ((cb << 8) / ca))) + ((cb * cica + b * cica1 + 255) >> 8))
                          : ((aa + cb * cica + b * cica1 + 255) >> 8));

                        //Set Alpha
                        cia = (byte)((ca + cia) - ((ca * cia + 255) >> 8));

                        //Done
                        dest[destOffset + i] = (cia << 24) | (r << 16) | (g << 8) | b;
                    }
                }
            }
        }

        /// <summary>
        /// Same blend with a single packed ARGB colour applied across all count destination pixels,
        /// so only coverage differs per pixel.
        /// </summary>
        internal override void SortPane(int[] dest, int destOffset, int count, int src, byte[] mask, int ofs) {
            for (int i = 0; i < count; i++) {
                byte cia, r, g, b;

                if (mask[ofs + i] != 0) {
                    //Get Source
                    var ca = (byte)((src >> 24) & 0xff);
                    var cr = (byte)((src >> 16) & 0xff);
                    var cg = (byte)((src >> 8) & 0xff);
                    var cb = (byte)(src & 0xff);

                    // ca is unpacked from src again on every pass, so scaling by one pixel's
                    // coverage never carries into the next pixel.
                    if (mask[ofs + i] < 255) {
                        ca = (byte)((ca * mask[ofs + i] + 255) >> 8);
                    }

                    if (ca != 0) {
                        //Get Destination
                        cia = (byte)((dest[destOffset + i] >> 24) & 0xff);
                        r = (byte)((dest[destOffset + i] >> 16) & 0xff);
                        g = (byte)((dest[destOffset + i] >> 8) & 0xff);
                        b = (byte)((dest[destOffset + i]) & 0xff);

                        var cica = (byte)(255 - cia);
                        var cica1 = (byte)(255 - ca);

                        //Products
                        var rb = r * ca;
                        var gb = g * ca;
                        var bb = b * ca;

                        var ra = cr * cia;
                        var ga = cg * cia;
                        var ba = cb * cia;
                        var aa = ca * cia;

                        //Color dodge
                        r = (byte)((ra + rb < aa)
                          ? ((rb / (255 - ((cr << 8) / ca))) + ((cr * cica + r * cica1 + 255) >> 8))
                          : ((aa + cr * cica + r * cica1 + 255) >> 8));

                        g = (byte)((ga + gb < aa)
                          ? ((gb / (255 - ((cg << 8) / ca))) + ((cg * cica + g * cica1 + 255) >> 8))
                          : ((aa + cg * cica + g * cica1 + 255) >> 8));

                        // After the channels, the new alpha is ca + cia minus their rounded
                        // product, the union of both coverages. For example, 128 over 128 gives
                        // 256 - ((16384 + 255) >> 8) = 256 - 64 = 192.
                        b = (byte)((ba + bb < aa)
                          ? ((bb / (255 - ((cb << 8) / ca))) + ((cb * cica + b * cica1 + 255) >> 8))
                          : ((aa + cb * cica + b * cica1 + 255) >> 8));

                        //Set Alpha
                        cia = (byte)((ca + cia) - ((ca * cia + 255) >> 8));

                        //Done
                        dest[destOffset + i] = (cia << 24) | (r << 16) | (g << 8) | b;
                    }
                }
            }
        }

        /// <summary>
        /// Byte-array form: both arrays hold four bytes per pixel in R, G, B, A order, so pixel i
        /// starts at offset + i * 4 while coverage stays at ofs + i. This order differs from the
        /// packed ints, where alpha is the high byte.
        /// </summary>
        internal override void SortPane(byte[] dest, int destOffset, int count, byte[] src, int srcOffset, byte[] mask, int ofs) {
            for (int i = 0; i < count; i++) {
                byte cr, cg, cb, ca, r, g, b, cia;

                if (mask[ofs + i] != 0) {
                    //Get Source
                    cr = src[srcOffset + (i * 4)];
                    cg = src[srcOffset + (i * 4) + 1];
                    cb = src[srcOffset + (i * 4) + 2];
                    ca = src[srcOffset + (i * 4) + 3];

                    if (mask[ofs + i] < 255) {
                        ca = (byte)((ca * mask[ofs + i] + 255) >> 8);
                    }

                    if (ca != 0) {
                        //Get Destination
                        r = dest[destOffset + (i * 4)];
                        g = dest[destOffset + (i * 4) + 1];
                        b = dest[destOffset + (i * 4) + 2];
                        cia = dest[destOffset + (i * 4) + 3];

                        var cica = (byte)(255 - cia);
                        var cica1 = (byte)(255 - ca);

                        //Products
                        var rb = r * ca;
                        var gb = g * ca;
                        var bb = b * ca;

                        var ra = cr * cia;
                        var ga = cg * cia;
                        var ba = cb * cia;
                        var aa = ca * cia;

                        //Color dodge
                        r = (byte)((ra + rb < aa)
                          ? ((rb / (255 - ((cr << 8) / ca))) + ((cr * cica + r * cica1 + 255) >> 8))
                          : ((aa + cr * cica + r * cica1 + 255) >> 8));

                        g = (byte)((ga + gb < aa)
                          ? ((gb / (255 - ((cg << 8) / ca))) + ((cg * cica + g * cica1 + 255) >> 8))
                          : ((aa + cg * cica + g * cica1 + 255) >> 8));

                        b = (byte)((ba + bb < aa)
                          ? ((bb / (255 - ((cb << 8) / ca))) + ((cb * cica + b * cica1 + 255) >> 8))
                          : ((aa + cb * cica + b * cica1 + 255) >> 8));

                        //Set Alpha
                        cia = (byte)((ca + cia) - ((ca * cia + 255) >> 8));

                        //Done
                        dest[destOffset + (i * 4)] = r;
                        // All four bytes go back in the order they were read, so the destination
                        // layout is preserved.
                        dest[destOffset + (i * 4) + 1] = g;
                        dest[destOffset + (i * 4) + 2] = b;
                        dest[destOffset + (i * 4) + 3] = cia;
                    }
                }
            }
        }

        /// <summary>
        /// Applies one packed colour to an R, G, B, A byte destination. The int is unpacked with
        /// alpha from the high byte, while the destination's alpha is read from its fourth byte.
        /// </summary>
        internal override void SortPane(byte[] dest, int destOffset, int count, int src, byte[] mask, int ofs) {
            for (int i = 0; i < count; i++) {
                byte cr, cg, cb, ca, r, g, b, cia;

                if (mask[ofs + i] != 0) {
                    //Get Source
                    ca = (byte)((src >> 24) & 0xff);
                    cr = (byte)((src >> 16) & 0xff);
                    cg = (byte)((src >> 8) & 0xff);
                    cb = (byte)(src & 0xff);

                    if (mask[ofs + i] < 255) {
                        ca = (byte)((ca * mask[ofs + i] + 255) >> 8);
                    }

                    if (ca != 0) {
                        //Get Destination
                        r = dest[destOffset + (i * 4)];
                        g = dest[destOffset + (i * 4) + 1];
                        b = dest[destOffset + (i * 4) + 2];
                        cia = dest[destOffset + (i * 4) + 3];

                        var cica = (byte)(255 - cia);
                        var cica1 = (byte)(255 - ca);

                        //Products
                        var rb = r * ca;
                        var gb = g * ca;
                        var bb = b * ca;

                        var ra = cr * cia;
                        var ga = cg * cia;
                        var ba = cb * cia;
                        var aa = ca * cia;

                        //Color dodge
                        r = (byte)((ra + rb < aa)
                          ? ((rb / (255 - ((cr << 8) / ca))) + ((cr * cica + r * cica1 + 255) >> 8))
                          : ((aa + cr * cica + r * cica1 + 255) >> 8));

                        g = (byte)((ga + gb < aa)
                          ? ((gb / (255 - ((cg << 8) / ca))) + ((cg * cica + g * cica1 + 255) >> 8))
                          : ((aa + cg * cica + g * cica1 + 255) >> 8));

                        b = (byte)((ba + bb < aa)
                          ? ((bb / (255 - ((cb << 8) / ca))) + ((cb * cica + b * cica1 + 255) >> 8))
                          : ((aa + cb * cica + b * cica1 + 255) >> 8));

                        //Set Alpha
                        cia = (byte)((ca + cia) - ((ca * cia + 255) >> 8));

                        //Done
                        dest[destOffset + (i * 4)] = r;
                        dest[destOffset + (i * 4) + 1] = g;
                        dest[destOffset + (i * 4) + 2] = b;
                        dest[destOffset + (i * 4) + 3] = cia;
                    }
                }
            }
        }

        /// <summary>
        /// Blends four-byte R, G, B, A source pixels onto a three-byte RGB destination with no
        /// alpha. The destination is treated as fully opaque through the constant a, and no alpha
        /// is written back.
        /// </summary>
        internal override void OpenPackage(byte[] dest, int destOffset, int count, byte[] src, int srcOffset, byte[] mask, int ofs) {
            const byte a = 255;
            for (int i = 0; i < count; i++) {
                byte cr, cg, cb, ca, r, g, b;

                if (mask[ofs + i] != 0) {
                    //Get Source
                    cr = src[srcOffset + (i * 4)];
                    cg = src[srcOffset + (i * 4) + 1];
                    cb = src[srcOffset + (i * 4) + 2];
                    ca = src[srcOffset + (i * 4) + 3];

                    if (mask[ofs + i] < 255) {
                        ca = (byte)((ca * mask[ofs + i] + 255) >> 8);
                    }

                    if (ca != 0) {
                        //Get Destination
                        r = dest[destOffset + (i * 3)];
                        g = dest[destOffset + (i * 3) + 1];
                        b = dest[destOffset + (i * 3) + 2];

                        // Because a is 255, cica is 0, so the source-only term drops out. The
                        // result is the dodge overlap plus the destination colour weighted by 255
                        // - ca.
                        var cica = (byte)(255 - a);
                        var cica1 = (byte)(255 - ca);

                        //Products
                        var rb = r * ca;
                        var gb = g * ca;
                        var bb = b * ca;

                        // With a = 255, aa = ca * 255, and the first branch is taken when cr * 255
                        // + r * ca < ca * 255, which requires cr < ca.
                        var ra = cr * a;
                        var ga = cg * a;
                        var ba = cb * a;
                        var aa = ca * a;

                        //Color dodge
                        r = (byte)((ra + rb < aa)
                          ? ((rb / (255 - ((cr << 8) / ca))) + ((cr * cica + r * cica1 + 255) >> 8))
                          : ((aa + cr * cica + r * cica1 + 255) >> 8));

                        // Worked with ca = 128, r = 100, cr = 64: 16320 + 12800 = 29120 < 32640,
                        // the divisor is 255 - 16384 / 128 = 127, and 12800 / 127 = 100. Adding
                        // (100 * 127 + 255) >> 8 = 50 gives 150.
                        g = (byte)((ga + gb < aa)
                          ? ((gb / (255 - ((cg << 8) / ca))) + ((cg * cica + g * cica1 + 255) >> 8))
                          : ((aa + cg * cica + g * cica1 + 255) >> 8));

                        b = (byte)((ba + bb < aa)
                          ? ((bb / (255 - ((cb << 8) / ca))) + ((cb * cica + b * cica1 + 255) >> 8))
                          : ((aa + cb * cica + b * cica1 + 255) >> 8));

                        //Done
                        dest[destOffset + (i * 3)] = r;
                        // Pixel i occupies three bytes from destOffset + i * 3, while the source
                        // is read with a stride of four.
                        dest[destOffset + (i * 3) + 1] = g;
                        dest[destOffset + (i * 3) + 2] = b;
                    }
                }
            }
        }

        /// <summary>
        /// Applies one packed ARGB colour to every pixel of an opaque three-byte RGB destination;
        /// only the coverage read from mask changes from pixel to pixel.
        /// </summary>
        internal override void OpenPackage(byte[] dest, int destOffset, int count, int src, byte[] mask, int ofs) {
            const byte a = 255;
            for (int i = 0; i < count; i++) {
                byte cr, cg, cb, ca, r, g, b;

                if (mask[ofs + i] != 0) {
                    //Get Source
                    ca = (byte)((src >> 24) & 0xff);
                    cr = (byte)((src >> 16) & 0xff);
                    cg = (byte)((src >> 8) & 0xff);
                    cb = (byte)(src & 0xff);

                    if (mask[ofs + i] < 255) {
                        ca = (byte)((ca * mask[ofs + i] + 255) >> 8);
                    }

                    if (ca != 0) {
                        //Get Destination
                        r = dest[destOffset + (i * 3)];
                        g = dest[destOffset + (i * 3) + 1];
                        b = dest[destOffset + (i * 3) + 2];

                        var cica = (byte)(255 - a);
                        var cica1 = (byte)(255 - ca);

                        //Products
                        var rb = r * ca;
                        var gb = g * ca;
                        var bb = b * ca;

                        var ra = cr * a;
                        var ga = cg * a;
                        var ba = cb * a;
                        var aa = ca * a;

                        //Color dodge
                        r = (byte)((ra + rb < aa)
                          ? ((rb / (255 - ((cr << 8) / ca))) + ((cr * cica + r * cica1 + 255) >> 8))
                          : ((aa + cr * cica + r * cica1 + 255) >> 8));

                        g = (byte)((ga + gb < aa)
                          ? ((gb / (255 - ((cg << 8) / ca))) + ((cg * cica + g * cica1 + 255) >> 8))
                          : ((aa + cg * cica + g * cica1 + 255) >> 8));

                        b = (byte)((ba + bb < aa)
                          ? ((bb / (255 - ((cb << 8) / ca))) + ((cb * cica + b * cica1 + 255) >> 8))
                          : ((aa + cb * cica + b * cica1 + 255) >> 8));

                        //Done
                        dest[destOffset + (i * 3)] = r;
                        dest[destOffset + (i * 3) + 1] = g;
                        dest[destOffset + (i * 3) + 2] = b;
                    }
                }
            }
        }

        /// <summary>
        /// Grey variant: the source holds two bytes per pixel, grey then alpha, and the destination
        /// holds one grey byte per pixel, also treated as opaque. Only alpha is scaled by coverage,
        /// and the grey channel goes through the same test as one colour channel.
        /// </summary>
        internal override void EditComponent(byte[] dest, int destOffset, int count, byte[] src, int srcOffset, byte[] mask, int ofs) {
            const byte a = 255;
            for (int i = 0; i < count; i++) {
                byte cg, ca, r;

                if (mask[ofs + i] != 0) {
                    //Get Source
                    cg = src[srcOffset + (i * 2)];
                    ca = src[srcOffset + (i * 2) + 1];

                    if (mask[ofs + i] < 255) {
                        ca = (byte)((ca * mask[ofs + i] + 255) >> 8);
                    }

                    if (ca != 0) {
                        //Get Destination
                        r = dest[destOffset + i];

                        var cica = (byte)(255 - a);
                        var cica1 = (byte)(255 - ca);

                        //Products
                        var rb = r * ca;
                        // ga stands for the source term, so the first branch is taken when cg *
                        // 255 + r * ca < ca * 255.
                        var ga = cg * a;
                        var aa = ca * a;

                        //Color dodge
                        r = (byte)((ga + rb < aa)
                          ? ((rb / (255 - ((cg << 8) / ca))) + ((cg * cica + r * cica1 + 255) >> 8))
                          : ((aa + cg * cica + r * cica1 + 255) >> 8));

                        //Done
                        dest[destOffset + i] = r;
                    }
                }
            }
        }

        /// <summary>
        /// Packed grey-alpha source: grey is the low byte and alpha the next byte, higher bits are
        /// ignored, and the same pair is applied to every destination byte.
        /// </summary>
        internal override void EditComponent(byte[] dest, int destOffset, int count, int src, byte[] mask, int ofs) {
            const byte a = 255;
            for (int i = 0; i < count; i++) {
                byte cg, ca, r;

                if (mask[ofs + i] != 0) {
                    //Get Source
                    cg = (byte)(src & 0xff);
                    ca = (byte)((src >> 8) & 0xff);

                    if (mask[ofs + i] < 255) {
                        ca = (byte)((ca * mask[ofs + i] + 255) >> 8);
                    }

                    if (ca != 0) {
                        //Get Destination
                        r = dest[destOffset + i];

                        // cica is again 0; with a fully opaque source (ca = 255) cica1 is 0 too,
                        // so the result reduces to the dodge term alone.
                        var cica = (byte)(255 - a);
                        var cica1 = (byte)(255 - ca);

                        //Products
                        var rb = r * ca;
                        var ga = cg * a;
                        var aa = ca * a;

                        //Color dodge
                        r = (byte)((ga + rb < aa)
                          ? ((rb / (255 - ((cg << 8) / ca))) + ((cg * cica + r * cica1 + 255) >> 8))
                          : ((aa + cg * cica + r * cica1 + 255) >> 8));

                        //Done
                        dest[destOffset + i] = r;
                    }
                }
            }
        }
    }
}
