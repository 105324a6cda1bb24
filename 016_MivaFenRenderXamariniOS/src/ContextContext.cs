/*
 * Blends source pixels into a destination buffer in place with the multiply formula s*d + s*(1-Da)
 * + d*(1-Sa). There are overloads for packed ARGB ints, four bytes per pixel with alpha fourth,
 * three opaque colour bytes, one opaque gray byte, and two bytes per pixel of gray then alpha.
 * Each overload walks lastNames pixels, skips pixels with zero coverage or zero scaled alpha, and
 * scales source alpha by coverage below 255. Layouts with a destination alpha premultiply the
 * destination, blend, set alpha to Sa + Da - Sa*Da and divide it back out; a transparent
 * destination takes the source instead. Opaque layouts fix destination alpha at 255 and store the
 * blend directly.
 */
using global::MivaFen.Render;

namespace MivaFen.Render.Xamarin.iOS
{
    /// <summary>
    /// Supplies the multiply span routines for the LineTable overrides and keeps no state of its
    /// own.
    /// </summary>
    internal class ContextContext : LineTable
    {
        public ContextContext()
        {
        }

        /// <summary>
        /// Per-pixel ARGB source over an ARGB destination. previousOutput from activeLock is the
        /// destination, firstColor from rootSession the source, and nextCategory from lastPath the
        /// coverage, one element of each per pixel. Colours are not premultiplied at either end.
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
            
            for (; posX < lastNames; posX++)
            {
                if (nextCategory[lastPath + posX] != 0)
                {
                    // Alpha is the top byte of the source int, and the mask undoes the sign
                    // extension of the shift.
                    dM = (byte)((firstColor[rootSession + posX] >> 24) & 0xff);
                    dN = (byte)((firstColor[rootSession + posX] >> 16) & 0xff);
                    dO = (byte)((firstColor[rootSession + posX] >> 8) & 0xff);
                    dP = (byte)((firstColor[rootSession + posX] & 0xff));

                    // Coverage below 255 scales only alpha; the colour is premultiplied after,
                    // with the final alpha.
                    if (nextCategory[lastPath + posX] < 255)
                    {
                        dM = (byte)((dM * nextCategory[lastPath + posX] + 0xff) >> 8);
                    }
                    // Zero alpha after coverage leaves the pixel untouched and keeps the later
                    // divisor nonzero.
                    if (dM != 0)
                    {
                        dQ = (byte)((dN * dM + 0xff) >> 8);
                        dR = (byte)((dO * dM + 0xff) >> 8);
                        dS = (byte)((dP * dM + 0xff) >> 8);

                        // The destination is unpacked the same way, alpha from the top byte.
                        dA = (byte)(previousOutput[activeLock + posX] >> 24 & 0xff);
                        dB = (byte)(previousOutput[activeLock + posX] >> 16 & 0xff);
                        dC = (byte)(previousOutput[activeLock + posX] >> 8 & 0xff);
                        dD = (byte)(previousOutput[activeLock + posX] & 0xff);

                        // With destination alpha 0 the formula reduces to s and the alpha to Sa.
                        // This branch stores the unpremultiplied source and scaled alpha directly,
                        // avoiding rounding through premultiply and divide.
                        if (dA != 0)
                        {
                            dE = (byte)((dB * dA + 0xff) >> 8);
                            dF = (byte)((dC * dA + 0xff) >> 8);
                            dG = (byte)((dD * dA + 0xff) >> 8);

                            // dIa is 255 minus source alpha and dIc is 255 minus destination
                            // alpha.
                            var dIa = (byte)(255 - dM);
                            var dIc = (byte)(255 - dA);

                            // Each product is on a 255*255 scale, and >>8 returns it to a byte.
                            // For example, s 200 and d 100 at full alphas give (20000+0+0+255)>>8
                            // = 79, close to 200*100/255.
                            dB = (byte)((dQ * dE + dQ * dIc + dE * dIa + 0xff) >> 8);
                            dC = (byte)((dR * dF + dR * dIc + dF * dIa + 0xff) >> 8);
                            dD = (byte)((dS * dG + dS * dIc + dG * dIa + 0xff) >> 8);

                            // The new alpha is at least Sa, which is nonzero here, so the
                            // divisions below are defined.
                            dA = (byte)(dM + dA - ((dM * dA + 0xff) >> 8));
                            dB = (byte)System.Math.Min(0xff, (dB * 0xff + dA / 2) / dA);
                            dC = (byte)System.Math.Min(0xff, (dC * 0xff + dA / 2) / dA);
                            dD = (byte)System.Math.Min(0xff, (dD * 0xff + dA / 2) / dA);
                        }
                        else
                        {
                            // Copies the unpremultiplied source channels, paired with the alpha
                            // after coverage.
                            dB = dN;
                            dC = dO;
                            dD = dP;
                            dA = dM;
                        }

                        // The channels are written back unpremultiplied, like the inputs, which
                        // had to be premultiplied first.
                        previousOutput[activeLock + posX] = (dA << 24) + (dB << 16) + (dC << 8) + dD;
                    }
                }
            }
        }

