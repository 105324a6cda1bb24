/*
 * Base class for objects that receive drawing operations. It keeps the first and the current node
 * of a PdfRenderNode chain and declares virtual hooks with empty bodies for graphics state, paths,
 * fill modes, shading, images, patterns, value arrays and transparency groups. A subclass
 * overrides only the hooks it needs, and a call to any other hook does nothing.
 * EditorBrowsable(Never) on every hook only hides it from editor completion lists and has no
 * effect at run time.
 */
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Graphics;
using System.ComponentModel;
using MivaFen.Rendering.RenderingSurfaces;
namespace MivaFen.Render.Uwp
{
    class EmulatorEventArgs
    {
        /// <summary>
        /// Current node; it can be replaced through OrderToolbar.
        /// </summary>
        protected PdfRenderNode generatorAvailable;
        /// <summary>
        /// First node of the chain; it is set once in the constructor and exposed read-only through
        /// UncheckSelection.
        /// </summary>
        protected PdfRenderNode firstNames;

        /// <summary>
        /// Both fields start on one node with command None and a new PdfMatrix as its CTM, so first
        /// and current are the same object until OrderToolbar is set.
        /// </summary>
        internal EmulatorEventArgs()
        {
            generatorAvailable = new PdfRenderNode(PdfRenderCommand.None);
            generatorAvailable.CTM = new PdfMatrix();
            firstNames = generatorAvailable;
        }

        /// <summary>
        /// Setting this leaves UncheckSelection unchanged, so the starting node stays reachable.
        /// </summary>
        internal PdfRenderNode OrderToolbar
        {
            get { return generatorAvailable; }
            set { generatorAvailable = value; }
        }

        internal PdfRenderNode UncheckSelection
        {
            get { return firstNames; }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void FormatAssembly(PdfRenderingGraphicsState state)
        {

        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void IncreaseServer(PdfRenderingGraphicsState state)
        {

        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void FindMenu(PdfRenderingGraphicsState state)
        {

        }

        /// <summary>
        /// Path hooks take the path, the graphics state and a flag; the three that follow also
        /// receive a fill mode.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void ShowBuilder(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, bool flag)
        {

        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void SearchToolbox(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, bool flag)
        {

        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void FormatReference(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, bool flag)
        {

        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void CloneVector(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, bool flag)
        {

        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void SortActivator(
            ExtensibleGraphicPath path,
            PdfRenderingGraphicsState state)
        {

        }

        /// <summary>
        /// Takes no arguments, like AddContext at the end.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void UncheckAddin()
        {
        }

        /// <summary>
        /// Shading, image and pattern hooks follow; TestNetwork receives only the pattern, with no
        /// graphics state.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void AllocateStream(GraphicShading shading, PdfRenderingGraphicsState state, bool firstFlag, bool secondFlag)
        {

        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void RebuildIcon(GraphicImage image, PdfRenderingGraphicsState state)
        {

        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void ResolveDeployment(GraphicImage image, PdfRenderingGraphicsState state)
        {

        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void BuildAspect(GraphicPattern pattern, PdfRenderingGraphicsState state)
        {

        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void TestNetwork(GraphicPattern pattern)
        {

        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void ConnectView(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfMatrix matrix, bool flag)
        {

        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void JoinMenu(double[] values, PdfRenderingGraphicsState state)
        {

        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void ProcessFunction(PdfRenderingGraphicsState state)
        {

        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void FreeDeployment(PdfRenderingGraphicsState state)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void RemoveOptions(double[] values, PdfRenderingGraphicsState state)
        {

        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void FindSymbol(PdfRenderingGraphicsState state)
        {

        }

        /// <summary>
        /// The two transparency-group hooks receive the group along with the state, and
        /// CloseResource also takes two value arrays.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void CloseResource(double[] values, double[] otherValues, PdfRenderingGraphicsState state, PdfTransparencyGroup group)
        {

        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void DisableDomain(PdfRenderingGraphicsState state, PdfTransparencyGroup group)
        {

        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void AddContext()
        {

        }
    }
}
