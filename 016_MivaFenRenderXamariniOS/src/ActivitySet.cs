/*
 * Blends a span of source pixels into a destination buffer in place with the overlay formula.
 * There is one overload per pixel layout: packed 32-bit ARGB ints, four bytes per pixel with alpha
 * fourth, three opaque colour bytes, and one opaque gray byte. Each overload walks lastNames
 * pixels, skips any whose coverage byte is 0, and scales source alpha by coverage when it is below
 * 255, so a mask shapes the blend. Source and destination are premultiplied with (x*a + 0xff) >> 8
 * and blended per channel. Where the destination keeps an alpha, the result is divided back by the
 * new alpha before it is stored. Overloads taking an int colour blend one solid colour; those
 * taking arrays read a colour per pixel.
 */
using global::MivaFen.Render;

namespace MivaFen.Render.Xamarin.iOS
{
    /// <summary>
    /// Supplies the overlay span routines for the LineTable overrides and keeps no fields, so each
    /// call depends only on its arguments and the buffers it writes.
    /// </summary>
    internal class ActivitySet : LineTable
    {
        public ActivitySet()
        {
        }

        /// <summary>
        /// Per-pixel ARGB source over an ARGB destination. previousOutput from activeLock is the
        /// destination, firstColor from rootSession the source, and nextCategory from lastPath the
        /// coverage, one element of each per pixel. A lastNames of 0 or less does nothing. Pixels
        /// are read and written with alpha in the top byte and colour not premultiplied.
        /// </summary>
        internal override void FindView(int[] previousOutput, int activeLock, int lastNames, int[] firstColor, int rootSession, byte[] nextCategory, int lastPath)
        {
            byte dA;
            byte dB;
            byte dC;
            byte dD;
            byte dE;
            byte dF;
            byte dG;
            byte dM;
            byte dN;
            byte dO;
            byte dP;
            byte dQ;
            byte dR;
            byte dS;
            int posX = 0;
            
            // posX counts pixels, and every array here advances by one element per pixel.
            for (; posX < lastNames; posX++)
            {
                // A coverage byte of 0 leaves the destination pixel exactly as it was.
                if (nextCategory[lastPath + posX] != 0)
                {
                    // The signed shift sign-extends, but the 0xff mask keeps only the wanted byte,
                    // so alpha above 127 still reads correctly.
                    dM = (byte)((firstColor[rootSession + posX] >> 24) & 0xff);
                    dN = (byte)((firstColor[rootSession + posX] >> 16) & 0xff);
                    dO = (byte)((firstColor[rootSession + posX] >> 8) & 0xff);
                    dP = (byte)((firstColor[rootSession + posX] & 0xff));

                    // Full coverage needs no scaling, since (a*255+255)>>8 returns a unchanged.
                    // Otherwise, alpha 200 at coverage 128 gives (25600+255)>>8 = 100.
                    if (nextCategory[lastPath + posX] < 255)
                    {
                        dM = (byte)((dM * nextCategory[lastPath + posX] + 0xff) >> 8);
                    }
                    // A source alpha of 0 after coverage skips the pixel. Because it is nonzero
                    // past this point, the new alpha computed below is nonzero too.
                    if (dM != 0)
                    {
                        // Premultiplies the source colour, e.g. red 200 at alpha 128 gives
                        // (25600+255)>>8 = 100.
                        dQ = (byte)((dN * dM + 0xff) >> 8);
                        dR = (byte)((dO * dM + 0xff) >> 8);
                        dS = (byte)((dP * dM + 0xff) >> 8);

                        // Destination alpha comes from the top byte. A transparent destination
                        // still enters the blend, with its premultiplied channels all 0.
                        dA = (byte)(previousOutput[activeLock + posX] >> 24 & 0xff);
                        dB = (byte)(previousOutput[activeLock + posX] >> 16 & 0xff);
                        dC = (byte)(previousOutput[activeLock + posX] >> 8 & 0xff);
                        dD = (byte)(previousOutput[activeLock + posX] & 0xff);
                        dE = (byte)((dB * dA + 0xff) >> 8);
                        dF = (byte)((dC * dA + 0xff) >> 8);
                        dG = (byte)((dD * dA + 0xff) >> 8);

                        // dIa is the destination's inverse alpha and dIc the source's, feeding the
                        // s*(1-Da) and d*(1-Sa) terms.
                        var dIa = (byte)(255 - dA);
                        var dIc = (byte)(255 - dM);

                        // The branch tests 2*d < Da using the premultiplied destination channel. The dark
                        // side is 2*s*d + s*(1-Da) + d*(1-Sa). The light side is s*(1+Da) +
                        // d*(1+Sa) - 2*s*d - Sa*Da. The dark branch adds no +0xff rounding, so it
                        // truncates.
                        dB = (byte)(((2 * dE < dA ? 2 * dQ * dE + dQ * dIa + dE * dIc : dQ * (255 + dA) + dE * (255 + dM) - 2 * dE * dQ - dA * dM + 0xff)) >> 8);
                        dC = (byte)(((2 * dF < dA ? 2 * dR * dF + dR * dIa + dF * dIc : dR * (255 + dA) + dF * (255 + dM) - 2 * dF * dR - dA * dM + 0xff)) >> 8);
                        dD = (byte)(((2 * dG < dA ? 2 * dS * dG + dS * dIa + dG * dIc : dS * (255 + dA) + dG * (255 + dM) - 2 * dG * dS - dA * dM + 0xff)) >> 8);

                        // The new alpha is Sa + Da - Sa*Da. Since (Sa*Da+0xff)>>8 never exceeds
                        // Da, the result is at least Sa, which is at least 1 here, so the
                        // divisions below have a nonzero divisor.
                        dA = (byte)(dM + dA - ((dM * dA + 0xff) >> 8));
                        // Unpremultiplies by rounding with half the alpha, clamped at 255 because
                        // a blended channel can exceed the new alpha. For example, 64 at alpha 128
                        // gives (16320+64)/128 = 128.
                        dB = (byte)System.Math.Min(0xff, (dB * 0xff + dA / 2) / dA);
                        dC = (byte)System.Math.Min(0xff, (dC * 0xff + dA / 2) / dA);
                        dD = (byte)System.Math.Min(0xff, (dD * 0xff + dA / 2) / dA);

                        // Repacks as ARGB. Alpha above 127 makes the int negative, which the
                        // masked reads above handle.
                        previousOutput[activeLock + posX] = (dA << 24) + (dB << 16) + (dC << 8) + dD;
                    }
                }
            }
        }

