/*
 * Bilinearly resamples an indexed image through the four-byte colour map idata into ARGB ints.
 * ReplaceVector maps a clamped pixel to its index; this class returns 0, so unless a subclass
 * decodes the image, every sample reads the first map entry. Each output pixel blends the four
 * neighbouring map colours with 8-bit fractional weights taken from idCount's position. TestPage
 * sets that position up and AddinFactory.AddMemory advances it.
 */
using MivaFen.Content;
using MivaFen.Graphics;

namespace MivaFen.Render.Xamarin.iOS
{
	internal class SolutionService : ReferenceScope
	{
		/// <summary>
		/// Colour map with four bytes per entry; index n reads bytes 4n to 4n + 3.
		/// </summary>
		private byte[] idata;

		internal SolutionService(PdfVisualImage image, AddinFactory screen, byte[] idata, byte type)
			: base(image, screen, type)
		{
			firstUserData = 1;
			this.idata = idata;
		}

		internal virtual int ReplaceVector(int x, int y)
		{
			return 0;
		}

		internal override void SaveSelection(int[] pixels, int i0, int i1, int j, int np)
		{
			idCount.TestPage(i1 + activeReason, j + variableInstance, np);
			int ims_w = lineHandle.Width;
			int ims_h = lineHandle.Height;
			int[] sum = new int[4];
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
				x -= nextReason;
				y -= colorMap;
				int i = x >> 8;
				int j_ = y >> 8;
				// Starting at 32768, half of 1 << 16, makes the later >> 16 round.
				sum[0] = sum[1] = sum[2] = sum[3] = 32768;
				x &= 255;
				y &= 255;
				// Neighbours off the image are clamped to the edge, so ReplaceVector only receives
				// positions inside it.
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
				// The row is flipped to count from the bottom of the image before lookup.
				ii = ReplaceVector(ix, lineHandle.Height - iy - 1);
				ww = (lastWrapper - x)*(lastWrapper - y);
				sum[0] += ww*idata[4*ii];
				sum[1] += ww*idata[4*ii + 1];
				sum[2] += ww*idata[4*ii + 2];
				sum[3] += ww*idata[4*ii + 3];
				ix = i + 1;
				if (ix < 0)
					ix = 0;
				if (ix >= ims_w)
					ix = ims_w - 1;
				ii = ReplaceVector(ix, lineHandle.Height - iy - 1);
				vv = x*(lastWrapper - y);
				sum[0] += vv*idata[4*ii];
				sum[1] += vv*idata[4*ii + 1];
				sum[2] += vv*idata[4*ii + 2];
				sum[3] += vv*idata[4*ii + 3];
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
				ii = ReplaceVector(ix, lineHandle.Height - iy - 1);
				vv = (lastWrapper - x)*y;
				sum[0] += vv*idata[4*ii];
				sum[1] += vv*idata[4*ii + 1];
				sum[2] += vv*idata[4*ii + 2];
				sum[3] += vv*idata[4*ii + 3];
				ix = i + 1;
				if (ix < 0)
					ix = 0;
				if (ix >= ims_w)
					ix = ims_w - 1;
				ii = ReplaceVector(ix, lineHandle.Height - iy - 1);
				vv = x*y;
				sum[0] += vv*idata[4*ii];
				sum[1] += vv*idata[4*ii + 1];
				sum[2] += vv*idata[4*ii + 2];
				sum[3] += vv*idata[4*ii + 3];
				// Alpha is scaled by nameDisposed with + 255 before >> 8; for example, 128 and 255
				// give (255 + 32640) >> 8 = 128.
				pixels[i0] = ((255 + (sum[3] >> 16)*nameDisposed) >> 8 << 24) + (sum[0] >> 16 << 16) + (sum[1] >> 16 << 8) +
					(sum[2] >> 16);
				i0++;
				idCount = AddinFactory.AddMemory(idCount);
			} while (--np > 0);
		}
	}
}
