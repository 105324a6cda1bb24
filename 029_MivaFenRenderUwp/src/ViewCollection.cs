/*
 * Composites source pixels onto a destination buffer in place, using the same layouts, coverage
 * scaling, zero-skips and alpha union as EditorService but a different per-channel formula. A
 * channel becomes Sc·(255 − Da) + Dc·(255 − Sa), shifted right by 8, when the source channel is
 * zero or Sc·Da + Dc·Sa does not exceed Sa·Da. Otherwise Sa·(Sc·Da + Dc·Sa − Sa·Da)/Sc is added
 * and the sum is rounded. The forms that carry a destination alpha also clamp that sum to 0xffff
 * before the shift. Besides the ARGB int, four-byte, three-byte and single-channel forms, this
 * class also blends into two-byte value-plus-alpha destinations.
 */
namespace MivaFen.Render.Uwp
{
    /// <summary>
    /// Every method overrides a ProjectToken member, so the parameter names follow the base
    /// signature and are read by position. In order they are: the destination and its start index,
    /// the pixel count, the source, and the coverage array, each with its own offset.
    /// </summary>
    internal class ViewCollection : ProjectToken
    {
        /// <summary>
        /// Packed ARGB source array onto packed ARGB destination, with per-pixel coverage from
        /// filterSet at lineInstance + i.
        /// </summary>
        internal override void EditTreeNode(int[] dataHeader, int wrapperSet, int variableHandle, int[] firstLine, int keywordsHeader, byte[] filterSet, int lineInstance)
        {
            byte aTarget, rTarget, gTarget, bTarget, aSource, rSource, gSource, bSource;

            for (var i = 0; i < variableHandle; i++)
            {
                if (filterSet[lineInstance + i] == 0) continue;
                
                aSource = (byte)(((firstLine[keywordsHeader + i]) >> 24) & 0xff);
                rSource = (byte)(((firstLine[keywordsHeader + i]) >> 16) & 0xff);
                gSource = (byte)(((firstLine[keywordsHeader + i]) >> 8) & 0xff);
                bSource = (byte)(((firstLine[keywordsHeader + i])) & 0xff);

                if (filterSet[lineInstance + i] < 255)
                {
                    aSource = (byte)(aSource * filterSet[lineInstance + i] + 255 >> 8);
                }

                if (aSource == 0) continue;

                aTarget = (byte)(((dataHeader[wrapperSet + i]) >> 24) & 0xff);
                rTarget = (byte)(((dataHeader[wrapperSet + i]) >> 16) & 0xff);
                gTarget = (byte)(((dataHeader[wrapperSet + i]) >> 8) & 0xff);
                bTarget = (byte)(((dataHeader[wrapperSet + i])) & 0xff);

                int tempA = (byte)(255 - aTarget);
                int tempAS = (byte)(255 - aSource);

                int mr = rTarget * aSource, mg = gTarget * aSource, mb = bTarget * aSource;
                int ra = rSource * aTarget, ga = gSource * aTarget, ba = bSource * aTarget, asa = aSource * aTarget;

                // The rSource == 0 test sends zero channels to the first branch, so the division
                // by rSource never sees zero. Math.Min caps the sum at 0xffff, so the value after
                // >> 8 stays within 0–255 before the byte cast. Example, both opaque with Sc 100
                // and Dc 200: 25500 + 51000 − 65025 = 11475, and 255·11475/100 = 29261. Adding 0 +
                // 0 + 255 gives 29516, and >> 8 yields 115.
                rTarget = (byte)((rSource == 0 || ra + mr <= asa)
                    ? ((int)(rSource * tempA) + (int)(rTarget * tempAS)) >> 8
                    : (System.Math.Min((int)(aSource * (ra + mr - asa)) / rSource + (int)(rSource * tempA) + (int)(rTarget * tempAS) + 255, 0xffff) >> 8));

                gTarget = (byte)((gSource == 0 || ga + mg <= asa)
                   ? ((int)(gSource * tempA) + (int)(gTarget * tempAS)) >> 8
                   : (System.Math.Min((int)(aSource * (ga + mg - asa)) / gSource + (int)(gSource * tempA) + (int)(gTarget * tempAS) + 255, 0xffff) >> 8));

                bTarget = (byte)((bSource == 0 || ba + mb <= asa)
                   ? ((int)(bSource * tempA) + (int)(bTarget * tempAS)) >> 8
                   : (System.Math.Min((int)(aSource * (ba + mb - asa)) / bSource + (int)(bSource * tempA) + (int)(bTarget * tempAS) + 255, 0xffff) >> 8));

                aTarget = (byte)(aSource + aTarget - (aSource * aTarget + 255 >> 8));

                dataHeader[wrapperSet + i] = (aTarget << 24) + (rTarget << 16) + (gTarget << 8) + (bTarget);
            }
        }
        /// <summary>
        /// Solid-color ARGB form: the one packed color in firstLine is applied to every pixel, with
        /// coverage taken from keywordsHeader at filterSet + i.
        /// </summary>
        internal override void EditTreeNode(int[] dataHeader, int wrapperSet, int variableHandle, int firstLine, byte[] keywordsHeader, int filterSet)
        {
            byte aTarget, rTarget, gTarget, bTarget, aSource, rSource, gSource, bSource;

            // The color bytes are the same for every pixel, so they are unpacked once before the
            // loop. aSource, by contrast, is re-read per pixel because coverage scaling overwrites
            // it.
            byte rSourcePr = (byte)(((firstLine) >> 16) & 0xff);
            byte gSourcePr = (byte)(((firstLine) >> 8) & 0xff);
            byte bSourcePr = (byte)(((firstLine)) & 0xff);

            for (var i = 0; i < variableHandle; i++)
            {
                if (keywordsHeader[filterSet + i] == 0) continue;

                aSource = (byte)(((firstLine) >> 24) & 0xff);
                
                rSource = rSourcePr;
                gSource = gSourcePr;
                bSource = bSourcePr;

                if (keywordsHeader[filterSet + i] < 255)
                {
                    aSource = (byte)(aSource * keywordsHeader[filterSet + i] + 255 >> 8);
                }

                if (aSource == 0) continue;

                aTarget = (byte)(((dataHeader[wrapperSet + i]) >> 24) & 0xff);
                rTarget = (byte)(((dataHeader[wrapperSet + i]) >> 16) & 0xff);
                gTarget = (byte)(((dataHeader[wrapperSet + i]) >> 8) & 0xff);
                bTarget = (byte)(((dataHeader[wrapperSet + i])) & 0xff);

                int tempA = (byte)(255 - aTarget);
                int tempAS = (byte)(255 - aSource);

                int mr = rTarget * aSource, mg = gTarget * aSource, mb = bTarget * aSource;
                int ra = rSource * aTarget, ga = gSource * aTarget, ba = bSource * aTarget, asa = aSource * aTarget;

                rTarget = (byte)((rSource == 0 || ra + mr <= asa)
                    ? ((int)(rSource * tempA) + (int)(rTarget * tempAS)) >> 8
                    : (System.Math.Min((int)(aSource * (ra + mr - asa)) / rSource + (int)(rSource * tempA) + (int)(rTarget * tempAS) + 255, 0xffff) >> 8));

                gTarget = (byte)((gSource == 0 || ga + mg <= asa)
                   ? ((int)(gSource * tempA) + (int)(gTarget * tempAS)) >> 8
                   : (System.Math.Min((int)(aSource * (ga + mg - asa)) / gSource + (int)(gSource * tempA) + (int)(gTarget * tempAS) + 255, 0xffff) >> 8));

                bTarget = (byte)((bSource == 0 || ba + mb <= asa)
                   ? ((int)(bSource * tempA) + (int)(bTarget * tempAS)) >> 8
                   : (System.Math.Min((int)(aSource * (ba + mb - asa)) / bSource + (int)(bSource * tempA) + (int)(bTarget * tempAS) + 255, 0xffff) >> 8));

                aTarget = (byte)(aSource + aTarget - (aSource * aTarget + 255 >> 8));

                dataHeader[wrapperSet + i] = (aTarget << 24) + (rTarget << 16) + (gTarget << 8) + (bTarget);
            }
        }
        /// <summary>
        /// Four-byte R, G, B, A form. keywordsHeader and wrapperSet are byte indices, so pixel i
        /// sits at offset + 4·i in both buffers.
        /// </summary>
        internal override void EditTreeNode(byte[] dataHeader, int wrapperSet, int variableHandle, byte[] firstLine, int keywordsHeader, byte[] filterSet, int lineInstance)
        {
            byte aTarget, rTarget, gTarget, bTarget, aSource, rSource, gSource, bSource;

            for (var i = 0; i < variableHandle; i++)
            {
                if (filterSet[lineInstance + i] == 0) continue;

                rSource = firstLine[keywordsHeader + 4 * i];
                gSource = firstLine[keywordsHeader + 4 * i + 1];
                bSource = firstLine[keywordsHeader + 4 * i + 2];
                aSource = firstLine[keywordsHeader + 4 * i + 3];

                if (filterSet[lineInstance + i] < 255)
                {
                    aSource = (byte)(aSource * filterSet[lineInstance + i] + 255 >> 8);
                }

                if (aSource == 0) continue;

                rTarget = dataHeader[wrapperSet + 4 * i];
                gTarget = dataHeader[wrapperSet + 4 * i + 1];
                bTarget = dataHeader[wrapperSet + 4 * i + 2];
                aTarget = dataHeader[wrapperSet + 4 * i + 3];

                int tempA = (byte)(255 - aTarget);
                int tempAS = (byte)(255 - aSource);

                int mr = rTarget * aSource, mg = gTarget * aSource, mb = bTarget * aSource;
                int ra = rSource * aTarget, ga = gSource * aTarget, ba = bSource * aTarget, asa = aSource * aTarget;

                // The same expression as the int form, written without explicit int casts because
                // byte operands are already promoted to int in the arithmetic.
                rTarget = (byte)((rSource == 0 || ra + mr <= asa)
                    ? ((rSource * tempA) + (rTarget * tempAS)) >> 8
                    : (System.Math.Min(aSource * (ra + mr - asa) / rSource + (rSource * tempA) + (rTarget * tempAS) + 255, 0xffff) >> 8));

                gTarget = (byte)((gSource == 0 || ga + mg <= asa)
                   ? ((gSource * tempA) + (gTarget * tempAS)) >> 8
                   : (System.Math.Min(aSource * (ga + mg - asa) / gSource + (gSource * tempA) + (gTarget * tempAS) + 255, 0xffff) >> 8));

                bTarget = (byte)((bSource == 0 || ba + mb <= asa)
                   ? ((bSource * tempA) + (bTarget * tempAS)) >> 8
                   : (System.Math.Min(aSource * (ba + mb - asa) / bSource + (bSource * tempA) + (bTarget * tempAS) + 255, 0xffff) >> 8));

                aTarget = (byte)(aSource + aTarget - (aSource * aTarget + 255 >> 8));

                // Alpha is written last, into the fourth byte, after the three blended channels.
                dataHeader[wrapperSet + 4 * i] = rTarget;
                dataHeader[wrapperSet + 4 * i + 1] = gTarget;
                dataHeader[wrapperSet + 4 * i + 2] = bTarget;
                dataHeader[wrapperSet + 4 * i + 3] = aTarget;
            }
        }
        /// <summary>
        /// Solid-color four-byte form. Like the int solid form, it hoists the color bytes out of
        /// the loop and reloads only alpha.
        /// </summary>
        internal override void EditTreeNode(byte[] dataHeader, int wrapperSet, int variableHandle, int firstLine, byte[] keywordsHeader, int filterSet)
        {
            byte aTarget, rTarget, gTarget, bTarget, aSource, rSource, gSource, bSource;

            byte rSourcePr = (byte)(((firstLine) >> 16) & 0xff);
            byte gSourcePr = (byte)(((firstLine) >> 8) & 0xff);
            byte bSourcePr = (byte)(((firstLine)) & 0xff);

            for (var i = 0; i < variableHandle; i++)
            {
                if (keywordsHeader[filterSet + i] == 0) continue;

                aSource = (byte)(((firstLine) >> 24) & 0xff);
                
                rSource = rSourcePr;
                gSource = gSourcePr;
                bSource = bSourcePr;

                if (keywordsHeader[filterSet + i] < 255)
                {
                    aSource = (byte)(aSource * keywordsHeader[filterSet + i] + 255 >> 8);
                }

                // The skip after scaling also covers a packed color whose own alpha is zero, so no
                // pixel is touched in that case.
                if(aSource == 0) continue;

                rTarget = dataHeader[wrapperSet + 4 * i];
                gTarget = dataHeader[wrapperSet + 4 * i + 1];
                bTarget = dataHeader[wrapperSet + 4 * i + 2];
                aTarget = dataHeader[wrapperSet + 4 * i + 3];

                int tempA = (byte)(255 - aTarget);
                int tempAS = (byte)(255 - aSource);

                int mr = rTarget * aSource, mg = gTarget * aSource, mb = bTarget * aSource;
                int ra = rSource * aTarget, ga = gSource * aTarget, ba = bSource * aTarget, asa = aSource * aTarget;

                rTarget = (byte)((rSource == 0 || ra + mr <= asa)
                    ? ((rSource * tempA) + (rTarget * tempAS)) >> 8
                    : (System.Math.Min(aSource * (ra + mr - asa) / rSource + (rSource * tempA) + (rTarget * tempAS) + 255, 0xffff) >> 8));

                gTarget = (byte)((gSource == 0 || ga + mg <= asa)
                   ? ((gSource * tempA) + (gTarget * tempAS)) >> 8
                   : (System.Math.Min(aSource * (ga + mg - asa) / gSource + (gSource * tempA) + (gTarget * tempAS) + 255, 0xffff) >> 8));

                bTarget = (byte)((bSource == 0 || ba + mb <= asa)
                   ? ((bSource * tempA) + (bTarget * tempAS)) >> 8
                   : (System.Math.Min(aSource * (ba + mb - asa) / bSource + (bSource * tempA) + (bTarget * tempAS) + 255, 0xffff) >> 8));

                aTarget = (byte)(aSource + aTarget - (aSource * aTarget + 255 >> 8));

                dataHeader[wrapperSet + 4 * i] = rTarget;
                dataHeader[wrapperSet + 4 * i + 1] = gTarget;
                dataHeader[wrapperSet + 4 * i + 2] = bTarget;
                dataHeader[wrapperSet + 4 * i + 3] = aTarget;
            }
        }
        /// <summary>
        /// Four-byte source onto a three-byte opaque destination, using alf = 255 as the
        /// destination alpha in place of a stored one.
        /// </summary>
        internal override void EditActivator(byte[] dataHeader, int wrapperSet, int variableHandle, byte[] firstLine, int keywordsHeader, byte[] filterSet, int lineInstance)
        {
            byte rTarget, gTarget, bTarget, aSource, rSource, gSource, bSource;

            const byte alf = 255;

            for (int i = 0; i < variableHandle; i++)
            {
                if (filterSet[lineInstance + i] == 0) continue;
                
                rSource = firstLine[keywordsHeader + 4 * i];
                gSource = firstLine[keywordsHeader + 4 * i + 1];
                bSource = firstLine[keywordsHeader + 4 * i + 2];
                aSource = firstLine[keywordsHeader + 4 * i + 3];

                if (filterSet[lineInstance + i] < 255)
                {
                    aSource = (byte)(aSource * filterSet[lineInstance + i] + 255 >> 8);
                }
             
                if (aSource == 0) continue;

                rTarget = dataHeader[wrapperSet + 3 * i];
                gTarget = dataHeader[wrapperSet + 3 * i + 1];
                bTarget = dataHeader[wrapperSet + 3 * i + 2];

                // tempA is 0 because alf is 255, so every Sc·(255 − Da) term adds nothing.
                int tempA = (byte)(255 - alf);
                int tempAS = (byte)(255 - aSource);

                int mr = rTarget * aSource, mg = gTarget * aSource, mb = bTarget * aSource;
                int ra = rSource * alf, ga = gSource * alf, ba = bSource * alf, asa = aSource * alf;

                // There is no Sc == 0 test here, yet the division stays safe. With alf at 255, Sc
                // = 0 gives ra = 0 and mr = Dc·Sa ≤ 255·Sa = asa, so the first branch is always
                // taken. There is also no 0xffff clamp in this form.
                rTarget = (byte)((ra + mr <= asa)
                    ? ((rSource * tempA) + (rTarget * tempAS)) >> 8
                    : ((aSource * (ra + mr - asa) / rSource + (rSource * tempA) + (rTarget * tempAS) + 255) >> 8));

                gTarget = (byte)((ga + mg <= asa)
                   ? ((gSource * tempA) + (gTarget * tempAS)) >> 8
                   : ((aSource * (ga + mg - asa) / gSource + (gSource * tempA) + (gTarget * tempAS) + 255) >> 8));

                bTarget = (byte)((ba + mb <= asa)
                   ? ((bSource * tempA) + (bTarget * tempAS)) >> 8
                   : ((aSource * (ba + mb - asa) / bSource + (bSource * tempA) + (bTarget * tempAS) + 255) >> 8));
               
                // Only the three color bytes are stored, three per pixel.
                dataHeader[wrapperSet + 3 * i] = rTarget;
                dataHeader[wrapperSet + 3 * i + 1] = gTarget;
                dataHeader[wrapperSet + 3 * i + 2] = bTarget;
            }
        }
        /// <summary>
        /// Solid-color three-byte form; color and coverage are taken as in the other solid-color
        /// overloads.
        /// </summary>
        internal override void EditActivator(byte[] dataHeader, int wrapperSet, int variableHandle, int firstLine, byte[] keywordsHeader, int filterSet)
        {
            byte rTarget, gTarget, bTarget, aSource, rSource, gSource, bSource;

            const byte alf = 255;

            byte rSourcePr = (byte)(((firstLine) >> 16) & 0xff);
            byte gSourcePr = (byte)(((firstLine) >> 8) & 0xff);
            byte bSourcePr = (byte)(((firstLine)) & 0xff);

            for (int i = 0; i < variableHandle; i++)
            {
                if (keywordsHeader[filterSet + i] == 0) continue;

                aSource = (byte)(((firstLine) >> 24) & 0xff);

                // The color bytes are reset from the hoisted copies at the start of every pixel
                // because the coverage branch below may overwrite them.
                rSource = rSourcePr;
                gSource = gSourcePr;
                bSource = bSourcePr;

                // In this form, partial coverage scales the three color bytes as well as alpha.
                // For example, red 200 at coverage 128 becomes (25600 + 255) >> 8 = 100.
                if (keywordsHeader[filterSet + i] < 255)
                {
                    rSource = (byte)(rSource * keywordsHeader[filterSet + i] + 255 >> 8);
                    gSource = (byte)(gSource * keywordsHeader[filterSet + i] + 255 >> 8);
                    bSource = (byte)(bSource * keywordsHeader[filterSet + i] + 255 >> 8);
                    aSource = (byte)(aSource * keywordsHeader[filterSet + i] + 255 >> 8);
                }

                if (aSource == 0) continue;

                rTarget = dataHeader[wrapperSet + 3 * i];
                gTarget = dataHeader[wrapperSet + 3 * i + 1];
                bTarget = dataHeader[wrapperSet + 3 * i + 2];

                int tempA = (byte)(255 - alf);
                int tempAS = (byte)(255 - aSource);

                int mr = rTarget * aSource, mg = gTarget * aSource, mb = bTarget * aSource;
                int ra = rSource * alf, ga = gSource * alf, ba = bSource * alf, asa = aSource * alf;

                // The same reasoning as the array form applies: a zero color byte always takes the
                // first branch, so the division by it does not run.
                rTarget = (byte)((ra + mr <= asa)
                    ? ((rSource * tempA) + (rTarget * tempAS)) >> 8
                    : ((aSource * (ra + mr - asa) / rSource + (rSource * tempA) + (rTarget * tempAS) + 255) >> 8));

                gTarget = (byte)((ga + mg <= asa)
                   ? ((gSource * tempA) + (gTarget * tempAS)) >> 8
                   : ((aSource * (ga + mg - asa) / gSource + (gSource * tempA) + (gTarget * tempAS) + 255) >> 8));

                bTarget = (byte)((ba + mb <= asa)
                   ? ((bSource * tempA) + (bTarget * tempAS)) >> 8
                   : ((aSource * (ba + mb - asa) / bSource + (bSource * tempA) + (bTarget * tempAS) + 255) >> 8));

                dataHeader[wrapperSet + 3 * i] = rTarget;
                dataHeader[wrapperSet + 3 * i + 1] = gTarget;
                dataHeader[wrapperSet + 3 * i + 2] = bTarget;
            }
        }
        /// <summary>
        /// Two-byte source (value, then alpha) onto a one-byte opaque destination. The source steps
        /// by 2·i and the destination by i.
        /// </summary>
        internal override void ProcessPage(byte[] dataHeader, int wrapperSet, int variableHandle, byte[] firstLine, int keywordsHeader, byte[] filterSet, int lineInstance)
        {
            byte bTarget, sSource, bSource;

            const byte alf = 255;

            for (var i = 0; i < variableHandle; i++)
            {
                if (filterSet[lineInstance + i] == 0) continue;

                sSource = firstLine[keywordsHeader + 2 * i];
                bSource = firstLine[keywordsHeader + 2 * i + 1];

                if (filterSet[lineInstance + i] < 255)
                {
                    bSource = (byte)(bSource * filterSet[lineInstance + i] + 255 >> 8);
                }

                if (bSource == 0) continue;

                bTarget = dataHeader[wrapperSet + i];

                int oneMinusBTarget = (byte)(255 - alf);
                int oneMinusBSource = (byte)(255 - bSource);

                int sbSource = sSource * alf;
                int sbTarget = bTarget * bSource;
                int sbAlpha = bSource * alf;
                
                // A zero sSource makes sbSource 0 and sbTarget = Dc·Sa at most sbAlpha, so it
                // always takes the first branch, and the division by sSource never sees zero.
                bTarget = (byte)((sbTarget + sbSource <= sbAlpha)
                    ? ((sSource * oneMinusBTarget) + (bTarget * oneMinusBSource)) >> 8
                    : ((bSource * (sbTarget + sbSource - sbAlpha) / sSource + (sSource * oneMinusBTarget) + (bTarget * oneMinusBSource) + 255) >> 8));

                dataHeader[wrapperSet + i] = bTarget;
            }
        }
        /// <summary>
        /// Solid single-channel form. Bits 8–15 of firstLine give sSourcePr, which is scaled by
        /// coverage and used as alpha; the low byte gives bSourcePr, the value. Both are
        /// re-extracted on every pixel.
        /// </summary>
        internal override void ProcessPage(byte[] dataHeader, int wrapperSet, int variableHandle, int firstLine, byte[] keywordsHeader, int filterSet)
        {
            byte bTarget;

            const byte alf = 255;

            byte sSourcePr;
            byte bSourcePr;

            for (var i = 0; i < variableHandle; i++)
            {
                if (keywordsHeader[filterSet + i] == 0) continue;

                sSourcePr = (byte)((firstLine >> 8) & 0xff);
                bSourcePr = (byte)((firstLine) & 0xff);

                if (keywordsHeader[filterSet + i] < 255)
                {
                    sSourcePr = (byte)(sSourcePr * keywordsHeader[filterSet + i] + 255 >> 8);
                }

                // Checks the alpha after coverage scaling, so both zero coverage and a zero packed
                // alpha skip the pixel.
                if (sSourcePr == 0) continue;

                bTarget = dataHeader[wrapperSet + i];

                int oneMinusBTarget = (byte)(255 - alf);
                int oneMinusBSource = (byte)(255 - sSourcePr);

                int sbSource = bSourcePr * alf;
                int sbTarget = bTarget * sSourcePr;
                int sbAlpha = sSourcePr * alf;

                // The divisor is bSourcePr, the value byte. When it is zero, sbSource is 0 and the
                // sum cannot exceed sbAlpha, so this branch does not run.
                bTarget = (byte)((sbTarget + sbSource <= sbAlpha)
                    ? ((bSourcePr * oneMinusBTarget) + (bTarget * oneMinusBSource)) >> 8
                    : ((sSourcePr * (sbTarget + sbSource - sbAlpha) / bSourcePr + (bSourcePr * oneMinusBTarget) + (bTarget * oneMinusBSource) + 255) >> 8));

                dataHeader[wrapperSet + i] = bTarget;
            }
        }
        /// <summary>
        /// Blends two-byte source pairs (value, then alpha) into a two-byte destination that also
        /// stores value then alpha. Unlike ProcessPage, the destination alpha is read, used in the
        /// formula and then updated.
        /// </summary>
        internal override void UncheckTeltanex(byte[] dataHeader, int wrapperSet, int variableHandle, byte[] firstLine, int keywordsHeader, byte[] filterSet, int lineInstance)
        {
            byte aTarget, bTarget, bSource, sSource;

            for (var i = 0; i < variableHandle; i++)
            {
                if (filterSet[lineInstance + i] == 0) continue;

                sSource = firstLine[keywordsHeader + 2 * i];
                bSource = firstLine[keywordsHeader + 2 * i + 1];

                if (filterSet[lineInstance + i] < 255)
                {
                    bSource = (byte)(bSource * filterSet[lineInstance + i] + 255 >> 8);
                }

                if (bSource == 0) continue;

                // Destination pixel i occupies bytes wrapperSet + 2·i (value) and wrapperSet + 2·i
                // + 1 (alpha).
                bTarget = dataHeader[wrapperSet + 2 * i];
                aTarget = dataHeader[wrapperSet + 2 * i + 1];

                int tempA = (byte)(255 - aTarget);
                int tempAS = (byte)(255 - bSource);

                // One-channel counterparts of the color products: mr is Dc·Sa, re is Sc·Da and asa
                // is Sa·Da.
                int mr = bTarget * bSource;
                int re = sSource * aTarget, asa = bSource * aTarget;

                bTarget = (byte)((sSource == 0 || re + mr <= asa)
                    ? ((sSource * tempA) + (bTarget * tempAS)) >> 8
                    : (System.Math.Min(bSource * (re + mr - asa) / sSource + (sSource * tempA) + (bTarget * tempAS) + 255, 0xffff) >> 8));

                // Result alpha follows the same union as the color forms; for example, 255 over
                // any destination alpha gives 255.
                aTarget = (byte)(bSource + aTarget - (bSource * aTarget + 255 >> 8));

                dataHeader[wrapperSet + 2 * i] = bTarget;
                dataHeader[wrapperSet + 2 * i + 1] = aTarget;
            }
        }
        /// <summary>
        /// Solid two-byte form. The low byte of firstLine is the value and bits 8–15 are the alpha.
        /// </summary>
        internal override void UncheckTeltanex(byte[] dataHeader, int wrapperSet, int variableHandle, int firstLine, byte[] keywordsHeader, int filterSet)
        {
            byte aTarget, bTarget;
            // The value byte is never rescaled, so it is extracted once before the loop.
            byte bSourcePr, sSourcePr = (byte)((firstLine) & 0xff);

            for (var i = 0; i < variableHandle; i++)
            {
                if (keywordsHeader[filterSet + i] == 0) continue;

                // The alpha is re-read on every pixel because the coverage scaling below
                // overwrites bSourcePr.
                bSourcePr = (byte)((firstLine >> 8) & 0xff);

                if (keywordsHeader[filterSet + i] < 255)
                {
                    bSourcePr = (byte)(bSourcePr * keywordsHeader[filterSet + i] + 255 >> 8);
                }

                if (bSourcePr == 0) continue;

                bTarget = dataHeader[wrapperSet + 2 * i];
                aTarget = dataHeader[wrapperSet + 2 * i + 1];

                int tempA = (byte)(255 - aTarget);
                int tempAS = (byte)(255 - bSourcePr);

                int mr = bTarget * bSourcePr;
                int re = sSourcePr * aTarget, asa = bSourcePr * aTarget;

                // sSourcePr == 0 sends the pixel to the first branch, guarding the division.
                // Math.Min keeps the shifted result at most 255.
                bTarget = (byte)((sSourcePr == 0 || re + mr <= asa)
                    ? ((sSourcePr * tempA) + (bTarget * tempAS)) >> 8
                    : (System.Math.Min(bSourcePr * (re + mr - asa) / sSourcePr + (sSourcePr * tempA) + (bTarget * tempAS) + 255, 0xffff) >> 8));

                aTarget = (byte)(bSourcePr + aTarget - (bSourcePr * aTarget + 255 >> 8));

                // Value and alpha are written back to the same two bytes they were read from.
                dataHeader[wrapperSet + 2 * i] = bTarget;
                dataHeader[wrapperSet + 2 * i + 1] = aTarget;
            }
        }
    }
}
