/*
 * Renders one PdfPage into a PdfRenderList on whatever thread calls SplitAspect. It then posts
 * outputCache to the stored SynchronizationContext with this instance as state, so the callback
 * can read the page, the render list and the cancelled flag. SaveOutline cancels by setting the
 * volatile flag and stopping the conversion.
 */
using System;
using System.Threading;
using MivaFen;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace MivaFen.View.Wpf
{
	internal class XmlFileManager
	{
		private PdfPage page;

		private SynchronizationContext syncContext;

		private PdfPageRenderer renderer;

		private volatile bool isCancelled;

		private PdfRenderList renderList;

		internal SendOrPostCallback outputCache;

		internal PdfPage HideStub
		{
			get
			{
				return this.page;
			}
		}

		internal bool IncreasePage
		{
			get
			{
				return this.isCancelled;
			}
		}

		internal PdfRenderList IncreasePackage
		{
			get
			{
				return this.renderList;
			}
		}

		internal XmlFileManager(PdfPage page, SynchronizationContext syncContext, IGraphicRendererFactory rendererFactory)
		{
			this.page = page;
			this.syncContext = syncContext;
			this.renderer = new PdfPageRenderer(page);
			if (rendererFactory != null)
			{
				this.renderer.GraphicRenderer = rendererFactory.CreateRenderer();
			}
		}

		internal void SplitAspect(object state)
		{
			if (!this.isCancelled)
			{
				try
				{
					this.renderList = this.renderer.ConvertPageToRenderList();
				}
				catch (System.Exception)
				{
				}
			}
			this.syncContext.Post(this.outputCache, this);
		}

		internal void SaveOutline()
		{
			this.isCancelled = true;
			this.renderer.StopPageToRenderListConversion();
		}
	}
}
