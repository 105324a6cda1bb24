/*
 * Resamples a 4-byte-per-pixel source image into packed ARGB pixels, using the same fixed-point
 * separable filter as IconDesigner and filtering the fourth channel as alpha. When an alpha mask
 * generator is supplied, it first fills a temporary span with its own values for the same
 * positions. The colour pass then runs. Finally, the top byte of each written pixel is replaced by
 * the mask value scaled by address. The mask must be queried before the loop, because row and vv
 * are modified while the span is walked.
 */
using System.Drawing.Imaging;

using MivaFen.Rendering.Core;
using MivaFen.Rendering.ColorSpaces;
using MivaFen.Rendering.RenderingSurfaces;
using MivaFen.Rendering;
using MivaFen.Rendering.Rasterization;
using MivaFen.Content;
using MivaFen.Core;

namespace MivaFen.Render.Win
{
    internal class Menu : AssemblyQueue
    {
        private DeviceHelper alpha_Mask_Color_Gen;
        protected byte[] src;
        protected int imgWidth;
        protected int imgHeight;
        protected int weightShift = 14;

        internal Menu(PdfVisualImage source,
            ResourceHelper clip,
            RegistryQueue controlCPrimitive,
            byte fillColor, 
            DeviceHelper alpha_Mask_Color_Gen)
            : base(source, clip, controlCPrimitive, fillColor)
        {
            // Four bytes per source pixel: three colour channels followed by the channel filtered
            // as alpha.
            session = 4;
            this.imgWidth = source.Width;
            this.imgHeight = source.Height;
            this.alpha_Mask_Color_Gen = alpha_Mask_Color_Gen;
            src = (((source.ImageStream) as PdfImageStream)).Strips[0];
        }

        internal override void JoinActivator(int[] cached_color, int ptr, int row, int vv, int len)
        {
            previousMessage.FreeSelection(row + nextFont, vv + timerHeader, len);

            int[] srcvals = new int[4];
            int p = 0;
            // Remembers the first output index, which the mask pass needs after ptr has moved past
            // the span.
            int sp = ptr;
            uint hack = versionAvailable.ProcessFunction;
            int offset = (int)hack << 8;
            int nrows = ((int)hack * addressSet) >> 1;
            int ncols = ((int)hack * rootUserData) >> 1;
            short[] wtab = versionAvailable.HideDatabase;
            // Sized to len before len is counted down, so the mask pass covers exactly the pixels
            // written.
            int[] tmpalpha = new int[len];
            if (alpha_Mask_Color_Gen != null)
                alpha_Mask_Color_Gen.JoinActivator(tmpalpha, 0, row, vv, len);

            do
            {
                previousMessage.SplitSolution(ref row, ref vv);
                row += lastUrl - nrows;
                vv += syncObjectInitialized - ncols;

                srcvals[0] = srcvals[1] = srcvals[2] = srcvals[3] = 1 << 13;

                int iyy = vv >> 8;
                int upary = ((0xff - (vv & 0xff)) * activeId) >> 8;
                int totalw = 0;
                int ix = row >> 8;
                int leftx = ((0xff - (row & 0xff)) * rootLog) >> 8;
                int wlx = leftx;
                int ixx = ix;
                int iyyy = iyy;
                int yyy;
                int xx;
                int jxx = ixx;
                int iyyyy = iyyy;

                for (; ;)
                {
                    if (iyyyy < 0)
                        yyy = 0;
                    else if (iyyyy >= imgHeight)
                        yyy = imgHeight - 1;
                    else
                        yyy = iyyyy;

                    int wcorr = wtab[upary];
                    wlx = leftx;
                    for (; ;)
                    {
                        if (jxx < 0)
                            xx = 0;
                        else if (jxx >= imgWidth)
                            xx = imgWidth - 1;
                        else xx = jxx;

                        // Bottom-up row order as in IconDesigner; the stride is 4, so p + 3 is the
                        // alpha byte.
                        p = (((imgHeight-yyy-1)*imgWidth+xx)*session);
                        int qqq = (wcorr * wtab[wlx] + (1 << 13)) >> weightShift;

                        srcvals[0] += (src[p + 0] * qqq);
                        srcvals[1] += (src[p + 1] * qqq);
                        srcvals[2] += (src[p + 2] * qqq);
                        srcvals[3] += (src[p + 3] * qqq);

                        totalw += qqq;

                        wlx += rootLog;
                        if (wlx >= offset)
                            break;

                        // move in x, update fx 
                        jxx++;
                    } // for x

                    upary += activeId;
                    if (upary >= offset)
                        break; // move in y, reset fx, update fy 

                    jxx = ixx;
                    iyyyy++;
                } // for y

                srcvals[0] /= totalw;
                srcvals[1] /= totalw;
                srcvals[2] /= totalw;
                srcvals[3] /= totalw;

                if (srcvals[0] < 0) srcvals[0] = 0;
                if (srcvals[1] < 0) srcvals[1] = 0;
                if (srcvals[2] < 0) srcvals[2] = 0;
                if (srcvals[3] < 0) srcvals[3] = 0;
                // All four channels are clamped to 0..255 before packing, so the additions below
                // cannot carry into a neighbouring byte.
                if (srcvals[3] > 255) srcvals[3] = 255;
                if (srcvals[0] > 255) srcvals[0] = 255;
                if (srcvals[1] > 255) srcvals[1] = 255;
                if (srcvals[2] > 255) srcvals[2] = 255;

                // Alpha is srcvals[3] scaled by address: for srcvals[3] 200 and address 255 it is
                // (51000 + 255) >> 8 = 200.
                cached_color[ptr] = (((srcvals[3] * address + 255)) >> 8 << 24) + (srcvals[0] << 16) + (srcvals[1] << 8) + srcvals[2];

                ptr++;

                previousMessage = ResourceHelper.CopyTextFile(previousMessage);
                len--;
            } while (len > 0);

            if (alpha_Mask_Color_Gen != null)
            {
                for (int pp = 0; pp < tmpalpha.Length; pp++)
                {
                    // Keeps the filtered RGB in the low 24 bits and replaces the alpha with the
                    // mask value scaled by address, e.g. mask 0x80 with address 255 gives (32640 +
                    // 255) >> 8 = 128.
                    cached_color[sp + pp] = ((cached_color[sp + pp] & (0xffffff)) + (((tmpalpha[pp] & 0xff) * address + 255) >> 8 << 24));
                }
            }
        }
    }
}
