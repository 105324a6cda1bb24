/*
 * Blends a run of source pixels into a destination buffer in place, using a two-case dodge formula
 * on 8-bit channels. A per-pixel 8-bit mask scales how strongly each pixel applies. Every override
 * takes a destination array with its start offset, a pixel count, either a source array with its
 * own offset or one packed source color, and a mask array with its offset. The overloads differ by
 * pixel layout: packed 32-bit ints with alpha in the top byte, 4-byte R, G, B, A, opaque 3-byte R,
 * G, B, and an opaque single byte fed from a 2-byte value-and-alpha source. No fields are kept, so
 * calls are independent, and only pixels with a nonzero mask and nonzero scaled alpha are written.
 */
namespace MivaFen.Render.Mono
{
    /// <summary>
    /// Only overrides of the base entry points are defined here; which layout runs is fixed by the
    /// argument types the caller passes, not chosen at run time.
    /// </summary>
    internal class DatabaseTable: ToolboxContext
    {
        public DatabaseTable()
            : base()
        {
        }
        /// <summary>
        /// Packed-int path: source and destination ints both hold alpha in bits 24-31 and three
        /// color bytes below it. nextData, variableList and node are start offsets into the
        /// destination, source and mask arrays, and pixel i uses offset + i in each, so every array
        /// needs at least offset + propStoreInitialized entries. A count of zero or less writes
        /// nothing.
        /// </summary>
        internal override void SearchActivity(int[] dataSet, int nextData, int propStoreInitialized, int[] windowList, int variableList, byte[] messagePosition, int node)
        {
            {
                byte sa, sr, sg, sb, dr, dg, db, da;

				for (int i = 0; i < propStoreInitialized; i++)
				{
                    // A mask byte of 0 skips the pixel, leaving the destination value as it was.
                    if (messagePosition[node + i] != 0)
					{
                        sa = (byte)((windowList[variableList + i] >> 24) & 0xFF);
                        sr = (byte)((windowList[variableList + i] >> 16) & 0xFF);
                        sg = (byte)((windowList[variableList + i] >> 8) & 0xFF);
                        sb = (byte)(windowList[variableList + i] & 0xFF);

                        // Mask 255 keeps the source alpha unchanged; other masks scale it,
                        // rounding up by adding 255 before the shift, so sa 200 with mask 128
                        // gives (25600 + 255) >> 8 = 100.
                        if (messagePosition[node + i] < 255)
                        {
                            sa = (byte)(((sa * messagePosition[node + i]) + 0xFF) >> 8);
                        }
                        
                        // Because of the round-up, a nonzero alpha with a nonzero mask never
                        // scales to 0, so this only fails when the source alpha is 0; it also
                        // keeps the divisions by sa below from seeing zero.
                        if (sa != 0)
						{
                            // The destination's top byte goes into dr and serves as its alpha,
                            // while dg, db and da receive the three color bytes, so each name sits
                            // one channel off from what it holds.
                            dr = (byte)((dataSet[nextData + i] >> 24) & 0xFF);
                            dg = (byte)((dataSet[nextData + i] >> 16) & 0xFF);
                            db = (byte)((dataSet[nextData + i] >> 8) & 0xFF);
                            da = (byte)(dataSet[nextData + i] & 0xFF);

                            // sao is 255 minus the destination alpha and dao is 255 minus the
                            // source alpha; they weight the source and destination colors in the
                            // formulas below.
                            byte sao = (byte)(255 - dr);
                            byte dao = (byte)(255 - sa);

                            // Each product pairs one channel with one alpha at 255*255 scale and
                            // feeds both the branch test and the results.
                            int sgsa = dg * sa;
                            int sbsa = db * sa;
                            int sasa = da * sa;
                            int sasr = sr * dr;
                            int sasg = sg * dr;
                            int sasb = sb * dr;
                            int sasasa = sa * dr;

                            // Per channel, if Sc*Da + Dc*Sa >= Sa*Da the result is (Sa*Da +
                            // Sc*(255-Da) + Dc*(255-Sa) + 255) >> 8; otherwise it is Dc*Sa / (255
                            // - Sc*256/Sa) plus the same two weighted terms. Both alphas 255, Sc
                            // 100, Dc 50: 25500 + 12750 < 65025, so 12750 / 155 = 82 and the
                            // weighted terms are 0, giving 82. With Sc 200, Dc 100 the test passes
                            // and gives (65025 + 255) >> 8 = 255.
                            dg = (byte)(((sasr + sgsa) >= sasasa) ? ((sasasa + (sr * sao) + (dg * dao) + 0xFF) >> 8) : ((sgsa / (255 - ((sr << 8) / sa))) + (((sr * sao) + (dg * dao) + 0xFF) >> 8)));
                            db = (byte)(((sasg + sbsa) >= sasasa) ? ((sasasa + (sg * sao) + (db * dao) + 0xFF) >> 8) : ((sbsa / (255 - ((sg << 8) / sa))) + (((sg * sao) + (db * dao) + 0xFF) >> 8)));
                            da = (byte)(((sasb + sasa) >= sasasa) ? ((sasasa + (sb * sao) + (da * dao) + 0xFF) >> 8) : ((sasa / (255 - ((sb << 8) / sa))) + (((sb * sao) + (da * dao) + 0xFF) >> 8)));
                            // New alpha is Sa + Da - Sa*Da/255, computed after the colors because
                            // they still read the old value; + binds tighter than >>, so the
                            // product term is (sa*dr + 255) >> 8, and 128 over 128 gives 128 + 128
                            // - 64 = 192.
                            dr = (byte)(sa + dr - ((sa * dr) + 0xFF >> 8));

                            // Repacks in the same alpha-first order the pixel was read in,
                            // overwriting it.
                            dataSet[nextData + i] = ((dr << 24) + (dg << 16) + (db << 8) + da);
						}
					}
				}
            }
        }

