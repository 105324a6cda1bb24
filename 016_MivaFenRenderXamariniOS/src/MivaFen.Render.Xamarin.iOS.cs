/*
 * Composites a run of source pixels onto a run of destination pixels in place. Each pixel is
 * weighted by a per-pixel coverage byte. ActivatorEventArgs does a screen blend in rounded integer
 * math, and EditorEditor does a soft-light blend in doubles. Every method takes the same kind of
 * arguments: a destination array and start offset, a pixel count, then either a source array with
 * its offset or one packed colour used for every pixel, and a coverage array with its offset. The
 * overloads differ only in destination layout: packed ARGB ints, four RGBA bytes, three RGB bytes,
 * or one alpha byte. Neither class keeps any state, so the methods need no call order and can be
 * called in any combination.
 */
namespace MivaFen.Render.Xamarin.iOS
{
    /// <summary>
    /// Screen blend: each colour and alpha result is s + d - s*d, with the products rounded by the
    /// (x*y + 0xFF) &gt;&gt; 8 approximation of x*y/255. The source is premultiplied by its alpha.
    /// The destination is premultiplied by its own alpha and, where it has alpha, is divided back
    /// out after blending.
    /// </summary>
    internal class ActivatorEventArgs : FileScope
    {
        /// <summary>
        /// No fields are set, so every method below depends only on its arguments.
        /// </summary>
        public ActivatorEventArgs()
        {
        }

        /// <summary>
        /// The destination is childId packed ints starting at nextData, with alpha in bits 24-31
        /// and then red, green and blue. The source is childId packed ints of the same layout
        /// starting at containerSet. Coverage is one byte per pixel starting at userDataHeader.
        /// Each array must hold its offset plus childId entries, because index i runs over all of
        /// them.
        /// </summary>
        internal override void BatchBuildLine(int[] nodeInitialized, int nextData, int childId, int[] sessionLength, int containerSet, byte[] syncObjectSet, int userDataHeader)
        {
            byte a, r, g, b, mass, repMass, repG, repB;
            int i;

            // A childId of zero or less skips the loop, so nothing is read or written.
            for (i = 0; i < childId; i++)
            {
                // A coverage of 0 leaves the destination pixel exactly as it was.
                if (syncObjectSet[userDataHeader + i] != 0)
                {
                    // Unpacks the source pixel. The top byte is alpha and the low byte is blue.
                    mass = (byte)((sessionLength[containerSet + i] >> 24) & 0xFF);
                    repMass = (byte)((sessionLength[containerSet + i] >> 16) & 0xFF);
                    repG = (byte)((sessionLength[containerSet + i] >> 8) & 0xFF);
                    repB = (byte)((sessionLength[containerSet + i] >> 0) & 0xFF);

                    // Coverage 255 skips scaling, which only saves work: (x*255 + 255) >> 8 equals
                    // x for every byte x, for example (128*255 + 255) >> 8 is 32895 >> 8, which is
                    // 128.
                    if (syncObjectSet[userDataHeader + i] < 255)
                    {
                        // Each component becomes roughly x*coverage/255, rounded. For example, 200
                        // at coverage 128 gives (25600 + 255) >> 8, which is 100. Alpha is scaled
                        // with the colours, so a half-covered pixel is drawn at half strength.
                        repMass = (byte)((repMass * syncObjectSet[userDataHeader + i] + 0xFF) >> 8);
                        repG = (byte)((repG * syncObjectSet[userDataHeader + i] + 0xFF) >> 8);
                        repB = (byte)((repB * syncObjectSet[userDataHeader + i] + 0xFF) >> 8);
                        mass = (byte)((mass * syncObjectSet[userDataHeader + i] + 0xFF) >> 8);
                    }

                    // With mass and coverage both at least 1, mass*coverage + 255 is at least 256,
                    // so scaling never turns a nonzero alpha into 0. This test therefore skips
                    // only source pixels whose alpha was 0 to begin with.
                    if (mass != 0)
                    {
                        // Premultiplies the source colour by its (coverage-scaled) alpha, because
                        // the screen formula below works on premultiplied values.
                        int display = (repMass * mass + 0xFF) >> 8;
                        int player = (repG * mass + 0xFF) >> 8;
                        int mapX = (repB * mass + 0xFF) >> 8;

                        // Unpacks the current destination pixel, which is both an input and the
                        // place the result is written.
                        a = (byte)((nodeInitialized[nextData + i] >> 24) & 0xFF);
                        r = (byte)((nodeInitialized[nextData + i] >> 16) & 0xFF);
                        g = (byte)((nodeInitialized[nextData + i] >> 8) & 0xFF);
                        b = (byte)((nodeInitialized[nextData + i] >> 0) & 0xFF);

                        // The destination is premultiplied by its own alpha before screening, and
                        // the result is divided by the new alpha before it is stored.
                        int command1 = (r * a + 0xFF) >> 8;
                        int command2 = (g * a + 0xFF) >> 8;
                        int command3 = (b * a + 0xFF) >> 8;

                        // Screen per channel: opaque red 0xFFFF0000 over opaque blue 0xFF0000FF
                        // gives r = 255 + 0 - 0 = 255, g = 0 and b = 0 + 255 - 0 = 255. After the
                        // division below, the pixel is 0xFFFF00FF.
                        r = (byte)(display + command1 - ((display * command1 + 0xFF) >> 8));
                        g = (byte)(player + command2 - ((player * command2 + 0xFF) >> 8));
                        b = (byte)(mapX + command3 - ((mapX * command3 + 0xFF) >> 8));
                        // Alpha uses the same screen formula. The subtracted product never exceeds
                        // the destination alpha, so the new a is at least mass, which is at least
                        // 1 here; the three divisions below therefore never divide by zero.
                        a = (byte)(mass + a - ((mass * a + 0xFF) >> 8));
                        // Un-premultiplies with round-to-nearest, since adding a/2 before dividing
                        // by a rounds the quotient. Min clamps to 255 because rounding in the
                        // premultiplied steps can push r above a.
                        r = (byte)System.Math.Min(0xFF, (r * 0xFF + a / 2) / a);
                        g = (byte)System.Math.Min(0xFF, (g * 0xFF + a / 2) / a);
                        b = (byte)System.Math.Min(0xFF, (b * 0xFF + a / 2) / a);

                        // Repacks in the same ARGB bit layout as the read. Pixels that skipped the
                        // blend are never written.
                        nodeInitialized[nextData + i] = (a << 24) | (r << 16) | (g << 8) | b;
                    }
                }
            }
        }

