/*
 * Area-filters a four-byte-per-pixel image into ARGB ints, reading channels straight from the
 * pixel bytes and clamping each sample to the image. If sm is given, it renders the same span into
 * dst first, and dst's low byte then becomes each result's alpha, scaled by nameDisposed.
 * Footprint sizes come from CleanActivity in FunctionCollection. Positions come from idCount,
 * which TestPage prepares and AddinFactory.AddMemory advances.
 */
using MivaFen.Content;
using MivaFen.Core;
using MivaFen.Graphics;

namespace MivaFen.Render.Xamarin.iOS
{
	internal class PaneLayout : FunctionCollection
	{
		protected byte[] ct_data;
		protected int ct_imgW;
		protected int cy_first;
		protected int icf_ftsize = 14;
		private ReferenceScope sm;

		internal PaneLayout(PdfVisualImage image, AddinFactory screen, EditorDesigner s, byte type, ReferenceScope sm)
			: base(image, screen, s, type)
		{
			// Four bytes per pixel; the sample index multiplies by this stride.
			firstUserData = 4;
			ct_imgW = image.Width;
			cy_first = image.Height;
			this.sm = sm;
			ct_data = ((PdfImageStream) image.ImageStream).Strips[0];
		}

		internal override void SaveSelection(int[] pixels, int i0, int i1, int j, int np)
		{
			idCount.TestPage(i1 + activeReason, j + variableInstance, np);
			int[] sum = new int[4];
			int index = 0;
			int jc0 = i0;
			uint K = activeScreen.ExtractTreeNode;
			int K2 = (int) K << 8;
			int baseX = ((int) K*canvasHandle) >> 1;
			int baseY = ((int) K*ct_imgH) >> 1;
			short[] rtbl = activeScreen.SplitControl;
			int[] dst = new int[np];
			if (sm != null)
				sm.SaveSelection(dst, 0, i1, j, np);
			do
			{
				// i1 and j now take the current fixed-point position; their incoming values served
				// only TestPage and sm.
				idCount.ClearDockingPane(ref i1, ref j);
				i1 += nextReason - baseX;
				j += colorMap - baseY;
				sum[0] = sum[1] = sum[2] = sum[3] = 8192;
				int weight = 0;
				int j_ = j >> 8;
				// The fractional position picks the first table offset; for example, j & 255 = 0
				// with ct_stopTone 128 gives y_ = 127.
				int y_ = ((255 - (j&255))*ct_stopTone) >> 8;
				int i_ = i1 >> 8;
				int x_ = ((255 - (i1&255))*cd_startTone) >> 8;
				int x1 = x_;
				int x = i_;
				int y = j_;
				int _iy;
				int _ix;
				while (true)
				{
					// Clamping per row and per column repeats edge pixels when the footprint hangs
					// off the image.
					_iy = y;
					if (_iy < 0)
						_iy = 0;
					else if (_iy >= cy_first)
						_iy = cy_first - 1;
					int p1 = rtbl[y_];
					x_ = x1;
					while (true)
					{
						_ix = x;
						if (_ix < 0)
							_ix = 0;
						else if (_ix >= ct_imgW)
							_ix = ct_imgW - 1;
						// Rows are counted from the bottom of the buffer, hence cy_first - _iy -
						// 1.
						index = ((cy_first - _iy - 1)*ct_imgW + _ix)*firstUserData;
						int ww = (p1*rtbl[x_] + 8192) >> icf_ftsize;
						sum[0] += ct_data[index]*ww;
						sum[1] += ct_data[index + 1]*ww;
						sum[2] += ct_data[index + 2]*ww;
						sum[3] += ct_data[index + 3]*ww;
						weight += ww;
						x_ += cd_startTone;
						if (x_ >= K2)
							break;
						x++;
					}
					y_ += ct_stopTone;
					if (y_ >= K2)
						break;
					x = i_;
					y++;
				}
				// Dividing by the summed weights averages the samples; the clamps keep each
				// channel in 0..255.
				sum[0] /= weight;
				sum[1] /= weight;
				sum[2] /= weight;
				sum[3] /= weight;
				if (sum[0] < 0)
					sum[0] = 0;
				if (sum[1] < 0)
					sum[1] = 0;
				if (sum[2] < 0)
					sum[2] = 0;
				if (sum[3] < 0)
					sum[3] = 0;
				if (sum[3] > 255)
					sum[3] = 255;
				if (sum[0] > 255)
					sum[0] = 255;
				if (sum[1] > 255)
					sum[1] = 255;
				if (sum[2] > 255)
					sum[2] = 255;
				// Alpha is scaled by nameDisposed with rounding; for example, 200 and 255 give
				// (51000 + 255) >> 8 = 200.
				pixels[i0] = ((sum[3]*nameDisposed + 255) >> 8 << 24) + (sum[0] << 16) + (sum[1] << 8) + sum[2];
				i0++;
				idCount = AddinFactory.AddMemory(idCount);
			} while (--np > 0);
			if (sm != null)
			{
				for (int i = 0; i < dst.Length; i++)
				{
					// Keeps the RGB bits and takes alpha from sm's low byte scaled by
					// nameDisposed.
					pixels[jc0 + i] = (pixels[jc0 + i] & 16777215) + (((dst[i] & 255)*nameDisposed + 255) >> 8 << 24);
				}
			}
		}
	}
}
