/*
 * Composites source pixels onto a destination buffer in place, weighting each pixel by a coverage
 * byte. Each method walks currentCategory pixels from the given start offsets. For each pixel it
 * scales the source by coverage, premultiplies the color by alpha, and merges it with the
 * destination as a + b − a·b/255 per channel. Overloads take either a per-pixel source array or
 * one packed ARGB int. Destinations are packed ARGB ints, four bytes R,G,B,A, three bytes R,G,B,
 * or one byte fed by a two-byte value/alpha source. Products use (x·y + 255) >> 8 as an integer
 * approximation of x·y/255.
 */
namespace MivaFen.Render.Xamarin.Mac
{
    /// <summary>
    /// Holds no fields; every method reads and writes only the arrays and offsets it is given.
    /// </summary>
    internal class AssemblyTable : StubLoader
    {
        #region Constructors

        public AssemblyTable()
        {
        }

        #endregion

        #region Methods

        /// <summary>
        /// Blends a packed-int source onto a packed-int destination. addressInstance/queryHeader is
        /// the destination and its start, urlHandle/lockHeader the source, parentManager/logHandle
        /// the coverage bytes, and currentCategory the pixel count. Every index from each start up
        /// to start + count − 1 must lie in its array; otherwise an IndexOutOfRangeException stops
        /// the loop with earlier pixels already written.
        /// </summary>
        internal override void GeneratePlugin(int[] addressInstance, int queryHeader, int currentCategory, int[] urlHandle, int lockHeader, byte[] parentManager, int logHandle)
        {
            // Pixels are handled in increasing order; a count of zero or less writes nothing.
            for (int i = 0; i < currentCategory; i++)
            {
                // Coverage 0 leaves the destination pixel untouched.
                if (parentManager[logHandle + i] != 0)
                {
                    // Alpha sits in the top byte, then red, green and blue; masking after the
                    // shift drops the sign extension that a negative int (alpha 128 or more)
                    // brings.
                    byte sa = (byte)(urlHandle[lockHeader + i] >> 24 & 0xFF);
                    byte sr = (byte)(urlHandle[lockHeader + i] >> 16 & 0xFF);
                    byte sg = (byte)(urlHandle[lockHeader + i] >> 8 & 0xFF);
                    byte sb = (byte)(urlHandle[lockHeader + i] & 0xFF);

                    // This check is only a shortcut: (x·255 + 255) >> 8 returns x for any byte, so
                    // scaling at coverage 255 would change nothing.
                    if (parentManager[logHandle + i] < 255)
                    {
                        // Scales every channel, alpha included, by coverage; e.g. sr 200 with
                        // coverage 128 gives (25600 + 255) >> 8 = 100.
                        sr = (byte)((sr * parentManager[logHandle + i] + 255) >> 8);
                        sg = (byte)((sg * parentManager[logHandle + i] + 255) >> 8);
                        sb = (byte)((sb * parentManager[logHandle + i] + 255) >> 8);
                        sa = (byte)((sa * parentManager[logHandle + i] + 255) >> 8);
                    }

                    // Since x·c + 255 ≥ 256 whenever both are at least 1, the scaled alpha is 0
                    // only when the source alpha already was, so a fully transparent source writes
                    // nothing.
                    if (sa != 0)
                    {
                        // Premultiplies the source color by its alpha.
                        byte saa = (byte)((sr * sa + 255) >> 8);
                        byte sag = (byte)((sg * sa + 255) >> 8);
                        byte sab = (byte)((sb * sa + 255) >> 8);

                        // Here dra is the destination alpha, and dra2, dga and dba are the
                        // destination channels premultiplied by it.
                        byte dra = (byte)(addressInstance[queryHeader + i] >> 24 & 0xFF);
                        byte dr = (byte)(addressInstance[queryHeader + i] >> 16 & 0xFF);
                        byte dg = (byte)(addressInstance[queryHeader + i] >> 8 & 0xFF);
                        byte db = (byte)(addressInstance[queryHeader + i] & 0xFF);

                        byte dra2 = (byte)((dr * dra + 255) >> 8);
                        byte dga = (byte)((dg * dra + 255) >> 8);
                        byte dba = (byte)((db * dra + 255) >> 8);

                        // Merges as a + b − a·b/255. For example, 128 and 128 give 256 − ((16384 +
                        // 255) >> 8) = 192, and 255 merged with any byte gives 255. Alpha follows
                        // the same rule, applied to the unpremultiplied alphas.
                        dr = (byte)(saa + dra2 - ((saa * dra2 + 255) >> 8));
                        dg = (byte)(sag + dga - ((sag * dga + 255) >> 8));
                        db = (byte)(sab + dba - ((sab * dba + 255) >> 8));
                        dra = (byte)(sa + dra - ((sa * dra + 255) >> 8));

                        // The merged channels are packed back as they are; 255 << 24 reaches the
                        // sign bit, so pixels with alpha 128 or more are stored as negative ints.
                        addressInstance[queryHeader + i] = (dra << 24) + (dr << 16) + (dg << 8) + db;
                    }
                }
            }
        }

