/*
 * Composites rows of pixels with the overlay blend mode and writes the result back into the
 * destination buffer in place. The eight overrides cover packed 32-bit ARGB, four-byte RGBA,
 * opaque three-byte RGB and opaque one-byte gray destinations, each fed either by a per-pixel
 * source row or by one packed colour. For each pixel, a coverage byte scales the source first.
 * Each channel then picks the multiply or the screen form of overlay by comparing twice the
 * destination channel with the destination alpha. The overrides keep no state between calls.
 */
using MivaFen.GraphicsModel;
using MivaFen;

namespace MivaFen.Render.Xamarin.Android
{
    /// <summary>
    /// Blends pixel rows using the overlay blend mode.
    /// </summary>
    internal class ProjectConverter : ConnectionTree
    {
        /// <summary>
        /// No setup is needed, because every override works only on its arguments.
        /// </summary>
        public ProjectConverter()
        {
        }

        /// <summary>
        /// Blends 32-bit ARGB source pixels onto 32-bit ARGB destination pixels.
        /// </summary>
        internal override void CopyBitmap(int[] lockHeader, int lastVariable, int activeSession, int[] session, int containerDisposed, byte[] nodeDisposed,
                                          int activeReason)
        {
            // lockHeader is the destination row from lastVariable, session is the source row from
            // containerDisposed, and nodeDisposed is the coverage row from activeReason. Each
            // holds one element per pixel.
            byte sa, sr, sg, sb;
            byte ida, dr, dg, db, cdr, cdg, cdb;
            byte odr, odg, odb;
            byte bp, ba;

            for (int j = 0; j < activeSession; j++)
            {
                if (nodeDisposed[activeReason + j] != 0)
                {
                    // Reads sources
                    sa = (byte)((session[containerDisposed + j] >> 24) & 255);
                    sr = (byte)((session[containerDisposed + j] >> 16) & 255);
                    sg = (byte)((session[containerDisposed + j] >> 8) & 255);
                    sb = (byte)((session[containerDisposed + j]) & 255);
                    // Coverage below 255 scales only the source alpha. For example, alpha 200 and
                    // coverage 128 give (25600+255)>>8 = 100.
                    if ((nodeDisposed[activeReason + j] < 255)) sa = (byte)(((sa * nodeDisposed[activeReason + j]) + 255) >> 8);
                    if (sa == 0) continue;
                    cdr = (byte)((sr * sa + 255) >> 8);
                    cdg = (byte)((sg * sa + 255) >> 8);
                    cdb = (byte)((sb * sa + 255) >> 8);
                    // Load output.
                    ida = (byte)((lockHeader[lastVariable + j] >> 24) & 255);
                    dr = (byte)((lockHeader[lastVariable + j] >> 16) & 255);
                    dg = (byte)((lockHeader[lastVariable + j] >> 8) & 255);
                    db = (byte)((lockHeader[lastVariable + j]) & 255);
                    // There is no branch for a transparent destination. With ida 0, odr is 0 and
                    // 0<0 fails, so the screen form runs and reduces to (cdr*255+255)>>8 = cdr,
                    // the premultiplied source.
                    odr = (byte)((dr * ida + 255) >> 8);
                    odg = (byte)((dg * ida + 255) >> 8);
                    odb = (byte)((db * ida + 255) >> 8);
                    // bp is 255-ad and ba is 255-as. They weight the source-only and
                    // destination-only terms.
                    bp = (byte)(255 - ida);
                    ba = (byte)(255 - sa);
                    // Overlay chooses its form by the backdrop: 2*Cd < ad selects the multiply
                    // form (2*Cs*Cd + the two transparency terms), otherwise the screen form. The
                    // test uses the premultiplied channel against the alpha. The multiply branch has no
                    // +255 rounding term but the screen branch does. In the screen branch the
                    // subtraction can go below zero or above 65280 at extremes, and the byte cast
                    // keeps only the low 8 bits.
                    dr = (byte)((2 * odr < ida) ? ((2 * cdr * odr + cdr * bp + odr * ba) >> 8) : ((cdr * (255 + ida) + odr * (255 + sa) - 2 * odr * cdr - ida * sa + 255) >> 8));
                    // With both alphas 255, a destination of 100 gives odr 100, and 200<255 picks
                    // the multiply form. A source of 200 then yields (2*200*100)>>8 = 156.
                    dg = (byte)((2 * odg < ida) ? ((2 * cdg * odg + cdg * bp + odg * ba) >> 8) : ((cdg * (255 + ida) + odg * (255 + sa) - 2 * odg * cdg - ida * sa + 255) >> 8));
                    // With destination 200 and source 100, both opaque, 400 is not below 255, so
                    // the screen form gives (51000+102000-40000-65025+255)>>8 = 188.
                    db = (byte)((2 * odb < ida) ? ((2 * cdb * odb + cdb * bp + odb * ba) >> 8) : ((cdb * (255 + ida) + odb * (255 + sa) - 2 * odb * cdb - ida * sa + 255) >> 8));
                    // The composite alpha is computed after the channels because the overlay
                    // formulas above still need the original destination alpha in ida.
                    ida = (byte)(sa + ida - ((sa * ida + 255) >> 8));
                    // Blends
                    lockHeader[lastVariable + j] = (ida << 24) + (dr << 16) + (dg << 8) + db;
                }
            }
        }

