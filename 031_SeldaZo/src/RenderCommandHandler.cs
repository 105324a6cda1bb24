/*
 * Defines the base set of rendering hooks, one virtual method per drawing operation:
 * graphics-state save and restore, blend mode, stroke, fill, clip, shading, image, pattern, soft
 * mask, marked area, transparency group and end of parsing. Every hook is empty here, so calling
 * one on this base type has no effect. A handler keeps a current node and a root node. At
 * construction both point to one node with command None and a new matrix, and overriding classes
 * record each operation into the current node.
 */
using System.ComponentModel;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Graphics;

namespace SeldaZo
{
	internal class RenderCommandHandler
	{
		/// <summary>
		/// Node that the next hook writes into; subclasses may keep reusing one instance or swap it
		/// for another.
		/// </summary>
		protected PdfRenderNode currentNode;

		/// <summary>
		/// Set once in the constructor and never reassigned in this class, so it stays the first
		/// node even after currentNode is replaced.
		/// </summary>
		protected PdfRenderNode rootNode;

		internal RenderCommandHandler()
		{
			currentNode = new PdfRenderNode(PdfRenderCommand.None)
			{
				CTM = new PdfMatrix()
			};
			// Both fields share one instance at first, so anything written through currentNode
			// before it is reassigned is also visible through RootNode.
			rootNode = currentNode;
		}

		/// <summary>
		/// Settable, so code outside the handler can redirect where the next hook records; only the
		/// field is exchanged and RootNode is unaffected.
		/// </summary>
		internal PdfRenderNode CurrentNode
		{
			get
			{
				return currentNode;
			}
			set
			{
				currentNode = value;
			}
		}

		internal PdfRenderNode RootNode
		{
			get
			{
				return rootNode;
			}
		}

		/// <summary>
		/// Each hook below is empty in this class, so a subclass that does not override one drops
		/// that operation; the attribute only hides the member from editor completion.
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
		internal virtual void FillAndStrokePath(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, bool flag)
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
		internal virtual void FillShading(GraphicShading shading, PdfRenderingGraphicsState state, bool flag, bool isStroke)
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
		internal virtual void RenderPattern(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfMatrix patternMatrix, bool isStroke)
		{
		}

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

		/// <summary>
		/// The marked-area pair has no override in the tile handler, so these stay no-ops there.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal virtual void BeginMarkedArea(double[] bounds, PdfRenderingGraphicsState state)
		{
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal virtual void EndMarkedArea(PdfRenderingGraphicsState state)
		{
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal virtual void BeginTransparencyGroup(double[] groupBounds, double[] groupMatrix, PdfRenderingGraphicsState state, PdfTransparencyGroup group)
		{
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal virtual void EndTransparencyGroup(PdfRenderingGraphicsState state, PdfTransparencyGroup group)
		{
		}

		/// <summary>
		/// The tile handler overrides this to emit a ParseComplete node; the base version does
		/// nothing.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal virtual void CompleteParsing()
		{
		}
	}
}