        /// <summary>
        /// Same blend, with one packed ARGB color (urlHandle) used for every pixel;
        /// lockHeader/parentManager now hold the coverage bytes.
        /// </summary>
        internal override void GeneratePlugin(int[] addressInstance, int queryHeader, int currentCategory, int urlHandle, byte[] lockHeader, int parentManager)
        {
            for (int i = 0; i < currentCategory; i++)
            {
                if (lockHeader[parentManager + i] != 0)
                {
                    // The color is unpacked inside the loop so each pixel starts from the unscaled
                    // color, since the coverage step overwrites these locals.
                    byte sa = (byte)(urlHandle >> 24 & 0xFF);
                    byte sr = (byte)(urlHandle >> 16 & 0xFF);
                    byte sg = (byte)(urlHandle >> 8 & 0xFF);
                    byte sb = (byte)(urlHandle & 0xFF);

                    if (lockHeader[parentManager + i] < 255)
                    {
                        sr = (byte)((sr * lockHeader[parentManager + i] + 255) >> 8);
                        sg = (byte)((sg * lockHeader[parentManager + i] + 255) >> 8);
                        sb = (byte)((sb * lockHeader[parentManager + i] + 255) >> 8);
                        sa = (byte)((sa * lockHeader[parentManager + i] + 255) >> 8);
                    }

                    if (sa != 0)
                    {
                        byte saa = (byte)((sr * sa + 255) >> 8);
                        byte sag = (byte)((sg * sa + 255) >> 8);
                        byte sab = (byte)((sb * sa + 255) >> 8);

                        byte dra = (byte)(addressInstance[queryHeader + i] >> 24 & 0xFF);
                        byte dr = (byte)(addressInstance[queryHeader + i] >> 16 & 0xFF);
                        byte dg = (byte)(addressInstance[queryHeader + i] >> 8 & 0xFF);
                        byte db = (byte)(addressInstance[queryHeader + i] & 0xFF);

                        byte dra2 = (byte)((dr * dra + 255) >> 8);
                        byte dga = (byte)((dg * dra + 255) >> 8);
                        byte dba = (byte)((db * dra + 255) >> 8);

                        dr = (byte)(saa + dra2 - ((saa * dra2 + 255) >> 8));
                        dg = (byte)(sag + dga - ((sag * dga + 255) >> 8));
                        db = (byte)(sab + dba - ((sab * dba + 255) >> 8));
                        dra = (byte)(sa + dra - ((sa * dra + 255) >> 8));

                        addressInstance[queryHeader + i] = (dra << 24) + (dr << 16) + (dg << 8) + db;
                    }
                }
            }
        }

