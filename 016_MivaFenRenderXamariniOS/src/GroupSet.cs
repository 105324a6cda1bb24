/*
 * Resamples a three-byte-per-pixel image using bilinear interpolation into ARGB ints whose alpha
 * is nameDisposed. For each output pixel it reads the current fixed-point source position from
 * idCount, splits it into a whole pixel and an 8-bit fraction, weights the four neighbours, and
 * advances idCount with AddinFactory.AddMemory. TestPage runs first, so the stepper covers the np
 * pixels of the span.
 */
using MivaFen.Content;
using MivaFen.Core;
using MivaFen.Graphics;

namespace MivaFen.Render.Xamarin.iOS
{
	internal class GroupSet : ReferenceScope
	{
		internal GroupSet(PdfVisualImage image, AddinFactory screen, byte type) : base(image, screen, type)
		{
			// Three bytes per source pixel, no alpha.
			firstUserData = 3;
		}

		internal override void SaveSelection(int[] pixels, int i0, int i1, int j, int np)
		{
			idCount.TestPage(i1 + activeReason, j + variableInstance, np);
			var idata = ((PdfImageStream) lineHandle.ImageStream).Strips[0];
			int ims_w = lineHandle.Width;
			int ims_h = lineHandle.Height;
			int[] sum = new int[3];
			do
			{
				int ii;
				int ww;
				int ix;
				int iy;
				int vv;
				int x = 0;
				int y = 0;
				idCount.ClearDockingPane(ref x, ref y);
				// nextReason and colorMap shift the position before it is split into pixel and
				// fraction.
				x -= nextReason;
				y -= colorMap;
				int i = x >> 8;
				int j_ = y >> 8;
				// Starting at 32768, half of 1 << 16, makes the final >> 16 round to nearest.
				sum[0] = sum[1] = sum[2] = 32768;
				x &= 255;
				y &= 255;
				// Neighbours off the image are clamped to the edge pixel, so the buffer is never
				// indexed outside the image.
				ix = i;
				if (ix < 0)
					ix = 0;
				if (ix >= ims_w)
					ix = ims_w - 1;
				iy = j_;
				if (iy < 0)
					iy = 0;
				if (iy >= ims_h)
					iy = ims_h - 1;
				// Rows are counted from the bottom of the image, hence Height - iy - 1.
				ii = ((lineHandle.Height - iy - 1)*ims_w + ix)*firstUserData;
				// The top-left weight shrinks as the fractions x and y grow; the other three
				// neighbours use x and y in its place.
				ww = (lastWrapper - x)*(lastWrapper - y);
				sum[0] += ww*idata[ii++];
				sum[1] += ww*idata[ii++];
				sum[2] += ww*idata[ii];
				ix = i + 1;
				if (ix < 0)
					ix = 0;
				if (ix >= ims_w)
					ix = ims_w - 1;
				ii = ((lineHandle.Height - iy - 1)*ims_w + ix)*firstUserData;
				vv = x*(lastWrapper - y);
				sum[0] += vv*idata[ii++];
				sum[1] += vv*idata[ii++];
				sum[2] += vv*idata[ii];
				ix = i;
				if (ix < 0)
					ix = 0;
				if (ix >= ims_w)
					ix = ims_w - 1;
				iy = j_ + 1;
				if (iy < 0)
					iy = 0;
				if (iy >= ims_h)
					iy = ims_h - 1;
				if (iy >= ims_h)
					iy = ims_h - 1;
				ii = ((lineHandle.Height - iy - 1)*ims_w + ix)*firstUserData;
				vv = (lastWrapper - x)*y;
				sum[0] += vv*idata[ii++];
				sum[1] += vv*idata[ii++];
				sum[2] += vv*idata[ii];
				ix = i + 1;
				if (ix < 0)
					ix = 0;
				if (ix >= ims_w)
					ix = ims_w - 1;
				ii = ((lineHandle.Height - iy - 1)*ims_w + ix)*firstUserData;
				vv = x*y;
				sum[0] += vv*idata[ii++];
				sum[1] += vv*idata[ii++];
				sum[2] += vv*idata[ii];
				// Alpha is nameDisposed itself, so it must lie in 0..255 to stay in the top byte.
				pixels[i0] = (nameDisposed << 24) + (sum[0] >> 16 << 16) + (sum[1] >> 16 << 8) + (sum[2] >> 16);
				i0++;
				idCount = AddinFactory.AddMemory(idCount);
			} while (--np > 0);
		}
	}
}