        /// <summary>
        /// Blends a single ARGB color onto 32-bit ARGB destination pixels.
        /// </summary>
        internal override void CopyBitmap(int[] lockHeader, int lastVariable, int activeSession, int session, byte[] containerDisposed, int nodeDisposed)
        {
            // One packed ARGB colour goes over packed ARGB pixels. All four source bytes are
            // unpacked inside the loop, so sa starts fresh before coverage scales it.
            byte sa, sr, sg, sb;
            byte ida, dr, dg, db, cdr, cdg, cdb;
            byte odr, odg, odb;
            byte bp, ba;

            for (int j = 0; j < activeSession; j++)
            {
                if (containerDisposed[nodeDisposed + j] != 0)
                {
                    sa = (byte)((session >> 24) & 255);
                    sr = (byte)((session >> 16) & 255);
                    sg = (byte)((session >> 8) & 255);
                    sb = (byte)((session) & 255);
                    // A coverage of 255 keeps the colour's own alpha exactly, while lower values
                    // shrink it proportionally.
                    if ((containerDisposed[nodeDisposed + j] < 255)) sa = (byte)(((sa * containerDisposed[nodeDisposed + j]) + 255) >> 8);
                    if (sa == 0) continue;
                    cdr = (byte)((sr * sa + 255) >> 8);
                    cdg = (byte)((sg * sa + 255) >> 8);
                    cdb = (byte)((sb * sa + 255) >> 8);
                    // Load output.
                    ida = (byte)((lockHeader[lastVariable + j] >> 24) & 255);
                    dr = (byte)((lockHeader[lastVariable + j] >> 16) & 255);
                    dg = (byte)((lockHeader[lastVariable + j] >> 8) & 255);
                    db = (byte)((lockHeader[lastVariable + j]) & 255);
                    // Destination channels are premultiplied by the destination alpha, and the
                    // same premultiplied values feed both the branch test and the formulas.
                    odr = (byte)((dr * ida + 255) >> 8);
                    odg = (byte)((dg * ida + 255) >> 8);
                    odb = (byte)((db * ida + 255) >> 8);
                    bp = (byte)(255 - ida);
                    ba = (byte)(255 - sa);
                    dr = (byte)((2 * odr < ida) ? ((2 * cdr * odr + cdr * bp + odr * ba) >> 8) : ((cdr * (255 + ida) + odr * (255 + sa) - 2 * odr * cdr - ida * sa + 255) >> 8));
                    dg = (byte)((2 * odg < ida) ? ((2 * cdg * odg + cdg * bp + odg * ba) >> 8) : ((cdg * (255 + ida) + odg * (255 + sa) - 2 * odg * cdg - ida * sa + 255) >> 8));
                    db = (byte)((2 * odb < ida) ? ((2 * cdb * odb + cdb * bp + odb * ba) >> 8) : ((cdb * (255 + ida) + odb * (255 + sa) - 2 * odb * cdb - ida * sa + 255) >> 8));
                    // Uses the same as + ad - as*ad/255 rule as the multiply blend. For example,
                    // sa 128 over ida 0 leaves the alpha at 128.
                    ida = (byte)(sa + ida - ((sa * ida + 255) >> 8));
                    // Blends
                    lockHeader[lastVariable + j] = (ida << 24) + (dr << 16) + (dg << 8) + db;
                }
            }
        }

