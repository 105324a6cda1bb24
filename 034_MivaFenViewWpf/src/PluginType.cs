/*
 * Renders one PDF page into a render list off the UI thread and reports back through a captured
 * SynchronizationContext. ChangeWindow is the work item: unless canceled, it builds the list, then
 * posts propStoreInstance with this object, so the caller must set that callback before queuing
 * the work. DeleteAssembly sets the cancel flag and asks the renderer to stop converting.
 */
using System;
using System.Threading;

using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace MivaFen.View.Wpf
{
	class PluginType
	{
		PdfPage pdfPage;

		SynchronizationContext callback;

		PdfPageRenderer renderer;

		volatile bool isCanceled;

		PdfRenderList renderList;

		internal SendOrPostCallback propStoreInstance;

		internal PluginType(PdfPage pdfPage, SynchronizationContext callback, IGraphicRendererFactory factory)
		{
			this.pdfPage = pdfPage;

			this.callback = callback;

			renderer = new PdfPageRenderer(pdfPage);

			if (factory != null)
			{
				renderer.GraphicRenderer = factory.CreateRenderer();
			}
		}

		internal PdfPage ConnectNode
		{
			get
			{
				return pdfPage;
			}
		}

		internal bool ShowAspect
		{
			get
			{
				return isCanceled;
			}
		}

		internal PdfRenderList DetachAssembly
		{
			get
			{
				return renderList;
			}
		}

		internal void ChangeWindow(object state)
		{
			if (!isCanceled)
			{
				try
				{
					PdfRendererSettings settings = new PdfRendererSettings();
					settings.IsViewerContext = true;

					renderList = renderer.ConvertPageToRenderList();
				}
				catch (Exception)
				{
				}
			}

			// Posted even after cancellation or a failed conversion, so the receiver must check
			// ShowAspect and allow DetachAssembly to be null.
			callback.Post(propStoreInstance, this);
		}

		internal void DeleteAssembly()
		{
			isCanceled = true;

			renderer.StopPageToRenderListConversion();
		}
	}
}
