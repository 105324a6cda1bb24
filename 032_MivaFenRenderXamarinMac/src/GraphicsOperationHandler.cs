/*
 * Receives the graphics operations reported while content is parsed: painting, clipping, masking,
 * patterns and transparency groups each have a virtual method with an empty body. A derived
 * handler overrides only the operations it acts on. The handler holds one render node, created by
 * the constructor with command None and a new PdfMatrix as its CTM. CurrentNode may be reassigned
 * later, but FirstNode keeps returning the node made at construction.
 */
using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using System.ComponentModel;

namespace MivaFen.Render.Xamarin.Mac
{
    internal class GraphicsOperationHandler
    {
        /// <summary>
        /// Node that the next operation writes into. The derived handler reuses this one object for
        /// every command instead of allocating one per call, so its fields carry over between
        /// commands unless they are overwritten.
        /// </summary>
        protected PdfRenderNode currentNode;
        /// <summary>
        /// Set only in the constructor, so it stays the initial node even after currentNode is
        /// replaced.
        /// </summary>
        protected PdfRenderNode firstNode;

        /// <summary>
        /// Both fields start as the same object. Until currentNode is swapped, FirstNode and
        /// CurrentNode return the same node, and a write through either one shows up in both.
        /// </summary>
        internal GraphicsOperationHandler()
        {
            this.currentNode = new PdfRenderNode(PdfRenderCommand.None);
            this.currentNode.CTM = new PdfMatrix();
            this.firstNode = this.currentNode;
        }

        /// <summary>
        /// The setter lets other code redirect the node that later operations write into. FirstNode
        /// is not affected.
        /// </summary>
        internal PdfRenderNode CurrentNode
        {
            get { return this.currentNode; }
            set { this.currentNode = value; }
        }


        internal PdfRenderNode FirstNode
        {
            get { return this.firstNode; }
        }

        /// <summary>
        /// EditorBrowsable Never hides these members from IntelliSense. The empty bodies make every
        /// operation a no-op unless it is overridden, so a handler that skips an override drops
        /// that operation without error.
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
        internal virtual void StrokePath(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, bool isText)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void FillPath(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, bool isText)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void FillAndStrokePath(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, bool isText)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void ClipPath(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, bool isText)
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
        internal virtual void FillShading(GraphicShading shading, PdfRenderingGraphicsState state, bool isPattern, bool isStroke)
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
        internal virtual void BeginSoftMask(double[] boundingBox, PdfRenderingGraphicsState state)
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
        internal virtual void BeginMaskedContent(double[] boundingBox, PdfRenderingGraphicsState state)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void EndMaskedContent(PdfRenderingGraphicsState state)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void BeginTransparencyGroup(double[] boundingBox, double[] groupMatrix, PdfRenderingGraphicsState state, PdfTransparencyGroup group)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void EndTransparencyGroup(PdfRenderingGraphicsState state, PdfTransparencyGroup group)
        {
        }

        /// <summary>
        /// Signals that parsing has finished. The base class does nothing with it.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void CompleteParsing()
        {
        }
    }

}