        /// <summary>
        /// Blends RGBA source pixels onto RGBA destination pixels.
        /// </summary>
        internal override void CopyBitmap(byte[] lockHeader, int lastVariable, int activeSession, byte[] session, int containerDisposed, byte[] nodeDisposed,
                                          int activeReason)
        {
            // Source and destination rows use four bytes per pixel in R, G, B, A order at offset
            // plus 4*j, and the coverage row uses one byte per pixel.
            byte sa, sr, sg, sb;
            byte ida, dr, dg, db, cdr, cdg, cdb;
            byte odr, odg, odb;
            byte bp, ba;

            for (int j = 0; j < activeSession; j++)
            {
                if (nodeDisposed[activeReason + j] != 0)
                {
                    // Read sources
                    sr = session[containerDisposed + (4 * j) + 0];
                    sg = session[containerDisposed + (4 * j) + 1];
                    sb = session[containerDisposed + (4 * j) + 2];
                    sa = session[containerDisposed + (4 * j) + 3];
                    // The coverage step and the zero-alpha skip match the packed overloads, so a
                    // pixel whose scaled alpha is 0 is left unwritten.
                    if ((nodeDisposed[activeReason + j] < 255)) sa = (byte)(((sa * nodeDisposed[activeReason + j]) + 255) >> 8);
                    if (sa == 0) continue;
                    cdr = (byte)((sr * sa + 255) >> 8);
                    cdg = (byte)((sg * sa + 255) >> 8);
                    cdb = (byte)((sb * sa + 255) >> 8);
                    // Reads output
                    dr = lockHeader[lastVariable + (4 * j) + 0];
                    dg = lockHeader[lastVariable + (4 * j) + 1];
                    db = lockHeader[lastVariable + (4 * j) + 2];
                    ida = lockHeader[lastVariable + (4 * j) + 3];
                    // The destination alpha in the fourth byte premultiplies the channels, so a
                    // transparent destination gives zeros and takes the screen form.
                    odr = (byte)((dr * ida + 255) >> 8);
                    odg = (byte)((dg * ida + 255) >> 8);
                    odb = (byte)((db * ida + 255) >> 8);
                    bp = (byte)(255 - ida);
                    ba = (byte)(255 - sa);
                    dr = (byte)((2 * odr < ida) ? ((2 * cdr * odr + cdr * bp + odr * ba) >> 8) : ((cdr * (255 + ida) + odr * (255 + sa) - 2 * odr * cdr - ida * sa + 255) >> 8));
                    dg = (byte)((2 * odg < ida) ? ((2 * cdg * odg + cdg * bp + odg * ba) >> 8) : ((cdg * (255 + ida) + odg * (255 + sa) - 2 * odg * cdg - ida * sa + 255) >> 8));
                    db = (byte)((2 * odb < ida) ? ((2 * cdb * odb + cdb * bp + odb * ba) >> 8) : ((cdb * (255 + ida) + odb * (255 + sa) - 2 * odb * cdb - ida * sa + 255) >> 8));
                    // The composite alpha replaces ida only after all three channels have used the
                    // original value.
                    ida = (byte)(sa + ida - ((sa * ida + 255) >> 8));
                    // Blends
                    lockHeader[lastVariable + (4 * j) + 0] = dr;
                    lockHeader[lastVariable + (4 * j) + 1] = dg;
                    lockHeader[lastVariable + (4 * j) + 2] = db;
                    lockHeader[lastVariable + (4 * j) + 3] = ida;
                }
            }
        }