        /// <summary>
        /// Same screen blend as the per-pixel int overload, but the source is the single packed
        /// ARGB colour sessionLength applied to every pixel. Coverage starts at syncObjectSet in
        /// containerSet.
        /// </summary>
        internal override void BatchBuildLine(int[] nodeInitialized, int nextData, int childId, int sessionLength, byte[] containerSet, int syncObjectSet)
        {
            byte a, r, g, b, mass, repMass, repG, repB;
            int i;

            for (i = 0; i < childId; i++)
            {
                if (containerSet[syncObjectSet + i] != 0)
                {
                    // The colour is unpacked inside the loop because the coverage step overwrites
                    // these locals. Reading them once outside the loop would compound the scaling
                    // from pixel to pixel.
                    mass = (byte)((sessionLength >> 24) & 0xFF);
                    repMass = (byte)((sessionLength >> 16) & 0xFF);
                    repG = (byte)((sessionLength >> 8) & 0xFF);
                    repB = (byte)((sessionLength >> 0) & 0xFF);

                    if (containerSet[syncObjectSet + i] < 255)
                    {
                        repMass = (byte)((repMass * containerSet[syncObjectSet + i] + 0xFF) >> 8);
                        repG = (byte)((repG * containerSet[syncObjectSet + i] + 0xFF) >> 8);
                        repB = (byte)((repB * containerSet[syncObjectSet + i] + 0xFF) >> 8);
                        mass = (byte)((mass * containerSet[syncObjectSet + i] + 0xFF) >> 8);
                    }

                    if (mass != 0)
                    {
                        int display = (repMass * mass + 0xFF) >> 8;
                        int player = (repG * mass + 0xFF) >> 8;
                        int mapX = (repB * mass + 0xFF) >> 8;

                        a = (byte)((nodeInitialized[nextData + i] >> 24) & 0xFF);
                        r = (byte)((nodeInitialized[nextData + i] >> 16) & 0xFF);
                        g = (byte)((nodeInitialized[nextData + i] >> 8) & 0xFF);
                        b = (byte)((nodeInitialized[nextData + i] >> 0) & 0xFF);

                        // Same premultiply, screen and un-premultiply sequence as the per-pixel
                        // int overload.
                        int command1 = (r * a + 0xFF) >> 8;
                        int command2 = (g * a + 0xFF) >> 8;
                        int command3 = (b * a + 0xFF) >> 8;

                        r = (byte)(display + command1 - ((display * command1 + 0xFF) >> 8));
                        g = (byte)(player + command2 - ((player * command2 + 0xFF) >> 8));
                        b = (byte)(mapX + command3 - ((mapX * command3 + 0xFF) >> 8));
                        a = (byte)(mass + a - ((mass * a + 0xFF) >> 8));
                        // As before, a is at least mass, which is at least 1, so these divisions
                        // cannot be by zero.
                        r = (byte)System.Math.Min(0xFF, (r * 0xFF + a / 2) / a);
                        g = (byte)System.Math.Min(0xFF, (g * 0xFF + a / 2) / a);
                        b = (byte)System.Math.Min(0xFF, (b * 0xFF + a / 2) / a);

                        nodeInitialized[nextData + i] = (a << 24) | (r << 16) | (g << 8) | b;
                    }
                }
            }
        }

        /// <summary>
        /// Byte-array form of the screen blend. The destination and source each use four bytes per
        /// pixel in R, G, B, A order, so pixel i starts at offset + 4*i. Coverage stays one byte
        /// per pixel.
        /// </summary>
        internal override void BatchBuildLine(byte[] nodeInitialized, int nextData, int childId, byte[] sessionLength, int containerSet, byte[] syncObjectSet, int userDataHeader)
        {
            byte mass, repMass, repG, repB, a, r, g, b;
            int i;

            for (i = 0; i < childId; i++)
            {
                if (syncObjectSet[userDataHeader + i] != 0)
                {
                    // Alpha is the fourth byte here, unlike the packed int layout where it is the
                    // top byte.
                    repMass = sessionLength[containerSet + 4 * i];
                    repG = sessionLength[containerSet + 4 * i + 1];
                    repB = sessionLength[containerSet + 4 * i + 2];
                    mass = sessionLength[containerSet + 4 * i + 3];

                    if (syncObjectSet[userDataHeader + i] < 255)
                    {
                        repMass = (byte)((repMass * syncObjectSet[userDataHeader + i] + 0xFF) >> 8);
                        repG = (byte)((repG * syncObjectSet[userDataHeader + i] + 0xFF) >> 8);
                        repB = (byte)((repB * syncObjectSet[userDataHeader + i] + 0xFF) >> 8);
                        mass = (byte)((mass * syncObjectSet[userDataHeader + i] + 0xFF) >> 8);
                    }

                    if (mass != 0)
                    {
                        int display = (repMass * mass + 0xFF) >> 8;
                        int player = (repG * mass + 0xFF) >> 8;
                        int mapX = (repB * mass + 0xFF) >> 8;

                        // The destination is read in the same R, G, B, A order that it is written
                        // back in below.
                        r = nodeInitialized[nextData + 4 * i];
                        g = nodeInitialized[nextData + 4 * i + 1];
                        b = nodeInitialized[nextData + 4 * i + 2];
                        a = nodeInitialized[nextData + 4 * i + 3];

                        int command1 = (r * a + 0xFF) >> 8;
                        int command2 = (g * a + 0xFF) >> 8;
                        int command3 = (b * a + 0xFF) >> 8;

                        // Same screen formula and alpha rule as the int overloads. The new a is at
                        // least mass, so the divisions below are safe.
                        r = (byte)(display + command1 - ((display * command1 + 0xFF) >> 8));
                        g = (byte)(player + command2 - ((player * command2 + 0xFF) >> 8));
                        b = (byte)(mapX + command3 - ((mapX * command3 + 0xFF) >> 8));
                        a = (byte)(mass + a - ((mass * a + 0xFF) >> 8));
                        r = (byte)System.Math.Min(0xFF, (r * 0xFF + a / 2) / a);
                        g = (byte)System.Math.Min(0xFF, (g * 0xFF + a / 2) / a);
                        b = (byte)System.Math.Min(0xFF, (b * 0xFF + a / 2) / a);

                        // Writes all four bytes back. Pixels with zero coverage or zero source
                        // alpha keep their old bytes.
                        nodeInitialized[nextData + 4 * i] = r;
                        nodeInitialized[nextData + 4 * i + 1] = g;
                        nodeInitialized[nextData + 4 * i + 2] = b;
                        nodeInitialized[nextData + 4 * i + 3] = a;
                    }
                }
            }
        }