        /// <summary>
        /// Solid-colour variant: firstColor is one packed ARGB colour used for every pixel,
        /// rootSession is the coverage array and nextCategory its offset. Otherwise it matches the
        /// per-pixel int overload.
        /// </summary>
        internal override void FindView(int[] previousOutput, int activeLock, int lastNames, int firstColor, byte[] rootSession, int nextCategory)
        {
            byte dA;
            byte dB;
            byte dC;
            byte dD;
            byte dE;
            byte dF;
            byte dG;
            byte dM;
            byte dN;
            byte dO;
            byte dP;
            byte dQ;
            byte dR;
            byte dS;
            int posX = 0;
            
            for (; posX < lastNames; posX++)
            {
                if (rootSession[nextCategory + posX] != 0)
                {
                    // The uint cast makes the shift logical. The colour is unpacked again for
                    // every covered pixel because coverage overwrites dM.
                    dM = (byte)(((int)((uint)firstColor >> 24) & 0xff));
                    dN = (byte)(((int)((uint)firstColor >> 16) & 0xff));
                    dO = (byte)(((int)((uint)firstColor >> 8) & 0xff));
                    dP = (byte)((firstColor & 0xff));

                    if (rootSession[nextCategory + posX] < 255)
                    {
                        dM = (byte)((dM * rootSession[nextCategory + posX] + 0xff) >> 8);
                    }
                    if (dM != 0)
                    {
                        dQ = (byte)((dN * dM + 0xff) >> 8);
                        dR = (byte)((dO * dM + 0xff) >> 8);
                        dS = (byte)((dP * dM + 0xff) >> 8);

                        dA = (byte)(previousOutput[activeLock + posX] >> 24 & 0xff);
                        dB = (byte)(previousOutput[activeLock + posX] >> 16 & 0xff);
                        dC = (byte)(previousOutput[activeLock + posX] >> 8 & 0xff);
                        dD = (byte)(previousOutput[activeLock + posX] & 0xff);
                        dE = (byte)((dB * dA + 0xff) >> 8);
                        dF = (byte)((dC * dA + 0xff) >> 8);
                        dG = (byte)((dD * dA + 0xff) >> 8);

                        var dIa = (byte)(255 - dA);
                        var dIc = (byte)(255 - dM);

                        dB = (byte)((2 * dE < dA ? 2 * dQ * dE + dQ * dIa + dE * dIc : dQ * (255 + dA) + dE * (255 + dM) - 2 * dE * dQ - dA * dM + 0xff) >> 8);
                        dC = (byte)((2 * dF < dA ? 2 * dR * dF + dR * dIa + dF * dIc : dR * (255 + dA) + dF * (255 + dM) - 2 * dF * dR - dA * dM + 0xff) >> 8);
                        dD = (byte)((2 * dG < dA ? 2 * dS * dG + dS * dIa + dG * dIc : dS * (255 + dA) + dG * (255 + dM) - 2 * dG * dS - dA * dM + 0xff) >> 8);

                        dA = (byte)(dM + dA - ((dM * dA + 0xff) >> 8));
                        dB = (byte)System.Math.Min(0xff, (dB * 0xff + dA / 2) / dA);
                        dC = (byte)System.Math.Min(0xff, (dC * 0xff + dA / 2) / dA);
                        dD = (byte)System.Math.Min(0xff, (dD * 0xff + dA / 2) / dA);

                        previousOutput[activeLock + posX] = (dA << 24) + (dB << 16) + (dC << 8) + dD;
                    }
                }
            }
        }

