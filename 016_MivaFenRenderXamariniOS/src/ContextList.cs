/*
 * Renders a row of an indexed image by area filtering. Each output pixel averages a block of
 * source indices, weighted through the activeScreen table, after looking each index up as four
 * bytes in ic_cmap. Subclasses supply ReplaceVector to decode the index at a pixel; the base
 * returns 0, so every sample then uses the first map entry. The footprint sizes canvasHandle,
 * cd_startTone, ct_imgH and ct_stopTone come from CleanActivity in FunctionCollection.
 */
using MivaFen.Content;
using MivaFen.Core;
using MivaFen.Graphics;

namespace MivaFen.Render.Xamarin.iOS
{
	internal class ContextList : FunctionCollection
	{
		protected int ct_imgW;
		protected int cy_first;
		protected byte[] ic_cmap;
		protected byte[] ic_data;
		protected int icf_ftsize = 14;

		internal ContextList(PdfVisualImage image, AddinFactory screen, EditorDesigner activeScreen, byte[] cmap,
			byte type) : base(image, screen, activeScreen, type)
		{
			// One index per source pixel.
			firstUserData = 1;
			ic_cmap = cmap;
			ct_imgW = image.Width;
			cy_first = image.Height;
			ic_data = ((PdfImageStream) image.ImageStream).Strips[0];
		}

		internal virtual int ReplaceVector(int x, int y)
		{
			return 0;
		}

		internal virtual void AddMenuItem(int cx, int cy, int cw, int ch, byte[] pixels)
		{
		}

		internal override void SaveSelection(int[] pixels, int i0, int i1, int j, int np)
		{
			idCount.TestPage(i1 + activeReason, j + variableInstance, np);
			int[] sum = new int[4];
			int index = 0;
			uint K = activeScreen.ExtractTreeNode;
			// The table positions x_ and y_ index rtbl and end each pass once they reach K2 = K <<
			// 8.
			int K2 = (int) K << 8;
			// Moves the position back by half the footprint on each axis, so the filter is centred
			// on the sample point.
			int baseX = ((int) K*canvasHandle) >> 1;
			int baseY = ((int) K*ct_imgH) >> 1;
			short[] rtbl = activeScreen.SplitControl;
			do
			{
				// i1 and j are overwritten with the current fixed-point position; the arguments
				// only served the TestPage call.
				idCount.ClearDockingPane(ref i1, ref j);
				i1 += nextReason - baseX;
				j += colorMap - baseY;
				sum[0] = sum[1] = sum[2] = sum[3] = 8192;
				int j_ = j >> 8;
				// The fractional part of the position sets the first table offset; for example, j
				// & 255 = 64 with ct_stopTone 256 gives y_ = 191.
				int y_ = ((255 - (j&255))*ct_stopTone) >> 8;
				int count = 0;
				int i_ = i1 >> 8;
				int x_ = ((255 - (i1&255))*cd_startTone) >> 8;
				int x1 = x_;
				// The row is passed as cy_first - j_ - 1, so ReplaceVector sees rows counted from
				// the bottom of the image.
				index = ReplaceVector(i_, cy_first - j_ - 1);
				int x = i_;
				int y = j_;
				while (true)
				{
					int p1 = rtbl[y_];
					x_ = x1;
					while (true)
					{
						// The weight is separable: the row and column table entries multiply, then
						// 8192 rounds the 14-bit shift.
						int ww = (p1*rtbl[x_] + 8192) >> icf_ftsize;
						sum[0] += ic_cmap[index*4]*ww;
						sum[1] += ic_cmap[index*4 + 1]*ww;
						sum[2] += ic_cmap[index*4 + 2]*ww;
						sum[3] += ic_cmap[index*4 + 3]*ww;
						count += ww;
						x_ += cd_startTone;
						// A row of samples ends when the column table position reaches K2, so a
						// wider footprint covers more source pixels.
						if (x_ >= K2)
							break;
						x++;
						index = ReplaceVector(x, cy_first - y - 1);
					}
					y_ += ct_stopTone;
					if (y_ >= K2)
						break;
					x = i_;
					y++;
					index = ReplaceVector(x, cy_first - y - 1);
				}
				// Dividing by the summed weights gives an average; the clamps that follow keep
				// every channel within 0..255.
				sum[0] /= count;
				sum[1] /= count;
				sum[2] /= count;
				sum[3] /= count;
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
				// Scales alpha by nameDisposed with rounding; for example, 255 and 128 give (32640
				// + 255) >> 8 = 128.
				sum[3] = (sum[3]*nameDisposed + 255) >> 8;
				if (sum[0] > 255)
					sum[0] = 255;
				if (sum[1] > 255)
					sum[1] = 255;
				if (sum[2] > 255)
					sum[2] = 255;
				pixels[i0] = (sum[3] << 24) + (sum[0] << 16) + (sum[1] << 8) + sum[2];
				i0++;
				idCount = AddinFactory.AddMemory(idCount);
			} while (--np > 0);
		}
	}
}