        /// <summary>
        /// Single-color overload: windowList is one packed color with alpha in the top byte,
        /// applied to every pixel, and variableList with offset messagePosition is the mask. The
        /// color bytes are taken once before the loop.
        /// </summary>
        internal override void SearchActivity(int[] dataSet, int nextData, int propStoreInitialized, int windowList, byte[] variableList, int messagePosition)
        {
            {
                byte sa, dr, dg, db, da;

                byte ssr = (byte)((windowList >> 16) & 0xFF);
                byte ssg = (byte)((windowList >> 8) & 0xFF);
                byte ssb = (byte)((windowList) & 0xFF);

				for (int i = 0; i < propStoreInitialized; i++)
				{
                    if (variableList[messagePosition + i] != 0)
					{
                        // Alpha is reloaded for every pixel because the previous iteration's mask
                        // scaling overwrote sa.
                        sa = (byte)((windowList >> 24) & 0xFF);

                        if (variableList[messagePosition + i] < 255)
                        {
                            sa = (byte)(((sa * variableList[messagePosition + i]) + 0xFF) >> 8);
                        }

                        // With a nonzero mask this is zero only when the packed color's alpha is
                        // zero, in which case no pixel is written.
                        if (sa != 0)
						{
                            dr = (byte)((dataSet[nextData + i] >> 24) & 0xFF);
                            dg = (byte)((dataSet[nextData + i] >> 16) & 0xFF);
                            db = (byte)((dataSet[nextData + i] >> 8) & 0xFF);
                            da = (byte)(dataSet[nextData + i] & 0xFF);

                            byte sao = (byte)(255 - dr);
                            byte dao = (byte)(255 - sa);

                            int sgsa = dg * sa;
                            int sbsa = db * sa;
                            int sasa = da * sa;
                            int sasr = ssr * dr;
                            int sasg = ssg * dr;
                            int sasb = ssb * dr;
                            int sasasa = sa * dr;

                            // Same two dodge branches as the array overload, with the fixed bytes
                            // ssr, ssg, ssb standing in for per-pixel source colors.
                            dg = (byte)(((sasr + sgsa) >= sasasa) ? ((sasasa + (ssr * sao) + (dg * dao) + 0xFF) >> 8) : ((sgsa / (255 - ((ssr << 8) / sa))) + (((ssr * sao) + (dg * dao) + 0xFF) >> 8)));
                            db = (byte)(((sasg + sbsa) >= sasasa) ? ((sasasa + (ssg * sao) + (db * dao) + 0xFF) >> 8) : ((sbsa / (255 - ((ssg << 8) / sa))) + (((ssg * sao) + (db * dao) + 0xFF) >> 8)));
                            da = (byte)(((sasb + sasa) >= sasasa) ? ((sasasa + (ssb * sao) + (da * dao) + 0xFF) >> 8) : ((sasa / (255 - ((ssb << 8) / sa))) + (((ssb * sao) + (da * dao) + 0xFF) >> 8)));
                            // Alpha union of the scaled source alpha and the old destination
                            // alpha, stored back in the top byte.
                            dr = (byte)(sa + dr - ((sa * dr) + 0xFF >> 8));

                            dataSet[nextData + i] = ((dr << 24) + (dg << 16) + (db << 8) + da);
						}
					}
				}
            }
        }

