/*
 * Renders one tile's pixels on a thread-pool thread and reports back through a
 * SynchronizationContext. ReduceWindow, the work-item body, renders the render list passed as
 * state into the context's pixel array, swallowing any exception, and always posts userDataCache
 * with itself as state, so that callback must be set before queueing. BatchBuildContext marks the
 * item cancelled and stops a running renderer. The completion handler reads childCategory to
 * decide whether to keep the result.
 */
using System.Collections.Generic;
using System.Threading;
using System.Drawing.Imaging;
using MivaFen;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Graphics;

namespace MivaFen.View.Win
{
	internal class XmlFileToken
	{
		private Dictionary<object, object> properties;
		private Dictionary<object, object> resources;
		private PdfTileRenderer tileRenderer;
		private double scale;
		internal volatile bool childCategory;
		private SynchronizationContext syncContext;
		private ConnectionContext context;
		internal SendOrPostCallback userDataCache;
		private IGraphicRenderer graphicRenderer;
		private PdfRenderList renderList;
		private PdfRendererSettings settings;

		internal XmlFileToken(ConnectionContext context, double resolution, SynchronizationContext syncContext, Dictionary<object, object> resources)
		{
			// Scale is the resolution over 100 and is used for both axes; resolution 150 gives
			// 1.5.
			this.scale = resolution / 100;
			this.context = context;
			this.syncContext = syncContext;
			this.resources = resources;
			this.properties = new Dictionary<object, object>();
			settings = new PdfRendererSettings();
		}

		internal ConnectionContext ProcessTreeNode
		{
			get
			{
				return context;
			}
			set
			{
				context = value;
			}
		}

		internal IGraphicRenderer ExitAssembly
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

		internal PdfRenderList DeleteQueue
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

		internal PdfRendererSettings ProcessIcon
		{
			get
			{
				return settings;
			}
			set
			{
				settings = value;
			}
		}

		internal void BatchBuildContext()
		{
			// The flag is set before stopping the renderer, so a render cut short is still seen as
			// cancelled.
			childCategory = true;

			// tileRenderer stays null until ReduceWindow starts; before that, only the flag is
			// set.
			if (tileRenderer != null)
			{
				tileRenderer.CancelRendering();
			}
		}

		internal void ReduceWindow(object state)
		{
			PdfRenderList rendererList = (PdfRenderList) state;
			TeltanexConverter buffer = context.childCancel;

			tileRenderer = new PdfTileRenderer(0, 1);
			tileRenderer.GraphicRenderer = graphicRenderer;
			try
			{
				settings.BackgroundColor = -1;

				// The bounding box runs from (valuesID[0], valuesID[1]) to those values plus width
				// valuesID[2] and height valuesID[3]. The output area is the tile's pixel
				// rectangle, logAvailable minus activePropStore wide and categoryID minus
				// currentOptions high, which matches the buffer DialogTable allocated.
				tileRenderer.RenderTile(context.childCancel.BatchBuildDeployment, context.ListMethod,
					new MivaFen.Rendering.Core.BoundingBox(buffer.valuesID[0],
					                                          buffer.valuesID[1], buffer.valuesID[0] + buffer.valuesID[2],
					                                          buffer.valuesID[1] + buffer.valuesID[3]),
					buffer.idCollection,
					buffer.lockID,
					buffer.activePropStore, buffer.currentOptions, buffer.logAvailable - buffer.activePropStore, buffer.categoryID - buffer.currentOptions,
					scale, scale,
					rendererList, settings);

			}
			catch
			{
			}

			syncContext.Post(userDataCache, this);
		}

		/// <summary>
		/// Renders the stored renderList property on the calling thread and ignores the state
		/// argument.
		/// </summary>
		internal void CheckSolution(object state)
		{
			ReduceWindow(renderList);

		}
	}
}
