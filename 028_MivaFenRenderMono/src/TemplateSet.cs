/*
 * Holds a root PdfRenderNode and a current node. It also declares empty virtual hooks that take
 * paths, graphics states, fill modes, shadings, images, patterns, matrices, value arrays and
 * transparency groups. Each hook does nothing here, so a subclass overrides only the calls it
 * handles and the rest are ignored. Every hook is hidden from editor completion lists through
 * EditorBrowsableState.Never.
 */
using System.ComponentModel;
using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Mono {
    internal class TemplateSet {
        /// <summary>
        /// The root node is assigned in the constructor. CleanDeployment exposes it without a
        /// setter, though subclasses can still reach the protected field.
        /// </summary>
        protected PdfRenderNode firstTimer;
        /// <summary>
        /// The current node starts as the root and is replaced through the DisconnectXmlFile
        /// setter.
        /// </summary>
        protected PdfRenderNode currentWrapper;

        internal TemplateSet() {
            // The root carries command None and a fresh PdfMatrix as its CTM. Current and root are
            // the same object until the setter changes current.
            currentWrapper = new PdfRenderNode(PdfRenderCommand.None);
            currentWrapper.CTM = new PdfMatrix();
            firstTimer = currentWrapper;
        }

        /// <summary>
        /// Setting this moves only the current pointer, so CleanDeployment still returns the first
        /// node.
        /// </summary>
        internal PdfRenderNode DisconnectXmlFile {
            get { return currentWrapper; }
            set { currentWrapper = value; }
        }

        internal PdfRenderNode CleanDeployment {
            get { return firstTimer; }
        }

        /// <summary>
        /// Each hook below has an empty body, so calling it on a plain TemplateSet has no effect.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void QuoteAspect(PdfRenderingGraphicsState state) { }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void ExitBookmark(PdfRenderingGraphicsState state) { }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void ProcessGroup(PdfRenderingGraphicsState state) { }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void SplitWindow(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, bool flag) { }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void ConnectControl(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, bool flag) { }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void UpdateQueue(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, bool flag) { }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void IncreaseDockingPane(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, bool flag) { }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void OrderClient(ExtensibleGraphicPath path, PdfRenderingGraphicsState state) { }

        /// <summary>
        /// BatchBuildCommand and RemoveCondition take no arguments, so an override can act only on
        /// the node fields and its own state.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void BatchBuildCommand() { }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void UnregisterAddin(GraphicShading shading, PdfRenderingGraphicsState state, bool firstFlag, bool secondFlag) { }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void UncheckDatabase(GraphicImage image, PdfRenderingGraphicsState state) { }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void InsertTemplate(GraphicImage image, PdfRenderingGraphicsState state) { }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void IncreasePartition(GraphicPattern pattern, PdfRenderingGraphicsState state) { }

        /// <summary>
        /// SavePartition is the only pattern hook without a graphics state.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void SavePartition(GraphicPattern pattern) { }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void AttachActivator(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfMatrix matrix, bool flag) { }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void DeployPage(double[] values, PdfRenderingGraphicsState state) { }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void DetachToolbox(PdfRenderingGraphicsState state) { }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void ExtractDeployment(PdfRenderingGraphicsState state) { }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void DetachStore(double[] values, PdfRenderingGraphicsState state) { }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void QuoteMenuItem(PdfRenderingGraphicsState state) { }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void CheckPath(double[] firstValues, double[] secondValues, PdfRenderingGraphicsState state, PdfTransparencyGroup group) { }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void JoinForm(PdfRenderingGraphicsState state, PdfTransparencyGroup group) { }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void RemoveCondition() { }
    }
}
