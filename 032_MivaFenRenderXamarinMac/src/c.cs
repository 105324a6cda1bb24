/*
 * Declares three enums and five delegate types. The enum members take implicit values from
 * declaration order starting at 0, so inserting or reordering a member renumbers every member
 * after it. Three delegates take a path, graphics state, fill mode and text-path flag; two take
 * only a graphics state.
 */
using MivaFen.Graphics;
using MivaFen.Rendering.Core;
using MivaFen.Rendering;

namespace MivaFen.Render.Xamarin.Mac
{
    internal enum MemoryScope
    {
        lineInstance,
        sessionMap,
        versionInitialized,
        messageLength,
        uriCount
    }

    internal enum TextFile
    {
        lineInstance,
        sessionMap,
        versionInitialized,
        messageLength,
        uriCount,
        firstCancel,
        logInstance,
        timerMap,
        propStoreCollection,
        managerAvailable,
        nodeID,
        childFilter,
        dataID,
        filterHandle,
        syncObjectEnabled,
        query,
        firstData,
        lastColor,
        syncObjectToken,
        colorCollection,
        outputList,
        firstColor,
        addressDisposed,
        uriEnabled
    }

    internal enum VectorToken
	{
		lineInstance,
		sessionMap,
		versionInitialized,
		messageLength
    }

    /// <summary>
    /// These three delegates share one signature but are distinct types, so an instance of one
    /// cannot be assigned to another without wrapping it.
    /// </summary>
    internal delegate void TreeNodeEditor(GraphicPath path, PdfRenderingGraphicsState gs, PdfFillMode fillMode, bool isTextPath);
    internal delegate void SelectionSite(GraphicPath path, PdfRenderingGraphicsState gs, PdfFillMode fillMode, bool isTextPath);
    internal delegate void ImageInvoker(GraphicPath path, PdfRenderingGraphicsState gs, PdfFillMode fillMode, bool isTextPath);
    internal delegate void TemplateContext(PdfRenderingGraphicsState gs);
    internal delegate void OutlineDesigner(PdfRenderingGraphicsState gs);
}
