/*
 * Gathers one scanline's coverage as spans for the stream writers. ShowDockingPane sizes the span
 * table and cover bytes for a pixel range, CleanSelection starts a row, InsertDisk and ConnectNode
 * record one pixel or a run, and BuildSelection can scale the row by a clip's coverage. Coverage
 * goes to a mask surface when one is set, otherwise to optionsHandle.
 */
using System;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.Mac
{
	internal class PathType
	{
		internal PathType()
		{
			this.left = 0;
			this.capacity = 0;
			// Sentinel far from any x, so the first pixel never counts as adjacent and lastX + 1
			// stays below Int32.MaxValue.
			this.lastX = Int32.MaxValue - 15;
			this.optionsHandle = null;
			this.windowCache = null;
			this.spanCount = 0;
			this.coverOffset = 0;
		}

		internal void ShowDockingPane(int left, int right, IMaskRenderingSurface maskSurface)
		{
			this.maskSurface = maskSurface;
			this.coverOffset = 0;
			// Slot 0 of windowCache stays unused, hence the extra entry: left 10, right 19 gives
			// 11.
			int length = right - left + 2;

			if (length > this.capacity)
			{
				// The cover buffer is replaced without copying on growth, and set to null when a
				// mask receives coverage instead.
				this.optionsHandle = maskSurface == null ? new byte[length] : null;
				Addin[] windowCache = new Addin[length];

				if (this.windowCache == null)
				{
					this.windowCache = windowCache;
				}
				else
				{
					// Existing Addin objects are kept, so only the new slots from capacity upward
					// are created below.
					Array.Copy(this.windowCache, windowCache, this.windowCache.Length);
					this.windowCache = windowCache;
				}
				
				for (int i = this.capacity; i < length; i++)
				{
					this.windowCache[i] = new Addin();
				}

				this.capacity = length;
			}
			else if (this.optionsHandle == null & maskSurface == null)
			{
				// Refills the cover buffer dropped by an earlier masked call when no growth was
				// needed.
				this.optionsHandle = new byte[this.capacity];
			}

			this.lastX = Int32.MaxValue - 15;
			this.left = left;
			this.spanCount = 0;
		}

		internal void InsertDisk(int x, int coverage)
		{
			// idAvailable forces full coverage, 255, whatever was passed.
			if (this.idAvailable)
			{
				coverage = 255;
			}

			x -= this.left;

			if (this.maskSurface != null)
			{
				Int32 maskIndex = this.maskSurface.GetIndexForPixel(x, this.currentY, this.maskSurface.MaskBounds.X1 - this.left, this.maskSurface.MaskBounds.Y1, this.maskSurface.MaskBounds.Width);
				this.maskSurface.GetMaskLine(x, this.currentY)[maskIndex] = (byte)coverage;
			}
			else
			{
				this.optionsHandle[this.coverOffset + x] = (byte)coverage;
			}

			// Adjacent pixels extend the current span: with left 10, pixels 20, 21, 22 form one
			// span starting at 20, offset 10, count 3, and a pixel at 25 opens span 2.
			if (x == this.lastX + 1)
			{
				this.windowCache[this.spanCount].containerCache++;
			}
			else
			{
				this.spanCount++;
				this.windowCache[this.spanCount].urlPosition = x + this.left;
				this.windowCache[this.spanCount].containerCache = 1;
				this.windowCache[this.spanCount].outputAvailable = x;
			}

			this.lastX = x;
		}

		internal void ConnectNode(int x, int length, int coverage)
		{
			if (this.idAvailable)
			{
				coverage = 255;
			}

			x -= this.left;

			if (this.maskSurface != null)
			{
				Int32 maskIndex = this.maskSurface.GetIndexForPixel(x, this.currentY, this.maskSurface.MaskBounds.X1 - this.left, this.maskSurface.MaskBounds.Y1, this.maskSurface.MaskBounds.Width);
				WindowTable.ReduceContext(this.maskSurface.GetMaskLine(x, this.currentY), maskIndex, (byte)coverage, length);
			}
			else
			{
				WindowTable.ReduceContext(this.optionsHandle, this.coverOffset + x, (byte)coverage, length);
			}

			if (x == this.lastX + 1)
			{
				this.windowCache[this.spanCount].containerCache += length;
			}
			else
			{
				this.spanCount++;
				this.windowCache[this.spanCount].urlPosition = x + this.left;
				this.windowCache[this.spanCount].containerCache = length;
				this.windowCache[this.spanCount].outputAvailable = x;
			}

			// Ends on the run's last pixel: x 5, length 4 gives 8.
			this.lastX = (x + length - 1);
		}

		internal void BuildSelection(int positionY)
		{
			this.currentY = positionY;

			if (this.previousLock != null)
			{
				if (this.maskSurface != null)
				{
					// Mask bytes are indexed from absolute x here, and each cover is scaled as
					// (255 + m * c) >> 8, so 255 by 255 stays 255 and 128 by 128 gives 64.
					for (int i = 1; i <= this.ResolvePlugin(); ++i)
					{
						Int32 maskIndex = this.maskSurface.GetIndexForPixel(this.windowCache[i].urlPosition, positionY, this.maskSurface.MaskBounds.X1, this.maskSurface.MaskBounds.Y1, this.maskSurface.MaskBounds.Width);
						byte[] mask = this.maskSurface.GetMaskLine(this.windowCache[i].urlPosition, positionY);

						Int32 spanOffset = this.previousLock.BatchBuildDockingPane(this.windowCache[i].urlPosition, positionY);

						byte[] covers = this.previousLock.GenerateCommand(positionY);

						for (int j = 0; j < this.windowCache[i].containerCache; ++j)
						{
							mask[maskIndex + j] = (byte)((255 + mask[maskIndex + j] * covers[spanOffset + j]) >> 8);
						}
					}
				}
				else
				{
					for (int i = 1; i <= this.ResolvePlugin(); ++i)
					{
						Int32 spanOffset = this.previousLock.BatchBuildDockingPane(this.windowCache[i].urlPosition, positionY);

						byte[] covers = this.previousLock.GenerateCommand(positionY);

						for (int j = 0; j < this.windowCache[i].containerCache; ++j)
						{
							this.optionsHandle[this.coverOffset + this.windowCache[i].outputAvailable + j] = (byte)((255 + this.optionsHandle[this.coverOffset + this.windowCache[i].outputAvailable + j] * covers[spanOffset + j]) >> 8);
						}
					}
				}
			}
		}

		/// <summary>
		/// InsertDisk and ConnectNode read currentY for mask lookups, so a row must begin here
		/// before any coverage arrives.
		/// </summary>
		internal void CleanSelection(int y)
		{
			this.lastX = Int32.MaxValue - 15;
			this.spanCount = 0;
			this.currentY = y;
		}

		internal Int32 DisconnectLine
		{
			get { return this.currentY; }
		}

		internal int ResolvePlugin()
		{
			return this.spanCount;
		}

		private int left;
		private Int32 capacity;
		private Int32 lastX;
		private Int32 currentY;
		private Int32 spanCount;
		private Int32 coverOffset;
		private IMaskRenderingSurface maskSurface;
		internal Boolean idAvailable;
		internal ToolbarLayout previousLock;
		internal byte[] optionsHandle;
		internal Addin[] windowCache;

		internal Int32 messagePosition;
	}
}