        /// <summary>
        /// Byte variant with four bytes per pixel in both buffers, colour in the first three and
        /// alpha in the fourth. Pixel posX starts at activeLock + 4*posX in the destination and
        /// rootSession + 4*posX in the source; coverage is one byte per pixel.
        /// </summary>
        internal override void FindView(byte[] previousOutput, int activeLock, int lastNames, byte[] firstColor, int rootSession, byte[] nextCategory, int lastPath)
        {
            byte dA;
            byte dB;
            byte dC;
            byte dD;
            byte dE;
            byte dF;
            byte dG;
            byte dM;
            byte dN;
            byte dO;
            byte dP;
            byte dQ;
            byte dR;
            byte dS;
            int posX = 0;
            
            for (; posX < lastNames; posX++)
            {
                if (nextCategory[lastPath + posX] != 0)
                {
                    // Here dM, dN and dO hold colour and dP holds alpha, so dM and dP swap roles
                    // relative to the int overloads.
                    dM = firstColor[rootSession + 4 * posX];
                    dN = firstColor[rootSession + 4 * posX + 1];
                    dO = firstColor[rootSession + 4 * posX + 2];
                    dP = firstColor[rootSession + 4 * posX + 3];

                    if (nextCategory[lastPath + posX] < 255)
                    {
                        // Coverage scales the fourth byte, the alpha, and leaves colour for the
                        // premultiply below.
                        dP = (byte)((dP * nextCategory[lastPath + posX] + 0xff) >> 8);
                    }
                    if (dP != 0)
                    {
                        dQ = (byte)((dM * dP + 0xff) >> 8);
                        dR = (byte)((dN * dP + 0xff) >> 8);
                        dS = (byte)((dO * dP + 0xff) >> 8);

                        dB = previousOutput[activeLock + 4 * posX];
                        dC = previousOutput[activeLock + 4 * posX + 1];
                        dD = previousOutput[activeLock + 4 * posX + 2];
                        // Destination alpha is the fourth byte, read in the same colour-first
                        // order as the source.
                        dA = previousOutput[activeLock + 4 * posX + 3];
                        dE = (byte)((dB * dA + 0xff) >> 8);
                        dF = (byte)((dC * dA + 0xff) >> 8);
                        dG = (byte)((dD * dA + 0xff) >> 8);

                        var dIa = (byte)(255 - dA);
                        var dIc = (byte)(255 - dP);

                        dB = (byte)((2 * dE < dA ? 2 * dQ * dE + dQ * dIa + dE * dIc : dQ * (255 + dA) + dE * (255 + dP) - 2 * dE * dQ - dA * dP + 0xff) >> 8);
                        dC = (byte)((2 * dF < dA ? 2 * dR * dF + dR * dIa + dF * dIc : dR * (255 + dA) + dF * (255 + dP) - 2 * dF * dR - dA * dP + 0xff) >> 8);
                        dD = (byte)((2 * dG < dA ? 2 * dS * dG + dS * dIa + dG * dIc : dS * (255 + dA) + dG * (255 + dP) - 2 * dG * dS - dA * dP + 0xff) >> 8);

                        dA = (byte)(dP + dA - ((dP * dA + 0xff) >> 8));
                        dB = (byte)System.Math.Min(0xff, (dB * 0xff + dA / 2) / dA);
                        dC = (byte)System.Math.Min(0xff, (dC * 0xff + dA / 2) / dA);
                        dD = (byte)System.Math.Min(0xff, (dD * 0xff + dA / 2) / dA);

                        // Written back in the order read: colour bytes first, alpha fourth.
                        previousOutput[activeLock + 4 * posX] = dB;
                        previousOutput[activeLock + 4 * posX + 1] = dC;
                        previousOutput[activeLock + 4 * posX + 2] = dD;
                        previousOutput[activeLock + 4 * posX + 3] = dA;
                    }
                }
            }
        }

