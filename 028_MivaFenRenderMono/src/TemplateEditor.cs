/*
 * Composites a source onto a destination pixel run in place using a per-channel exclusion. S·Da +
 * D·Sa − 2·S·D + S·(255−Da) + D·(255−Sa) collapses to S + D − 2·S·D/255, so black leaves the other
 * layer unchanged and opaque white inverts it. Alpha becomes Sa + Da − Sa·Da/255. Each overload
 * walks variableCache pixels, skips those with zero coverage or zero scaled source alpha, scales
 * the source by the coverage byte, blends, and overwrites the destination. Two overloads use
 * packed ints with alpha in the top byte, and two use four bytes per pixel with alpha last. In
 * each pair, one reads a source pixel per position and the other repeats a single packed colour.
 */
namespace MivaFen.Render.Mono
{
    /// <summary>
    /// Holds no fields, so calls on one instance do not affect each other.
    /// </summary>
    internal class TemplateEditor : VectorInvoker
    {
        public TemplateEditor()
        {
        }

        /// <summary>
        /// Per-pixel packed ARGB source at dataHeader[pathToken + i], coverage at
        /// reasonCount[parentAddress + i], destination at previousName[idInstance + i]; each array
        /// needs its offset plus variableCache elements.
        /// </summary>
        internal override void CloseDevice(int[] previousName, int idInstance, int variableCache, int[] dataHeader, int pathToken, byte[] reasonCount, int parentAddress)
        {
            // unchecked lets the byte casts wrap and lets the packed result go negative when alpha
            // is 128 or more.
            unchecked
            {
                for (int i = 0; i < variableCache; i++)
                {
                    // Zero coverage leaves the destination untouched; the extra block below only
                    // scopes the locals.
                    if (reasonCount[parentAddress + i] != 0)
                    {
                        {
                            byte sa = (byte)((dataHeader[pathToken + i] >> 24) & 0xFF);
                            byte sb = (byte)((dataHeader[pathToken + i] >> 16) & 0xFF);
                            byte sc = (byte)((dataHeader[pathToken + i] >> 8) & 0xFF);
                            byte sd = (byte)((dataHeader[pathToken + i]) & 0xFF);
                            // Partial coverage scales all four source bytes by m/255; full
                            // coverage skips the multiply because the rounding form would return
                            // the same byte.
                            if (reasonCount[parentAddress + i] < 255)
                            {
                                sb = (byte)((sb * reasonCount[parentAddress + i] + 255) >> 8);
                                sc = (byte)((sc * reasonCount[parentAddress + i] + 255) >> 8);
                                sd = (byte)((sd * reasonCount[parentAddress + i] + 255) >> 8);
                                sa = (byte)((sa * reasonCount[parentAddress + i] + 255) >> 8);
                            }
                            // A zero source alpha after scaling would add nothing, so the
                            // destination is left as it was.
                            if (sa != 0)
                            {
                                byte da = (byte)((previousName[idInstance + i] >> 24) & 0xFF);
                                byte db = (byte)((previousName[idInstance + i] >> 16) & 0xFF);
                                byte dc = (byte)((previousName[idInstance + i] >> 8) & 0xFF);
                                byte dd = (byte)((previousName[idInstance + i]) & 0xFF);

                                // The uncovered shares of each layer, out of 255; over an opaque
                                // destination inva is 0 and that term drops out.
                                byte inva = (byte)(0xFF - da);
                                byte invsa = (byte)(0xFF - sa);

                                // Example: S 100, Sa 128 over D 200, Da 255 gives 25500 + 25600 −
                                // 40000 + 0 + 25400 = 36500, and (36500 + 255) >> 8 = 143, close
                                // to 100 + 200 − 2·100·200/255. For bytes the sum is never below
                                // zero, because 255·(S + D) ≥ 2·S·D.
                                db = (byte)((sb * da + db * sa - 2 * sb * db + sb * inva + db * invsa + 255) >> 8);
                                dc = (byte)((sc * da + dc * sa - 2 * sc * dc + sc * inva + dc * invsa + 255) >> 8);
                                dd = (byte)((sd * da + dd * sa - 2 * sd * dd + sd * inva + dd * invsa + 255) >> 8);
                                // Alpha union, computed last because the colour lines above still
                                // read the old da.
                                da = (byte)(sa + da - ((sa * da + 255) >> 8));
                                previousName[idInstance + i] = (da << 24) + (db << 16) + (dc << 8) + dd;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Single-colour form: one packed ARGB value in dataHeader for every pixel, with coverage
        /// from pathToken[reasonCount + i].
        /// </summary>
        internal override void CloseDevice(int[] previousName, int idInstance, int variableCache, int dataHeader, byte[] pathToken, int reasonCount)
        {
            unchecked
            {
                for (int i = 0; i < variableCache; i++)
                {
                    if (pathToken[reasonCount + i] != 0)
                    {
                        {
                            // Unpacked per pixel so each coverage value scales the original
                            // colour, not one already scaled.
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

                                db = (byte)((sb * da + db * sa - 2 * sb * db + sb * inva + db * invsa + 255) >> 8);
                                dc = (byte)((sc * da + dc * sa - 2 * sc * dc + sc * inva + dc * invsa + 255) >> 8);
                                dd = (byte)((sd * da + dd * sa - 2 * sd * dd + sd * inva + dd * invsa + 255) >> 8);
                                da = (byte)(sa + da - ((sa * da + 255) >> 8));
                                previousName[idInstance + i] = (da << 24) + (db << 16) + (dc << 8) + dd;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Four-bytes-per-pixel form: three colour bytes then alpha, pixel i at offset + 4·i in
        /// source and destination, one coverage byte per pixel.
        /// </summary>
        internal override void CloseDevice(byte[] previousName, int idInstance, int variableCache, byte[] dataHeader, int pathToken, byte[] reasonCount, int parentAddress)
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
                            byte db = previousName[idInstance + 4 * i];
                            byte dc = previousName[idInstance + 4 * i + 1];
                            byte dd = previousName[idInstance + 4 * i + 2];
                            byte da = previousName[idInstance + 4 * i + 3];

                            byte inva = (byte)(0xFF - da);
                            byte invsa = (byte)(0xFF - sa);

                            // Same exclusion formula as the packed form, applied channel by
                            // channel.
                            db = (byte)((sb * da + db * sa - 2 * sb * db + sb * inva + db * invsa + 255) >> 8);
                            dc = (byte)((sc * da + dc * sa - 2 * sc * dc + sc * inva + dc * invsa + 255) >> 8);
                            dd = (byte)((sd * da + dd * sa - 2 * sd * dd + sd * inva + dd * invsa + 255) >> 8);
                            da = (byte)(sa + da - ((sa * da + 255) >> 8));
                            // Written back in read order, alpha in the fourth byte.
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
        /// Single packed colour blended into a four-bytes-per-pixel destination. Its top byte is
        /// treated as alpha and is stored as each pixel's fourth byte.
        /// </summary>
        internal override void CloseDevice(byte[] previousName, int idInstance, int variableCache, int dataHeader, byte[] pathToken, int reasonCount)
        {
            unchecked
            {
                for (int i = 0; i < variableCache; i++)
                {
                    if (pathToken[reasonCount + i] != 0)
                    {
                        // Re-read each pixel so the coverage scaling below starts from the
                        // unscaled colour.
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

                            db = (byte)((sb * da + db * sa - 2 * sb * db + sb * inva + db * invsa + 255) >> 8);
                            dc = (byte)((sc * da + dc * sa - 2 * sc * dc + sc * inva + dc * invsa + 255) >> 8);
                            dd = (byte)((sd * da + dd * sa - 2 * sd * dd + sd * inva + dd * invsa + 255) >> 8);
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
    }
}