        /// <summary>
        /// Byte-array overload: source and destination both use four bytes per pixel in R, G, B, A
        /// order, so pixel i starts at offset + 4*i while the mask still advances one byte per
        /// pixel.
        /// </summary>
        internal override void SearchActivity(byte[] dataSet, int nextData, int propStoreInitialized, byte[] windowList, int variableList, byte[] messagePosition, int node)
        {
            {
                byte sa, sr, sg, sb, dr, dg, db, da;

				for (int i = 0; i < propStoreInitialized; i++)
				{
                    if (messagePosition[node + i] != 0)
					{
                        sr = windowList[variableList + (i * 4)];
                        sg = windowList[variableList + (i * 4) + 1];
                        sb = windowList[variableList + (i * 4) + 2];
                        sa = windowList[variableList + (i * 4) + 3];

                        if (messagePosition[node + i] < 255)
                        {
                            sa = (byte)(((sa * messagePosition[node + i]) + 0xFF) >> 8);
                        }

                        if (sa != 0)
                        {
                            // Here the names match the bytes: dr, dg, db are colors and da is the
                            // destination alpha.
                            dr = dataSet[nextData + (i * 4)];
                            dg = dataSet[nextData + (i * 4) + 1];
                            db = dataSet[nextData + (i * 4) + 2];
                            da = dataSet[nextData + (i * 4) + 3];

                            byte sao = (byte)(255 - da);
                            byte dao = (byte)(255 - sa);

                            int sgsa = dr * sa;
                            int sbsa = dg * sa;
                            int sasa = db * sa;
                            int sasr = sr * da;
                            int sasg = sg * da;
                            int sasb = sb * da;
                            int sasasa = sa * da;

                            // Same per-channel test and results as the packed path. When da is 0,
                            // Sa*Da is 0, so the first branch always runs and the result reduces
                            // to about Sc + Dc*(255-Sa)/256.
                            dr = (byte)(((sasr + sgsa) >= sasasa) ? ((sasasa + (sr * sao) + (dr * dao) + 0xFF) >> 8) : ((sgsa / (255 - ((sr << 8) / sa))) + (((sr * sao) + (dr * dao) + 0xFF) >> 8)));
                            dg = (byte)(((sasg + sbsa) >= sasasa) ? ((sasasa + (sg * sao) + (dg * dao) + 0xFF) >> 8) : ((sbsa / (255 - ((sg << 8) / sa))) + (((sg * sao) + (dg * dao) + 0xFF) >> 8)));
                            db = (byte)(((sasb + sasa) >= sasasa) ? ((sasasa + (sb * sao) + (db * dao) + 0xFF) >> 8) : ((sasa / (255 - ((sb << 8) / sa))) + (((sb * sao) + (db * dao) + 0xFF) >> 8)));
                            // Alpha is updated last because all three color formulas read the old
                            // da.
                            da = (byte)(sa + da - ((sa * da) + 0xFF >> 8));

                            dataSet[nextData + (i * 4)] = dr;
                            dataSet[nextData + (i * 4) + 1] = dg;
                            dataSet[nextData + (i * 4) + 2] = db;
                            dataSet[nextData + (i * 4) + 3] = da;
						}
					}
				}
            }
        }