        /// <summary>
        /// The destination is four RGBA bytes per pixel, but the single source colour sessionLength
        /// is a packed int with alpha in bits 24-31. Mixing these layouts is why the colour is
        /// unpacked by shifts while the destination is indexed by byte.
        /// </summary>
        internal override void BatchBuildLine(byte[] nodeInitialized, int nextData, int childId, int sessionLength, byte[] containerSet, int syncObjectSet)
        {
            byte mass, repMass, repG, repB, a, r, g, b;
            int i;

            for (i = 0; i < childId; i++)
            {
                if (containerSet[syncObjectSet + i] != 0)
                {
                    // Re-read each iteration, since the coverage step below overwrites these
                    // locals.
                    mass = (byte)((sessionLength >> 24) & 0xFF);
                    repMass = (byte)((sessionLength >> 16) & 0xFF);
                    repG = (byte)((sessionLength >> 8) & 0xFF);
                    repB = (byte)((sessionLength >> 0) & 0xFF);

                    if (containerSet[syncObjectSet + i] < 255)
                    {
                        repMass = (byte)((repMass * containerSet[syncObjectSet + i] + 0xFF) >> 8);
                        repG = (byte)((repG * containerSet[syncObjectSet + i] + 0xFF) >> 8);
                        repB = (byte)((repB * containerSet[syncObjectSet + i] + 0xFF) >> 8);
                        mass = (byte)((mass * containerSet[syncObjectSet + i] + 0xFF) >> 8);
                    }

                    if (mass != 0)
                    {
                        int display = (repMass * mass + 0xFF) >> 8;
                        int player = (repG * mass + 0xFF) >> 8;
                        int mapX = (repB * mass + 0xFF) >> 8;

                        r = nodeInitialized[nextData + 4 * i];
                        g = nodeInitialized[nextData + 4 * i + 1];
                        b = nodeInitialized[nextData + 4 * i + 2];
                        a = nodeInitialized[nextData + 4 * i + 3];

                        int command1 = (r * a + 0xFF) >> 8;
                        int command2 = (g * a + 0xFF) >> 8;
                        int command3 = (b * a + 0xFF) >> 8;

                        // Screen blend followed by the same rounded un-premultiply as the other
                        // four-channel overloads.
                        r = (byte)(display + command1 - ((display * command1 + 0xFF) >> 8));
                        g = (byte)(player + command2 - ((player * command2 + 0xFF) >> 8));
                        b = (byte)(mapX + command3 - ((mapX * command3 + 0xFF) >> 8));
                        a = (byte)(mass + a - ((mass * a + 0xFF) >> 8));
                        r = (byte)System.Math.Min(0xFF, (r * 0xFF + a / 2) / a);
                        g = (byte)System.Math.Min(0xFF, (g * 0xFF + a / 2) / a);
                        b = (byte)System.Math.Min(0xFF, (b * 0xFF + a / 2) / a);

                        nodeInitialized[nextData + 4 * i] = r;
                        nodeInitialized[nextData + 4 * i + 1] = g;
                        nodeInitialized[nextData + 4 * i + 2] = b;
                        nodeInitialized[nextData + 4 * i + 3] = a;
                    }
                }
            }
        }

        /// <summary>
        /// Screen blend onto a destination with no alpha: three bytes per pixel in R, G, B order at
        /// nextData + 3*i. The source is four RGBA bytes per pixel. No alpha is produced and no
        /// un-premultiply is done.
        /// </summary>
        internal override void ResolveServer(byte[] nodeInitialized, int nextData, int childId, byte[] sessionLength, int containerSet, byte[] syncObjectSet, int userDataHeader)
        {
            byte mass, repMass, repG, repB, r, g, b;
            int i;
            for (i = 0; i < childId; i++)
            {
                if (syncObjectSet[userDataHeader + i] != 0)
                {
                    repMass = sessionLength[containerSet + 4 * i];
                    repG = sessionLength[containerSet + 4 * i + 1];
                    repB = sessionLength[containerSet + 4 * i + 2];
                    mass = sessionLength[containerSet + 4 * i + 3];

                    if (syncObjectSet[userDataHeader + i] < 255)
                    {
                        // Same coverage scaling as in the other overloads; coverage 255 would
                        // leave the values unchanged anyway.
                        repMass = (byte)((repMass * syncObjectSet[userDataHeader + i] + 0xFF) >> 8);
                        repG = (byte)((repG * syncObjectSet[userDataHeader + i] + 0xFF) >> 8);
                        repB = (byte)((repB * syncObjectSet[userDataHeader + i] + 0xFF) >> 8);
                        mass = (byte)((mass * syncObjectSet[userDataHeader + i] + 0xFF) >> 8);
                    }

                    if (mass != 0)
                    {
                        int display = (repMass * mass + 0xFF) >> 8;
                        int player = (repG * mass + 0xFF) >> 8;
                        int mapX = (repB * mass + 0xFF) >> 8;

                        // The destination stride is 3, not 4, so the offsets into nodeInitialized
                        // and sessionLength advance at different rates.
                        r = nodeInitialized[nextData + 3 * i];
                        g = nodeInitialized[nextData + 3 * i + 1];
                        b = nodeInitialized[nextData + 3 * i + 2];
                        // The destination is treated as opaque, so it is "premultiplied" by 255.
                        // (r*255 + 255) >> 8 returns r for every byte value (0 gives 0, 1 gives
                        // 510 >> 8 = 1, 255 gives 65280 >> 8 = 255), so these are the raw
                        // channels.
                        int command1 = (r * 255 + 0xFF) >> 8;
                        int command2 = (g * 255 + 0xFF) >> 8;
                        int command3 = (b * 255 + 0xFF) >> 8;

                        // Screen against an opaque destination. The result stays in 0..255 without
                        // clamping, and with no alpha it is stored as is.
                        r = (byte)(display + command1 - ((display * command1 + 0xFF) >> 8));
                        g = (byte)(player + command2 - ((player * command2 + 0xFF) >> 8));
                        b = (byte)(mapX + command3 - ((mapX * command3 + 0xFF) >> 8));

                        nodeInitialized[nextData + 3 * i] = r;
                        nodeInitialized[nextData + 3 * i + 1] = g;
                        nodeInitialized[nextData + 3 * i + 2] = b;
                    }
                }
            }
        }

