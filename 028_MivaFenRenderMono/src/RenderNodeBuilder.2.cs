/*
 * Holds the root and current node of a render-node tree and declares a no-op virtual callback for
 * each drawing event. The constructor makes one node with command None and a new PdfMatrix as its
 * CTM, and that node starts as both root and current. Calling any callback on this class changes
 * nothing, so every tree growth and node movement comes from subclasses that override the
 * callbacks. Subclasses can move currentNode freely, while the root stays the constructor's node
 * unless they reassign the protected field.
 */
using System;
using MivaFen.Graphics;
using MivaFen.Graphics.Text;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Mono
{
	class RenderNodeBuilder
	{
		/// <summary>
		/// Starts as the same object as rootNode; subclasses can reassign it directly or through
		/// the CurrentNode setter.
		/// </summary>
		protected PdfRenderNode currentNode;

		/// <summary>
		/// RootNode has no setter, so only subclass code can replace this after construction.
		/// </summary>
		protected PdfRenderNode rootNode;

		/// <summary>
		/// Only this first node gets a CTM here; nodes made elsewhere must set their own.
		/// </summary>
		internal RenderNodeBuilder()
		{
			this.currentNode = new PdfRenderNode(PdfRenderCommand.None);
			this.currentNode.CTM = new PdfMatrix();
			this.rootNode = this.currentNode;
		}

		/// <summary>
		/// The setter takes any value, null included, and leaves rootNode untouched.
		/// </summary>
		internal PdfRenderNode CurrentNode
		{ 
			set { currentNode = value; } get { return currentNode; } 
		}

		internal PdfRenderNode RootNode
		{
			get { return this.rootNode; }
		}

		/// <summary>
		/// Every callback from here down has an empty body, so a bare RenderNodeBuilder ignores all
		/// events; EditorBrowsable(Never) only hides them from code completion and does not block
		/// calls.
		/// </summary>
		[System.ComponentModel.EditorBrowsable( System.ComponentModel.EditorBrowsableState.Never )]
		internal virtual void SaveGraphicsState(MivaFen.Rendering.PdfRenderingGraphicsState state)
		{
		}

		/// <summary>
		/// The base keeps no stack, so a restore with no earlier save raises no error here.
		/// </summary>
		[System.ComponentModel.EditorBrowsable( System.ComponentModel.EditorBrowsableState.Never )]
		internal virtual void RestoreGraphicsState(MivaFen.Rendering.PdfRenderingGraphicsState state)
		{
		}

		[System.ComponentModel.EditorBrowsable( System.ComponentModel.EditorBrowsableState.Never )]
		internal virtual void ConcatenateMatrix(MivaFen.Rendering.PdfRenderingGraphicsState state)
		{
		}

		/// <summary>
		/// The closePath flag is handed to overrides untouched; the base discards it with the path
		/// and state.
		/// </summary>
		[System.ComponentModel.EditorBrowsable( System.ComponentModel.EditorBrowsableState.Never )]
		internal virtual void StrokePath(MivaFen.Rendering.Core.ExtensibleGraphicPath path, MivaFen.Rendering.PdfRenderingGraphicsState state, bool closePath)
		{
		}

		/// <summary>
		/// FillPath, FillStrokePath and ClipPath share the same four parameters, and the base
		/// discards all of them.
		/// </summary>
		[System.ComponentModel.EditorBrowsable( System.ComponentModel.EditorBrowsableState.Never )]
		internal virtual void FillPath(MivaFen.Rendering.Core.ExtensibleGraphicPath path, MivaFen.Rendering.PdfRenderingGraphicsState state, MivaFen.Graphics.PdfFillMode fillMode, bool closePath)
		{
		}

		[System.ComponentModel.EditorBrowsable( System.ComponentModel.EditorBrowsableState.Never )]
		internal virtual void FillStrokePath(MivaFen.Rendering.Core.ExtensibleGraphicPath path, MivaFen.Rendering.PdfRenderingGraphicsState state, MivaFen.Graphics.PdfFillMode fillMode, bool closePath)
		{
		}

		[System.ComponentModel.EditorBrowsable( System.ComponentModel.EditorBrowsableState.Never )]
		internal virtual void ClipPath(MivaFen.Rendering.Core.ExtensibleGraphicPath path, MivaFen.Rendering.PdfRenderingGraphicsState state, MivaFen.Graphics.PdfFillMode fillMode, bool closePath)
		{
		}

		[System.ComponentModel.EditorBrowsable( System.ComponentModel.EditorBrowsableState.Never )]
		internal virtual void ProcessPath(MivaFen.Rendering.Core.ExtensibleGraphicPath path, MivaFen.Rendering.PdfRenderingGraphicsState state)
		{
		} 

		/// <summary>
		/// Takes no arguments, so an override must rely on state kept from earlier callbacks.
		/// </summary>
		[System.ComponentModel.EditorBrowsable( System.ComponentModel.EditorBrowsableState.Never )]
		internal virtual void EndPath()
		{
		} 

		/// <summary>
		/// isFill and isStroke arrive as separate flags, so both may be true or both false.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal virtual void DrawShading(MivaFen.Rendering.Core.GraphicShading shading, MivaFen.Rendering.PdfRenderingGraphicsState state, bool isFill, bool isStroke)
		{ 
		}

		[System.ComponentModel.EditorBrowsable( System.ComponentModel.EditorBrowsableState.Never )]
		internal virtual void DrawImage(MivaFen.Rendering.Core.GraphicImage image, MivaFen.Rendering.PdfRenderingGraphicsState state)
		{
		}

		[System.ComponentModel.EditorBrowsable( System.ComponentModel.EditorBrowsableState.Never )]
		internal virtual void DrawImageMask(MivaFen.Rendering.Core.GraphicImage image, MivaFen.Rendering.PdfRenderingGraphicsState state)
		{
		}

		/// <summary>
		/// BeginPattern and EndPattern form a pair, but the base tracks no nesting, so unbalanced
		/// calls go unnoticed.
		/// </summary>
		[System.ComponentModel.EditorBrowsable( System.ComponentModel.EditorBrowsableState.Never )]
		internal virtual void BeginPattern(MivaFen.Rendering.Core.GraphicPattern pattern, MivaFen.Rendering.PdfRenderingGraphicsState state)
		{
		}

		[System.ComponentModel.EditorBrowsable( System.ComponentModel.EditorBrowsableState.Never )]
		internal virtual void EndPattern(MivaFen.Rendering.Core.GraphicPattern pattern)
		{
		}

		/// <summary>
		/// Gets its own PdfMatrix alongside the graphics state.
		/// </summary>
		[System.ComponentModel.EditorBrowsable( System.ComponentModel.EditorBrowsableState.Never )]
		internal virtual void DrawGlyph(MivaFen.Rendering.Core.ExtensibleGraphicPath path, MivaFen.Rendering.PdfRenderingGraphicsState state, MivaFen.Graphics.PdfMatrix matrix, bool stroke)
		{
		}

		/// <summary>
		/// The base reads neither the bounding box nor the state.
		/// </summary>
		[System.ComponentModel.EditorBrowsable( System.ComponentModel.EditorBrowsableState.Never )]
		internal virtual void BeginForm(Double[] boundingBox, MivaFen.Rendering.PdfRenderingGraphicsState state)
		{ 
		}

		[System.ComponentModel.EditorBrowsable( System.ComponentModel.EditorBrowsableState.Never )]
		internal virtual void EndForm(MivaFen.Rendering.PdfRenderingGraphicsState state)
		{
		}

		/// <summary>
		/// This class declares no matching EndText callback.
		/// </summary>
		[System.ComponentModel.EditorBrowsable( System.ComponentModel.EditorBrowsableState.Never )]
		internal virtual void BeginText(MivaFen.Rendering.PdfRenderingGraphicsState state)
		{
		}

		/// <summary>
		/// The rectangle is a raw double array, the same shape RectanglePath reads.
		/// </summary>
		[System.ComponentModel.EditorBrowsable( System.ComponentModel.EditorBrowsableState.Never )]
		internal virtual void BeginAnnotation(Double[] rectangle, MivaFen.Rendering.PdfRenderingGraphicsState state)
		{
		}

		[System.ComponentModel.EditorBrowsable( System.ComponentModel.EditorBrowsableState.Never )]
		internal virtual void EndAnnotation(MivaFen.Rendering.PdfRenderingGraphicsState state)
		{
		}

		/// <summary>
		/// Here the matrix is a double array, not the PdfMatrix that DrawGlyph receives.
		/// </summary>
		[System.ComponentModel.EditorBrowsable( System.ComponentModel.EditorBrowsableState.Never )]
		internal virtual void BeginGroup(double[] boundingBox, double[] matrix, MivaFen.Rendering.PdfRenderingGraphicsState state, MivaFen.Graphics.PdfTransparencyGroup group)
		{
		}

		[System.ComponentModel.EditorBrowsable( System.ComponentModel.EditorBrowsableState.Never )]
		internal virtual void EndGroup(MivaFen.Rendering.PdfRenderingGraphicsState state, MivaFen.Graphics.PdfTransparencyGroup group)
		{
		}

		/// <summary>
		/// Last hook; the base adds nothing, so the tree under RootNode holds only what subclass
		/// overrides built.
		/// </summary>
		[System.ComponentModel.EditorBrowsable( System.ComponentModel.EditorBrowsableState.Never )]
		internal virtual void Finish() 
		{
		}
	}
}
