/*
 * Converts one page into a render list on a background thread and reports back through a
 * synchronization context. ConvertPage is the work item, and it posts Completed with the worker
 * itself as state whether the conversion ran, failed or was skipped. The receiver must therefore
 * check RenderList for null and read IsCancelled. Cancel sets the flag and asks the renderer to
 * stop a conversion already in progress.
 */
using System;
using System.Threading;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace MivaFen.View.Xamarin.Mac
{
	internal class RenderListWorker
	{
		private PdfPage page;
		private SynchronizationContext syncContext;
		private PdfPageRenderer renderer;
		private volatile bool cancelled;
		private PdfRenderList renderList;
		internal SendOrPostCallback Completed;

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

		internal PdfRenderList RenderList
		{
			get
			{
				return renderList;
			}
		}

		internal RenderListWorker(PdfPage page, SynchronizationContext syncContext, IGraphicRendererFactory rendererFactory)
		{
			this.page = page;
			this.syncContext = syncContext;
			renderer = new PdfPageRenderer(page);
			// Without a factory, GraphicRenderer is left as the page renderer constructs it.
			if (rendererFactory != null)
			{
				renderer.GraphicRenderer = rendererFactory.CreateRenderer();
			}
		}

		internal void ConvertPage(object state)
		{
			if (!cancelled)
			{
				try
				{
					// An exception leaves renderList unset, and Completed is still posted below.
					renderList = renderer.ConvertPageToRenderList();
				}
				catch (Exception)
				{
				}
			}
			syncContext.Post(Completed, this);
		}

		internal void Cancel()
		{
			cancelled = true;
			renderer.StopPageToRenderListConversion();
		}
	}
}