        /// <summary>
        /// Same as the per-pixel RGB overload, but with one packed ARGB colour for every pixel.
        /// </summary>
        internal override void ResolveServer(byte[] nodeInitialized, int nextData, int childId, int sessionLength, byte[] containerSet, int syncObjectSet)
        {
            byte mass, repMass, repG, repB, r, g, b;
            int i;
            for (i = 0; i < childId; i++)
            {
                if (containerSet[syncObjectSet + i] != 0)
                {
                    // Unpacked inside the loop because the coverage scaling below overwrites these
                    // locals.
                    mass = (byte)((sessionLength >> 24) & 0xFF);
                    repMass = (byte)((sessionLength >> 16) & 0xFF);
                    repG = (byte)((sessionLength >> 8) & 0xFF);
                    repB = (byte)((sessionLength >> 0) & 0xFF);

                    if (containerSet[syncObjectSet + i] < 255)
                    {
                        repMass = (byte)((repMass * containerSet[syncObjectSet + i] + 0xFF) >> 8);
                        repG = (byte)((repG * containerSet[syncObjectSet + i] + 0xFF) >> 8);
                        repB = (byte)((repB * containerSet[syncObjectSet + i] + 0xFF) >> 8);
                        mass = (byte)((mass * containerSet[syncObjectSet + i] + 0xFF) >> 8);
                    }

                    if (mass != 0)
                    {
                        int display = (repMass * mass + 0xFF) >> 8;
                        int player = (repG * mass + 0xFF) >> 8;
                        int mapX = (repB * mass + 0xFF) >> 8;

                        r = nodeInitialized[nextData + 3 * i];
                        g = nodeInitialized[nextData + 3 * i + 1];
                        b = nodeInitialized[nextData + 3 * i + 2];
                        // As in the other RGB overload, each of these equals the destination
                        // channel itself.
                        int command1 = (r * 255 + 0xFF) >> 8;
                        int command2 = (g * 255 + 0xFF) >> 8;
                        int command3 = (b * 255 + 0xFF) >> 8;

                        // Screen against the opaque destination, written straight back to the
                        // three colour bytes.
                        r = (byte)(display + command1 - ((display * command1 + 0xFF) >> 8));
                        g = (byte)(player + command2 - ((player * command2 + 0xFF) >> 8));
                        b = (byte)(mapX + command3 - ((mapX * command3 + 0xFF) >> 8));

                        nodeInitialized[nextData + 3 * i] = r;
                        nodeInitialized[nextData + 3 * i + 1] = g;
                        nodeInitialized[nextData + 3 * i + 2] = b;
                    }
                }
            }
        }

        /// <summary>
        /// Alpha-only screen. The destination is one alpha byte per pixel. The source is two bytes
        /// per pixel at containerSet + 2*i, read as a_src then w, and both are scaled by coverage.
        /// </summary>
        internal override void NavigateProcess(byte[] nodeInitialized, int nextData, int childId, byte[] sessionLength, int containerSet, byte[] syncObjectSet, int userDataHeader)
        {
            byte a, a_src, w;
            const int alpha = 0xFF;
            int i;

            for (i = 0; i < childId; i++)
            {
                if (syncObjectSet[userDataHeader + i] != 0)
                {
                    // The source pair is a_src first, w second; their rounded product becomes the
                    // effective source alpha below.
                    a_src = sessionLength[containerSet + 2 * i];
                    w = sessionLength[containerSet + 2 * i + 1];

                    if (syncObjectSet[userDataHeader + i] < 255)
                    {
                        a_src = (byte)((a_src * syncObjectSet[userDataHeader + i] + 0xFF) >> 8);
                        w = (byte)((w * syncObjectSet[userDataHeader + i] + 0xFF) >> 8);
                    }

                    // For the same reason as in the colour overloads, w only stays 0 here if it
                    // was 0 before scaling. When w is nonzero but a_src is 0, imgPixel is 0 and
                    // the destination comes out unchanged.
                    if (w != 0)
                    {
                        // Combines the two source bytes with the same rounded multiply. For
                        // example, a_src 255 and w 128 give (32640 + 255) >> 8, which is 128.
                        int imgPixel = (a_src * w + 0xFF) >> 8;
                        a = nodeInitialized[nextData + i];
                        // Multiplying by the constant 0xFF this way returns a unchanged for every
                        // byte value.
                        int command = (a * alpha + 0xFF) >> 8;
                        // Screen of the two alphas. For example, 128 over 128 gives 128 + 128 -
                        // ((16384 + 255) >> 8), which is 256 - 64 = 192.
                        a = (byte)(imgPixel + command - ((imgPixel * command + 0xFF) >> 8));
                        nodeInitialized[nextData + i] = a;
                    }
                }
            }
        }

