/*
 * Composites a run of pixels onto a destination buffer in place, one pixel per loop step, using a
 * coverage byte per pixel to scale the source before blending. The four AttachEditor overloads
 * differ only in storage. The destination is either packed ARGB ints or four bytes per pixel in
 * red, green, blue, alpha order. The source is either a per-pixel array or one packed ARGB colour
 * reused for every pixel. A pixel with nonzero coverage and nonzero scaled alpha gets an exclusion
 * blend of its colour channels and a union of the two alphas.
 */
namespace MivaFen.Render.Win
{
    internal class DiskTable : ViewCollection
    {
        public DiskTable() { }

        /// <summary>
        /// reasonSet from wrapperSet is the destination, containerHeader from valuesSet the source
        /// colours, dataPosition from messageMap the coverage, and queryID the pixel count; every
        /// array must hold queryID entries past its offset.
        /// </summary>
        internal override void AttachEditor(int[] reasonSet, int wrapperSet, int queryID, int[] containerHeader, int valuesSet, byte[] dataPosition, int messageMap)
        {
            byte sa, da, ca, sr, sg, sb, per, pera;

            for (int i = 0; i < queryID; i++)
            {
                // Zero coverage leaves the destination pixel untouched.
                if (dataPosition[messageMap + i] != 0)
                {
                    // Alpha sits in bits 24 to 31, then red, green and blue in descending bytes.
                    sa = (byte)((containerHeader[valuesSet + i] >> 24) & 0xFF);
                    sr = (byte)((containerHeader[valuesSet + i] >> 16) & 0xFF);
                    sg = (byte)((containerHeader[valuesSet + i] >> 8) & 0xFF);
                    sb = (byte)(containerHeader[valuesSet + i] & 0xFF);
                    // (x * 255 + 255) >> 8 already returns x for every byte x, so full coverage
                    // only skips the work.
                    if (dataPosition[messageMap + i] < 255)
                    {
                        // All four channels are scaled, keeping the source premultiplied; sa = 200
                        // at coverage 128 gives (25600 + 255) >> 8 = 100.
                        sr = (byte)((sr * dataPosition[messageMap + i] + 0xFF) >> 8);
                        sg = (byte)((sg * dataPosition[messageMap + i] + 0xFF) >> 8);
                        sb = (byte)((sb * dataPosition[messageMap + i] + 0xFF) >> 8);
                        sa = (byte)((sa * dataPosition[messageMap + i] + 0xFF) >> 8);
                    }
                    // A fully transparent scaled source cannot change the pixel, so the read and
                    // write are skipped.
                    if (sa != 0)
                    {
                        // The shift of a negative int fills with sign bits, but the byte cast
                        // keeps only the low eight, so no mask is needed here.
                        da = (byte)(reasonSet[wrapperSet + i] >> 24);
                        ca = (byte)((reasonSet[wrapperSet + i] >> 16) & 0xFF);
                        per = (byte)((reasonSet[wrapperSet + i] >> 8) & 0xFF);
                        pera = (byte)(reasonSet[wrapperSet + i] & 0xFF);
                        byte dam = (byte)(0xFF - da);
                        byte sam = (byte)(0xFF - sa);
                        // sr*da + sr*dam and ca*sa + ca*sam each collapse to 255 times the value,
                        // leaving (255*s + 255*d - 2*s*d + 255) >> 8; sr = 200, ca = 100 gives
                        // (51000 + 25500 - 40000 + 255) >> 8 = 143.
                        ca = (byte)((sr * da + ca * sa - 2 * sr * ca + sr * dam + ca * sam + 0xFF) >> 8);
                        per = (byte)((sg * da + per * sa - 2 * sg * per + sg * dam + per * sam + 0xFF) >> 8);
                        pera = (byte)((sb * da + pera * sa - 2 * sb * pera + sb * dam + pera * sam + 0xFF) >> 8);
                        // The union of the alphas, sa + da - sa*da/255; 128 over 128 gives 128 +
                        // 128 - 64 = 192.
                        da = (byte)(sa + da - ((sa * da + 0xFF) >> 8));
                        // Every part is 0 to 255, so the additions equal a bitwise OR even when da
                        // << 24 makes the int negative.
                        reasonSet[wrapperSet + i] = (da << 24) + (ca << 16) + (per << 8) + pera;
                    }
                }
            }
        }

