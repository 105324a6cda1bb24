/*
 * Base for render command recorders. It keeps two node references that both start at one sentinel
 * node, and it declares a virtual hook for each graphics operation, from state changes and path
 * painting to shadings, images, patterns and transparency groups. Every hook here is empty, so a
 * subclass overrides only the operations it handles and any other call is ignored.
 */
using System.ComponentModel;
using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Xamarin.Mac
{
    internal class Menu
    {
        /// <summary>
        /// First node. The shown code never reassigns it after construction, and it is exposed as
        /// SplitPane.
        /// </summary>
        protected PdfRenderNode versionHeader;
        /// <summary>
        /// Exposed as DisconnectBitmap. It starts equal to versionHeader, so before anything moves
        /// it, both properties return the sentinel.
        /// </summary>
        protected PdfRenderNode logPosition;

        internal Menu()
        {
            // Sentinel node with command None, so the chain always has a first node.
            this.versionHeader = new PdfRenderNode(PdfRenderCommand.None);

            // Gives the sentinel its own matrix so code reading CTM from the first node finds a
            // non-null value.
            this.versionHeader.CTM = new PdfMatrix();
            this.logPosition = this.versionHeader;
        }

        internal PdfRenderNode SplitPane { get { return versionHeader;  } }
        internal PdfRenderNode DisconnectBitmap { get { return logPosition; } }

        /// <summary>
        /// State-only hooks such as this one receive just the graphics state.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        internal virtual void DeleteBitmap(PdfRenderingGraphicsState state) { }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        internal virtual void SplitAddin(PdfRenderingGraphicsState state) { }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        internal virtual void ChangeTextFile(PdfRenderingGraphicsState state) { }

        /// <summary>
        /// Path hooks receive the path together with the state and a flag.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        internal virtual void SplitStub(GraphicPath path, PdfRenderingGraphicsState state, bool flag) { }

        /// <summary>
        /// Fill hooks also receive the fill mode to apply to the path.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        internal virtual void CopySolution(GraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, bool flag) { }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        internal virtual void AllocateXmlFile(GraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, bool flag) { }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        internal virtual void RebuildPane(GraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, bool flag) { }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        internal virtual void ReplaceActivity(GraphicPath path, PdfRenderingGraphicsState state) { }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        internal virtual void FindSelection() { }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        internal virtual void OrderConfig(GraphicShading shading, PdfRenderingGraphicsState state, bool firstFlag, bool secondFlag) { }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        internal virtual void JoinMenuItem(GraphicImage image, PdfRenderingGraphicsState state) { }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        internal virtual void DisconnectMenuItem(GraphicImage image, PdfRenderingGraphicsState state) { }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        internal virtual void OrderPlugin(GraphicPattern pattern, PdfRenderingGraphicsState state) { }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        internal virtual void CloneRegistry(GraphicPattern pattern) { }

        /// <summary>
        /// Unlike the other path hooks, this one also receives a separate matrix.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        internal virtual void ProcessBookmark(GraphicPath path, PdfRenderingGraphicsState state, PdfMatrix matrix, bool flag) { }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        internal virtual void SaveNetwork(double[] values, PdfRenderingGraphicsState state) { }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        internal virtual void SplitMenuItem(PdfRenderingGraphicsState state) { }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        internal virtual void AttachServer(PdfRenderingGraphicsState state) { }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        internal virtual void UncheckAddin(double[] values, PdfRenderingGraphicsState state) { }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        internal virtual void ToggleCondition(PdfRenderingGraphicsState state) { }

        /// <summary>
        /// The two hooks with a transparency group receive it along with the state.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        internal virtual void ProcessStub(double[] firstValues, double[] secondValues, PdfRenderingGraphicsState state, PdfTransparencyGroup group) { }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        internal virtual void ToggleQueue(PdfRenderingGraphicsState state, PdfTransparencyGroup group) { }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        internal virtual void JoinSymbol() { }
    }
}
