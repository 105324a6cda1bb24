/*
 * Base for objects that receive drawing operations. It owns the head and tail of a linked list of
 * PdfRenderNode objects and declares one virtual hook per operation. Every hook here has an empty
 * body, so an instance of this class accepts each call and records nothing; a subclass overrides
 * the hooks it needs and appends nodes at the tail. The constructor creates the head with a None
 * command and a default matrix, and the tail starts equal to it. The list is therefore never
 * empty, and appending needs no null check.
 */
using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Xamarin.Mac
{
	internal class SolutionFactory
	{
		/// <summary>
		/// Head of the list; it stays put as nodes are appended and is where a reader starts
		/// walking.
		/// </summary>
		protected PdfRenderNode nextPath; 
    /// <summary>
    /// Tail of the list; each append sets its Next and then moves here to the new node.
    /// </summary>
    protected PdfRenderNode childManager;

    internal SolutionFactory()
    {
      nextPath = new PdfRenderNode(PdfRenderCommand.None);
      nextPath.CTM = new PdfMatrix();

      childManager = nextPath; 
    }

    /// <summary>
    /// Setting the head leaves SearchOutline unchanged, so later appends still go after the old
    /// tail, not after the new head's chain.
    /// </summary>
    internal PdfRenderNode OpenOutline
    {
      get
      {
        return nextPath;
      }
      set
      {
        nextPath = value; 
      }
    }

    /// <summary>
    /// Read-only: the tail changes only through appends made in subclasses.
    /// </summary>
    internal PdfRenderNode SearchOutline
    {
      get
      {
        return childManager;
      }
    }

		/// <summary>
		/// In EmulatorStream this is the save-state hook and InsertNetwork the matching restore
		/// hook; the base records neither.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal virtual void ToggleBuilder (PdfRenderingGraphicsState state) { }

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal virtual void InsertNetwork (PdfRenderingGraphicsState state) { }

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal virtual void SearchDeployment (PdfRenderingGraphicsState state) { }

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal virtual void ClonePackage (ExtensibleGraphicPath path, PdfRenderingGraphicsState state, bool setFlag) { }

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal virtual void DisconnectPartition (ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, bool setFlag) { }

		/// <summary>
		/// SelectBookmark, OrderSymbol, PrintForm and AllocateVector have no override in
		/// EmulatorStream, so calls to them on that class still add no node.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal virtual void SelectBookmark (ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, bool setFlag) { }

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal virtual void DisposeMenuItem (ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, bool recordDepth) { }

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal virtual void ProcessBookmark (ExtensibleGraphicPath path, PdfRenderingGraphicsState state) { }

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal virtual void OrderSymbol () { }

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal virtual void PublishIcon (GraphicShading shading, PdfRenderingGraphicsState state, bool setFlag, bool stroke) { }

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal virtual void InsertResource (GraphicImage image, PdfRenderingGraphicsState state) { }

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal virtual void SplitVector (GraphicImage image, PdfRenderingGraphicsState state) { }

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal virtual void OrderBuilder (GraphicPattern pattern, PdfRenderingGraphicsState state) { }

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal virtual void OrderServer (GraphicPattern pattern) { }

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal virtual void ResolveConnection (ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfMatrix matrix, bool stroke) { }

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal virtual void UpdatePath (double[] bounds, PdfRenderingGraphicsState state) { }

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal virtual void ChangeDrive (PdfRenderingGraphicsState state) { }

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal virtual void ResolveMenu (PdfRenderingGraphicsState state) { }

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal virtual void PrintForm (double[] rect, PdfRenderingGraphicsState state) { }

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal virtual void AllocateVector (PdfRenderingGraphicsState state) { }

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal virtual void ChangeMenu (double[] bounds, double[] values, PdfRenderingGraphicsState state, PdfTransparencyGroup group) { }

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal virtual void GeneratePlugin (PdfRenderingGraphicsState state, PdfTransparencyGroup group) { }

		/// <summary>
		/// EmulatorStream overrides this to append the ParseComplete end marker.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal virtual void AllocateConfig () { }
	}
}
