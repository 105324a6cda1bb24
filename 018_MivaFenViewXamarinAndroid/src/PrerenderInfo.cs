/*
 * Converts one page to a render list and reports back through Completed, which is posted to the
 * captured synchronization context with this object as state. Cancel sets a volatile flag that
 * Prerender checks before converting, then calls StopPageToRenderListConversion on the renderer.
 */
using System;

namespace MivaFen.View.Xamarin.Android 
{
	internal class PrerenderInfo
	{
		private PdfPage page;

		private System.Threading.SynchronizationContext syncContext;

		private MivaFen.Rendering.PdfPageRenderer renderer;

		private volatile bool cancelled;

		private MivaFen.Rendering.PdfRenderList renderList;

		internal System.Threading.SendOrPostCallback Completed;

		internal PrerenderInfo(PdfPage page, System.Threading.SynchronizationContext syncContext, MivaFen.Rendering.Core.IGraphicRendererFactory rendererFactory)
		{
			this.page = page;
			this.syncContext = syncContext;
			this.renderer = new MivaFen.Rendering.PdfPageRenderer(page);
			if ((object)rendererFactory != null)
			{
				this.renderer.GraphicRenderer = rendererFactory.CreateRenderer();
			}
		}

		internal PdfPage Page
		{
			get
			{
				return page;
			}
		}

		internal bool IsCancelled
		{
			get
			{
				return cancelled;
			}
		}

		internal MivaFen.Rendering.PdfRenderList RenderList
		{
			get
			{
				return renderList;
			}
		}

		internal void Prerender(object state)
		{
			if (!cancelled)
			{
				try
				{
					MivaFen.Rendering.PdfRendererSettings settings = new MivaFen.Rendering.PdfRendererSettings() { IsViewerContext = true };
					renderList = renderer.ConvertPageToRenderList(settings);
				}
				catch (Exception)
				{
				}
			}
			// Completed is posted even when the work was cancelled or the conversion threw,
			// because the exception is swallowed. The handler must therefore check IsCancelled and
			// expect a null RenderList.
			syncContext.Post(Completed, this);
		}

		internal void Cancel()
		{
			cancelled = true;
			renderer.StopPageToRenderListConversion();
		}
	}
}
