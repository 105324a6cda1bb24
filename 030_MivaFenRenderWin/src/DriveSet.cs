/*
 * Blends a run of source pixels into a destination buffer in place with the colour-dodge formula,
 * gated and scaled per pixel by a coverage byte. Unlike a premultiplied scaling, coverage here
 * scales only the source alpha, never the colour channels. AttachEditor handles four-channel
 * destinations stored as packed ARGB ints or as red, green, blue, alpha bytes. CloneStore handles
 * three-byte destinations treated as opaque, and JoinLine one-byte destinations fed by a value and
 * alpha pair. Each method takes either a per-pixel source array with its own offset or one packed
 * colour reused for every pixel.
 */
namespace MivaFen.Render.Win
{
    internal class DriveSet : ViewCollection
    {
        public DriveSet() { }

        /// <summary>
        /// reasonSet from wrapperSet is the destination, containerHeader from valuesSet the packed
        /// ARGB source, dataPosition from messageMap the coverage, and queryID the pixel count.
        /// </summary>
        internal override void AttachEditor(int[] reasonSet, int wrapperSet, int queryID, int[] containerHeader, int valuesSet, byte[] dataPosition, int messageMap)
        {
            byte sa, da, ca, sr, sg, sb, per, pera;

            for (int i = 0; i < queryID; i++)
            {
                if (dataPosition[messageMap + i] != 0)
                {
                    sa = (byte)((containerHeader[valuesSet + i] >> 24) & 0xFF);
                    sr = (byte)((containerHeader[valuesSet + i] >> 16) & 0xFF);
                    sg = (byte)((containerHeader[valuesSet + i] >> 8) & 0xFF);
                    sb = (byte)(containerHeader[valuesSet + i] & 0xFF);
                    // Only alpha is scaled by coverage; sr, sg and sb keep their full values, so
                    // partial coverage weakens the effect through sa alone.
                    if (dataPosition[messageMap + i] < 255)
                    {
                        sa = (byte)((sa * dataPosition[messageMap + i] + 0xFF) >> 8);
                    }
                    // A zero scaled alpha cannot change the pixel, and the dodge divisions below
                    // divide by sa, so skipping it also avoids dividing by zero.
                    if (sa != 0)
                    {
                        da = (byte)(reasonSet[wrapperSet + i] >> 24);
                        ca = (byte)((reasonSet[wrapperSet + i] >> 16) & 0xFF);
                        per = (byte)((reasonSet[wrapperSet + i] >> 8) & 0xFF);
                        pera = (byte)(reasonSet[wrapperSet + i] & 0xFF);
                        byte dam = (byte)(0xFF - da);
                        byte sam = (byte)(0xFF - sa);
                        // Each product is used twice, once in the branch test and once in the
                        // result.
                        int ca_sa = (ca * sa);
                        int per_sa = (per * sa);
                        int pera_sa = (pera * sa);
                        int sr_da = (sr * da);
                        int sg_da = (sg * da);
                        int sb_da = (sb * da);
                        int sa_da = (sa * da);
                        // When sr*da + ca*sa reaches sa*da the channel is (sa*da + sr*dam + ca*sam
                        // + 255) >> 8. Otherwise ca*sa is divided by 255 - (sr<<8)/sa and the same
                        // two leftover terms are added. That branch needs sr*da < sa*da, hence da
                        // > 0 and sr < sa, keeping (sr<<8)/sa at most 254 and the divisor at least
                        // 1. With sa = da = 255: sr = 200, ca = 100 gives 76500 >= 65025, so 65280
                        // >> 8 = 255; sr = ca = 100 gives 25500 / 155 = 164.
                        ca = (byte)((sr_da + ca_sa >= sa_da) ? (sa_da + sr * dam + ca * sam + 0xFF) >> 8 : (ca_sa) / ((0xFF - ((sr << 8) / sa))) + ((sr * dam + ca * sam + 0xFF) >> 8));
                        per = (byte)((sg_da + per_sa >= sa_da) ? (sa_da + sg * dam + per * sam + 0xFF) >> 8 : (per_sa) / ((0xFF - ((sg << 8) / sa))) + ((sg * dam + per * sam + 0xFF) >> 8));
                        pera = (byte)((sb_da + pera_sa >= sa_da) ? (sa_da + sb * dam + pera * sam + 0xFF) >> 8 : (pera_sa) / ((0xFF - ((sb << 8) / sa))) + ((sb * dam + pera * sam + 0xFF) >> 8));
                        // Alpha is the union sa + da - sa*da/255, the same in every four-channel
                        // overload here.
                        da = (byte)(sa + da - ((sa * da + 0xFF) >> 8));
                        // Parts are 0 to 255, so the sum equals the bitwise OR even when the top
                        // byte makes the int negative.
                        reasonSet[wrapperSet + i] = (da << 24) + (ca << 16) + (per << 8) + pera;
                    }
                }
            }
        }

