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
    internal class BookmarkFactory
    {
        protected PdfRenderNode filterSet;
        protected PdfRenderNode nextName;

        /// <summary>
        /// The root node starts with no command and an identity matrix, and the current node begins
        /// as that same root.
        /// </summary>
        internal BookmarkFactory()
        {
            // Built with PdfRenderCommand.None so the root itself draws nothing and only anchors
            // the tree.
            filterSet = new PdfRenderNode(PdfRenderCommand.None);
            filterSet.CTM = new PdfMatrix();
            nextName = filterSet;
        }

        /// <summary>
        /// Replaces the root only; the node read through ListVector keeps pointing at the old root.
        /// </summary>
        internal PdfRenderNode FreeTemplate
        {
            get { return filterSet; }
            set { filterSet = value; }
        }

        internal PdfRenderNode ListVector
        {
            get { return nextName; }
        }

        /// <summary>
        /// The attribute hides these hooks from IntelliSense outside the assembly; it has no effect
        /// at run time.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void DisposeOutline(PdfRenderingGraphicsState state) { }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void RegisterConnection(PdfRenderingGraphicsState state) { }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void DetachActivator(PdfRenderingGraphicsState state) { }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void IncreaseStub(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, bool flag) { }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void AddContext(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, bool flag) { }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void JoinTextFile(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, bool flag) { }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void OpenDrive(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, bool flag) { }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void BuildTemplate(ExtensibleGraphicPath path, PdfRenderingGraphicsState state) { }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void DisableActivator() { }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void TestProcess(GraphicShading shading, PdfRenderingGraphicsState state, bool flag, bool secondFlag) { }
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void BatchBuildBitmap(GraphicImage image, PdfRenderingGraphicsState state) { }
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void SortConfig(GraphicImage image, PdfRenderingGraphicsState state) { }
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void SplitCondition(GraphicPattern pattern, PdfRenderingGraphicsState state) { }
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void RebuildSymbol(GraphicPattern pattern) { }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void FreeReference(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfMatrix matrix, bool flag) { }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void CleanXmlFile(double[] values, PdfRenderingGraphicsState state) { }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void GenerateAddin(PdfRenderingGraphicsState state) { }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void RegisterAssistant(PdfRenderingGraphicsState state) { }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void InsertBitmap(double[] values, PdfRenderingGraphicsState state) { }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void AddEmulator(PdfRenderingGraphicsState state) { }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void CheckNode(double[] values, double[] otherValues, PdfRenderingGraphicsState state, PdfTransparencyGroup group) { }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void ViewRegistry(PdfRenderingGraphicsState state, PdfTransparencyGroup group) { }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void ViewPartition() { }
    }
}
