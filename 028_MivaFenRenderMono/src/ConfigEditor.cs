/*
 * Combines a source layer into a destination buffer in place, pixel by pixel, with an
 * exclusion-style formula weighted by both alphas. It handles 8-bit ARGB pixels packed into ints
 * or stored as four consecutive bytes. Every overload walks a count of pixels from given start
 * offsets: two read one source pixel per index, and two apply one packed colour to every index. A
 * per-pixel mask byte gates the source: 0 skips the pixel, and values below 255 scale all four
 * source channels before mixing. Pixels whose masked source alpha ends at 0 keep their old value.
 */
#region Using directives
#endregion
namespace MivaFen.Render.Mono
{
    /// <summary>
    /// Exclusion blend mode algorithm.
    /// </summary>
    internal class ConfigEditor : VectorEditor
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ConfigEditor"/> class.
        /// </summary>
        public ConfigEditor()
            : base()
        { }

        /// <summary>
        /// Blends sessionSet packed pixels from managerHeader, starting at previousSession, onto
        /// wrapper, starting at pathEnabled, with the mask at previousVersion[urlList + i]. Each
        /// int holds alpha in bits 24-31, then the bytes read into the R, G and B locals in bits
        /// 16-23, 8-15 and 0-7. No bounds are checked here, so each offset plus sessionSet must
        /// stay inside its array or the indexing throws.
        /// </summary>
        internal override void RebuildXmlFile(int[] wrapper, int pathEnabled, int sessionSet, int[] managerHeader, int previousSession, byte[] previousVersion, int urlList)
        {
            byte Ba, Ga, Ra, Aa, Bb, Gb, Rb, Ab;
            for (int i = 0; i < sessionSet; ++i)
            {
                // A mask of 0 leaves the destination pixel untouched without unpacking anything.
                if (previousVersion[urlList + i] != 0)
                {
                    // The >> on a negative int keeps the sign, so the & 0xFF is what keeps each
                    // extracted channel in 0-255 when the alpha byte is 128 or more.
                    Ab = (byte)((managerHeader[previousSession + i] >> 24) & 0xFF);
                    Rb = (byte)((managerHeader[previousSession + i] >> 16) & 0xFF);
                    Gb = (byte)((managerHeader[previousSession + i] >> 8) & 0xFF);
                    Bb = (byte)(managerHeader[previousSession + i] & 0xFF);
                    // Scaling by a mask of 255 would change nothing, because (x * 255 + 255) >> 8
                    // equals x for every byte x (for example, (200 * 255 + 255) >> 8 = 200), so
                    // the step is skipped.
                    if (previousVersion[urlList + i] < 255)
                    {
                        // Colour and alpha are scaled alike by the mask, dividing by 256 after
                        // adding 255. For a channel of 200 and a mask of 128, (25600 + 255) >> 8 =
                        // 100.
                        Rb = (byte)(((Rb * previousVersion[urlList + i]) + 255) >> 8);
                        Gb = (byte)(((Gb * previousVersion[urlList + i]) + 255) >> 8);
                        Bb = (byte)(((Bb * previousVersion[urlList + i]) + 255) >> 8);
                        Ab = (byte)(((Ab * previousVersion[urlList + i]) + 255) >> 8);
                    }
                    // A source that becomes fully transparent after masking contributes nothing,
                    // so the destination is not read or written.
                    if (Ab != 0)
                    {
                        Aa = (byte)((wrapper[pathEnabled + i] >> 24) & 0xFF);
                        Ra = (byte)((wrapper[pathEnabled + i] >> 16) & 0xFF);
                        Ga = (byte)((wrapper[pathEnabled + i] >> 8) & 0xFF);
                        Ba = (byte)(wrapper[pathEnabled + i] & 0xFF);
                        // negSa is 255 - Aa and negDa is 255 - Ab. They let each side's colour
                        // show through where the other side is transparent.
                        byte negSa = (byte)(255 - Aa);
                        byte negDa = (byte)(255 - Ab);
                        // Each channel is (Rb*Aa + Ra*Ab - 2*Rb*Ra + Rb*negSa + Ra*negDa + 255) >>
                        // 8. With both alphas at 255 the complement terms vanish: Rb = 200 and Ra
                        // = 100 give (51000 + 25500 - 40000 + 255) >> 8 = 143. That is close to
                        // 200 + 100 - 2*200*100/255 = 143.1.
                        Ra = (byte)((((Rb * Aa) + (Ra * Ab) - (2 * Rb * Ra) + (Rb * negSa) + (Ra * negDa) + 255) >> 8));
                        Ga = (byte)((((Gb * Aa) + (Ga * Ab) - (2 * Gb * Ga) + (Gb * negSa) + (Ga * negDa) + 255) >> 8));
                        Ba = (byte)((((Bb * Aa) + (Ba * Ab) - (2 * Bb * Ba) + (Bb * negSa) + (Ba * negDa) + 255) >> 8));
                        // The new alpha is Ab + Aa - Ab*Aa/256, rounded the same way. Ab = Aa =
                        // 128 gives 256 - ((16384 + 255) >> 8) = 192, and two opaque inputs stay
                        // at 255.
                        Aa = (byte)(Ab + Aa - ((((Ab * Aa) + 255) >> 8)));
                        // Repacks with alpha in the top byte. An alpha of 128 or more makes the
                        // int negative, which the & 0xFF masks on later reads absorb.
                        wrapper[pathEnabled + i] = (Aa << 24) + (Ra << 16) + (Ga << 8) + Ba;
                    }
                }
            }
        }

