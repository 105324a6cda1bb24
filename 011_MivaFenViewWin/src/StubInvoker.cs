/*
 * Converts one PdfPage into a PdfRenderList off the UI thread. ReduceProcess takes an object
 * state, matching WaitCallback. When it finishes, it posts itself to the captured
 * SynchronizationContext through parentCancel. UncheckFunction sets a volatile cancel flag and
 * stops a conversion in progress. If cancellation comes first, conversion is skipped, but the
 * callback is still posted. A conversion that throws leaves the render list null.
 */
using System;
using System.Threading;

using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace MivaFen.View.Win
{
	#region - class StubInvoker -

	internal class StubInvoker
	{
		internal StubInvoker(PdfPage page, SynchronizationContext context, IGraphicRendererFactory rendererFactory)
		{
			this.page = page;
			this.syncContext = context;
			this.renderer = new PdfPageRenderer(page);

			if (rendererFactory != null)
				this.renderer.GraphicRenderer = rendererFactory.CreateRenderer();
		}

		internal PdfPage DetachProcess
		{
			get { return page; }
		}


		internal bool ViewImage
		{
			get { return cancelled; }
		}


		internal PdfRenderList CleanActivator
		{
			get { return renderList; }
		}


		internal void ReduceProcess(object state)
		{
			var startTime = DateTime.Now;

			// The flag is volatile because UncheckFunction sets it from another thread.
			if (!cancelled)
			{
				try
				{
					var settings = new PdfRendererSettings();
					settings.IsViewerContext = true;

					this.renderList = renderer.ConvertPageToRenderList();
				}
				catch (Exception)
				{
				}
			}

			var duration = DateTime.Now.Subtract(startTime);

			// Posted whether the conversion succeeded, failed or was skipped, so the receiver must
			// check ViewImage and CleanActivator.
			this.syncContext.Post(parentCancel, this);
		}


		/// <summary>
		/// Sets the flag before stopping the renderer, so a conversion that has not started yet is
		/// skipped.
		/// </summary>
		internal void UncheckFunction()
		{
			this.cancelled = true;

			renderer.StopPageToRenderListConversion();
		}

		internal SendOrPostCallback parentCancel;

		private PdfPage page;

		private SynchronizationContext syncContext;

		private PdfPageRenderer renderer;

		private volatile bool cancelled;

		private PdfRenderList renderList;
	}

	#endregion
}
