using System.ComponentModel;
using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Uwp
{
    /// <summary>
    /// Base drawing target whose hooks are all empty virtuals, so a subclass overrides only the
    /// operations it handles and every other call is silently ignored.
    /// </summary>
    internal class RenderDevice
    {
        protected PdfRenderNode firstNode;
        protected PdfRenderNode lastNode;

        /// <summary>
        /// The root node starts with no command and an identity matrix, and the current node begins
        /// as that same root.
        /// </summary>
        internal RenderDevice()
        {
            // Built with PdfRenderCommand.None so the root itself draws nothing and only anchors
            // the tree.
            firstNode = new PdfRenderNode(PdfRenderCommand.None);
            firstNode.CTM = new PdfMatrix();
            lastNode = firstNode;
        }

        /// <summary>
        /// Replaces the root only; the node read through LastNode keeps pointing at the old root.
        /// </summary>
        internal PdfRenderNode FirstNode
        {
            get { return firstNode; }
            set { firstNode = value; }
        }

        internal PdfRenderNode LastNode
        {
            get { return lastNode; }
        }

        /// <summary>
        /// The attribute hides these hooks from IntelliSense outside the assembly; it has no effect
        /// at run time.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void SaveGraphicsState(PdfRenderingGraphicsState state) { }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void RestoreGraphicsState(PdfRenderingGraphicsState state) { }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void SetBlendMode(PdfRenderingGraphicsState state) { }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void StrokePath(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, bool closePath) { }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void FillPath(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, bool closePath) { }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void FillStrokePath(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, bool closePath) { }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void ClipPath(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, bool textClip) { }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void ClipStrokePath(ExtensibleGraphicPath path, PdfRenderingGraphicsState state) { }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void EndPath() { }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void FillShading(GraphicShading shading, PdfRenderingGraphicsState state, bool clipToBounds, bool useStrokeAlpha) { }
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void FillImage(GraphicImage image, PdfRenderingGraphicsState state) { }
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void FillImageMask(GraphicImage image, PdfRenderingGraphicsState state) { }
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void BeginPatternTile(GraphicPattern pattern, PdfRenderingGraphicsState state) { }
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void EndPatternTile(GraphicPattern pattern) { }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void RenderPattern(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfMatrix matrix, bool isStroke) { }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void BeginSoftMask(double[] bounds, PdfRenderingGraphicsState state) { }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void EndSoftMask(PdfRenderingGraphicsState state) { }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void SetSoftMask(PdfRenderingGraphicsState state) { }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void BeginGroupContent(double[] bounds, PdfRenderingGraphicsState state) { }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void EndGroupContent(PdfRenderingGraphicsState state) { }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void BeginTransparencyGroup(double[] bounds, double[] deviceBounds, PdfRenderingGraphicsState state, PdfTransparencyGroup group) { }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void EndTransparencyGroup(PdfRenderingGraphicsState state, PdfTransparencyGroup group) { }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void CompleteParsing() { }
    }
}