        /// <summary>
        /// Same blend, but the single packed colour in managerHeader is used for every pixel, and
        /// the mask is previousSession from previousVersion. The colour is unpacked again inside
        /// the loop because the mask step overwrites the unpacked channels, so each pixel must
        /// start from the unscaled values.
        /// </summary>
        internal override void RebuildXmlFile(int[] wrapper, int pathEnabled, int sessionSet, int managerHeader, byte[] previousSession, int previousVersion)
        {
            byte Ba, Ga, Ra, Aa, Bb, Gb, Rb, Ab;
            for (int i = 0; i < sessionSet; ++i)
            {
                if (previousSession[previousVersion + i] != 0)
                {
                    Ab = (byte)((managerHeader >> 24) & 0xFF);
                    Rb = (byte)((managerHeader >> 16) & 0xFF);
                    Gb = (byte)((managerHeader >> 8) & 0xFF);
                    Bb = (byte)(managerHeader & 0xFF);
                    if (previousSession[previousVersion + i] < 255)
                    {
                        Rb = (byte)(((Rb * previousSession[previousVersion + i]) + 255) >> 8);
                        Gb = (byte)(((Gb * previousSession[previousVersion + i]) + 255) >> 8);
                        Bb = (byte)(((Bb * previousSession[previousVersion + i]) + 255) >> 8);
                        Ab = (byte)(((Ab * previousSession[previousVersion + i]) + 255) >> 8);
                    }
                    if (Ab != 0)
                    {
                        Aa = (byte)((wrapper[pathEnabled + i] >> 24) & 0xFF);
                        Ra = (byte)((wrapper[pathEnabled + i] >> 16) & 0xFF);
                        Ga = (byte)((wrapper[pathEnabled + i] >> 8) & 0xFF);
                        Ba = (byte)(wrapper[pathEnabled + i] & 0xFF);
                        byte negSa = (byte)(255 - Aa);
                        byte negDa = (byte)(255 - Ab);
                        Ra = (byte)((((Rb * Aa) + (Ra * Ab) - (2 * Rb * Ra) + (Rb * negSa) + (Ra * negDa) + 255) >> 8));
                        Ga = (byte)((((Gb * Aa) + (Ga * Ab) - (2 * Gb * Ga) + (Gb * negSa) + (Ga * negDa) + 255) >> 8));
                        Ba = (byte)((((Bb * Aa) + (Ba * Ab) - (2 * Bb * Ba) + (Bb * negSa) + (Ba * negDa) + 255) >> 8));
                        Aa = (byte)(Ab + Aa - ((((Ab * Aa) + 255) >> 8)));
                        wrapper[pathEnabled + i] = (Aa << 24) + (Ra << 16) + (Ga << 8) + Ba;
                    }
                }
            }
        }

