/*
 * Runs one background tile render of a page image into the integer bitmap held by a
 * TeltanexSerializer, then posts a completion callback to a SynchronizationContext. AddinSettings
 * creates an instance, attaches nextSyncObject and queues TestWindow on the thread pool with a
 * render list. ExtractToolbox may be called from another thread to flag cancellation and stop the
 * tile renderer. The completion handler reads that flag to decide whether the finished image is
 * kept.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Effects;
using MivaFen.Rendering.Core.Services;
using MivaFen.Rendering;

namespace MivaFen.View.Xamarin.Mac
{
	class ActivityOptions
	{
		private Dictionary<object, object> synthesizedPropertyData;
		private Dictionary<object, object> properties;
		private PdfTileRenderer tileRenderer;
		private double scale;
		/// <summary>
		/// Volatile because ExtractToolbox sets it on one thread while the completion handler reads
		/// it on another.
		/// </summary>
		internal volatile bool DisplayHelper;
		private SynchronizationContext synchronizationContext;
		private TeltanexSerializer page;
		/// <summary>
		/// Posted once when TestWindow finishes, with this instance as the state argument.
		/// </summary>
		internal SendOrPostCallback nextSyncObject;
		private IGraphicRenderer graphicRenderer;
		private PdfRenderList renderList;
		private PdfRendererSettings pdfRenderSettings;

		internal ActivityOptions(TeltanexSerializer page, double proResionIndex, SynchronizationContext synchronizationContext, Dictionary<object, object> properties)
		{
			// The index is a percentage: 150 gives a scale of 1.5, used for both axes in
			// RenderTile.
			this.scale = proResionIndex / 100;
			this.page = page;
			this.synchronizationContext = synchronizationContext;
			this.properties = properties;
			this.synthesizedPropertyData = new Dictionary<object, object>();
			this.pdfRenderSettings = new PdfRendererSettings();
		}

		internal TeltanexSerializer ResolveActivator
		{
			get
			{
				return page;
			}
			set
			{
				page = value;
			}
		}

		internal IGraphicRenderer SplitMemory
		{
			get
			{
				return graphicRenderer;
			}
			set
			{
				graphicRenderer = value;
			}
		}

		internal PdfRenderList DeleteTemplate
		{
			get
			{
				return renderList;
			}
			set
			{
				renderList = value;
			}
		}

		internal PdfRendererSettings GenerateProcess
		{
			get
			{
				return pdfRenderSettings;
			}
			set
			{
				pdfRenderSettings = value;
			}
		}

		/// <summary>
		/// Before TestWindow has started, tileRenderer is null, so only the flag is set.
		/// </summary>
		internal void ExtractToolbox()
		{
			this.DisplayHelper = true;
			if (tileRenderer != null)
			{
				tileRenderer.CancelRendering();
			}
		}

		/// <summary>
		/// Builds the bounding box from pathHandle as x, y, width, height, so it runs from (x, y)
		/// to (x + width, y + height). The pixel size is urlHeader - cancelLength by wrapperCount -
		/// currentLine, which matches the bitmap that AddinSettings.ToggleFile allocates.
		/// Exceptions from rendering are swallowed, so completion is posted even after a failure or
		/// a cancellation.
		/// </summary>
		internal void TestWindow(object state)
		{
			PdfRenderList renderList = (PdfRenderList)state;

			AssemblyFactory renderer = page.FindNetwork;
			DateTime renderingStart = DateTime.Now;
			tileRenderer = new PdfTileRenderer(0, 1);
			tileRenderer.GraphicRenderer = graphicRenderer;
			try
			{

				// The unchecked cast is needed because 0xFFFFFFFF is out of int range; the result
				// is -1, with all bits set.
				pdfRenderSettings.BackgroundColor = unchecked((int)0xFFFFFFFF);
				tileRenderer.RenderTile(page.FindNetwork.ViewBookmark, page.ToggleFile, new BoundingBox(renderer.pathHandle[0], renderer.pathHandle[1], renderer.pathHandle[0] + renderer.pathHandle[2], renderer.pathHandle[1] + renderer.pathHandle[3]), renderer.versionID, renderer.uriDisposed, renderer.cancelLength, renderer.currentLine, renderer.urlHeader - renderer.cancelLength, renderer.wrapperCount - renderer.currentLine, scale, scale, renderList, pdfRenderSettings);
			}
			catch
			{
			}
			TimeSpan renderingTime = DateTime.Now.Subtract(renderingStart);
			// Post queues the callback on the context's thread and returns without waiting for it.
			synchronizationContext.Post(nextSyncObject, this);
		}

		/// <summary>
		/// Renders with the list stored in DeleteTemplate; the state argument is ignored.
		/// </summary>
		internal void ViewBookmark(object state)
		{
			TestWindow(renderList);
		}
	}
}
