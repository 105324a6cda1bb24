/*
 * Converts one page to a render list, then posts itself through the given synchronization context
 * to the parentManager callback. A renderer is built for the page and uses the factory's graphic
 * renderer when a factory is given. DisconnectCommand sets a stop flag and halts conversion. The
 * callback is posted whether conversion ran, was skipped or failed, so the receiver reads
 * ConnectActivity and ProcessLine to tell these cases apart.
 */
using System;
using System.Threading;

using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace MivaFen.View.Xamarin.Mac
{
    internal class DomainManager
    {
		#region Fields
		private PdfPage page;
		private SynchronizationContext context;
		private PdfPageRenderer renderer;
		/// <summary>
		/// Volatile so that a stop set on one thread is seen by BuildActivity running on another.
		/// </summary>
		private volatile bool stopped;
		private PdfRenderList renderList;
		internal SendOrPostCallback parentManager;
		#endregion Fields

		#region Methods
		internal DomainManager(PdfPage page, SynchronizationContext context, IGraphicRendererFactory rendererFactory)
		{
			this.page = page;
			this.context = context;

			this.renderer = new PdfPageRenderer(page);

			if (rendererFactory != null)
				this.renderer.GraphicRenderer = rendererFactory.CreateRenderer();
		}

		internal PdfPage PrintServer
		{
			get
			{
				return page;
			}
		}

		internal bool ConnectActivity
		{
			get
			{
				return stopped;
			}
		}

		internal PdfRenderList ProcessLine
		{
			get
			{
				return renderList;
			}
		}

		internal void BuildActivity(object state)
		{
			if (!stopped)
			{
				try
				{
					new PdfRendererSettings() { IsViewerContext = true };

					// If this throws, renderList keeps its previous value, which is null if no
					// conversion has finished.
					renderList = renderer.ConvertPageToRenderList();
				}
				catch (Exception)
				{
					//Exception could be thrown due to the error in the PDF file or due to render list conversion terminated by disposing of the PDF document.
				}
			}

			// parentManager must be assigned before this runs; the manager itself is the posted
			// state.
			context.Post(parentManager, this);
		}

		internal void DisconnectCommand()
		{
			stopped = true;

			renderer.StopPageToRenderListConversion();
		}
		#endregion
	}
}
