using System;
using System.Threading;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace MivaFen.View.Xamarin.Mac
{
	internal class StreamScope
	{
		private PdfPage _pdfPage;
		private SynchronizationContext _synchronizationContext;
		private PdfPageRenderer _pdfRenderer;
		private volatile bool _cancelRenderToList;
		private PdfRenderList _renderList;
		internal SendOrPostCallback PostCallback;
		internal StreamScope(PdfPage page, SynchronizationContext synchronizationContext, IGraphicRendererFactory graphicRendererFactory)
		{
			_pdfPage = page;
			_synchronizationContext = synchronizationContext;
			_pdfRenderer = new PdfPageRenderer(page);
			if (graphicRendererFactory != null)
			{
				_pdfRenderer.GraphicRenderer = graphicRendererFactory.CreateRenderer();
			}
		}

		internal PdfPage PdfPage
		{
			get { return _pdfPage; }
		}

		internal bool CancelRenderToList
		{
			get { return _cancelRenderToList; }
		}

		internal PdfRenderList RenderList
		{
			get { return _renderList; }
		}

		internal void ConvertToRenderList(object state)
		{
#if DIAGNOSE_PERFORMANCE
			DateTime time = DateTime.Now;
#endif
			if (!_cancelRenderToList)
			{
				try
				{
					PdfRendererSettings settings = new PdfRendererSettings();
					settings.IsViewerContext = true;
					_renderList = _pdfRenderer.ConvertPageToRenderList();
				}
				catch (Exception)
				{
				}
			}
#if DIAGNOSE_PERFORMANCE
			System.Diagnostics.Debug.WriteLine(DateTime.Now.Subtract(time).ToString());
#endif
			_synchronizationContext.Post(PostCallback, this);
		}

		internal void CancelRendering()
		{
			_cancelRenderToList = true;
			_pdfRenderer.StopPageToRenderListConversion();
		}
	}
}
