using System.Threading;

using MivaFen;
using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

using CoreGraphics;
using CoreImage;

namespace MivaFen.View.Xamarin.Mac
{
	/// <summary>
	/// Class that performs page to PdfRenderList conversion on a separate thread.	
	/// </summary>
	internal class VectorFactory
	{
		PdfPage _pdfPage;
		SynchronizationContext _syncContext;
		PdfPageRenderer _renderer;
		PdfRenderList _renderList;
		volatile bool _isDisposed;
		internal SendOrPostCallback _convertingCompletedCallback;

		/// <summary>
		/// Returns page.
		/// </summary>
		internal PdfPage Page => _pdfPage;

		/// <summary>
		/// Determines if converter is disposed.
		/// </summary>
		internal bool IsDisposed => _isDisposed;

		/// <summary>
		/// Returns rendering command list.
		/// </summary>
		internal PdfRenderList RenderList => _renderList;

		/// <summary>
		/// Creates new instance of PageRenderListConverter class.
		/// </summary>
		internal VectorFactory(PdfPage page, SynchronizationContext syncContext, IGraphicRendererFactory rendererFactory)
		{
			_pdfPage = page;
			_syncContext = syncContext;
			_renderer = new PdfPageRenderer(page);
			if (rendererFactory != null) _renderer.GraphicRenderer = rendererFactory.CreateRenderer();
		}

		/// <summary>
		/// Resolves rendering command list for the page.
		/// </summary>
		/// <param name="state">State object.</param>
		internal void ProcessControl(object state)
		{
			var t1 = System.DateTime.Now;

			// A disposed converter skips conversion but still posts the completion callback, so
			// the owner is always notified and can release it.
			if (!this._isDisposed)
			{
				try
				{
					var renderSettings = new PdfRendererSettings();
					renderSettings.IsViewerContext = true;
					// Any exception during conversion is swallowed, so RenderList stays null and
					// the completion callback must handle a missing list.
					this._renderList = this._renderer.ConvertPageToRenderList();
				}
				catch (System.Exception)
				{

				}
			}

			var duration = System.DateTime.Now.Subtract(t1);

			// The callback runs on the captured context, normally the UI thread, and receives this
			// converter as its state. The callback field must be set before the work item is
			// queued, or the posted delegate is null.
			this._syncContext.Post(_convertingCompletedCallback, this);
		}

		/// <summary>
		/// Cancels render list conversion for the page.
		/// </summary>
		internal void Dispose()
		{
			// The flag is set before stopping the renderer so that a conversion that has not
			// started yet sees it and skips the work.
			this._isDisposed = true;
			this._renderer.StopPageToRenderListConversion();
		}
	}
}
