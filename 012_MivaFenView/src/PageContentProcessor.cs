#region Using directives

using System;
using MivaFen;
using MivaFen.Rendering;

using System.Threading;
using MivaFen.Rendering.Core;
using CoreGraphics;
#endregion

namespace MivaFen.View {
#region PageContentProcessor class
	/// <summary>
	/// Helper class for the processing of each page of 
	/// document.
	/// </summary>
	internal class PageContentProcessor {
		#region Member variables
		/// <summary>
		/// Refernece to the page object that content 
		/// need to be processed.
		/// </summary>
		PdfPage page;

		/// <summary>
		/// Represents UI synchronization context.
		/// </summary>
		SynchronizationContext uiSyncCtx;

		/// <summary>
		/// Page renderer to process the content of the page.
		/// </summary>
		PdfPageRenderer pageRenderer;

		/// <summary>
		/// Indicates whether the content processing has been stopped.
		/// </summary>
		volatile bool stopped;

		/// <summary>
		/// Render list produced by the page renderer when processing the content of page.
		/// </summary>
		PdfRenderList renderList;
		#endregion

		#region Events

		/// <summary>
		/// Event raised when content processing for page is completed.
		/// </summary>
		internal SendOrPostCallback PageCompleted; 
	
		#endregion

		#region Constructors

		/// <summary>
		/// Initializes a new instance of the 
		/// <see cref="PageContentProcessor"/> class
		/// with specified PdfPage.
		/// </summary>
		/// <param name="page">The pdf page.</param>
		/// <param name="uiSyncCtx">The synchronization context (UI thread).</param>
		/// <param name="graphicRendererFactory">The graphic renderer factory.</param>
		internal PageContentProcessor(PdfPage page, SynchronizationContext uiSyncCtx, IGraphicRendererFactory graphicRendererFactory) {
			this.page = page;
			this.uiSyncCtx = uiSyncCtx;

			this.pageRenderer = new PdfPageRenderer(page);
			// Without a factory the page renderer keeps whatever graphic renderer it creates by
			// default.
			if (graphicRendererFactory != null)
				this.pageRenderer.GraphicRenderer = graphicRendererFactory.CreateRenderer();
		}
		#endregion

		#region Properties

		/// <summary>
		/// Gets a pdf page that is being processed.
		/// </summary>
		/// <value>The page.</value>
		internal PdfPage Page {
			get {
				return page;
			}
		}
		
		/// <summary>
		/// Gets a value indicating whether this <see cref="PageContentProcessor"/> is Stopped.
		/// </summary>
		/// <value><c>true</c> if stopped; otherwise, <c>false</c>.</value>
		internal bool Stopped {
			get {
				return stopped;
			}
		}
				
		/// <summary>
		/// Gets the render list.
		/// </summary>
		/// <value>The render list.</value>
		internal PdfRenderList RenderList {
			get {
				return renderList;
			}
		}
		#endregion

		#region Methods

		/// <summary>
		/// Processes the page content.
		/// This method will be executed in thread pool.
		/// </summary>
		/// <param name="context">The context state of the operation.</param>
		internal void ProcessPageContent(object context) {
			// A processor stopped before the thread pool runs it skips conversion and leaves the
			// render list null, but it still posts completion.
			if (!this.stopped) {
				try {
					var rs = new PdfRendererSettings();
					rs.IsViewerContext = true;
					// Any failure, including one caused by stopping mid-conversion, is swallowed,
					// so the render list stays null and completion is still reported.
					this.renderList = this.pageRenderer.ConvertPageToRenderList(rs);
				} catch(Exception) { }
			}

			// This runs whether or not the conversion succeeded, so the handler sees each
			// processor exactly once and must check Stopped and a null RenderList.
			this.uiSyncCtx.Post(PageCompleted, this);
		}

		/// <summary>
		/// Stops this content processor execution.
		/// </summary>
		internal void Stop() {
			// Set the flag first so a call that has not started yet skips conversion; the renderer
			// call interrupts one already running.
			this.stopped = true;
			this.pageRenderer.StopPageToRenderListConversion();
		}
		#endregion
	}
	#endregion
}
