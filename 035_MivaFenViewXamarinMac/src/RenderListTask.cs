/*
 * Converts one page to a render list on a worker thread and posts its completion back through a
 * synchronization context. Run is the worker entry point. It skips the conversion when already
 * cancelled and swallows any conversion exception, leaving RenderList null. In every case it posts
 * Completed with the task itself as state. Cancel sets a volatile flag and asks the page renderer
 * to stop.
 */
using System;
using System.Threading;

using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace MivaFen.View.Xamarin.Mac
{
	internal class RenderListTask
	{
		private PdfPage page;
		private SynchronizationContext syncContext;
		private PdfPageRenderer pageRenderer;
		private volatile bool cancelled;
		private PdfRenderList renderList;

		internal RenderListTask(PdfPage page, SynchronizationContext syncContext, IGraphicRendererFactory rendererFactory)
		{
			this.page = page;
			this.syncContext = syncContext;
			this.pageRenderer = new PdfPageRenderer(page);

			if (rendererFactory != null)
			{
				this.pageRenderer.GraphicRenderer = rendererFactory.CreateRenderer();
			}
		}

		internal PdfPage Page
		{
			get { return page; }
		}

		internal bool IsCancelled
		{
			get { return cancelled; }
		}

		internal PdfRenderList RenderList
		{
			get { return renderList; }
		}

		internal void Run(object state)
		{
			if (!this.cancelled)
			{
				try
				{
					new PdfRendererSettings().IsViewerContext = true;
					this.renderList = this.pageRenderer.ConvertPageToRenderList();
				}
				catch (Exception)
				{
				}
			}

			this.syncContext.Post(Completed, this);
		}

		internal void Cancel()
		{
			this.cancelled = true;
			this.pageRenderer.StopPageToRenderListConversion();
		}

		/// <summary>
		/// Must be assigned before Run reaches its Post call, which passes this delegate as it
		/// stands.
		/// </summary>
		internal System.Threading.SendOrPostCallback Completed;
	}
}