        /// <summary>
        /// One packed color, alpha in the top byte, blended into 4-byte R, G, B, A destination
        /// pixels under the mask.
        /// </summary>
        internal override void SearchActivity(byte[] dataSet, int nextData, int propStoreInitialized, int windowList, byte[] variableList, int messagePosition)
        {
            {
                byte sa, dr, dg, db, da;

                byte ssr = (byte)((windowList >> 16) & 0xFF);
                byte ssg = (byte)((windowList >> 8) & 0xFF);
                byte ssb = (byte)((windowList) & 0xFF);

				for (int i = 0; i < propStoreInitialized; i++)
				{
                    if (variableList[messagePosition + i] != 0)
					{
                        // sa is restored from the packed color on each pixel before the mask
                        // scales it.
                        sa = (byte)((windowList >> 24) & 0xFF);

                        if (variableList[messagePosition + i] < 255)
                        {
                            sa = (byte)(((sa * variableList[messagePosition + i]) + 0xFF) >> 8);
                        }

                        if (sa != 0)
                        {
                            dr = dataSet[nextData + (i * 4)];
                            dg = dataSet[nextData + (i * 4) + 1];
                            db = dataSet[nextData + (i * 4) + 2];
                            da = dataSet[nextData + (i * 4) + 3];

                            byte sao = (byte)(255 - da);
                            byte dao = (byte)(255 - sa);

                            int sgsa = dr * sa;
                            int sbsa = dg * sa;
                            int sasa = db * sa;
                            int sasr = ssr * da;
                            int sasg = ssg * da;
                            int sasb = ssb * da;
                            int sasasa = sa * da;

                            // Same formulas as the R, G, B, A array overload, using the fixed
                            // color bytes.
                            dr = (byte)(((sasr + sgsa) >= sasasa) ? ((sasasa + (ssr * sao) + (dr * dao) + 0xFF) >> 8) : ((sgsa / (255 - ((ssr << 8) / sa))) + (((ssr * sao) + (dr * dao) + 0xFF) >> 8)));
                            dg = (byte)(((sasg + sbsa) >= sasasa) ? ((sasasa + (ssg * sao) + (dg * dao) + 0xFF) >> 8) : ((sbsa / (255 - ((ssg << 8) / sa))) + (((ssg * sao) + (dg * dao) + 0xFF) >> 8)));
                            db = (byte)(((sasb + sasa) >= sasasa) ? ((sasasa + (ssb * sao) + (db * dao) + 0xFF) >> 8) : ((sasa / (255 - ((ssb << 8) / sa))) + (((ssb * sao) + (db * dao) + 0xFF) >> 8)));
                            da = (byte)(sa + da - ((sa * da) + 0xFF >> 8));

                            dataSet[nextData + (i * 4)] = dr;
                            dataSet[nextData + (i * 4) + 1] = dg;
                            dataSet[nextData + (i * 4) + 2] = db;
                            dataSet[nextData + (i * 4) + 3] = da;
						}
					}
				}
            }
        }