        /// <summary>
        /// Four-byte source and destination. Pixel i starts at offset + 4i (i &lt;&lt; 2) with
        /// bytes R, G, B, A, unlike the ARGB order of the packed ints.
        /// </summary>
        internal override void GeneratePlugin(byte[] addressInstance, int queryHeader, int currentCategory, byte[] urlHandle, int lockHeader, byte[] parentManager, int logHandle)
        {
            for (int i = 0; i < currentCategory; i++)
            {
                if (parentManager[logHandle + i] != 0)
                {
                    byte sr = urlHandle[lockHeader + (i << 2)];
                    byte sg = urlHandle[lockHeader + (i << 2) + 1];
                    byte sb = urlHandle[lockHeader + (i << 2) + 2];
                    byte sa = urlHandle[lockHeader + (i << 2) + 3];

                    if (parentManager[logHandle + i] < 255)
                    {
                        sr = (byte)((sr * parentManager[logHandle + i] + 255) >> 8);
                        sg = (byte)((sg * parentManager[logHandle + i] + 255) >> 8);
                        sb = (byte)((sb * parentManager[logHandle + i] + 255) >> 8);
                        sa = (byte)((sa * parentManager[logHandle + i] + 255) >> 8);
                    }

                    if (sa != 0)
                    {
                        byte saa = (byte)((sr * sa + 255) >> 8);
                        byte sag = (byte)((sg * sa + 255) >> 8);
                        byte sab = (byte)((sb * sa + 255) >> 8);

                        // Here da is the destination alpha; dra, dga and dba below are the
                        // destination channels premultiplied by it.
                        byte dr = addressInstance[queryHeader + (i << 2)];
                        byte dg = addressInstance[queryHeader + (i << 2) + 1];
                        byte db = addressInstance[queryHeader + (i << 2) + 2];
                        byte da = addressInstance[queryHeader + (i << 2) + 3];

                        byte dra = (byte)((dr * da + 255) >> 8);
                        byte dga = (byte)((dg * da + 255) >> 8);
                        byte dba = (byte)((db * da + 255) >> 8);

                        dr = (byte)(saa + dra - ((saa * dra + 255) >> 8));
                        dg = (byte)(sag + dga - ((sag * dga + 255) >> 8));
                        db = (byte)(sab + dba - ((sab * dba + 255) >> 8));
                        da = (byte)(sa + da - ((sa * da + 255) >> 8));

                        // All four bytes are written back, with alpha last at +3.
                        addressInstance[queryHeader + (i << 2)] = dr;
                        addressInstance[queryHeader + (i << 2) + 1] = dg;
                        addressInstance[queryHeader + (i << 2) + 2] = db;
                        addressInstance[queryHeader + (i << 2) + 3] = da;
                    }
                }
            }
        }

        /// <summary>
        /// Blends a constant packed ARGB color onto four-byte R,G,B,A pixels. The int is still read
        /// alpha-high, but the result bytes are written in RGBA order.
        /// </summary>
        internal override void GeneratePlugin(byte[] addressInstance, int queryHeader, int currentCategory, int urlHandle, byte[] lockHeader, int parentManager)
        {
            for (int i = 0; i < currentCategory; i++)
            {
                if (lockHeader[parentManager + i] != 0)
                {
                    byte sa = (byte)(urlHandle >> 24 & 0xFF);
                    byte sr = (byte)(urlHandle >> 16 & 0xFF);
                    byte sg = (byte)(urlHandle >> 8 & 0xFF);
                    byte sb = (byte)(urlHandle & 0xFF);

                    if (lockHeader[parentManager + i] < 255)
                    {
                        sr = (byte)((sr * lockHeader[parentManager + i] + 255) >> 8);
                        sg = (byte)((sg * lockHeader[parentManager + i] + 255) >> 8);
                        sb = (byte)((sb * lockHeader[parentManager + i] + 255) >> 8);
                        sa = (byte)((sa * lockHeader[parentManager + i] + 255) >> 8);
                    }

                    if (sa != 0)
                    {
                        byte saa = (byte)((sr * sa + 255) >> 8);
                        byte sag = (byte)((sg * sa + 255) >> 8);
                        byte sab = (byte)((sb * sa + 255) >> 8);

                        byte dr = addressInstance[queryHeader + (i << 2)];
                        byte dg = addressInstance[queryHeader + (i << 2) + 1];
                        byte db = addressInstance[queryHeader + (i << 2) + 2];
                        byte da = addressInstance[queryHeader + (i << 2) + 3];

                        byte dra = (byte)((dr * da + 255) >> 8);
                        byte dga = (byte)((dg * da + 255) >> 8);
                        byte dba = (byte)((db * da + 255) >> 8);

                        dr = (byte)(saa + dra - ((saa * dra + 255) >> 8));
                        dg = (byte)(sag + dga - ((sag * dga + 255) >> 8));
                        db = (byte)(sab + dba - ((sab * dba + 255) >> 8));
                        da = (byte)(sa + da - ((sa * da + 255) >> 8));

                        addressInstance[queryHeader + (i << 2)] = dr;
                        addressInstance[queryHeader + (i << 2) + 1] = dg;
                        addressInstance[queryHeader + (i << 2) + 2] = db;
                        addressInstance[queryHeader + (i << 2) + 3] = da;
                    }
                }
            }
        }