        /// <summary>
        /// Solid ARGB colour: the colour bytes are unpacked once before the loop, and only alpha is
        /// reread per pixel because coverage overwrites it. In this overload dM, dN and dO are
        /// colour and dH is alpha.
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
            byte dH;
            byte dM = (byte)((int)((uint)firstColor >> 16) & 0xff);
            byte dN = (byte)((int)((uint)firstColor >> 8) & 0xff);
            byte dO = (byte)((int)((uint)firstColor & 0xff));
            int posX = 0;
            
            for (; posX < lastNames; posX++)
            {
                if (rootSession[nextCategory + posX] != 0)
                {
                    // A signed shift of firstColor, but the mask keeps only the alpha byte.
                    dH = (byte)((firstColor >> 24) & 0xff);

                    if (rootSession[nextCategory + posX] < 255)
                    {
                        dH = (byte)((dH * rootSession[nextCategory + posX] + 0xff) >> 8);
                    }
                    if (dH != 0)
                    {
                        // Premultiplied into fresh locals so dM, dN and dO stay unscaled for the
                        // next pixel and for the transparent-destination branch.
                        byte dP = (byte)((dM * dH + 0xff) >> 8);
                        byte dQ = (byte)((dN * dH + 0xff) >> 8);
                        byte dR = (byte)((dO * dH + 0xff) >> 8);

                        dA = (byte)(previousOutput[activeLock + posX] >> 24 & 0xff);
                        dB = (byte)(previousOutput[activeLock + posX] >> 16 & 0xff);
                        dC = (byte)(previousOutput[activeLock + posX] >> 8 & 0xff);
                        dD = (byte)(previousOutput[activeLock + posX] & 0xff);

                        if (dA != 0)
                        {
                            dE = (byte)((dB * dA + 0xff) >> 8);
                            dF = (byte)((dC * dA + 0xff) >> 8);
                            dG = (byte)((dD * dA + 0xff) >> 8);

                            var dIa = (byte)(255 - dH);
                            var dIc = (byte)(255 - dA);

                            dB = (byte)((dP * dE + dP * dIc + dE * dIa + 0xff) >> 8);
                            dC = (byte)((dQ * dF + dQ * dIc + dF * dIa + 0xff) >> 8);
                            dD = (byte)((dR * dG + dR * dIc + dG * dIa + 0xff) >> 8);

                            // Combined alpha is at least dH, which is nonzero inside this branch,
                            // so the divisor below is never 0.
                            dA = (byte)(dH + dA - ((dH * dA + 0xff) >> 8));
                            dB = (byte)System.Math.Min(0xff, (dB * 0xff + dA / 2) / dA);
                            dC = (byte)System.Math.Min(0xff, (dC * 0xff + dA / 2) / dA);
                            dD = (byte)System.Math.Min(0xff, (dD * 0xff + dA / 2) / dA);
                        }
                        else
                        {
                            // A transparent destination takes the solid colour as stored and the
                            // coverage-scaled alpha.
                            dB = dM;
                            dC = dN;
                            dD = dO;
                            dA = dH;
                        }

                        previousOutput[activeLock + posX] = (dA << 24) + (dB << 16) + (dC << 8) + dD;
                    }
                }
            }
        }

        /// <summary>
        /// Four bytes per pixel in both buffers, colour first and alpha fourth, at activeLock +
        /// 4*posX and rootSession + 4*posX; dP is the source alpha here.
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
                    dM = firstColor[rootSession + 4 * posX];
                    dN = firstColor[rootSession + 4 * posX + 1];
                    dO = firstColor[rootSession + 4 * posX + 2];
                    dP = firstColor[rootSession + 4 * posX + 3];

                    if (nextCategory[lastPath + posX] < 255)
                    {
                        // Coverage scales the fourth byte, the source alpha.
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
                        // Destination alpha is the fourth byte, and it selects between the blend
                        // and the straight copy below.
                        dA = previousOutput[activeLock + 4 * posX + 3];

                        if (dA != 0)
                        {
                            dE = (byte)((dB * dA + 0xff) >> 8);
                            dF = (byte)((dC * dA + 0xff) >> 8);
                            dG = (byte)((dD * dA + 0xff) >> 8);

                            var dIa = (byte)(255 - dP);
                            var dIc = (byte)(255 - dA);

                            dB = (byte)((dQ * dE + dQ * dIc + dE * dIa + 0xff) >> 8);
                            dC = (byte)((dR * dF + dR * dIc + dF * dIa + 0xff) >> 8);
                            dD = (byte)((dS * dG + dS * dIc + dG * dIa + 0xff) >> 8);

                            dA = (byte)(dP + dA - ((dP * dA + 0xff) >> 8));
                            dB = (byte)System.Math.Min(0xff, (dB * 0xff + dA / 2) / dA);
                            dC = (byte)System.Math.Min(0xff, (dC * 0xff + dA / 2) / dA);
                            dD = (byte)System.Math.Min(0xff, (dD * 0xff + dA / 2) / dA);
                        }
                        else
                        {
                            // Source colour and scaled alpha replace a transparent destination
                            // pixel.
                            dB = dM;
                            dC = dN;
                            dD = dO;
                            dA = dP;
                        }

                        // Stored in the order read, alpha in the fourth byte.
                        previousOutput[activeLock + 4 * posX] = dB;
                        previousOutput[activeLock + 4 * posX + 1] = dC;
                        previousOutput[activeLock + 4 * posX + 2] = dD;
                        previousOutput[activeLock + 4 * posX + 3] = dA;
                    }
                }
            }
        }

        /// <summary>
        /// Solid ARGB colour into the four-byte layout; colour is unpacked once and alpha is
        /// recomputed per pixel.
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
            byte dH;
            byte dM = (byte)((int)((uint)firstColor >> 16) & 0xff);
            byte dN = (byte)((int)((uint)firstColor >> 8) & 0xff);
            byte dO = (byte)((int)((uint)firstColor & 0xff));
            int posX = 0;
            
            for (; posX < lastNames; posX++)
            {
                if (rootSession[nextCategory + posX] != 0)
                {
                    dH = (byte)((firstColor >> 24) & 0xff);

                    if (rootSession[nextCategory + posX] < 255)
                    {
                        dH = (byte)((dH * rootSession[nextCategory + posX] + 0xff) >> 8);
                    }
                    if (dH != 0)
                    {
                        // Premultiplied copies keep dM, dN and dO intact across pixels.
                        byte dP = (byte)((dM * dH + 0xff) >> 8);
                        byte dQ = (byte)((dN * dH + 0xff) >> 8);
                        byte dR = (byte)((dO * dH + 0xff) >> 8);

                        dB = previousOutput[activeLock + 4 * posX];
                        dC = previousOutput[activeLock + 4 * posX + 1];
                        dD = previousOutput[activeLock + 4 * posX + 2];
                        dA = previousOutput[activeLock + 4 * posX + 3];

                        if (dA != 0)
                        {
                            dE = (byte)((dB * dA + 0xff) >> 8);
                            dF = (byte)((dC * dA + 0xff) >> 8);
                            dG = (byte)((dD * dA + 0xff) >> 8);

                            var dIa = (byte)(255 - dH);
                            var dIc = (byte)(255 - dA);

                            dB = (byte)((dP * dE + dP * dIc + dE * dIa + 0xff) >> 8);
                            dC = (byte)((dQ * dF + dQ * dIc + dF * dIa + 0xff) >> 8);
                            dD = (byte)((dR * dG + dR * dIc + dG * dIa + 0xff) >> 8);

                            dA = (byte)(dH + dA - ((dH * dA + 0xff) >> 8));
                            dB = (byte)System.Math.Min(0xff, (dB * 0xff + dA / 2) / dA);
                            dC = (byte)System.Math.Min(0xff, (dC * 0xff + dA / 2) / dA);
                            dD = (byte)System.Math.Min(0xff, (dD * 0xff + dA / 2) / dA);
                        }
                        else
                        {
                            // With destination alpha 0 the unscaled solid colour and its scaled
                            // alpha are written.
                            dB = dM;
                            dC = dN;
                            dD = dO;
                            dA = dH;
                        }

                        previousOutput[activeLock + 4 * posX] = dB;
                        previousOutput[activeLock + 4 * posX + 1] = dC;
                        previousOutput[activeLock + 4 * posX + 2] = dD;
                        previousOutput[activeLock + 4 * posX + 3] = dA;
                    }
                }
            }
        }

        /// <summary>
        /// Opaque three-byte destination with a four-byte source. dA is fixed at 255, so
        /// destination bytes equal their premultiplied values and are copied into dE, dF and dG
        /// unchanged. No alpha is written, so there is neither a divide nor a
        /// transparent-destination branch.
        /// </summary>
        internal override void NavigateTemplate(byte[] previousOutput, int activeLock, int lastNames, byte[] firstColor, int rootSession, byte[] nextCategory, int lastPath)
        {
            byte dA = 0xff;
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
                    dN = firstColor[rootSession + 4 * posX];
                    dO = firstColor[rootSession + 4 * posX + 1];
                    dP = firstColor[rootSession + 4 * posX + 2];
                    // The source alpha is the fourth byte, and coverage scales it before the
                    // premultiply.
                    dM = firstColor[rootSession + 4 * posX + 3];

                    if (nextCategory[lastPath + posX] < 255)
                    {
                        dM = (byte)((dM * nextCategory[lastPath + posX] + 0xff) >> 8);
                    }
                    if (dM != 0)
                    {
                        dQ = (byte)((dN * dM + 0xff) >> 8);
                        dR = (byte)((dO * dM + 0xff) >> 8);
                        dS = (byte)((dP * dM + 0xff) >> 8);

                        // The destination stride is 3 bytes per pixel, the source stride 4.
                        dB = previousOutput[activeLock + 3 * posX];
                        dC = previousOutput[activeLock + 3 * posX + 1];
                        dD = previousOutput[activeLock + 3 * posX + 2];
                        dE = dB;
                        dF = dC;
                        dG = dD;

                        var dIa = (byte)(255 - dM);
                        // dIc is 0 with the fixed alpha, which drops the s*(1-Da) term from the
                        // sum.
                        var dIc = (byte)(255 - dA);
                        // Multiplying by white keeps the destination: s 255 at Sa 255 over d 128
                        // gives (32640+0+0+255)>>8 = 128.
                        dB = (byte)((dQ * dE + dQ * dIc + dE * dIa + 0xff) >> 8);
                        dC = (byte)((dR * dF + dR * dIc + dF * dIa + 0xff) >> 8);
                        dD = (byte)((dS * dG + dS * dIc + dG * dIa + 0xff) >> 8);
                        // Only colour is written back; the destination carries no alpha.
                        previousOutput[activeLock + 3 * posX] = dB;
                        previousOutput[activeLock + 3 * posX + 1] = dC;
                        previousOutput[activeLock + 3 * posX + 2] = dD;
                    }
                }
            }
        }

        /// <summary>
        /// Solid ARGB colour over the opaque three-byte layout; colour bytes are read once and
        /// alpha per pixel.
        /// </summary>
        internal override void NavigateTemplate(byte[] previousOutput, int activeLock, int lastNames, int firstColor, byte[] rootSession, int nextCategory)
        {
            byte dA = 0xff;
            byte dB;
            byte dC;
            byte dD;
            byte dE;
            byte dF;
            byte dG;
            byte dH;
            byte dM = (byte)((int)((uint)firstColor >> 16) & 0xff);
            byte dN = (byte)((int)((uint)firstColor >> 8) & 0xff);
            byte dO = (byte)((int)((uint)firstColor & 0xff));
            int posX = 0;
            for (; posX < lastNames; posX++)
            {
                if (rootSession[nextCategory + posX] != 0)
                {
                    // Alpha is recomputed for each pixel because coverage scales it in place.
                    dH = (byte)((firstColor >> 24) & 0xff);

                    if (rootSession[nextCategory + posX] < 255)
                    {
                        dH = (byte)((dH * rootSession[nextCategory + posX] + 0xff) >> 8);
                    }
                    if (dH != 0)
                    {
                        // Fresh locals hold the premultiplied colour so the unpacked bytes stay
                        // reusable.
                        byte dP = (byte)((dM * dH + 0xff) >> 8);
                        byte dQ = (byte)((dN * dH + 0xff) >> 8);
                        byte dR = (byte)((dO * dH + 0xff) >> 8);

                        dB = previousOutput[activeLock + 3 * posX];
                        dC = previousOutput[activeLock + 3 * posX + 1];
                        dD = previousOutput[activeLock + 3 * posX + 2];
                        dE = dB;
                        dF = dC;
                        dG = dD;

                        var dIa = (byte)(255 - dH);
                        var dIc = (byte)(255 - dA);
                        dB = (byte)((dP * dE + dP * dIc + dE * dIa + 0xff) >> 8);
                        dC = (byte)((dQ * dF + dQ * dIc + dF * dIa + 0xff) >> 8);
                        dD = (byte)((dR * dG + dR * dIc + dG * dIa + 0xff) >> 8);
                        previousOutput[activeLock + 3 * posX] = dB;
                        previousOutput[activeLock + 3 * posX + 1] = dC;
                        previousOutput[activeLock + 3 * posX + 2] = dD;
                    }
                }
            }
        }

        /// <summary>
        /// Opaque one-byte gray destination with a two-byte source of gray then alpha at
        /// rootSession + 2*posX.
        /// </summary>
        internal override void EditConnection(byte[] previousOutput, int activeLock, int lastNames, byte[] firstColor, int rootSession, byte[] nextCategory, int lastPath)
        {
            byte dA = 0xff;
            byte dB;
            byte dC;
            byte dD;
            byte dE;
            int posX = 0;
            for (; posX < lastNames; posX++)
            {
                if (nextCategory[lastPath + posX] != 0)
                {
                    dD = firstColor[rootSession + 2 * posX];
                    dC = firstColor[rootSession + 2 * posX + 1];

                    if (nextCategory[lastPath + posX] < 255)
                    {
                        dC = (byte)((dC * nextCategory[lastPath + posX] + 0xff) >> 8);
                    }
                    if (dC != 0)
                    {
                        // Source gray is premultiplied after coverage has scaled alpha; dD is then
                        // reused to hold the destination gray.
                        dE = (byte)((dD * dC + 0xff) >> 8);

                        dB = previousOutput[activeLock + posX];
                        dD = dB;

                        var dIa = (byte)(255 - dC);
                        var dIc = (byte)(255 - dA);
                        // With dIc 0 this is s*d + d*(1-Sa), rounded back to a byte.
                        dB = (byte)((dE * dD + dE * dIc + dD * dIa + 0xff) >> 8);
                        previousOutput[activeLock + posX] = dB;
                    }
                }
            }
        }

        /// <summary>
        /// Solid gray variant: bits 0-7 give gray, read once before the loop, and bits 8-15 give
        /// alpha, reread per pixel.
        /// </summary>
        internal override void EditConnection(byte[] previousOutput, int activeLock, int lastNames, int firstColor, byte[] rootSession, int nextCategory)
        {
            byte dA = 0xff;
            byte dB;
            byte dC;
            byte dD;
            byte dE = (byte)((int)((uint)firstColor & 0xff));
            int posX = 0;
            for (; posX < lastNames; posX++)
            {
                if (rootSession[nextCategory + posX] != 0)
                {
                    // The mask makes the signed shift safe for any firstColor.
                    dD = (byte)((firstColor >> 8) & 0xff);

                    if (rootSession[nextCategory + posX] < 255)
                    {
                        dD = (byte)((dD * rootSession[nextCategory + posX] + 0xff) >> 8);
                    }
                    if (dD != 0)
                    {
                        // Gray premultiplied by this pixel's scaled alpha; dE itself stays
                        // unscaled.
                        byte dF = (byte)((dE * dD + 0xff) >> 8);

                        dB = previousOutput[activeLock + posX];
                        dC = dB;

                        var dIa = (byte)(255 - dD);
                        var dIc = (byte)(255 - dA);
                        dB = (byte)((dF * dC + dF * dIc + dC * dIa + 0xff) >> 8);
                        previousOutput[activeLock + posX] = dB;
                    }
                }
            }
        }

        /// <summary>
        /// Two bytes per pixel in both buffers, gray then alpha, at activeLock + 2*posX and
        /// rootSession + 2*posX. The destination keeps its own alpha, so the gray is
        /// unpremultiplied after the blend.
        /// </summary>
        internal override void OrderImage(byte[] previousOutput, int activeLock, int lastNames, byte[] firstColor, int rootSession, byte[] nextCategory, int lastPath)
        {
            byte dA;
            byte dB;
            byte dC;
            byte dD;
            byte dE;
            int posX = 0;
            for (; posX < lastNames; posX++)
            {
                if (nextCategory[lastPath + posX] != 0)
                {
                    dD = firstColor[rootSession + 2 * posX];
                    dE = firstColor[rootSession + 2 * posX + 1];

                    if (nextCategory[lastPath + posX] < 255)
                    {
                        // Coverage scales the source alpha only; the gray is premultiplied
                        // afterwards.
                        dE = (byte)((dE * nextCategory[lastPath + posX] + 0xff) >> 8);
                    }
                    if (dE != 0)
                    {
                        // Premultiplied source gray, e.g. gray 200 at alpha 128 gives
                        // (25600+255)>>8 = 100.
                        byte dF = (byte)((dD * dE + 0xff) >> 8);

                        // Destination gray and alpha from the even and odd bytes of the pair.
                        dB = previousOutput[activeLock + 2 * posX];
                        dA = previousOutput[activeLock + 2 * posX + 1];
                        if (dA != 0)
                        {
                            // The destination gray is scaled by destination alpha before it is
                            // used as d in the blend, as in the colour overloads.
                            dC = (byte)((dB * dA + 0xff) >> 8);

                            var dIa = (byte)(255 - dE);
                            var dIc = (byte)(255 - dA);

                            dB = (byte)((dF * dC + dF * dIc + dC * dIa + 0xff) >> 8);
                            // Result alpha is Sa + Da - Sa*Da.
                            dA = (byte)(dE + dA - ((dE * dA + 0xff) >> 8));
                            // Rounded unpremultiply, clamped at 255. For example, blended gray 50
                            // at new alpha 200 gives (12750+100)/200 = 64.
                            dB = (byte)System.Math.Min(0xff, (dB * 0xff + dA / 2) / dA);
                        }
                        else
                        {
                            // With destination alpha 0 the source gray and coverage-scaled alpha
                            // replace the pixel.
                            dB = dD;
                            dA = dE;
                        }

                        // Stored as the same gray-then-alpha pair that was read.
                        previousOutput[activeLock + 2 * posX] = dB;
                        previousOutput[activeLock + 2 * posX + 1] = dA;
                    }
                }
            }
        }

        /// <summary>
        /// Solid gray with alpha in bits 8-15 over the two-byte gray-alpha layout. The gray is read
        /// once and the alpha per pixel.
        /// </summary>
        internal override void OrderImage(byte[] previousOutput, int activeLock, int lastNames, int firstColor, byte[] rootSession, int nextCategory)
        {
            byte dA;
            byte dB;
            byte dC;
            byte dD;
            byte dE = (byte)((int)((uint)firstColor & 0xff));
            int posX = 0;
            for (; posX < lastNames; posX++)
            {
                if (rootSession[nextCategory + posX] != 0)
                {
                    dD = (byte)((firstColor >> 8) & 0xff);

                    if (rootSession[nextCategory + posX] < 255)
                    {
                        dD = (byte)((dD * rootSession[nextCategory + posX] + 0xff) >> 8);
                    }
                    if (dD != 0)
                    {
                        // Premultiplied into a new local so dE keeps the plain gray for the
                        // transparent branch.
                        byte dF = (byte)((dE * dD + 0xff) >> 8);
                        dB = previousOutput[activeLock + 2 * posX];
                        dA = previousOutput[activeLock + 2 * posX + 1];
                        if (dA != 0)
                        {
                            dC = (byte)((dB * dA + 0xff) >> 8);
                            var dIa = (byte)(255 - dD);
                            var dIc = (byte)(255 - dA);

                            dB = (byte)((dF * dC + dF * dIc + dC * dIa + 0xff) >> 8);
                            // The new alpha is at least dD, which is nonzero here, so the divisor
                            // is never 0.
                            dA = (byte)(dD + dA - ((dD * dA + 0xff) >> 8));
                            dB = (byte)System.Math.Min(0xff, (dB * 0xff + dA / 2) / dA);
                        }
                        else
                        {
                            // A transparent destination takes the plain solid gray with its
                            // coverage-scaled alpha.
                            dB = dE;
                            dA = dD;
                        }
                        previousOutput[activeLock + 2 * posX] = dB;
                        previousOutput[activeLock + 2 * posX + 1] = dA;
                    }
                }
            }
        }
    }
}
