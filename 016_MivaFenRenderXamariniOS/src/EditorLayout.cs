/*
 * Collects one scanline of antialiased coverage. BuildFile sizes the buffers for a shape's x
 * range, OrderForm starts each line, UpdateGroup and ExitGroup write alpha values and merge
 * touching pixels into runs, and PrintControl multiplies the finished line by a clip mask when one
 * is set. Alphas go either into the private line buffer or straight into a mask surface, and
 * painters read the recorded runs from filterAvailable, index 1 through FreeAddin().
 */
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.iOS
{
	internal class EditorLayout
	{
		private int originX;

		private int capacity;

		private int lastX;

		private int currentY;

		private int spanCount;

		private int lineOffset;

		private IMaskRenderingSurface maskSurface;

		internal bool valuesEnabled;

		internal StreamSet parentCancel;

		internal byte[] parentAddress;

		internal QueueLoader[] filterAvailable;

		internal int parentSession;

		internal EditorLayout()
		{
			originX = 0;
			capacity = 0;
			// Sentinel far from any real x, so the first pixel of a line never counts as
			// continuing a run, while lastX + 1 still cannot overflow.
			lastX = 2147483632;
			parentAddress = null;
			filterAvailable = null;
			spanCount = 0;
			lineOffset = 0;
		}

		internal void BuildFile(int minX, int maxX, IMaskRenderingSurface mask)
		{
			maskSurface = mask;
			lineOffset = 0;
			// Runs are stored from index 1, so a range of n pixels (maxX - minX + 1) needs n + 1
			// slots.
			int size = maxX - minX + 2;
			if (size > capacity)
			{
				// A line buffer is kept only when no mask surface receives the alpha values.
				parentAddress = ((mask == null) ? new byte[size] : null);
				QueueLoader[] spans = new QueueLoader[size];
				if (filterAvailable == null)
				{
					filterAvailable = spans;
				}
				else
				{
					// Existing run objects are reused, and only the new tail slots get fresh
					// instances.
					System.Array.Copy(filterAvailable, spans, filterAvailable.Length);
					filterAvailable = spans;
				}
				for (int i = capacity; i < size; i++)
				{
					filterAvailable[i] = new QueueLoader();
				}
				capacity = size;
			}
			else if (parentAddress == null && mask == null)
			{
				parentAddress = new byte[capacity];
			}
			lastX = 2147483632;
			originX = minX;
			spanCount = 0;
		}

		internal void UpdateGroup(int x, int alpha)
		{
			if (valuesEnabled)
			{
				alpha = 255;
			}
			x -= originX;
			if (maskSurface != null)
			{
				int indexForPixel = maskSurface.GetIndexForPixel(x, currentY, maskSurface.MaskBounds.X1 - originX, maskSurface.MaskBounds.Y1, maskSurface.MaskBounds.Width);
				maskSurface.GetMaskLine(x, currentY)[indexForPixel] = (byte)alpha;
			}
			else
			{
				parentAddress[lineOffset + x] = (byte)alpha;
			}
			// A pixel directly after the previous one lengthens the current run; otherwise a new
			// run starts at the next index.
			if (x == lastX + 1)
			{
				filterAvailable[spanCount].nextData++;
			}
			else
			{
				spanCount++;
				// Runs store both the absolute x and the x relative to originX, which indexes the
				// line buffer.
				filterAvailable[spanCount].nodeInitialized = x + originX;
				filterAvailable[spanCount].nextData = 1;
				filterAvailable[spanCount].childId = x;
			}
			lastX = x;
		}

		internal void ExitGroup(int x, int length, int alpha)
		{
			if (valuesEnabled)
			{
				alpha = 255;
			}
			x -= originX;
			if (maskSurface != null)
			{
				int indexForPixel = maskSurface.GetIndexForPixel(x, currentY, maskSurface.MaskBounds.X1 - originX, maskSurface.MaskBounds.Y1, maskSurface.MaskBounds.Width);
				FunctionEventArgs.BatchBuildLine(maskSurface.GetMaskLine(x, currentY), indexForPixel, (byte)alpha, length);
			}
			else
			{
				FunctionEventArgs.BatchBuildLine(parentAddress, lineOffset + x, (byte)alpha, length);
			}
			if (x == lastX + 1)
			{
				filterAvailable[spanCount].nextData += length;
			}
			else
			{
				spanCount++;
				filterAvailable[spanCount].nodeInitialized = x + originX;
				filterAvailable[spanCount].nextData = length;
				filterAvailable[spanCount].childId = x;
			}
			lastX = x + length - 1;
		}

		internal void PrintControl(int y)
		{
			currentY = y;
			if (parentCancel == null)
			{
				return;
			}
			if (maskSurface != null)
			{
				int span = 1;
				while (span <= FreeAddin())
				{
					int indexForPixel = maskSurface.GetIndexForPixel(filterAvailable[span].nodeInitialized, y, maskSurface.MaskBounds.X1, maskSurface.MaskBounds.Y1, maskSurface.MaskBounds.Width);
					byte[] maskLine = maskSurface.GetMaskLine(filterAvailable[span].nodeInitialized, y);
					int clipIndex = parentCancel.DeleteAddin(filterAvailable[span].nodeInitialized, y);
					byte[] clipLine = parentCancel.BuildPage(y);
					for (int i = 0; i < filterAvailable[span].nextData; i++)
					{
						// (255 + a * c) >> 8 multiplies two 0–255 values on a 255 scale, e.g. 128
						// and 255 give 32895 >> 8 = 128, and 255 with 255 stays 255.
						maskLine[indexForPixel + i] = (byte)(255 + maskLine[indexForPixel + i] * clipLine[clipIndex + i] >> 8);
					}
					span++;
				}
				return;
			}
			for (int span = 1; span <= FreeAddin(); span++)
			{
				int clipIndex = parentCancel.DeleteAddin(filterAvailable[span].nodeInitialized, y);
				byte[] clipLine = parentCancel.BuildPage(y);
				for (int i = 0; i < filterAvailable[span].nextData; i++)
				{
					parentAddress[lineOffset + filterAvailable[span].childId + i] = (byte)(255 + parentAddress[lineOffset + filterAvailable[span].childId + i] * clipLine[clipIndex + i] >> 8);
				}
			}
		}

		internal void OrderForm(int y)
		{
			lastX = 2147483632;
			spanCount = 0;
			currentY = y;
		}

		internal int ChangeResource
		{
			get
			{
				return currentY;
			}
		}

		internal int FreeAddin()
		{
			return spanCount;
		}
	}
}