        /// <summary>
        /// Solid ARGB colour into the four-byte layout. The colour is unpacked from the int with
        /// alpha on top and stored with alpha in the fourth byte.
        /// </summary>
        internal override void FindView(byte[] previousOutput, int activeLock, int lastNames, int firstColor, byte[] rootSession, int nextCategory)
        {
            byte dA;
            byte dB;
            byte dC;
            byte dD;
            byte dE;
            byte dF;
            byte dG;
            byte dM;
            byte dN;
            byte dO;
            byte dP;
            byte dQ;
            byte dR;
            byte dS;
            int posX = 0;
            
            for (; posX < lastNames; posX++)
            {
                if (rootSession[nextCategory + posX] != 0)
                {
                    dM = (byte)(((int)((uint)firstColor >> 24) & 0xff));
                    dN = (byte)(((int)((uint)firstColor >> 16) & 0xff));
                    dO = (byte)(((int)((uint)firstColor >> 8) & 0xff));
                    // Low byte of the solid colour, not premultiplied until the source alpha is
                    // final.
                    dP = (byte)((firstColor & 0xff));

                    if (rootSession[nextCategory + posX] < 255)
                    {
                        dM = (byte)((dM * rootSession[nextCategory + posX] + 0xff) >> 8);
                    }
                    if (dM != 0)
                    {
                        dQ = (byte)((dN * dM + 0xff) >> 8);
                        dR = (byte)((dO * dM + 0xff) >> 8);
                        dS = (byte)((dP * dM + 0xff) >> 8);

                        // Destination read colour-first, alpha fourth, as in the per-pixel byte
                        // overload.
                        dB = previousOutput[activeLock + 4 * posX];
                        dC = previousOutput[activeLock + 4 * posX + 1];
                        dD = previousOutput[activeLock + 4 * posX + 2];
                        dA = previousOutput[activeLock + 4 * posX + 3];
                        dE = (byte)((dB * dA + 0xff) >> 8);
                        dF = (byte)((dC * dA + 0xff) >> 8);
                        dG = (byte)((dD * dA + 0xff) >> 8);

                        var dIa = (byte)(255 - dA);
                        var dIc = (byte)(255 - dM);

                        dB = (byte)((2 * dE < dA ? 2 * dQ * dE + dQ * dIa + dE * dIc : dQ * (255 + dA) + dE * (255 + dM) - 2 * dE * dQ - dA * dM + 0xff) >> 8);
                        dC = (byte)((2 * dF < dA ? 2 * dR * dF + dR * dIa + dF * dIc : dR * (255 + dA) + dF * (255 + dM) - 2 * dF * dR - dA * dM + 0xff) >> 8);
                        dD = (byte)((2 * dG < dA ? 2 * dS * dG + dS * dIa + dG * dIc : dS * (255 + dA) + dG * (255 + dM) - 2 * dG * dS - dA * dM + 0xff) >> 8);

                        dA = (byte)(dM + dA - ((dM * dA + 0xff) >> 8));
                        dB = (byte)System.Math.Min(0xff, (dB * 0xff + dA / 2) / dA);
                        dC = (byte)System.Math.Min(0xff, (dC * 0xff + dA / 2) / dA);
                        dD = (byte)System.Math.Min(0xff, (dD * 0xff + dA / 2) / dA);

                        previousOutput[activeLock + 4 * posX] = dB;
                        previousOutput[activeLock + 4 * posX + 1] = dC;
                        previousOutput[activeLock + 4 * posX + 2] = dD;
                        previousOutput[activeLock + 4 * posX + 3] = dA;
                    }
                }
            }
        }

