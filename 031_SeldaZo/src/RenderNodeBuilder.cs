/*
 * Holds a root render node and a cursor node that marks where the next node is appended. Every
 * drawing hook is a virtual no-op, so a plain instance ignores all calls and a subclass decides
 * what, if anything, gets recorded. Subclasses reach both nodes through the protected fields. No
 * order of hook calls is enforced here.
 */
using System.ComponentModel;
using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace SeldaZo
{
	internal class RenderNodeBuilder
	{
		/// <summary>
		/// Head of the node chain; subclasses replace it in their own constructors.
		/// </summary>
		protected PdfRenderNode rootNode;
		/// <summary>
		/// Append point: subclasses link each new node after this one and then move it forward.
		/// </summary>
		protected PdfRenderNode currentNode;

		/// <summary>
		/// Starting the cursor at the root means the first appended node becomes the root's Next.
		/// </summary>
		internal RenderNodeBuilder()
		{
			rootNode = new PdfRenderNode(PdfRenderCommand.None);
			// The root gets a default-constructed matrix so it carries a CTM even though it draws
			// nothing.
			rootNode.CTM = new PdfMatrix();
			currentNode = rootNode;
		}

		/// <summary>
		/// Setting the root leaves currentNode unchanged, so later appends still follow whatever
		/// node the cursor held before.
		/// </summary>
		internal PdfRenderNode RootNode
		{
			get
			{
				return rootNode;
			}
			set
			{
				rootNode = value;
			}
		}

		/// <summary>
		/// Read-only, so callers can see the tail of the chain but cannot move the cursor.
		/// </summary>
		internal PdfRenderNode CurrentNode
		{
			get
			{
				return currentNode;
			}
		}

		/// <summary>
		/// This and the hooks below have empty bodies here; an override that records nothing is the
		/// same as not overriding.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal virtual void SaveGraphicsState(PdfRenderingGraphicsState state)
		{
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal virtual void RestoreGraphicsState(PdfRenderingGraphicsState state)
		{
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal virtual void SetBlendMode(PdfRenderingGraphicsState state)
		{
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal virtual void StrokePath(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, bool flag)
		{
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal virtual void FillPath(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, bool flag)
		{
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal virtual void FillStrokePath(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, bool flag)
		{
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal virtual void ClipPath(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, bool flag)
		{
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal virtual void ClipStrokePath(ExtensibleGraphicPath path, PdfRenderingGraphicsState state)
		{
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal virtual void EndPath()
		{
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal virtual void FillShading(GraphicShading shading, PdfRenderingGraphicsState state, bool flag, bool useStroke)
		{
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal virtual void FillImage(GraphicImage image, PdfRenderingGraphicsState state)
		{
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal virtual void FillImageMask(GraphicImage image, PdfRenderingGraphicsState state)
		{
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal virtual void BeginPatternTile(GraphicPattern pattern, PdfRenderingGraphicsState state)
		{
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal virtual void EndPatternTile(GraphicPattern pattern)
		{
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal virtual void RenderPattern(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfMatrix matrix, bool stroke)
		{
		}

		/// <summary>
		/// The bounds array is passed through unchanged to whatever an override does with it.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal virtual void BeginSoftMask(double[] bounds, PdfRenderingGraphicsState state)
		{
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal virtual void EndSoftMask(PdfRenderingGraphicsState state)
		{
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal virtual void SetSoftMask(PdfRenderingGraphicsState state)
		{
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal virtual void BeginForm(double[] bounds, PdfRenderingGraphicsState state)
		{
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal virtual void EndForm(PdfRenderingGraphicsState state)
		{
		}

		/// <summary>
		/// Two separate double arrays arrive here; the base class gives them no meaning.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal virtual void BeginTransparencyGroup(double[] firstValues, double[] secondValues, PdfRenderingGraphicsState state, PdfTransparencyGroup group)
		{
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal virtual void EndTransparencyGroup(PdfRenderingGraphicsState state, PdfTransparencyGroup group)
		{
		}

		/// <summary>
		/// Last hook in the set; the base version does nothing, so a bare builder's chain never
		/// gets a closing node.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal virtual void ParseComplete()
		{
		}
	}
}
