using System;
using System.Threading;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace MivaFen.View.Xamarin.Android
{

	/// <summary>
	/// Invokes worker task.
	/// </summary>
	internal class RenderListInvoker
	{

        /// <summary>
        /// Constructs RenderListInvoker object with provided page, synchronization context and graphic renderer factory.
        /// </summary>
        /// <param name="page"></param>
        /// <param name="synchronizationContext"></param>
        /// <param name="rendererFactory"></param>
		internal RenderListInvoker(PdfPage page, SynchronizationContext synchronizationContext, IGraphicRendererFactory rendererFactory)
		{
            // The page renderer is created once per invoker, so Cancel can stop the same
            // conversion that Run started.
            this.page = page;
			this.synchronizationContext = synchronizationContext;
			this.pageRenderer = new PdfPageRenderer(page);
			if (rendererFactory != null)
			{
				this.pageRenderer.GraphicRenderer = rendererFactory.CreateRenderer();
			}
		}

        /// <summary>
        /// Returns <see cref="PdfPage"/> object.
        /// </summary>
		internal PdfPage Page
		{
			get
			{
				return page;
			}
		}

        /// <summary>
        /// Returns true if operation is cancelled.
        /// </summary>
		internal bool IsCancelled
		{
			get
			{
				return cancelled;
			}
		}

        /// <summary>
        /// Returns <see cref="PdfRenderList"/> for current invoker.
        /// </summary>
		internal PdfRenderList RenderList
		{
			get
			{
				return renderList;
			}
		}

        /// <summary>
        /// Invokes worker task.
        /// </summary>
        /// <param name="threadContext"></param>
        internal void Run(object threadContext)
		{
			// A cancelled invoker skips conversion but still posts the callback, so the owner
			// always hears back exactly once; RenderList stays null in that case.
			if (!cancelled)
			{
				try
				{
					PdfRendererSettings pdfRendererSettings = new PdfRendererSettings();
					pdfRendererSettings.IsViewerContext = true;
					// Any conversion failure is swallowed and leaves RenderList null, which the
					// callback must treat like a cancellation.
					renderList = pageRenderer.ConvertPageToRenderList(pdfRendererSettings);
				}
				catch (Exception)
				{
				}
			}
			// Post runs the callback on the captured context's thread, so results are consumed off
			// the worker thread.
			synchronizationContext.Post(callback, this);
		}

        /// <summary>
        /// Cancels worker task.
        /// </summary>
        internal void Cancel()
		{
			// The flag is set first so a Run that has not started yet skips conversion even if the
			// stop request arrives too early to take effect.
			cancelled = true;
			pageRenderer.StopPageToRenderListConversion();
		}

		/// <summary>
		/// Specifies parent page.
		/// </summary>
		private PdfPage page;

		/// <summary>
		/// Specifies synchronization context of the calling thread.
		/// </summary>
		private SynchronizationContext synchronizationContext;

		/// <summary>
		/// Specifies page renderer.
		/// </summary>
		private PdfPageRenderer pageRenderer;

		/// <summary>
		/// Specifies cancelled.
		/// </summary>
		private volatile bool cancelled;

		/// <summary>
		/// Specifies render list.
		/// </summary>
		private PdfRenderList renderList;

		/// <summary>
		/// Specifies callback.
		/// </summary>
		internal SendOrPostCallback callback;
	}
}
