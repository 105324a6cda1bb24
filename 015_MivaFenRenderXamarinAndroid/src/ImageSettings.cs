/*
 * Composites rows of pixels with the multiply blend mode and writes the result back into the
 * destination buffer in place. The ten overrides each handle one pairing of layouts: a packed
 * 32-bit ARGB int row, a four-byte RGBA row, an opaque three-byte RGB row, an opaque one-byte gray
 * row or a two-byte gray-alpha row, fed either by a per-pixel source row or by one packed colour.
 * For every pixel, a coverage byte scales the source alpha. Source and destination are then
 * premultiplied and combined as Cs*Cd plus the two transparency terms. Destinations that carry
 * alpha are turned back into straight colour by dividing by the composite alpha. The overrides
 * keep no state between calls, so they can run in any order.
 */
using MivaFen.GraphicsModel;
using MivaFen;

namespace MivaFen.Render.Xamarin.Android
{
    /// <summary>
    /// Blends pixel rows using the multiply blend mode.
    /// </summary>
    internal class ImageSettings : ConnectionTree
    {
        /// <summary>
        /// No setup is needed, because every override works only on its arguments.
        /// </summary>
        public ImageSettings()
        {
        }

        /// <summary>
        /// Blends 32-bit ARGB source pixels onto 32-bit ARGB destination pixels.
        /// </summary>
        internal override void CopyBitmap(int[] lockHeader, int lastVariable, int activeSession, int[] session, int containerDisposed, byte[] nodeDisposed,
                                          int activeReason)
        {
            // lockHeader is the destination row, read and written from index lastVariable. session
            // is the source row, read from containerDisposed. nodeDisposed holds one coverage byte
            // per pixel, starting at activeReason. All three advance by one element per pixel.
            byte sa, sr, sg, sb;
            byte ida, dr, dg, db;
            byte cdr, cdg, cdb;
            byte odr, odg, odb;
            byte converted, work;

            // activeSession is the pixel count, and with zero or a negative count nothing is
            // written.
            for (int j = 0; j < activeSession; j++)
            {
                // A coverage of zero leaves this destination pixel untouched.
                if (nodeDisposed[activeReason + j] != 0)
                {
                    // load source
                    sa = (byte)((session[containerDisposed + j] >> 24) & 255);
                    sr = (byte)((session[containerDisposed + j] >> 16) & 255);
                    sg = (byte)((session[containerDisposed + j] >> 8) & 255);
                    sb = (byte)((session[containerDisposed + j]) & 255);
                    // Coverage below 255 scales source alpha by coverage/255 with the rounding
                    // form (x*c+255)>>8. For example, sa 255 and coverage 128 give (32640+255)>>8
                    // = 128. Full coverage skips the multiply, so sa stays exact.
                    if ((nodeDisposed[activeReason + j] < 255)) sa = (byte)(((sa * nodeDisposed[activeReason + j]) + 255) >> 8);
                    // Skipping at zero alpha also guarantees that sa is at least 1 below, and the
                    // division by the composite alpha depends on that.
                    if (sa == 0) continue;
                    // Premultiplies the source channels by alpha with the same rounding: sr 200
                    // and sa 128 give (25600+255)>>8 = 100.
                    cdr = (byte)((sr * sa + 255) >> 8);
                    cdg = (byte)((sg * sa + 255) >> 8);
                    cdb = (byte)((sb * sa + 255) >> 8);
                    // load destination
                    ida = (byte)((lockHeader[lastVariable + j] >> 24) & 255);
                    dr = (byte)((lockHeader[lastVariable + j] >> 16) & 255);
                    dg = (byte)((lockHeader[lastVariable + j] >> 8) & 255);
                    db = (byte)((lockHeader[lastVariable + j]) & 255);
                    // A fully transparent destination has nothing to multiply with, so the pixel
                    // becomes the straight source colour with the coverage-scaled alpha.
                    if (ida != 0)
                    {
                        // Destination channels are premultiplied the same way. With ida 255 they
                        // come back unchanged, since (d*255+255)>>8 equals d for every byte d.
                        odr = (byte)((dr * ida + 255) >> 8);
                        odg = (byte)((dg * ida + 255) >> 8);
                        odb = (byte)((db * ida + 255) >> 8);
                        // work is 255-ad and converted is 255-as. They weight the terms that keep
                        // the source where the destination is transparent and keep the destination
                        // where the source is transparent.
                        work = (byte)(255 - ida);
                        converted = (byte)(255 - sa);
                        // Premultiplied multiply: Cs*Cd + Cs*(1-ad) + Cd*(1-as). The result is
                        // divided by the new alpha below, so it is stored straight, as loads treat
                        // channels. The sum can reach about 3*65025, and int arithmetic holds this
                        // before the shift. The cast to byte keeps only the low 8 bits.
                        dr = (byte)(((cdr * odr + cdr * work + odr * converted + 255) >> 8));
                        dg = (byte)(((cdg * odg + cdg * work + odg * converted + 255) >> 8));
                        db = (byte)(((cdb * odb + cdb * work + odb * converted + 255) >> 8));
                        // The composite alpha is as + ad - as*ad/255. It is never below sa, so it
                        // is at least 1 and the divisions below never see zero. For sa 128 and ida
                        // 128 it is 128+128-((16384+255)>>8) = 256-64 = 192.
                        ida = (byte)(sa + ida - ((sa * ida + 255) >> 8));
                        // Scales the premultiplied result by 255/alpha to get straight colour
                        // again, and Min caps the quotient at 255 before the byte cast.
                        dr = (byte)System.Math.Min(255, dr * 255 / ida);
                        dg = (byte)System.Math.Min(255, dg * 255 / ida);
                        db = (byte)System.Math.Min(255, db * 255 / ida);
                    }
                    else
                    {
                        dr = sr;
                        dg = sg;
                        db = sb;
                        ida = sa;
                    }
                    // blends
                    lockHeader[lastVariable + j] = (ida << 24) + (dr << 16) + (dg << 8) + db;
                }
            }
        }

