/*
 * Converts one PDF page into a render list off the calling thread. ListAssistant runs the
 * conversion and then posts lastFilter with this client to the stored synchronization context,
 * where the result is read from HideEmulator. UncheckView can stop the conversion from another
 * thread.
 */
using System;
using System.Threading;
using MivaFen;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace MivaFen.View.Xamarin.Mac
{
	internal class Client
	{
		private PdfPage page;

		private SynchronizationContext syncContext;

		private PdfPageRenderer renderer;

		/// <summary>
		/// Volatile because UncheckView sets it on one thread while ListAssistant reads it on
		/// another.
		/// </summary>
		private volatile bool cancelled;

		private PdfRenderList renderList;

		internal SendOrPostCallback lastFilter;

		internal PdfPage FreeForm
		{
			get
			{
				return this.page;
			}
		}

		internal bool TestDrive
		{
			get
			{
				return this.cancelled;
			}
		}

		internal PdfRenderList HideEmulator
		{
			get
			{
				return this.renderList;
			}
		}

		internal Client(PdfPage page, SynchronizationContext syncContext, IGraphicRendererFactory rendererFactory)
		{
			this.page = page;
			this.syncContext = syncContext;
			this.renderer = new PdfPageRenderer(page);
			if (rendererFactory != null)
			{
				this.renderer.GraphicRenderer = rendererFactory.CreateRenderer();
			}
		}

		internal void ListAssistant(object state)
		{
			if (!this.cancelled)
			{
				try
				{
					(new PdfRendererSettings()).IsViewerContext = true;
					this.renderList = this.renderer.ConvertPageToRenderList();
				}
				catch (Exception)
				{
				}
			}
			// Posted even when cancelled or when conversion throws, so the receiver hears back in
			// every case; HideEmulator stays null unless a conversion succeeded.
			this.syncContext.Post(this.lastFilter, this);
		}

		internal void UncheckView()
		{
			this.cancelled = true;
			this.renderer.StopPageToRenderListConversion();
		}
	}
}
