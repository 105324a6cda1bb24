/*
 * Declares the drawing callbacks for saving state, painting, clipping, patterns, soft masks and
 * groups, and leaves every one of them empty, so a subclass overrides only those it acts on. The
 * constructor creates one render node with command None and a new matrix, and stores it in both
 * node fields. LastRenderNode then reads and replaces the node that callbacks work on, while
 * FirstRenderNode keeps returning the node created here.
 */
using MivaFen.Rendering.Core;
using MivaFen.Graphics;
using MivaFen.Rendering;
using System.ComponentModel;

namespace MivaFen.Render.Xamarin.Mac
{
    internal class AspectLoader
    {
        /// <summary>
        /// The node that callbacks fill in; subclasses assign it again on each callback, and
        /// LastRenderNode reads and writes it.
        /// </summary>
        protected PdfRenderNode _currentRenderNode;
        /// <summary>
        /// Set only in the constructor in this class, so it keeps pointing at the initial node
        /// after _currentRenderNode is replaced.
        /// </summary>
        protected PdfRenderNode _lastRenderNode;

        /// <summary>
        /// The matrix is created up front because overriding callbacks call UpdateFrom on the
        /// node's CTM, and that needs an existing matrix object.
        /// </summary>
        internal AspectLoader()
        {
            _currentRenderNode = new PdfRenderNode(PdfRenderCommand.None);
            _currentRenderNode.CTM = new PdfMatrix();
            _lastRenderNode = _currentRenderNode;
        }

        /// <summary>
        /// Both accessors use _currentRenderNode, so assigning here changes which node later
        /// callbacks write into.
        /// </summary>
        internal PdfRenderNode LastRenderNode
        {
            get { return _currentRenderNode; }
            set { _currentRenderNode = value; }
        }

        /// <summary>
        /// Returns the node built by the constructor, not the node most recently used.
        /// </summary>
        internal PdfRenderNode FirstRenderNode
        {
            get { return _lastRenderNode; }
        }

        #region View Methods

        /// <summary>
        /// Each callback from here to the end of the region is an empty hook in this class, so
        /// calling one without an override has no effect; the attribute hides them from editor
        /// completion lists.
        /// </summary>
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal virtual void SaveGraphicsState(PdfRenderingGraphicsState graphicsState) //q
        {
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal virtual void RestoreGraphicsState(PdfRenderingGraphicsState graphicsState) //Q
        {
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal virtual void SetBlendMode(PdfRenderingGraphicsState graphicsState)
        {
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal virtual void StrokePath(ExtensibleGraphicPath path, PdfRenderingGraphicsState graphicsState, bool strokePattern)
        {
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal virtual void FillPath(ExtensibleGraphicPath path, PdfRenderingGraphicsState graphicsState, PdfFillMode fillMode, bool fillPattern)
        {
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal virtual void ClipFillPath(ExtensibleGraphicPath path, PdfRenderingGraphicsState graphicsState, PdfFillMode fillMode, bool isPattern)
        {
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal virtual void ClipPath(ExtensibleGraphicPath path, PdfRenderingGraphicsState graphicsState, PdfFillMode fillMode, bool isPattern)
        {
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal virtual void ClipStrokePath(ExtensibleGraphicPath path, PdfRenderingGraphicsState graphicsState)
        {
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal virtual void EndPath()
        {
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal virtual void FillShading(GraphicShading shading, PdfRenderingGraphicsState graphicsState, bool clip, bool stroke)
        {
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal virtual void FillImage(GraphicImage image, PdfRenderingGraphicsState graphicsState)
        {
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal virtual void FillImageMask(GraphicImage image, PdfRenderingGraphicsState graphicsState)
        {
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal virtual void BeginPatternTile(GraphicPattern pattern, PdfRenderingGraphicsState graphicsState)
        {
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal virtual void EndPatternTile(GraphicPattern pattern)
        {
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal virtual void RenderPattern(ExtensibleGraphicPath path, PdfRenderingGraphicsState graphicsState, PdfMatrix patternMatrix, bool stroke)
        {
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal virtual void BeginSoftMask(double[] matteComponents, PdfRenderingGraphicsState graphicsState)
        {
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal virtual void EndSoftMask(PdfRenderingGraphicsState graphicsState)
        {
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal virtual void SetSoftMask(PdfRenderingGraphicsState graphicsState)
        {
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal virtual void BeginGroup(double[] background, PdfRenderingGraphicsState graphicsState)
        {
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal virtual void EndGroup(PdfRenderingGraphicsState graphicsState)
        {
        }

        /// <summary>
        /// This base version ignores the background, the transformfunction values, the state and
        /// the group; a subclass decides how to record them.
        /// </summary>
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal virtual void BeginTransparencyGroup(double[] background, double[] transformfunction, PdfRenderingGraphicsState graphicsState, PdfTransparencyGroup transparencyGroup)
        {
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal virtual void EndTransparencyGroup(PdfRenderingGraphicsState graphicsState, PdfTransparencyGroup transparencyGroup)
        {
        }

        /// <summary>
        /// An empty end-of-input hook; an override can use it to send a final marker once no more
        /// drawing callbacks follow.
        /// </summary>
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal virtual void ParseComplete()
        {
        }

        #endregion
    }
}