        /// <summary>
        /// One packed ARGB colour serves every pixel; valuesSet from dataPosition is the coverage
        /// array.
        /// </summary>
        internal override void AttachEditor(int[] reasonSet, int wrapperSet, int queryID, int containerHeader, byte[] valuesSet, int dataPosition)
        {
            byte sa, da, ca, sr, sg, sb, per, pera;

            for (int i = 0; i < queryID; i++)
            {
                if (valuesSet[dataPosition + i] != 0)
                {
                    sa = (byte)((containerHeader >> 24) & 0xFF);
                    sr = (byte)((containerHeader >> 16) & 0xFF);
                    sg = (byte)((containerHeader >> 8) & 0xFF);
                    sb = (byte)(containerHeader & 0xFF);
                    if (valuesSet[dataPosition + i] < 255)
                    {
                        // As in the array overload, only alpha is scaled, so the colour channels
                        // reach the dodge test at full strength.
                        sa = (byte)((sa * valuesSet[dataPosition + i] + 0xFF) >> 8);
                    }
                    if (sa != 0)
                    {
                        da = (byte)(reasonSet[wrapperSet + i] >> 24);
                        ca = (byte)((reasonSet[wrapperSet + i] >> 16) & 0xFF);
                        per = (byte)((reasonSet[wrapperSet + i] >> 8) & 0xFF);
                        pera = (byte)(reasonSet[wrapperSet + i] & 0xFF);
                        byte dam = (byte)(0xFF - da);
                        byte sam = (byte)(0xFF - sa);
                        int ca_sa = (ca * sa);
                        int per_sa = (per * sa);
                        int pera_sa = (pera * sa);
                        int sr_da = (sr * da);
                        int sg_da = (sg * da);
                        int sb_da = (sb * da);
                        int sa_da = (sa * da);
                        // The same two-branch dodge as the array overload, and the same branch
                        // condition keeps each divisor at least 1.
                        ca = (byte)((sr_da + ca_sa >= sa_da) ? (sa_da + sr * dam + ca * sam + 0xFF) >> 8 : (ca_sa) / ((0xFF - ((sr << 8) / sa))) + ((sr * dam + ca * sam + 0xFF) >> 8));
                        per = (byte)((sg_da + per_sa >= sa_da) ? (sa_da + sg * dam + per * sam + 0xFF) >> 8 : (per_sa) / ((0xFF - ((sg << 8) / sa))) + ((sg * dam + per * sam + 0xFF) >> 8));
                        pera = (byte)((sb_da + pera_sa >= sa_da) ? (sa_da + sb * dam + pera * sam + 0xFF) >> 8 : (pera_sa) / ((0xFF - ((sb << 8) / sa))) + ((sb * dam + pera * sam + 0xFF) >> 8));
                        da = (byte)(sa + da - ((sa * da + 0xFF) >> 8));
                        reasonSet[wrapperSet + i] = (da << 24) + (ca << 16) + (per << 8) + pera;
                    }
                }
            }
        }

