using System.ComponentModel;

using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

#if UWP
namespace MivaFen.Render.Uwp
#else
namespace MivaFen.Render
#endif
{
    internal class RenderNodeBuilder
    {
        #region fields

        protected PdfRenderNode currentNode;

        protected PdfRenderNode firstNode;

        #endregion

        #region constructors

        internal RenderNodeBuilder()
        {
            currentNode = new PdfRenderNode(PdfRenderCommand.None);
            currentNode.CTM = new PdfMatrix();
            firstNode = currentNode;
        }

        #endregion

        #region properties

        internal PdfRenderNode CurrentNode { get => currentNode; set => currentNode = value; }

        internal PdfRenderNode FirstNode => firstNode;

        #endregion


        #region methods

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
        internal virtual void StrokePath(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, bool clip)
        {

        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void FillPath(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, bool clip)
        {

        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void FillStrokePath(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, bool clip)
        {

        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void ClipPath(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, bool markLayer)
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
        internal virtual void FillShading(GraphicShading shading, PdfRenderingGraphicsState state, bool fromPattern, bool stroke)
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

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void BeginSoftMask(double[] backdrop, PdfRenderingGraphicsState state)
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
        internal virtual void ApplyBackdrop(double[] backdrop, PdfRenderingGraphicsState state)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void ResetSoftMask(PdfRenderingGraphicsState state)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void BeginTransparencyGroup(double[] bounds, double[] matrix, PdfRenderingGraphicsState state, PdfTransparencyGroup group)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void EndTransparencyGroup(PdfRenderingGraphicsState state, PdfTransparencyGroup group)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void CompleteParsing()
        {
        }

        #endregion
    }
}