        /// <summary>
        /// Blends a single ARGB color onto RGBA destination pixels.
        /// </summary>
        internal override void CopyBitmap(byte[] lockHeader, int lastVariable, int activeSession, int session, byte[] containerDisposed, int nodeDisposed)
        {
            // One packed ARGB colour, with alpha in the top byte, goes over a four-byte RGBA row
            // with alpha in its fourth byte.
            byte sa, sr, sg, sb;
            byte ida, dr, dg, db, cdr, cdg, cdb;
            byte odr, odg, odb;
            byte bp, ba;

            for (int j = 0; j < activeSession; j++)
            {
                if (containerDisposed[nodeDisposed + j] != 0)
                {
                    sa = (byte)((session >> 24) & 255);
                    sr = (byte)((session >> 16) & 255);
                    sg = (byte)((session >> 8) & 255);
                    sb = (byte)((session) & 255);
                    if ((containerDisposed[nodeDisposed + j] < 255)) sa = (byte)(((sa * containerDisposed[nodeDisposed + j]) + 255) >> 8);
                    // Once coverage has driven the alpha to 0 the pixel is skipped, so the
                    // destination keeps its bytes.
                    if (sa == 0) continue;
                    cdr = (byte)((sr * sa + 255) >> 8);
                    cdg = (byte)((sg * sa + 255) >> 8);
                    cdb = (byte)((sb * sa + 255) >> 8);
                    // Reads output
                    dr = lockHeader[lastVariable + (4 * j) + 0];
                    dg = lockHeader[lastVariable + (4 * j) + 1];
                    db = lockHeader[lastVariable + (4 * j) + 2];
                    ida = lockHeader[lastVariable + (4 * j) + 3];
                    odr = (byte)((dr * ida + 255) >> 8);
                    odg = (byte)((dg * ida + 255) >> 8);
                    odb = (byte)((db * ida + 255) >> 8);
                    bp = (byte)(255 - ida);
                    ba = (byte)(255 - sa);
                    dr = (byte)((2 * odr < ida) ? ((2 * cdr * odr + cdr * bp + odr * ba) >> 8) : ((cdr * (255 + ida) + odr * (255 + sa) - 2 * odr * cdr - ida * sa + 255) >> 8));
                    dg = (byte)((2 * odg < ida) ? ((2 * cdg * odg + cdg * bp + odg * ba) >> 8) : ((cdg * (255 + ida) + odg * (255 + sa) - 2 * odg * cdg - ida * sa + 255) >> 8));
                    db = (byte)((2 * odb < ida) ? ((2 * cdb * odb + cdb * bp + odb * ba) >> 8) : ((cdb * (255 + ida) + odb * (255 + sa) - 2 * odb * cdb - ida * sa + 255) >> 8));
                    // The new alpha goes into the fourth byte, next to the three overlay channels.
                    ida = (byte)(sa + ida - ((sa * ida + 255) >> 8));
                    // Blends
                    lockHeader[lastVariable + (4 * j) + 0] = dr;
                    lockHeader[lastVariable + (4 * j) + 1] = dg;
                    lockHeader[lastVariable + (4 * j) + 2] = db;
                    lockHeader[lastVariable + (4 * j) + 3] = ida;
                }
            }
        }

        /// <summary>
        /// Blends RGBA source pixels onto opaque RGB destination pixels.
        /// </summary>
        internal override void ProcessToolbar(byte[] lockHeader, int lastVariable, int activeSession, byte[] session, int containerDisposed, byte[] nodeDisposed,
                                              int activeReason)
        {
            // Opaque RGB overlay. The source colour is premultiplied by its alpha, and unlike
            // the other overlay methods, coverage here scales it as well as its alpha. da is
            // fixed at 255, so bp is always 0.
            byte da = 255, sa, sr, sg, sb;
            byte dr, dg, db;
            byte bp, ba;
            int dp;
            for (int j = 0; j < activeSession; j++)
            {
                if (nodeDisposed[activeReason + j] != 0)
                {
                    sr = session[containerDisposed + (4 * j) + 0];
                    sg = session[containerDisposed + (4 * j) + 1];
                    sb = session[containerDisposed + (4 * j) + 2];
                    sa = session[containerDisposed + (4 * j) + 3];
                    // Premultiplication by the source alpha happens before coverage, so coverage
                    // then scales the premultiplied colour and the alpha by the same factor.
                    sr = (byte)(((sr * sa) + 255) >> 8);
                    sg = (byte)(((sg * sa) + 255) >> 8);
                    sb = (byte)(((sb * sa) + 255) >> 8);
                    if ((nodeDisposed[activeReason + j] < 255))
                    {
                        sr = (byte)(((sr * nodeDisposed[activeReason + j]) + 255) >> 8);
                        sg = (byte)(((sg * nodeDisposed[activeReason + j]) + 255) >> 8);
                        sb = (byte)(((sb * nodeDisposed[activeReason + j]) + 255) >> 8);
                        sa = (byte)(((sa * nodeDisposed[activeReason + j]) + 255) >> 8);
                    }
                    // A zero alpha after coverage skips the pixel, leaving the three destination
                    // bytes as they were.
                    if (sa == 0) continue;
                    // Reads output
                    dr = lockHeader[lastVariable + (3 * j) + 0];
                    dg = lockHeader[lastVariable + (3 * j) + 1];
                    db = lockHeader[lastVariable + (3 * j) + 2];
                    bp = (byte)(255 - da);
                    ba = (byte)(255 - sa);
                    // dp is as*ad, the first term of the screen form, held in an int because it
                    // can reach 65025.
                    dp = sa * da;
                    // The screen form is written as as*ad - 2*(ad-Cd)*(as-Cs) plus the
                    // transparency terms. sr is premultiplied by sa, so (sa - sr) is not
                    // negative.
                    dr = (byte)((2 * dr < da) ? ((2 * sr * dr + sr * bp + dr * ba) >> 8) : ((dp - 2 * (da - dr) * (sa - sr) + sr * bp + dr * ba + 255) >> 8));
                    dg = (byte)((2 * dg < da) ? ((2 * sg * dg + sg * bp + dg * ba) >> 8) : ((dp - 2 * (da - dg) * (sa - sg) + sg * bp + dg * ba + 255) >> 8));
                    db = (byte)((2 * db < da) ? ((2 * sb * db + sb * bp + db * ba) >> 8) : ((dp - 2 * (da - db) * (sa - sb) + sb * bp + db * ba + 255) >> 8));
                    lockHeader[lastVariable + (3 * j) + 0] = dr;
                    lockHeader[lastVariable + (3 * j) + 1] = dg;
                    lockHeader[lastVariable + (3 * j) + 2] = db;
                }
            }
        }

