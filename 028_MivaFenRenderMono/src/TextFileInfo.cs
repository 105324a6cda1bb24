/*
 * Blends source pixels onto destination pixels with a darken rule under a per-pixel coverage byte,
 * across the same set of layouts: packed ARGB ints, R, G, B, A bytes, opaque RGB bytes and grey
 * bytes. Each overload takes either a source array or one packed colour reused for every pixel.
 * Partial coverage scales source colour and alpha together before blending. Per channel, the
 * overlapping part takes the smaller of the two cross products, then adds what each pixel
 * contributes where the other is transparent. The overloads read and write only their arguments.
 */
using System;

namespace MivaFen.Render.Mono
{
    /// <summary>
    /// Darken blend mode.
    /// </summary>
    internal class TextFileInfo : ServerTable {
        /// <summary>
        /// Initializes a new instance of the <see cref="TextFileInfo"/> class.
        /// </summary>
        public TextFileInfo() {
        }

        /// <summary>
        /// Packed ARGB source array onto packed ARGB destination: pixel i uses src[srcOffset + i],
        /// dest[destOffset + i] and mask[ofs + i], and each array must hold count entries past its
        /// start.
        /// </summary>
        internal override void SortPane(int[] dest, int destOffset, int count, int[] src, int srcOffset, byte[] mask, int ofs) {
            for (int i = 0; i < count; i++) {
                byte cia, r, g, b;

                if (mask[ofs + i] != 0) {
                    //Get Source
                    var ca = (byte)((src[srcOffset + i] >> 24) & 0xff);
                    var cr = (byte)((src[srcOffset + i] >> 16) & 0xff);
                    var cg = (byte)((src[srcOffset + i] >> 8) & 0xff);
                    var cb = (byte)((src[srcOffset + i]) & 0xff);

                    // Coverage below 255 scales all four source channels by (v * m + 255) >> 8, so
                    // colour stays in step with the reduced alpha. For example, red 100 and alpha
                    // 255 at coverage 128 become 50 and 128.
                    if (mask[ofs + i] < 255) {
                        cr = (byte)((cr * mask[ofs + i] + 255) >> 8);
                        cg = (byte)((cg * mask[ofs + i] + 255) >> 8);
                        cb = (byte)((cb * mask[ofs + i] + 255) >> 8);
                        ca = (byte)((ca * mask[ofs + i] + 255) >> 8);
                    }

                    // A source that is transparent after scaling leaves every destination byte,
                    // alpha included, unchanged.
                    if (ca != 0) {
                        //Get Destination
                        cia = (byte)((dest[destOffset + i] >> 24) & 0xff);
                        r = (byte)((dest[destOffset + i] >> 16) & 0xff);
                        g = (byte)((dest[destOffset + i] >> 8) & 0xff);
                        b = (byte)((dest[destOffset + i]) & 0xff);

                        // cica and cica1 weight each side by the part of the pixel the other side
                        // does not cover.
                        var cica = (byte)(255 - cia);
                        var cica1 = (byte)(255 - ca);

                        //Darken
                        r = (byte)(Math.Min(cr * cia, r * ca) + cr * cica + r * cica1 + 255 >> 8);
                        // Addition binds tighter than >>, so the whole sum is rounded and shifted
                        // once. Math.Min keeps the darker cross product. With both pixels opaque,
                        // cr = 100 and r = 150: min(25500, 38250) = 25500, both complements are 0,
                        // and (25500 + 255) >> 8 = 100.
                        g = (byte)(Math.Min(cg * cia, g * ca) + cg * cica + g * cica1 + 255 >> 8);
                        b = (byte)(Math.Min(cb * cia, b * ca) + cb * cica + b * cica1 + 255 >> 8);

                        //Set Alpha
                        cia = (byte)((ca + cia) - ((ca * cia + 255) >> 8));

                        //Done
                        dest[destOffset + i] = (cia << 24) | (r << 16) | (g << 8) | b;
                    }
                }
            }
        }

        /// <summary>
        /// Applies one packed ARGB colour to every destination int. Coverage scaling starts again
        /// from the unpacked src values on each pass.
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