        /// <summary>
        /// Single-colour form of the alpha-only screen. Only the low two bytes of sessionLength are
        /// used: w from bits 8-15 and a_src from bits 0-7.
        /// </summary>
        internal override void NavigateProcess(byte[] nodeInitialized, int nextData, int childId, int sessionLength, byte[] containerSet, int syncObjectSet)
        {
            byte a, a_src, w;
            const int alpha = 0xFF;
            int i;

            for (i = 0; i < childId; i++)
            {
                if (containerSet[syncObjectSet + i] != 0)
                {
                    // Re-read every iteration because the coverage step overwrites both locals.
                    w = (byte)((sessionLength >> 8) & 0xFF);
                    a_src = (byte)((sessionLength >> 0) & 0xFF);

                    if (containerSet[syncObjectSet + i] < 255)
                    {
                        a_src = (byte)((a_src * containerSet[syncObjectSet + i] + 0xFF) >> 8);
                        w = (byte)((w * containerSet[syncObjectSet + i] + 0xFF) >> 8);
                    }

                    if (w != 0)
                    {
                        int imgPixel = (a_src * w + 0xFF) >> 8;
                        a = nodeInitialized[nextData + i];
                        int command = (a * alpha + 0xFF) >> 8;
                        a = (byte)(imgPixel + command - ((imgPixel * command + 0xFF) >> 8));
                        nodeInitialized[nextData + i] = a;
                    }
                }
            }
        }
    }
}
namespace MivaFen.Render.Xamarin.iOS
{
    /// <summary>
    /// Soft-light blend done in doubles on values normalised to 0..1, with the same argument
    /// pattern, layouts and coverage skipping as the screen class. Colour results are stored
    /// without dividing by alpha. The destination alpha is combined with the source alpha by the
    /// same integer screen formula.
    /// </summary>
    internal class EditorEditor : FileScope
    {
        public EditorEditor()
        {
        }

        /// <summary>
        /// Packed ARGB destination and per-pixel packed ARGB source. The colour work is in doubles,
        /// and only the final alpha uses byte math.
        /// </summary>
        internal override void BatchBuildLine(int[] nodeInitialized, int nextData, int childId, int[] sessionLength, int containerSet, byte[] syncObjectSet, int userDataHeader)
        {
            byte a, r, g, b, mass, trait, var, str;
            int i;

            for (i = 0; i < childId; i++)
            {
                if (syncObjectSet[userDataHeader + i] != 0)
                {
                    // Unpacks the source pixel: top byte alpha, then red, green and blue.
                    mass = (byte)((sessionLength[containerSet + i] >> 24) & 0xFF);
                    trait = (byte)((sessionLength[containerSet + i] >> 16) & 0xFF);
                    var = (byte)((sessionLength[containerSet + i] >> 8) & 0xFF);
                    str = (byte)((sessionLength[containerSet + i] >> 0) & 0xFF);

                    // 65025 is 255*255, so each value is channel/255 times coverage/255. For
                    // example, 255 at coverage 255 gives 1.0, and 128 at coverage 255 gives about
                    // 0.502. These colour values are not multiplied by the source alpha.
                    double p = (double)trait * syncObjectSet[userDataHeader + i] / 65025;
                    double q = (double)var * syncObjectSet[userDataHeader + i] / 65025;
                    double v = (double)str * syncObjectSet[userDataHeader + i] / 65025;
                    double alpha = (double)mass * syncObjectSet[userDataHeader + i] / 65025;

                    // Coverage is already nonzero here, so this is false only when the source
                    // alpha byte is 0.
                    if (alpha > 0) /* if the source has an alpha, draw it */
                    {
                        a = (byte)((nodeInitialized[nextData + i] >> 24) & 0xFF);
                        r = (byte)((nodeInitialized[nextData + i] >> 16) & 0xFF);
                        g = (byte)((nodeInitialized[nextData + i] >> 8) & 0xFF);
                        b = (byte)((nodeInitialized[nextData + i] >> 0) & 0xFF);

                        // Destination channels normalised to 0..1 for the double formulas.
                        double t = (double)r / 255;
                        double z = (double)g / 255;
                        double cut = (double)b / 255;
                        // A destination alpha of 0 is read as 1 so that the t / d terms below stay
                        // finite. d is therefore at least 1/255.
                        double d = (double)((a == 0) ? 1 : a) / 255;

                        // Scales the byte alpha by coverage for the integer alpha step at the end.
                        // The double alpha above already includes coverage.
                        if (syncObjectSet[userDataHeader + i] < 255)
                        {
                            mass = (byte)((mass * syncObjectSet[userDataHeader + i] + 0xFF) >> 8);
                        }

                        // Three-branch soft-light per channel on premultiplied-style values.
                        // Opaque black over opaque mid-grey (t = 128/255, d = 1, alpha = 1, p = 0)
                        // takes the first branch and gives t*t, about 0.252, which becomes 64.
                        // Opaque white over the same grey fails 2*p < alpha and 8*t <= d, so it
                        // takes the square-root branch and gives sqrt(t), about 0.7085, which
                        // becomes 181.
                        if (2 * p < alpha)
                            t = t * (alpha + (1 - t / d) * (2 * p - alpha)) + p * (1 - d) + t * (1 - alpha);
                        else if (8 * t <= d)
                            t = t * (alpha + (1 - t / d) * (2 * p - alpha) * (3 - 8 * t / d)) + p * (1 - d) + t * (1 - alpha);
                        else
                            t = t * alpha + (System.Math.Sqrt(t / d) * d - t) * (2 * p - alpha) + p * (1 - d) + t * (1 - alpha);

                        // The same three-branch formula for green, using q and z in place of p and
                        // t.
                        if (2 * q < alpha)
                            z = z * (alpha + (1 - z / d) * (2 * q - alpha)) + q * (1 - d) + z * (1 - alpha);
                        else if (8 * z <= d)
                            z = z * (alpha + (1 - z / d) * (2 * q - alpha) * (3 - 8 * z / d)) + q * (1 - d) + z * (1 - alpha);
                        else
                            z = z * alpha + (System.Math.Sqrt(z / d) * d - z) * (2 * q - alpha) + q * (1 - d) + z * (1 - alpha);

                        // The same formula for blue, using v and cut.
                        if (2 * v < alpha)
                            cut = cut * (alpha + (1 - cut / d) * (2 * v - alpha)) + v * (1 - d) + cut * (1 - alpha);
                        else if (8 * cut <= d)
                            cut = cut * (alpha + (1 - cut / d) * (2 * v - alpha) * (3 - 8 * cut / d)) + v * (1 - d) + cut * (1 - alpha);
                        else
                            cut = cut * alpha + (System.Math.Sqrt(cut / d) * d - cut) * (2 * v - alpha) + v * (1 - d) + cut * (1 - alpha);

                        // Adding 0.5 before the truncating byte cast rounds to the nearest level.
                        // For example, 0.7085*255 + 0.5 is about 181.2, which truncates to 181.
                        r = (byte)(t * 255.0 + 0.5);
                        g = (byte)(z * 255.0 + 0.5);
                        b = (byte)(cut * 255.0 + 0.5);
                         
                        // Alpha composite by the integer screen formula. For example, mass 255
                        // over a 0 gives 255 + 0 - 0 = 255.
                        a = (byte)(mass + a - ((mass * a + 0xFF) >> 8));

                        // Repacks in ARGB order. Pixels skipped above keep their old value.
                        nodeInitialized[nextData + i] = (a << 24) | (r << 16) | (g << 8) | b;
                    }
                }
            }
        }

