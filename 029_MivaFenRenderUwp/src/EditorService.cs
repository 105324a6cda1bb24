/*
 * Composites a run of source pixels onto a destination buffer in place, one pixel per loop step. A
 * per-pixel coverage byte scales the source alpha before blending. The overloads differ only in
 * memory layout: packed 32-bit ARGB ints; four bytes per pixel in R, G, B, A order; three-byte R,
 * G, B destinations treated as opaque; and one-byte single-channel destinations fed by two-byte
 * source pairs. Each layout has a form that reads a source array and a form that applies one
 * packed color to every pixel. Every overload runs the same steps: skip on zero coverage, scale
 * alpha, skip on zero alpha, blend each channel with a two-branch formula, then write back.
 */
namespace MivaFen.Render.Uwp
{
    /// <summary>
    /// Each method overrides a ProjectToken member, so the parameter names come from the base
    /// signature and are read by role. dataHeader and wrapperSet are the destination and its start
    /// index, and variableHandle is the pixel count. The remaining parameters are the source and
    /// the coverage array, each with its own offset; coverage is always indexed one byte per pixel.
    /// </summary>
    internal class EditorService : ProjectToken
    {
        /// <summary>
        /// Blends variableHandle packed ARGB ints from firstLine, starting at keywordsHeader, onto
        /// packed ARGB ints in dataHeader, starting at wrapperSet. Coverage is read from filterSet
        /// at lineInstance + i. A count of zero or less does nothing.
        /// </summary>
        internal override void EditTreeNode(int[] dataHeader, int wrapperSet, int variableHandle, int[] firstLine, int keywordsHeader, byte[] filterSet, int lineInstance)
        {
            byte aTarget, rTarget, gTarget, bTarget, aSource, rSource, gSource, bSource;

            for (var i = 0; i < variableHandle; i++)
            {
                // Zero coverage leaves the destination pixel exactly as it was, before any
                // unpacking work.
                if (filterSet[lineInstance + i] == 0) continue;
                
                // Alpha sits in bits 24–31, then red, green and blue in the lower bytes. The &
                // 0xff mask removes the sign bits that the arithmetic shift copies in when alpha
                // is 128 or more.
                aSource = (byte)(((firstLine[keywordsHeader + i]) >> 24) & 0xff);
                rSource = (byte)(((firstLine[keywordsHeader + i]) >> 16) & 0xff);
                gSource = (byte)(((firstLine[keywordsHeader + i]) >> 8) & 0xff);
                bSource = (byte)(((firstLine[keywordsHeader + i])) & 0xff);

                // Full coverage keeps the source alpha unchanged. Otherwise (a · c + 255) >> 8
                // approximates a · c / 255; for example, alpha 200 at coverage 128 gives (25600 +
                // 255) >> 8 = 100.
                if (filterSet[lineInstance + i] < 255)
                {
                    aSource = (byte)(aSource * filterSet[lineInstance + i] + 255 >> 8);
                }
              
                // A source that became fully transparent cannot change the pixel. Skipping it also
                // guarantees aSource is nonzero for the divisions by aSource below.
                if (aSource == 0) continue;

                aTarget = (byte)(((dataHeader[wrapperSet + i]) >> 24) & 0xff);
                rTarget = (byte)(((dataHeader[wrapperSet + i]) >> 16) & 0xff);
                gTarget = (byte)(((dataHeader[wrapperSet + i]) >> 8) & 0xff);
                bTarget = (byte)(((dataHeader[wrapperSet + i])) & 0xff);

                // Complements on the 0–255 scale: tempA is 255 − Da and tempAS is 255 − Sa.
                int tempA = (byte)(255 - aTarget);
                int tempAS = (byte)(255 - aSource);

                // These products feed the branch test: mr is Dc·Sa, ra is Sc·Da and asa is Sa·Da,
                // each at most 65025.
                int mr = rTarget * aSource, mg = gTarget * aSource, mb = bTarget * aSource;
                int ra = rSource * aTarget, ga = gSource * aTarget, ba = bSource * aTarget, asa = aSource * aTarget;

                // When Sc·Da + Dc·Sa reaches Sa·Da, the channel becomes Sa·Da + Sc·(255 − Da) +
                // Dc·(255 − Sa), rounded by +255 >> 8. Otherwise Dc·Sa is divided by 255 −
                // Sc·256/Sa and the rounded complement terms are added. Example, both opaque with
                // Sc 100 and Dc 200: 25500 + 51000 ≥ 65025, so the result is (65025 + 255) >> 8 =
                // 255. With Sc 0 and Dc 100: 25500 / 255 = 100, leaving the channel unchanged.
                rTarget = (byte)((ra + mr >= asa)
                    ? (asa + rSource * tempA + rTarget * tempAS) + 255 >> 8
                    : (mr / (255 - (rSource << 8) / aSource) + ((rSource * tempA + rTarget * tempAS) + 255 >> 8)));

                gTarget = (byte)((ga + mg >= asa)
                   ? (asa + gSource * tempA + gTarget * tempAS) + 255 >> 8
                   : (mg / (255 - (gSource << 8) / aSource) + ((gSource * tempA + gTarget * tempAS) + 255 >> 8)));

                bTarget = (byte)((ba + mb >= asa)
                    ? (asa + bSource * tempA + bTarget * tempAS) + 255 >> 8
                    : (mb / (255 - (bSource << 8) / aSource) + ((bSource * tempA + bTarget * tempAS) + 255 >> 8)));

                // Result alpha is Sa + Da − Sa·Da/255, rounded the same way. For example, alpha
                // 128 over 128 gives 128 + 128 − 64 = 192.
                aTarget = (byte)(aSource + aTarget - (aSource * aTarget + 255 >> 8));

                // Repacks in the ARGB order it was read in. An alpha of 128 or more ends up in the
                // int's sign bit, which is how such pixels are stored.
                dataHeader[wrapperSet + i] = (aTarget << 24) + (rTarget << 16) + (gTarget << 8) + (bTarget);
            }
        }
        /// <summary>
        /// Same blend as the array form, but firstLine is a single packed ARGB color applied to
        /// every pixel. Here keywordsHeader is the coverage array, read at filterSet + i.
        /// </summary>
        internal override void EditTreeNode(int[] dataHeader, int wrapperSet, int variableHandle, int firstLine, byte[] keywordsHeader, int filterSet)
        {
            byte aTarget, rTarget, gTarget, bTarget, aSource, rSource, gSource, bSource;

            for (var i = 0; i < variableHandle; i++)
            {
                if (keywordsHeader[filterSet + i] == 0) continue;

                // The color is unpacked again on every pixel because the coverage scaling below
                // overwrites aSource, and the next pixel needs the unscaled value.
                aSource = (byte)(((firstLine) >> 24) & 0xff);

                rSource = (byte)(((firstLine) >> 16) & 0xff);
                gSource = (byte)(((firstLine) >> 8) & 0xff);
                bSource = (byte)(((firstLine)) & 0xff);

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

                rTarget = (byte)((ra + mr >= asa)
                    ? (asa + rSource * tempA + rTarget * tempAS) + 255 >> 8
                    : (mr / (255 - (rSource << 8) / aSource) + ((rSource * tempA + rTarget * tempAS) + 255 >> 8)));

                gTarget = (byte)((ga + mg >= asa)
                   ? (asa + gSource * tempA + gTarget * tempAS) + 255 >> 8
                   : (mg / (255 - (gSource << 8) / aSource) + ((gSource * tempA + gTarget * tempAS) + 255 >> 8)));

                bTarget = (byte)((ba + mb >= asa)
                    ? (asa + bSource * tempA + bTarget * tempAS) + 255 >> 8
                    : (mb / (255 - (bSource << 8) / aSource) + ((bSource * tempA + bTarget * tempAS) + 255 >> 8)));

                aTarget = (byte)(aSource + aTarget - (aSource * aTarget + 255 >> 8));

                dataHeader[wrapperSet + i] = (aTarget << 24) + (rTarget << 16) + (gTarget << 8) + (bTarget);
            }
        }
        /// <summary>
        /// Byte-buffer form where source and destination both store four bytes per pixel in R, G,
        /// B, A order. keywordsHeader and wrapperSet are byte indices, so pixel i starts at offset
        /// + 4·i, while coverage still advances one byte per pixel.
        /// </summary>
        internal override void EditTreeNode(byte[] dataHeader, int wrapperSet, int variableHandle, byte[] firstLine, int keywordsHeader, byte[] filterSet, int lineInstance)
        {
            byte aTarget, rTarget, gTarget, bTarget, aSource, rSource, gSource, bSource;

            for (var i = 0; i < variableHandle; i++)
            {
                if (filterSet[lineInstance + i] == 0) continue;

                // Channel order in the byte buffers is R, G, B, A, unlike the packed int where
                // alpha comes first.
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

                rTarget = (byte)((ra + mr >= asa)
                    ? (asa + rSource * tempA + rTarget * tempAS) + 255 >> 8
                    : (mr / (255 - (rSource << 8) / aSource) + ((rSource * tempA + rTarget * tempAS) + 255 >> 8)));

                gTarget = (byte)((ga + mg >= asa)
                   ? (asa + gSource * tempA + gTarget * tempAS) + 255 >> 8
                   : (mg / (255 - (gSource << 8) / aSource) + ((gSource * tempA + gTarget * tempAS) + 255 >> 8)));

                bTarget = (byte)((ba + mb >= asa)
                    ? (asa + bSource * tempA + bTarget * tempAS) + 255 >> 8
                    : (mb / (255 - (bSource << 8) / aSource) + ((bSource * tempA + bTarget * tempAS) + 255 >> 8)));

                aTarget = (byte)(aSource + aTarget - (aSource * aTarget + 255 >> 8));


                // Writes back in the same R, G, B, A positions it read from.
                dataHeader[wrapperSet + 4 * i] = rTarget;
                dataHeader[wrapperSet + 4 * i + 1] = gTarget;
                dataHeader[wrapperSet + 4 * i + 2] = bTarget;
                dataHeader[wrapperSet + 4 * i + 3] = aTarget;
            }
        }
        /// <summary>
        /// Solid-color form for four-byte destinations. The color arrives as packed ARGB, but the
        /// destination is read and written as R, G, B, A bytes.
        /// </summary>
        internal override void EditTreeNode(byte[] dataHeader, int wrapperSet, int variableHandle, int firstLine, byte[] keywordsHeader, int filterSet)
        {
            byte aTarget, rTarget, gTarget, bTarget, aSource, rSource, gSource, bSource;

            for (var i = 0; i < variableHandle; i++)
            {
                if (keywordsHeader[filterSet + i] == 0) continue;

                // Re-extracted per pixel for the same reason as in the int solid form: coverage
                // scaling replaces aSource.
                aSource = (byte)(((firstLine) >> 24) & 0xff);

                rSource = (byte)(((firstLine) >> 16) & 0xff);
                gSource = (byte)(((firstLine) >> 8) & 0xff);
                bSource = (byte)(((firstLine)) & 0xff);

                if (keywordsHeader[filterSet + i] < 255)
                {
                    aSource = (byte)(aSource * keywordsHeader[filterSet + i] + 255 >> 8);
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

                rTarget = (byte)((ra + mr >= asa)
                    ? (asa + rSource * tempA + rTarget * tempAS) + 255 >> 8
                    : (mr / (255 - (rSource << 8) / aSource) + ((rSource * tempA + rTarget * tempAS) + 255 >> 8)));

                gTarget = (byte)((ga + mg >= asa)
                   ? (asa + gSource * tempA + gTarget * tempAS) + 255 >> 8
                   : (mg / (255 - (gSource << 8) / aSource) + ((gSource * tempA + gTarget * tempAS) + 255 >> 8)));

                bTarget = (byte)((ba + mb >= asa)
                    ? (asa + bSource * tempA + bTarget * tempAS) + 255 >> 8
                    : (mb / (255 - (bSource << 8) / aSource) + ((bSource * tempA + bTarget * tempAS) + 255 >> 8)));

                aTarget = (byte)(aSource + aTarget - (aSource * aTarget + 255 >> 8));


                dataHeader[wrapperSet + 4 * i] = rTarget;
                dataHeader[wrapperSet + 4 * i + 1] = gTarget;
                dataHeader[wrapperSet + 4 * i + 2] = bTarget;
                dataHeader[wrapperSet + 4 * i + 3] = aTarget;
            }
        }
        /// <summary>
        /// Blends four-byte R, G, B, A source pixels onto a three-byte R, G, B destination that
        /// stores no alpha. The constant alf = 255 stands in for the destination alpha, so the
        /// destination counts as fully opaque.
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


                // The destination advances three bytes per pixel while the source advances four.
                rTarget = dataHeader[wrapperSet + 3 * i];
                gTarget = dataHeader[wrapperSet + 3 * i + 1];
                bTarget = dataHeader[wrapperSet + 3 * i + 2];

                // With alf at 255, tempA is 0, so the Sc·(255 − Da) terms vanish and asa reduces
                // to Sa·255.
                int tempA = (byte)(255 - alf);
                int tempAS = (byte)(255 - aSource);

                int mr = rTarget * aSource, mg = gTarget * aSource, mb = bTarget * aSource;
                int ra = rSource * alf, ga = gSource * alf, ba = bSource * alf, asa = aSource * alf;

                rTarget = (byte)((ra + mr >= asa)
                    ? (asa + rSource * tempA + rTarget * tempAS) + 255 >> 8
                    : (mr / (255 - (rSource << 8) / aSource) + ((rSource * tempA + rTarget * tempAS) + 255 >> 8)));

                gTarget = (byte)((ga + mg >= asa)
                   ? (asa + gSource * tempA + gTarget * tempAS) + 255 >> 8
                   : (mg / (255 - (gSource << 8) / aSource) + ((gSource * tempA + gTarget * tempAS) + 255 >> 8)));

                bTarget = (byte)((ba + mb >= asa)
                    ? (asa + bSource * tempA + bTarget * tempAS) + 255 >> 8
                    : (mb / (255 - (bSource << 8) / aSource) + ((bSource * tempA + bTarget * tempAS) + 255 >> 8)));

               
                // Only the three color bytes are written; this layout has no alpha to update.
                dataHeader[wrapperSet + 3 * i] = rTarget;
                dataHeader[wrapperSet + 3 * i + 1] = gTarget;
                dataHeader[wrapperSet + 3 * i + 2] = bTarget;
            }
        }
        /// <summary>
        /// Solid-color version of the three-byte blend. One packed ARGB color is applied to every
        /// pixel, and coverage comes from keywordsHeader at filterSet + i.
        /// </summary>
        internal override void EditActivator(byte[] dataHeader, int wrapperSet, int variableHandle, int firstLine, byte[] keywordsHeader, int filterSet)
        {
            byte rTarget, gTarget, bTarget, aSource, rSource, gSource, bSource;

            const byte alf = 255;

            for (int i = 0; i < variableHandle; i++)
            {
                if (keywordsHeader[filterSet + i] == 0) continue;

                aSource = (byte)(((firstLine) >> 24) & 0xff);

                rSource = (byte)(((firstLine) >> 16) & 0xff);
                gSource = (byte)(((firstLine) >> 8) & 0xff);
                bSource = (byte)(((firstLine)) & 0xff);

                if (keywordsHeader[filterSet + i] < 255)
                {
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

                rTarget = (byte)((ra + mr >= asa)
                    ? (asa + rSource * tempA + rTarget * tempAS) + 255 >> 8
                    : (mr / (255 - (rSource << 8) / aSource) + ((rSource * tempA + rTarget * tempAS) + 255 >> 8)));

                gTarget = (byte)((ga + mg >= asa)
                   ? (asa + gSource * tempA + gTarget * tempAS) + 255 >> 8
                   : (mg / (255 - (gSource << 8) / aSource) + ((gSource * tempA + gTarget * tempAS) + 255 >> 8)));

                bTarget = (byte)((ba + mb >= asa)
                    ? (asa + bSource * tempA + bTarget * tempAS) + 255 >> 8
                    : (mb / (255 - (bSource << 8) / aSource) + ((bSource * tempA + bTarget * tempAS) + 255 >> 8)));

                dataHeader[wrapperSet + 3 * i] = rTarget;
                dataHeader[wrapperSet + 3 * i + 1] = gTarget;
                dataHeader[wrapperSet + 3 * i + 2] = bTarget;
            }
        }
        /// <summary>
        /// Single-channel blend. Each source pixel is two bytes, a value followed by its alpha, and
        /// the destination holds one byte per pixel. The source index therefore steps by 2·i while
        /// the destination steps by i, and the destination is treated as opaque through alf.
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
                    // Coverage scales bSource, the source's second byte, which plays the role of
                    // alpha here.
                    bSource = (byte)(bSource * filterSet[lineInstance + i] + 255 >> 8);
                }