        /// <summary>
        /// Opaque 3-byte R, G, B destination: da is fixed at 255, so Sa*Da is sa*255 and no alpha
        /// byte is read or written. The source stays 4-byte R, G, B, A at offset + 4*i while the
        /// destination advances 3 bytes per pixel.
        /// </summary>
        internal override void BatchBuildServer(byte[] dataSet, int nextData, int propStoreInitialized, byte[] windowList, int variableList, byte[] messagePosition, int node)
        {
            {
                byte sa, da, dr, dg, db;
                da = 0xFF;
                {
                    byte sr, sg, sb;
                    int i;

                    for (i = 0; i < propStoreInitialized; i++)
                    {
                        if (messagePosition[node + i] != 0)
                        {
                            sr = windowList[variableList + (i * 4)];
                            sg = windowList[variableList + (i * 4) + 1];
                            sb = windowList[variableList + (i * 4) + 2];
                            sa = windowList[variableList + (i * 4) + 3];

                            if (messagePosition[node + i] < 255)
                            {
                                sa = (byte)(((sa * messagePosition[node + i]) + 0xFF) >> 8);
                            }

                            if (sa != 0)
                            {
                                dr = dataSet[nextData + (i * 3)];
                                dg = dataSet[nextData + (i * 3) + 1];
                                db = dataSet[nextData + (i * 3) + 2];

                                // Always 0 here, so the source colors contribute no weighted term
                                // outside the branch test.
                                byte sao = (byte)(255 - da);
                                byte dao = (byte)(255 - sa);

                                int sgsa = dr * sa;
                                int sbsa = dg * sa;
                                int sasa = db * sa;
                                int sasr = sr * da;
                                int sasg = sg * da;
                                int sasb = sb * da;
                                int sasasa = sa * da;

                                // With Da 255 the test becomes Sc*255 + Dc*Sa >= Sa*255; at Sa
                                // 255, Sc 200 and Dc 100 pass and yield 255, while Sc 100 and Dc
                                // 50 take the division branch and yield 82.
                                dr = (byte)(((sasr + sgsa) >= sasasa) ? ((sasasa + (sr * sao) + (dr * dao) + 0xFF) >> 8) : ((sgsa / (255 - ((sr << 8) / sa))) + (((sr * sao) + (dr * dao) + 0xFF) >> 8)));
                                dg = (byte)(((sasg + sbsa) >= sasasa) ? ((sasasa + (sg * sao) + (dg * dao) + 0xFF) >> 8) : ((sbsa / (255 - ((sg << 8) / sa))) + (((sg * sao) + (dg * dao) + 0xFF) >> 8)));
                                db = (byte)(((sasb + sasa) >= sasasa) ? ((sasasa + (sb * sao) + (db * dao) + 0xFF) >> 8) : ((sasa / (255 - ((sb << 8) / sa))) + (((sb * sao) + (db * dao) + 0xFF) >> 8)));

                                // Only the three colors are written back, so the destination stays
                                // treated as opaque.
                                dataSet[nextData + (i * 3)] = dr;
                                dataSet[nextData + (i * 3) + 1] = dg;
                                dataSet[nextData + (i * 3) + 2] = db;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Packed color over the same opaque 3-byte destination; the color bytes are extracted once
        /// and the alpha per pixel.
        /// </summary>
        internal override void BatchBuildServer(byte[] dataSet, int nextData, int propStoreInitialized, int windowList, byte[] variableList, int messagePosition)
        {
            {
                byte sa, da, dr, dg, db;
                da = 0xFF;
                byte sr, sg, sb;
                sr = (byte)((windowList >> 16) & 0xFF);
                sg = (byte)((windowList >> 8) & 0xFF);
                sb = (byte)(windowList & 0xFF);
                {
                    int i;

                    for (i = 0; i < propStoreInitialized; i++)
                    {
                        if (variableList[messagePosition + i] != 0)
                        {
                            // Reset from the packed color because the previous pixel's mask
                            // scaling changed sa.
                            sa = (byte)((windowList >> 24) & 0xFF);

                            if (variableList[messagePosition + i] < 255)
                            {
                                sa = (byte)(((sa * variableList[messagePosition + i]) + 0xFF) >> 8);
                            }

                            if (sa != 0)
                            {
                                dr = dataSet[nextData + (i * 3)];
                                dg = dataSet[nextData + (i * 3) + 1];
                                db = dataSet[nextData + (i * 3) + 2];

                                byte sao = (byte)(255 - da);
                                byte dao = (byte)(255 - sa);

                                int sgsa = dr * sa;
                                int sbsa = dg * sa;
                                int sasa = db * sa;
                                int sasr = sr * da;
                                int sasg = sg * da;
                                int sasb = sb * da;
                                int sasasa = sa * da;

                                // Same branches as the array overload, with sasasa equal to
                                // sa*255.
                                dr = (byte)(((sasr + sgsa) >= sasasa) ? ((sasasa + (sr * sao) + (dr * dao) + 0xFF) >> 8) : ((sgsa / (255 - ((sr << 8) / sa))) + (((sr * sao) + (dr * dao) + 0xFF) >> 8)));
                                dg = (byte)(((sasg + sbsa) >= sasasa) ? ((sasasa + (sg * sao) + (dg * dao) + 0xFF) >> 8) : ((sbsa / (255 - ((sg << 8) / sa))) + (((sg * sao) + (dg * dao) + 0xFF) >> 8)));
                                db = (byte)(((sasb + sasa) >= sasasa) ? ((sasasa + (sb * sao) + (db * dao) + 0xFF) >> 8) : ((sasa / (255 - ((sb << 8) / sa))) + (((sb * sao) + (db * dao) + 0xFF) >> 8)));

                                dataSet[nextData + (i * 3)] = dr;
                                dataSet[nextData + (i * 3) + 1] = dg;
                                dataSet[nextData + (i * 3) + 2] = db;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Single-channel path: the source holds two bytes per pixel, a value then its alpha, at
        /// offset + 2*i. The destination holds one byte per pixel and is treated as opaque through
        /// da = 255.
        /// </summary>
        internal override void DeleteDomain(byte[] dataSet, int nextData, int propStoreInitialized, byte[] windowList, int variableList, byte[] messagePosition, int node)
        {
            {
                byte sa, da, dr;
                da = 0xFF;
                {
                    byte sr;
                    int i;

                    for (i = 0; i < propStoreInitialized; i++)
                    {
                        if (messagePosition[node + i] != 0)
                        {
                            sr = windowList[variableList + (i * 2)];
                            sa = windowList[variableList + (i * 2) + 1];

                            if (messagePosition[node + i] < 255)
                            {
                                sa = (byte)(((sa * messagePosition[node + i]) + 0xFF) >> 8);
                            }

                            if (sa != 0)
                            {
                                // The destination index advances one byte per pixel, half the
                                // source stride.
                                dr = dataSet[nextData + (i)];

                                byte sao = (byte)(255 - da);
                                byte dao = (byte)(255 - sa);

                                int sasa = dr * sa;
                                int sasr = sr * da;
                                int sasasa = sa * da;

                                // The dodge rule on one channel; since sao is 0, the first branch
                                // gives (sa*255 + dr*(255-sa) + 255) >> 8, and at full source
                                // alpha that is 255.
                                dr = (byte)(((sasr + sasa) >= sasasa) ? ((sasasa + (sr * sao) + (dr * dao) + 0xFF) >> 8) : ((sasa / (255 - ((sr << 8) / sa))) + (((sr * sao) + (dr * dao) + 0xFF) >> 8)));

                                dataSet[nextData + i] = dr;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Packed form of the single-channel source: the low byte is the value and bits 8-15 are
        /// the alpha; higher bytes are not read.
        /// </summary>
        internal override void DeleteDomain(byte[] dataSet, int nextData, int propStoreInitialized, int windowList, byte[] variableList, int messagePosition)
        {
            {
                byte sa, da, dr;
                da = 0xFF;
                byte sr;
                sr = (byte)(windowList & 0xFF);
                {
                    int i;

                    for (i = 0; i < propStoreInitialized; i++)
                    {
                        if (variableList[messagePosition + i] != 0)
                        {
                            // Alpha is read afresh from bits 8-15 for each pixel before its mask
                            // scales it.
                            sa = (byte)((windowList >> 8) & 0xFF);

                            if (variableList[messagePosition + i] < 255)
                            {
                                sa = (byte)(((sa * variableList[messagePosition + i]) + 0xFF) >> 8);
                            }

                            if (sa != 0)
                            {
                                dr = dataSet[nextData + (i)];

                                byte sao = (byte)(255 - da);
                                byte dao = (byte)(255 - sa);

                                int sasa = dr * sa;
                                int sasr = sr * da;
                                int sasasa = sa * da;

                                // Same single-channel formula as the array overload, with the
                                // fixed value sr.
                                dr = (byte)(((sasr + sasa) >= sasasa) ? ((sasasa + (sr * sao) + (dr * dao) + 0xFF) >> 8) : ((sasa / (255 - ((sr << 8) / sa))) + (((sr * sao) + (dr * dao) + 0xFF) >> 8)));

                                dataSet[nextData + i] = dr;
                            }
                        }
                    }
                }
            }
        }
    }
}
