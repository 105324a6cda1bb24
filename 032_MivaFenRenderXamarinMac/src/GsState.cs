/*
 * Collects one scanline of anti-aliased coverage at a time into a byte buffer or a mask surface
 * and hands it to overridable consumers. DialogManager asks a SymbolTable to prepare the
 * rasterized path, sizes a PathSettings for the horizontal extent, then pulls scanlines one by one
 * through PublishCommand. Each filled scanline is passed to a ResourceAttribute, either whole
 * through BuildAspect or span by span through CheckVector. PathSettings records pixels as runs:
 * adjacent pixels extend the current run, and any gap starts a new one.
 */
using System;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.Mac
{
    /// <summary>
    /// Base consumer whose hooks do nothing; DialogManager calls BuildAspect once per finished
    /// scanline and CheckVector once per span, so subclasses override whichever granularity they
    /// need.
    /// </summary>
    internal class ResourceAttribute
    {
        internal DriveResolver pathSet;
        public ResourceAttribute()
        {
        }

        internal virtual void BuildAspect(PathSettings pipe)
		{
		}

		internal virtual void CheckVector(int x, int y, int count, int[] alpha0, int flag, byte[] dest, int devicePointer)
		{
		}

		internal virtual void NavigateGroup(PdfRenderingSurface bitmap, int bitmapX, int bitmapY, int ww, int hh, int w, int h, IMaskRenderingSurface mask, int yOrigin)
		{
		}

		internal virtual IMaskRenderingSurface RebuildSolution()
		{
			return null;
		}

		internal virtual int FindPane(int activeOptions)
		{
			return activeOptions;
		}
	}
	internal class DialogManager
	{
		internal int[] activeOptions;
		internal DialogManager(int[] data)
		{
			this.activeOptions = data;
		}
		/// <summary>
		/// Nothing is rendered when SavePane reports no cells; otherwise the span buffer is sized
		/// to the rasterizer's horizontal extent, and each true result from PublishCommand leaves
		/// exactly one non-empty scanline in t.
		/// </summary>
		internal void ClearVector(SymbolTable bbdPath, PathSettings t, ResourceAttribute grad, bool adjustBBoxX0, double adjustBBoxX1)
		{
			if (bbdPath.SavePane())
			{
				t.InsertXmlFile(bbdPath.firstAddress.versionPosition, bbdPath.firstAddress.namesInstance , null);
				while (bbdPath.PublishCommand(t, adjustBBoxX0, adjustBBoxX1))
				{
					grad.BuildAspect(t);
				}
			}
		}

		/// <summary>
		/// Same scanline loop as ClearVector but always non-aliased with unscaled coverage;
		/// linear.CloseDialog runs once before the first row, and every row is split into spans by
		/// IncreaseDevice.
		/// </summary>
		internal void UpdateSelection(SymbolTable bbdPath, PathSettings t, ResourceAttribute grad, DirectoryList linear)
		{
			if (bbdPath.SavePane())
			{
				t.InsertXmlFile(bbdPath.firstAddress.versionPosition, bbdPath.firstAddress.namesInstance, null);
				linear.CloseDialog();
				while (bbdPath.PublishCommand(t, false, 1.0))
				{
					IncreaseDevice(t, grad, linear);
				}
			}
		}

		/// <summary>
		/// Span entries start at index 1; each one supplies its absolute x, its length and its
		/// offset into activePropStore, all on row y.
		/// </summary>
		internal void IncreaseDevice(PathSettings t, ResourceAttribute grad, DirectoryList repeat)
		{
			int y = t.ClearMenu;
			int n = t.AddStub();
			for (int i = 1; i <= n; i++)
			{
				repeat.RemoveView(activeOptions, 0, t.userDataHeader[i].activeOptions, y, t.userDataHeader[i].parentFilter);
				grad.CheckVector(t.userDataHeader[i].activeOptions, y, t.userDataHeader[i].parentFilter, activeOptions, 0, t.activePropStore,
                    t.userDataHeader[i].messageCount);
			}
		}
	}

	/// <summary>
	/// Run buffer for one scanline; spans live in userDataHeader[1..maxy] and their coverage bytes
	/// live in activePropStore, or in the mask when one is set.
	/// </summary>
	internal class PathSettings
	{
		private int x0;
		/// <summary>
		/// Holds the allocated length of userDataHeader, not a coordinate.
		/// </summary>
		private int x1;
		/// <summary>
		/// Relative x of the last pixel written on this row, used to decide whether the next pixel
		/// extends the current span.
		/// </summary>
		private int minx;
		private int y;
		private int maxy;
		/// <summary>
		/// Offset added to every activePropStore index; it is only ever reset to 0 here.
		/// </summary>
		private int count;
		private IMaskRenderingSurface mask;
		internal bool pathInitialized;
		internal DirectoryScope lastFilter;
		internal byte[] activePropStore;
		internal ContextType[] userDataHeader;
		internal int urlEnabled;

		internal PathSettings()
		{
			x0 = 0;
			x1 = 0;
			// Sentinel far from any real x, so the first pixel of a row never equals minx + 1 and
			// always opens a new span.
			minx = Int32.MaxValue - 15;
			activePropStore = null;
			userDataHeader = null;
			maxy = 0;
			count = 0;
		}

		internal void InsertXmlFile(int x0, int x1, IMaskRenderingSurface mask)
		{
			this.mask = mask;
			count = 0;
			// A row x0..x1 can hold at most x1 - x0 + 1 one-pixel spans, and index 0 is unused,
			// hence + 2 entries.
			int height = x1 - x0 + 2;

			if (height > this.x1)
			{
				// When a mask is supplied, coverage goes to the mask, so no byte buffer is kept.
				activePropStore = mask == null ? new byte[height] : null;
				ContextType[] newUserDataHeader = new ContextType[height];
				if (userDataHeader == null)
					userDataHeader = newUserDataHeader;
				else
				{
					System.Array.Copy(userDataHeader, newUserDataHeader, userDataHeader.Length);
					userDataHeader = newUserDataHeader;
				}
				// Only the newly added slots get fresh entries; existing entries were carried over
				// by the copy.
				for (int i = this.x1; i < height; ++i)
				{
					userDataHeader[i] = new ContextType();
				}
				this.x1 = height;
			}
			else if (mask == null && (activePropStore == null || activePropStore.Length < height))
				activePropStore = new byte[height];

			this.minx = Int32.MaxValue - 15;
			this.x0 = x0;
			maxy = 0;
		}

		/// <summary>
		/// Writes one pixel and merges it into the run list: with x0 = 10, calls at x = 12 then 13
		/// give one span with absolute start 12, offset 2 and length 2.
		/// </summary>
		internal void PrintXmlFile(int x, int color)
		{
			// When set, every written pixel gets full coverage regardless of the computed alpha.
			if (pathInitialized)
				color = 255;

			x -= this.x0;
			if (mask != null)
			{
				int index = mask.GetIndexForPixel(x, y, mask.MaskBounds.X1 - this.x0, mask.MaskBounds.Y1, mask.MaskBounds.Width);
				mask.GetMaskLine(x, y)[index] = (byte)color;
			}
			else
				activePropStore[count + x] = (byte)color;

			if (x == minx + 1)
				userDataHeader[maxy].parentFilter++;
			else
			{
				maxy++;
				userDataHeader[maxy].activeOptions = x + this.x0;
				userDataHeader[maxy].parentFilter = 1;
				userDataHeader[maxy].messageCount = x;
			}
			minx = x;
		}

		/// <summary>
		/// Run version of PrintXmlFile; minx ends on the run's last pixel, so a following write at
		/// x + width joins this span.
		/// </summary>
		internal void ClearBookmark(int x, int width, int color)
		{
			if (pathInitialized)
				color = 255;

			x -= this.x0;

			if (mask != null)
			{
				int index = mask.GetIndexForPixel(x, y, mask.MaskBounds.X1 - this.x0,
						mask.MaskBounds.Y1, mask.MaskBounds.Width);
				QueueTree.OrderNetwork(mask.GetMaskLine(x, y), index, (byte)color, width);
			}
			else
				QueueTree.OrderNetwork(activePropStore, count + x, (byte)color, width);

			if (x == minx + 1)
				userDataHeader[maxy].parentFilter += width;
			else
			{
				maxy++;
				userDataHeader[maxy].activeOptions = x + this.x0;
				userDataHeader[maxy].parentFilter = width;
				userDataHeader[maxy].messageCount = x;
			}
			minx = x + width - 1;
		}

		/// <summary>
		/// Multiplies each span's stored coverage by lastFilter's coverage for the row using (255 +
		/// p * c) &gt;&gt; 8, so 255 × 255 stays 255, 128 × 255 gives 128, and 0 stays 0.
		/// </summary>
		internal void OrderProcess(int y)
		{
			this.y = y;
			if (lastFilter != null)
			{
				if (mask != null)
				{
					for (int i = 1; i <= AddStub(); ++i)
					{
						int index = mask.GetIndexForPixel(userDataHeader[i].activeOptions, y, mask.MaskBounds.X1,
							mask.MaskBounds.Y1, mask.MaskBounds.Width);
						byte[] p = mask.GetMaskLine(userDataHeader[i].activeOptions, y);
						int q = lastFilter.OrderMenuItem(userDataHeader[i].activeOptions, y);
						byte[] c = lastFilter.BuildAspect(y);
						for (int j = 0; j < userDataHeader[i].parentFilter; ++j)
							p[index + j] = (byte)(255 + p[index + j] * c[q + j] >> 8);
					}
				}
				else
				{
					for (int i = 1; i <= AddStub(); ++i)
					{
						int q = lastFilter.OrderMenuItem(userDataHeader[i].activeOptions, y);
						byte[] c = lastFilter.BuildAspect(y);
						for (int j = 0; j < userDataHeader[i].parentFilter; ++j)
							activePropStore[count + userDataHeader[i].messageCount + j] =
									(byte)(255 + activePropStore[count + userDataHeader[i].messageCount + j] * c[q + j] >> 8);
					}
				}
			}
		}

		/// <summary>
		/// Starts a new row: empties the span list without touching the buffers.
		/// </summary>
		internal void CheckDomain(int y)
		{
			minx = Int32.MaxValue - 15;
			maxy = 0;
			this.y = y;
		}

		internal int ClearMenu
		{
			get { return y; }
		}

		internal int AddStub()
		{
			return maxy;
		}
	}

}