        /// <summary>
        /// The destination holds three colour bytes per pixel and no alpha; the source has four
        /// bytes with alpha fourth. Results are stored without unpremultiplying, since dividing by
        /// an alpha of 255 would change nothing.
        /// </summary>
        internal override void NavigateTemplate(byte[] previousOutput, int activeLock, int lastNames, byte[] firstColor, int rootSession, byte[] nextCategory, int lastPath)
        {
            // Fixed destination alpha: it makes dIa zero and lets destination bytes serve as
            // premultiplied values as read.
            byte dA = 0xff;
            byte dB;
            byte dC;
            byte dD;
            byte dM;
            byte dN;
            byte dO;
            byte dP;
            int posX = 0;
            
            for (; posX < lastNames; posX++)
            {
                if (nextCategory[lastPath + posX] != 0)
                {
                    // dN, dO and dP are source colour and dM is the alpha from the fourth byte;
                    // the source is premultiplied before coverage is applied.
                    dN = firstColor[rootSession + 4 * posX];
                    dO = firstColor[rootSession + 4 * posX + 1];
                    dP = firstColor[rootSession + 4 * posX + 2];
                    dM = firstColor[rootSession + 4 * posX + 3];
                    dN = (byte)((dN * dM + 0xff) >> 8);
                    dO = (byte)((dO * dM + 0xff) >> 8);
                    dP = (byte)((dP * dM + 0xff) >> 8);

                    // Here coverage scales the colour channels as well as alpha, because the
                    // source channels are premultiplied by alpha above.
                    if (nextCategory[lastPath + posX] < 255)
                    {
                        dN = (byte)((dN * nextCategory[lastPath + posX] + 0xff) >> 8);
                        dO = (byte)((dO * nextCategory[lastPath + posX] + 0xff) >> 8);
                        dP = (byte)((dP * nextCategory[lastPath + posX] + 0xff) >> 8);
                        dM = (byte)((dM * nextCategory[lastPath + posX] + 0xff) >> 8);
                    }
                    if (dM != 0)
                    {
                        // The destination stride is 3 bytes per pixel while the source stride
                        // stays 4.
                        dB = previousOutput[activeLock + 3 * posX];
                        dC = previousOutput[activeLock + 3 * posX + 1];
                        dD = previousOutput[activeLock + 3 * posX + 2];

                        var dIa = (byte)(255 - dA);
                        var dIc = (byte)(255 - dM);

                        // dIb is Sa*Da. The light side Sa*Da - 2*(Da-d)*(Sa-s) + s*(1-Da) +
                        // d*(1-Sa) expands to the same sum the four-channel overloads use.
                        var dIb = dM * dA;
                        // With Da at 255, the dark test picks channels 0 to 127. For example, s
                        // 255 at Sa 255 over d 100 gives 2*255*100 = 51000, and 51000>>8 = 199.
                        dB = (byte)((2 * dB < dA ? 2 * dN * dB + dN * dIa + dB * dIc : dIb - 2 * (dA - dB) * (dM - dN) + dN * dIa + dB * dIc + 0xff) >> 8);
                        dC = (byte)((2 * dC < dA ? 2 * dO * dC + dO * dIa + dC * dIc : dIb - 2 * (dA - dC) * (dM - dO) + dO * dIa + dC * dIc + 0xff) >> 8);
                        dD = (byte)((2 * dD < dA ? 2 * dP * dD + dP * dIa + dD * dIc : dIb - 2 * (dA - dD) * (dM - dP) + dP * dIa + dD * dIc + 0xff) >> 8);

                        // Only the three colour bytes are written, as the destination has no alpha
                        // to update.
                        previousOutput[activeLock + 3 * posX] = dB;
                        previousOutput[activeLock + 3 * posX + 1] = dC;
                        previousOutput[activeLock + 3 * posX + 2] = dD;
                    }
                }
            }
        }

