/*
 * Collects one row of anti-aliased coverage as a list of spans plus one alpha byte per pixel,
 * written either into its own buffer or into a mask surface's line. UnregisterStub must run first
 * to size the buffers for an x range. For each row, ResolveImage resets the spans, RegisterToolbar
 * and DisposeMenu add single pixels and runs, and RegisterActivator multiplies the row by the
 * secondary scanline in sessionAvailable when one is set. A pixel or run that starts right after
 * the previous one is merged into the same span.
 */
using System;

using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.Mac
{
	internal class FileOptions
	{
		private int minX = 0;
		private int capacity = 0;
		/// <summary>
		/// Sentinel far beyond any real offset, so the first pixel of a row never counts as
		/// adjacent to lastX.
		/// </summary>
		private int lastX = 0x7FFFFFF0;
		private int currentY;
		private int spanCount = 0;
		private int baseOffset = 0;
		private IMaskRenderingSurface maskSurface;
		/// <summary>
		/// When true, every written alpha is forced to 255.
		/// </summary>
		internal bool timerCache;
		internal BookmarkAttribute sessionAvailable = null;
		internal byte[] timerMap = null;
		internal DiskQueue[] rootQuery = null;
		internal int activeTimer;

		internal FileOptions()
		{
		}

		internal void UnregisterStub(int minX, int maxX, IMaskRenderingSurface mask)
		{
			this.maskSurface = mask;
			this.baseOffset = 0;
			// minX 10 and maxX 19 give size 12; slot 0 of rootQuery stays unused because spanCount
			// is incremented before each write.
			int size = maxX - minX + 2;

			if (size > this.capacity)
			{
				// allocate seams
				timerMap = (mask == null) ? new byte[size] : null;
				// Existing DiskQueue objects are carried over by reference, and only the new tail
				// slots get fresh objects below.
				DiskQueue[] seams = new DiskQueue[size];

				if (rootQuery != null)
				{
					// copy old seams into new seams
					System.Array.Copy(rootQuery, seams, rootQuery.Length);
					rootQuery = seams;

				}
				else
				{
					rootQuery = seams;
				}

				for (int i = this.capacity; i < size; ++i)
				{
					rootQuery[i] = new DiskQueue();
				}

				// new size
				this.capacity = size;
			}
			else if (mask == null && (timerMap == null || timerMap.Length < size))
			{
				// allocate base
				timerMap = new byte[size];
			}

			// init
			lastX = 0x7FFFFFF0;
			this.minX = minX;
			spanCount = 0;
		}

		internal void RegisterToolbar(int x, int alpha)
		{
			if (timerCache)
			{
				alpha = 255;
			}

			// Offsets are relative to minX from here on; each span keeps both the absolute start
			// and the relative one.
			x -= this.minX;

			if (maskSurface != null)
			{
				int sl0index = maskSurface.GetIndexForPixel(x, currentY,
					(maskSurface.MaskBounds.X1 - this.minX), maskSurface.MaskBounds.Y1,
					maskSurface.MaskBounds.Width);
				maskSurface.GetMaskLine(x, currentY)[sl0index] = (byte)alpha;
			}
			else
			{
				timerMap[baseOffset + x] = (byte)alpha;
			}

			// check for a right adjacent spans
			if (x == (lastX + 1))
			{
				rootQuery[spanCount].childLog++;
			}
			else
			{
				spanCount++;
				rootQuery[spanCount].nodePosition = x + this.minX;
				rootQuery[spanCount].childLog = 1;
				rootQuery[spanCount].childMessage = x;
			}
			lastX = x;
		}

		internal void DisposeMenu(int x, int length, int alpha)
		{
			if (timerCache)
			{
				alpha = 255;
			}
			x -= this.minX;

			if (maskSurface != null)
			{
				int sl0index = maskSurface.GetIndexForPixel(x, currentY,
					(maskSurface.MaskBounds.X1 - this.minX), maskSurface.MaskBounds.Y1,
					maskSurface.MaskBounds.Width);
				var line = maskSurface.GetMaskLine(x, currentY);
				FunctionAttribute.AttachStore(line, sl0index, (byte)alpha, length);
			}
			else
			{
				FunctionAttribute.AttachStore(timerMap, baseOffset + x, (byte)alpha, length);
			}

			// check for a right adjacent spans
			if (x == (this.lastX + 1))
			{
				// Example with minX 10: RegisterToolbar(12, a) opens span 1 at 12 with offset 2;
				// DisposeMenu(13, 4, a) then has x 3, equal to lastX + 1, and grows that span to
				// length 5.
				rootQuery[spanCount].childLog += length;
			}
			else
			{
				spanCount++;
				rootQuery[spanCount].nodePosition = x + this.minX;
				rootQuery[spanCount].childLog = length;
				rootQuery[spanCount].childMessage = x;
			}

			// lastX is the last pixel covered, so a run of 4 from offset 3 ends at 6.
			this.lastX = x + length - 1;
		}

		internal void RegisterActivator(int y)
		{
			currentY = y;

			// Without a secondary scanline the row is left as written.
			if (sessionAvailable != null)
			{
				if (maskSurface != null)
				{
					// SL0 path
					for (int i = 1; i <= this.RemoveOutline(); ++i)
					{
						int sl0index = maskSurface.GetIndexForPixel(rootQuery[i].nodePosition, y,
							maskSurface.MaskBounds.X1, maskSurface.MaskBounds.Y1, maskSurface.MaskBounds.Width);
						byte[] line = maskSurface.GetMaskLine(rootQuery[i].nodePosition, y);
						int sl1index = sessionAvailable.UpdateSymbol(rootQuery[i].nodePosition, y);
						byte[] lscan = sessionAvailable.DisconnectForm(y);

						// For each SL1 pixel add the alpha buffer contents to the pixel..
						for (int j = 0; j < rootQuery[i].childLog; ++j)
						{
							// Multiplies two 0–255 alphas: 255 and 255 give (255 + 65025) >> 8 =
							// 255, and 128 and 255 give 128.
							line[(sl0index + j)] = (byte)((255 + line[(sl0index + j)] * lscan[(sl1index + j)]) >> 8);
						}
					}
					return;
				}

				for (int i = 1; i <= this.RemoveOutline(); ++i)
				{
					int sl1index = sessionAvailable.UpdateSymbol(rootQuery[i].nodePosition, y);
					byte[] lscan = sessionAvailable.DisconnectForm(y);

					// For each SL1 pixel add the alpha buffer contents to the base alpha buffer
					for (int j = 0; j < rootQuery[i].childLog; ++j)
					{
						timerMap[baseOffset + rootQuery[i].childMessage + j] =
							(byte)((255 + timerMap[baseOffset + rootQuery[i].childMessage + j] * lscan[(sl1index + j)]) >> 8);
					}
				}
			}
		}

		/// <summary>
		/// Must run before each row's pixels are added, since spans and adjacency are kept per row.
		/// </summary>
		internal void ResolveImage(int y)
		{
			// reset the length and the ending point
			lastX = 0x7FFFFFF0;
			spanCount = 0;
			currentY = y;
		}

		internal int UpdateCommand
		{
			get { return currentY; }
		}

		internal int RemoveOutline()
		{
			return spanCount;
		}
	}
}
