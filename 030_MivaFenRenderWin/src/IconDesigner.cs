/*
 * Resamples a 3-byte-per-pixel source image into packed ARGB output pixels with a separable
 * weighted filter. JoinActivator is called once per output span. For each pixel it maps the
 * position through previousMessage, moves it back to the corner of the filter window, then walks
 * the source rows and columns, taking their weights from the shared wtab table. Coordinates are
 * fixed point with 8 fractional bits, source rows are stored bottom-up, and reads outside the
 * image are clamped to the nearest edge pixel. Results are divided by the summed weight, clamped
 * to 0..255, and given an alpha derived from address.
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
    internal class IconDesigner : AssemblyQueue
    {
        protected byte[] src;
        protected int imgWidth;
        protected int imgHeight;
        protected int weightShift = 14;

        internal IconDesigner(PdfVisualImage source,
            ResourceHelper clip,
            RegistryQueue controlCPrimitive,
            byte fillColor)
            : base(source, clip, controlCPrimitive, fillColor)
        {
            // Three bytes per source pixel; session is the stride used when indexing src.
            session = 3;
            this.imgWidth = source.Width;
            this.imgHeight = source.Height;
            // Only the first strip is read, so every pixel index below points into Strips[0].
            src = (((source.ImageStream) as PdfImageStream)).Strips[0];
        }

        internal override void JoinActivator(int[] cached_color, int ptr, int row, int vv, int len)
        {
            previousMessage.FreeSelection(row + nextFont, vv + timerHeader, len);

            int[] srcvals = new int[3];
            int p = 0;
            uint hack = versionAvailable.ProcessFunction;
            int offset = (int)hack << 8;
            // Half the filter extent on each axis, subtracted below so the window starts half its
            // size before the mapped point.
            int nrows = ((int)hack * addressSet) >> 1;
            int ncols = ((int)hack * rootUserData) >> 1;
            short[] wtab = versionAvailable.HideDatabase;

            do
            {
                previousMessage.SplitSolution(ref row, ref vv);
                row += lastUrl - nrows;
                vv += syncObjectInitialized - ncols;

                srcvals[0] = srcvals[1] = srcvals[2] = 1 << 13;

                // The integer part of vv is the first source row, and its fraction sets the
                // starting weight index, e.g. fraction 0 with activeId 64 gives upary = 255*64 >>
                // 8 = 63.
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

                for (; ; )
                {
                    // Rows above or below the image reuse the nearest edge row.
                    if (iyyyy < 0)
                        yyy = 0;
                    else if (iyyyy >= imgHeight)
                        yyy = imgHeight - 1;
                    else
                        yyy = iyyyy;

                    int wcorr = wtab[upary];
                    wlx = leftx;
                    for (; ; )
                    {
                        if (jxx < 0)
                            xx = 0;
                        else if (jxx >= imgWidth)
                            xx = imgWidth - 1;
                        else xx = jxx;

                        // Source rows are stored bottom-up, so row yyy is read from imgHeight -
                        // yyy - 1; e.g. in a 10x4 image pixel (2,0) starts at ((4-0-1)*10+2)*3 =
                        // 96.
                        p = (((imgHeight-yyy-1)*imgWidth+xx)*session);
                        // Product of the row and column weights, rounded by adding half of 1 << 14
                        // before shifting by weightShift.
                        int qqq = (wcorr * wtab[wlx] + (1 << 13)) >> weightShift;

                        srcvals[0] += (src[p + 0] * qqq);
                        srcvals[1] += (src[p + 1] * qqq);
                        srcvals[2] += (src[p + 2] * qqq);

                        totalw += qqq;

                        wlx += rootLog;
                        // The column loop ends once the weight index reaches offset (hack << 8);
                        // with offset 512, leftx 63 and rootLog 64 it visits 8 columns.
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

                if (srcvals[0] < 0) srcvals[0] = 0;
                if (srcvals[1] < 0) srcvals[1] = 0;
                if (srcvals[2] < 0) srcvals[2] = 0;
                if (srcvals[0] > 255) srcvals[0] = 255;
                if (srcvals[1] > 255) srcvals[1] = 255;
                if (srcvals[2] > 255) srcvals[2] = 255;

                // Alpha is (255 * address + 255) >> 8, which maps address 255 to 255 and 128 to
                // 128; the shifts bind tighter than |, so the value lands in the top byte.
                cached_color[ptr] = (255 * address + 255) >> 8 << 24 | ((srcvals[0])<<16) | ((srcvals[1])<<8) | (srcvals[2]);

                ptr++;

                // Advances the mapper to the next output pixel before the next iteration.
                previousMessage = ResourceHelper.CopyTextFile(previousMessage);
                len--;
            } while (len > 0);
        }
    }
}