                if (bSource == 0) continue;


                bTarget = dataHeader[wrapperSet + i];

                int oneMinusBTarget = (byte)(255 - alf);
                int oneMinusBSource = (byte)(255 - bSource);

                int sbSource = sSource * alf;
                int sbTarget = bTarget * bSource;
                int sbAlpha = bSource * alf;

                // This is the color formula with sSource as the value and bSource as the alpha.
                // For example, sSource 0 over bTarget 100 at full alpha gives 25500 / 255 = 100
                // plus a rounded 0, so the pixel keeps 100.
                bTarget = (byte)((sbTarget + sbSource >= sbAlpha)
                    ? (sbAlpha + sSource * oneMinusBTarget + bTarget * oneMinusBSource) + 255 >> 8
                    : (sbTarget / (255 - (sSource << 8) / bSource) + ((sSource * oneMinusBTarget + bTarget * oneMinusBSource) + 255 >> 8)));

                dataHeader[wrapperSet + i] = bTarget;
            }
        }
        /// <summary>
        /// Solid single-channel form. Here sSource, taken from bits 8–15, is the alpha that
        /// coverage scales, and bSource, the low byte, is the value. The two names swap roles
        /// compared with the array form above.
        /// </summary>
        internal override void ProcessPage(byte[] dataHeader, int wrapperSet, int variableHandle, int firstLine, byte[] keywordsHeader, int filterSet)
        {
            byte bTarget, sSource, bSource;

            const byte alf = 255;

            for (var i = 0; i < variableHandle; i++)
            {
                if (keywordsHeader[filterSet + i] == 0) continue;

                sSource = (byte)((firstLine >> 8) & 0xff);
                bSource = (byte)((firstLine) & 0xff);

                if (keywordsHeader[filterSet + i] < 255)
                {
                    sSource = (byte)(sSource * keywordsHeader[filterSet + i] + 255 >> 8);
                }

                if (sSource == 0) continue;


                bTarget = dataHeader[wrapperSet + i];

                int oneMinusBTarget = (byte)(255 - alf);
                int oneMinusBSource = (byte)(255 - sSource);

                int sbSource = bSource * alf;
                int sbTarget = bTarget * sSource;
                int sbAlpha = sSource * alf;

                // With sSource as the alpha and bSource as the value, the expression is the same
                // one used in the array form.
                bTarget = (byte)((sbTarget + sbSource >= sbAlpha)
                    ? (sbAlpha + bSource * oneMinusBTarget + bTarget * oneMinusBSource) + 255 >> 8
                    : (sbTarget / (255 - (bSource << 8) / sSource) + ((bSource * oneMinusBTarget + bTarget * oneMinusBSource) + 255 >> 8)));

                dataHeader[wrapperSet + i] = bTarget;
            }
        }
    }
}
