/*
 * Blends source pixels into a destination buffer in place with a multiply rule. Each output
 * channel is S*D + S*(255-Da) + D*(255-Sa), shifted down by 8 with rounding, where S is the source
 * color premultiplied by the mask-scaled source alpha. The overloads cover packed 32-bit ints with
 * alpha in the top byte, 4-byte R, G, B, A, opaque 3-byte R, G, B, opaque single bytes, and 2-byte
 * value-and-alpha destinations, each fed by a per-pixel source array or one packed color. A
 * per-pixel mask byte scales the source alpha, and a zero mask or zero scaled alpha skips the
 * pixel. In the paths that carry a destination alpha, a fully transparent destination receives the
 * source color directly instead of the product.
 */
namespace MivaFen.Render.Mono
{
    /// <summary>
    /// No fields are kept; each override runs over the given range on its own and needs no prior
    /// setup call.
    /// </summary>
    internal class DeploymentScope: ToolboxContext
    {
        public DeploymentScope()
            : base()
        {
        }
        /// <summary>
        /// Packed-int path with alpha in bits 24-31 for both source and destination; pixel i is at
        /// offset + i in the destination, source and mask arrays.
        /// </summary>
        internal override void SearchActivity(int[] dataSet, int nextData, int propStoreInitialized, int[] windowList, int variableList, byte[] messagePosition, int node)
        {
            {
                byte dr, dg, db, da;
                byte sa, sr, sg, sb;
                byte osr, osg, osb;
                byte tdr, tdg, tdb;

                for (int i = 0; i < propStoreInitialized; i++)
                {
                    if (messagePosition[node + i] != 0)
                    {
                        sa = (byte)((windowList[variableList + i] >> 24) & 0xFF);
                        sr = (byte)((windowList[variableList + i] >> 16) & 0xFF);
                        sg = (byte)((windowList[variableList + i] >> 8) & 0xFF);
                        sb = (byte)(windowList[variableList + i] & 0xFF);

                        if (messagePosition[node + i] < 255)
                        {
                            sa = (byte)(((sa * messagePosition[node + i]) + 0xFF) >> 8);
                        }

                        if (sa != 0)
                        {
                            // Source colors are premultiplied by the scaled alpha, rounding up: sr
                            // 200 with sa 128 gives (25600 + 255) >> 8 = 100.
                            osr = (byte)((sr * sa + 0xFF) >> 8);
                            osg = (byte)((sg * sa + 0xFF) >> 8);
                            osb = (byte)((sb * sa + 0xFF) >> 8);

                            // dr receives the destination alpha from the top byte, and dg, db, da
                            // receive its red, green and blue.
                            dr = (byte)((dataSet[nextData + i] >> 24) & 0xFF);
                            dg = (byte)((dataSet[nextData + i] >> 16) & 0xFF);
                            db = (byte)((dataSet[nextData + i] >> 8) & 0xFF);
                            da = (byte)(dataSet[nextData + i] & 0xFF);

                            // The multiply runs only where the destination has some alpha; a fully
                            // transparent pixel takes the else branch.
                            if (dr != 0)
                            {
                                // Destination colors are premultiplied by the destination alpha
                                // with the same rounding.
                                tdr = (byte)((dg * dr + 0xFF) >> 8);
                                tdg = (byte)((db * dr + 0xFF) >> 8);
                                tdb = (byte)((da * dr + 0xFF) >> 8);

                                byte sao = (byte)(255 - sa);
                                byte dao = (byte)(255 - dr);

                                // Results land in db, dg, da for red, green, blue, matching the
                                // pack order below. With both alphas 255, source red 200 and
                                // destination red 128 stay 200 and 128 after premultiplying, both
                                // weights are 0, and (25600 + 255) >> 8 = 100.
                                db = (byte)((osr * tdr + osr * dao + tdr * sao + 0xFF) >> 8);
                                dg = (byte)((osg * tdg + osg * dao + tdg * sao + 0xFF) >> 8);
                                da = (byte)((osb * tdb + osb * dao + tdb * sao + 0xFF) >> 8);
                                // Alpha union, computed after the colors because dao and the
                                // premultiplied values came from the old dr.
                                dr = (byte)(sa + dr - ((sa * dr) + 0xFF >> 8));
                            }
                            else
                            {
                                // The unpremultiplied source colors are copied along with the
                                // mask-scaled alpha; this branch does not apply the multiply or
                                // the premultiply.
                                db = sr;
                                dg = sg;
                                da = sb;
                                dr = sa;
                            }

                            // Packs alpha, red, green, blue from the top byte down, the same
                            // layout the pixel was read in.
                            dataSet[nextData + i] = ((dr << 24) + (db << 16) + (dg << 8) + da);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// One packed color for all pixels; its color bytes are extracted once, and the alpha is
        /// re-read per pixel so each mask scales the original value.
        /// </summary>
        internal override void SearchActivity(int[] dataSet, int nextData, int propStoreInitialized, int windowList, byte[] variableList, int messagePosition)
        {
            {
                byte dr, dg, db, da;
                byte sa, sr, sg, sb;
                byte osr, osg, osb;
                byte tdr, tdg, tdb;
                sr = (byte)((windowList >> 16) & 0xFF);
                sg = (byte)((windowList >> 8) & 0xFF);
                sb = (byte)((windowList) & 0xFF);

                for (int i = 0; i < propStoreInitialized; i++)
                {
                    if (variableList[messagePosition + i] != 0)
                    {
                        sa = (byte)((windowList >> 24) & 0xFF);

                        if (variableList[messagePosition + i] < 255)
                        {
                            sa = (byte)(((sa * variableList[messagePosition + i]) + 0xFF) >> 8);
                        }

                        if (sa != 0)
                        {
                            // Premultiplying happens per pixel because sa depends on that pixel's
                            // mask.
                            osr = (byte)((sr * sa + 0xFF) >> 8);
                            osg = (byte)((sg * sa + 0xFF) >> 8);
                            osb = (byte)((sb * sa + 0xFF) >> 8);

                            dr = (byte)((dataSet[nextData + i] >> 24) & 0xFF);
                            dg = (byte)((dataSet[nextData + i] >> 16) & 0xFF);
                            db = (byte)((dataSet[nextData + i] >> 8) & 0xFF);
                            da = (byte)(dataSet[nextData + i] & 0xFF);

                            // Same transparent-destination shortcut and multiply as the array
                            // overload.
                            if (dr != 0)
                            {
                                tdr = (byte)((dg * dr + 0xFF) >> 8);
                                tdg = (byte)((db * dr + 0xFF) >> 8);
                                tdb = (byte)((da * dr + 0xFF) >> 8);

                                byte sao = (byte)(255 - sa);
                                byte dao = (byte)(255 - dr);

                                db = (byte)((osr * tdr + osr * dao + tdr * sao + 0xFF) >> 8);
                                dg = (byte)((osg * tdg + osg * dao + tdg * sao + 0xFF) >> 8);
                                da = (byte)((osb * tdb + osb * dao + tdb * sao + 0xFF) >> 8);
                                dr = (byte)(sa + dr - ((sa * dr) + 0xFF >> 8));
                            }
                            else
                            {
                                db = sr;
                                dg = sg;
                                da = sb;
                                dr = sa;
                            }

                            // Written back in the alpha, red, green, blue order it was read.
                            dataSet[nextData + i] = ((dr << 24) + (db << 16) + (dg << 8) + da);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Four bytes per pixel in R, G, B, A order for both source and destination, at offset +
        /// 4*i; here da is the destination alpha, so the names match the bytes.
        /// </summary>
        internal override void SearchActivity(byte[] dataSet, int nextData, int propStoreInitialized, byte[] windowList, int variableList, byte[] messagePosition, int node)
        {
            {
                byte dr, dg, db, da;
                byte sa, sr, sg, sb;
                byte osr, osg, osb;
                byte tdr, tdg, tdb;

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
                            osr = (byte)((sr * sa + 0xFF) >> 8);
                            osg = (byte)((sg * sa + 0xFF) >> 8);
                            osb = (byte)((sb * sa + 0xFF) >> 8);

                            dr = dataSet[nextData + (i * 4)];
                            dg = dataSet[nextData + (i * 4) + 1];
                            db = dataSet[nextData + (i * 4) + 2];
                            da = dataSet[nextData + (i * 4) + 3];

                            // A destination alpha of zero copies the source pixel with its scaled
                            // alpha instead of multiplying.
                            if (da != 0)
                            {
                                tdr = (byte)((dr * da + 0xFF) >> 8);
                                tdg = (byte)((dg * da + 0xFF) >> 8);
                                tdb = (byte)((db * da + 0xFF) >> 8);

                                byte sao = (byte)(255 - sa);
                                byte dao = (byte)(255 - da);

                                // With sa 128 and sr 200, osr is 100; over a destination of 128 at
                                // alpha 255, dao is 0 and sao is 127, so (12800 + 16256 + 255) >>
                                // 8 = 114.
                                dr = (byte)((osr * tdr + osr * dao + tdr * sao + 0xFF) >> 8);
                                dg = (byte)((osg * tdg + osg * dao + tdg * sao + 0xFF) >> 8);
                                db = (byte)((osb * tdb + osb * dao + tdb * sao + 0xFF) >> 8);
                                // Alpha union; 128 over 255 gives 128 + 255 - 128 = 255.
                                da = (byte)(sa + da - ((sa * da) + 0xFF >> 8));
                            }
                            else
                            {
                                dr = sr;
                                dg = sg;
                                db = sb;
                                da = sa;
                            }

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
        /// One packed color, alpha in the top byte, multiplied into 4-byte R, G, B, A destination
        /// pixels.
        /// </summary>
        internal override void SearchActivity(byte[] dataSet, int nextData, int propStoreInitialized, int windowList, byte[] variableList, int messagePosition)
        {
            {
                byte dr, dg, db, da;
                byte sa, sr, sg, sb;
                byte osr, osg, osb;
                byte tdr, tdg, tdb;
                sr = (byte)((windowList >> 16) & 0xFF);
                sg = (byte)((windowList >> 8) & 0xFF);
                sb = (byte)((windowList) & 0xFF);

                for (int i = 0; i < propStoreInitialized; i++)
                {
                    if (variableList[messagePosition + i] != 0)
                    {
                        // The original alpha is restored before each pixel's mask scaling.
                        sa = (byte)((windowList >> 24) & 0xFF);

                        if (variableList[messagePosition + i] < 255)
                        {
                            sa = (byte)(((sa * variableList[messagePosition + i]) + 0xFF) >> 8);
                        }

                        if (sa != 0)
                        {
                            osr = (byte)((sr * sa + 0xFF) >> 8);
                            osg = (byte)((sg * sa + 0xFF) >> 8);
                            osb = (byte)((sb * sa + 0xFF) >> 8);

                            dr = dataSet[nextData + (i * 4)];
                            dg = dataSet[nextData + (i * 4) + 1];
                            db = dataSet[nextData + (i * 4) + 2];
                            da = dataSet[nextData + (i * 4) + 3];

                            if (da != 0)
                            {
                                tdr = (byte)((dr * da + 0xFF) >> 8);
                                tdg = (byte)((dg * da + 0xFF) >> 8);
                                tdb = (byte)((db * da + 0xFF) >> 8);

                                byte sao = (byte)(255 - sa);
                                byte dao = (byte)(255 - da);

                                // Same multiply and transparent-destination fallback as the
                                // byte-array overload.
                                dr = (byte)((osr * tdr + osr * dao + tdr * sao + 0xFF) >> 8);
                                dg = (byte)((osg * tdg + osg * dao + tdg * sao + 0xFF) >> 8);
                                db = (byte)((osb * tdb + osb * dao + tdb * sao + 0xFF) >> 8);
                                da = (byte)(sa + da - ((sa * da) + 0xFF >> 8));
                            }
                            else
                            {
                                dr = sr;
                                dg = sg;
                                db = sb;
                                da = sa;
                            }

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
        /// Opaque 3-byte destination: sa is fixed at 255 and stands for the destination alpha,
        /// while sal holds the source alpha. dao is therefore 0, and the destination colors enter
        /// the formula without premultiplying. The source advances four bytes per pixel and the
        /// destination three.
        /// </summary>
        internal override void BatchBuildServer(byte[] dataSet, int nextData, int propStoreInitialized, byte[] windowList, int variableList, byte[] messagePosition, int node)
        {
            byte sa = 0xFF;
            {
                byte dr, dg, db;
                byte sal;
                byte sr, sg, sb;
                byte osr, osg, osb;
                byte dsr, dsg, dsb;

                for (int i = 0; i < propStoreInitialized; i++)
                {
                    if (messagePosition[node + i] != 0)
                    {
                        sr = windowList[variableList + (i * 4)];
                        sg = windowList[variableList + (i * 4) + 1];
                        sb = windowList[variableList + (i * 4) + 2];
                        sal = windowList[variableList + (i * 4) + 3];

                        if (messagePosition[node + i] < 255)
                        {
                            sal = (byte)(((sal * messagePosition[node + i]) + 0xFF) >> 8);
                        }

                        // Nonzero whenever both the source alpha and the mask are nonzero, because
                        // of the round-up scaling.
                        if (sal != 0)
                        {
                            osr = (byte)((sr * sal + 0xFF) >> 8);
                            osg = (byte)((sg * sal + 0xFF) >> 8);
                            osb = (byte)((sb * sal + 0xFF) >> 8);

                            dr = dataSet[nextData + (i * 3)];
                            dg = dataSet[nextData + (i * 3) + 1];
                            db = dataSet[nextData + (i * 3) + 2];

                            dsr = dr;
                            dsg = dg;
                            dsb = db;

                            byte sao = (byte)(255 - sal);
                            byte dao = (byte)(255 - sa);

                            // With dao 0 this reduces to (osr*dsr + dsr*(255 - sal) + 255) >> 8;
                            // source 200 at full alpha over 128 gives 100, and at alpha 128 (osr
                            // 100) gives 114.
                            dr = (byte)((osr * dsr + osr * dao + dsr * sao + 0xFF) >> 8);
                            dg = (byte)((osg * dsg + osg * dao + dsg * sao + 0xFF) >> 8);
                            db = (byte)((osb * dsb + osb * dao + dsb * sao + 0xFF) >> 8);

                            // No alpha byte is written; the destination stays treated as opaque.
                            dataSet[nextData + (i * 3)] = dr;
                            dataSet[nextData + (i * 3) + 1] = dg;
                            dataSet[nextData + (i * 3) + 2] = db;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Packed color over the opaque 3-byte destination; the color bytes are extracted once and
        /// sal is derived per pixel.
        /// </summary>
        internal override void BatchBuildServer(byte[] dataSet, int nextData, int propStoreInitialized, int windowList, byte[] variableList, int messagePosition)
        {
            byte sa = 0xFF;
            byte dr, dg, db;
            byte sal;
            byte sr, sg, sb;
            sr = (byte)((windowList >> 16) & 0xFF);
            sg = (byte)((windowList >> 8) & 0xFF);
            sb = (byte)(windowList & 0xFF);
            byte osr, osg, osb;
            byte dsr, dsg, dsb;
            {
                for (int i = 0; i < propStoreInitialized; i++)
                {
                    if (variableList[messagePosition + i] != 0)
                    {
                        // sal is reset from the top byte for each pixel ahead of its mask scaling.
                        sal = (byte)((windowList >> 24) & 0xFF);

                        if (variableList[messagePosition + i] < 255)
                        {
                            sal = (byte)(((sal * variableList[messagePosition + i]) + 0xFF) >> 8);
                        }

                        if (sal != 0)
                        {
                            osr = (byte)((sr * sal + 0xFF) >> 8);
                            osg = (byte)((sg * sal + 0xFF) >> 8);
                            osb = (byte)((sb * sal + 0xFF) >> 8);

                            dr = dataSet[nextData + (i * 3)];
                            dg = dataSet[nextData + (i * 3) + 1];
                            db = dataSet[nextData + (i * 3) + 2];

                            dsr = dr;
                            dsg = dg;
                            dsb = db;

                            byte sao = (byte)(255 - sal);
                            byte dao = (byte)(255 - sa);

                            // Same reduced multiply as the array overload, with dao 0.
                            dr = (byte)((osr * dsr + osr * dao + dsr * sao + 0xFF) >> 8);
                            dg = (byte)((osg * dsg + osg * dao + dsg * sao + 0xFF) >> 8);
                            db = (byte)((osb * dsb + osb * dao + dsb * sao + 0xFF) >> 8);

                            dataSet[nextData + (i * 3)] = dr;
                            dataSet[nextData + (i * 3) + 1] = dg;
                            dataSet[nextData + (i * 3) + 2] = db;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Single-byte opaque destination fed by a 2-byte value-and-alpha source at offset + 2*i.
        /// Here da names the source alpha and sa the fixed destination alpha of 255.
        /// </summary>
        internal override void DeleteDomain(byte[] dataSet, int nextData, int propStoreInitialized, byte[] windowList, int variableList, byte[] messagePosition, int node)
        {
            byte sa = 0xFF;
            {
                byte sr, da;
                byte osr;
                byte tdr;
                byte dr;

                for (int i = 0; i < propStoreInitialized; i++)
                {
                    if (messagePosition[node + i] != 0)
                    {
                        sr = windowList[variableList + (i * 2)];
                        da = windowList[variableList + (i * 2) + 1];

                        if (messagePosition[node + i] < 255)
                        {
                            da = (byte)(((da * messagePosition[node + i]) + 0xFF) >> 8);
                        }

                        if (da != 0)
                        {
                            // The source value is premultiplied by its scaled alpha; the
                            // destination byte is used as read since its alpha is taken as 255.
                            osr = (byte)(((sr * da) + 0xFF) >> 8);
                            dr = dataSet[nextData + (i)];

                            tdr = dr;

                            byte sao = (byte)(255 - da);
                            byte dao = (byte)(255 - sa);

                            // With dao 0 this is (osr*dr + dr*(255 - da) + 255) >> 8; value 200 at
                            // alpha 255 over 128 gives 100.
                            dr = (byte)((osr * tdr + osr * dao + tdr * sao + 0xFF) >> 8);

                            dataSet[nextData + i] = dr;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Packed form: the low byte is the value and bits 8-15 the alpha; higher bytes are
        /// ignored.
        /// </summary>
        internal override void DeleteDomain(byte[] dataSet, int nextData, int propStoreInitialized, int windowList, byte[] variableList, int messagePosition)
        {
            byte sa = 0xFF;
            byte sr, da;
            byte osr;
            byte tdr;
            byte dr;
            sr = (byte)((windowList) & 0xFF);
            {
                for (int i = 0; i < propStoreInitialized; i++)
                {
                    if (variableList[messagePosition + i] != 0)
                    {
                        // Alpha is reloaded per pixel before mask scaling, since the previous
                        // pixel overwrote da.
                        da = (byte)((windowList >> 8) & 0xFF);

                        if (variableList[messagePosition + i] < 255)
                        {
                            da = (byte)(((da * variableList[messagePosition + i]) + 0xFF) >> 8);
                        }

                        if (da != 0)
                        {
                            osr = (byte)(((sr * da) + 0xFF) >> 8);
                            dr = dataSet[nextData + (i)];

                            tdr = dr;

                            byte sao = (byte)(255 - da);
                            byte dao = (byte)(255 - sa);

                            // Same single-channel multiply as the array overload.
                            dr = (byte)((osr * tdr + osr * dao + tdr * sao + 0xFF) >> 8);

                            dataSet[nextData + i] = dr;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Two-byte value-and-alpha destination blended with a two-byte source of the same layout,
        /// both at offset + 2*i. The destination alpha sets the weight on the source, but the
        /// destination value is used without premultiplying by it.
        /// </summary>
        internal override void ViewAction(byte[] dataSet, int nextData, int propStoreInitialized, byte[] windowList, int variableList, byte[] messagePosition, int node)
        {
            {
                byte sr, dg, da;
                byte osr;
                byte tda, tdr;

                for (int i = 0; i < propStoreInitialized; i++)
                {
                    if (messagePosition[node + i] != 0)
                    {
                        sr = windowList[variableList + (i * 2)];
                        da = windowList[variableList + (i * 2) + 1];

                        if (messagePosition[node + i] < 255)
                        {
                            da = (byte)(((da * messagePosition[node + i]) + 0xFF) >> 8);
                        }

                        if (da != 0)
                        {
                            osr = (byte)(((sr * da) + 0xFF) >> 8);
                            dg = dataSet[nextData + (i * 2)];
                            tda = dataSet[nextData + (i * 2) + 1];

                            tdr = dg;

                            byte sao = (byte)(255 - da);
                            // dao weights the source by how transparent the destination is, and
                            // sao weights the destination by how transparent the source is.
                            byte dao = (byte)(255 - tda);

                            // Source 200 at alpha 128 premultiplies to 100; over destination value
                            // 128 at alpha 255, dao is 0 and sao is 127, so (12800 + 16256 + 255)
                            // >> 8 = 114.
                            dg = (byte)((osr * tdr + osr * dao + tdr * sao + 0xFF) >> 8);
                            // Alpha union stored in the second byte; 128 over 255 stays 255, and
                            // any alpha over 0 keeps that alpha.
                            tda = (byte)(da + tda - ((da * tda) + 0xFF >> 8));

                            dataSet[nextData + (i * 2)] = dg;
                            dataSet[nextData + (i * 2) + 1] = tda;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Packed form of the value-and-alpha source: value in the low byte, alpha in bits 8-15.
        /// </summary>
        internal override void ViewAction(byte[] dataSet, int nextData, int propStoreInitialized, int windowList, byte[] variableList, int messagePosition)
        {
            byte dg, tda;
            byte sal;
            byte sr;
            sr = (byte)((windowList) & 0xFF);
            byte osr;
            byte dsr;
            {
                for (int i = 0; i < propStoreInitialized; i++)
                {
                    if (variableList[messagePosition + i] != 0)
                    {
                        // sal is reset from the packed color for each pixel before its mask scales
                        // it.
                        sal = (byte)((windowList >> 8) & 0xFF);

                        if (variableList[messagePosition + i] < 255)
                        {
                            sal = (byte)(((sal * variableList[messagePosition + i]) + 0xFF) >> 8);
                        }

                        if (sal != 0)
                        {
                            osr = (byte)(((sr * sal) + 0xFF) >> 8);
                            dg = dataSet[nextData + (i * 2)];
                            tda = dataSet[nextData + (i * 2) + 1];

                            dsr = dg;

                            byte sao = (byte)(255 - sal);
                            byte dao = (byte)(255 - tda);

                            // Same value and alpha update as the array overload, using the fixed
                            // value sr.
                            dg = (byte)((osr * dsr + osr * dao + dsr * sao + 0xFF) >> 8);
                            tda = (byte)(sal + tda - ((sal * tda) + 0xFF >> 8));

                            // Both bytes are written only for pixels whose mask and scaled alpha
                            // are nonzero; all others keep their old value and alpha.
                            dataSet[nextData + (i * 2)] = dg;
                            dataSet[nextData + (i * 2) + 1] = tda;
                        }
                    }
                }
            }
        }
    }
}
