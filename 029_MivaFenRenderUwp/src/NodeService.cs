/*
 * Splits the rendering of one page across `number` tile renderers, each with its own
 * AspectDictionary and completion event. PrintProject moves the outer box to the origin, splits it
 * into tiles, and gives each tile its own PdfTileRenderer with a cloned graphic renderer. It then
 * starts that tile's context. EnableConfig passes a node to every context, SelectImage and
 * UnregisterMenu forward to each context's renderer, and AttachDeployment gathers the errors.
 */
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;
using System.Collections.Generic;
using System.Threading;
using System;
using MivaFen.Canvas;
using MivaFen.Graphics;
using MivaFen.Resources.ColorSpaces;
using MivaFen.Imaging;
using System.Collections.Concurrent;
using MivaFen.Resources.ColorSpaces.Nd;

namespace MivaFen.Render.Uwp
{
 class NodeService : PdfTileRenderer
	{
		private int session;
		private int number;
		private AspectDictionary[] dataContexts;
		private ManualResetEventSlim[] children;

		internal NodeService(int session, int total, IGraphicRenderer renderer, ManualResetEventSlim[] children) : base(0, total)
		{
			this.session = session;
			this.number = total;
			this.graphicRenderer = renderer;
			this.children = children;
		}

		internal override void PrintProject(PdfRenderingSurface surface, BoundingBox outer, BoundingBox inner, PdfStandardRectangle clipping, PdfRendererSettings config, int expirationTime, double startTime)
		{
			if (this.graphicRenderer == null)
			{
				// With no renderer given, one is created from the tile count and the settings.
				this.graphicRenderer = new DirectoryEventArgs(this.number, config);
			}

			// Shifts the box to the origin; for example, (100, 50, 300, 250) becomes (0, 0, 200,
			// 200).
			outer.X2 = outer.X2 - outer.X1;
			outer.Y2 = outer.Y2 - outer.Y1;
			outer.X1 = 0;
			outer.Y1 = 0;
			surface.Bounds = outer;

			// With a single renderer, the whole box is its one tile.
			BoundingBox[] tiles = (this.number > 1) ? outer.Split(number) : new BoundingBox[] { outer };

			this.dataContexts = new AspectDictionary[this.number];

			for (int t = 0; t < this.number; ++t)
			{
				PdfTileRenderer renderer = new PdfTileRenderer(t, this.number, config.EnableRenderingCache);
				renderer.GraphicRenderer = this.graphicRenderer.Clone();
				renderer.PrintProject(surface, outer, tiles[t], clipping, config, expirationTime, startTime);
				// Tile t uses slot t + 1, so children needs at least number + 1 entries; slot 0 is
				// not set here.
				this.children[t + 1] = new ManualResetEventSlim(false);
				dataContexts[t] = new AspectDictionary(renderer, this.session, config, this.children[t + 1]);
				dataContexts[t].PrintProject = "Renderer " + t;
				dataContexts[t].SelectImage();
			}
		}

		internal override void SelectImage()
		{
			for (int t = 0; t < this.number; ++t)
			{
				this.dataContexts[t].AddEmulator.SelectImage();
			}
		}

		internal void UnregisterMenu()
		{
			for (int t = 0; t < this.number; ++t)
			{
				this.dataContexts[t].AddEmulator.GraphicRenderer.PostProcessRenderingSurface();
			}
		}

		internal override void EnableConfig(PdfRenderNode node, PdfRendererSettings config)
		{
			int i = 0;
			for (; i < this.number; ++i)
			{
				// The node must be a MenuList, or the cast throws InvalidCastException; the same
				// node is handed to every context.
				this.dataContexts[i].EnableConfig((MenuList)node);
			}
		}

		internal List<PdfRenderingError> AttachDeployment()
		{
			List<PdfRenderingError> errors = new List<PdfRenderingError>();

			// Returns an empty list when no context recorded an error.
			for (int i = 0; i < this.dataContexts.Length; ++i)
			{
				if (this.dataContexts[i].ToggleControl != null)
				{
					errors.Add(this.dataContexts[i].ToggleControl);
				}
			}

			return errors;
		}
	}
}
