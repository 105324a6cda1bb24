/*
 * Composites a source onto a destination pixel run in place using a per-channel difference: each
 * colour becomes S + D − 2·min(S·Da, D·Sa)/255, so matching colours cancel toward zero. Alpha
 * becomes the union Sa + Da − Sa·Da/255. All four overloads share one loop: walk variableCache
 * pixels, skip those with zero coverage or zero scaled source alpha, scale the source by coverage,
 * blend, and overwrite the destination. Two overloads use packed ints with alpha in the top byte,
 * and two use four bytes per pixel with alpha last. In each pair, one reads a source pixel per
 * position and the other repeats a single packed colour.
 */
using System;

namespace MivaFen.Render.Mono
{
    /// <summary>
    /// Holds no fields; every override works only on the arrays and offsets passed to it.
    /// </summary>
    internal class DomainManager : VectorInvoker
    {
        public DomainManager()
        {
        }

        /// <summary>
        /// Per-pixel packed ARGB source at dataHeader[pathToken + i], coverage at
        /// reasonCount[parentAddress + i], destination at previousName[idInstance + i], for i from
        /// 0 up to variableCache.
        /// </summary>
        internal override void CloseDevice(int[] previousName, int idInstance, int variableCache, int[] dataHeader, int pathToken, byte[] reasonCount, int parentAddress)
        {
            // unchecked lets the byte casts wrap and lets repacking produce a negative int when
            // alpha is 128 or more.
            unchecked 
            {
                for (int i = 0; i < variableCache; i++)
                {
                    // Zero coverage leaves the destination pixel exactly as it was.
                    if (reasonCount[parentAddress + i] != 0)
                    {
                        byte sa = (byte)((dataHeader[pathToken + i] >> 24) & 0xFF);
                        byte sb = (byte)((dataHeader[pathToken + i] >> 16) & 0xFF);
                        byte sc = (byte)((dataHeader[pathToken + i] >> 8) & 0xFF);
                        byte sd = (byte)((dataHeader[pathToken + i]) & 0xFF);
                        // Partial coverage scales every source byte by m/255 through (x·m + 255)
                        // >> 8: channel 90 at coverage 200 gives (18000 + 255) >> 8 = 71. Full
                        // coverage skips the multiply.
                        if (reasonCount[parentAddress + i] < 255)
                        {
                            sb = (byte)((sb * reasonCount[parentAddress + i] + 255) >> 8);
                            sc = (byte)((sc * reasonCount[parentAddress + i] + 255) >> 8);
                            sd = (byte)((sd * reasonCount[parentAddress + i] + 255) >> 8);
                            sa = (byte)((sa * reasonCount[parentAddress + i] + 255) >> 8);
                        }
                        // A fully transparent scaled source would change nothing, so the pixel is
                        // skipped.
                        if (sa != 0)
                        {
                            byte da = (byte)((previousName[idInstance + i] >> 24) & 0xFF);
                            byte db = (byte)((previousName[idInstance + i] >> 16) & 0xFF);
                            byte dc = (byte)((previousName[idInstance + i] >> 8) & 0xFF);
                            byte dd = (byte)((previousName[idInstance + i]) & 0xFF);
                            // Example: S 100, Sa 128 over D 200, Da 255 gives min(25500, 25600) =
                            // 25500, then (2·25500 + 255) >> 8 = 200, so the channel is 100 + 200
                            // − 200 = 100. Over a transparent destination (Da 0) the min is 0 and
                            // the source is simply added.
                            db = (byte)(sb + db - ((2 * Math.Min(sb * da, db * sa) + 255) >> 8));
                            dc = (byte)(sc + dc - ((2 * Math.Min(sc * da, dc * sa) + 255) >> 8));
                            dd = (byte)(sd + dd - ((2 * Math.Min(sd * da, dd * sa) + 255) >> 8));
                            // Alpha is updated only after the three colour lines, which still need
                            // the old da; 128 over 128 gives 192.
                            da = (byte)(sa + da - ((sa * da + 255) >> 8));
                            previousName[idInstance + i] = (da << 24) + (db << 16) + (dc << 8) + dd;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Single-colour form: dataHeader is one packed ARGB value. It is unpacked anew for every
        /// pixel, so each coverage byte from pathToken[reasonCount + i] scales the original colour.
        /// </summary>
        internal override void CloseDevice(int[] previousName, int idInstance, int variableCache, int dataHeader, byte[] pathToken, int reasonCount)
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
                            byte da = (byte)((previousName[idInstance + i] >> 24) & 0xFF);
                            byte db = (byte)((previousName[idInstance + i] >> 16) & 0xFF);
                            byte dc = (byte)((previousName[idInstance + i] >> 8) & 0xFF);
                            byte dd = (byte)((previousName[idInstance + i]) & 0xFF);
                            db = (byte)(sb + db - ((2 * Math.Min(sb * da, db * sa) + 255) >> 8));
                            dc = (byte)(sc + dc - ((2 * Math.Min(sc * da, dc * sa) + 255) >> 8));
                            dd = (byte)(sd + dd - ((2 * Math.Min(sd * da, dd * sa) + 255) >> 8));
                            da = (byte)(sa + da - ((sa * da + 255) >> 8));
                            previousName[idInstance + i] = (da << 24) + (db << 16) + (dc << 8) + dd;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Four-bytes-per-pixel form: three colour bytes then alpha, with pixel i at offset + 4·i
        /// in both source and destination. Coverage stays at one byte per pixel.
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
                            // Same difference formula as the packed form; the byte casts keep the
                            // low eight bits of each result.
                            db = (byte)(sb + db - ((2 * Math.Min(sb * da, db * sa) + 255) >> 8));
                            dc = (byte)(sc + dc - ((2 * Math.Min(sc * da, dc * sa) + 255) >> 8));
                            dd = (byte)(sd + dd - ((2 * Math.Min(sd * da, dd * sa) + 255) >> 8));
                            da = (byte)(sa + da - ((sa * da + 255) >> 8));
                            // The bytes are written back in read order, with alpha in the fourth
                            // position.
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
        /// treated as alpha and goes into each pixel's fourth byte.
        /// </summary>
        internal override void CloseDevice(byte[] previousName, int idInstance, int variableCache, int dataHeader, byte[] pathToken, int reasonCount)
        {
            unchecked
            {
                for (int i = 0; i < variableCache; i++)
                {
                    if (pathToken[reasonCount + i] != 0)
                    {
                        // Unpacked inside the loop, so the coverage scaling below never carries
                        // over from one pixel to the next.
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
                            db = (byte)(sb + db - ((2 * Math.Min(sb * da, db * sa) + 255) >> 8));
                            dc = (byte)(sc + dc - ((2 * Math.Min(sc * da, dc * sa) + 255) >> 8));
                            dd = (byte)(sd + dd - ((2 * Math.Min(sd * da, dd * sa) + 255) >> 8));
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
