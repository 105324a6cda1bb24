/*
 * Composites a source onto a destination pixel run, in place. For each colour channel it keeps the
 * smaller of the two cross products min(S·Da, D·Sa) and adds the part of each layer that the
 * other's alpha leaves uncovered, so the darker of the two wins where both are present. Every
 * method walks variableCache pixels and reads one coverage byte per pixel. It skips pixels whose
 * coverage or scaled source alpha is zero, scales the source by coverage, blends, and writes the
 * result back into the destination array. The overloads differ only in storage: packed 32-bit ints
 * with alpha in the top byte, four bytes per pixel with alpha last, three bytes per pixel with no
 * alpha, or one byte per pixel. Each storage has a per-pixel-source form and a single-colour form.
 * All arithmetic stays in 0–255 integers, with (x + 255) >> 8 standing in for division by 255.
 */
using System;

namespace MivaFen.Render.Mono
{
    /// <summary>
    /// Overrides the VectorInvoker blending hooks and holds no fields, so one instance can serve
    /// any number of calls.
    /// </summary>
    internal class DiskContext : VectorInvoker
    {
        public DiskContext()
        {
        }

        /// <summary>
        /// Blends variableCache packed ARGB source pixels from dataHeader, starting at pathToken,
        /// into previousName starting at idInstance. Coverage comes from reasonCount starting at
        /// parentAddress. All three indices advance by one per pixel, so each array must hold at
        /// least its offset plus variableCache elements.
        /// </summary>
        internal override void CloseDevice(int[] previousName, int idInstance, int variableCache, int[] dataHeader, int pathToken, byte[] reasonCount, int parentAddress)
        {
            // unchecked lets the (byte) casts and the final shift-and-add wrap instead of
            // throwing; the repacked int is negative whenever its alpha byte is 128 or more.
            unchecked
            {
                for (int i = 0; i < variableCache; i++)
                {
                    // Coverage 0 means the pixel is outside the shape, and the destination pixel
                    // is left untouched.
                    if (reasonCount[parentAddress + i] != 0)
                    {
                        // Alpha is the top byte, followed by the three colour channels from high
                        // byte to low byte.
                        byte sa = (byte)((dataHeader[pathToken + i] >> 24) & 0xFF);
                        byte sb = (byte)((dataHeader[pathToken + i] >> 16) & 0xFF);
                        byte sc = (byte)((dataHeader[pathToken + i] >> 8) & 0xFF);
                        byte sd = (byte)((dataHeader[pathToken + i]) & 0xFF);
                        // Partial coverage scales all four source bytes alike, so colour stays in
                        // proportion to alpha. (x·m + 255) >> 8 approximates x·m/255: channel 200
                        // at coverage 128 gives (25600 + 255) >> 8 = 100. At coverage 255 the
                        // formula would return x unchanged, so the multiply is skipped.
                        if (reasonCount[parentAddress + i] < 255)
                        {
                            sb = (byte)((sb * reasonCount[parentAddress + i] + 255) >> 8);
                            sc = (byte)((sc * reasonCount[parentAddress + i] + 255) >> 8);
                            sd = (byte)((sd * reasonCount[parentAddress + i] + 255) >> 8);
                            sa = (byte)((sa * reasonCount[parentAddress + i] + 255) >> 8);
                        }
                        // A source whose alpha is zero after scaling contributes nothing, so the
                        // destination keeps its old value.
                        if (sa != 0)
                        {
                            byte da = (byte)((previousName[idInstance + i] >> 24) & 0xFF);
                            byte db = (byte)((previousName[idInstance + i] >> 16) & 0xFF);
                            byte dc = (byte)((previousName[idInstance + i] >> 8) & 0xFF);
                            byte dd = (byte)((previousName[idInstance + i]) & 0xFF);

                            // inva and invsa are the uncovered parts, out of 255, of destination
                            // and source. Over an opaque destination inva is 0, so only the min
                            // term and the destination's own remainder survive.
                            byte inva = (byte)(0xFF - da);
                            byte invsa = (byte)(0xFF - sa);

                            // Each channel is min(S·Da, D·Sa) + S·(255−Da) + D·(255−Sa), then +255
                            // and >> 8. Example: S 100, Sa 128 over D 200, Da 255 gives min(25500,
                            // 25600) + 0 + 200·127 = 50900, and (50900 + 255) >> 8 = 199.
                            db = (byte)((Math.Min(sb * da, db * sa) + sb * inva + db * invsa + 255) >> 8);
                            dc = (byte)((Math.Min(sc * da, dc * sa) + sc * inva + dc * invsa + 255) >> 8);
                            dd = (byte)((Math.Min(sd * da, dd * sa) + sd * inva + dd * invsa + 255) >> 8);
                            // Result alpha is Sa + Da − Sa·Da/255, the union of both coverages:
                            // 128 over 128 gives 256 − ((16384 + 255) >> 8) = 192. It must come
                            // after the colour lines, because they still read the old da.
                            da = (byte)(sa + da - ((sa * da + 255) >> 8));
                            // The four shifted bytes occupy separate bit ranges, so adding them
                            // repacks the pixel exactly as a bitwise OR would.
                            previousName[idInstance + i] = (da << 24) + (db << 16) + (dc << 8) + dd;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Same blend, but dataHeader is one packed ARGB colour applied to every pixel. Only the
        /// coverage, read from pathToken[reasonCount + i], varies from pixel to pixel.
        /// </summary>
        internal override void CloseDevice(int[] previousName, int idInstance, int variableCache, int dataHeader, byte[] pathToken, int reasonCount)
        {
            unchecked
            {
                for (int i = 0; i < variableCache; i++)
                {
                    if (pathToken[reasonCount + i] != 0)
                    {
                        // The colour is unpacked again inside the loop, so each pixel's coverage
                        // scales the original value and not the previous pixel's scaled copy.
                        byte sa = (byte)((dataHeader >> 24) & 0xFF);
                        byte sb = (byte)((dataHeader >> 16) & 0xFF);
                        byte sc = (byte)((dataHeader >> 8) & 0xFF);
                        byte sd = (byte)((dataHeader) & 0xFF);
                        if (pathToken[reasonCount + i] < 255)
                        {
                            sb = (byte)((sb * pathToken[reasonCount + i] + 255) >> 8);
                            sc = (byte)((sc * pathToken[reasonCount + i] + 255) >> 8);
                            sd = (byte)((sd * pathToken[reasonCount + i] + 255) >> 8);
                            sa = (byte)((sa * pathToken[reasonCount + i] + 255) >> 8);
                        }
                        if (sa != 0)
                        {
                            byte da = (byte)((previousName[idInstance + i] >> 24) & 0xFF);
                            byte db = (byte)((previousName[idInstance + i] >> 16) & 0xFF);
                            byte dc = (byte)((previousName[idInstance + i] >> 8) & 0xFF);
                            byte dd = (byte)((previousName[idInstance + i]) & 0xFF);

                            byte inva = (byte)(0xFF - da);
                            byte invsa = (byte)(0xFF - sa);

                            db = (byte)((Math.Min(sb * da, db * sa) + sb * inva + db * invsa + 255) >> 8);
                            dc = (byte)((Math.Min(sc * da, dc * sa) + sc * inva + dc * invsa + 255) >> 8);
                            dd = (byte)((Math.Min(sd * da, dd * sa) + sd * inva + dd * invsa + 255) >> 8);
                            da = (byte)(sa + da - ((sa * da + 255) >> 8));
                            previousName[idInstance + i] = (da << 24) + (db << 16) + (dc << 8) + dd;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Byte-array form: source and destination both hold four bytes per pixel, three colour
        /// bytes then alpha, so pixel i sits at offset + 4·i. The coverage array still advances one
        /// byte per pixel.
        /// </summary>
        internal override void CloseDevice(byte[] previousName, int idInstance, int variableCache, byte[] dataHeader, int pathToken, byte[] reasonCount, int parentAddress)
        {
            unchecked
            {
                for (int i = 0; i < variableCache; i++)
                {
                    if (reasonCount[parentAddress + i] != 0)
                    {
                        // The source's fourth byte is its alpha; the other three are paired
                        // position by position with the destination's first three bytes.
                        byte sb = dataHeader[pathToken + 4 * i];
                        byte sc = dataHeader[pathToken + 4 * i + 1];
                        byte sd = dataHeader[pathToken + 4 * i + 2];
                        byte sa = dataHeader[pathToken + 4 * i + 3];
                        if (reasonCount[parentAddress + i] < 255)
                        {
                            sb = (byte)((sb * reasonCount[parentAddress + i] + 255) >> 8);
                            sc = (byte)((sc * reasonCount[parentAddress + i] + 255) >> 8);
                            sd = (byte)((sd * reasonCount[parentAddress + i] + 255) >> 8);
                            sa = (byte)((sa * reasonCount[parentAddress + i] + 255) >> 8);
                        }
                        if (sa != 0)
                        {
                            byte db = previousName[idInstance + 4 * i];
                            byte dc = previousName[idInstance + 4 * i + 1];
                            byte dd = previousName[idInstance + 4 * i + 2];
                            byte da = previousName[idInstance + 4 * i + 3];

                            byte inva = (byte)(0xFF - da);
                            byte invsa = (byte)(0xFF - sa);

                            db = (byte)((Math.Min(sb * da, db * sa) + sb * inva + db * invsa + 255) >> 8);
                            dc = (byte)((Math.Min(sc * da, dc * sa) + sc * inva + dc * invsa + 255) >> 8);
                            dd = (byte)((Math.Min(sd * da, dd * sa) + sd * inva + dd * invsa + 255) >> 8);
                            da = (byte)(sa + da - ((sa * da + 255) >> 8));

                            // All four bytes are written back in the same order they were read,
                            // with alpha last.
                            previousName[idInstance + 4 * i] = db;
                            previousName[idInstance + 4 * i + 1] = dc;
                            previousName[idInstance + 4 * i + 2] = dd;
                            previousName[idInstance + 4 * i + 3] = da;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Single-colour form for four-byte destinations. The packed int's top byte is treated as
        /// alpha and lands in each pixel's fourth byte; its remaining bytes fill the first three
        /// positions, from high byte to low byte.
        /// </summary>
        internal override void CloseDevice(byte[] previousName, int idInstance, int variableCache, int dataHeader, byte[] pathToken, int reasonCount)
        {
            unchecked
            {
                for (int i = 0; i < variableCache; i++)
                {
                    if (pathToken[reasonCount + i] != 0)
                    {
                        byte sa = (byte)((dataHeader >> 24) & 0xFF);
                        byte sb = (byte)((dataHeader >> 16) & 0xFF);
                        byte sc = (byte)((dataHeader >> 8) & 0xFF);
                        byte sd = (byte)((dataHeader) & 0xFF);
                        if (pathToken[reasonCount + i] < 255)
                        {
                            sb = (byte)((sb * pathToken[reasonCount + i] + 255) >> 8);
                            sc = (byte)((sc * pathToken[reasonCount + i] + 255) >> 8);
                            sd = (byte)((sd * pathToken[reasonCount + i] + 255) >> 8);
                            sa = (byte)((sa * pathToken[reasonCount + i] + 255) >> 8);
                        }
                        if (sa != 0)
                        {
                            byte db = previousName[idInstance + 4 * i];
                            byte dc = previousName[idInstance + 4 * i + 1];
                            byte dd = previousName[idInstance + 4 * i + 2];
                            byte da = previousName[idInstance + 4 * i + 3];

                            byte inva = (byte)(0xFF - da);
                            byte invsa = (byte)(0xFF - sa);

                            db = (byte)((Math.Min(sb * da, db * sa) + sb * inva + db * invsa + 255) >> 8);
                            dc = (byte)((Math.Min(sc * da, dc * sa) + sc * inva + dc * invsa + 255) >> 8);
                            dd = (byte)((Math.Min(sd * da, dd * sa) + sd * inva + dd * invsa + 255) >> 8);
                            da = (byte)(sa + da - ((sa * da + 255) >> 8));
                            previousName[idInstance + 4 * i] = db;
                            previousName[idInstance + 4 * i + 1] = dc;
                            previousName[idInstance + 4 * i + 2] = dd;
                            previousName[idInstance + 4 * i + 3] = da;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The destination has three bytes per pixel and no alpha channel, so pixel i starts at
        /// idInstance + 3·i, while the source keeps four bytes per pixel at pathToken + 4·i.
        /// </summary>
        internal override void OpenToolbar(byte[] previousName, int idInstance, int variableCache, byte[] dataHeader, int pathToken, byte[] reasonCount, int parentAddress)
        {
            unchecked
            {
                for (int i = 0; i < variableCache; i++)
                {
                    if (reasonCount[parentAddress + i] != 0)
                    {
                        byte sb = dataHeader[pathToken + 4 * i];
                        byte sc = dataHeader[pathToken + 4 * i + 1];
                        byte sd = dataHeader[pathToken + 4 * i + 2];
                        byte sa = dataHeader[pathToken + 4 * i + 3];
                        if (reasonCount[parentAddress + i] < 255)
                        {
                            sb = (byte)((sb * reasonCount[parentAddress + i] + 255) >> 8);
                            sc = (byte)((sc * reasonCount[parentAddress + i] + 255) >> 8);
                            sd = (byte)((sd * reasonCount[parentAddress + i] + 255) >> 8);
                            sa = (byte)((sa * reasonCount[parentAddress + i] + 255) >> 8);
                        }
                        if (sa != 0)
                        {
                            byte db = previousName[idInstance + 3 * i];
                            byte dc = previousName[idInstance + 3 * i + 1];
                            byte dd = previousName[idInstance + 3 * i + 2];
                            // The missing destination alpha is taken as fully opaque. That makes
                            // inva 0, so each channel reduces to min(S·255, D·Sa) + D·(255−Sa). No
                            // alpha is computed or stored for the result.
                            byte da = (byte)(0xFF);

                            byte inva = (byte)(0xFF - da);
                            byte invsa = (byte)(0xFF - sa);

                            db = (byte)((Math.Min(sb * da, db * sa) + sb * inva + db * invsa + 255) >> 8);
                            dc = (byte)((Math.Min(sc * da, dc * sa) + sc * inva + dc * invsa + 255) >> 8);
                            dd = (byte)((Math.Min(sd * da, dd * sa) + sd * inva + dd * invsa + 255) >> 8);
                            // Only the three colour bytes are written; the destination layout has
                            // no place for alpha.
                            previousName[idInstance + 3 * i] = db;
                            previousName[idInstance + 3 * i + 1] = dc;
                            previousName[idInstance + 3 * i + 2] = dd;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Single-colour form for the three-byte destination: dataHeader is packed with alpha in
        /// its top byte, and coverage comes from pathToken[reasonCount + i].
        /// </summary>
        internal override void OpenToolbar(byte[] previousName, int idInstance, int variableCache, int dataHeader, byte[] pathToken, int reasonCount)
        {
            unchecked
            {
                for (int i = 0; i < variableCache; i++)
                {
                    if (pathToken[reasonCount + i] != 0)
                    {
                        // Unpacked per pixel so that coverage scaling always starts from the
                        // original colour.
                        byte sa = (byte)((dataHeader >> 24) & 0xFF);
                        byte sb = (byte)((dataHeader >> 16) & 0xFF);
                        byte sc = (byte)((dataHeader >> 8) & 0xFF);
                        byte sd = (byte)((dataHeader) & 0xFF);
                        if (pathToken[reasonCount + i] < 255)
                        {
                            sb = (byte)((sb * pathToken[reasonCount + i] + 255) >> 8);
                            sc = (byte)((sc * pathToken[reasonCount + i] + 255) >> 8);
                            sd = (byte)((sd * pathToken[reasonCount + i] + 255) >> 8);
                            sa = (byte)((sa * pathToken[reasonCount + i] + 255) >> 8);
                        }
                        if (sa != 0)
                        {
                            byte db = previousName[idInstance + 3 * i];
                            byte dc = previousName[idInstance + 3 * i + 1];
                            byte dd = previousName[idInstance + 3 * i + 2];
                            byte da = (byte)(0xFF);

                            byte inva = (byte)(0xFF - da);
                            byte invsa = (byte)(0xFF - sa);

                            db = (byte)((Math.Min(sb * da, db * sa) + sb * inva + db * invsa + 255) >> 8);
                            dc = (byte)((Math.Min(sc * da, dc * sa) + sc * inva + dc * invsa + 255) >> 8);
                            dd = (byte)((Math.Min(sd * da, dd * sa) + sd * inva + dd * invsa + 255) >> 8);
                            previousName[idInstance + 3 * i] = db;
                            previousName[idInstance + 3 * i + 1] = dc;
                            previousName[idInstance + 3 * i + 2] = dd;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// One-byte-per-pixel destination with a two-byte source per pixel, value then alpha, at
        /// pathToken + 2·i; coverage is one byte per pixel at parentAddress + i.
        /// </summary>
        internal override void OrderToolbar(byte[] previousName, int idInstance, int variableCache, byte[] dataHeader, int pathToken, byte[] reasonCount, int parentAddress)
        {
            // Here sa plays the part of the destination alpha and is fixed at 255, so inva below
            // is always 0; sa2 holds the source alpha.
            byte sa = (byte)(0xFF);
            unchecked
            {
                for (int i = 0; i < variableCache; i++)
                {
                    if (reasonCount[parentAddress + i] != 0)
                    {
                        byte sb = dataHeader[pathToken + 2 * i];
                        byte sa2 = dataHeader[pathToken + 2 * i + 1];
                        // Coverage below 255 scales the source alpha: alpha 255 at coverage 64
                        // becomes (16320 + 255) >> 8 = 64.
                        if (reasonCount[parentAddress + i] < 255)
                        {
                            sa2 = (byte)((sa2 * reasonCount[parentAddress + i] + 255) >> 8);
                        }
                        // A source alpha of zero leaves the destination byte unchanged.
                        if (sa2 != 0)
                        {
                            byte db = previousName[idInstance + i];
                            byte inva = (byte)(0xFF - sa);
                            byte invsa = (byte)(0xFF - sa2);

                            // With inva 0 the value is min(S·255, D·Sa2) + D·(255−Sa2). Example: S
                            // 50, Sa2 255 over D 120 gives min(12750, 30600) + 0 = 12750, and
                            // (12750 + 255) >> 8 = 50, the darker of the two.
                            db = (byte)((Math.Min(sb * sa, db * sa2) + sb * inva + db * invsa + 255) >> 8);
                            previousName[idInstance + i] = db;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Single-colour form for the one-byte destination. Bits 8–15 of dataHeader are the source
        /// alpha and bits 0–7 the value; the upper 16 bits are not read.
        /// </summary>
        internal override void OrderToolbar(byte[] previousName, int idInstance, int variableCache, int dataHeader, byte[] pathToken, int reasonCount)
        {
            byte sa = (byte)(0xFF);
            unchecked
            {
                for (int i = 0; i < variableCache; i++)
                {
                    if (pathToken[reasonCount + i] != 0)
                    {
                        // Both bytes are taken afresh on every pixel, so each coverage value
                        // scales the original alpha.
                        byte sa2 = (byte)((dataHeader >> 8) & 0xFF);
                        byte sb = (byte)((dataHeader) & 0xFF);
                        if (pathToken[reasonCount + i] < 255)
                        {
                            sa2 = (byte)((sa2 * pathToken[reasonCount + i] + 255) >> 8);
                        }
                        if (sa2 != 0)
                        {
                            byte db = previousName[idInstance + i];
                            byte inva = (byte)(0xFF - sa);
                            byte invsa = (byte)(0xFF - sa2);

                            db = (byte)((Math.Min(sb * sa, db * sa2) + sb * inva + db * invsa + 255) >> 8);
                            previousName[idInstance + i] = db;
                        }
                    }
                }
            }
        }
    }
}
