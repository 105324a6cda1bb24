/*
 * Turns one page into a render list and hands the result back by posting PageCompleted to the
 * supplied synchronization context, with this processor as the state argument so the handler can
 * read RenderList and Stopped. Stop sets a volatile flag and asks the renderer to abort its
 * conversion, so a conversion not yet started is skipped.
 */
namespace MivaFen.View
{
	using System;
	using System.Threading;

	using MivaFen.Rendering;
	using MivaFen.Rendering.Core;

	#region <<---<<  PageContentProcessor  >>--->>

	/// <exclude />
	internal class PageContentProcessor
	{
		private PdfPage page;
		private SynchronizationContext uiSyncCtx;
		private PdfPageRenderer pageRenderer;
		private volatile bool stopped;
		private PdfRenderList renderList;
		internal SendOrPostCallback PageCompleted;

		internal PageContentProcessor(PdfPage page, SynchronizationContext uiSyncCtx, IGraphicRendererFactory graphicRendererFactory)
		{
			this.page = page;
			this.uiSyncCtx = uiSyncCtx;
			this.pageRenderer = new PdfPageRenderer(page);
			if (graphicRendererFactory != null) this.pageRenderer.GraphicRenderer = graphicRendererFactory.CreateRenderer();
		}

		#region <<---<<  Properties  >>--->>

		internal PdfPage Page
		{
			get { return this.page; }
		}

		internal bool Stopped
		{
			get { return this.stopped; }
		}

		internal PdfRenderList RenderList
		{
			get { return this.renderList; }
		}

		#endregion

		internal void ProcessPageContent(object context)
		{
			DateTime sTime = DateTime.Now;
			if (!this.stopped)
			{
				try
				{
					PdfRendererSettings settings = new PdfRendererSettings();
					settings.IsViewerContext = true;
					renderList = pageRenderer.ConvertPageToRenderList(settings);
				}
				catch (Exception)
				{
				}
			}

			TimeSpan s = DateTime.Now.Subtract(sTime);
			// Posted even when stopped or after an exception, so RenderList may be null.
			uiSyncCtx.Post(this.PageCompleted, this);
		}

		internal void Stop()
		{
			this.stopped = true;
			pageRenderer.StopPageToRenderListConversion();
		}
	}

	#endregion
}
