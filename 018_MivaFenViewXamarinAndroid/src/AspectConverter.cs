/*
 * Converts one PDF page into a render list on a worker thread and hands the result back through a
 * synchronization context. The constructor prepares a page renderer, with a graphic renderer from
 * the factory when one is given. AttachControl, whose argument is unused thread-pool state, runs
 * the conversion unless cancelled and then posts callback with this instance, so the receiver
 * reads RenderList and Cancelled. ShowControl cancels from another thread. callback must be
 * assigned before AttachControl runs.
 */
using System;
using System.Threading;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace MivaFen.View.Xamarin.Android
{
	class AspectConverter
	{
		private PdfPage page;

		private SynchronizationContext context;

		private PdfPageRenderer renderer;

		/// <summary>
		/// Volatile because ShowControl sets it on one thread while AttachControl reads it on
		/// another.
		/// </summary>
		private volatile bool cancelled = false;

		private PdfRenderList renderList;

		internal SendOrPostCallback callback;

		internal AspectConverter(PdfPage page, SynchronizationContext context, IGraphicRendererFactory factory)
		{
			this.page = page;
			this.context = context;
			this.renderer = new PdfPageRenderer(page);

			if (factory != null)
			{
				this.renderer.GraphicRenderer = factory.CreateRenderer();
			}
		}

		internal PdfPage ConverterPage
		{
			get
			{
				return this.page;
			}
		}

		internal bool Cancelled
		{
			get
			{
				return this.cancelled;
			}
		}

		internal PdfRenderList RenderList
		{
			get
			{
				return this.renderList;
			}
		}

		internal void AttachControl(object state)
		{
			var start = DateTime.Now;

			if (!this.cancelled)
			{
				try
				{
					var rendererSettings = new PdfRendererSettings();

					rendererSettings.IsViewerContext = true;
					this.renderList = this.renderer.ConvertPageToRenderList(rendererSettings);
				}
				catch (Exception)
				{
				}
			}

			var convertTime = DateTime.Now - start;

			// Posts even after cancellation or a failed conversion, so the receiver must check
			// Cancelled and allow a null RenderList.
			this.context.Post(this.callback, this);
		}

		internal void ShowControl()
		{
			this.cancelled = true;

			this.renderer.StopPageToRenderListConversion();
		}
	}
}
