/*
 * Paints a source over a destination in place with straight-alpha normal blending, after halving
 * the source alpha. It covers several pixel layouts: packed 32-bit ints, four-byte pixels,
 * two-byte value-and-alpha pixels, single bytes, and three-byte destinations fed from four-byte
 * sources. Every method walks a count of pixels from given offsets and scales the source alpha by
 * a per-pixel mask byte. Each method name has overloads that read a source array and overloads
 * that apply one packed colour to every pixel. Where the destination carries alpha, the new alpha
 * is the union of both coverages, and the source weight is divided by it so colours stay
 * unpremultiplied. Destinations without alpha are mixed linearly by the weight.
 */
#region Using directives
#endregion
namespace MivaFen.Render.Mono
{
    /// <summary>
    /// Normal blending with the source painted at half its opacity.
    /// </summary>
    internal class NetworkEditor : VectorEditor
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="NetworkEditor"/> class.
        /// </summary>
        public NetworkEditor()
            : base()
        { }

        /// <summary>
        /// Packed ARGB form with one source pixel per index. The mask is folded into the source
        /// alpha first as (alpha * mask + 255) &gt;&gt; 8, and the result is then halved. A mask of
        /// 0 gives (0 + 255) &gt;&gt; 8 = 0, so such pixels fail the Ab != 0 test even though the
        /// mask is not checked on its own.
        /// </summary>
        internal override void RebuildXmlFile(int[] wrapper, int pathEnabled, int sessionSet, int[] managerHeader, int previousSession, byte[] previousVersion, int urlList)
        {
            byte Ba, Ga, Ra, Aa, Bb, Gb, Rb, Ab;
            double B, R, A;
            for (int i = 0; i < sessionSet; ++i)
            {
                Ab = (byte)((((((managerHeader[previousSession + i] >> 24) & 0xFF) * previousVersion[urlList + i]) + 255) >> 8));
                // After halving, an opaque source under a full mask goes from 255 to 127, a weight
                // of 127 / 255, about 0.498.
                Ab /= 2;
                if (Ab != 0)
                {
                    if (Ab == 255)
                    {
                        wrapper[pathEnabled + i] = managerHeader[previousSession + i];
                    }
                    else
                    {
                        Rb = (byte)((managerHeader[previousSession + i] >> 16) & 0xFF);
                        Gb = (byte)((managerHeader[previousSession + i] >> 8) & 0xFF);
                        Bb = (byte)(managerHeader[previousSession + i] & 0xFF);
                        Aa = (byte)((wrapper[pathEnabled + i] >> 24) & 0xFF);
                        Ra = (byte)((wrapper[pathEnabled + i] >> 16) & 0xFF);
                        Ga = (byte)((wrapper[pathEnabled + i] >> 8) & 0xFF);
                        Ba = (byte)(wrapper[pathEnabled + i] & 0xFF);
                        B = Ab / 255.0;
                        // With an opaque destination the alpha stays 255 and B is used directly as
                        // the weight. Otherwise A becomes the combined coverage A + B - A*B, and B
                        // is divided by it. A is never 0 there, because B > 0 whenever Ab != 0. A
                        // transparent destination (A = 0) yields A = B and a weight of 1, so the
                        // result takes the source colour.
                        if (Aa != 255)
                        {
                            A = Aa / 255.0;
                            A = A + B - (A * B);
                            // The cast truncates, so the stored alpha rounds down.
                            Aa = (byte)(A * 255.0);
                            B = B / A;
                        }
                        R = 1.0 - B;
                        // Each channel is dest * (1 - B) + src * B, truncated to a byte. For
                        // example, Ra = 0 and Rb = 200 with B = 127/255 on an opaque destination
                        // give 99.
                        Ra = (byte)((Ra * R) + (Rb * B));
                        Ga = (byte)((Ga * R) + (Gb * B));
                        Ba = (byte)((Ba * R) + (Bb * B));
                        wrapper[pathEnabled + i] = (Aa << 24) + (Ra << 16) + (Ga << 8) + Ba;
                    }
                }
            }
        }