        /// <summary>
        /// Source and destination use four bytes per pixel at offset + 4 * i, in red, green, blue,
        /// alpha order.
        /// </summary>
        internal override void AttachEditor(byte[] reasonSet, int wrapperSet, int queryID, byte[] containerHeader, int valuesSet, byte[] dataPosition, int messageMap)
        {
            byte sa, da, ca, sr, sg, sb, per, pera;


            for (int i = 0; i < queryID; i++)
            {
                if (dataPosition[messageMap + i] != 0)
                {
                    sr = containerHeader[valuesSet + 4 * i + 0];
                    sg = containerHeader[valuesSet + 4 * i + 1];
                    sb = containerHeader[valuesSet + 4 * i + 2];
                    sa = containerHeader[valuesSet + 4 * i + 3];
                    if (dataPosition[messageMap + i] < 255)
                    {
                        // Scaling alpha alone leaves sr, sg and sb as read from the source bytes.
                        sa = (byte)((sa * dataPosition[messageMap + i] + 0xFF) >> 8);
                    }
                    if (sa != 0)
                    {
                        // Destination alpha is read from the fourth byte, the same slot the result
                        // alpha is written to.
                        ca = reasonSet[wrapperSet + 4 * i + 0];
                        per = reasonSet[wrapperSet + 4 * i + 1];
                        pera = reasonSet[wrapperSet + 4 * i + 2];
                        da = reasonSet[wrapperSet + 4 * i + 3];
                        byte dam = (byte)(0xFF - da);
                        byte sam = (byte)(0xFF - sa);
                        int ca_sa = (ca * sa);
                        int per_sa = (per * sa);
                        int pera_sa = (pera * sa);
                        int sr_da = (sr * da);
                        int sg_da = (sg * da);
                        int sb_da = (sb * da);
                        int sa_da = (sa * da);
                        // Byte storage changes nothing in the arithmetic; the locals are bytes
                        // promoted to int, so products up to 65025 cannot overflow.
                        ca = (byte)((sr_da + ca_sa >= sa_da) ? (sa_da + sr * dam + ca * sam + 0xFF) >> 8 : (ca_sa) / ((0xFF - ((sr << 8) / sa))) + ((sr * dam + ca * sam + 0xFF) >> 8));
                        per = (byte)((sg_da + per_sa >= sa_da) ? (sa_da + sg * dam + per * sam + 0xFF) >> 8 : (per_sa) / ((0xFF - ((sg << 8) / sa))) + ((sg * dam + per * sam + 0xFF) >> 8));
                        pera = (byte)((sb_da + pera_sa >= sa_da) ? (sa_da + sb * dam + pera * sam + 0xFF) >> 8 : (pera_sa) / ((0xFF - ((sb << 8) / sa))) + ((sb * dam + pera * sam + 0xFF) >> 8));
                        da = (byte)(sa + da - ((sa * da + 0xFF) >> 8));
                        reasonSet[wrapperSet + 4 * i + 0] = ca;
                        reasonSet[wrapperSet + 4 * i + 1] = per;
                        reasonSet[wrapperSet + 4 * i + 2] = pera;
                        reasonSet[wrapperSet + 4 * i + 3] = da;
                    }
                }
            }
        }

