/*
 * Splits rendering of one area across callCtx tile renderers, each wrapped in an AddinToken with
 * its own ManualResetEventSlim. PrintLine must run first because it creates the addin array.
 * UncheckDirectory, GenerateAction and InsertPlugin then forward the same call to every token in
 * order, and RemoveMethod gathers the tokens' errors.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Win
{
	internal class DatabaseType : PdfTileRenderer
	{
		private Int32 taskCount;
		private Int32 callCtx;
		private AddinToken[] addin;
		private ManualResetEventSlim[] handles;

		internal DatabaseType(Int32 taskCount, Int32 rowCount, IGraphicRenderer graphicRenderer, ManualResetEventSlim[] handles) : base(0, rowCount)
		{
			this.taskCount = taskCount;
			this.callCtx = rowCount;
			this.graphicRenderer = graphicRenderer;
			this.handles = handles;
		}

		internal override void PrintLine(PdfRenderingSurface renderingSurface, BoundingBox bounds, BoundingBox tileBounds, PdfStandardRectangle clipBounds, PdfRendererSettings renderingSettings, Int32 routine, Double lineInstance)
		{
			if (graphicRenderer == null)
			{
				// A missing renderer is replaced by a ConfigAttribute built from the row count and
				// the settings; each tile later gets its own Clone of it.
				graphicRenderer = new ConfigAttribute(callCtx, renderingSettings);
			}

			// Bounds are moved to the origin and keep their size: (10, 20, 110, 220) becomes (0,
			// 0, 100, 200).
			bounds.X2 = bounds.X2 - bounds.X1;
			bounds.Y2 = bounds.Y2 - bounds.Y1;
			bounds.X1 = 0;
			bounds.Y1 = 0;

			renderingSurface.Bounds = bounds;

			BoundingBox[] boundsCollection = callCtx > 1 ? bounds.Split(callCtx) : new BoundingBox[] { bounds };
			addin = new AddinToken[callCtx];

			for (Int32 t = 0; t < callCtx; t++)
			{
				PdfTileRenderer tileRenderer = new PdfTileRenderer(t, callCtx, renderingSettings.EnableRenderingCache);
				tileRenderer.GraphicRenderer = graphicRenderer.Clone();
				tileRenderer.PrintLine(renderingSurface, bounds, boundsCollection[t], clipBounds, renderingSettings, routine, lineInstance);
				// handles needs at least callCtx + 1 entries, because tile t uses slot t + 1 and
				// slot 0 is not touched here.
				handles[t + 1] = new ManualResetEventSlim(false);
				addin[t] = new AddinToken(tileRenderer, this.taskCount, renderingSettings, handles[t + 1]);
				addin[t].InsertPlugin = PageResolver.EnableEmulator(29882) + t.ToString();
				addin[t].PrintLine();
			}
		}

		internal override void UncheckDirectory()
		{
			for (Int32 t = 0; t < callCtx; t++)
			{
				addin[t].Register.UncheckDirectory();
			}
		}

		internal void GenerateAction()
		{
			for (Int32 t = 0; t < callCtx; t++)
			{
				addin[t].Register.GraphicRenderer.PostProcessRenderingSurface();
			}
		}

		internal override void InsertPlugin(PdfRenderNode item, PdfRendererSettings renderingSettings)
		{
			for (Int32 t = 0; t < callCtx; t++)
			{
				addin[t].UncheckDirectory((WindowSite)item);
			}
		}

		/// <summary>
		/// Returns an empty list when no token holds an error.
		/// </summary>
		internal List<PdfRenderingError> RemoveMethod()
		{
			List<PdfRenderingError> result = new List<PdfRenderingError>();

			for(Int32 i = 0; i < addin.Length; i++)
			{
				if (addin[i].CheckTemplate != null)
					result.Add(addin[i].CheckTemplate);
			}

			return result;
		}
	}
}