        /// <summary>
        /// Blends a single ARGB color onto 32-bit ARGB destination pixels.
        /// </summary>
        internal override void CopyBitmap(int[] lockHeader, int lastVariable, int activeSession, int session, byte[] containerDisposed, int nodeDisposed)
        {
            // Here session is one packed ARGB colour applied to every pixel, and containerDisposed
            // is the coverage row read from nodeDisposed.
            byte sa;
            byte ida, dr, dg, db;
            byte cdr, cdg, cdb;
            byte odr, odg, odb;
            byte converted, work;

            // The colour channels do not depend on the pixel, so they are unpacked once before the
            // loop.
            byte sr = (byte)((session >> 16) & 255);
            byte sg = (byte)((session >> 8) & 255);
            byte sb = (byte)((session) & 255);

            for (int j = 0; j < activeSession; j++)
            {
                if (containerDisposed[nodeDisposed + j] != 0)
                {
                    // Alpha is re-read from the colour for each pixel because the coverage step
                    // below overwrites sa.
                    sa = (byte)((session >> 24) & 255);
                    if ((containerDisposed[nodeDisposed + j] < 255)) sa = (byte)(((sa * containerDisposed[nodeDisposed + j]) + 255) >> 8);
                    if (sa == 0) continue;
                    cdr = (byte)((sr * sa + 255) >> 8);
                    cdg = (byte)((sg * sa + 255) >> 8);
                    cdb = (byte)((sb * sa + 255) >> 8);
                    // load destination
                    ida = (byte)((lockHeader[lastVariable + j] >> 24) & 255);
                    dr = (byte)((lockHeader[lastVariable + j] >> 16) & 255);
                    dg = (byte)((lockHeader[lastVariable + j] >> 8) & 255);
                    db = (byte)((lockHeader[lastVariable + j]) & 255);
                    // From here the arithmetic matches the per-pixel-source overload: the
                    // transparent-destination shortcut, the multiply terms, the composite alpha
                    // and the unpremultiply.
                    if (ida != 0)
                    {
                        odr = (byte)((dr * ida + 255) >> 8);
                        odg = (byte)((dg * ida + 255) >> 8);
                        odb = (byte)((db * ida + 255) >> 8);
                        work = (byte)(255 - ida);
                        converted = (byte)(255 - sa);
                        // With sa and ida both 255, work and converted are 0 and only the product
                        // remains. cdr 255 and odr 128 give (32640+255)>>8 = 128, so multiplying
                        // by white leaves the destination as it was.
                        dr = (byte)(((cdr * odr + cdr * work + odr * converted + 255) >> 8));
                        dg = (byte)(((cdg * odg + cdg * work + odg * converted + 255) >> 8));
                        db = (byte)(((cdb * odb + cdb * work + odb * converted + 255) >> 8));
                        ida = (byte)(sa + ida - ((sa * ida + 255) >> 8));
                        // When ida was 255 the composite alpha is 255, and dr*255/255 leaves dr as
                        // it is.
                        dr = (byte)System.Math.Min(255, dr * 255 / ida);
                        dg = (byte)System.Math.Min(255, dg * 255 / ida);
                        db = (byte)System.Math.Min(255, db * 255 / ida);
                    }
                    else
                    {
                        dr = sr;
                        dg = sg;
                        db = sb;
                        ida = sa;
                    }
                    // blends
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
            // Both rows hold four bytes per pixel in R, G, B, A order, so pixel j starts at its
            // offset plus 4*j. Coverage stays at one byte per pixel.
            byte sa, sr, sg, sb;
            byte ida, dr, dg, db;
            byte cdr, cdg, cdb;
            byte odr, odg, odb;
            byte converted, work;

            for (int j = 0; j < activeSession; j++)
            {
                // Zero coverage skips the pixel and leaves all four destination bytes as they
                // were.
                if (nodeDisposed[activeReason + j] != 0)
                {
                    // Load source
                    sr = session[containerDisposed + (4 * j) + 0];
                    sg = session[containerDisposed + (4 * j) + 1];
                    sb = session[containerDisposed + (4 * j) + 2];
                    sa = session[containerDisposed + (4 * j) + 3];
                    if ((nodeDisposed[activeReason + j] < 255)) sa = (byte)(((sa * nodeDisposed[activeReason + j]) + 255) >> 8);
                    if (sa == 0) continue;
                    cdr = (byte)((sr * sa + 255) >> 8);
                    cdg = (byte)((sg * sa + 255) >> 8);
                    cdb = (byte)((sb * sa + 255) >> 8);
                    // Load destination
                    dr = lockHeader[lastVariable + (4 * j) + 0];
                    dg = lockHeader[lastVariable + (4 * j) + 1];
                    db = lockHeader[lastVariable + (4 * j) + 2];
                    ida = lockHeader[lastVariable + (4 * j) + 3];
                    // This is the same transparent-destination shortcut as in the packed overload,
                    // so an empty pixel takes the straight source bytes.
                    if (ida != 0)
                    {
                        odr = (byte)((dr * ida + 255) >> 8);
                        odg = (byte)((dg * ida + 255) >> 8);
                        odb = (byte)((db * ida + 255) >> 8);
                        work = (byte)(255 - ida);
                        converted = (byte)(255 - sa);
                        dr = (byte)(((cdr * odr + cdr * work + odr * converted + 255) >> 8));
                        dg = (byte)(((cdg * odg + cdg * work + odg * converted + 255) >> 8));
                        db = (byte)(((cdb * odb + cdb * work + odb * converted + 255) >> 8));
                        // The composite alpha is computed before the divisions because they divide
                        // by it. It is written into the fourth byte below.
                        ida = (byte)(sa + ida - ((sa * ida + 255) >> 8));
                        dr = (byte)System.Math.Min(255, dr * 255 / ida);
                        dg = (byte)System.Math.Min(255, dg * 255 / ida);
                        db = (byte)System.Math.Min(255, db * 255 / ida);
                    }
                    else
                    {
                        dr = sr;
                        dg = sg;
                        db = sb;
                        ida = sa;
                    }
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
            // A packed ARGB colour goes over a four-byte RGBA row. The colour keeps alpha in its
            // top byte, while the destination keeps alpha in its fourth byte.
            byte sa;
            byte ida, dr, dg, db;
            byte cdr, cdg, cdb;
            byte odr, odg, odb;
            byte converted, work;

            // Red, green and blue are unpacked once, while alpha is taken per pixel because
            // coverage rewrites it.
            byte sr = (byte)((session >> 16) & 255);
            byte sg = (byte)((session >> 8) & 255);
            byte sb = (byte)((session) & 255);

            for (int j = 0; j < activeSession; j++)
            {
                if (containerDisposed[nodeDisposed + j] != 0)
                {
                    sa = (byte)((session >> 24) & 255);
                    if ((containerDisposed[nodeDisposed + j] < 255)) sa = (byte)(((sa * containerDisposed[nodeDisposed + j]) + 255) >> 8);
                    if (sa == 0) continue;
                    cdr = (byte)((sr * sa + 255) >> 8);
                    cdg = (byte)((sg * sa + 255) >> 8);
                    cdb = (byte)((sb * sa + 255) >> 8);
                    // Load destination
                    dr = lockHeader[lastVariable + (4 * j) + 0];
                    dg = lockHeader[lastVariable + (4 * j) + 1];
                    db = lockHeader[lastVariable + (4 * j) + 2];
                    ida = lockHeader[lastVariable + (4 * j) + 3];
                    // A transparent destination byte quad is replaced by the colour and its
                    // coverage-scaled alpha.
                    if (ida != 0)
                    {
                        odr = (byte)((dr * ida + 255) >> 8);
                        odg = (byte)((dg * ida + 255) >> 8);
                        odb = (byte)((db * ida + 255) >> 8);
                        work = (byte)(255 - ida);
                        converted = (byte)(255 - sa);
                        dr = (byte)(((cdr * odr + cdr * work + odr * converted + 255) >> 8));
                        dg = (byte)(((cdg * odg + cdg * work + odg * converted + 255) >> 8));
                        db = (byte)(((cdb * odb + cdb * work + odb * converted + 255) >> 8));
                        // For example, sa 255 over ida 100 gives 255+100-((25500+255)>>8) =
                        // 255+100-100 = 255, so an opaque source always yields an opaque pixel.
                        ida = (byte)(sa + ida - ((sa * ida + 255) >> 8));
                        dr = (byte)System.Math.Min(255, dr * 255 / ida);
                        dg = (byte)System.Math.Min(255, dg * 255 / ida);
                        db = (byte)System.Math.Min(255, db * 255 / ida);
                    }
                    else
                    {
                        dr = sr;
                        dg = sg;
                        db = sb;
                        ida = sa;
                    }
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
            // The destination has three bytes per pixel and no alpha, so it is treated as opaque
            // by fixing da at 255. The source row still has four bytes per pixel.
            byte da = 255, sa, sr, sg, sb;
            byte cdr, cdg, cdb;
            byte odr, odg, odb;
            byte dr, dg, db;
            byte converted, work;
            for (int j = 0; j < activeSession; j++)
            {
                if (nodeDisposed[activeReason + j] != 0)
                {
                    sr = session[containerDisposed + (4 * j) + 0];
                    sg = session[containerDisposed + (4 * j) + 1];
                    sb = session[containerDisposed + (4 * j) + 2];
                    sa = session[containerDisposed + (4 * j) + 3];
                    // Coverage scales only alpha here, and the colour is premultiplied from the
                    // scaled alpha on the next lines.
                    if (nodeDisposed[activeReason + j] < 255) sa = (byte)(((sa * nodeDisposed[activeReason + j]) + 255) >> 8);
                    if (sa == 0) continue;
                    cdr = (byte)((sr * sa + 255) >> 8);
                    cdg = (byte)((sg * sa + 255) >> 8);
                    cdb = (byte)((sb * sa + 255) >> 8);
                    // Load destination
                    odr = lockHeader[lastVariable + (3 * j) + 0];
                    odg = lockHeader[lastVariable + (3 * j) + 1];
                    odb = lockHeader[lastVariable + (3 * j) + 2];
                    // work is always 0 because da is 255, which removes the Cs*(1-ad) term.
                    work = (byte)(255 - da);
                    converted = (byte)(255 - sa);
                    // The composite alpha stays 255, so no division follows and the sum is stored
                    // as it is. For example, cdr 128, odr 200 and sa 255 give (25600+255)>>8 =
                    // 100.
                    dr = (byte)((cdr * odr + cdr * work + odr * converted + 255) >> 8);
                    dg = (byte)((cdg * odg + cdg * work + odg * converted + 255) >> 8);
                    db = (byte)((cdb * odb + cdb * work + odb * converted + 255) >> 8);
                    // Blends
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
            // One packed ARGB colour goes over an opaque three-byte RGB row. Its colour channels
            // are unpacked once, and its alpha is taken per pixel.
            byte da = 255, sa;
            byte cdr, cdg, cdb;
            byte odr, odg, odb;
            byte dr, dg, db;
            byte converted, work;
            byte sr = (byte)((session >> 16) & 255);
            byte sg = (byte)((session >> 8) & 255);
            byte sb = (byte)((session) & 255);

            for (int j = 0; j < activeSession; j++)
            {
                if (containerDisposed[nodeDisposed + j] != 0)
                {
                    // Alpha restarts from the colour for each pixel, before that pixel's coverage
                    // scales it.
                    sa = (byte)((session >> 24) & 255);
                    if ((containerDisposed[nodeDisposed + j] < 255)) sa = (byte)(((sa * containerDisposed[nodeDisposed + j]) + 255) >> 8);
                    if (sa == 0) continue;
                    cdr = (byte)((sr * sa + 255) >> 8);
                    cdg = (byte)((sg * sa + 255) >> 8);
                    cdb = (byte)((sb * sa + 255) >> 8);
                    // Load destination
                    odr = lockHeader[lastVariable + (3 * j) + 0];
                    odg = lockHeader[lastVariable + (3 * j) + 1];
                    odb = lockHeader[lastVariable + (3 * j) + 2];
                    work = (byte)(255 - da);
                    converted = (byte)(255 - sa);
                    // A white source at sa 128 gives cdr 128 and converted 127. With odr 200 the
                    // sum is (25600+25400+255)>>8 = 200, so white leaves the destination unchanged
                    // at any alpha.
                    dr = (byte)((cdr * odr + cdr * work + odr * converted + 255) >> 8);
                    dg = (byte)((cdg * odg + cdg * work + odg * converted + 255) >> 8);
                    db = (byte)((cdb * odb + cdb * work + odb * converted + 255) >> 8);
                    // Blends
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
            // In this gray variant the source has two bytes per pixel, gray then alpha. The
            // destination has one opaque gray byte per pixel at lastVariable+j.
            byte da = 255, sa, sr;
            byte cdr;
            byte odr, dr;
            byte converted, work;

            for (int j = 0; j < activeSession; j++)
            {
                if (nodeDisposed[activeReason + j] != 0)
                {
                    sr = session[containerDisposed + (2 * j) + 0];
                    sa = session[containerDisposed + (2 * j) + 1];
                    if ((nodeDisposed[activeReason + j] < 255))
                    {
                        sa = (byte)(((sa * nodeDisposed[activeReason + j]) + 255) >> 8);
                    }
                    if (sa == 0) continue;
                    // The source gray is premultiplied by the coverage-scaled alpha, as in the
                    // colour overloads.
                    cdr = (byte)((sr * sa + 255) >> 8);
                    // Load destination
                    odr = lockHeader[lastVariable + j];
                    work = (byte)(255 - da);
                    converted = (byte)(255 - sa);
                    // This is the opaque RGB formula on one channel: work is 0, and the product
                    // plus the kept destination term is stored without division.
                    dr = (byte)((cdr * odr + cdr * work + odr * converted + 255) >> 8);
                    // Blends
                    lockHeader[lastVariable + j] = dr;
                }
            }
        }

        /// <summary>
        /// Blends a single gray-alpha color onto opaque gray destination pixels.
        /// </summary>
        internal override void UnregisterIcon(byte[] lockHeader, int lastVariable, int activeSession, int session, byte[] containerDisposed, int nodeDisposed)
        {
            // session packs a gray colour with the gray value in the low byte and alpha in the
            // next byte. Higher bits are ignored.
            byte da = 255, sa;
            byte cdr;
            byte odr, dr;
            byte converted, work;

            // The gray value is the same for every pixel, so it is read once outside the loop.
            byte sr = (byte)((session) & 255);

            for (int j = 0; j < activeSession; j++)
            {
                if (containerDisposed[nodeDisposed + j] != 0)
                {
                    // Alpha is re-read for each pixel because coverage scaling overwrites it.
                    sa = (byte)((session >> 8) & 255);
                    if ((containerDisposed[nodeDisposed + j] < 255))
                    {
                        sa = (byte)(((sa * containerDisposed[nodeDisposed + j]) + 255) >> 8);
                    }
                    if (sa == 0) continue;
                    cdr = (byte)((sr * sa + 255) >> 8);
                    // Load destination
                    odr = lockHeader[lastVariable + j];
                    work = (byte)(255 - da);
                    converted = (byte)(255 - sa);
                    // For example, gray 0 at sa 255 over any destination gives cdr 0 and converted
                    // 0, so the sum is (0+0+0+255)>>8 = 0: black multiplies to black.
                    dr = (byte)((cdr * odr + cdr * work + odr * converted + 255) >> 8);
                    // Blends
                    lockHeader[lastVariable + j] = dr;
                }
            }
        }

        /// <summary>
        /// Blends gray-alpha source pixels onto gray-alpha destination pixels.
        /// </summary>
        internal override void ReduceTeltanex(byte[] lockHeader, int lastVariable, int activeSession, byte[] session, int containerDisposed, byte[] nodeDisposed, int activeReason)
        {
            // Gray-alpha destination, two bytes per pixel. Unlike the 32-bit and RGBA variants,
            // there is no special case for a transparent destination. With oda = 0, dr reduces to
            // the premultiplied source gray cdr, which the division by the new alpha turns back
            // into the straight source gray.
            byte sa, sr;
            byte cdr;
            byte odr, oda, dr;
            byte converted, work;

            for (int j = 0; j < activeSession; j++)
            {
                if (nodeDisposed[activeReason + j] != 0)
                {
                    sr = session[containerDisposed + (2 * j) + 0];
                    sa = session[containerDisposed + (2 * j) + 1];
                    if ((nodeDisposed[activeReason + j] < 255))
                    {
                        sa = (byte)(((sa * nodeDisposed[activeReason + j]) + 255) >> 8);
                    }
                    if (sa == 0) continue;

                    cdr = (byte)((sr * sa + 255) >> 8);
                    // Load destination
                    oda = lockHeader[lastVariable + (2 * j) + 1];
                    // The destination gray is premultiplied by its own alpha, which sits in the
                    // second byte of each pair, before the blend.
                    odr = (byte)((lockHeader[lastVariable + (2 * j) + 0] * oda + 255) >> 8);
                    work = (byte)(255 - oda);
                    converted = (byte)(255 - sa);
                    dr = (byte)((cdr * odr + cdr * work + odr * converted + 255) >> 8);
                    // sa is at least 1 here, so the new alpha is at least 1 and the division never
                    // sees zero, even when the stored alpha was 0.
                    oda = (byte)(sa + oda - ((sa * oda + 255) >> 8));
                    dr = (byte)System.Math.Min(255, dr * 255 / oda);
                    // Blends
                    lockHeader[lastVariable + (2 * j) + 0] = dr;
                    lockHeader[lastVariable + (2 * j) + 1] = oda;
                }
            }
        }

        /// <summary>
        /// Blends a single gray-alpha color onto gray-alpha destination pixels.
        /// </summary>
        internal override void ReduceTeltanex(byte[] lockHeader, int lastVariable, int activeSession, int session, byte[] containerDisposed, int nodeDisposed)
        {
            // One packed gray-alpha colour, with gray in the low byte and alpha in the next, goes
            // over a gray-alpha row.
            byte sa;
            byte cdr;
            byte odr, oda, dr;
            byte converted, work;

            byte sr = (byte)((session) & 255);

            for (int j = 0; j < activeSession; j++)
            {
                if (containerDisposed[nodeDisposed + j] != 0)
                {
                    // Alpha is taken fresh for each pixel, since scaling by that pixel's coverage
                    // replaces it.
                    sa = (byte)((session >> 8) & 255);
                    if ((containerDisposed[nodeDisposed + j] < 255))
                    {
                        sa = (byte)(((sa * containerDisposed[nodeDisposed + j]) + 255) >> 8);
                    }
                    if (sa == 0) continue;

                    cdr = (byte)((sr * sa + 255) >> 8);
                    // Load destination
                    oda = lockHeader[lastVariable + (2 * j) + 1];
                    // The destination gray is premultiplied by its stored alpha, as in the
                    // row-source overload.
                    odr = (byte)((lockHeader[lastVariable + (2 * j) + 0] * oda + 255) >> 8);
                    work = (byte)(255 - oda);
                    converted = (byte)(255 - sa);
                    dr = (byte)((cdr * odr + cdr * work + odr * converted + 255) >> 8);
                    oda = (byte)(sa + oda - ((sa * oda + 255) >> 8));
                    // Example: gray 255 at sa 255 over gray 100 at alpha 255 gives cdr 255 and odr
                    // 100, with both weights 0. Then dr = (25500+255)>>8 = 100 and the alpha stays
                    // 255, so dr stays 100.
                    dr = (byte)System.Math.Min(255, dr * 255 / oda);
                    // Blends
                    lockHeader[lastVariable + (2 * j) + 0] = dr;
                    lockHeader[lastVariable + (2 * j) + 1] = oda;
                }
            }
        }
    }
}
