/*
 * Splits one page render across tileCount workers. UncheckConnection moves the bounds to the
 * origin and divides them into one clip box per tile. It gives each tile its own PdfTileRenderer
 * with a cloned graphic renderer and starts an AspectResolver worker with its own completion
 * event. Later calls fan out: CloseTextFile passes each node to every worker, DeployDirectory and
 * CheckSelection reach each worker's renderer, and EnableWindow gathers the errors the workers
 * recorded. Those four methods need UncheckConnection to run first, because it creates
 * tileWorkers.
 */
namespace MivaFen.Render.Win {
internal class NetworkService : MivaFen.Rendering.PdfTileRenderer {
	private int pageIndex;
	private int tileCount;
	private AspectResolver[] tileWorkers;
	private System.Threading.ManualResetEventSlim[] completionEvents;

	internal NetworkService(int pageIndex
					, int tileCount
					, MivaFen.Rendering.Core.IGraphicRenderer renderer
					, System.Threading.ManualResetEventSlim[] completionEvents)
		: base ( 0, tileCount ) {
		this.pageIndex = pageIndex;
		this.tileCount = tileCount;
		graphicRenderer = renderer;
		this.completionEvents = completionEvents;
	}

	internal override void UncheckConnection(MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface surface
		, MivaFen.Rendering.Core.BoundingBox bounds,
		MivaFen.Rendering.Core.BoundingBox clipBounds
		, MivaFen.Graphics.PdfStandardRectangle pageRectangle
		, MivaFen.Rendering.PdfRendererSettings settings,
		int rotation,
		double zoom) {
		// Without a renderer from the constructor, a ToolbarLoader sized for the tile count is
		// created and serves as the prototype that every tile clones.
		if ( graphicRenderer == null ) {
			graphicRenderer = new ToolbarLoader(tileCount, settings);
		}

		// Rebases the box to zero: X1 100 and X2 300 become X1 0 and X2 200, so X2 and Y2 then
		// hold width and height. The subtraction must come before X1 and Y1 are zeroed.
		bounds.X2 = bounds.X2 - bounds.X1;
		bounds.Y2 = bounds.Y2 - bounds.Y1;

		bounds.X1 = 0;
		bounds.Y1 = 0;

		surface.Bounds = bounds;

		// Each tile gets the full bounds plus its own piece as its clip box; with one tile, the
		// whole box is the clip box.
		var boundingBoxes = tileCount > 1 ? bounds.Split(tileCount) : new[]{bounds};

		tileWorkers = new AspectResolver[tileCount];

		for ( int itemIndex = 0; itemIndex < tileCount; itemIndex++ ) {
			var tileRenderer = new MivaFen.Rendering.PdfTileRenderer(itemIndex, tileCount, settings.EnableRenderingCache);
			tileRenderer.GraphicRenderer = graphicRenderer.Clone ( );
			tileRenderer.UncheckConnection(surface, bounds, boundingBoxes[itemIndex],
				pageRectangle, settings, rotation, zoom);
			// Slot itemIndex + 1 is filled, so the caller's array needs tileCount + 1 entries;
			// slot 0 is not touched here.
			completionEvents[itemIndex + 1] = new System.Threading.ManualResetEventSlim ( false );
			tileWorkers[itemIndex] = new AspectResolver(tileRenderer,
				pageIndex,
				settings
				, completionEvents[itemIndex + 1]
			);
			tileWorkers[itemIndex].CloseTextFile = AssemblyResolver.DeleteControl(29882) + itemIndex.ToString();
			// Each worker is started inside the loop, before the next tile is prepared.
			tileWorkers[itemIndex].UncheckConnection();
		}
	}

	internal override void DeployDirectory() {
		for ( int itemIndex = 0; itemIndex < tileCount; itemIndex++ ) {
			tileWorkers[itemIndex].Allocate.DeployDirectory();
		}
	}

	internal void CheckSelection() {
		for ( int itemIndex = 0; itemIndex < tileCount; itemIndex++ ) {
			tileWorkers[itemIndex].Allocate.GraphicRenderer.PostProcessRenderingSurface ( );
		}
	}

	internal override void CloseTextFile(MivaFen.Rendering.Core.PdfRenderNode node,
		MivaFen.Rendering.PdfRendererSettings settings) {
		for ( int itemIndex = 0; itemIndex < tileCount; itemIndex++ ) {
			// The cast requires every node to be a VectorLayout. The same node reaches all
			// tileCount workers, which fits VectorLayout's shared count: the node returns to its
			// pool only on the last release.
			tileWorkers[itemIndex].DeployDirectory((VectorLayout)node);
		}
	}

	internal System.Collections.Generic.List<MivaFen.Rendering.PdfRenderingError> EnableWindow() {
		var errorList = new System.Collections.Generic.List<MivaFen.Rendering.PdfRenderingError>();

		// Only non-null errors are kept, so an empty list means that no worker recorded an error.
		for ( int taskIndex = 0; taskIndex < tileWorkers.Length; taskIndex++ ) {
			if ( tileWorkers[taskIndex].EnableEmulator != null ) {
				errorList.Add(tileWorkers[taskIndex].EnableEmulator);
			}
		}

		return errorList;
	}
}
}