        /// <summary>
        /// A packed ARGB colour blended into red, green, blue, alpha destination bytes, with
        /// valuesSet from dataPosition as coverage.
        /// </summary>
        internal override void AttachEditor(byte[] reasonSet, int wrapperSet, int queryID, int containerHeader, byte[] valuesSet, int dataPosition)
        {
            byte sa, da, ca, sr, sg, sb, per, pera;

            for (int i = 0; i < queryID; i++)
            {
                if (valuesSet[dataPosition + i] != 0)
                {
                    sa = (byte)((containerHeader >> 24) & 0xFF);
                    sr = (byte)((containerHeader >> 16) & 0xFF);
                    sg = (byte)((containerHeader >> 8) & 0xFF);
                    sb = (byte)(containerHeader & 0xFF);
                    if (valuesSet[dataPosition + i] < 255)
                    {
                        sa = (byte)((sa * valuesSet[dataPosition + i] + 0xFF) >> 8);
                    }
                    if (sa != 0)
                    {
                        // Read with the same four-byte stride as the source layout.
                        ca = reasonSet[wrapperSet + 4 * i + 0];
                        per = reasonSet[wrapperSet + 4 * i + 1];
                        pera = reasonSet[wrapperSet + 4 * i + 2];
                        da = reasonSet[wrapperSet + 4 * i + 3];
                        byte dam = (byte)(0xFF - da);
                        byte sam = (byte)(0xFF - sa);
                        int ca_sa = (ca * sa);
                        int per_sa = (per * sa);
                        int pera_sa = (pera * sa);
                        int sr_da = (sr * da);
                        int sg_da = (sg * da);
                        int sb_da = (sb * da);
                        int sa_da = (sa * da);
                        ca = (byte)((sr_da + ca_sa >= sa_da) ? (sa_da + sr * dam + ca * sam + 0xFF) >> 8 : (ca_sa) / ((0xFF - ((sr << 8) / sa))) + ((sr * dam + ca * sam + 0xFF) >> 8));
                        per = (byte)((sg_da + per_sa >= sa_da) ? (sa_da + sg * dam + per * sam + 0xFF) >> 8 : (per_sa) / ((0xFF - ((sg << 8) / sa))) + ((sg * dam + per * sam + 0xFF) >> 8));
                        pera = (byte)((sb_da + pera_sa >= sa_da) ? (sa_da + sb * dam + pera * sam + 0xFF) >> 8 : (pera_sa) / ((0xFF - ((sb << 8) / sa))) + ((sb * dam + pera * sam + 0xFF) >> 8));
                        da = (byte)(sa + da - ((sa * da + 0xFF) >> 8));
                        reasonSet[wrapperSet + 4 * i + 0] = ca;
                        reasonSet[wrapperSet + 4 * i + 1] = per;
                        reasonSet[wrapperSet + 4 * i + 2] = pera;
                        reasonSet[wrapperSet + 4 * i + 3] = da;
                    }
                }
            }
        }

        /// <summary>
        /// The destination holds three bytes per pixel with no alpha and is treated as fully
        /// opaque. The source is four red, green, blue, alpha bytes per pixel, and coverage again
        /// scales only alpha.
        /// </summary>
        internal override void CloneStore(byte[] reasonSet, int wrapperSet, int queryID, byte[] containerHeader, int valuesSet, byte[] dataPosition, int messageMap)
        {
            byte sa, ca, sr, sg, sb, per, pera;
            // Fixing da at 255 makes dam zero, so the sr*dam term drops out and sa_da becomes sa *
            // 255.
            byte da = 0xFF;

            for (int i = 0; i < queryID; i++)
            {
                if (dataPosition[messageMap + i] != 0)
                {
                    sr = containerHeader[valuesSet + 4 * i + 0];
                    sg = containerHeader[valuesSet + 4 * i + 1];
                    sb = containerHeader[valuesSet + 4 * i + 2];
                    sa = containerHeader[valuesSet + 4 * i + 3];
                    if (dataPosition[messageMap + i] < 255)
                    {
                        sa = (byte)((sa * dataPosition[messageMap + i] + 0xFF) >> 8);
                    }
                    if (sa != 0)
                    {
                        // The destination stride is 3 while the source stride is 4, so the two
                        // indexes advance at different rates.
                        ca = reasonSet[wrapperSet + 3 * i + 0];
                        per = reasonSet[wrapperSet + 3 * i + 1];
                        pera = reasonSet[wrapperSet + 3 * i + 2];
                        byte dam = (byte)(0xFF - da);
                        byte sam = (byte)(0xFF - sa);
                        int ca_sa = (ca * sa);
                        int per_sa = (per * sa);
                        int pera_sa = (pera * sa);
                        int sr_da = (sr * da);
                        int sg_da = (sg * da);
                        int sb_da = (sb * da);
                        int sa_da = (sa * da);
                        // With da = 255 the test reads sr*255 + ca*sa >= sa*255. The first branch
                        // gives (sa*255 + ca*sam + 255) >> 8. For sa = 255 and ca = 0 that is 255
                        // whenever sr reaches 255, and otherwise 0 / divisor + 0 = 0.
                        ca = (byte)((sr_da + ca_sa >= sa_da) ? (sa_da + sr * dam + ca * sam + 0xFF) >> 8 : (ca_sa) / ((0xFF - ((sr << 8) / sa))) + ((sr * dam + ca * sam + 0xFF) >> 8));
                        per = (byte)((sg_da + per_sa >= sa_da) ? (sa_da + sg * dam + per * sam + 0xFF) >> 8 : (per_sa) / ((0xFF - ((sg << 8) / sa))) + ((sg * dam + per * sam + 0xFF) >> 8));
                        pera = (byte)((sb_da + pera_sa >= sa_da) ? (sa_da + sb * dam + pera * sam + 0xFF) >> 8 : (pera_sa) / ((0xFF - ((sb << 8) / sa))) + ((sb * dam + pera * sam + 0xFF) >> 8));
                        // Only the three colour bytes are written; no alpha is kept, so the
                        // destination stays opaque.
                        reasonSet[wrapperSet + 3 * i + 0] = ca;
                        reasonSet[wrapperSet + 3 * i + 1] = per;
                        reasonSet[wrapperSet + 3 * i + 2] = pera;
                    }
                }
            }
        }