        /// <summary>
        /// Blends a four-byte R,G,B,A source onto a three-byte R,G,B destination at offset + 3i.
        /// The destination has no alpha byte, so only color is written.
        /// </summary>
        internal override void JoinPlugin(byte[] addressInstance, int queryHeader, int currentCategory, byte[] urlHandle, int lockHeader, byte[] parentManager, int logHandle)
        {
            // Destination alpha is fixed at opaque. With 255 the premultiply step returns each
            // channel unchanged, e.g. (100·255 + 255) >> 8 = 100.
            byte da = 0xFF;

            for (int i = 0; i < currentCategory; i++)
            {
                if (parentManager[logHandle + i] != 0)
                {
                    byte sr = urlHandle[lockHeader + (i << 2)];
                    byte sg = urlHandle[lockHeader + (i << 2) + 1];
                    byte sb = urlHandle[lockHeader + (i << 2) + 2];
                    byte sa = urlHandle[lockHeader + (i << 2) + 3];

                    if (parentManager[logHandle + i] < 255)
                    {
                        sr = (byte)((sr * parentManager[logHandle + i] + 255) >> 8);
                        sg = (byte)((sg * parentManager[logHandle + i] + 255) >> 8);
                        sb = (byte)((sb * parentManager[logHandle + i] + 255) >> 8);
                        sa = (byte)((sa * parentManager[logHandle + i] + 255) >> 8);
                    }

                    // Source alpha still gates the write and premultiplies the color, even though
                    // no alpha is stored.
                    if (sa != 0)
                    {
                        byte saa = (byte)((sr * sa + 255) >> 8);
                        byte sag = (byte)((sg * sa + 255) >> 8);
                        byte sab = (byte)((sb * sa + 255) >> 8);

                        // The stride is 3 (i * 3), so each destination pixel spans exactly three
                        // bytes.
                        byte dr = addressInstance[queryHeader + (i * 3)];
                        byte dg = addressInstance[queryHeader + (i * 3) + 1];
                        byte db = addressInstance[queryHeader + (i * 3) + 2];

                        byte dra = (byte)((dr * da + 255) >> 8);
                        byte dga = (byte)((dg * da + 255) >> 8);
                        byte dba = (byte)((db * da + 255) >> 8);

                        dr = (byte)(saa + dra - ((saa * dra + 255) >> 8));
                        dg = (byte)(sag + dga - ((sag * dga + 255) >> 8));
                        db = (byte)(sab + dba - ((sab * dba + 255) >> 8));

                        addressInstance[queryHeader + (i * 3)] = dr;
                        addressInstance[queryHeader + (i * 3) + 1] = dg;
                        addressInstance[queryHeader + (i * 3) + 2] = db;
                    }
                }
            }
        }