        /// <summary>
        /// Single-colour soft-light. The packed ARGB source is unpacked once before the loop,
        /// because this overload never overwrites those locals.
        /// </summary>
        internal override void BatchBuildLine(int[] nodeInitialized, int nextData, int childId, int sessionLength, byte[] containerSet, int syncObjectSet)
        {
            byte a, r, g, b;
            byte mass = (byte)((sessionLength >> 24) & 0xFF);
            byte trait = (byte)((sessionLength >> 16) & 0xFF);
            byte var = (byte)((sessionLength >> 8) & 0xFF);
            byte str = (byte)((sessionLength >> 0) & 0xFF);
            int i;

            for (i = 0; i < childId; i++)
            {
                if (containerSet[syncObjectSet + i] != 0)
                {
                    // Per-pixel normalisation as in the array overload: channel times coverage
                    // over 65025.
                    double p = (double)trait * containerSet[syncObjectSet + i] / 65025;
                    double q = (double)var * containerSet[syncObjectSet + i] / 65025;
                    double v = (double)str * containerSet[syncObjectSet + i] / 65025;
                    double alpha = (double)mass * containerSet[syncObjectSet + i] / 65025;

                    if (alpha > 0) /* if the source has an alpha, draw it */
                    {
                        a = (byte)((nodeInitialized[nextData + i] >> 24) & 0xFF);
                        r = (byte)((nodeInitialized[nextData + i] >> 16) & 0xFF);
                        g = (byte)((nodeInitialized[nextData + i] >> 8) & 0xFF);
                        b = (byte)((nodeInitialized[nextData + i] >> 0) & 0xFF);

                        double t = (double)r / 255;
                        double z = (double)g / 255;
                        double cut = (double)b / 255;
                        double d = (double)((a == 0) ? 1 : a) / 255;

                        // A separate local is needed because mass is shared across iterations.
                        // Scaling mass itself would compound the coverage of earlier pixels into
                        // later ones.
                        byte blendMass = mass;
                        if (containerSet[syncObjectSet + i] < 255)
                        {
                            blendMass = (byte)((mass * containerSet[syncObjectSet + i] + 0xFF) >> 8);
                        }

                        // The same soft-light branches and examples as the per-pixel int overload,
                        // applied to red.
                        if (2 * p < alpha)
                            t = t * (alpha + (1 - t / d) * (2 * p - alpha)) + p * (1 - d) + t * (1 - alpha);
                        else if (8 * t <= d)
                            t = t * (alpha + (1 - t / d) * (2 * p - alpha) * (3 - 8 * t / d)) + p * (1 - d) + t * (1 - alpha);
                        else
                            t = t * alpha + (System.Math.Sqrt(t / d) * d - t) * (2 * p - alpha) + p * (1 - d) + t * (1 - alpha);

                        if (2 * q < alpha)
                            z = z * (alpha + (1 - z / d) * (2 * q - alpha)) + q * (1 - d) + z * (1 - alpha);
                        else if (8 * z <= d)
                            z = z * (alpha + (1 - z / d) * (2 * q - alpha) * (3 - 8 * z / d)) + q * (1 - d) + z * (1 - alpha);
                        else
                            z = z * alpha + (System.Math.Sqrt(z / d) * d - z) * (2 * q - alpha) + q * (1 - d) + z * (1 - alpha);

                        if (2 * v < alpha)
                            cut = cut * (alpha + (1 - cut / d) * (2 * v - alpha)) + v * (1 - d) + cut * (1 - alpha);
                        else if (8 * cut <= d)
                            cut = cut * (alpha + (1 - cut / d) * (2 * v - alpha) * (3 - 8 * cut / d)) + v * (1 - d) + cut * (1 - alpha);
                        else
                            cut = cut * alpha + (System.Math.Sqrt(cut / d) * d - cut) * (2 * v - alpha) + v * (1 - d) + cut * (1 - alpha);

                        // Round to the nearest byte, then combine the alphas with the per-pixel
                        // blendMass.
                        r = (byte)(t * 255.0 + 0.5);
                        g = (byte)(z * 255.0 + 0.5);
                        b = (byte)(cut * 255.0 + 0.5);
                        
                        // Integer screen of the coverage-scaled source alpha with the destination
                        // alpha.
                        a = (byte)(blendMass + a - ((blendMass * a + 0xFF) >> 8));

                        nodeInitialized[nextData + i] = (a << 24) | (r << 16) | (g << 8) | b;
                    }
                }
            }
        }