        /// <summary>
        /// The packed ARGB colour is unpacked per pixel and blended into three-byte opaque
        /// destinations, coverage read from valuesSet at dataPosition.
        /// </summary>
        internal override void CloneStore(byte[] reasonSet, int wrapperSet, int queryID, int containerHeader, byte[] valuesSet, int dataPosition)
        {
            byte sa, ca, sr, sg, sb, per, pera;
            // As in the array overload, the destination is assumed opaque, so dam is zero
            // throughout.
            byte da = 0xFF;

            for (int i = 0; i < queryID; i++)
            {
                if (valuesSet[dataPosition + i] != 0)
                {
                    sa = (byte)((containerHeader >> 24) & 0xFF);
                    sr = (byte)((containerHeader >> 16) & 0xFF);
                    sg = (byte)((containerHeader >> 8) & 0xFF);
                    sb = (byte)(containerHeader & 0xFF);
                    if (valuesSet[dataPosition + i] < 255)
                    {
                        sa = (byte)((sa * valuesSet[dataPosition + i] + 0xFF) >> 8);
                    }
                    if (sa != 0)
                    {
                        ca = reasonSet[wrapperSet + 3 * i + 0];
                        per = reasonSet[wrapperSet + 3 * i + 1];
                        pera = reasonSet[wrapperSet + 3 * i + 2];
                        byte dam = (byte)(0xFF - da);
                        byte sam = (byte)(0xFF - sa);
                        int ca_sa = (ca * sa);
                        int per_sa = (per * sa);
                        int pera_sa = (pera * sa);
                        int sr_da = (sr * da);
                        int sg_da = (sg * da);
                        int sb_da = (sb * da);
                        int sa_da = (sa * da);
                        ca = (byte)((sr_da + ca_sa >= sa_da) ? (sa_da + sr * dam + ca * sam + 0xFF) >> 8 : (ca_sa) / ((0xFF - ((sr << 8) / sa))) + ((sr * dam + ca * sam + 0xFF) >> 8));
                        per = (byte)((sg_da + per_sa >= sa_da) ? (sa_da + sg * dam + per * sam + 0xFF) >> 8 : (per_sa) / ((0xFF - ((sg << 8) / sa))) + ((sg * dam + per * sam + 0xFF) >> 8));
                        pera = (byte)((sb_da + pera_sa >= sa_da) ? (sa_da + sb * dam + pera * sam + 0xFF) >> 8 : (pera_sa) / ((0xFF - ((sb << 8) / sa))) + ((sb * dam + pera * sam + 0xFF) >> 8));
                        reasonSet[wrapperSet + 3 * i + 0] = ca;
                        reasonSet[wrapperSet + 3 * i + 1] = per;
                        reasonSet[wrapperSet + 3 * i + 2] = pera;
                    }
                }
            }
        }

