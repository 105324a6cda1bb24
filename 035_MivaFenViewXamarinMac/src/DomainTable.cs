/*
 * Renders one tile on a thread-pool thread. HideResource draws a render list into the tile image's
 * pixel buffer at the stored scale, then posts namesID with this task to the captured
 * synchronization context. JoinImage sets the cancel flag and stops a render already in progress.
 * TemplateList's completion handler reads that flag to decide whether to keep the result.
 */
using AppKit;
using CoreGraphics;
using Foundation;
using ObjCRuntime;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Threading;
using MivaFen;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace MivaFen.View.Xamarin.Mac
{
	internal class DomainTable
	{
		private Dictionary<object, object> localResources;

		private Dictionary<object, object> sharedResources;

		private PdfTileRenderer tileRenderer;

		private double scale;

		/// <summary>
		/// Cancel flag; volatile because it is set from another thread while the render runs on a
		/// worker.
		/// </summary>
		internal volatile bool captionInstance;

		private SynchronizationContext syncContext;

		private AspectType image;

		internal SendOrPostCallback namesID;

		private IGraphicRenderer graphicRenderer;

		private PdfRenderList renderList;

		private PdfRendererSettings settings;

		internal AspectType SortMethod
		{
			get
			{
				return this.image;
			}
			set
			{
				this.image = value;
			}
		}

		internal IGraphicRenderer CleanReference
		{
			get
			{
				return this.graphicRenderer;
			}
			set
			{
				this.graphicRenderer = value;
			}
		}

		internal PdfRenderList JoinNode
		{
			get
			{
				return this.renderList;
			}
			set
			{
				this.renderList = value;
			}
		}

		internal PdfRendererSettings ConnectOutline
		{
			get
			{
				return this.settings;
			}
			set
			{
				this.settings = value;
			}
		}

		internal DomainTable(AspectType image, double dpiZoom, SynchronizationContext syncContext, Dictionary<object, object> sharedResources)
		{
			// TemplateList passes zoom × dpi / 72, so a zoom of 100 at 144 dpi gives 200 and a
			// scale of 2.
			this.scale = dpiZoom / 100;
			this.image = image;
			this.syncContext = syncContext;
			this.sharedResources = sharedResources;
			this.localResources = new Dictionary<object, object>();
			this.settings = new PdfRendererSettings();
		}

		internal void HideResource(object state)
		{
			PdfRenderList pdfRenderList = (PdfRenderList)state;
			StoreDesigner tile = this.image.rootVersion;
			// A new renderer is made for each run, so JoinImage cancels the one actually working;
			// before this point JoinImage only sets the flag.
			this.tileRenderer = new PdfTileRenderer(0, 1)
			{
				GraphicRenderer = this.graphicRenderer
			};
			try
			{
				this.settings.BackgroundColor = -1;
				// Bounds come from idID as x, y, width, height and are turned into corner
				// coordinates. The output size is the tile's full width and height, matching the
				// pixel buffer TemplateList allocates.
				this.tileRenderer.RenderTile(this.image.rootVersion.HideResource, this.image.HideEmulator, new MivaFen.Rendering.Core.BoundingBox(tile.idID[0], tile.idID[1], tile.idID[0] + tile.idID[2], tile.idID[1] + tile.idID[3]), tile.currentLog, tile.firstCancel, tile.captionHandle, tile.nodeDisposed, tile.parentTimer - tile.captionHandle, tile.activeLog - tile.nodeDisposed, this.scale, this.scale, pdfRenderList, this.settings);
			}
			catch
			{
			}
			// Reached even after an exception, so the completion handler runs for every queued
			// task.
			this.syncContext.Post(this.namesID, this);
		}

		internal void JoinImage()
		{
			this.captionInstance = true;
			if (this.tileRenderer != null)
			{
				this.tileRenderer.CancelRendering();
			}
		}

		/// <summary>
		/// Runs the render with the list stored in JoinNode and ignores the state argument.
		/// </summary>
		internal void UncheckActivator(object state)
		{
			this.HideResource(this.renderList);
		}
	}
}
