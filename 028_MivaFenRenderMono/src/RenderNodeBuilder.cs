/*
 * Base of a builder that turns graphics callbacks into a singly linked chain of PdfRenderNode
 * objects, reached through its head and tail. The constructor seeds the chain with a None node
 * that carries a new PdfMatrix, so there is always a tail to append to. Every callback in this
 * class is an empty virtual, so a plain RenderNodeBuilder records nothing. A subclass overrides
 * the callbacks it cares about, appends nodes after lastNode and advances it.
 * EditorBrowsable(Never) keeps these members out of IDE completion lists but does not change how
 * they can be called.
 */
using System.ComponentModel;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Mono
{
    /// <summary>
    /// Callers drive it by calling the virtual hooks in content order and then read the chain from
    /// FirstNode, following each node's Next.
    /// </summary>
    internal class RenderNodeBuilder
    {
        /// <summary>
        /// Head of the chain; it stays on the seed node unless replaced through the FirstNode
        /// setter or by a subclass constructor.
        /// </summary>
        protected PdfRenderNode firstNode;
        /// <summary>
        /// Tail of the chain; every append links lastNode.Next to the new node and then moves this
        /// field to it, so it must never be null.
        /// </summary>
        protected PdfRenderNode lastNode;

        internal RenderNodeBuilder()
        {
            // The seed node uses the None command, so the chain is never empty even before any
            // callback arrives.
            firstNode = new PdfRenderNode(PdfRenderCommand.None);

            firstNode.CTM = new MivaFen.Graphics.PdfMatrix();
            // Head and tail start on the same node, so the first append links directly after the
            // seed.
            lastNode = firstNode;

        }

        internal PdfRenderNode FirstNode
        {
            get { return firstNode; }
            // Setting the head does not move lastNode, so later appends still go after the
            // previous tail.
            set { firstNode = value;}
        }

        /// <summary>
        /// Read-only so callers cannot break the tail invariant that all appends rely on.
        /// </summary>
        internal PdfRenderNode LastNode
        {
            get { return lastNode; }
        }


        /// <summary>
        /// Each hook from here on does nothing in this base class; which calls actually produce
        /// nodes is decided entirely by the subclass overrides.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void SaveGraphicsState(MivaFen.Rendering.PdfRenderingGraphicsState state) { }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void RestoreGraphicsState(MivaFen.Rendering.PdfRenderingGraphicsState state) { }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void SetBlendMode(MivaFen.Rendering.PdfRenderingGraphicsState state) { }

        /// <summary>
        /// The flagged argument on this and the fill and clip hooks is passed through to
        /// subclasses, which fold it into node flag bits.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void StrokePath(ExtensibleGraphicPath path, MivaFen.Rendering.PdfRenderingGraphicsState state, bool flagged) { }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void FillPath(ExtensibleGraphicPath path, MivaFen.Rendering.PdfRenderingGraphicsState state, MivaFen.Graphics.PdfFillMode fillMode, bool flagged) { }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void FillStrokePath(ExtensibleGraphicPath path, MivaFen.Rendering.PdfRenderingGraphicsState state, MivaFen.Graphics.PdfFillMode fillMode, bool flagged) { }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void ClipPath(ExtensibleGraphicPath path, MivaFen.Rendering.PdfRenderingGraphicsState state, MivaFen.Graphics.PdfFillMode fillMode, bool flagged) { }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void ClipStrokePath(ExtensibleGraphicPath path, MivaFen.Rendering.PdfRenderingGraphicsState state) { }

        /// <summary>
        /// RenderNodeListBuilder does not override EndPath, so ending a path adds no node in that
        /// builder.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void EndPath() { }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void FillShading(GraphicShading shading, MivaFen.Rendering.PdfRenderingGraphicsState state, bool flagged, bool useStrokeAlpha) { }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void FillImage(GraphicImage image, MivaFen.Rendering.PdfRenderingGraphicsState state) { }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void FillImageMask(GraphicImage image, MivaFen.Rendering.PdfRenderingGraphicsState state) { }

        /// <summary>
        /// BeginPatternTile and EndPatternTile come as a pair; content recorded between them
        /// belongs to the tile.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void BeginPatternTile(GraphicPattern pattern, MivaFen.Rendering.PdfRenderingGraphicsState state) { }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void EndPatternTile(GraphicPattern pattern) { } 

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void RenderPattern(ExtensibleGraphicPath path, MivaFen.Rendering.PdfRenderingGraphicsState state, MivaFen.Graphics.PdfMatrix matrix, bool stroke) { }

        /// <summary>
        /// The list builder appends soft-mask begin and end nodes only when the state's EditDisk is
        /// non-null, so an unmatched pair is never recorded.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void BeginSoftMask(double[] bounds, MivaFen.Rendering.PdfRenderingGraphicsState state) { }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void EndSoftMask(MivaFen.Rendering.PdfRenderingGraphicsState state) { }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void SetSoftMask(MivaFen.Rendering.PdfRenderingGraphicsState state) { }

        /// <summary>
        /// ApplyValues and ApplyState are not overridden by RenderNodeListBuilder, so these calls
        /// leave its chain unchanged.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void ApplyValues(double[] values, MivaFen.Rendering.PdfRenderingGraphicsState state) { }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void ApplyState(MivaFen.Rendering.PdfRenderingGraphicsState state) { }

        /// <summary>
        /// The list builder resets alpha, blend mode and EditDisk on the passed state inside this
        /// call, so the hook may change its state argument.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void BeginTransparencyGroup(double[] bounds, double[] matrix, MivaFen.Rendering.PdfRenderingGraphicsState state, MivaFen.Graphics.PdfTransparencyGroup group) { }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void EndTransparencyGroup(MivaFen.Rendering.PdfRenderingGraphicsState state, MivaFen.Graphics.PdfTransparencyGroup group) { }

        /// <summary>
        /// The list builder overrides this to append a final marker node after all other recorded
        /// nodes.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void ParseComplete() { }
    }
}
