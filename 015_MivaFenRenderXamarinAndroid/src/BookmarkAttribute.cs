/*
 * Blends source pixels into a destination buffer through a per-pixel coverage mask, using the
 * soft-light formula on channels scaled to 0..1 and a plain union for alpha. The four SortStub
 * overrides share one loop: skip pixels with zero coverage or zero scaled source alpha, unpack
 * both pixels, pick one of three branches per color channel, round back to bytes and write in
 * place. Two overrides use packed int pixels and two use four-byte pixels. In each pair, one reads
 * a source array and one a single packed color.
 */
using System;

namespace MivaFen.Render.Xamarin.Android
{
    /// <summary>
    /// The overrides read no fields; each writes results only into the destination array passed as
    /// its first parameter.
    /// </summary>
    internal class BookmarkAttribute : ProcessLayout
    {
        public BookmarkAttribute() : base()
        {
        }

        /// <summary>
        /// Per-pixel source on packed int pixels: userDataList/currentNode is the destination and
        /// its start, addressCache the pixel count, captionEnabled/previousWrapper the source and
        /// its start, uriToken/currentWindow the coverage mask and its start; index i reads all
        /// three at offset plus i.
        /// </summary>
        internal override void SortStub(int[] userDataList, int currentNode, int addressCache, int[] captionEnabled, int previousWrapper, byte[] uriToken, int currentWindow)
        {
            unchecked
            {
                for (int i = 0; i < addressCache; i++)
                {
                    // Zero coverage leaves the destination pixel untouched, keeping its exact
                    // bits.
                    if (uriToken[currentWindow + i] != 0)
                    {
                        // Alpha comes from bits 24-31, then red, green, blue; so ba is alpha and
                        // bb, bc, bd are red, green, blue.
                        byte ba = (byte)((captionEnabled[previousWrapper + i] >> 24) & 0xff);
                        byte bb = (byte)((captionEnabled[previousWrapper + i] >> 16) & 0xff);
                        byte bc = (byte)((captionEnabled[previousWrapper + i] >> 8) & 0xff);
                        byte bd = (byte)((captionEnabled[previousWrapper + i] & 0xff));

                        // Dividing by 65025 (255 * 255) maps channel times coverage to 0..1 in one
                        // step, e.g. channel 200 at coverage 128 gives 25600 / 65025 ≈ 0.394.
                        // Color channels are scaled only by coverage, not by source alpha.
                        double sr = (bb * uriToken[currentWindow + i]) / 65025.0;
                        double sg = (bc * uriToken[currentWindow + i]) / 65025.0;
                        double sb = (bd * uriToken[currentWindow + i]) / 65025.0;
                        double sa = (ba * uriToken[currentWindow + i]) / 65025.0;

                        // A fully transparent scaled source changes nothing, so the pixel is
                        // skipped.
                        if (sa > 0)
                        {
                            // Destination unpacked with the same layout; note db holds alpha and
                            // dbb holds blue.
                            byte db = (byte)((userDataList[currentNode + i] >> 24) & 0xff);
                            byte dr = (byte)((userDataList[currentNode + i] >> 16) & 0xff);
                            byte dg = (byte)((userDataList[currentNode + i] >> 8) & 0xff);
                            byte dbb = (byte)((userDataList[currentNode + i] & 0xff));

                            double dr2 = dr / 255.0;
                            double dg2 = dg / 255.0;
                            double dbb2 = dbb / 255.0;
                            // Zero destination alpha becomes 1/255 so the divisions by da and the
                            // square root below never divide by zero; the result alpha still uses
                            // the original db byte.
                            double da = (db == 0 ? 1 : db) / 255.0;
                            // Result alpha is scaled by coverage with a rounding bias, e.g. ba 255
                            // at coverage 128 gives (32640 + 255) >> 8 = 128. sa was already
                            // computed from the unscaled ba, so this only affects the alpha
                            // written back.
                            if (uriToken[currentWindow + i] < 255)
                            {
                                ba = (byte)((ba * uriToken[currentWindow + i] + 255) >> 8);
                            }

                            // Three soft-light cases per channel: with sr 0.2 and sa 0.8, 2 * 0.2
                            // < 0.8 picks the first branch; otherwise 8 * dr2 <= da picks the
                            // polynomial branch for dark destinations and the rest use the
                            // square-root branch. The trailing terms add source where the
                            // destination is uncovered and destination where the source is
                            // uncovered.
                            if (2 * sr < sa)
                            {
                                dr2 = dr2 * (sa + (1 - dr2 / da) * (2 * sr - sa)) + sr * (1 - da) + dr2 * (1 - sa);
                            }
                            else if ((8 * dr2) <= da)
                            {
                                dr2 = dr2 * (sa + (1 - dr2 / da) * (2 * sr - sa) * (3 - 8 * dr2 / da)) + sr * (1 - da) + dr2 * (1 - sa);
                            }
                            else
                            {
                                dr2 = dr2 * sa + (Math.Sqrt(dr2 / da) * da - dr2) * (2 * sr - sa) + sr * (1 - da) + dr2 * (1 - sa);
                            }

                            // Green and blue repeat the red logic with their own values; an edit
                            // to one channel must be mirrored in the other two and in the other
                            // three overloads.
                            if (2 * sg < sa)
                            {
                                dg2 = dg2 * (sa + (1 - dg2 / da) * (2 * sg - sa)) + sg * (1 - da) + dg2 * (1 - sa);
                            }
                            else if ((8 * dg2) <= da)
                            {
                                dg2 = dg2 * (sa + (1 - dg2 / da) * (2 * sg - sa) * (3 - 8 * dg2 / da)) + sg * (1 - da) + dg2 * (1 - sa);
                            }
                            else
                            {
                                dg2 = dg2 * sa + (Math.Sqrt(dg2 / da) * da - dg2) * (2 * sg - sa) + sg * (1 - da) + dg2 * (1 - sa);
                            }

                            if (2 * sb < sa)
                            {
                                dbb2 = dbb2 * (sa + (1 - dbb2 / da) * (2 * sb - sa)) + sb * (1 - da) + dbb2 * (1 - sa);
                            }
                            else if ((8 * dbb2) <= da)
                            {
                                dbb2 = dbb2 * (sa + (1 - dbb2 / da) * (2 * sb - sa) * (3 - 8 * dbb2 / da)) + sb * (1 - da) + dbb2 * (1 - sa);
                            }
                            else
                            {
                                dbb2 = dbb2 * sa + (Math.Sqrt(dbb2 / da) * da - dbb2) * (2 * sb - sa) + sb * (1 - da) + dbb2 * (1 - sa);
                            }

                            // The +0.5 rounds to nearest, e.g. 0.5 * 255 + 0.5 = 128.0 gives 128.
                            dr = (byte)(dr2 * 255 + 0.5);
                            dg = (byte)(dg2 * 255 + 0.5);
                            dbb = (byte)(dbb2 * 255 + 0.5);
                            // Result alpha is the union a + b - a*b in byte arithmetic: ba 128 and
                            // db 128 give 256 - ((16384 + 255) >> 8) = 256 - 64 = 192.
                            db = (byte)(ba + db - ((ba * db + 255) >> 8));
                            // Repacks alpha, red, green, blue into the same bit layout the pixel
                            // was read from.
                            userDataList[currentNode + i] = (db << 24) + (dr << 16) + (dg << 8) + dbb;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Solid-color variant on packed int pixels: captionEnabled is one color used for every
        /// pixel, previousWrapper the coverage mask and uriToken its start; the other parameters
        /// match the per-pixel overload.
        /// </summary>
        internal override void SortStub(int[] userDataList, int currentNode, int addressCache, int captionEnabled, byte[] previousWrapper, int uriToken)
        {
            unchecked
            {
                byte db, dr, dg, dbb;
                // The color is unpacked once before the loop since it is the same for every pixel.
                byte sa = (byte)((captionEnabled >> 24) & 0xff);
                byte sr = (byte)((captionEnabled >> 16) & 0xff);
                byte sg = (byte)((captionEnabled >> 8) & 0xff);
                byte sb = (byte)((captionEnabled & 0xff));

                for (int i = 0; i < addressCache; i++)
                {
                    if (previousWrapper[uriToken + i] != 0)
                    {
                        // Names shift here: dr2, dg2, dbb2 and da are the coverage-scaled source
                        // values, while dr3, dg3, dbb3 and da2 below are the destination, so the
                        // formulas match the first overload with those roles swapped.
                        double dr2 = (sr * previousWrapper[uriToken + i]) / 65025.0;
                        double dg2 = (sg * previousWrapper[uriToken + i]) / 65025.0;
                        double dbb2 = (sb * previousWrapper[uriToken + i]) / 65025.0;
                        double da = (sa * previousWrapper[uriToken + i]) / 65025.0;

                        if (da > 0)
                        {
                            db = (byte)((userDataList[currentNode + i] >> 24) & 0xff);
                            dr = (byte)((userDataList[currentNode + i] >> 16) & 0xff);
                            dg = (byte)((userDataList[currentNode + i] >> 8) & 0xff);
                            dbb = (byte)((userDataList[currentNode + i] & 0xff));

                            double dr3 = dr / 255.0;
                            double dg3 = dg / 255.0;
                            double dbb3 = dbb / 255.0;
                            double da2 = (db == 0 ? 1 : db) / 255.0;
                            // ra copies sa so the shared color alpha stays unscaled for later
                            // pixels; scaling sa in place would compound across the loop.
                            byte ra = sa;
                            if (previousWrapper[uriToken + i] < 255)
                            {
                                ra = (byte)((ra * previousWrapper[uriToken + i] + 255) >> 8);
                            }

                            // Same three-way soft-light choice per channel as the per-pixel
                            // overload.
                            if (2 * dr2 < da)
                            {
                                dr3 = dr3 * (da + (1 - dr3 / da2) * (2 * dr2 - da)) + dr2 * (1 - da2) + dr3 * (1 - da);
                            }
                            else if ((8 * dr3) <= da2)
                            {
                                dr3 = dr3 * (da + (1 - dr3 / da2) * (2 * dr2 - da) * (3 - 8 * dr3 / da2)) + dr2 * (1 - da2) + dr3 * (1 - da);
                            }
                            else
                            {
                                dr3 = dr3 * da + (Math.Sqrt(dr3 / da2) * da2 - dr3) * (2 * dr2 - da) + dr2 * (1 - da2) + dr3 * (1 - da);
                            }

                            if (2 * dg2 < da)
                            {
                                dg3 = dg3 * (da + (1 - dg3 / da2) * (2 * dg2 - da)) + dg2 * (1 - da2) + dg3 * (1 - da);
                            }
                            else if ((8 * dg3) <= da2)
                            {
                                dg3 = dg3 * (da + (1 - dg3 / da2) * (2 * dg2 - da) * (3 - 8 * dg3 / da2)) + dg2 * (1 - da2) + dg3 * (1 - da);
                            }
                            else
                            {
                                dg3 = dg3 * da + (Math.Sqrt(dg3 / da2) * da2 - dg3) * (2 * dg2 - da) + dg2 * (1 - da2) + dg3 * (1 - da);
                            }

                            if (2 * dbb2 < da)
                            {
                                dbb3 = dbb3 * (da + (1 - dbb3 / da2) * (2 * dbb2 - da)) + dbb2 * (1 - da2) + dbb3 * (1 - da);
                            }
                            else if ((8 * dbb3) <= da2)
                            {
                                dbb3 = dbb3 * (da + (1 - dbb3 / da2) * (2 * dbb2 - da) * (3 - 8 * dbb3 / da2)) + dbb2 * (1 - da2) + dbb3 * (1 - da);
                            }
                            else
                            {
                                dbb3 = dbb3 * da + (Math.Sqrt(dbb3 / da2) * da2 - dbb3) * (2 * dbb2 - da) + dbb2 * (1 - da2) + dbb3 * (1 - da);
                            }

                            dr = (byte)(dr3 * 255 + 0.5);
                            dg = (byte)(dg3 * 255 + 0.5);
                            dbb = (byte)(dbb3 * 255 + 0.5);
                            // Result alpha uses the same byte union as the per-pixel overload.
                            db = (byte)(ra + db - ((ra * db + 255) >> 8));
                            userDataList[currentNode + i] = (db << 24) + (dr << 16) + (dg << 8) + dbb;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Per-pixel variant on byte buffers with four bytes per pixel in red, green, blue, alpha
        /// order. Destination and source offsets count bytes, so pixel i sits at offset + i * 4,
        /// while the mask offset counts one byte per pixel.
        /// </summary>
        internal override void SortStub(byte[] userDataList, int currentNode, int addressCache, byte[] captionEnabled, int previousWrapper, byte[] uriToken, int currentWindow)
        {
            unchecked
            {
                for (int i = 0; i < addressCache; i++)
                {
                    if (uriToken[currentWindow + i] != 0)
                    {
                        // Channels are read by position rather than by shifting, so no bit layout
                        // applies.
                        byte sr = captionEnabled[previousWrapper + (i * 4)];
                        byte sg = captionEnabled[previousWrapper + (i * 4) + 1];
                        byte sb = captionEnabled[previousWrapper + (i * 4) + 2];
                        byte ba = (captionEnabled[previousWrapper + (i * 4) + 3]);

                        double sr2 = (sr * uriToken[currentWindow + i]) / 65025.0;
                        double sg2 = (sg * uriToken[currentWindow + i]) / 65025.0;
                        double sb2 = (sb * uriToken[currentWindow + i]) / 65025.0;
                        double sa = (ba * uriToken[currentWindow + i]) / 65025.0;

                        if (sa > 0)
                        {
                            byte dr = userDataList[currentNode + (i * 4)];
                            byte dg = userDataList[currentNode + (i * 4) + 1];
                            byte db = userDataList[currentNode + (i * 4) + 2];
                            // da here is the destination alpha byte, and ba the source alpha.
                            byte da = (userDataList[currentNode + (i * 4) + 3]);

                            double dr2 = dr / 255.0;
                            double dg2 = dg / 255.0;
                            double db2 = db / 255.0;
                            // Zero alpha becomes 1/255 for the divisions, as in the int overloads.
                            double da2 = (da == 0 ? 1 : da) / 255.0;
                            // Scales the source alpha for the result only; sa was already taken
                            // from the unscaled value.
                            if (uriToken[currentWindow + i] < 255)
                            {
                                ba = (byte)((ba * uriToken[currentWindow + i] + 255) >> 8);
                            }

                            // Soft-light per channel, identical to the int overloads.
                            if (2 * sr2 < sa)
                            {
                                dr2 = dr2 * (sa + (1 - dr2 / da2) * (2 * sr2 - sa)) + sr2 * (1 - da2) + dr2 * (1 - sa);
                            }
                            else if ((8 * dr2) <= da2)
                            {
                                dr2 = dr2 * (sa + (1 - dr2 / da2) * (2 * sr2 - sa) * (3 - 8 * dr2 / da2)) + sr2 * (1 - da2) + dr2 * (1 - sa);
                            }
                            else
                            {
                                dr2 = dr2 * sa + (Math.Sqrt(dr2 / da2) * da2 - dr2) * (2 * sr2 - sa) + sr2 * (1 - da2) + dr2 * (1 - sa);
                            }

                            if (2 * sg2 < sa)
                            {
                                dg2 = dg2 * (sa + (1 - dg2 / da2) * (2 * sg2 - sa)) + sg2 * (1 - da2) + dg2 * (1 - sa);
                            }
                            else if ((8 * dg2) <= da2)
                            {
                                dg2 = dg2 * (sa + (1 - dg2 / da2) * (2 * sg2 - sa) * (3 - 8 * dg2 / da2)) + sg2 * (1 - da2) + dg2 * (1 - sa);
                            }
                            else
                            {
                                dg2 = dg2 * sa + (Math.Sqrt(dg2 / da2) * da2 - dg2) * (2 * sg2 - sa) + sg2 * (1 - da2) + dg2 * (1 - sa);
                            }

                            if (2 * sb2 < sa)
                            {
                                db2 = db2 * (sa + (1 - db2 / da2) * (2 * sb2 - sa)) + sb2 * (1 - da2) + db2 * (1 - sa);
                            }
                            else if ((8 * db2) <= da2)
                            {
                                db2 = db2 * (sa + (1 - db2 / da2) * (2 * sb2 - sa) * (3 - 8 * db2 / da2)) + sb2 * (1 - da2) + db2 * (1 - sa);
                            }
                            else
                            {
                                db2 = db2 * sa + (Math.Sqrt(db2 / da2) * da2 - db2) * (2 * sb2 - sa) + sb2 * (1 - da2) + db2 * (1 - sa);
                            }


                            // Rounds back to bytes with +0.5 to the nearest value.
                            dr = (byte)(dr2 * 255 + 0.5);
                            dg = (byte)(dg2 * 255 + 0.5);
                            db = (byte)(db2 * 255 + 0.5);
                            // Result alpha by the same byte union a + b - a*b.
                            da = (byte)(ba + da - ((ba * da + 255) >> 8));

                            // Writes the four bytes back in the order they were read.
                            userDataList[currentNode + (i * 4)] = dr;
                            userDataList[currentNode + (i * 4) + 1] = dg;
                            userDataList[currentNode + (i * 4) + 2] = db;
                            userDataList[currentNode + (i * 4) + 3] = da;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Solid-color variant on byte buffers: the packed color is unpacked with alpha in the top
        /// byte, but results go out in the buffer's red, green, blue, alpha byte order.
        /// </summary>
        internal override void SortStub(byte[] userDataList, int currentNode, int addressCache, int captionEnabled, byte[] previousWrapper, int uriToken)
        {
            unchecked
            {
                byte da, dg, dr, db;
                // ba, sr, sg, sb hold alpha, red, green and blue of the fixed color.
                byte ba = (byte)((captionEnabled >> 24) & 0xff);
                byte sr = (byte)((captionEnabled >> 16) & 0xff);
                byte sg = (byte)((captionEnabled >> 8) & 0xff);
                byte sb = (byte)((captionEnabled & 0xff));

                for (int i = 0; i < addressCache; i++)
                {
                    if (previousWrapper[uriToken + i] != 0)
                    {
                        double sr2 = (sr * previousWrapper[uriToken + i]) / 65025.0;
                        double sg2 = (sg * previousWrapper[uriToken + i]) / 65025.0;
                        double sb2 = (sb * previousWrapper[uriToken + i]) / 65025.0;
                        double sa = (ba * previousWrapper[uriToken + i]) / 65025.0;

                        if (sa > 0)
                        {
                            dr = userDataList[currentNode + (i * 4)];
                            dg = userDataList[currentNode + (i * 4) + 1];
                            db = userDataList[currentNode + (i * 4) + 2];
                            da = (userDataList[currentNode + (i * 4) + 3]);

                            double dr2 = dr / 255.0;
                            double dg2 = dg / 255.0;
                            double db2 = db / 255.0;
                            double da2 = (da == 0 ? 1 : da) / 255.0;
                            // ra is scaled per pixel so ba remains the unscaled color alpha for
                            // later pixels.
                            byte ra = ba;
                            if (previousWrapper[uriToken + i] < 255)
                            {
                                ra = (byte)((ra * previousWrapper[uriToken + i] + 255) >> 8);
                            }

                            // Soft-light per channel, chosen as in the other overloads.
                            if (2 * sr2 < sa)
                            {
                                dr2 = dr2 * (sa + (1 - dr2 / da2) * (2 * sr2 - sa)) + sr2 * (1 - da2) + dr2 * (1 - sa);
                            }
                            else if ((8 * dr2) <= da2)
                            {
                                dr2 = dr2 * (sa + (1 - dr2 / da2) * (2 * sr2 - sa) * (3 - 8 * dr2 / da2)) + sr2 * (1 - da2) + dr2 * (1 - sa);
                            }
                            else
                            {
                                dr2 = dr2 * sa + (Math.Sqrt(dr2 / da2) * da2 - dr2) * (2 * sr2 - sa) + sr2 * (1 - da2) + dr2 * (1 - sa);
                            }

                            if (2 * sg2 < sa)
                            {
                                dg2 = dg2 * (sa + (1 - dg2 / da2) * (2 * sg2 - sa)) + sg2 * (1 - da2) + dg2 * (1 - sa);
                            }
                            else if ((8 * dg2) <= da2)
                            {
                                dg2 = dg2 * (sa + (1 - dg2 / da2) * (2 * sg2 - sa) * (3 - 8 * dg2 / da2)) + sg2 * (1 - da2) + dg2 * (1 - sa);
                            }
                            else
                            {
                                dg2 = dg2 * sa + (Math.Sqrt(dg2 / da2) * da2 - dg2) * (2 * sg2 - sa) + sg2 * (1 - da2) + dg2 * (1 - sa);
                            }

                            if (2 * sb2 < sa)
                            {
                                db2 = db2 * (sa + (1 - db2 / da2) * (2 * sb2 - sa)) + sb2 * (1 - da2) + db2 * (1 - sa);
                            }
                            else if ((8 * db2) <= da2)
                            {
                                db2 = db2 * (sa + (1 - db2 / da2) * (2 * sb2 - sa) * (3 - 8 * db2 / da2)) + sb2 * (1 - da2) + db2 * (1 - sa);
                            }
                            else
                            {
                                db2 = db2 * sa + (Math.Sqrt(db2 / da2) * da2 - db2) * (2 * sb2 - sa) + sb2 * (1 - da2) + db2 * (1 - sa);
                            }


                            dr = (byte)(dr2 * 255 + 0.5);
                            dg = (byte)(dg2 * 255 + 0.5);
                            db = (byte)(db2 * 255 + 0.5);
                            // Result alpha uses the byte union with the coverage-scaled ra.
                            da = (byte)(ra + da - ((ra * da + 255) >> 8));

                            userDataList[currentNode + (i * 4)] = dr;
                            userDataList[currentNode + (i * 4) + 1] = dg;
                            userDataList[currentNode + (i * 4) + 2] = db;
                            userDataList[currentNode + (i * 4) + 3] = da;
                        }
                    }
                }
            }
        }
    }
}
