/*
 * Builds a page's render list off the calling thread and reports back through a synchronization
 * context. Convert takes an object state so it can serve as a thread callback; it runs the
 * renderer unless Cancel came first, then posts ConversionCompleted with this converter as state,
 * so the handler can read RenderList and IsCancelled on the context's thread.
 */
using System;
using System.Threading;

using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace MivaFen.View.Win
{
	/// <summary>
	/// Class convert PdfPage to PdfRenderList in another thread with ability to stop convert.
	/// </summary>
	internal class PageRenderListConverter
	{
		private PdfPage page;  
		private SynchronizationContext synchronizationContext;
		private PdfPageRenderer pageRenderer;
		/// <summary>
		/// Volatile because Cancel may set it from a different thread than the one running Convert.
		/// </summary>
		private volatile bool isCancelled;
		private PdfRenderList renderList;

		internal SendOrPostCallback ConversionCompleted;

		internal PageRenderListConverter(PdfPage page, SynchronizationContext synchronizationContext, IGraphicRendererFactory graphicRendererFactory)
		{
			this.page = page;
			this.synchronizationContext = synchronizationContext;
			this.pageRenderer = new PdfPageRenderer(page);
			if (graphicRendererFactory != null)
			{
				this.pageRenderer.GraphicRenderer = graphicRendererFactory.CreateRenderer();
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
				return isCancelled;
			}
		}

		internal PdfRenderList RenderList
		{
			get
			{
				return renderList;
			}
		}

		internal void Convert(object state)
		{
			if (!isCancelled)
			{
				try 
				{
					renderList = pageRenderer.ConvertPageToRenderList();
				}
				catch (Exception) { }
			}
			// Posted even when cancelled or when conversion threw, so the handler runs in every
			// case and must check RenderList for null.
			synchronizationContext.Post(ConversionCompleted, this);
		}

		internal void Cancel()
		{
			isCancelled = true;
			pageRenderer.StopPageToRenderListConversion();
		}
	}
}
