/*
 * Converts one page into a render list on a worker thread and reports back on a captured
 * synchronization context. The constructor builds the page renderer and attaches a graphic
 * renderer only when a factory is given. BuildRenderList has the WaitCallback shape, fills
 * RenderList and then posts completedCallback with the job itself, so completedCallback must be
 * set before the job is queued.
 */
using System;
using System.Threading;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace MivaFen.View.Wpf
{
	internal class PageRenderJob
	{
		private PdfPage page;

		private SynchronizationContext syncContext;

		private PdfPageRenderer renderer;

		private volatile bool cancelled;

		private PdfRenderList renderList;

		internal SendOrPostCallback completedCallback;

		internal PageRenderJob(PdfPage page, SynchronizationContext syncContext, IGraphicRendererFactory rendererFactory)
		{
			this.page = page;
			this.syncContext = syncContext;
			this.renderer = new PdfPageRenderer(page);
			if (rendererFactory != null)
			{
				this.renderer.GraphicRenderer = rendererFactory.CreateRenderer();
			}
		}

		internal PdfRenderList RenderList
		{
			get
			{
				return this.renderList;
			}
		}

		internal PdfPage Page
		{
			get
			{
				return this.page;
			}
		}

		internal bool IsCancelled
		{
			get
			{
				return this.cancelled;
			}
		}

		internal void Cancel()
		{
			this.cancelled = true;
			// The flag is checked only before conversion starts, so the renderer is also told to
			// stop a conversion already under way.
			this.renderer.StopPageToRenderListConversion();
		}

		internal void BuildRenderList(object state)
		{
			if (!this.cancelled)
			{
				try
				{
					this.renderList = this.renderer.ConvertPageToRenderList();
				}
				catch (Exception)
				{
				}
			}
			// Posted even when the job was cancelled or conversion threw, so the owner always
			// hears back; in those cases RenderList stays null.
			this.syncContext.Post(this.completedCallback, this);
		}
	}
}