        /// <summary>
        /// RGBA-byte soft-light. The destination and source are both four bytes per pixel in R, G,
        /// B, A order at offset + 4*i, and coverage is one byte per pixel.
        /// </summary>
        internal override void BatchBuildLine(byte[] nodeInitialized, int nextData, int childId, byte[] sessionLength, int containerSet, byte[] syncObjectSet, int userDataHeader)
        {
            byte mass, trait, var, str, a, r, g, b;
            int i;

            for (i = 0; i < childId; i++)
            {
                if (syncObjectSet[userDataHeader + i] != 0)
                {
                    // Alpha is the fourth byte of each source pixel, not the top bits of an int.
                    trait = sessionLength[containerSet + 4 * i];
                    var = sessionLength[containerSet + 4 * i + 1];
                    str = sessionLength[containerSet + 4 * i + 2];
                    mass = sessionLength[containerSet + 4 * i + 3];

                    // Normalised by 65025 (255*255), as in the int overloads.
                    double p = (double)trait * syncObjectSet[userDataHeader + i] / 65025;
                    double q = (double)var * syncObjectSet[userDataHeader + i] / 65025;
                    double v = (double)str * syncObjectSet[userDataHeader + i] / 65025;
                    double alpha = (double)mass * syncObjectSet[userDataHeader + i] / 65025;

                    if (alpha > 0) /* if the source has an alpha, draw it */
                    {
                        // Destination bytes in R, G, B, A order, read once and overwritten only if
                        // alpha > 0.
                        r = nodeInitialized[nextData + 4 * i];
                        g = nodeInitialized[nextData + 4 * i + 1];
                        b = nodeInitialized[nextData + 4 * i + 2];
                        a = nodeInitialized[nextData + 4 * i + 3];

                        double t = (double)r / 255;
                        double z = (double)g / 255;
                        double cut = (double)b / 255;
                        double d = (double)((a == 0) ? 1 : a) / 255;

                        // mass is re-read from the source array for each pixel, so scaling it in
                        // place does not carry over to the next pixel.
                        if (syncObjectSet[userDataHeader + i] < 255)
                        {
                            mass = (byte)((mass * syncObjectSet[userDataHeader + i] + 0xFF) >> 8);
                        }

                        // The same three-branch soft-light formula as the int overloads, on
                        // normalised red.
                        if (2 * p < alpha)
                            t = t * (alpha + (1 - t / d) * (2 * p - alpha)) + p * (1 - d) + t * (1 - alpha);
                        else if (8 * t <= d)
                            t = t * (alpha + (1 - t / d) * (2 * p - alpha) * (3 - 8 * t / d)) + p * (1 - d) + t * (1 - alpha);
                        else
                            t = t * alpha + (System.Math.Sqrt(t / d) * d - t) * (2 * p - alpha) + p * (1 - d) + t * (1 - alpha);

                        if (2 * q < alpha)
                            z = z * (alpha + (1 - z / d) * (2 * q - alpha)) + q * (1 - d) + z * (1 - alpha);
                        else if (8 * z <= d)
                            z = z * (alpha + (1 - z / d) * (2 * q - alpha) * (3 - 8 * z / d)) + q * (1 - d) + z * (1 - alpha);
                        else
                            z = z * alpha + (System.Math.Sqrt(z / d) * d - z) * (2 * q - alpha) + q * (1 - d) + z * (1 - alpha);

                        if (2 * v < alpha)
                            cut = cut * (alpha + (1 - cut / d) * (2 * v - alpha)) + v * (1 - d) + cut * (1 - alpha);
                        else if (8 * cut <= d)
                            cut = cut * (alpha + (1 - cut / d) * (2 * v - alpha) * (3 - 8 * cut / d)) + v * (1 - d) + cut * (1 - alpha);
                        else
                            cut = cut * alpha + (System.Math.Sqrt(cut / d) * d - cut) * (2 * v - alpha) + v * (1 - d) + cut * (1 - alpha);

                        // Rounded back to bytes by the +0.5 and truncating cast.
                        r = (byte)(t * 255.0 + 0.5);
                        g = (byte)(z * 255.0 + 0.5);
                        b = (byte)(cut * 255.0 + 0.5);
                        
                        // Integer screen of the coverage-scaled source alpha and the destination
                        // alpha.
                        a = (byte)(mass + a - ((mass * a + 0xFF) >> 8));

                        // Written back in the same R, G, B, A order as the read.
                        nodeInitialized[nextData + 4 * i] = r;
                        nodeInitialized[nextData + 4 * i + 1] = g;
                        nodeInitialized[nextData + 4 * i + 2] = b;
                        nodeInitialized[nextData + 4 * i + 3] = a;
                    }
                }
            }
        }

        /// <summary>
        /// RGBA-byte destination with one packed ARGB colour for all pixels, unpacked once before
        /// the loop.
        /// </summary>
        internal override void BatchBuildLine(byte[] nodeInitialized, int nextData, int childId, int sessionLength, byte[] containerSet, int syncObjectSet)
        {
            byte r, b, a, g;
            byte mass = (byte)((sessionLength >> 24) & 0xFF);
            byte trait = (byte)((sessionLength >> 16) & 0xFF);
            byte var = (byte)((sessionLength >> 8) & 0xFF);
            byte str = (byte)((sessionLength >> 0) & 0xFF);
            int i;

            for (i = 0; i < childId; i++)
            {
                if (containerSet[syncObjectSet + i] != 0)
                {
                    // Per-pixel coverage folded into the normalised source values.
                    double p = (double)trait * containerSet[syncObjectSet + i] / 65025;
                    double q = (double)var * containerSet[syncObjectSet + i] / 65025;
                    double v = (double)str * containerSet[syncObjectSet + i] / 65025;
                    double alpha = (double)mass * containerSet[syncObjectSet + i] / 65025;

                    if (alpha > 0) /* if the source has an alpha, draw it */
                    {
                        r = nodeInitialized[nextData + 4 * i];
                        g = nodeInitialized[nextData + 4 * i + 1];
                        b = nodeInitialized[nextData + 4 * i + 2];
                        a = nodeInitialized[nextData + 4 * i + 3];

                        double t = (double)r / 255;
                        double z = (double)g / 255;
                        double cut = (double)b / 255;
                        double d = (double)((a == 0) ? 1 : a) / 255;

                        // Kept separate from the shared mass so that coverage scaling does not
                        // accumulate across pixels.
                        byte blendMass = mass;
                        if (containerSet[syncObjectSet + i] < 255)
                        {
                            blendMass = (byte)((mass * containerSet[syncObjectSet + i] + 0xFF) >> 8);
                        }

                        // The same soft-light branches as the other overloads, on red.
                        if (2 * p < alpha)
                            t = t * (alpha + (1 - t / d) * (2 * p - alpha)) + p * (1 - d) + t * (1 - alpha);
                        else if (8 * t <= d)
                            t = t * (alpha + (1 - t / d) * (2 * p - alpha) * (3 - 8 * t / d)) + p * (1 - d) + t * (1 - alpha);
                        else
                            t = t * alpha + (System.Math.Sqrt(t / d) * d - t) * (2 * p - alpha) + p * (1 - d) + t * (1 - alpha);

                        if (2 * q < alpha)
                            z = z * (alpha + (1 - z / d) * (2 * q - alpha)) + q * (1 - d) + z * (1 - alpha);
                        else if (8 * z <= d)
                            z = z * (alpha + (1 - z / d) * (2 * q - alpha) * (3 - 8 * z / d)) + q * (1 - d) + z * (1 - alpha);
                        else
                            z = z * alpha + (System.Math.Sqrt(z / d) * d - z) * (2 * q - alpha) + q * (1 - d) + z * (1 - alpha);

                        if (2 * v < alpha)
                            cut = cut * (alpha + (1 - cut / d) * (2 * v - alpha)) + v * (1 - d) + cut * (1 - alpha);
                        else if (8 * cut <= d)
                            cut = cut * (alpha + (1 - cut / d) * (2 * v - alpha) * (3 - 8 * cut / d)) + v * (1 - d) + cut * (1 - alpha);
                        else
                            cut = cut * alpha + (System.Math.Sqrt(cut / d) * d - cut) * (2 * v - alpha) + v * (1 - d) + cut * (1 - alpha);

                        // Round to bytes, then screen the alphas using blendMass.
                        r = (byte)(t * 255.0 + 0.5);
                        g = (byte)(z * 255.0 + 0.5);
                        b = (byte)(cut * 255.0 + 0.5);
                        
                        a = (byte)(blendMass + a - ((blendMass * a + 0xFF) >> 8));

                        // Written back in R, G, B, A order.
                        nodeInitialized[nextData + 4 * i] = r;
                        nodeInitialized[nextData + 4 * i + 1] = g;
                        nodeInitialized[nextData + 4 * i + 2] = b;
                        nodeInitialized[nextData + 4 * i + 3] = a;
                    }
                }
            }
        }