        /// <summary>
        /// The destination is one byte per pixel. The source is two bytes per pixel at offset + 2 *
        /// i, a value then its alpha.
        /// </summary>
        internal override void JoinLine(byte[] reasonSet, int wrapperSet, int queryID, byte[] containerHeader, int valuesSet, byte[] dataPosition, int messageMap)
        {
            byte ca, sr, pera;
            // sa is the fixed opaque destination alpha here; pera carries the source alpha.
            byte sa = 0xFF;

            for (int i = 0; i < queryID; i++)
            {
                if (dataPosition[messageMap + i] != 0)
                {
                    sr = containerHeader[valuesSet + 2 * i + 0];
                    pera = containerHeader[valuesSet + 2 * i + 1];
                    if (dataPosition[messageMap + i] < 255)
                    {
                        // Coverage scales only the source alpha, not the value sr.
                        pera = (byte)((pera * dataPosition[messageMap + i] + 0xFF) >> 8);
                    }
                    // A zero scaled alpha would also make the division by pera below divide by
                    // zero.
                    if (pera != 0)
                    {
                        ca = reasonSet[wrapperSet + i];
                        byte dam = (byte)(0xFF - sa);
                        byte spam = (byte)(0xFF - pera);
                        int ca_sa = (ca * pera);
                        int sr_da = (sr * sa);
                        int sa_da = (pera * sa);
                        // A single-channel dodge with destination alpha 255. With pera = 255, sr =
                        // 0 and ca = 80, the test fails (20400 < 65025), giving 20400 / 255 + 0 =
                        // 80, so a zero value leaves the byte unchanged.
                        ca = (byte)((sr_da + ca_sa >= sa_da) ? (sa_da + sr * dam + ca * spam + 0xFF) >> 8 : (ca_sa) / ((0xFF - ((sr << 8) / pera))) + ((sr * dam + ca * spam + 0xFF) >> 8));
                        reasonSet[wrapperSet + i] = ca;
                    }
                }
            }
        }

        /// <summary>
        /// The packed colour holds alpha in bits 8 to 15 and the value in bits 0 to 7. It fills
        /// one-byte destinations, with valuesSet from dataPosition as coverage.
        /// </summary>
        internal override void JoinLine(byte[] reasonSet, int wrapperSet, int queryID, int containerHeader, byte[] valuesSet, int dataPosition)
        {
            byte ca, sr, pera;
            byte sa = 0xFF;

            for (int i = 0; i < queryID; i++)
            {
                if (valuesSet[dataPosition + i] != 0)
                {
                    // Only the low sixteen bits of containerHeader are read; higher bits are
                    // ignored.
                    pera = (byte)((containerHeader >> 8) & 0xFF);
                    sr = (byte)(containerHeader & 0xFF);
                    if (valuesSet[dataPosition + i] < 255)
                    {
                        pera = (byte)((pera * valuesSet[dataPosition + i] + 0xFF) >> 8);
                    }
                    if (pera != 0)
                    {
                        ca = reasonSet[wrapperSet + i];
                        byte dam = (byte)(0xFF - sa);
                        byte spam = (byte)(0xFF - pera);
                        int ca_sa = (ca * pera);
                        int sr_da = (sr * sa);
                        int sa_da = (pera * sa);
                        // The same single-channel dodge as the array overload; the branch
                        // condition keeps the divisor at least 1.
                        ca = (byte)((sr_da + ca_sa >= sa_da) ? (sa_da + sr * dam + ca * spam + 0xFF) >> 8 : (ca_sa) / ((0xFF - ((sr << 8) / pera))) + ((sr * dam + ca * spam + 0xFF) >> 8));
                        reasonSet[wrapperSet + i] = ca;
                    }
                }
            }
        }
    }
}
