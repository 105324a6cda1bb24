/*
 * Runs one tile render as a cancellable work item. CloseQueue executes on a pool thread, renders
 * the render list into the tile's pixel buffer, and posts the managerToken callback with itself as
 * state through the stored synchronization context.
 */
using System;
using System.Collections.Generic;
using MivaFen.Rendering;
using System.Threading;
using MivaFen.Rendering.Core;
using Android.Graphics;

namespace MivaFen.View.Xamarin.Android
{
	internal class DomainService
	{
		Dictionary<object, object> localResources;

		Dictionary<object, object> sharedResources;

		PdfTileRenderer tileRenderer;

		double scale;

		/// <summary>
		/// Cancel flag; volatile because CopyImage may set it on a thread other than the one that
		/// reads it.
		/// </summary>
		internal volatile bool lineID;

		SynchronizationContext syncContext;

		ServerHelper tile;

		internal SendOrPostCallback managerToken;

		IGraphicRenderer graphicRenderer;

		PdfRenderList renderList;

		PdfRendererSettings settings;

		internal DomainService(ServerHelper tile, double zoom, SynchronizationContext syncContext, Dictionary<object, object> resources)
		{
			// A zoom of 200 becomes a render scale of 2.0.
			this.scale = zoom / 100;

			this.tile = tile;

			this.syncContext = syncContext;

			this.sharedResources = resources;

			this.localResources = new Dictionary<object, object>();

			this.settings = new PdfRendererSettings();
		}

		internal ServerHelper FindControl
		{
			get { return tile; }
			set { tile = value; }
		}

		internal IGraphicRenderer DisableForm
		{
			get { return graphicRenderer; }
			set { graphicRenderer = value; }
		}

		internal PdfRenderList SortResource
		{
			get { return renderList; }
			set { renderList = value; }
		}

		internal PdfRendererSettings CloneTeltanex
		{
			get { return settings; }
			set { this.settings = value; }
		}

		/// <summary>
		/// Sets the flag and stops a renderer that has already started; before CloseQueue runs,
		/// only the flag is set.
		/// </summary>
		internal void CopyImage()
		{
			lineID = true;

			if (tileRenderer != null)
				tileRenderer.CancelRendering();
		}

		internal void CloseQueue(object state)
		{
			var renderList = (PdfRenderList)state;

			var serverStream = tile.keywordsInitialized;

			DateTime startTime = DateTime.Now;

			tileRenderer = new PdfTileRenderer(0, 1);

			tileRenderer.GraphicRenderer = graphicRenderer;

			try
			{
				settings.BackgroundColor = -1;

				// Fills the tile's pixel array over its rectangle, previousVariable − idLength by
				// activeGenerator − nextLock pixels, inside the area from currentData, at one
				// scale on both axes.
				tileRenderer.RenderTile(tile.keywordsInitialized.CheckStore, tile.UpdateStream, new BoundingBox(serverStream.currentData[0], serverStream.currentData[1], serverStream.currentData[0] + serverStream.currentData[2], serverStream.currentData[1] + serverStream.currentData[3]), serverStream.lastContainer, serverStream.optionsAvailable, serverStream.idLength, serverStream.nextLock, serverStream.previousVariable - serverStream.idLength, serverStream.activeGenerator - serverStream.nextLock, scale, scale, renderList, settings);
			}
			catch { }

			TimeSpan time = DateTime.Now.Subtract(startTime);

			// The post still happens after a render that failed, since exceptions are swallowed,
			// or was cancelled, so the handler always sees the job end.
			syncContext.Post(managerToken, this);
		}

		/// <summary>
		/// Reruns the job with the list held in SortResource; the state argument is not used.
		/// </summary>
		internal void CheckStore(object state)
		{
			CloseQueue(renderList);
		}
	}
}
