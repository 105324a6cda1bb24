/*
 * Supplies the set of drawing callbacks as empty virtual methods, so a subclass overrides only
 * those it handles and the rest do nothing. It also owns the shared current node and keeps the
 * first node as the root. CommandExtractor overrides most callbacks, but FillStrokePath,
 * ResetClip, BeginMaskGroup and EndMaskGroup are not overridden there and stay no-ops.
 */
using System.ComponentModel;
using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Xamarin.iOS
{
    /// <summary>
    /// Despite the interface-style name this is a concrete class, so an instance can serve as a
    /// handler that ignores every call.
    /// </summary>
    internal class ICommandHandler
    {
        /// <summary>
        /// The node that subclasses fill and send; it is reused across calls and can be swapped
        /// through NodeCommand.
        /// </summary>
        protected PdfRenderNode m_nodeCommand;
        /// <summary>
        /// Set once in the constructor and never reassigned here, so it keeps the first node after
        /// m_nodeCommand is replaced.
        /// </summary>
        protected PdfRenderNode m_rootCommand;

        internal ICommandHandler ()
        {
            m_nodeCommand = new PdfRenderNode (PdfRenderCommand.None);
            // The CTM is created up front because subclasses call UpdateFrom on it rather than
            // allocating one.
            m_nodeCommand.CTM = new PdfMatrix ();
            m_rootCommand = m_nodeCommand;
        }

        internal PdfRenderNode NodeCommand
        {
            get
            {
                return m_nodeCommand;
            }
            // A node assigned here becomes the one CommandExtractor's CreateCommand reuses. It
            // needs a CTM and, for stroke commands, a StrokeCtx, because both are dereferenced
            // without checks.
            set
            {
                m_nodeCommand = value;
            }
        }

        internal PdfRenderNode RootCommand
        {
            get
            {
                return m_rootCommand;
            }
        }

        #region - Public Methods -
        /// <summary>
        /// Each callback from here on is an empty default, so a subclass may leave it out.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void  SaveGraphicsState(PdfRenderingGraphicsState state)
        {
        }


        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal virtual void  RestoreGraphicsState(PdfRenderingGraphicsState state)
        {
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal virtual void  SetBlendMode(PdfRenderingGraphicsState state)
        {
        }


        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal virtual void  StrokePath(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, bool stroking)
        {
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal virtual void  FillPath(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, bool stroking)
        {
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal virtual void  FillStrokePath(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, bool stroking)
        {
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal virtual void  ClipPath(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, bool text)
        {
        }


        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal virtual void  ClipStrokePath(ExtensibleGraphicPath path, PdfRenderingGraphicsState state)
        {
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal virtual void  ResetClip()
        {
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal virtual void  FillShading(GraphicShading shading, PdfRenderingGraphicsState state, bool clipping, bool stroking)
        {
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal virtual void  FillImage(GraphicImage image, PdfRenderingGraphicsState state)
        {
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal virtual void  FillImageMask(GraphicImage image, PdfRenderingGraphicsState state)
        {
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal virtual void  BeginPatternTile(GraphicPattern pattern, PdfRenderingGraphicsState state)
        {
        }


        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal virtual void  EndPatternTile(GraphicPattern pattern)
        {
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal virtual void  RenderPattern(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfMatrix cbtm, bool stroking)
        {
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal virtual void  BeginSoftMask(double[] backdropColor, PdfRenderingGraphicsState state)
        {
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal virtual void  EndSoftMask(PdfRenderingGraphicsState state)
        {
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal virtual void  SetSoftMask(PdfRenderingGraphicsState state)
        {
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal virtual void  BeginMaskGroup(double[] backdropColor, PdfRenderingGraphicsState state)
        {
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal virtual void  EndMaskGroup(PdfRenderingGraphicsState state)
        {
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal virtual void  BeginTransparencyGroup(double[] backdropColor, double[] bbox, PdfRenderingGraphicsState state, PdfTransparencyGroup transparencyGroup)
        {
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal virtual void  EndTransparencyGroup(PdfRenderingGraphicsState state, PdfTransparencyGroup transparencyGroup)
        {
        }


        /// <summary>
        /// CommandExtractor overrides this to send a fresh ParseComplete node.
        /// </summary>
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal virtual void  ParseComplete()
        {
        }
        #endregion
    }
}
