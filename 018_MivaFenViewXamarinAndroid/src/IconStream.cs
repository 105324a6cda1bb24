/*
 * Converts one PdfPage into a render list off the UI thread. BuildNetwork runs the conversion
 * unless AllocateBuilder has already set the cancel flag. In both cases it then posts firstCancel
 * with itself through the stored SynchronizationContext. AttachSolution stays null if the
 * conversion was skipped or threw.
 */
using System;
using System.Threading;
using Android.OS;
using MivaFen.Rendering;

namespace MivaFen.View.Xamarin.Android
{
	internal class IconStream
	{
		internal IconStream(PdfPage page, SynchronizationContext syncContext, MivaFen.Rendering.Core.IGraphicRendererFactory rendererFactory)
		{
			this.page = page;
			this.syncContext = syncContext;
			this.renderer = new PdfPageRenderer(page);

			if (rendererFactory != null)
			{
				this.renderer.GraphicRenderer = rendererFactory.CreateRenderer();
			}
		}

		internal PdfPage CheckPartition
		{
			get { return page; }
		}

		internal bool EditDrive
		{
			get { return cancelled; }
		}

		internal PdfRenderList AttachSolution
		{
			get { return renderList; }
		}

		internal void BuildNetwork(object state)
		{
			if (!cancelled)
			{
				try
				{
					PdfRendererSettings settings = new PdfRendererSettings();
					settings.IsViewerContext = true;
					renderList = renderer.ConvertPageToRenderList(settings);
				}
				catch (Exception)
				{
				}
			}

			syncContext.Post(firstCancel, this);
		}

		/// <summary>
		/// Can be called from another thread. The volatile flag stops a conversion that has not yet
		/// started, and the renderer's stop method is called for one that is already running.
		/// </summary>
		internal void AllocateBuilder()
		{
			cancelled = true;
			renderer.StopPageToRenderListConversion();
		}

		private PdfPage page;
		private SynchronizationContext syncContext;
		private PdfPageRenderer renderer;
		private volatile bool cancelled;
		private PdfRenderList renderList;
		internal SendOrPostCallback firstCancel;
	}
}
