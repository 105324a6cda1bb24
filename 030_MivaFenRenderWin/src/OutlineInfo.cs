/*
 * Base class for a rendering target that receives drawing calls for paths, shadings, images,
 * patterns and transparency groups, each with the current graphics state. Every virtual hook here
 * is empty, so a subclass overrides only the operations it handles and the rest are ignored;
 * EditorBrowsable(Never) hides the hooks from IntelliSense. The class also tracks two render
 * nodes: a root created by the constructor and a current node that callers can replace through
 * SearchBuilder.
 */
using System.ComponentModel;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;
using MivaFen.Rendering;
namespace MivaFen.Render.Win
{
    internal class OutlineInfo
    {
        /// <summary>
        /// Current node, which SearchBuilder can replace.
        /// </summary>
        protected PdfRenderNode pathMap;

        /// <summary>
        /// Root node; only the constructor writes it.
        /// </summary>
        protected PdfRenderNode fontMap;

        /// <summary>
        /// Starts with one node that carries PdfRenderCommand.None and a newly constructed
        /// PdfMatrix as its CTM, held as both root and current.
        /// </summary>
        internal OutlineInfo()
        {
            this.pathMap = new PdfRenderNode(PdfRenderCommand.None);
            this.pathMap.CTM = new PdfMatrix();
            this.fontMap = this.pathMap;
        }

        internal PdfRenderNode SearchBuilder
        {
            get
            {
                return this.pathMap;
            }
            // Only the current node changes here; SearchRegistry still returns the root.
            set
            {
                this.pathMap = value;
            }
        }

        internal PdfRenderNode SearchRegistry
        {
            get
            {
                return this.fontMap;
            }
        }

        /// <summary>
        /// This hook and every one below do nothing in this class, so calling one on an instance
        /// that does not override it has no effect.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void PrintToolbar(PdfRenderingGraphicsState state)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void DisposeAddin(PdfRenderingGraphicsState state)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void ResolveSelection(PdfRenderingGraphicsState state)
        {
        }

        /// <summary>
        /// The bool options are not read here; only overriding classes give them a meaning.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void DisconnectIcon(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, bool option)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void ListMethod(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, bool option)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void ListActivity(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, bool option)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void AttachForm(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, bool option)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void SaveSolution(ExtensibleGraphicPath path, PdfRenderingGraphicsState state)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void PublishMenu()
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void InsertTemplate(GraphicShading shading, PdfRenderingGraphicsState state, bool firstOption, bool secondOption)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void AttachSolution(GraphicImage image, PdfRenderingGraphicsState state)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void OrderConnection(GraphicImage image, PdfRenderingGraphicsState state)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void ChangeAddin(GraphicPattern pattern, PdfRenderingGraphicsState state)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void BatchBuildAction(GraphicPattern pattern)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void DeleteDeployment(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfMatrix matrix, bool option)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void LoadImage(double[] values, PdfRenderingGraphicsState state)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void OpenPackage(PdfRenderingGraphicsState state)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void IncreaseReference(PdfRenderingGraphicsState state)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void AllocateResource(double[] values, PdfRenderingGraphicsState state)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void ChangeToolbox(PdfRenderingGraphicsState state)
        {
        }

        /// <summary>
        /// Like QuoteAssembly, this hook receives a PdfTransparencyGroup alongside the state.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void UpdateAddin(double[] firstValues, double[] secondValues, PdfRenderingGraphicsState state, PdfTransparencyGroup group)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void QuoteAssembly(PdfRenderingGraphicsState state, PdfTransparencyGroup group)
        {
        }

        /// <summary>
        /// Takes no arguments, like PublishMenu.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void CloneDeployment()
        {
        }
    }
}
