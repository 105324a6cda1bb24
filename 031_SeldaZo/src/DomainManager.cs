/*
 * Holds the root of a render-node tree and a current-node reference, plus virtual drawing hooks
 * for paths, shadings, images, patterns, graphics states and transparency groups. Every hook here
 * has an empty body, so calling one on this class does nothing; a derived class overrides the ones
 * it handles. The constructor makes the root node with command None and a new PdfMatrix as its
 * CTM, and the current node starts at that root.
 */
using System.ComponentModel;
using System.Windows;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Graphics;

namespace SeldaZo
{
    internal class DomainManager
    {
        /// <summary>
        /// Root of the node tree, returned by CloseEditor; nothing in this class reassigns it after
        /// the constructor.
        /// </summary>
        protected PdfRenderNode syncObjectHandle;
        /// <summary>
        /// Current node, read through IncreaseGroup.
        /// </summary>
        protected PdfRenderNode lastLog;

        internal DomainManager()
            : base()
        {
            this.syncObjectHandle = new PdfRenderNode(PdfRenderCommand.None);
            this.syncObjectHandle.CTM = new PdfMatrix();

            // Both fields start on the same node, so until one is changed, CloseEditor and
            // IncreaseGroup return the same object.
            this.lastLog = this.syncObjectHandle;
        }

        internal PdfRenderNode CloseEditor
        {
            get { return this.syncObjectHandle; }
        }

        internal PdfRenderNode IncreaseGroup
        {
            get { return this.lastLog; }
        }

        /// <summary>
        /// EditorBrowsableState.Never hides these hooks from editor IntelliSense lists; it does not
        /// change how they can be called or overridden.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void UncheckTextFile(PdfRenderingGraphicsState state)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void ReplaceDirectory(PdfRenderingGraphicsState state)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void DisposeEditor(PdfRenderingGraphicsState state)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void EditForm(GraphicPath path, PdfRenderingGraphicsState state, bool flag)
        {
        }

        /// <summary>
        /// The fill-mode variants get the PdfFillMode to apply, in addition to the path, the
        /// graphics state and a flag.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void ToggleFunction(GraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, bool flag)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void BatchBuildAssembly(GraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, bool flag)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void QuoteProcess(GraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, bool flag)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void JoinQueue(GraphicPath path, PdfRenderingGraphicsState state)
        {
        }

        /// <summary>
        /// CloseSelection and EditSelection take no arguments, so any state they act on has to be
        /// held by the derived class itself.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void CloseSelection()
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void InsertFunction(GraphicShading shading, PdfRenderingGraphicsState state, bool firstFlag, bool secondFlag)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void ProcessEmulator(GraphicImage image, PdfRenderingGraphicsState state)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void LoadMenu(GraphicImage image, PdfRenderingGraphicsState state)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void ExtractToolbar(GraphicPattern pattern, PdfRenderingGraphicsState state)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void DeleteDomain(GraphicPattern pattern)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void EditOptions(GraphicPath path, PdfRenderingGraphicsState state, PdfMatrix matrix, bool flag)
        {
        }

        /// <summary>
        /// TestActivity and IncreaseDrive take raw double arrays with the state; this class puts no
        /// rule on their length.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void TestActivity(double[] values, PdfRenderingGraphicsState state)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void EnableActivity(PdfRenderingGraphicsState state)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void GenerateProject(PdfRenderingGraphicsState state)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void IncreaseDrive(double[] values, PdfRenderingGraphicsState state)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void UnregisterStream(PdfRenderingGraphicsState state)
        {
        }

        /// <summary>
        /// HidePackage takes two value arrays, and both transparency hooks take the
        /// PdfTransparencyGroup together with the state.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void HidePackage(double[] firstValues, double[] secondValues, PdfRenderingGraphicsState state, PdfTransparencyGroup group)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void SplitFile(PdfRenderingGraphicsState state, PdfTransparencyGroup group)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void EditSelection()
        {
        }
    }
}
