/*
 * Converts one PdfPage to a render list on a background thread and reports back through a
 * synchronization context. Task builds the list unless canceled, swallows any exception, and
 * always posts m_postCallback with this instance. The receiver reads Pri_renderList, which stays
 * null after a cancel or failure, and IsCancelled. Cancel sets the flag and asks the page renderer
 * to stop a conversion in progress.
 */
using System;
using System.Threading;

using MivaFen;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace MivaFen.View.Xamarin.Mac
{
	/// <summary>
	/// Performs background stuff.
	/// </summary>
	internal class WindowFactory
	{
		PdfPage m_pdfPage;
		SynchronizationContext m_context;
		PdfPageRenderer m_priPdfPageRenderer;

		volatile bool m_isCanceled;
		PdfRenderList m_pri_renderList;

		/// <summary>
		/// Must be assigned before Task runs, because Task posts it unconditionally.
		/// </summary>
		internal SendOrPostCallback m_postCallback;

		internal WindowFactory(PdfPage page, SynchronizationContext syncContext, IGraphicRendererFactory gdiPlusRendererFactory)
		{
			m_pdfPage = page;
			m_context = syncContext;
			m_priPdfPageRenderer = new PdfPageRenderer(page);
			// Without a factory no graphic renderer is assigned.
			if(gdiPlusRendererFactory != null)
				m_priPdfPageRenderer.GraphicRenderer = gdiPlusRendererFactory.CreateRenderer();
		}

		internal PdfPage Pdf_page
		{
			get
			{
				return m_pdfPage;
			}
		}

		internal bool IsCancelled
		{
			get
			{
				return m_isCanceled;
			}
		}

		internal PdfRenderList Pri_renderList
		{
			get
			{
				return m_pri_renderList;
			}
		}

		internal void Task(object state)
		{
			DateTime start = DateTime.Now;

			// A cancel that arrives before the task starts skips the conversion but still posts
			// the callback.
			if(m_isCanceled==false)
			{
				try
				{
					PdfRendererSettings settings = new PdfRendererSettings();
					settings.IsViewerContext = true;
					m_pri_renderList = m_priPdfPageRenderer.ConvertPageToRenderList();
				}
				catch(Exception)
				{}
			}		
		
			TimeSpan timePassed = DateTime.Now.Subtract(start);
			// Post is asynchronous, so the callback runs later on the context's thread.
			m_context.Post(m_postCallback, this);		
		}

		internal void Cancel()
		{
			m_isCanceled = true;
			m_priPdfPageRenderer.StopPageToRenderListConversion();
		}
	}
}