        /// <summary>
        /// Blends a single ARGB color onto opaque RGB destination pixels.
        /// </summary>
        internal override void ProcessToolbar(byte[] lockHeader, int lastVariable, int activeSession, int session, byte[] containerDisposed, int nodeDisposed)
        {
            // One packed ARGB colour goes over an opaque three-byte RGB row, with da fixed at 255
            // as in the row-source overload.
            byte da = 255, sa, sr, sg, sb;
            byte dr, dg, db;
            byte bp, ba;
            int dp;

            for (int j = 0; j < activeSession; j++)
            {
                if (containerDisposed[nodeDisposed + j] != 0)
                {
                    sa = (byte)((session >> 24) & 255);
                    sr = (byte)((session >> 16) & 255);
                    sg = (byte)((session >> 8) & 255);
                    sb = (byte)((session) & 255);
                    // Premultiplication and coverage rewrite sr, sg, sb and sa in place, which is
                    // why all four are re-read from the colour for every pixel.
                    sr = (byte)(((sr * sa) + 255) >> 8);
                    sg = (byte)(((sg * sa) + 255) >> 8);
                    sb = (byte)(((sb * sa) + 255) >> 8);
                    if ((containerDisposed[nodeDisposed + j] < 255))
                    {
                        sr = (byte)(((sr * containerDisposed[nodeDisposed + j]) + 255) >> 8);
                        sg = (byte)(((sg * containerDisposed[nodeDisposed + j]) + 255) >> 8);
                        sb = (byte)(((sb * containerDisposed[nodeDisposed + j]) + 255) >> 8);
                        sa = (byte)(((sa * containerDisposed[nodeDisposed + j]) + 255) >> 8);
                    }
                    if (sa == 0) continue;
                    // Reads output
                    dr = lockHeader[lastVariable + (3 * j) + 0];
                    dg = lockHeader[lastVariable + (3 * j) + 1];
                    db = lockHeader[lastVariable + (3 * j) + 2];
                    bp = (byte)(255 - da);
                    ba = (byte)(255 - sa);
                    dp = sa * da;
                    // The same two-way choice runs per channel, so one pixel can mix multiply and
                    // screen results across red, green and blue.
                    dr = (byte)((2 * dr < da) ? ((2 * sr * dr + sr * bp + dr * ba) >> 8) : ((dp - 2 * (da - dr) * (sa - sr) + sr * bp + dr * ba + 255) >> 8));
                    dg = (byte)((2 * dg < da) ? ((2 * sg * dg + sg * bp + dg * ba) >> 8) : ((dp - 2 * (da - dg) * (sa - sg) + sg * bp + dg * ba + 255) >> 8));
                    db = (byte)((2 * db < da) ? ((2 * sb * db + sb * bp + db * ba) >> 8) : ((dp - 2 * (da - db) * (sa - sb) + sb * bp + db * ba + 255) >> 8));
                    lockHeader[lastVariable + (3 * j) + 0] = dr;
                    lockHeader[lastVariable + (3 * j) + 1] = dg;
                    lockHeader[lastVariable + (3 * j) + 2] = db;
                }
            }
        }

