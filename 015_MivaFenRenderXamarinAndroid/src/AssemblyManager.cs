/*
 * Splits a page area into size tile clip boxes and gives each tile its own PdfTileRenderer,
 * wrapped in a StoreHelper with its own ManualResetEventSlim. LoadSelection must run first,
 * because it creates the tile renderers that every other method loops over. ProcessWindow sends
 * each render node to every tile. CopyConnection post-processes each tile's surface, and
 * OrderComponent gathers the tiles' errors. Tiles use resetEvents slots 1 to size; this class does
 * not fill slot 0.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.Android
{
	internal class AssemblyManager : PdfTileRenderer
	{
		private int itemsTransformed;
		private int size;
		private StoreHelper[] owningRenderers;
		private ManualResetEventSlim[] resetEvents;

		/// <summary>
		/// index becomes the tile count, so resetEvents needs at least index + 1 entries; count is
		/// handed to every StoreHelper.
		/// </summary>
		internal AssemblyManager (int count, int index, IGraphicRenderer baseRenderer, ManualResetEventSlim[] resetEvents)
			: base(0, index)
		{
			itemsTransformed = count;
			size = index;
			graphicRenderer = baseRenderer;
			this.resetEvents = resetEvents;
		}

		internal override void LoadSelection (PdfRenderingSurface rendBitmap, BoundingBox bounds, BoundingBox clipBounds, PdfStandardRectangle cropBounds, PdfRendererSettings settings, int repeatCount, double readerFactor)
		{
			// With no base renderer a ServerStack is built; each tile then gets its own Clone of
			// it.
			if (graphicRenderer == null) {
				graphicRenderer = new ServerStack (size, settings);
			}

			// Moves bounds to the origin while keeping its size: (10, 20, 110, 220) becomes (0, 0,
			// 100, 200).
			bounds.X2 = bounds.X2 - bounds.X1;
			bounds.Y2 = bounds.Y2 - bounds.Y1;
			bounds.X1 = 0;
			bounds.Y1 = 0;

			rendBitmap.Bounds = bounds;

			// A single tile renders the whole bounds without splitting.
			BoundingBox[] tileClipBounds = (size > 1) ? bounds.Split (size) : (new[] { bounds });

			owningRenderers = new StoreHelper[size];

			for (int i = 0; i < size; i++) {
				PdfTileRenderer tileRenderer = new PdfTileRenderer (i, size, settings.EnableRenderingCache);
				tileRenderer.GraphicRenderer = graphicRenderer.Clone ();
				tileRenderer.LoadSelection (rendBitmap, bounds, tileClipBounds [i], cropBounds, settings, repeatCount, readerFactor);

				// Each tile's event is created unset here, before its StoreHelper starts, so a
				// waiter blocks until that tile signals.
				resetEvents [i + 1] = new ManualResetEventSlim (false);
				owningRenderers [i] = new StoreHelper (tileRenderer, itemsTransformed, settings, resetEvents [i + 1]);
				owningRenderers [i].LoadSelection = String.Format ("PdfTileRenderer{0}", i);
				owningRenderers [i].UpdatePlugin ();
			}
		}

		internal override void UpdatePlugin ()
		{
			for (int i = 0; i < size; i++) {
				owningRenderers [i].CleanDatabase.UpdatePlugin ();
			}
		}

		internal void CopyConnection ()
		{
			for (int i = 0; i < size; i++) {
				owningRenderers [i].CleanDatabase.GraphicRenderer.PostProcessRenderingSurface ();
			}
		}

		internal override void ProcessWindow (PdfRenderNode renderNode, PdfRendererSettings settings)
		{
			for (int i = 0; i < size; i++) {
				// The same node goes to every tile; the cast needs a PaneDesigner, which
				// ControlLoader supplies.
				owningRenderers [i].ProcessWindow ((PaneDesigner)renderNode);
			}
		}

		internal List<PdfRenderingError> OrderComponent ()
		{
			List<PdfRenderingError> errors = new List<PdfRenderingError> ();

			for (int i = 0; i < owningRenderers.Length; i++) {
				// Only tiles that recorded an error add an entry, so an empty list means every
				// tile finished cleanly.
				if (owningRenderers [i].ReplaceWindow != null) {
					errors.Add (owningRenderers [i].ReplaceWindow);
				}
			}

			return (errors);
		}
	}
}
