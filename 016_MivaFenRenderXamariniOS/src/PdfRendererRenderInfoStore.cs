/*
 * Holds the render node that drawing commands are written into, and declares the full set of
 * command hooks as empty virtual methods. The constructor creates one node with command None and
 * its own matrix, and records it as both the current node and the first node. The two stay the
 * same object until something assigns currentNode, either a subclass or the CurrentNode setter. A
 * subclass such as PdfDirectRenderer overrides the hooks it handles; any hook left alone does
 * nothing when called.
 */
using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Xamarin.iOS
{
    internal class PdfRendererRenderInfoStore
    {
        /// <summary>
        /// Protected so subclasses can reassign it; PdfDirectRenderer reuses this one object for
        /// nearly every command.
        /// </summary>
        protected PdfRenderNode currentNode;
        /// <summary>
        /// Set once in the constructor and never changed in this class.
        /// </summary>
        protected PdfRenderNode firstNode;

        internal PdfRendererRenderInfoStore()
        {
            currentNode = new PdfRenderNode(PdfRenderCommand.None);

            // The node gets its own matrix here; PdfDirectRenderer later writes into this object
            // through UpdateFrom rather than replacing it in most commands.
            currentNode.CTM = new PdfMatrix();

            firstNode = currentNode;
        }

        /// <summary>
        /// The setter lets outside code swap the node that later commands write into; FirstNode is
        /// not affected.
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

        internal PdfRenderNode FirstNode => firstNode;

        /// <summary>
        /// Default no-op; every hook in this class does nothing unless a subclass overrides it.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        internal virtual void SaveGraphicsState(PdfRenderingGraphicsState state)
        {
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        internal virtual void RestoreGraphicsState(PdfRenderingGraphicsState state)
        {
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        internal virtual void SetBlendMode(PdfRenderingGraphicsState state)
        {
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        internal virtual void StrokePath(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, bool strokeFlag)
        {
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        internal virtual void FillPath(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, bool fillFlag)
        {
        }

        /// <summary>
        /// PdfDirectRenderer does not override FillStrokePath, so calling it on that class does
        /// nothing.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        internal virtual void FillStrokePath(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, bool fillFlag)
        {
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        internal virtual void ClipPath(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, bool includeDepth)
        {
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        internal virtual void ClipStrokePath(ExtensibleGraphicPath path, PdfRenderingGraphicsState state)
        {
        }

        /// <summary>
        /// PdfDirectRenderer does not override EndPath either, so on it this call does nothing.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        internal virtual void EndPath()
        {
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        internal virtual void FillShading(GraphicShading shading, PdfRenderingGraphicsState state, bool shadingFlag, bool useStrokeAlpha)
        {
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        internal virtual void FillImage(GraphicImage image, PdfRenderingGraphicsState state)
        {
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        internal virtual void FillImageMask(GraphicImage image, PdfRenderingGraphicsState state)
        {
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        internal virtual void BeginPatternTile(GraphicPattern pattern, PdfRenderingGraphicsState state)
        {
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        internal virtual void EndPatternTile(GraphicPattern pattern)
        {
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        internal virtual void RenderPattern(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfMatrix matrix, bool isStroke)
        {
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        internal virtual void BeginSoftMask(double[] values, PdfRenderingGraphicsState state)
        {
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        internal virtual void EndSoftMask(PdfRenderingGraphicsState state)
        {
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        internal virtual void SetSoftMask(PdfRenderingGraphicsState state)
        {
        }

        /// <summary>
        /// BeginSoftMaskGroup and EndSoftMaskGroup have no override in PdfDirectRenderer, so
        /// calling them on that class does nothing.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        internal virtual void BeginSoftMaskGroup(double[] values, PdfRenderingGraphicsState state)
        {
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        internal virtual void EndSoftMaskGroup(PdfRenderingGraphicsState state)
        {
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        internal virtual void BeginTransparencyGroup(double[] matrix, double[] bbox, PdfRenderingGraphicsState state, PdfTransparencyGroup group)
        {
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        internal virtual void EndTransparencyGroup(PdfRenderingGraphicsState state, PdfTransparencyGroup group)
        {
        }

        /// <summary>
        /// PdfDirectRenderer overrides this to send one final ParseComplete node to its tile
        /// renderer.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        internal virtual void ParseComplete()
        {
        }
    }
}