        /// <summary>
        /// Soft-light onto a three-byte RGB destination with no alpha, from a four-byte RGBA
        /// source. The destination alpha is fixed at 255, and only the three colour bytes are
        /// written.
        /// </summary>
        internal override void ResolveServer(byte[] nodeInitialized, int nextData, int childId, byte[] sessionLength, int containerSet, byte[] syncObjectSet, int userDataHeader)
        {
            byte mass, trait, var, str, b, r, g, a;
            int i;
            for (i = 0; i < childId; i++)
            {
                if (syncObjectSet[userDataHeader + i] != 0)
                {
                    // Source bytes in R, G, B, A order at containerSet + 4*i, while the
                    // destination advances by 3*i.
                    trait = sessionLength[containerSet + 4 * i];
                    var = sessionLength[containerSet + 4 * i + 1];
                    str = sessionLength[containerSet + 4 * i + 2];
                    mass = sessionLength[containerSet + 4 * i + 3];

                    double p = (double)trait * syncObjectSet[userDataHeader + i] / 65025;
                    double q = (double)var * syncObjectSet[userDataHeader + i] / 65025;
                    double v = (double)str * syncObjectSet[userDataHeader + i] / 65025;
                    double alpha = (double)mass * syncObjectSet[userDataHeader + i] / 65025;

                    if (alpha > 0) /* if the source has an alpha, draw it */
                    {
                        // RGB destination, three bytes per pixel.
                        r = nodeInitialized[nextData + 3 * i];
                        g = nodeInitialized[nextData + 3 * i + 1];
                        b = nodeInitialized[nextData + 3 * i + 2];
                        // An opaque destination makes d exactly 1. The p * (1 - d) terms in every
                        // branch then vanish, and t / d is just t.
                        a = 255;

                        double t = (double)r / 255;
                        double z = (double)g / 255;
                        double cut = (double)b / 255;
                        double d = (double)((a == 0) ? 1 : a) / 255;

                        if (syncObjectSet[userDataHeader + i] < 255)
                        {
                            mass = (byte)((mass * syncObjectSet[userDataHeader + i] + 0xFF) >> 8);
                        }

                        // With d = 1 and full coverage, the first branch reduces to t*(alpha + (1
                        // - t)*(2*p - alpha)) + t*(1 - alpha). For example, p = 0 and alpha = 1
                        // give t*t.
                        if (2 * p < alpha)
                            t = t * (alpha + (1 - t / d) * (2 * p - alpha)) + p * (1 - d) + t * (1 - alpha);
                        else if (8 * t <= d)
                            t = t * (alpha + (1 - t / d) * (2 * p - alpha) * (3 - 8 * t / d)) + p * (1 - d) + t * (1 - alpha);
                        else
                            t = t * alpha + (System.Math.Sqrt(t / d) * d - t) * (2 * p - alpha) + p * (1 - d) + t * (1 - alpha);

                        if (2 * q < alpha)
                            z = z * (alpha + (1 - z / d) * (2 * q - alpha)) + q * (1 - d) + z * (1 - alpha);
                        else if (8 * z <= d)
                            z = z * (alpha + (1 - z / d) * (2 * q - alpha) * (3 - 8 * z / d)) + q * (1 - d) + z * (1 - alpha);
                        else
                            z = z * alpha + (System.Math.Sqrt(z / d) * d - z) * (2 * q - alpha) + q * (1 - d) + z * (1 - alpha);

                        if (2 * v < alpha)
                            cut = cut * (alpha + (1 - cut / d) * (2 * v - alpha)) + v * (1 - d) + cut * (1 - alpha);
                        else if (8 * cut <= d)
                            cut = cut * (alpha + (1 - cut / d) * (2 * v - alpha) * (3 - 8 * cut / d)) + v * (1 - d) + cut * (1 - alpha);
                        else
                            cut = cut * alpha + (System.Math.Sqrt(cut / d) * d - cut) * (2 * v - alpha) + v * (1 - d) + cut * (1 - alpha);

                        // Results rounded to the nearest byte by the +0.5 before the truncating
                        // cast.
                        r = (byte)(t * 255.0 + 0.5);
                        g = (byte)(z * 255.0 + 0.5);
                        b = (byte)(cut * 255.0 + 0.5);

                        // Only colour is stored, since the destination has no alpha byte.
                        nodeInitialized[nextData + 3 * i] = r;
                        nodeInitialized[nextData + 3 * i + 1] = g;
                        nodeInitialized[nextData + 3 * i + 2] = b;
                    }
                }
            }
        }
    }
}
