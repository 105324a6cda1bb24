/*
 * Combines a source layer into a destination in place with a difference-style formula weighted by
 * both alphas, for pixels packed as 32-bit ARGB ints or stored as four bytes. All four overloads
 * share the same masking path. A mask byte of 0 skips the pixel, a value below 255 scales all four
 * source channels with a rounding divide by 256, and a source alpha that ends at 0 leaves the
 * destination untouched. Two overloads read one source pixel per index; the other two apply one
 * packed colour to every pixel.
 */
#region Using directives
using System;
#endregion
namespace MivaFen.Render.Mono
{
    /// <summary>
    /// Difference blend mode algorithm.
    /// </summary>
    internal class TemplateToken : VectorEditor
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="TemplateToken"/> class.
        /// </summary>
        public TemplateToken()
            : base()
        { }

        /// <summary>
        /// Packed ARGB arrays with one pixel per int and the mask at previousVersion[urlList + i].
        /// Per channel the result is Rb + Ra minus twice the smaller of the cross products Rb*Aa
        /// and Ra*Ab, divided by 256 after adding 255.
        /// </summary>
        internal override void RebuildXmlFile(int[] wrapper, int pathEnabled, int sessionSet, int[] managerHeader, int previousSession, byte[] previousVersion, int urlList)
        {
            byte Ba, Ga, Ra, Aa, Bb, Gb, Rb, Ab;
            for (int i = 0; i < sessionSet; ++i)
            {
                if (previousVersion[urlList + i] != 0)
                {
                    Ab = (byte)((managerHeader[previousSession + i] >> 24) & 0xFF);
                    Rb = (byte)((managerHeader[previousSession + i] >> 16) & 0xFF);
                    Gb = (byte)((managerHeader[previousSession + i] >> 8) & 0xFF);
                    Bb = (byte)(managerHeader[previousSession + i] & 0xFF);
                    // Masking is skipped at 255 because (x * 255 + 255) >> 8 is x for every byte
                    // x.
                    if (previousVersion[urlList + i] < 255)
                    {
                        Rb = (byte)(((Rb * previousVersion[urlList + i]) + 255) >> 8);
                        Gb = (byte)(((Gb * previousVersion[urlList + i]) + 255) >> 8);
                        Bb = (byte)(((Bb * previousVersion[urlList + i]) + 255) >> 8);
                        Ab = (byte)(((Ab * previousVersion[urlList + i]) + 255) >> 8);
                    }
                    if (Ab != 0)
                    {
                        Aa = (byte)((wrapper[pathEnabled + i] >> 24) & 0xFF);
                        Ra = (byte)((wrapper[pathEnabled + i] >> 16) & 0xFF);
                        Ga = (byte)((wrapper[pathEnabled + i] >> 8) & 0xFF);
                        Ba = (byte)(wrapper[pathEnabled + i] & 0xFF);
                        // Worked case with both alphas at 255, Rb = 200 and Ra = 100: min(51000,
                        // 25500) = 25500, (51000 + 255) >> 8 = 200, and 300 - 200 = 100. That is
                        // the absolute difference of the two channels.
                        Ra = (byte)(((Rb + Ra) - ((((2 * Math.Min(Rb * Aa, Ra * Ab)) + 255) >> 8))));
                        Ga = (byte)(((Gb + Ga) - ((((2 * Math.Min(Gb * Aa, Ga * Ab)) + 255) >> 8))));
                        Ba = (byte)(((Bb + Ba) - ((((2 * Math.Min(Bb * Aa, Ba * Ab)) + 255) >> 8))));
                        // The alpha combines as Ab + Aa - Ab*Aa/256, rounded up. When either side
                        // is 255 the result is 255, since the subtracted term then equals the
                        // other alpha.
                        Aa = (byte)(Ab + Aa - ((((Ab * Aa) + 255) >> 8)));
                        // Repacked with alpha in the top byte. A high alpha makes the int
                        // negative, which the & 0xFF on each unpack handles.
                        wrapper[pathEnabled + i] = (Aa << 24) + (Ra << 16) + (Ga << 8) + Ba;
                    }
                }
            }
        }

        /// <summary>
        /// One packed colour for all pixels, with the mask from previousSession at previousVersion
        /// + i. The colour is unpacked anew for each pixel because the mask step overwrites those
        /// locals.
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
                        Ra = (byte)(((Rb + Ra) - ((((2 * Math.Min(Rb * Aa, Ra * Ab)) + 255) >> 8))));
                        Ga = (byte)(((Gb + Ga) - ((((2 * Math.Min(Gb * Aa, Ga * Ab)) + 255) >> 8))));
                        Ba = (byte)(((Bb + Ba) - ((((2 * Math.Min(Bb * Aa, Ba * Ab)) + 255) >> 8))));
                        Aa = (byte)(Ab + Aa - ((((Ab * Aa) + 255) >> 8)));
                        wrapper[pathEnabled + i] = (Aa << 24) + (Ra << 16) + (Ga << 8) + Ba;
                    }
                }
            }
        }

        /// <summary>
        /// Four-byte pixels at offset + 4 * i on both sides. Bytes 0-2 go into the R, G and B
        /// locals and byte 3 is alpha, and they are written back in the same order.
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
                        Ra = (byte)(((Rb + Ra) - ((((2 * Math.Min(Rb * Aa, Ra * Ab)) + 255) >> 8))));
                        Ga = (byte)(((Gb + Ga) - ((((2 * Math.Min(Gb * Aa, Ga * Ab)) + 255) >> 8))));
                        Ba = (byte)(((Bb + Ba) - ((((2 * Math.Min(Bb * Aa, Ba * Ab)) + 255) >> 8))));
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
        /// Applies one packed colour to four-byte pixels. Its bits 16-23, 8-15 and 0-7 meet
        /// destination bytes 0, 1 and 2, and bits 24-31 meet byte 3.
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
                        Ra = (byte)(((Rb + Ra) - ((((2 * Math.Min(Rb * Aa, Ra * Ab)) + 255) >> 8))));
                        Ga = (byte)(((Gb + Ga) - ((((2 * Math.Min(Gb * Aa, Ga * Ab)) + 255) >> 8))));
                        Ba = (byte)(((Bb + Ba) - ((((2 * Math.Min(Bb * Aa, Ba * Ab)) + 255) >> 8))));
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
