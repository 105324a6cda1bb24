/*
 * Keeps a root PdfRenderNode and a current node, and declares virtual hooks for paths, shadings,
 * images, patterns, arrays of values, transparency groups and graphics states. Every hook is empty
 * here, so calling one on a plain PathSet has no effect until a subclass overrides it. The two
 * properties expose the root and the current node.
 */
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Graphics;
using System.ComponentModel;

namespace MivaFen.Render.Xamarin.iOS
{
    class PathSet
    {
        /// <summary>
        /// Root node, replaceable through ReplaceVector.
        /// </summary>
        protected PdfRenderNode rootQuery;
        /// <summary>
        /// Current node, which starts as the root. It is protected, so subclasses can reassign it;
        /// nothing here changes it after construction.
        /// </summary>
        protected PdfRenderNode address;

        /// <summary>
        /// Creates a root node carrying PdfRenderCommand.None with a new PdfMatrix as its CTM, and
        /// makes it the current node as well.
        /// </summary>
        internal PathSet()
        {
            rootQuery = new PdfRenderNode(PdfRenderCommand.None);
            rootQuery.CTM = new PdfMatrix();

            address = rootQuery;
        }

        /// <summary>
        /// Exposes the root. Assigning a new one leaves address pointing at the previous node until
        /// a subclass resets it.
        /// </summary>
        internal PdfRenderNode ReplaceVector
        {
            get
            {
                return rootQuery;
            }
            set
            {
                rootQuery = value;
            }
        }

        /// <summary>
        /// Read-only view of the current node held in address.
        /// </summary>
        internal PdfRenderNode AddMenuItem
        {
            get
            {
                return address;
            }
        }

        /// <summary>
        /// EditorBrowsable(Never) only hides this from editor completion and does not stop calls.
        /// Like every hook below, the body is empty and the graphics state argument is ignored.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void TestPage(Rendering.PdfRenderingGraphicsState navigationService)
        {

        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void JoinMenu(Rendering.PdfRenderingGraphicsState navigationService)
        {

        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void AddMemory(Rendering.PdfRenderingGraphicsState navigationService)
        {

        }

        /// <summary>
        /// The path hooks take an ExtensibleGraphicPath with the graphics state, some also a
        /// PdfFillMode, and an applyClipping flag; the base ignores all of them.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void ClearDockingPane(Rendering.Core.ExtensibleGraphicPath extensibleGraphicPath, Rendering.PdfRenderingGraphicsState navigationService, bool applyClipping)
        {

        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void ExtractTreeNode(Rendering.Core.ExtensibleGraphicPath extensibleGraphicPath, Rendering.PdfRenderingGraphicsState navigationService, PdfFillMode fillMode, bool applyClipping)
        {

        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void ChangeView(Rendering.Core.ExtensibleGraphicPath extensibleGraphicPath, Rendering.PdfRenderingGraphicsState navigationService, PdfFillMode fillMode, bool applyClipping)
        {
            
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void SplitControl(Rendering.Core.ExtensibleGraphicPath extensibleGraphicPath, Rendering.PdfRenderingGraphicsState navigationService, PdfFillMode fillMode, bool applyClipping)
        {
            
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void JoinToolbar(Rendering.Core.ExtensibleGraphicPath extensibleGraphicPath, Rendering.PdfRenderingGraphicsState navigationService)
        {
            
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void ListEditor()
        {

        }

        /// <summary>
        /// Takes a GraphicShading with flags for applying its bounding box and clipping, all
        /// ignored here.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void FormatPackage(Rendering.Core.GraphicShading graphicShading, Rendering.PdfRenderingGraphicsState navigationService, bool applyBBox, bool applyClipping)
        {

        }

        /// <summary>
        /// BatchBuildVector and ClearClient both take a GraphicImage with the graphics state and do
        /// nothing in the base.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void BatchBuildVector(Rendering.Core.GraphicImage graphicImage, Rendering.PdfRenderingGraphicsState navigationService)
        {

        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void ClearClient(Rendering.Core.GraphicImage graphicImage, Rendering.PdfRenderingGraphicsState navigationService)
        {

        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void DeployToolbar(Rendering.Core.GraphicPattern graphicPattern, Rendering.PdfRenderingGraphicsState navigationService)
        {
            
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void PublishProject(Rendering.Core.GraphicPattern graphicPattern)
        {
            
        }

        /// <summary>
        /// Unlike the other path hooks, this one also receives a base PdfMatrix; the base body
        /// ignores it.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void PublishTemplate(Rendering.Core.ExtensibleGraphicPath extensibleGraphicPath, Rendering.PdfRenderingGraphicsState navigationService, PdfMatrix baseCTM, bool applyClipping)
        {
            
        }

        /// <summary>
        /// CloseMenuItem and EnableDatabase receive a double array with the graphics state; neither
        /// reads them here.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void CloseMenuItem(double[] arrVars, Rendering.PdfRenderingGraphicsState navigationService)
        {
            
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void RegisterActivity(Rendering.PdfRenderingGraphicsState navigationService)
        {

        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void DisconnectClient(Rendering.PdfRenderingGraphicsState navigationService)
        {

        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void EnableDatabase(double[] arrVars, Rendering.PdfRenderingGraphicsState navigationService)
        {

        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void CopyForm(Rendering.PdfRenderingGraphicsState navigationService)
        {

        }

        /// <summary>
        /// Receives two double arrays and a PdfTransparencyGroup; SelectDevice below takes the
        /// group without arrays.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void SplitQueue(double[] arr1, double[] arr2, Rendering.PdfRenderingGraphicsState navigationService, PdfTransparencyGroup transparencyGroup)
        {

        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void SelectDevice(Rendering.PdfRenderingGraphicsState navigationService, PdfTransparencyGroup transparencyGroup)
        {
            
        }
        /// <summary>
        /// Takes no arguments, like ListEditor, and is empty.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void SortPane()
        {

        }
    }
}
