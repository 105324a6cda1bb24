/*
 * Renders one tile image on a worker thread. OpenDisk takes a render list as its state and draws
 * into the tile's pixel buffer with a PdfTileRenderer. It then posts valuesList with itself to the
 * captured context, whether rendering succeeded or not. ViewTreeNode sets the dataList flag, which
 * the completion handler reads to discard the result, and stops a renderer that is already
 * running.
 */
using System.Collections.Generic;
using System.Threading;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace MivaFen.View.Xamarin.Mac
{
	internal class FormStream
	{
		private Dictionary<object, object> localState;
		private Dictionary<object, object> sharedState;
		private PdfTileRenderer tileRenderer;

		private double scale;

		internal volatile bool dataList;

		private SynchronizationContext syncContext;
		private PageDictionary tileImage;
		internal SendOrPostCallback valuesList;
		private IGraphicRenderer graphicRenderer;
		private PdfRenderList cachedRenderList;
		private PdfRendererSettings rendererSettings;
		internal FormStream(PageDictionary tileImage, double scale, SynchronizationContext syncContext, Dictionary<object, object> sharedState)
		{
			// Kept as a factor: an argument of 150 renders at 1.5.
			this.scale = scale / 100d;
			this.tileImage = tileImage;
			this.syncContext = syncContext;
			this.sharedState = sharedState;

			localState = new Dictionary<object, object>();

			rendererSettings = new PdfRendererSettings();
		}
		internal PageDictionary BatchBuildTemplate
		{
			get
			{
				return tileImage;
			}
			set
			{
				tileImage = value;
			}
		}
		internal IGraphicRenderer SelectComponent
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
		internal PdfRenderList ExitDomain
		{
			get
			{
				return cachedRenderList;
			}
			set
			{
				cachedRenderList = value;
			}
		}
		internal PdfRendererSettings PublishBookmark
		{
			get
			{
				return rendererSettings;
			}
			set
			{
				rendererSettings = value;
			}
		}
		internal void ViewTreeNode()
		{
			dataList = true;
			// If OpenDisk has not yet created the renderer, only the flag is set. The render still
			// runs, and its result is dropped once dataList is read.
			if (tileRenderer != null)
			{
				tileRenderer.CancelRendering();
			}
		}
		internal void OpenDisk(object state)
		{
			PdfRenderList renderList = (PdfRenderList)state;
			QueueHelper tileRender = tileImage.messageToken;

			tileRenderer = new PdfTileRenderer(0, 1);
			tileRenderer.GraphicRenderer = graphicRenderer;

			try
			{
				rendererSettings.BackgroundColor = -1;
				// The bounding box is built from activeFilter read as x, y, width and height: {10,
				// 20, 100, 50} becomes (10, 20, 110, 70).
				tileRenderer.RenderTile(tileImage.messageToken.DisableNetwork, tileImage.UncheckPartition, new BoundingBox(tileRender.activeFilter[0], tileRender.activeFilter[1], tileRender.activeFilter[0] + tileRender.activeFilter[2], tileRender.activeFilter[1] + tileRender.activeFilter[3]), tileRender.reasonCache, tileRender.windowCollection, tileRender.childSession, tileRender.categoryEnabled, tileRender.colorEnabled - tileRender.childSession, tileRender.childData - tileRender.categoryEnabled, scale, scale, renderList, this.rendererSettings);
			}
			catch { }

			// Rendering exceptions are swallowed above, so this post still happens.
			syncContext.Post(valuesList, this);
		}
		internal void DisableNetwork(object state)
		{
			// Repeats the render with the render list stored in ExitDomain.
			OpenDisk(cachedRenderList);
		}
	}
}
