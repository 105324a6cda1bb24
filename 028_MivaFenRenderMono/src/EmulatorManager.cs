/*
 * Base class for a render-node builder. It keeps a current node and a root node, and offers a set
 * of virtual hooks taking paths, shadings, images, patterns, value arrays, matrices, transparency
 * groups and graphics state. Every hook here has an empty body, so calling one on this class does
 * nothing; behaviour comes only from subclasses that override them. Construction makes a single
 * command-less node and uses it as both the current node and the root. After that, CloseAssembly
 * can move the current node while ExitBuilder still returns the starting node.
 */
namespace MivaFen.Render.Mono
{
    using System.ComponentModel;
    using MivaFen.Rendering;
    using MivaFen.Rendering.Core;

    internal class EmulatorManager
    {
        #region fields
        /// <summary>
        /// The node currently being built. It is protected, so subclasses can move it directly as
        /// well as through CloseAssembly.
        /// </summary>
        protected PdfRenderNode currentLog;
        /// <summary>
        /// The first node made by the constructor. ExitBuilder has no setter, but subclasses can
        /// still reassign this field.
        /// </summary>
        protected PdfRenderNode reasonHeader;
        #endregion

        #region methods
        internal EmulatorManager()
        {
            // PdfRenderCommand.None marks this node as a holder rather than a drawing command.
            // Giving it a freshly constructed matrix as its CTM means later nodes have a transform
            // to start from.
            currentLog = new PdfRenderNode(PdfRenderCommand.None);
            currentLog.CTM = new MivaFen.Graphics.PdfMatrix();
            // Both fields refer to the same object until the current node is moved.
            reasonHeader = currentLog;
        }

        /// <summary>
        /// The setter only swaps the reference. It does not link the old node to the new one.
        /// </summary>
        internal PdfRenderNode CloseAssembly
        {
            get
            {
                return currentLog;
            }
            set
            {
                currentLog = value;
            }
        }

        /// <summary>
        /// Returns the root even after CloseAssembly has moved the current node away from it.
        /// </summary>
        internal PdfRenderNode ExitBuilder
        {
            get
            {
                return reasonHeader;
            }
        }

        /// <summary>
        /// Each hook is hidden from editor completion. It is still callable and overridable inside
        /// the assembly.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void SortAddin(PdfRenderingGraphicsState state)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void FindContext(PdfRenderingGraphicsState state)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void FormatProject(PdfRenderingGraphicsState state)
        {
        }

        /// <summary>
        /// The bool is passed through unchanged for an override to interpret. This base ignores it,
        /// as it ignores all of its arguments.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void ListDevice(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, bool flag)
        {
        }

        /// <summary>
        /// This hook and the next two share a signature of path, state, fill mode and flag. Only
        /// the overriding class tells them apart.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void CloneProject(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, MivaFen.Graphics.PdfFillMode fillMode, bool flag)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void ClonePage(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, MivaFen.Graphics.PdfFillMode fillMode, bool flag)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void DeleteToolbox(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, MivaFen.Graphics.PdfFillMode fillMode, bool flag)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void UpdateConfig(ExtensibleGraphicPath path, PdfRenderingGraphicsState state)
        {
        }

        /// <summary>
        /// Takes no arguments, so an override can act only on its own fields, such as the current
        /// node.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void DeployOutline()
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void AddMemory(GraphicShading shading, PdfRenderingGraphicsState state, bool firstFlag, bool secondFlag)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void CleanConnection(GraphicImage image, PdfRenderingGraphicsState state)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void DisableSolution(GraphicImage image, PdfRenderingGraphicsState state)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void ExitComponent(GraphicPattern pattern, PdfRenderingGraphicsState state)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void UnregisterSelection(GraphicPattern pattern)
        {
        }

        /// <summary>
        /// Also receives a matrix, so an override can handle the path under a transform other than
        /// the state's own.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void EnablePlugin(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, MivaFen.Graphics.PdfMatrix matrix, bool flag)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void ViewAddin(double[] values, PdfRenderingGraphicsState state)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void Register(PdfRenderingGraphicsState state)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void ResolveTeltanex(PdfRenderingGraphicsState state)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void UnregisterActivator(double[] values, PdfRenderingGraphicsState state)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void BuildCondition(PdfRenderingGraphicsState state)
        {
        }

        /// <summary>
        /// Takes two value arrays and a transparency group along with the state. The base gives
        /// them no meaning.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void DisconnectStream(double[] firstValues, double[] secondValues, PdfRenderingGraphicsState state, MivaFen.Graphics.PdfTransparencyGroup group)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void BuildProcess(PdfRenderingGraphicsState state, MivaFen.Graphics.PdfTransparencyGroup group)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void JoinPartition()
        {
        }
        #endregion
    }
}