        /// <summary>
        /// Single-colour packed form. The colour's bytes are taken from top to bottom into Rb, Gb,
        /// Bb and Ex. Rb therefore holds bits 24-31 and is what the mask scales into the source
        /// alpha, while Gb, Bb and Ex are mixed into the destination's bits 16-23, 8-15 and 0-7.
        /// Those bytes are fixed for the call, so they are extracted once before the loop.
        /// </summary>
        internal override void RebuildXmlFile(int[] wrapper, int pathEnabled, int sessionSet, int managerHeader, byte[] previousSession, int previousVersion)
        {
            byte Ba, Ga, Ra, Aa, Bb, Gb, Rb, Ab;
            Rb = (byte)((managerHeader >> 24) & 0xFF);
            Gb = (byte)((managerHeader >> 16) & 0xFF);
            Bb = (byte)((managerHeader >> 8) & 0xFF);
            byte Ex = (byte)(managerHeader & 0xFF);
            double B, R, A;
            for (int i = 0; i < sessionSet; ++i)
            {
                // Mask scaling and halving work as in the array overload. A mask of 0 gives an
                // alpha of 0, and the pixel is left alone.
                Ab = (byte)((((Rb * previousSession[previousVersion + i]) + 255) >> 8));
                Ab /= 2;
                if (Ab != 0)
                {
                    if (Ab == 255)
                    {
                        wrapper[pathEnabled + i] = managerHeader;
                    }
                    else
                    {
                        Aa = (byte)((wrapper[pathEnabled + i] >> 24) & 0xFF);
                        Ra = (byte)((wrapper[pathEnabled + i] >> 16) & 0xFF);
                        Ga = (byte)((wrapper[pathEnabled + i] >> 8) & 0xFF);
                        Ba = (byte)(wrapper[pathEnabled + i] & 0xFF);
                        B = Ab / 255.0;
                        if (Aa != 255)
                        {
                            A = Aa / 255.0;
                            A = A + B - (A * B);
                            Aa = (byte)(A * 255.0);
                            B = B / A;
                        }
                        R = 1.0 - B;
                        Ra = (byte)((Ra * R) + (Gb * B));
                        Ga = (byte)((Ga * R) + (Bb * B));
                        Ba = (byte)((Ba * R) + (Ex * B));
                        wrapper[pathEnabled + i] = (Aa << 24) + (Ra << 16) + (Ga << 8) + Ba;
                    }
                }
            }
        }

        /// <summary>
        /// Four-byte pixels at offset + 4 * i, with bytes 0-2 holding colour and byte 3 alpha. Here
        /// the mask is tested for 0 and kept out of the integer alpha, so Ab != 0 tests only the
        /// halved source alpha. The mask enters only the floating weight B.
        /// </summary>
        internal override void RebuildXmlFile(byte[] wrapper, int pathEnabled, int sessionSet, byte[] managerHeader, int previousSession, byte[] previousVersion, int urlList)
        {
            byte Ba, Ga, Ra, Aa, Bb, Gb, Rb, Ab;
            double B, R, A;
            for (int i = 0; i < sessionSet; ++i)
            {
                if (previousVersion[urlList + i] != 0)
                {
                    Ab = managerHeader[previousSession + (4 * i) + 3];
                    Ab /= 2;
                    if (Ab != 0)
                    {
                        Rb = managerHeader[previousSession + (4 * i)];
                        Gb = managerHeader[previousSession + (4 * i) + 1];
                        Bb = managerHeader[previousSession + (4 * i) + 2];
                        Ra = wrapper[pathEnabled + (4 * i)];
                        Ga = wrapper[pathEnabled + (4 * i) + 1];
                        Ba = wrapper[pathEnabled + (4 * i) + 2];
                        Aa = wrapper[pathEnabled + (4 * i) + 3];
                        // Gives the weight in 0..1. The byte product is formed in int before the
                        // divisions; for example, 255 * 127 / 255.0 / 255.0 is about 0.498.
                        B = previousVersion[urlList + i] * Ab / 255.0 / 255.0;
                        if (Aa != 255)
                        {
                            A = Aa / 255.0;
                            A = A + B - (A * B);
                            Aa = (byte)(A * 255.0);
                            B = B / A;
                        }
                        R = 1.0 - B;
                        Ra = (byte)((Ra * R) + (Rb * B));
                        Ga = (byte)((Ga * R) + (Gb * B));
                        Ba = (byte)((Ba * R) + (Bb * B));
                        // All four bytes are rewritten. The destination alpha becomes the union
                        // value computed above, or stays 255 when it was opaque.
                        wrapper[pathEnabled + (4 * i)] = Ra;
                        wrapper[pathEnabled + (4 * i) + 1] = Ga;
                        wrapper[pathEnabled + (4 * i) + 2] = Ba;
                        wrapper[pathEnabled + (4 * i) + 3] = Aa;
                    }
                }
            }
        }