        /// <summary>
        /// The same blend with one packed colour for all pixels; here valuesSet from dataPosition
        /// is the coverage array.
        /// </summary>
        internal override void AttachEditor(int[] reasonSet, int wrapperSet, int queryID, int containerHeader, byte[] valuesSet, int dataPosition)
        {
            byte sa, da, ca, sr, sg, sb, per, pera;

            for (int i = 0; i < queryID; i++)
            {
                if (valuesSet[dataPosition + i] != 0)
                {
                    // The colour is unpacked afresh on every pixel because coverage scaling
                    // overwrites these locals.
                    sa = (byte)((containerHeader >> 24) & 0xFF);
                    sr = (byte)((containerHeader >> 16) & 0xFF);
                    sg = (byte)((containerHeader >> 8) & 0xFF);
                    sb = (byte)(containerHeader & 0xFF);
                    if (valuesSet[dataPosition + i] < 255)
                    {
                        sr = (byte)((sr * valuesSet[dataPosition + i] + 0xFF) >> 8);
                        sg = (byte)((sg * valuesSet[dataPosition + i] + 0xFF) >> 8);
                        sb = (byte)((sb * valuesSet[dataPosition + i] + 0xFF) >> 8);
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
                        ca = (byte)((sr * da + ca * sa - 2 * sr * ca + sr * dam + ca * sam + 0xFF) >> 8);
                        per = (byte)((sg * da + per * sa - 2 * sg * per + sg * dam + per * sam + 0xFF) >> 8);
                        pera = (byte)((sb * da + pera * sa - 2 * sb * pera + sb * dam + pera * sam + 0xFF) >> 8);
                        da = (byte)(sa + da - ((sa * da + 0xFF) >> 8));
                        reasonSet[wrapperSet + i] = (da << 24) + (ca << 16) + (per << 8) + pera;
                    }
                }
            }
        }

        /// <summary>
        /// Byte layout: pixel i starts at offset + 4 * i, with channels in red, green, blue, alpha
        /// order in both source and destination.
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
                        sr = (byte)((sr * dataPosition[messageMap + i] + 0xFF) >> 8);
                        sg = (byte)((sg * dataPosition[messageMap + i] + 0xFF) >> 8);
                        sb = (byte)((sb * dataPosition[messageMap + i] + 0xFF) >> 8);
                        sa = (byte)((sa * dataPosition[messageMap + i] + 0xFF) >> 8);
                    }
                    if (sa != 0)
                    {
                        // Destination alpha is the fourth byte, matching the source layout.
                        ca = reasonSet[wrapperSet + 4 * i + 0];
                        per = reasonSet[wrapperSet + 4 * i + 1];
                        pera = reasonSet[wrapperSet + 4 * i + 2];
                        da = reasonSet[wrapperSet + 4 * i + 3];
                        byte dam = (byte)(0xFF - da);
                        byte sam = (byte)(0xFF - sa);
                        ca = (byte)((sr * da + ca * sa - 2 * sr * ca + sr * dam + ca * sam + 0xFF) >> 8);
                        per = (byte)((sg * da + per * sa - 2 * sg * per + sg * dam + per * sam + 0xFF) >> 8);
                        pera = (byte)((sb * da + pera * sa - 2 * sb * pera + sb * dam + pera * sam + 0xFF) >> 8);
                        da = (byte)(sa + da - ((sa * da + 0xFF) >> 8));
                        // Written back in the order they were read, so the layout is unchanged.
                        reasonSet[wrapperSet + 4 * i + 0] = ca;
                        reasonSet[wrapperSet + 4 * i + 1] = per;
                        reasonSet[wrapperSet + 4 * i + 2] = pera;
                        reasonSet[wrapperSet + 4 * i + 3] = da;
                    }
                }
            }
        }

        /// <summary>
        /// The colour arrives as packed ARGB but is blended into destination bytes ordered red,
        /// green, blue, alpha.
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
                        sr = (byte)((sr * valuesSet[dataPosition + i] + 0xFF) >> 8);
                        sg = (byte)((sg * valuesSet[dataPosition + i] + 0xFF) >> 8);
                        sb = (byte)((sb * valuesSet[dataPosition + i] + 0xFF) >> 8);
                        sa = (byte)((sa * valuesSet[dataPosition + i] + 0xFF) >> 8);
                    }
                    if (sa != 0)
                    {
                        ca = reasonSet[wrapperSet + 4 * i + 0];
                        per = reasonSet[wrapperSet + 4 * i + 1];
                        pera = reasonSet[wrapperSet + 4 * i + 2];
                        da = reasonSet[wrapperSet + 4 * i + 3];
                        byte dam = (byte)(0xFF - da);
                        byte sam = (byte)(0xFF - sa);
                        ca = (byte)((sr * da + ca * sa - 2 * sr * ca + sr * dam + ca * sam + 0xFF) >> 8);
                        per = (byte)((sg * da + per * sa - 2 * sg * per + sg * dam + per * sam + 0xFF) >> 8);
                        pera = (byte)((sb * da + pera * sa - 2 * sb * pera + sb * dam + pera * sam + 0xFF) >> 8);
                        da = (byte)(sa + da - ((sa * da + 0xFF) >> 8));
                        reasonSet[wrapperSet + 4 * i + 0] = ca;
                        reasonSet[wrapperSet + 4 * i + 1] = per;
                        reasonSet[wrapperSet + 4 * i + 2] = pera;
                        reasonSet[wrapperSet + 4 * i + 3] = da;
                    }
                }
            }
        }
    }
}
