/*
 * Converts one PDF page to a render list on a worker thread and reports back through a
 * SynchronizationContext. PublishAssembly is the work-item body: unless cancelled, it builds the
 * render list, swallowing any exception so the list stays null, and then always posts filterLength
 * with itself as state. For that reason filterLength must be set before queueing. EditConfig sets
 * the volatile cancel flag and asks the page renderer to stop.
 */
using System;
using System.Drawing.Imaging;
using MivaFen;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Graphics;
using System.Threading;

namespace MivaFen.View.Win
{
	internal class FormDesigner
	{
		private PdfPage page;
		private SynchronizationContext syncContext;
		private PdfPageRenderer pageRenderer;
		private volatile bool cancelled;
		private PdfRenderList renderList;
		internal SendOrPostCallback filterLength;
		internal FormDesigner(PdfPage page, SynchronizationContext syncContext, IGraphicRendererFactory rendererFactory)
		{
			this.page = page;
			this.syncContext = syncContext;
			this.pageRenderer = new PdfPageRenderer(page);
			if (rendererFactory != null)
			{
				this.pageRenderer.GraphicRenderer = rendererFactory.CreateRenderer();
			}
		}

		internal PdfPage AttachLine
		{
			get
			{
				return page;
			}
		}

		internal bool Join
		{
			get
			{
				return cancelled;
			}
		}

		internal PdfRenderList ListMethod
		{
			get
			{
				return renderList;
			}
		}

		internal void PublishAssembly(object state)
		{
			if (!cancelled)
			{
				try
				{
					PdfRendererSettings renderer_settings = new PdfRendererSettings();
					renderer_settings.IsViewerContext = true;
					renderList = pageRenderer.ConvertPageToRenderList();
				}
				catch (Exception)
				{
				}
			}

			// Posts even after cancellation or failure, so the callback must check Join and
			// ListMethod for a null list.
			syncContext.Post(filterLength, this);
		}

		internal void EditConfig()
		{
			// The flag is volatile so the worker thread sees it without a lock.
			cancelled = true;
			pageRenderer.StopPageToRenderListConversion();
		}
	}
}
