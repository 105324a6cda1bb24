/*
 * Drives the row sweep of ControlTree into renderers: ViewStack collects one row of coverage bytes
 * and the spans over them, and FormLoader loops over rows, handing each filled row straight to a
 * StubSerializer or through a span generator that first fills a shared int buffer. The order is
 * fixed: ControlTree.TestOptions, then ViewStack.ExtractMethod sized to the cell x range, then
 * DisconnectNetwork per row, each row consumed before the next call resets the spans. Covers go
 * into the ViewStack's own byte array or, when a mask surface is given, into that surface's lines.
 */
using System;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.Android
{
	internal class FormLoader
	{
		internal int[] versionCache;
		internal FormLoader(int[] versionCache)
		{
			this.versionCache = versionCache;
		}
		/// <summary>
		/// Renders without a span generator and with no mask, so coverage lands in lastName;
		/// noAntialias and coverScale pass through to the alpha computation.
		/// </summary>
		internal void OpenNode(ControlTree rasterizer, ViewStack scanline, StubSerializer renderer, bool noAntialias, double coverScale)
		{
			if(rasterizer.TestOptions())
			{
				scanline.ExtractMethod(rasterizer.namePosition.outputList, rasterizer.namePosition.optionsMap, null);
				while(rasterizer.DisconnectNetwork(scanline, noAntialias, coverScale))
				{
					renderer.EnableMenu(scanline);
				}
			}
		}
		/// <summary>
		/// Same loop with antialiasing on and cover scale 1.0; BatchBuildTreeNode is called once on
		/// the generator before the first row.
		/// </summary>
		internal void NavigateMenuItem(ControlTree rasterizer, ViewStack scanline, StubSerializer renderer, VectorToken spanGenerator)
		{
			if(rasterizer.TestOptions())
			{
				scanline.ExtractMethod(rasterizer.namePosition.outputList, rasterizer.namePosition.optionsMap, null);
				spanGenerator.BatchBuildTreeNode();
				while(rasterizer.DisconnectNetwork(scanline, false, 1.0))
				{
					OrderMenuItem(scanline, renderer, spanGenerator);
				}
			}
		}
		/// <summary>
		/// Spans are numbered from 1; for each, the generator fills versionCache from offset 0 for
		/// the span's start x, row and length, and the renderer gets that buffer with the whole
		/// cover array and the span's offset into it.
		/// </summary>
		internal void OrderMenuItem(ViewStack scanline, StubSerializer renderer, VectorToken spanGenerator)
		{
			int y = scanline.AttachAspect;
			int spanCount = scanline.SplitTeltanex();
			for(int i = 1; i <= spanCount; i++)
			{
				spanGenerator.SearchConnection(this.versionCache, 0, scanline.parentValues[i].versionCache, y, scanline.parentValues[i].rootContainer);
				renderer.RebuildToolbar(scanline.parentValues[i].versionCache, y, scanline.parentValues[i].rootContainer, this.versionCache, 0, scanline.lastName, scanline.parentValues[i].containerCache);
			}
		}
	}
	/// <summary>
	/// One span: versionCache is its absolute start x, rootContainer its length, containerCache its
	/// start offset relative to the row's minX, used to index cover bytes.
	/// </summary>
	internal class AspectLayout
	{
		internal int versionCache;
		internal int rootContainer;
		internal int containerCache;
	}
	internal class ViewStack
	{
		private int minX;
		private int capacity;
		private int lastX;
		private int currentY;
		private int spanIndex;
		private int coverOffset;
		private MivaFen.Rendering.RenderingSurfaces.IMaskRenderingSurface mask;
		/// <summary>
		/// When set, every written cover is forced to 255.
		/// </summary>
		internal bool reasonHeader;
		/// <summary>
		/// Optional clip coverage whose row values SortContext multiplies into the covers.
		/// </summary>
		internal StreamOptions pathEnabled;
		internal byte[] lastName;
		internal AspectLayout[] parentValues;
		internal int nextOptions;

		internal ViewStack()
		{
			minX = 0;
			capacity = 0;
			// lastX starts far to the right so the first pixel written in a row opens a new span.
			lastX = 2147483632;
			lastName = null;
			parentValues = null;
			spanIndex = 0;
			coverOffset = 0;
		}
		/// <summary>
		/// Prepares for rows covering minX..maxX; length keeps one spare entry because spans are
		/// indexed from 1. Growing copies the existing span objects and creates the new ones, and a
		/// cover array is made only when no mask is given.
		/// </summary>
		internal void ExtractMethod(int minX, int maxX, MivaFen.Rendering.RenderingSurfaces.IMaskRenderingSurface mask)
		{
			this.mask = mask;
			coverOffset = 0;
			int length = maxX - minX + 2;
			if(length > capacity)
			{
				lastName = ((mask == null) ? new byte[length] : null);
				AspectLayout[] spans = new AspectLayout[length];
				if(parentValues == null)
				{
					parentValues = spans;
				}
				else
				{
					Array.Copy(parentValues, spans, parentValues.Length);
					parentValues = spans;
				}
				for(int i = capacity; i < length; i++)
				{
					parentValues[i] = new AspectLayout();
				}
				capacity = length;
			}
			else if(lastName == null && mask == null)
			{
				lastName = new byte[length];
			}
			lastX = 2147483632;
			this.minX = minX;
			spanIndex = 0;
		}
		/// <summary>
		/// Writes one pixel's cover, with x made relative to minX, and extends the current span
		/// when x directly follows the last written pixel, otherwise opens the next span; e.g. x =
		/// 5, 6, then 9 give a span of length 2 and one of length 1.
		/// </summary>
		internal void OpenTreeNode(int x, int cover)
		{
			if(reasonHeader)
			{
				cover = 255;
			}
			x -= minX;
			if(mask != null)
			{
				int indexForPixel = mask.GetIndexForPixel(x, currentY, mask.MaskBounds.X1 - minX, mask.MaskBounds.Y1, mask.MaskBounds.Width);
				byte[] maskLine = mask.GetMaskLine(x, currentY);
				maskLine[indexForPixel] = (byte)cover;
			}
			else
			{
				lastName[coverOffset + x] = (byte)cover;
			}
			if(x == lastX + 1)
			{
				parentValues[spanIndex].rootContainer++;
			}
			else
			{
				spanIndex++;
				parentValues[spanIndex].versionCache = x + minX;
				parentValues[spanIndex].rootContainer = 1;
				parentValues[spanIndex].containerCache = x;
			}
			lastX = x;
		}
		/// <summary>
		/// Writes a run of length pixels with one cover through FormFactory.FreeDialog, then merges
		/// or opens a span as OpenTreeNode does; lastX ends at the run's last pixel.
		/// </summary>
		internal void OpenReference(int x, int length, int cover)
		{
			if(reasonHeader)
			{
				cover = 255;
			}
			x -= minX;
			if(mask != null)
			{
				int indexForPixel = mask.GetIndexForPixel(x, currentY, mask.MaskBounds.X1 - minX, mask.MaskBounds.Y1, mask.MaskBounds.Width);
				byte[] maskLine = mask.GetMaskLine(x, currentY);
				FormFactory.FreeDialog(maskLine, indexForPixel, (byte)cover, length);
			}
			else
			{
				FormFactory.FreeDialog(lastName, coverOffset + x, (byte)cover, length);
			}
			if(x == lastX + 1)
			{
				parentValues[spanIndex].rootContainer += length;
			}
			else
			{
				spanIndex++;
				parentValues[spanIndex].versionCache = x + minX;
				parentValues[spanIndex].rootContainer = length;
				parentValues[spanIndex].containerCache = x;
			}
			lastX = x + length - 1;
		}
		/// <summary>
		/// Finishes the row: with pathEnabled, each span's covers are combined with the clip line
		/// as (255 + a * b) &gt;&gt; 8, so 255 with 255 stays 255, 128 with 255 gives 128 and 0
		/// gives 0. The mask branch indexes with absolute x against MaskBounds.X1, while the
		/// writers use relative x against X1 - minX, which lands on the same pixel.
		/// </summary>
		internal void SortContext(int y)
		{
			currentY = y;
			if(pathEnabled != null)
			{
				if(mask != null)
				{
					for(int i = 1; i <= SplitTeltanex(); i++)
					{
						int indexForPixel = mask.GetIndexForPixel(parentValues[i].versionCache, y, mask.MaskBounds.X1, mask.MaskBounds.Y1, mask.MaskBounds.Width);
						byte[] maskLine = mask.GetMaskLine(parentValues[i].versionCache, y);
						int clipIndex = pathEnabled.ExtractDisk(parentValues[i].versionCache, y);
						byte[] clipLine = pathEnabled.EnableMenu(y);
						for(int j = 0; j < parentValues[i].rootContainer; j++)
						{
							maskLine[indexForPixel + j] = (byte)(((int)byte.MaxValue + (int)maskLine[indexForPixel + j] * (int)clipLine[clipIndex + j]) >> 8);
						}
					}
				}
				else
				{
					for(int i = 1; i <= SplitTeltanex(); i++)
					{
						int clipIndex = pathEnabled.ExtractDisk(parentValues[i].versionCache, y);
						byte[] clipLine = pathEnabled.EnableMenu(y);
						for(int j = 0; j < parentValues[i].rootContainer; j++)
						{
							lastName[coverOffset + parentValues[i].containerCache + j] = (byte)(((int)byte.MaxValue + (int)lastName[coverOffset + parentValues[i].containerCache + j] * (int)clipLine[clipIndex + j]) >> 8);
						}
					}
				}
			}
		}
		/// <summary>
		/// Empties the span list for row y; cover bytes are not cleared, so only those inside spans
		/// written afterwards are meaningful.
		/// </summary>
		internal void SearchView(int y)
		{
			lastX = 2147483632;
			spanIndex = 0;
			currentY = y;
		}
		internal int AttachAspect
		{
			get
			{
				return currentY;
			}
		}
		internal int SplitTeltanex()
		{
			return spanIndex;
		}
	}
}
