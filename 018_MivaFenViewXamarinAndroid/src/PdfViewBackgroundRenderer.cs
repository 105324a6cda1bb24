using System;
using System.Threading;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace MivaFen.View.Xamarin.Android
{
	/// <summary>
	/// Provides background thread for performing time-consuming page rendering initialization task.
	/// Each PdfViewBackgroundRenderer instance performs only one task and can not be reused.
	/// </summary>
	internal class PdfViewBackgroundRenderer
	{
		/// <summary>
		/// Initializes a new instance of the PdfViewBackgroundRenderer class. 
		/// </summary>
		/// <param name="page">PdfPage for which to perform initialization task.</param>
		/// <param name="completeCallbackContext">SynchronizationContext to use for task completion code execution.</param>
		/// <param name="graphicRendererFactory">Represents the Graphic Renderer Factory delegate, which is called to create graphic renderer.</param>
		internal PdfViewBackgroundRenderer(PdfPage page, SynchronizationContext completeCallbackContext, IGraphicRendererFactory graphicRendererFactory)
		{
			// The page is kept so the completion callback can tell which page this task belongs
			// to.
			this.page = page;			
			this.completeCallbackContext = completeCallbackContext;
			// The renderer is created here on the calling thread; only the conversion itself runs
			// in the background.
			this.pageRenderer = new PdfPageRenderer(page);

			if (graphicRendererFactory != null)
			{
				this.pageRenderer.GraphicRenderer = graphicRendererFactory.CreateRenderer();
			}
		}

		/// <summary>
		/// Gets the page, for which this PdfViewBackgroundRenderer is used.
		/// </summary>
		internal PdfPage Page
		{
			get
			{
				return this.page;
			}
		}

		/// <summary>
		/// Gets a value indicating whether this PdfViewBackgroundRenderer was canceled.
		/// </summary>
		internal bool IsCanceled
		{
			get
			{
				return this.isCanceled;
			}
		}

		/// <summary>
		/// Gets the page render list. This value is availabe only in the completion callback.
		/// </summary>
		internal PdfRenderList PageRenderList
		{
			get
			{
				return this.pageRenderList;
			}
		}

		internal SendOrPostCallback CompleteCallback;

		/// <summary>
		/// Performs rendering initialization task. This methods must be executed outside UI thread.
		/// </summary>
		internal void Run(object state)
		{
			// A task canceled before it starts skips the conversion but still posts completion, so
			// the owner always gets its callback.
			if (!this.isCanceled)
			{
				try
				{
					// Any conversion failure is swallowed and leaves PageRenderList null; callers
					// must treat null as "nothing to draw".
					this.pageRenderList = this.pageRenderer.ConvertPageToRenderList();
				}
				catch (Exception)
				{
				}
			}

			// Completion is posted to the captured context, so the callback runs there rather than
			// on the worker thread.
			this.completeCallbackContext.Post(this.CompleteCallback, this);
		}

		/// <summary>
		/// Cancels the task. Subsequent calls to the completion callback will have IsCanceled property set to true.
		/// </summary>
		internal void Cancel()
		{
			// The flag is set before stopping conversion so a Run that has not yet started sees it
			// and skips the work.
			this.isCanceled = true;
			this.pageRenderer.StopPageToRenderListConversion();
		}

		private PdfPage page;
		private SynchronizationContext completeCallbackContext;
		private PdfPageRenderer pageRenderer;
		/// <summary>
		/// Volatile because Cancel and Run execute on different threads.
		/// </summary>
		private volatile bool isCanceled;
		private PdfRenderList pageRenderList;
	}
}