        /// <summary>
        /// Solid ARGB colour over the opaque three-byte layout. For each covered pixel the colour
        /// is unpacked and premultiplied, then blended as in the per-pixel version.
        /// </summary>
        internal override void NavigateTemplate(byte[] previousOutput, int activeLock, int lastNames, int firstColor, byte[] rootSession, int nextCategory)
        {
            byte dA = 0xff;
            byte dB;
            byte dC;
            byte dD;
            byte dM;
            byte dN;
            byte dO;
            byte dP;
            int posX = 0;
            
            for (; posX < lastNames; posX++)
            {
                if (rootSession[nextCategory + posX] != 0)
                {
                    // Logical shifts through uint keep alpha intact for values above 127.
                    dM = (byte)((int)((uint)firstColor >> 24) & 0xff);
                    dN = (byte)((int)((uint)firstColor >> 16) & 0xff);
                    dO = (byte)((int)((uint)firstColor >> 8) & 0xff);
                    dP = (byte)((int)((uint)firstColor & 0xff));
                    dN = (byte)((dN * dM + 0xff) >> 8);
                    dO = (byte)((dO * dM + 0xff) >> 8);
                    dP = (byte)((dP * dM + 0xff) >> 8);

                    if (rootSession[nextCategory + posX] < 255)
                    {
                        dN = (byte)((dN * rootSession[nextCategory + posX] + 0xff) >> 8);
                        dO = (byte)((dO * rootSession[nextCategory + posX] + 0xff) >> 8);
                        dP = (byte)((dP * rootSession[nextCategory + posX] + 0xff) >> 8);
                        dM = (byte)((dM * rootSession[nextCategory + posX] + 0xff) >> 8);
                    }
                    // Zero alpha after coverage leaves the destination bytes unchanged.
                    if (dM != 0)
                    {
                        dB = previousOutput[activeLock + 3 * posX];
                        dC = previousOutput[activeLock + 3 * posX + 1];
                        dD = previousOutput[activeLock + 3 * posX + 2];

                        var dIa = (byte)(255 - dA);
                        var dIc = (byte)(255 - dM);
                        var dIb = dM * dA;
                        dB = (byte)((2 * dB < dA ? 2 * dN * dB + dN * dIa + dB * dIc : dIb - 2 * (dA - dB) * (dM - dN) + dN * dIa + dB * dIc + 0xff) >> 8);
                        dC = (byte)((2 * dC < dA ? 2 * dO * dC + dO * dIa + dC * dIc : dIb - 2 * (dA - dC) * (dM - dO) + dO * dIa + dC * dIc + 0xff) >> 8);
                        dD = (byte)((2 * dD < dA ? 2 * dP * dD + dP * dIa + dD * dIc : dIb - 2 * (dA - dD) * (dM - dP) + dP * dIa + dD * dIc + 0xff) >> 8);

                        previousOutput[activeLock + 3 * posX] = dB;
                        previousOutput[activeLock + 3 * posX + 1] = dC;
                        previousOutput[activeLock + 3 * posX + 2] = dD;
                    }
                }
            }
        }

