/*
 * Holds the root of a render-node tree plus a second node reference, and declares virtual hooks
 * that take paths, graphics state, shadings, images, patterns, value arrays and transparency
 * groups. Each hook has an empty body here, so subclasses supply the behavior. Calling a hook that
 * a subclass does not override does nothing.
 */
using System.ComponentModel;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;
using MivaFen.Graphics;
namespace MivaFen.Render.Xamarin.Mac
{
    internal class ComponentCollection
    {
        /// <summary>
        /// Root of the tree; it starts as a node with PdfRenderCommand.None and a freshly
        /// constructed PdfMatrix as its CTM.
        /// </summary>
        protected PdfRenderNode rootOutput;
        /// <summary>
        /// Starts out as the same node as rootOutput. Setting ToggleWindow replaces only
        /// rootOutput, so after a set the two fields can refer to different nodes.
        /// </summary>
        protected PdfRenderNode querySet;
        internal ComponentCollection()
        {
            this.rootOutput = new PdfRenderNode(PdfRenderCommand.None);
            this.rootOutput.CTM = new PdfMatrix();
            this.querySet = this.rootOutput;
        }
        internal PdfRenderNode ToggleWindow
        {
            get
            {
                return this.rootOutput;
            }
            set
            {
                this.rootOutput = value;
            }
        }
        /// <summary>
        /// Read-only from outside; querySet is protected, so only this class or a subclass can
        /// change it.
        /// </summary>
        internal PdfRenderNode RegisterSolution
        {
            get
            {
                return this.querySet;
            }
        }
        /// <summary>
        /// EditorBrowsableState.Never only hides these hooks from editor completion lists; it has
        /// no run-time effect, and they stay callable within the assembly.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void NavigateBitmap(PdfRenderingGraphicsState state)
        {
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void DisconnectQueue(PdfRenderingGraphicsState state)
        {
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void DisconnectDevice(PdfRenderingGraphicsState state)
        {
        }
        /// <summary>
        /// The path hooks share a path-plus-state shape, and three of them also take a PdfFillMode.
        /// The base ignores every argument, including the trailing flag.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void TestQueue(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, bool flag)
        {
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void PublishView(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, bool flag)
        {
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void ProcessRegistry(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, bool flag)
        {
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void ExtractProcess(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, bool flag)
        {
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void NavigateStore(ExtensibleGraphicPath path, PdfRenderingGraphicsState state)
        {
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void PublishAddin()
        {
        }
        /// <summary>
        /// Like every hook here, it returns without touching the node tree, so a base instance
        /// records nothing.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void JoinTextFile(GraphicShading shading, PdfRenderingGraphicsState state, bool firstFlag, bool secondFlag)
        {
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void UnregisterStub(GraphicImage image, PdfRenderingGraphicsState state)
        {
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void InsertProject(GraphicImage image, PdfRenderingGraphicsState state)
        {
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void JoinAspect(GraphicPattern pattern, PdfRenderingGraphicsState state)
        {
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void ToggleCommand(GraphicPattern pattern)
        {
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void OrderFile(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfMatrix matrix, bool flag)
        {
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void TestImage(double[] values, PdfRenderingGraphicsState state)
        {
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void DeployVector(PdfRenderingGraphicsState state)
        {
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void DisableDisk(PdfRenderingGraphicsState state)
        {
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void RebuildSymbol(double[] values, PdfRenderingGraphicsState state)
        {
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void ChangeForm(PdfRenderingGraphicsState state)
        {
        }
        /// <summary>
        /// Takes two value arrays, the state and a transparency group, and the base implementation
        /// reads none of them.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void ChangeStub(double[] firstValues, double[] secondValues, PdfRenderingGraphicsState state, PdfTransparencyGroup group)
        {
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void FormatToolbar(PdfRenderingGraphicsState state, PdfTransparencyGroup group)
        {
        }
        /// <summary>
        /// Parameterless, like PublishAddin, so it only does something when a subclass overrides
        /// it.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void ReplacePartition()
        {
        }
    }
}