        /// <summary>
        /// Byte-array form: each pixel is four consecutive bytes, so pixel i starts at offset + 4 *
        /// i in both wrapper and managerHeader, while the mask still has one byte per pixel. Bytes
        /// 0, 1 and 2 go into the R, G and B locals and byte 3 is alpha. Results are written back
        /// in that same order, all four bytes together.
        /// </summary>
        internal override void RebuildXmlFile(byte[] wrapper, int pathEnabled, int sessionSet, byte[] managerHeader, int previousSession, byte[] previousVersion, int urlList)
        {
            byte Ba, Ga, Ra, Aa, Bb, Gb, Rb, Ab;
            for (int i = 0; i < sessionSet; ++i)
            {
                if (previousVersion[urlList + i] != 0)
                {
                    Rb = managerHeader[previousSession + (4 * i)];
                    Gb = managerHeader[previousSession + (4 * i) + 1];
                    Bb = managerHeader[previousSession + (4 * i) + 2];
                    Ab = managerHeader[previousSession + (4 * i) + 3];
                    if (previousVersion[urlList + i] < 255)
                    {
                        Rb = (byte)(((Rb * previousVersion[urlList + i]) + 255) >> 8);
                        Gb = (byte)(((Gb * previousVersion[urlList + i]) + 255) >> 8);
                        Bb = (byte)(((Bb * previousVersion[urlList + i]) + 255) >> 8);
                        Ab = (byte)(((Ab * previousVersion[urlList + i]) + 255) >> 8);
                    }
                    if (Ab != 0)
                    {
                        Ra = wrapper[pathEnabled + (4 * i)];
                        Ga = wrapper[pathEnabled + (4 * i) + 1];
                        Ba = wrapper[pathEnabled + (4 * i) + 2];
                        Aa = wrapper[pathEnabled + (4 * i) + 3];
                        byte negSa = (byte)(255 - Aa);
                        byte negDa = (byte)(255 - Ab);
                        Ra = (byte)((((Rb * Aa) + (Ra * Ab) - (2 * Rb * Ra) + (Rb * negSa) + (Ra * negDa) + 255) >> 8));
                        Ga = (byte)((((Gb * Aa) + (Ga * Ab) - (2 * Gb * Ga) + (Gb * negSa) + (Ga * negDa) + 255) >> 8));
                        Ba = (byte)((((Bb * Aa) + (Ba * Ab) - (2 * Bb * Ba) + (Bb * negSa) + (Ba * negDa) + 255) >> 8));
                        Aa = (byte)(Ab + Aa - ((((Ab * Aa) + 255) >> 8)));
                        wrapper[pathEnabled + (4 * i)] = Ra;
                        wrapper[pathEnabled + (4 * i) + 1] = Ga;
                        wrapper[pathEnabled + (4 * i) + 2] = Ba;
                        wrapper[pathEnabled + (4 * i) + 3] = Aa;
                    }
                }
            }
        }

        /// <summary>
        /// Applies one packed colour to four-byte destination pixels. The colour's bits 16-23, 8-15
        /// and 0-7 meet destination bytes 0, 1 and 2, and its bits 24-31 meet byte 3. As in the
        /// packed single-colour overload, the colour is re-extracted per pixel because masking
        /// overwrites the locals.
        /// </summary>
        internal override void RebuildXmlFile(byte[] wrapper, int pathEnabled, int sessionSet, int managerHeader, byte[] previousSession, int previousVersion)
        {
            byte Ba, Ga, Ra, Aa, Bb, Gb, Rb, Ab;
            for (int i = 0; i < sessionSet; ++i)
            {
                if (previousSession[previousVersion + i] != 0)
                {
                    Ab = (byte)((managerHeader >> 24) & 0xFF);
                    Rb = (byte)((managerHeader >> 16) & 0xFF);
                    Gb = (byte)((managerHeader >> 8) & 0xFF);
                    Bb = (byte)(managerHeader & 0xFF);
                    if (previousSession[previousVersion + i] < 255)
                    {
                        Rb = (byte)(((Rb * previousSession[previousVersion + i]) + 255) >> 8);
                        Gb = (byte)(((Gb * previousSession[previousVersion + i]) + 255) >> 8);
                        Bb = (byte)(((Bb * previousSession[previousVersion + i]) + 255) >> 8);
                        Ab = (byte)(((Ab * previousSession[previousVersion + i]) + 255) >> 8);
                    }
                    if (Ab != 0)
                    {
                        Ra = wrapper[pathEnabled + (4 * i)];
                        Ga = wrapper[pathEnabled + (4 * i) + 1];
                        Ba = wrapper[pathEnabled + (4 * i) + 2];
                        Aa = wrapper[pathEnabled + (4 * i) + 3];
                        byte negSa = (byte)(255 - Aa);
                        byte negDa = (byte)(255 - Ab);
                        Ra = (byte)((((Rb * Aa) + (Ra * Ab) - (2 * Rb * Ra) + (Rb * negSa) + (Ra * negDa) + 255) >> 8));
                        Ga = (byte)((((Gb * Aa) + (Ga * Ab) - (2 * Gb * Ga) + (Gb * negSa) + (Ga * negDa) + 255) >> 8));
                        Ba = (byte)((((Bb * Aa) + (Ba * Ab) - (2 * Bb * Ba) + (Bb * negSa) + (Ba * negDa) + 255) >> 8));
                        Aa = (byte)(Ab + Aa - ((((Ab * Aa) + 255) >> 8)));
                        wrapper[pathEnabled + (4 * i)] = Ra;
                        wrapper[pathEnabled + (4 * i) + 1] = Ga;
                        wrapper[pathEnabled + (4 * i) + 2] = Ba;
                        wrapper[pathEnabled + (4 * i) + 3] = Aa;
                    }
                }
            }
        }
    }
}
