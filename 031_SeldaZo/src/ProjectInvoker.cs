/*
 * Base for classes that react to drawing events. It keeps a current render node and a root node,
 * and declares virtual hooks that take graphics state together with paths, shadings, images,
 * patterns, value arrays or transparency groups. Every hook has an empty body, so a subclass
 * overrides just the events it handles and the rest do nothing. Both nodes start as the same
 * None-command node built in the constructor; LoadMemory can later replace the current node, and
 * nothing in this class replaces the root.
 */
using System.ComponentModel;
using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace SeldaZo
{
    internal class ProjectInvoker
    {
        /// <summary>
        /// Current node, readable and replaceable through LoadMemory.
        /// </summary>
        protected PdfRenderNode propStoreToken;
        /// <summary>
        /// Root node, set in the constructor and exposed read-only through CheckTeltanex.
        /// </summary>
        protected PdfRenderNode reasonEnabled;

        internal ProjectInvoker()
        {
            propStoreToken = new PdfRenderNode(PdfRenderCommand.None);
            // The root gets a fresh PdfMatrix as its CTM, so its transform is not left unset.
            propStoreToken.CTM = new PdfMatrix();
            // Sharing one object makes the current and root nodes identical until LoadMemory is
            // assigned.
            reasonEnabled = propStoreToken;
        }

        internal PdfRenderNode LoadMemory
        {
            get
            {
                return propStoreToken;
            }
            set
            {
                propStoreToken = value;
            }
        }

        internal PdfRenderNode CheckTeltanex
        {
            get
            {
                return reasonEnabled;
            }
        }

        /// <summary>
        /// EditorBrowsable Never only hides these hooks from IntelliSense; it has no effect at run
        /// time.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void IncreaseDomain(PdfRenderingGraphicsState state) { }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void ConnectPartition(PdfRenderingGraphicsState state) { }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void TestDialog(PdfRenderingGraphicsState state) { }

        /// <summary>
        /// The path hooks from here to SavePartition receive an ExtensibleGraphicPath, such as the
        /// rectangle path BitmapType builds; four of them also take a bool flag.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void AllocateRegistry(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, bool flag) { }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void IncreaseEditor(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, bool flag) { }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void GenerateXmlFile(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, bool flag) { }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void FreeBitmap(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, bool flag) { }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void SavePartition(ExtensibleGraphicPath path, PdfRenderingGraphicsState state) { }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void IncreaseFile() { }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void DisconnectProcess(GraphicShading shading, PdfRenderingGraphicsState state, bool flag, bool otherFlag) { }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void IncreaseComponent(GraphicImage image, PdfRenderingGraphicsState state) { }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void QuoteIcon(GraphicImage image, PdfRenderingGraphicsState state) { }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void FormatMenu(GraphicPattern pattern, PdfRenderingGraphicsState state) { }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void JoinXmlFile(GraphicPattern pattern) { }

        /// <summary>
        /// Also path-based, but it is given an explicit PdfMatrix alongside the state.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void ClearXmlFile(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfMatrix matrix, bool flag) { }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void ReplaceFunction(double[] values, PdfRenderingGraphicsState state) { }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void TestCommand(PdfRenderingGraphicsState state) { }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void QuoteDialog(PdfRenderingGraphicsState state) { }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void DisposeProcess(double[] values, PdfRenderingGraphicsState state) { }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void JoinVector(PdfRenderingGraphicsState state) { }

        /// <summary>
        /// This hook and CopyMenu are the only ones given a PdfTransparencyGroup.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void ToggleConnection(double[] values, double[] otherValues, PdfRenderingGraphicsState state, PdfTransparencyGroup group) { }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void CopyMenu(PdfRenderingGraphicsState state, PdfTransparencyGroup group) { }

        /// <summary>
        /// ReduceContext and IncreaseFile are the only hooks without parameters.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void ReduceContext() { }
    }
}
