/*
 * Base class for receivers of drawing operations. It holds a root render node and a current node,
 * plus virtual hooks for graphics-state changes, path painting, shadings, images, patterns and
 * transparency groups. Every hook is empty here, so a subclass overrides only the operations it
 * handles and the others do nothing. The constructor creates one node with command None and a new
 * PdfMatrix as its CTM, and uses it as both the root and the current node. Both properties
 * therefore return the same node until a subclass reassigns one of the fields.
 */
using System.ComponentModel;
using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Xamarin.Mac
{
    internal class ToolbarAttribute
    {
        /// <summary>
        /// First node, returned by DisconnectMemory.
        /// </summary>
        protected PdfRenderNode previousNames;

        /// <summary>
        /// Current node, returned by OpenSolution; it starts as the same object as previousNames.
        /// </summary>
        protected PdfRenderNode currentLock;

        internal ToolbarAttribute()
        {
            previousNames = new PdfRenderNode(PdfRenderCommand.None);
            previousNames.CTM = new PdfMatrix();
            currentLock = previousNames;
        }

        internal PdfRenderNode DisconnectMemory
        {
            get { return previousNames; }
        }

        internal PdfRenderNode OpenSolution
        {
            get { return currentLock; }
        }

        /// <summary>
        /// EditorBrowsableState.Never only hides these members from editor completion and has no
        /// effect at run time; the hooks below carry it too.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void CheckNetwork(PdfRenderingGraphicsState state)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void RebuildToolbar(PdfRenderingGraphicsState state)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void ConnectFile(PdfRenderingGraphicsState state)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void NavigateAssembly(GraphicPath path, PdfRenderingGraphicsState state,
            bool option)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void DisconnectDisk(GraphicPath path, PdfRenderingGraphicsState state,
            PdfFillMode fillMode,
            bool option)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void BuildActivity(GraphicPath path, PdfRenderingGraphicsState state,
            PdfFillMode fillMode,
            bool option)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void ConnectPage(GraphicPath path, PdfRenderingGraphicsState state,
            PdfFillMode fillMode,
            bool option)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void ListLine(GraphicPath path, PdfRenderingGraphicsState state)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void UnregisterSymbol()
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void FindBuilder(GraphicShading shading, PdfRenderingGraphicsState state,
            bool firstOption,
            bool secondOption)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void ConnectLine(GraphicImage image, PdfRenderingGraphicsState state)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void JoinOptions(GraphicImage image, PdfRenderingGraphicsState state)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void FindDockingPane(GraphicPattern pattern, PdfRenderingGraphicsState state)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void DisposePartition(GraphicPattern pattern)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void ViewMenuItem(GraphicPath path, PdfRenderingGraphicsState state,
            PdfMatrix matrix,
            bool option)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void IncreasePackage(double[] values, PdfRenderingGraphicsState state)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void ShowDrive(PdfRenderingGraphicsState state)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void ResolveDialog(PdfRenderingGraphicsState state)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void UpdateComponent(double[] values, PdfRenderingGraphicsState state)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void BuildDomain(PdfRenderingGraphicsState state)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void ConnectDomain(double[] firstValues, double[] secondValues, PdfRenderingGraphicsState state,
            PdfTransparencyGroup group)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void OpenStream(PdfRenderingGraphicsState state,
            PdfTransparencyGroup group)
        {
        }
    }
}
