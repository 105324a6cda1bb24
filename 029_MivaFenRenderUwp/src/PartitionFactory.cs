using System.ComponentModel;
using MivaFen;
using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

#if WINDOWS_UWP
namespace MivaFen.Render.Uwp
#elif PDF_RENDER_WPF
namespace SeldaZo
#else
namespace MivaFen.Render.Desktop
#endif
{
    internal class PartitionFactory
    {

        protected PdfRenderNode idToken;

        protected PdfRenderNode userDataToken;

        internal PartitionFactory()
        {
            idToken = new PdfRenderNode(
                PdfRenderCommand.None);

            idToken.CTM = new PdfMatrix();

            userDataToken = idToken;
        }

        internal PdfRenderNode SortAssembly
        {
            get { return idToken; }
            set { idToken = value; }
        }

        internal PdfRenderNode ClearControl
        {
            get { return userDataToken; }
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal virtual void NavigateEditor(PdfRenderingGraphicsState State)
        {
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal virtual void FreeQueue(PdfRenderingGraphicsState State)
        {
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal virtual void JoinToolbox(PdfRenderingGraphicsState State)
        {
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal virtual void CopyImage(ExtensibleGraphicPath path, PdfRenderingGraphicsState State, bool strokeAdjust)
        {
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal virtual void CheckEmulator(ExtensibleGraphicPath path, PdfRenderingGraphicsState State, PdfFillMode fillMode, bool textClip)
        {
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal virtual void OrderReference(ExtensibleGraphicPath path, PdfRenderingGraphicsState State, PdfFillMode fillMode, bool textClip)
        {
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal virtual void ExtractSelection(ExtensibleGraphicPath path, PdfRenderingGraphicsState State, PdfFillMode fillMode, bool textClip)
        {
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal virtual void DeployAddin(ExtensibleGraphicPath path, PdfRenderingGraphicsState State)
        {
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal virtual void ChangeView()
        {
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal virtual void SplitTemplate(GraphicShading shading, PdfRenderingGraphicsState State, bool softMask, bool stroke)
        {
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal virtual void UncheckNetwork(GraphicImage image, PdfRenderingGraphicsState State)
        {
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal virtual void QuoteResource(GraphicImage mask, PdfRenderingGraphicsState State)
        {
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal virtual void BatchBuildComponent(GraphicPattern tilingPattern, PdfRenderingGraphicsState State)
        {
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal virtual void OrderPage(GraphicPattern tilingPattern)
        {
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal virtual void SearchPlugin(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfMatrix patternMatrix, bool stroke)
        {
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal virtual void BuildActivator(double[] backDropColor, PdfRenderingGraphicsState State)
        {
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal virtual void UpdateFile(PdfRenderingGraphicsState State)
        {
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal virtual void SelectFile(PdfRenderingGraphicsState State)
        {
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal virtual void OpenMemory(double[] color, PdfRenderingGraphicsState State)
        {
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal virtual void ConnectAspect(PdfRenderingGraphicsState State)
        {
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal virtual void DisposeClient(double[] group, double[] bbox, PdfRenderingGraphicsState State, PdfTransparencyGroup transparencyGroup)
        {
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal virtual void OrderDevice(PdfRenderingGraphicsState State, PdfTransparencyGroup transparencyGroup)
        {
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal virtual void SelectEmulator()
        {
        }
    }
}
