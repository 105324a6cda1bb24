/*
 * Base class for a render sink that starts with one placeholder render node and declares empty
 * virtual hooks for graphics-state changes, paths, shading, images, patterns, value arrays and
 * transparency groups. Because each hook does nothing here, a caller can invoke any of them on a
 * plain instance, and a subclass overrides only the ones it needs. Both node fields start as the
 * same object.
 */
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Graphics;
using System.ComponentModel;
namespace MivaFen.Render.Uwp
{
    internal class TemplateInfo
    {
        /// <summary>
        /// Node exposed and replaceable through ReplaceConnection; it starts as the placeholder
        /// built in the constructor.
        /// </summary>
        protected PdfRenderNode firstLine;
        protected PdfRenderNode keywordsHeader;
        internal TemplateInfo()
        {
            // Placeholder node with no command and a fresh matrix as its CTM; both fields refer to
            // it until another node is assigned.
            firstLine = new PdfRenderNode(PdfRenderCommand.None);
            firstLine.CTM = new PdfMatrix();
            keywordsHeader = firstLine;
        }

        /// <summary>
        /// The setter replaces only firstLine, so SortSelection keeps returning the constructor's
        /// placeholder unless a subclass reassigns the protected keywordsHeader.
        /// </summary>
        internal PdfRenderNode ReplaceConnection
        {
            get { return firstLine; }
            set { firstLine = value; }
        }

        internal PdfRenderNode SortSelection
        {
            get { return keywordsHeader; }
        }

        /// <summary>
        /// The state-change hooks that follow take only the graphics state and do nothing in this
        /// base.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void UncheckSelection(PdfRenderingGraphicsState state) { }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void ResolveContext(PdfRenderingGraphicsState state) { }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void DisableReference(PdfRenderingGraphicsState state) { }

        /// <summary>
        /// These path hooks receive the path, the state and a flag, and three of them also take a
        /// fill mode. They are empty here, so the flag's meaning is left to overriding classes.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
#pragma warning disable IDE0060 // Remove unused parameter
        internal virtual void DisconnectBuilder(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, bool flag) { }
#pragma warning restore IDE0060 // Remove unused parameter

        [EditorBrowsable(EditorBrowsableState.Never)]
#pragma warning disable IDE0060 // Remove unused parameter
        internal virtual void OpenBookmark(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, bool flag) { }
#pragma warning restore IDE0060 // Remove unused parameter

        [EditorBrowsable(EditorBrowsableState.Never)]
#pragma warning disable IDE0060 // Remove unused parameter
        internal virtual void ConnectView(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, bool flag) { }
#pragma warning restore IDE0060 // Remove unused parameter

        [EditorBrowsable(EditorBrowsableState.Never)]
#pragma warning disable IDE0060 // Remove unused parameter
        internal virtual void SaveResource(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, bool flag) { }
#pragma warning restore IDE0060 // Remove unused parameter

        /// <summary>
        /// Takes a path and the state but no flag or fill mode; empty in this base.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void CloseIcon(ExtensibleGraphicPath path, PdfRenderingGraphicsState state) { }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void AllocateWindow() { }

        /// <summary>
        /// The shading, image and pattern hooks are empty here; CopyToolbox is the one that
        /// receives a pattern without a graphics state.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
#pragma warning disable IDE0060 // Remove unused parameter
        internal virtual void SplitWindow(GraphicShading shading, PdfRenderingGraphicsState state, bool firstFlag, bool secondFlag) { }
#pragma warning restore IDE0060 // Remove unused parameter

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void BuildTreeNode(GraphicImage image, PdfRenderingGraphicsState state) { }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void HideTreeNode(GraphicImage image, PdfRenderingGraphicsState state) { }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void ReduceStore(GraphicPattern pattern, PdfRenderingGraphicsState state) { }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void CopyToolbox(GraphicPattern pattern) { }

        /// <summary>
        /// The only path hook that also receives a PdfMatrix; the base ignores every argument.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
#pragma warning disable IDE0060 // Remove unused parameter
        internal virtual void FindActivator(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfMatrix matrix, bool flag) { }
#pragma warning restore IDE0060 // Remove unused parameter

        /// <summary>
        /// Uncheck and SortMemory receive a double array with the state; the base reads neither.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void Uncheck(double[] values, PdfRenderingGraphicsState state) { }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void AllocateComponent(PdfRenderingGraphicsState state) { }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void PublishTeltanex(PdfRenderingGraphicsState state) { }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void SortMemory(double[] values, PdfRenderingGraphicsState state) { }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void ReduceMethod(PdfRenderingGraphicsState state) { }

        /// <summary>
        /// Receives two double arrays plus a transparency group, while ExtractNetwork takes the
        /// group with only the state; both do nothing here.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
#pragma warning disable IDE0060 // Remove unused parameter
        internal virtual void ShowAspect(double[] values, double[] otherValues, PdfRenderingGraphicsState state, PdfTransparencyGroup group) { }
#pragma warning restore IDE0060 // Remove unused parameter

        [EditorBrowsable(EditorBrowsableState.Never)]
#pragma warning disable IDE0060 // Remove unused parameter
        internal virtual void ExtractNetwork(PdfRenderingGraphicsState state, PdfTransparencyGroup group) { }
#pragma warning restore IDE0060 // Remove unused parameter

        /// <summary>
        /// Parameterless hook like AllocateWindow; it has no behavior unless a subclass overrides
        /// it.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void AddMenu() { }
    }

}
