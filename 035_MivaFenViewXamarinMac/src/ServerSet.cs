using System;
using System.Threading;
using MivaFen.Rendering.Core;

namespace MivaFen.View.Xamarin.Mac
{
	/// <summary>
	/// For internal use:
	/// Represents render worker object,
	/// </summary>
	internal class ServerSet
	{
		/// <summary>
		/// Page to render.
		/// </summary>
		private PdfPage page;

		/// <summary>
		/// Synchronization context taken from UI thread from which rendering is started.
		/// </summary>
		private SynchronizationContext syncContext;

		/// <summary>
		/// Page renderer
		/// </summary>
		private MivaFen.Rendering.PdfPageRenderer renderer;

		/// <summary>
		/// Cancel render operation
		/// </summary>
		private volatile bool cancel = false;
		
		/// <summary>
		/// Generated render list
		/// </summary>
		private MivaFen.Rendering.PdfRenderList renderList;

		/// <summary>
		/// Operation completion callback
		/// </summary>
		internal SendOrPostCallback workCompletionCallback;
		
		internal ServerSet(PdfPage page, SynchronizationContext syncContext, IGraphicRendererFactory graphicRendererFactory)
		{
			this.page = page;
			this.syncContext = syncContext;

			renderer = new MivaFen.Rendering.PdfPageRenderer(page);

			if(graphicRendererFactory != null) renderer.GraphicRenderer = graphicRendererFactory.CreateRenderer();
		}
	
		/// <summary>
		/// Get page which should be rendered
		/// </summary>
		internal PdfPage Page
		{ get { return page; } }
		
		/// <summary>
		/// Get flag indicating whether operation was cancelled
		/// </summary>
		internal bool Cancelled
		{ get { return cancel; } }
		
		/// <summary>
		/// Get generated render list
		/// </summary>
		internal MivaFen.Rendering.PdfRenderList RenderList
		{ get { return renderList; } }

		/// <summary>
		/// Actual rendering
		/// </summary>
		/// <param name="state"></param>
		internal void WorkFunction(object state)
		{
			// The completion callback is posted whether or not rendering ran, was cancelled or
			// threw, so the handler runs exactly once per WorkFunction call.
			DateTime startTime = DateTime.Now;

			// cancel is volatile, so a StopRendering call from the UI thread before this point is
			// seen here and the page is not converted at all.
			if (!cancel)
			{
				try
				{
					//Set viewer context to make some renders optimizations for control specifics
					MivaFen.Rendering.PdfRendererSettings settings = new MivaFen.Rendering.PdfRendererSettings();
					settings.IsViewerContext = true;
					
					// An exception leaves renderList as it was (null on a first run); the
					// completion handler must handle a null RenderList.
					renderList = renderer.ConvertPageToRenderList();
				}
				catch (Exception) { }
			}

			TimeSpan timeSpan = DateTime.Now.Subtract(startTime);
			// Post runs workCompletionCallback on the thread owning syncContext, so it must be set
			// before the work item is queued.
			syncContext.Post(workCompletionCallback, this);
		}

		/// <summary>
		/// Stop rendering
		/// </summary>
		internal void StopRendering()
		{
			// The flag is set before the conversion is stopped so that a WorkFunction not yet past
			// its check skips the conversion entirely.
			this.cancel = true;
			renderer.StopPageToRenderListConversion();
		}
	}
}