        /// <summary>
        /// Blends gray-alpha source pixels onto opaque gray destination pixels.
        /// </summary>
        internal override void UnregisterIcon(byte[] lockHeader, int lastVariable, int activeSession, byte[] session, int containerDisposed, byte[] nodeDisposed,
                                              int activeReason)
        {
            // This gray variant of the opaque overlay reads a two-byte gray-alpha source and
            // writes a one-byte opaque gray destination at lastVariable+j.
            byte da = 255, sa, sr;
            byte dr;
            byte bp, ba;
            int dp;
            for (int j = 0; j < activeSession; j++)
            {
                if (nodeDisposed[activeReason + j] != 0)
                {
                    sr = session[containerDisposed + (2 * j) + 0];
                    sa = session[containerDisposed + (2 * j) + 1];
                    // The gray is premultiplied by its alpha before coverage, as in the RGB
                    // overload, and coverage then scales gray and alpha together.
                    sr = (byte)(((sr * sa) + 255) >> 8);
                    if ((nodeDisposed[activeReason + j] < 255))
                    {
                        sr = (byte)(((sr * nodeDisposed[activeReason + j]) + 255) >> 8);
                        sa = (byte)(((sa * nodeDisposed[activeReason + j]) + 255) >> 8);
                    }
                    if (sa == 0) continue;
                    // Reads output
                    dr = lockHeader[lastVariable + j];
                    bp = (byte)(255 - da);
                    ba = (byte)(255 - sa);
                    dp = sa * da;
                    // Example: source gray 128 at alpha 255 premultiplies to 128, and over 64 the
                    // test 128<255 picks the multiply form, giving (2*128*64)>>8 = 64. A mid gray
                    // leaves dark values in place.
                    dr = (byte)((2 * dr < da) ? ((2 * sr * dr + sr * bp + dr * ba) >> 8) : ((dp - 2 * (da - dr) * (sa - sr) + sr * bp + dr * ba + 255) >> 8));
                    lockHeader[lastVariable + j] = dr;
                }
            }
        }

        /// <summary>
        /// Blends a single gray-alpha color onto opaque gray destination pixels.
        /// </summary>
        internal override void UnregisterIcon(byte[] lockHeader, int lastVariable, int activeSession, int session, byte[] containerDisposed, int nodeDisposed)
        {
            // session packs gray in the low byte and alpha in the next byte, and is applied to
            // every pixel of the opaque gray row.
            byte da = 255, sa, sr;
            byte dr;
            byte bp, ba;
            int dp;

            for (int j = 0; j < activeSession; j++)
            {
                if (containerDisposed[nodeDisposed + j] != 0)
                {
                    // Both values are re-read for each pixel because premultiplication and
                    // coverage rewrite them below.
                    sa = (byte)((session >> 8) & 255);
                    sr = (byte)((session) & 255);
                    sr = (byte)(((sr * sa) + 255) >> 8);
                    if ((containerDisposed[nodeDisposed + j] < 255))
                    {
                        sr = (byte)(((sr * containerDisposed[nodeDisposed + j]) + 255) >> 8);
                        sa = (byte)(((sa * containerDisposed[nodeDisposed + j]) + 255) >> 8);
                    }
                    if (sa == 0) continue;
                    // Reads output
                    dr = lockHeader[lastVariable + j];
                    bp = (byte)(255 - da);
                    ba = (byte)(255 - sa);
                    dp = sa * da;
                    // For a destination of 255 the test fails, and with an opaque source the term
                    // (da-dr) is 0, so the screen form returns (65025+255)>>8 = 255 whatever the
                    // source gray.
                    dr = (byte)((2 * dr < da) ? ((2 * sr * dr + sr * bp + dr * ba) >> 8) : ((dp - 2 * (da - dr) * (sa - sr) + sr * bp + dr * ba + 255) >> 8));
                    lockHeader[lastVariable + j] = dr;
                }
            }
        }
    }
}
