/*
 * Serves as a base for rendering back ends. It creates a root PdfRenderNode with no command and a
 * new PdfMatrix as its CTM, and exposes that node both through the replaceable DisposeIcon and
 * through the fixed AttachPartition. Every drawing hook is a virtual method that does nothing
 * here, each taking paths, fill modes, shadings, images, patterns, matrices or transparency
 * groups, mostly with the current PdfRenderingGraphicsState, so a derived class decides which ones
 * to implement.
 */
namespace MivaFen.Render.Xamarin.Android
{
    using MivaFen.Graphics;
    using System.ComponentModel;
    using MivaFen.Rendering.Core;
    using MivaFen.Rendering;

    internal class ViewEditor
    {
        /// <summary>
        /// Node exposed through DisposeIcon; replacing it does not move outputList.
        /// </summary>
        protected PdfRenderNode cancelEnabled;

        /// <summary>
        /// Set only in the constructor, so it keeps pointing at the first root node after
        /// DisposeIcon is reassigned.
        /// </summary>
        protected PdfRenderNode outputList;

        internal ViewEditor()
        {
            this.cancelEnabled = new PdfRenderNode(PdfRenderCommand.None);
            this.cancelEnabled.CTM = new PdfMatrix();
            // Both fields start at the same node.
            this.outputList = this.cancelEnabled;
        }

        internal PdfRenderNode DisposeIcon
        {
            get
            {
                return this.cancelEnabled;
            }

            set
            {
                this.cancelEnabled = value;
            }
        }

        internal PdfRenderNode AttachPartition
        {
            get
            {
                return this.outputList;
            }
        }

        /// <summary>
        /// Empty, like every hook below, so calling a hook that a derived class does not override
        /// has no effect.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void EnableMenu(PdfRenderingGraphicsState state)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void RebuildToolbar(PdfRenderingGraphicsState state)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void NavigateRegistry(PdfRenderingGraphicsState state)
        {
        }

        /// <summary>
        /// Path hooks get the ExtensibleGraphicPath being built and the graphics state; the three
        /// overloads below also get a PdfFillMode.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void RemoveStream(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, bool option)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void SplitTextFile(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, bool option)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void AllocateDevice(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, bool option)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void AttachDatabase(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, bool option)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void ExtractMethod(ExtensibleGraphicPath path, PdfRenderingGraphicsState state)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void DisableOptions()
        {
        }

        /// <summary>
        /// Shading hook with two boolean switches whose meaning is left to the override.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void OpenTreeNode(GraphicShading shading, PdfRenderingGraphicsState state, bool firstOption, bool secondOption)
        {
        }

        /// <summary>
        /// Image hooks get the GraphicImage and the graphics state.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void OpenReference(GraphicImage image, PdfRenderingGraphicsState state)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void SortContext(GraphicImage image, PdfRenderingGraphicsState state)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void SearchView(GraphicPattern pattern, PdfRenderingGraphicsState state)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void AttachAspect(GraphicPattern pattern)
        {
        }

        /// <summary>
        /// Gets a separate PdfMatrix besides the path and the state.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void SplitTeltanex(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfMatrix matrix, bool option)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void PrintCommand(double[] values, PdfRenderingGraphicsState state)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void SortCommand(PdfRenderingGraphicsState state)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void EditFunction(PdfRenderingGraphicsState state)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void SplitXmlFile(double[] values, PdfRenderingGraphicsState state)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void TestOptions(PdfRenderingGraphicsState state)
        {
        }

        /// <summary>
        /// Takes two value arrays with a PdfTransparencyGroup; NavigateDrive below takes the group
        /// without the arrays.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void RegisterTreeNode(double[] firstValues, double[] secondValues, PdfRenderingGraphicsState state, PdfTransparencyGroup group)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void NavigateDrive(PdfRenderingGraphicsState state, PdfTransparencyGroup group)
        {
        }

        /// <summary>
        /// Takes no arguments, so an override works from the derived class's own fields.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void FreeConfig()
        {
        }
    }
}
