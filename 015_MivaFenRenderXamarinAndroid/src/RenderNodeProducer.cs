/*
 * Defines the base for objects that receive drawing commands one at a time while a page is parsed.
 * Each command arrives as a virtual method together with the graphics state it applies to. Every
 * hook here has an empty body, so a plain instance accepts all calls and records nothing.
 * Subclasses override the hooks they need and work on the node held in currentNode. The
 * constructor creates one starting node, and firstNode keeps pointing at it even when currentNode
 * is later replaced.
 */
using System.ComponentModel;
namespace MivaFen.Render.Xamarin.Android {
	internal class RenderNodeProducer {
		/// <summary>
		/// This is the node the next command is written into. Subclasses and the CurrentNode setter
		/// may swap in a different node.
		/// </summary>
		protected MivaFen.Rendering.Core.PdfRenderNode currentNode;
		/// <summary>
		/// This is the node made by the constructor. Nothing here reassigns it, so it survives any
		/// replacement of currentNode.
		/// </summary>
		protected MivaFen.Rendering.Core.PdfRenderNode firstNode;
		internal RenderNodeProducer ()
		{
			// The starting node is marked with the None command and gets its own PdfMatrix, so
			// overrides can call UpdateFrom on CTM without first creating a matrix.
			this.currentNode = new MivaFen.Rendering.Core.PdfRenderNode (MivaFen.Rendering.Core.PdfRenderCommand.None);
			this.currentNode.CTM = new MivaFen.Graphics.PdfMatrix ();
			this.firstNode = this.currentNode;
		}
		internal MivaFen.Rendering.Core.PdfRenderNode CurrentNode {
			get {
				return this.currentNode;
			}
			set {
				this.currentNode = value;
			}
		}
		/// <summary>
		/// This is read-only and exposes the starting node even after currentNode has moved on to
		/// another object.
		/// </summary>
		internal MivaFen.Rendering.Core.PdfRenderNode FirstNode {
			get {
				return this.firstNode;
			}
		}
		/// <summary>
		/// The attribute only hides these hooks from editor completion lists. It does not change
		/// who may call them; that is still governed by internal.
		/// </summary>
		[EditorBrowsableAttribute (EditorBrowsableState.Never)]
		internal virtual void SaveGraphicsState (MivaFen.Rendering.PdfRenderingGraphicsState state)
		{
		}
		[EditorBrowsableAttribute (EditorBrowsableState.Never)]
		internal virtual void RestoreGraphicsState (MivaFen.Rendering.PdfRenderingGraphicsState state)
		{
		}
		[EditorBrowsableAttribute (EditorBrowsableState.Never)]
		internal virtual void SetBlendMode (MivaFen.Rendering.PdfRenderingGraphicsState state)
		{
		}
		/// <summary>
		/// The base versions of the path, clip, shading, image, pattern, mask, group and completion
		/// hooks are all empty. An override must supply any recording, and the bool arguments have
		/// no effect in this class.
		/// </summary>
		[EditorBrowsableAttribute (EditorBrowsableState.Never)]
		internal virtual void StrokePath (MivaFen.Rendering.Core.ExtensibleGraphicPath path, MivaFen.Rendering.PdfRenderingGraphicsState state, bool flag)
		{
		}
		[EditorBrowsableAttribute (EditorBrowsableState.Never)]
		internal virtual void FillPath (MivaFen.Rendering.Core.ExtensibleGraphicPath path, MivaFen.Rendering.PdfRenderingGraphicsState state, MivaFen.Graphics.PdfFillMode fillMode, bool flag)
		{
		}
		[EditorBrowsableAttribute (EditorBrowsableState.Never)]
		internal virtual void FillStrokePath (MivaFen.Rendering.Core.ExtensibleGraphicPath path, MivaFen.Rendering.PdfRenderingGraphicsState state, MivaFen.Graphics.PdfFillMode fillMode, bool flag)
		{
		}
		[EditorBrowsableAttribute (EditorBrowsableState.Never)]
		internal virtual void ClipPath (MivaFen.Rendering.Core.ExtensibleGraphicPath path, MivaFen.Rendering.PdfRenderingGraphicsState state, MivaFen.Graphics.PdfFillMode fillMode, bool flag)
		{
		}
		[EditorBrowsableAttribute (EditorBrowsableState.Never)]
		internal virtual void ClipStrokePath (MivaFen.Rendering.Core.ExtensibleGraphicPath path, MivaFen.Rendering.PdfRenderingGraphicsState state)
		{
		}
		[EditorBrowsableAttribute (EditorBrowsableState.Never)]
		internal virtual void EndPath ()
		{
		}
		[EditorBrowsableAttribute (EditorBrowsableState.Never)]
		internal virtual void FillShading (MivaFen.Rendering.Core.GraphicShading shading, MivaFen.Rendering.PdfRenderingGraphicsState state, bool flag, bool stroking)
		{
		}
		[EditorBrowsableAttribute (EditorBrowsableState.Never)]
		internal virtual void FillImage (MivaFen.Rendering.Core.GraphicImage image, MivaFen.Rendering.PdfRenderingGraphicsState state)
		{
		}
		[EditorBrowsableAttribute (EditorBrowsableState.Never)]
		internal virtual void FillImageMask (MivaFen.Rendering.Core.GraphicImage image, MivaFen.Rendering.PdfRenderingGraphicsState state)
		{
		}
		[EditorBrowsableAttribute (EditorBrowsableState.Never)]
		internal virtual void BeginPatternTile (MivaFen.Rendering.Core.GraphicPattern pattern, MivaFen.Rendering.PdfRenderingGraphicsState state)
		{
		}
		[EditorBrowsableAttribute (EditorBrowsableState.Never)]
		internal virtual void EndPatternTile (MivaFen.Rendering.Core.GraphicPattern pattern)
		{
		}
		[EditorBrowsableAttribute (EditorBrowsableState.Never)]
		internal virtual void RenderPattern (MivaFen.Rendering.Core.ExtensibleGraphicPath path, MivaFen.Rendering.PdfRenderingGraphicsState state, MivaFen.Graphics.PdfMatrix matrix, bool stroking)
		{
		}
		[EditorBrowsableAttribute (EditorBrowsableState.Never)]
		internal virtual void BeginSoftMask (double[] bounds, MivaFen.Rendering.PdfRenderingGraphicsState state)
		{
		}
		[EditorBrowsableAttribute (EditorBrowsableState.Never)]
		internal virtual void EndSoftMask (MivaFen.Rendering.PdfRenderingGraphicsState state)
		{
		}
		[EditorBrowsableAttribute (EditorBrowsableState.Never)]
		internal virtual void SetSoftMask (MivaFen.Rendering.PdfRenderingGraphicsState state)
		{
		}
		[EditorBrowsableAttribute (EditorBrowsableState.Never)]
		internal virtual void BeginGroup (double[] bounds, MivaFen.Rendering.PdfRenderingGraphicsState state)
		{
		}
		[EditorBrowsableAttribute (EditorBrowsableState.Never)]
		internal virtual void EndGroup (MivaFen.Rendering.PdfRenderingGraphicsState state)
		{
		}
		[EditorBrowsableAttribute (EditorBrowsableState.Never)]
		internal virtual void BeginTransparencyGroup (double[] bounds, double[] transform, MivaFen.Rendering.PdfRenderingGraphicsState state, MivaFen.Graphics.PdfTransparencyGroup group)
		{
		}
		[EditorBrowsableAttribute (EditorBrowsableState.Never)]
		internal virtual void EndTransparencyGroup (MivaFen.Rendering.PdfRenderingGraphicsState state, MivaFen.Graphics.PdfTransparencyGroup group)
		{
		}
		/// <summary>
		/// This takes no arguments, so an override can only work from state it already holds, such
		/// as currentNode.
		/// </summary>
		[EditorBrowsableAttribute (EditorBrowsableState.Never)]
		internal virtual void ParseComplete ()
		{
		}
	}
}