        /// <summary>
        /// One gray byte per destination pixel, treated as opaque. The source holds two bytes per
        /// pixel, gray then alpha, at rootSession + 2*posX.
        /// </summary>
        internal override void EditConnection(byte[] previousOutput, int activeLock, int lastNames, byte[] firstColor, int rootSession, byte[] nextCategory, int lastPath)
        {
            byte dA = 0xff;
            byte dB;
            byte dC;
            byte dD;
            int posX = 0;
            
            for (; posX < lastNames; posX++)
            {
                if (nextCategory[lastPath + posX] != 0)
                {
                    // dD begins as source gray and is replaced by its premultiplied value; dC is
                    // source alpha.
                    dD = firstColor[rootSession + 2 * posX];
                    dC = firstColor[rootSession + 2 * posX + 1];
                    dD = (byte)((dD * dC + 0xff) >> 8);

                    if (nextCategory[lastPath + posX] < 255)
                    {
                        // Coverage scales premultiplied gray and alpha together, so gray stays no
                        // larger than alpha.
                        dD = (byte)((dD * nextCategory[lastPath + posX] + 0xff) >> 8);
                        dC = (byte)((dC * nextCategory[lastPath + posX] + 0xff) >> 8);
                    }
                    if (dC != 0)
                    {
                        // The destination stride is 1 byte per pixel against the source's 2.
                        dB = previousOutput[activeLock + posX];

                        var dIa = (byte)(255 - dA);
                        var dIc = (byte)(255 - dC);

                        var dIb = dC * dA;
                        // The same overlay step as the three-byte overloads with Da at 255,
                        // applied to the single gray channel.
                        dB = (byte)((2 * dB < dA ? 2 * dD * dB + dD * dIa + dB * dIc : dIb - 2 * (dA - dB) * (dC - dD) + dD * dIa + dB * dIc + 0xff) >> 8);

                        previousOutput[activeLock + posX] = dB;
                    }
                }
            }
        }

        /// <summary>
        /// Solid gray variant: firstColor carries gray in bits 0-7 and alpha in bits 8-15, and
        /// higher bits are ignored.
        /// </summary>
        internal override void EditConnection(byte[] previousOutput, int activeLock, int lastNames, int firstColor, byte[] rootSession, int nextCategory)
        {
            byte dA = 0xff;
            byte dB;
            byte dC;
            byte dE;
            int posX = 0;
            
            for (; posX < lastNames; posX++)
            {
                if (rootSession[nextCategory + posX] != 0)
                {
                    // The signed shift is harmless here because the mask keeps only bits 8-15.
                    dC = (byte)((firstColor >> 8) & 0xff);
                    dE = (byte)((int)((uint)firstColor & 0xff));
                    dE = (byte)((dE * dC + 0xff) >> 8);

                    if (rootSession[nextCategory + posX] < 255)
                    {
                        // As in the per-pixel gray overload, coverage scales the premultiplied
                        // gray along with the alpha.
                        dE = (byte)((dE * rootSession[nextCategory + posX] + 0xff) >> 8);
                        dC = (byte)((dC * rootSession[nextCategory + posX] + 0xff) >> 8);
                    }
                    if (dC != 0)
                    {
                        dB = previousOutput[activeLock + posX];

                        var dIa = (byte)(255 - dA);
                        var dIc = (byte)(255 - dC);

                        var dIb = dC * dA;
                        dB = (byte)((2 * dB < dA ? 2 * dE * dB + dE * dIa + dB * dIc : dIb - 2 * (dA - dB) * (dC - dE) + dE * dIa + dB * dIc + 0xff) >> 8);

                        previousOutput[activeLock + posX] = dB;
                    }
                }
            }
        }
    }
}