                    if (mask[ofs + i] < 255) {
                        cr = (byte)((cr * mask[ofs + i] + 255) >> 8);
                        cg = (byte)((cg * mask[ofs + i] + 255) >> 8);
                        cb = (byte)((cb * mask[ofs + i] + 255) >> 8);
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

                        //Darken
                        r = (byte)(Math.Min(cr * cia, r * ca) + cr * cica + r * cica1 + 255 >> 8);
                        // The alpha written afterwards is the union of both coverages, ca + cia
                        // minus their rounded product, the same as in the array overload.
                        g = (byte)(Math.Min(cg * cia, g * ca) + cg * cica + g * cica1 + 255 >> 8);
                        b = (byte)(Math.Min(cb * cia, b * ca) + cb * cica + b * cica1 + 255 >> 8);

                        //Set Alpha
                        cia = (byte)((ca + cia) - ((ca * cia + 255) >> 8));

                        //Done
                        dest[destOffset + i] = (cia << 24) | (r << 16) | (g << 8) | b;
                    }
                }
            }
        }

        /// <summary>
        /// Byte-array form: four bytes per pixel in R, G, B, A order, located at offset + i * 4 in
        /// both arrays, while coverage stays at ofs + i.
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
                        cr = (byte)((cr * mask[ofs + i] + 255) >> 8);
                        cg = (byte)((cg * mask[ofs + i] + 255) >> 8);
                        cb = (byte)((cb * mask[ofs + i] + 255) >> 8);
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

                        //Darken
                        r = (byte)(Math.Min(cr * cia, r * ca) + cr * cica + r * cica1 + 255 >> 8);
                        g = (byte)(Math.Min(cg * cia, g * ca) + cg * cica + g * cica1 + 255 >> 8);
                        b = (byte)(Math.Min(cb * cia, b * ca) + cb * cica + b * cica1 + 255 >> 8);

                        //Set Alpha
                        cia = (byte)((ca + cia) - ((ca * cia + 255) >> 8));

                        //Done
                        dest[destOffset + (i * 4)] = r;
                        // Bytes are written back in the order they were read, with the merged
                        // alpha last.
                        dest[destOffset + (i * 4) + 1] = g;
                        dest[destOffset + (i * 4) + 2] = b;
                        dest[destOffset + (i * 4) + 3] = cia;
                    }
                }
            }
        }

        /// <summary>
        /// Applies one packed colour to an R, G, B, A byte destination; alpha comes from the int's
        /// high byte but is stored as the fourth byte.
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
                        cr = (byte)((cr * mask[ofs + i] + 255) >> 8);
                        cg = (byte)((cg * mask[ofs + i] + 255) >> 8);
                        cb = (byte)((cb * mask[ofs + i] + 255) >> 8);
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

                        //Darken
                        r = (byte)(Math.Min(cr * cia, r * ca) + cr * cica + r * cica1 + 255 >> 8);
                        g = (byte)(Math.Min(cg * cia, g * ca) + cg * cica + g * cica1 + 255 >> 8);
                        b = (byte)(Math.Min(cb * cia, b * ca) + cb * cica + b * cica1 + 255 >> 8);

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
        /// Blends R, G, B, A source bytes onto a three-byte RGB destination without alpha, which is
        /// treated as opaque through the constant a. No alpha is written.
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
                        cr = (byte)((cr * mask[ofs + i] + 255) >> 8);
                        cg = (byte)((cg * mask[ofs + i] + 255) >> 8);
                        cb = (byte)((cb * mask[ofs + i] + 255) >> 8);
                        ca = (byte)((ca * mask[ofs + i] + 255) >> 8);
                    }

                    if (ca != 0) {
                        //Get Destination
                        r = dest[destOffset + (i * 3)];
                        g = dest[destOffset + (i * 3) + 1];
                        b = dest[destOffset + (i * 3) + 2];

                        // Because a is 255, cica is 0, so the source-only term vanishes and
                        // Math.Min compares source colour times 255 with destination colour times
                        // ca.
                        var cica = (byte)(255 - a);
                        var cica1 = (byte)(255 - ca);

                        //Darken
                        r = (byte)(Math.Min(cr * a, r * ca) + cr * cica + r * cica1 + 255 >> 8);
                        // Worked with coverage 128 on an opaque source with red 100: cr = 50, ca =
                        // 128. For r = 150: min(12750, 19200) = 12750, plus 150 * 127 = 19050,
                        // plus 255 gives 32055 >> 8 = 125.
                        g = (byte)(Math.Min(cg * a, g * ca) + cg * cica + g * cica1 + 255 >> 8);
                        b = (byte)(Math.Min(cb * a, b * ca) + cb * cica + b * cica1 + 255 >> 8);

                        //Done
                        dest[destOffset + (i * 3)] = r;
                        // Destination pixels are three bytes apart, while the source advances four
                        // bytes per pixel.
                        dest[destOffset + (i * 3) + 1] = g;
                        dest[destOffset + (i * 3) + 2] = b;
                    }
                }
            }
        }

        /// <summary>
        /// Applies one packed ARGB colour to every pixel of an opaque three-byte RGB destination;
        /// only coverage varies per pixel.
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
                        cr = (byte)((cr * mask[ofs + i] + 255) >> 8);
                        cg = (byte)((cg * mask[ofs + i] + 255) >> 8);
                        cb = (byte)((cb * mask[ofs + i] + 255) >> 8);
                        ca = (byte)((ca * mask[ofs + i] + 255) >> 8);
                    }

                    if (ca != 0) {
                        //Get Destination
                        r = dest[destOffset + (i * 3)];
                        g = dest[destOffset + (i * 3) + 1];
                        b = dest[destOffset + (i * 3) + 2];

                        var cica = (byte)(255 - a);
                        var cica1 = (byte)(255 - ca);

                        //Darken
                        r = (byte)(Math.Min(cr * a, r * ca) + cr * cica + r * cica1 + 255 >> 8);
                        g = (byte)(Math.Min(cg * a, g * ca) + cg * cica + g * cica1 + 255 >> 8);
                        b = (byte)(Math.Min(cb * a, b * ca) + cb * cica + b * cica1 + 255 >> 8);

                        //Done
                        dest[destOffset + (i * 3)] = r;
                        dest[destOffset + (i * 3) + 1] = g;
                        dest[destOffset + (i * 3) + 2] = b;
                    }
                }
            }
        }

        /// <summary>
        /// Blends grey-plus-alpha pairs onto a grey target. The grey value is scaled by coverage
        /// together with alpha.
        /// </summary>
        internal override void EditComponent(byte[] dest, int destOffset, int count, byte[] src, int srcOffset, byte[] mask, int ofs) {
            // The grey target has no alpha and is treated as opaque, so cica below is always 0.
            const byte a = 255;
            for (int i = 0; i < count; i++) {
                byte cg, ca, r;

                if (mask[ofs + i] != 0) {
                    //Get Source
                    cg = src[srcOffset + (i * 2)];
                    ca = src[srcOffset + (i * 2) + 1];

                    if (mask[ofs + i] < 255) {
                        // The grey value is scaled with alpha, as in the colour overloads.
                        cg = (byte)((cg * mask[ofs + i] + 255) >> 8);
                        ca = (byte)((ca * mask[ofs + i] + 255) >> 8);
                    }

                    if (ca != 0) {
                        //Get Destination
                        r = dest[destOffset + i];

                        var cica = (byte)(255 - a);
                        var cica1 = (byte)(255 - ca);

                        //Darken
                        r = (byte)(Math.Min(cg * a, r * ca) + cg * cica + r * cica1 + 255 >> 8);

                        //Done
                        dest[destOffset + i] = r;
                    }
                }
            }
        }

        /// <summary>
        /// Packed grey-alpha source: grey is the low byte and alpha the next byte, higher bits are
        /// ignored, and the pair is applied to every destination byte.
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
                        // Grey and alpha are both rescaled from the unpacked src on each pass, so
                        // coverage never compounds across pixels.
                        cg = (byte)((cg * mask[ofs + i] + 255) >> 8);
                        ca = (byte)((ca * mask[ofs + i] + 255) >> 8);
                    }

                    if (ca != 0) {
                        //Get Destination
                        r = dest[destOffset + i];

                        var cica = (byte)(255 - a);
                        // The darken step below matches the array overload: the smaller cross
                        // product plus the destination weighted by 255 - ca, rounded by + 255
                        // before >> 8.
                        var cica1 = (byte)(255 - ca);

                        //Darken
                        r = (byte)(Math.Min(cg * a, r * ca) + cg * cica + r * cica1 + 255 >> 8);

                        //Done
                        dest[destOffset + i] = r;
                    }
                }
            }
        }
    }
}