        /// <summary>
        /// Single-colour four-byte form. The colour bytes are extracted once, since they never
        /// change, but the alpha is rebuilt per pixel because each pixel's mask scales it. The
        /// order here is halve first, then scale: an opaque colour under a mask of 128 gives (127 *
        /// 128 + 255) &gt;&gt; 8 = 64.
        /// </summary>
        internal override void RebuildXmlFile(byte[] wrapper, int pathEnabled, int sessionSet, int managerHeader, byte[] previousSession, int previousVersion)
        {
            byte Ba, Ga, Ra, Aa, Bb, Gb, Rb, Ab;
            Rb = (byte)((managerHeader >> 16) & 0xFF);
            Gb = (byte)((managerHeader >> 8) & 0xFF);
            Bb = (byte)(managerHeader & 0xFF);
            double B, R, A;
            for (int i = 0; i < sessionSet; ++i)
            {
                if (previousSession[previousVersion + i] != 0)
                {
                    Ab = (byte)((managerHeader >> 24) & 0xFF);
                    Ab /= 2;
                    if (Ab != 0)
                    {
                        Ab = (byte)((Ab * previousSession[previousVersion + i]) + 255 >> 8);
                        if (Ab == 255)
                        {
                            wrapper[pathEnabled + (4 * i)] = Rb;
                            wrapper[pathEnabled + (4 * i) + 1] = Gb;
                            wrapper[pathEnabled + (4 * i) + 2] = Bb;
                            wrapper[pathEnabled + (4 * i) + 3] = Ab;
                        }
                        else
                        {
                            Ra = wrapper[pathEnabled + (4 * i)];
                            Ga = wrapper[pathEnabled + (4 * i) + 1];
                            Ba = wrapper[pathEnabled + (4 * i) + 2];
                            Aa = wrapper[pathEnabled + (4 * i) + 3];
                            // From here the mixing matches the other overloads, with B taken
                            // straight from the masked alpha.
                            B = Ab / 255.0;
                            if (Aa != 255)
                            {
                                A = Aa / 255.0;
                                A = A + B - (A * B);
                                Aa = (byte)(A * 255.0);
                                B = B / A;
                            }
                            R = 1.0 - B;
                            Ra = (byte)((Ra * R) + (Rb * B));
                            Ga = (byte)((Ga * R) + (Gb * B));
                            Ba = (byte)((Ba * R) + (Bb * B));
                            wrapper[pathEnabled + (4 * i)] = Ra;
                            wrapper[pathEnabled + (4 * i) + 1] = Ga;
                            wrapper[pathEnabled + (4 * i) + 2] = Ba;
                            wrapper[pathEnabled + (4 * i) + 3] = Aa;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Single-channel form. The destination has one byte per pixel and no alpha, while each
        /// source pixel is two bytes: the value at 2 * i (read into Da) and its alpha at 2 * i + 1
        /// (read into S). The weight Sa is mask * halved alpha / 65025. The result is D * (1 - Sa)
        /// + Da * Sa, truncated; with mask 255, S = 127, D = 0 and Da = 200, it is 99.
        /// </summary>
        internal override void ProcessBookmark(byte[] wrapper, int pathEnabled, int sessionSet, byte[] managerHeader, int previousSession, byte[] previousVersion, int urlList)
        {
            byte D, S, Da;
            double Sa, negSa;
            for (int i = 0; i < sessionSet; ++i)
            {
                if (previousVersion[urlList + i] != 0)
                {
                    S = managerHeader[previousSession + (2 * i) + 1];
                    S /= 2;
                    if (S != 0)
                    {
                        Da = managerHeader[previousSession + (2 * i)];
                        D = wrapper[pathEnabled + i];
                        Sa = previousVersion[urlList + i] * S / 255.0 / 255.0;
                        negSa = 1.0 - Sa;
                        D = (byte)((D * negSa) + (Da * Sa));
                        wrapper[pathEnabled + i] = D;
                    }
                }
            }
        }

        /// <summary>
        /// Same mix with one packed value for every pixel. Bits 8-15 give the alpha, halved once
        /// before the loop, and bits 0-7 give the value; higher bits are not read.
        /// </summary>
        internal override void ProcessBookmark(byte[] wrapper, int pathEnabled, int sessionSet, int managerHeader, byte[] previousSession, int previousVersion)
        {
            byte D;
            byte S = (byte)(((managerHeader >> 8) & 0xFF) / 2);
            byte Da = (byte)(managerHeader & 0xFF);
            double Sa, negSa;
            for (int i = 0; i < sessionSet; ++i)
            {
                if (previousSession[previousVersion + i] != 0)
                {
                    // S is fixed for the whole call, so when it is 0 no pixel changes.
                    if (S != 0)
                    {
                        D = wrapper[pathEnabled + i];
                        Sa = previousSession[previousVersion + i] * S / 255.0 / 255.0;
                        negSa = 1.0 - Sa;
                        D = (byte)((D * negSa) + (Da * Sa));
                        wrapper[pathEnabled + i] = D;
                    }
                }
            }
        }

        /// <summary>
        /// Two-byte pixels on both sides, with the value at 2 * i and the alpha at 2 * i + 1. The
        /// source alpha is read into Da and halved, and the source value goes into Sa. The
        /// destination value and alpha land in D and S. negSa carries the weight, which is combined
        /// with the destination alpha exactly as B is in the four-channel overloads.
        /// </summary>
        internal override void SplitImage(byte[] wrapper, int pathEnabled, int sessionSet, byte[] managerHeader, int previousSession, byte[] previousVersion, int urlList)
        {
            byte D, S, Da, Sa;
            double negSa, converted, converted1;
            for (int i = 0; i < sessionSet; ++i)
            {
                if (previousVersion[urlList + i] != 0)
                {
                    Da = managerHeader[previousSession + (2 * i) + 1];
                    Da /= 2;
                    if (Da != 0)
                    {
                        Sa = managerHeader[previousSession + (2 * i)];
                        D = wrapper[pathEnabled + (2 * i)];
                        S = wrapper[pathEnabled + (2 * i) + 1];
                        negSa = previousVersion[urlList + i] * Da / 255.0 / 255.0;
                        // An opaque destination keeps alpha 255 and uses the weight directly.
                        // Otherwise converted is the combined coverage, which is never 0 because
                        // the weight is positive here.
                        if (S != 255)
                        {
                            converted = S / 255.0;
                            converted = converted + negSa - (converted * negSa);
                            S = (byte)(converted * 255.0);
                            negSa = negSa / converted;
                        }
                        converted1 = 1.0 - negSa;
                        D = (byte)((D * converted1) + (Sa * negSa));
                        wrapper[pathEnabled + (2 * i)] = D;
                        wrapper[pathEnabled + (2 * i) + 1] = S;
                    }
                }
            }
        }

        /// <summary>
        /// Single-value form: bits 8-15 of managerHeader, halved, are the alpha, and bits 0-7 are
        /// the value. Both are fixed for the whole call.
        /// </summary>
        internal override void SplitImage(byte[] wrapper, int pathEnabled, int sessionSet, int managerHeader, byte[] previousSession, int previousVersion)
        {
            byte D, S;
            byte Da = (byte)(((managerHeader >> 8) & 0xFF) / 2);
            byte Sa = (byte)(managerHeader & 0xFF);
            double negSa, converted, converted1;
            for (int i = 0; i < sessionSet; ++i)
            {
                if (previousSession[previousVersion + i] != 0)
                {
                    if (Da != 0)
                    {
                        D = wrapper[pathEnabled + (2 * i)];
                        S = wrapper[pathEnabled + (2 * i) + 1];
                        negSa = previousSession[previousVersion + i] * Da / 255.0 / 255.0;
                        if (S != 255)
                        {
                            converted = S / 255.0;
                            converted = converted + negSa - (converted * negSa);
                            S = (byte)(converted * 255.0);
                            negSa = negSa / converted;
                        }
                        converted1 = 1.0 - negSa;
                        D = (byte)((D * converted1) + (Sa * negSa));
                        wrapper[pathEnabled + (2 * i)] = D;
                        wrapper[pathEnabled + (2 * i) + 1] = S;
                    }
                }
            }
        }

        /// <summary>
        /// Three-byte destination pixels at 3 * i with no alpha, fed from four-byte source pixels
        /// at 4 * i whose byte 3 is the alpha. Byte positions line up: destination byte 0 mixes
        /// with source byte 0, byte 1 with byte 1, and byte 2 with byte 2, although the locals are
        /// named in opposite order on each side.
        /// </summary>
        internal override void PublishTeltanex(byte[] wrapper, int pathEnabled, int sessionSet, byte[] managerHeader, int previousSession, byte[] previousVersion, int urlList)
        {
            byte B, G, R, A, Ba, Ga, Ra;
            double Sa, negSa;
            for (int i = 0; i < sessionSet; ++i)
            {
                if (previousVersion[urlList + i] != 0)
                {
                    A = managerHeader[previousSession + (4 * i) + 3];
                    A /= 2;
                    if (A != 0)
                    {
                        Ra = managerHeader[previousSession + (4 * i)];
                        Ga = managerHeader[previousSession + (4 * i) + 1];
                        Ba = managerHeader[previousSession + (4 * i) + 2];
                        B = wrapper[pathEnabled + (3 * i)];
                        G = wrapper[pathEnabled + (3 * i) + 1];
                        R = wrapper[pathEnabled + (3 * i) + 2];
                        // The weight is the mask times the halved alpha, over 65025.
                        Sa = previousVersion[urlList + i] * A / 255.0 / 255.0;
                        negSa = 1.0 - Sa;
                        R = (byte)((R * negSa) + (Ba * Sa));
                        G = (byte)((G * negSa) + (Ga * Sa));
                        B = (byte)((B * negSa) + (Ra * Sa));
                        wrapper[pathEnabled + (3 * i)] = B;
                        wrapper[pathEnabled + (3 * i) + 1] = G;
                        wrapper[pathEnabled + (3 * i) + 2] = R;
                    }
                }
            }
        }

        /// <summary>
        /// Single-colour three-byte form. The alpha is bits 24-31, halved. Destination byte 0 takes
        /// bits 16-23, byte 1 takes bits 8-15, and byte 2 takes bits 0-7.
        /// </summary>
        internal override void PublishTeltanex(byte[] wrapper, int pathEnabled, int sessionSet, int managerHeader, byte[] previousSession, int previousVersion)
        {
            byte B, G, R;
            byte A = (byte)(((managerHeader >> 24) & 0xFF) / 2);
            byte Ra = (byte)((managerHeader >> 16) & 0xFF);
            byte Ga = (byte)((managerHeader >> 8) & 0xFF);
            byte Ba = (byte)(managerHeader & 0xFF);
            double Sa, negSa;
            for (int i = 0; i < sessionSet; ++i)
            {
                if (previousSession[previousVersion + i] != 0)
                {
                    if (A != 0)
                    {
                        B = wrapper[pathEnabled + (3 * i)];
                        G = wrapper[pathEnabled + (3 * i) + 1];
                        R = wrapper[pathEnabled + (3 * i) + 2];
                        Sa = previousSession[previousVersion + i] * A / 255.0 / 255.0;
                        negSa = 1.0 - Sa;
                        R = (byte)((R * negSa) + (Ba * Sa));
                        G = (byte)((G * negSa) + (Ga * Sa));
                        B = (byte)((B * negSa) + (Ra * Sa));
                        wrapper[pathEnabled + (3 * i)] = B;
                        wrapper[pathEnabled + (3 * i) + 1] = G;
                        wrapper[pathEnabled + (3 * i) + 2] = R;
                    }
                }
            }
        }
    }
}
