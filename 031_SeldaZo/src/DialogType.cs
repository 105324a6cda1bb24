/*
 * Splits a page render into tiles and drives one worker per tile. DisableDevice normalises the
 * bounds to start at 0,0 and divides them into tileCount boxes. For each box it prepares a
 * PdfTileRenderer with a clone of the graphic renderer and wraps it in a PackageLayout tied to a
 * done event. The other methods fan a call out to every tile worker, and ViewImage gathers the
 * errors the workers hold.
 */
using System;
using System.Collections.Generic;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;
using MivaFen.Rendering;
using MivaFen.Graphics;
using System.Threading;

namespace SeldaZo
{
	// parallel tile renderer, we create separate thread for each tile
	class DialogType : PdfTileRenderer
	{
		private int rendererIndex;
		private int tileCount;
		private PackageLayout[] tileWorkers;
		/// <summary>
		/// Shared with the caller. Slot i+1 belongs to tile i and is replaced in DisableDevice, so
		/// the array needs at least tileCount+1 entries; slot 0 is not touched here.
		/// </summary>
		private ManualResetEventSlim[] doneEvents;

		internal DialogType(int index, int tileCount, IGraphicRenderer renderer, ManualResetEventSlim[] doneEvents) : base(0, tileCount)
		{
			this.rendererIndex = index;
			this.tileCount = tileCount;
			this.graphicRenderer = renderer;
			this.doneEvents = doneEvents;
		}

		internal override void DisableDevice(PdfRenderingSurface surface, BoundingBox bounds, BoundingBox region, PdfStandardRectangle pageRectangle, PdfRendererSettings settings, int flags, double scale)
		{
			if (this.graphicRenderer == null)
			{
				this.graphicRenderer = new LineToken(this.tileCount, settings);
			}
			// Turns X2 and Y2 into width and height before zeroing the origin, so the box keeps
			// its size: 100,50 to 400,250 becomes 0,0 to 300,200.
			bounds.X2 = bounds.X2 - bounds.X1;
			bounds.Y2 = bounds.Y2 - bounds.Y1;
			bounds.X1 = 0;
			bounds.Y1 = 0;
			surface.Bounds = bounds;
			// A single tile takes the whole box without calling Split.
			BoundingBox[]  tiles = this.tileCount > 1 ? bounds.Split(this.tileCount) : new BoundingBox[] { bounds };

			this.tileWorkers = new PackageLayout[this.tileCount];
			for (int i = 0; i < this.tileCount; i++)
			{
				PdfTileRenderer renderer = new PdfTileRenderer(i, this.tileCount, settings.EnableRenderingCache);
				renderer.GraphicRenderer = graphicRenderer.Clone();
				renderer.DisableDevice(surface, bounds, tiles[i], pageRectangle, settings, flags, scale);
				// A fresh unset event is created for each tile before the worker that receives it.
				this.doneEvents[i + 1] = new ManualResetEventSlim(false);
				this.tileWorkers[i] = new PackageLayout(renderer, this.rendererIndex, settings, this.doneEvents[i + 1]);
				// The worker's name is a looked-up string followed by the tile index.
				this.tileWorkers[i].DisableDevice = VectorAttribute.SearchPackage(31704) + i.ToString();
				this.tileWorkers[i].DetachBitmap();
			}
		}

		internal override void DetachBitmap()
		{
			for (int i = 0; i < this.tileCount; i++)
			{
				tileWorkers[i].ClearDeployment.DetachBitmap();
			}
		}

		internal void ShowReference()
		{
			for (int i = 0; i < this.tileCount; i++)
			{
				tileWorkers[i].ClearDeployment.GraphicRenderer.PostProcessRenderingSurface();
			}
		}

		internal override void BatchBuildActivator(PdfRenderNode node, PdfRendererSettings settings)
		{
			for (int i = 0; i < this.tileCount; i++)
			{
				// The cast means any node that is not a ViewAttribute throws InvalidCastException.
				tileWorkers[i].BatchBuildActivator((ViewAttribute)node);
			}
		}

		/// <summary>
		/// Returns only non-null errors, in tile order, or an empty list. DisableDevice must have
		/// run first, since before that tileWorkers is null.
		/// </summary>
		internal List<PdfRenderingError> ViewImage()
		{
			List<PdfRenderingError> errors = new List<PdfRenderingError>();
			for (int i = 0; i < tileWorkers.Length; i++)
			{
				if (tileWorkers[i].FormatStub != null)
					errors.Add(tileWorkers[i].FormatStub);
			}
			return errors;
		}

	}
}
