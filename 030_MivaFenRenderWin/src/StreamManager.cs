/*
 * Resamples a 1-bit-per-pixel image into opaque grey ARGB pixels. For each output pixel,
 * JoinActivator maps the position through previousMessage and works out how many source columns
 * and rows the filter window covers. UncheckConfig then unpacks that window from the packed bits
 * into one byte per pixel, 0 or 1, replicating the edges. The unpacked values, scaled to 0 or 255,
 * are weighted by the separable wtab weights, divided by the total weight and clamped to 0..255.
 * The 65536-byte buffer is reused for every pixel, so a window can hold at most that many bytes.
 */
using System;
using System.Linq;
using System.Drawing.Imaging;

using MivaFen.Rendering.Core;
using MivaFen.Rendering.ColorSpaces;
using MivaFen.Rendering.RenderingSurfaces;
using MivaFen.Rendering;
using MivaFen.Rendering.Rasterization;
using MivaFen.Content;

namespace MivaFen.Render.Win
{
    internal class StreamManager : ConditionService
    {
        private int shift;
        private int mutZValue;
        private int rowSize;
        private byte[] buffer;

        internal StreamManager(PdfVisualImage source, ResourceHelper clip, RegistryQueue controlCPrimitive, byte[] decode, byte fillColor)
            : base(source, clip, controlCPrimitive, decode, fillColor)
        {
            session = 1;
            this.mutZValue = 8;
            this.shift = 1;
            // Bytes per packed source row, rounded up; e.g. outputMap 10 gives (10 + 7) / 8 = 2.
            this.rowSize = (outputMap + 7) / 8;
            this.buffer = new byte[65536];
        }

        /// <summary>
        /// Returns 0 whatever its arguments.
        /// </summary>
        internal override int EnableEditor(int buffersCount, int bpc) {
		return 0;
	}
	
	/// <summary>
	/// Fills dest with row rows of len bytes each, starting at source column hShift and source row
	/// hlen; rows outside 0..idEnabled-1 are clamped to the nearest edge row.
	/// </summary>
	internal override void UncheckConfig(int hShift, int hlen, int len, int row, byte[] dest)
	{
		int x, hhlen;
		int i;
		int j = 0;
		byte bit = 0;
		for (int y=0; y<row; y++)
		{
			int yy=hlen+y;
			if (yy<0)
				yy=0;
			else if (yy>=idEnabled)
				yy=idEnabled-1;
			hhlen=yy*rowSize;
			i=0;
			x=hShift+i;
			// Columns left of the image all take the bit at column 0, the most significant bit of
			// the row's first byte.
			if (x<0)
			{
				x=0;
				j=hhlen+x/mutZValue;
				int ishift = 7-(x%mutZValue);
				bit=(byte)(queryMap[j]>>ishift);
				dest[y*len+i]=bit;
				++i;
				for (;hShift+i<0;++i)
					dest[y*len+i]=bit;
			}
			// Stops at the right edge: maxlen is the smaller of len and the number of columns left
			// before outputMap.
			for (int maxlen=Math.Min(len,outputMap-hShift-i);i<maxlen;++i)
			{
				x=hShift+i;
				// Bits are packed most significant first: column 10 is in byte 1 of the row,
				// shifted right by 7 - 2 = 5, then masked to one bit.
				j=yy*this.rowSize+x/this.mutZValue;
				int xshift=x%this.mutZValue;
				int ishift = 7-xshift;
				bit=(byte)((queryMap[j]>>ishift)&shift);
				dest[y*len+i]=bit;
			}
			// Columns past the right edge repeat the most recently read bit value.
			for (;i<len;++i)
			{
				dest[y*len+i]=bit;
			}
		}
	}

        internal override void JoinActivator(int[] cached_color, int ptr, int row, int vv, int len)
        {
            previousMessage.FreeSelection(row + nextFont, vv + timerHeader, len);

            int k = 0;
            int p = 0;
            uint hack = versionAvailable.ProcessFunction;
            int offset = (int)hack << 8;
            int nrows = ((int)hack * addressSet) >> 1;
            int ncols = ((int)hack * rootUserData) >> 1;
            short[] wtab = versionAvailable.HideDatabase;
            byte[] tmpalpha = buffer;
            int yyy;

            do
            {
                previousMessage.SplitSolution(ref row, ref vv);
                row += lastUrl - nrows;
                vv += syncObjectInitialized - ncols;

                k = 1 << 13;

                int iyy = vv >> 8;
                int upary = ((0xff - (vv & 0xff)) * activeId) >> 8;
                int totalw = 0;
                int ix = row >> 8;
                int leftx = ((0xff - (row & 0xff)) * rootLog) >> 8;
                int wlx;
                int hhy;
                int hh;
                int xm;

                // compute total area involved
                hh = (offset - leftx + rootLog - 1) / rootLog;
                // hh and hhy count the columns and rows the weight loops will visit, rounded up;
                // e.g. offset 512, leftx 63 and rootLog 64 give (512 - 63 + 63) / 64 = 8 columns.
                hhy = (offset - upary + activeId - 1) / activeId;

                // fetch data to common local buffer
                UncheckConfig(ix, idEnabled - iyy - hhy, hh, hhy, tmpalpha);

                // The unpacked window is hh bytes wide, so yyy * hh + xm addresses row yyy, column
                // xm; the start row idEnabled - iyy - hhy counts from the opposite end of the
                // image.
                yyy = 0;
                for (; ; )
                {
                    xm = 0;
                    int wcorr = wtab[upary];
                    wlx = leftx;
                    // inner loop
                    for (; ; )
                    {
                        // An unpacked bit of 1 contributes 255 times its weight, and a bit of 0
                        // contributes nothing.
                        p = 255 * tmpalpha[yyy * hh + xm];
                        // Here the weights are scaled down by currentVersion rather than by a
                        // local shift.
                        int qqq = (wcorr * wtab[wlx] + (1 << 13)) >> currentVersion;

                        k += p * qqq;
                        totalw += qqq;

                        wlx += rootLog;
                        if (wlx >= offset)
                            break;

                        // move in x
                        xm++;
                    }

                    upary += activeId;
                    if (upary >= offset)
                        break;
                    // move in y
                    yyy++;
                } // for y

                k /= totalw;

                if (k < 0) k = 0;
                else if (k > 255) k = 255;

                // -(1 << 24) is 0xFF000000 as an int, so the result is fully opaque grey, e.g. k
                // 128 gives 0xFF808080.
                cached_color[ptr] = - (1 << 24) + (k << 16) + (k << 8) + k;

                ptr++;

                previousMessage = ResourceHelper.CopyTextFile(previousMessage);
                len--;
            } while (len > 0);
        }
    }
}
