#if !PDF_RENDER_COMPACT_OFF
#if PDF_RENDER || PDF_RENDER_COMPACT
using System.ComponentModel;
using MivaFen.Rendering.Core;
using MivaFen.Rendering;
using MivaFen.Graphics;

namespace MivaFen.Render.Win
{
    internal class PaneSettings
    {
        protected PdfRenderNode variablePosition, variableCount;

        internal PaneSettings()
        {
            variablePosition = new PdfRenderNode(PdfRenderCommand.None);
            variablePosition.CTM = new PdfMatrix();
            variableCount = variablePosition;
        }

        internal PdfRenderNode FindActivator
        {
            get { return variablePosition; }
            set { variablePosition = value; }
        }

        internal PdfRenderNode ExitProject
        {
            get { return variableCount; }
        }

        #region Library Parts

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void ListReference(PdfRenderingGraphicsState activeManager) { }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void SearchIcon(PdfRenderingGraphicsState activeManager) { }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void QuotePage(PdfRenderingGraphicsState activeManager) { }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void ExtractAction(ExtensibleGraphicPath activeManager, PdfRenderingGraphicsState dataPosition, bool nextFilter) { }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void HideActivator(ExtensibleGraphicPath activeManager, PdfRenderingGraphicsState dataPosition, PdfFillMode nextFilter, bool managerToken) { }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void ChangeDeployment(ExtensibleGraphicPath activeManager, PdfRenderingGraphicsState dataPosition, PdfFillMode nextFilter, bool managerToken) { }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void SortAssistant(ExtensibleGraphicPath activeManager, PdfRenderingGraphicsState dataPosition, PdfFillMode nextFilter, bool managerToken) { }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void PrintMenu(ExtensibleGraphicPath activeManager, PdfRenderingGraphicsState dataPosition) { }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void SelectDockingPane() { }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void RegisterLine(GraphicShading activeManager, PdfRenderingGraphicsState dataPosition, bool nextFilter, bool managerToken) { }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void ResolveToolbox(GraphicImage activeManager, PdfRenderingGraphicsState dataPosition) { }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void ListCondition(GraphicImage activeManager, PdfRenderingGraphicsState dataPosition) { }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void IncreaseGroup(GraphicPattern activeManager, PdfRenderingGraphicsState dataPosition) { }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void Enable(GraphicPattern activeManager) { }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void EditPlugin(ExtensibleGraphicPath activeManager, PdfRenderingGraphicsState dataPosition, PdfMatrix nextFilter, bool managerToken) { }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void ViewDevice(double[] activeManager, PdfRenderingGraphicsState dataPosition) { }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void PublishPlugin(PdfRenderingGraphicsState activeManager) { }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void ViewOutline(PdfRenderingGraphicsState activeManager) { }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void PublishPath(double[] activeManager, PdfRenderingGraphicsState dataPosition) { }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void DetachActivator(PdfRenderingGraphicsState activeManager) { }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void LoadConnection(double[] activeManager, double[] dataPosition, PdfRenderingGraphicsState nextFilter, PdfTransparencyGroup managerToken) { }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void SaveDomain(PdfRenderingGraphicsState activeManager, PdfTransparencyGroup dataPosition) { }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void SortIcon() { }

        #endregion
    }

    internal class FormResolver
    {
        double activeManager, dataPosition;

        internal FormResolver() {}

        internal FormResolver(double activeManager, double dataPosition)
        {
            this.activeManager = activeManager;
            this.dataPosition = dataPosition;
        }

        internal double BuildMenu
        {
            get { return activeManager; }
            set { activeManager = value; }
        }

        internal double OrderProject
        {
            get { return dataPosition; }
            set { dataPosition = value; }
        }
    }
}
#endif
#endif
