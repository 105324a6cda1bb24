/*
 * Converts one PDF page into a render list and reports back through a captured
 * SynchronizationContext. UnregisterView does the conversion and then posts nodeCollection with
 * this object as state. The receiver reads UncheckPartition for the result and DeleteView to learn
 * whether ConnectRegistry cancelled the job first.
 */
using System;
using System.Threading;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace MivaFen.View.Xamarin.Mac
{
	internal class BitmapDictionary
	{
		private PdfPage page;
		private SynchronizationContext syncContext;
		private PdfPageRenderer pageRenderer;
		private volatile bool cancelled;
		private PdfRenderList renderList;
		internal SendOrPostCallback nodeCollection;

		internal BitmapDictionary(PdfPage page, SynchronizationContext syncContext, IGraphicRendererFactory rendererFactory)
		{
			this.page = page;
			this.syncContext = syncContext;
			this.pageRenderer = new PdfPageRenderer(page);

			if (rendererFactory != null)
			{
				this.pageRenderer.GraphicRenderer = rendererFactory.CreateRenderer();
			}
		}
		internal PdfPage ShowDisk
		{
			get
			{
				return page;
			}
		}
		internal bool DeleteView
		{
			get
			{
				return cancelled;
			}
		}
		internal PdfRenderList UncheckPartition
		{
			get
			{
				return renderList;
			}
		}
		internal void UnregisterView(object state)
		{
			if (!cancelled)
			{
				try
				{
					PdfRendererSettings settings = new PdfRendererSettings();
					settings.IsViewerContext = true;

					renderList = pageRenderer.ConvertPageToRenderList();
				}
				catch (Exception) { }
			}

			// The post happens even when the job was cancelled or the conversion threw, so the
			// callback always runs. In that case renderList keeps its earlier value, which is null
			// on a first call.
			syncContext.Post(nodeCollection, this);
		}
		internal void ConnectRegistry()
		{
			cancelled = true;

			pageRenderer.StopPageToRenderListConversion();
		}
	}
}
