using System.ComponentModel;
using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Uwp
{
    /// <summary>
    /// Base drawing target whose hooks are all empty virtuals, so a subclass overrides only the
    /// operations it handles and every other call is silently ignored.
    /// </summary>
    internal class TreeNodeEventArgs
    {
        protected PdfRenderNode reasonHeader;
        protected PdfRenderNode currentData;

        /// <summary>
        /// The root node starts with no command and an identity matrix, and the current node begins
        /// as that same root.
        /// </summary>
        internal TreeNodeEventArgs()
        {
            // Built with PdfRenderCommand.None so the root itself draws nothing and only anchors
            // the tree.
            reasonHeader = new PdfRenderNode(PdfRenderCommand.None);
            reasonHeader.CTM = new PdfMatrix();
            currentData = reasonHeader;
        }

        /// <summary>
        /// Replaces the root only; the node read through ListVector keeps pointing at the old root.
        /// </summary>
        internal PdfRenderNode FreeTemplate
        {
            get { return reasonHeader; }
            set { reasonHeader = value; }
        }

        internal PdfRenderNode ListVector
        {
            get { return currentData; }
        }

        /// <summary>
        /// The attribute hides these hooks from IntelliSense outside the assembly; it has no effect
        /// at run time.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void RegisterView(PdfRenderingGraphicsState state) { }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void ExtractResource(PdfRenderingGraphicsState state) { }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void Allocate(PdfRenderingGraphicsState state) { }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void RemoveProject(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, bool flag) { }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void ClearStub(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, bool flag) { }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void JoinTextFile(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, bool flag) { }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void SelectBitmap(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, bool flag) { }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void SelectLine(ExtensibleGraphicPath path, PdfRenderingGraphicsState state) { }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void PublishReference() { }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void BatchBuildDrive(GraphicShading shading, PdfRenderingGraphicsState state, bool flag, bool secondFlag) { }
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void UnregisterStub(GraphicImage image, PdfRenderingGraphicsState state) { }
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void ReduceComponent(GraphicImage image, PdfRenderingGraphicsState state) { }
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void SortImage(GraphicPattern pattern, PdfRenderingGraphicsState state) { }
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void UncheckAssembly(GraphicPattern pattern) { }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void RebuildAssembly(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfMatrix matrix, bool flag) { }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void ShowPlugin(double[] values, PdfRenderingGraphicsState state) { }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void CleanServer(PdfRenderingGraphicsState state) { }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void BuildAction(PdfRenderingGraphicsState state) { }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void InsertBitmap(double[] values, PdfRenderingGraphicsState state) { }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void AddEmulator(PdfRenderingGraphicsState state) { }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void GenerateServer(double[] values, double[] otherValues, PdfRenderingGraphicsState state, PdfTransparencyGroup group) { }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void EnableXmlFile(PdfRenderingGraphicsState state, PdfTransparencyGroup group) { }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void EditToolbar() { }
    }
}
