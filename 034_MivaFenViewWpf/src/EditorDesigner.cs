/*
 * Carries one tile-render request from the view to the background renderer. The constructor fixes
 * the target pixel buffer, the tile list, the pixel bounds and the scale factors. PaneResolver's
 * worker thread reads them, renders, and clears the builder and render list afterwards. The
 * request is then posted through the stored synchronization context to the callbacks that receive
 * it.
 */
using System.Collections.Generic;
using System.Threading;
using MivaFen.Rendering;

namespace MivaFen.View.Wpf
{
    internal class EditorDesigner
	{
		/// <summary>
		/// Supplies the source rectangle, the background choice and the visibility test used when
		/// the request is rendered.
		/// </summary>
		private AspectSite site;

		/// <summary>
		/// Context on which the worker posts every callback for this request.
		/// </summary>
		private SynchronizationContext context;

		/// <summary>
		/// PaneResolver indexes element 0 without checking, so the list must hold at least one
		/// tile.
		/// </summary>
		private List<VectorDictionary> tiles;

		private uint sequence;

		/// <summary>
		/// Read as left, top, right, bottom in pixels: the renderer's width is [2]-[0] and its
		/// height is [3]-[1], so bounds {0,0,256,128} give 256×128.
		/// </summary>
		private int[] bounds;

		private BuilderProvider builder;

		private PdfRenderList renderList;

		private int[] pixels;

		private int tag;

		private bool marked;

		private double scaleX;

		private double scaleY;

		internal EditorDesigner(SynchronizationContext context, AspectSite site, List<VectorDictionary> tiles, int[] bounds, double scaleX, double scaleY, BuilderProvider builder, PdfRenderList renderList, int[] pixels)
		{
			this.context = context;
			this.site = site;
			this.tiles = tiles;
			this.bounds = bounds;
			this.scaleX = scaleX;
			this.scaleY = scaleY;
			this.builder = builder;
			this.renderList = renderList;
			this.pixels = pixels;
		}

		internal AspectSite ToggleStore
		{
			get
			{
				return this.site;
			}
		}

		internal SynchronizationContext OrderTreeNode
		{
			get
			{
				return this.context;
			}
		}

		internal List<VectorDictionary> OpenAspect
		{
			get
			{
				return this.tiles;
			}
		}

		internal uint ListCondition
		{
			get
			{
				return this.sequence;
			}
			set
			{
				this.sequence = value;
			}
		}

		internal int[] ProcessPane
		{
			get
			{
				return this.bounds;
			}
		}

		internal BuilderProvider DetachDomain
		{
			get
			{
				return this.builder;
			}
			set
			{
				this.builder = value;
			}
		}

		internal PdfRenderList ExitLine
		{
			get
			{
				return this.renderList;
			}
			set
			{
				this.renderList = value;
			}
		}

		internal int[] ExtractPath
		{
			get
			{
				return this.pixels;
			}
		}

		internal int SortBuilder
		{
			get
			{
				return this.tag;
			}
			set
			{
				this.tag = value;
			}
		}

		internal bool ShowLine
		{
			get
			{
				return this.marked;
			}
			set
			{
				this.marked = value;
			}
		}

		internal double ReplaceProcess
		{
			get
			{
				return this.scaleX;
			}
		}

		internal double TestCommand
		{
			get
			{
				return this.scaleY;
			}
		}

		/// <summary>
		/// Only empties the list; the tiles themselves are not disposed here.
		/// </summary>
		internal void FreeMemory()
		{
			this.tiles.Clear();
		}
	}
}