        /// <summary>
        /// Blends a constant packed ARGB color onto three-byte R,G,B pixels, with coverage read
        /// from lockHeader at parentManager.
        /// </summary>
        internal override void JoinPlugin(byte[] addressInstance, int queryHeader, int currentCategory, int urlHandle, byte[] lockHeader, int parentManager)
        {
            byte da = 0xFF;

            for (int i = 0; i < currentCategory; i++)
            {
                if (lockHeader[parentManager + i] != 0)
                {
                    byte sa = (byte)(urlHandle >> 24 & 0xFF);
                    byte sr = (byte)(urlHandle >> 16 & 0xFF);
                    byte sg = (byte)(urlHandle >> 8 & 0xFF);
                    byte sb = (byte)(urlHandle & 0xFF);

                    if (lockHeader[parentManager + i] < 255)
                    {
                        sr = (byte)((sr * lockHeader[parentManager + i] + 255) >> 8);
                        sg = (byte)((sg * lockHeader[parentManager + i] + 255) >> 8);
                        sb = (byte)((sb * lockHeader[parentManager + i] + 255) >> 8);
                        sa = (byte)((sa * lockHeader[parentManager + i] + 255) >> 8);
                    }

                    if (sa != 0)
                    {
                        byte saa = (byte)((sr * sa + 255) >> 8);
                        byte sag = (byte)((sg * sa + 255) >> 8);
                        byte sab = (byte)((sb * sa + 255) >> 8);

                        byte dr = addressInstance[queryHeader + (i * 3)];
                        byte dg = addressInstance[queryHeader + (i * 3) + 1];
                        byte db = addressInstance[queryHeader + (i * 3) + 2];

                        byte dra = (byte)((dr * da + 255) >> 8);
                        byte dga = (byte)((dg * da + 255) >> 8);
                        byte dba = (byte)((db * da + 255) >> 8);

                        dr = (byte)(saa + dra - ((saa * dra + 255) >> 8));
                        dg = (byte)(sag + dga - ((sag * dga + 255) >> 8));
                        db = (byte)(sab + dba - ((sab * dba + 255) >> 8));

                        addressInstance[queryHeader + (i * 3)] = dr;
                        addressInstance[queryHeader + (i * 3) + 1] = dg;
                        addressInstance[queryHeader + (i * 3) + 2] = db;
                    }
                }
            }
        }

        /// <summary>
        /// One-channel blend: the source has two bytes per pixel at offset + 2i, value then alpha,
        /// and the destination has one byte per pixel.
        /// </summary>
        internal override void DetachQueue(byte[] addressInstance, int queryHeader, int currentCategory, byte[] urlHandle, int lockHeader, byte[] parentManager, int logHandle)
        {
            byte da = 0xFF;

            for (int i = 0; i < currentCategory; i++)
            {
                if (parentManager[logHandle + i] != 0)
                {
                    byte sr = urlHandle[lockHeader + (i << 1)];
                    byte sa = urlHandle[lockHeader + (i << 1) + 1];

                    if (parentManager[logHandle + i] < 255)
                    {
                        sr = (byte)((sr * parentManager[logHandle + i] + 255) >> 8);
                        sa = (byte)((sa * parentManager[logHandle + i] + 255) >> 8);
                    }

                    if (sa != 0)
                    {
                        // Here dr is the source value premultiplied by the source alpha.
                        byte dr = (byte)((sr * sa + 255) >> 8);

                        byte d = addressInstance[queryHeader + i];
                        // With da fixed at 255 this leaves d as it is, so the stored byte is dr +
                        // d − dr·d/255.
                        byte dra = (byte)((d * da + 255) >> 8);
                        d = (byte)(dr + dra - ((dr * dra + 255) >> 8));

                        addressInstance[queryHeader + i] = d;
                    }
                }
            }
        }

        /// <summary>
        /// Uses a constant two-channel source: alpha sits in bits 8–15 of urlHandle and the value
        /// in its low byte; higher bits are ignored.
        /// </summary>
        internal override void DetachQueue(byte[] addressInstance, int queryHeader, int currentCategory, int urlHandle, byte[] lockHeader, int parentManager)
        {
            byte da = 0xFF;

            for (int i = 0; i < currentCategory; i++)
            {
                if (lockHeader[parentManager + i] != 0)
                {
                    byte sa = (byte)(urlHandle >> 8 & 0xFF);
                    byte sr = (byte)(urlHandle & 0xFF);

                    if (lockHeader[parentManager + i] < 255)
                    {
                        sr = (byte)((sr * lockHeader[parentManager + i] + 255) >> 8);
                        sa = (byte)((sa * lockHeader[parentManager + i] + 255) >> 8);
                    }

                    if (sa != 0)
                    {
                        byte dr = (byte)((sr * sa + 255) >> 8);

                        byte d = addressInstance[queryHeader + i];
                        byte dra = (byte)((d * da + 255) >> 8);
                        // For example, dr 64 onto d 128 gives 192 − ((8192 + 255) >> 8) = 192 − 32
                        // = 160.
                        d = (byte)(dr + dra - ((dr * dra + 255) >> 8));

                        addressInstance[queryHeader + i] = d;
                    }
                }
            }
        }

        #endregion
    }
}
