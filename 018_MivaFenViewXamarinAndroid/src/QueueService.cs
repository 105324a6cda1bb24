/*
 * Converts one page to a render list on a worker thread and posts completion back to a
 * synchronization context. ConvertPage is the work item: it skips the conversion if the job was
 * already cancelled and swallows any failure, so RenderList stays null after an error or a cancel.
 * Cancel may come from another thread and asks the renderer to stop a conversion in progress.
 */
using System;
using System.Threading;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace MivaFen.View.Xamarin.Android
{
	internal class QueueService
	{
		private PdfPage page;

		private SynchronizationContext syncContext;

		private PdfPageRenderer renderer;

		private volatile bool cancelled;

		private PdfRenderList renderList;

		internal SendOrPostCallback completed;

		internal PdfPage Page => page;

		internal bool IsCancelled => cancelled;

		internal PdfRenderList RenderList => renderList;

		internal QueueService(PdfPage page, SynchronizationContext syncContext, IGraphicRendererFactory rendererFactory)
		{
			this.page = page;
			this.syncContext = syncContext;
			this.renderer = new PdfPageRenderer(page);
			if (rendererFactory != null)
			{
				// Without a factory, the page renderer keeps its default graphic renderer.
				this.renderer.GraphicRenderer = rendererFactory.CreateRenderer();
			}
		}

		internal void ConvertPage(object state)
		{
			if (!cancelled)
			{
				try
				{
					PdfRendererSettings pdfRendererSettings = new PdfRendererSettings();
					pdfRendererSettings.IsViewerContext = true;
					renderList = renderer.ConvertPageToRenderList(pdfRendererSettings);
				}
				catch (Exception)
				{
				}
			}
			// This post runs whether or not conversion happened, with this object as state, so the
			// callback can read RenderList and IsCancelled.
			syncContext.Post(completed, this);
		}

		internal void Cancel()
		{
			cancelled = true;
			renderer.StopPageToRenderListConversion();
		}
	}
}
