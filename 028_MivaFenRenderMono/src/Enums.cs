/*
 * Declares three internal enums with implicit values and four void delegate types taking a path or
 * image plus a PdfRenderingGraphicsState.
 */
namespace MivaFen.Render.Mono
{
    /// <summary>
    /// Members take values 0 through 23 in declaration order, so inserting or reordering one shifts
    /// every later value.
    /// </summary>
    internal enum GroupResolver
    {
        namesAvailable,
        captionCache,
        namesID,
        outputMap,
        activeKeywords,
        activeHandler,
        parentColor,
        queryPosition,
        valuesEnabled,
        wrapperLength,
        syncObjectList,
        reasonInitialized,
        currentUrl,
        sessionMap,
        currentLine,
        firstFont,
        reasonInstance,
        currentHandler,
        lineCache,
        dataInstance,
        logPosition,
        rootValues,
        cancelPosition,
        uriHandle,
    }

    /// <summary>
    /// ResourceLayout has this exact signature, yet the two are distinct delegate types, so an
    /// instance of one cannot be assigned to the other.
    /// </summary>
    internal delegate void RegistryLayout(MivaFen.Rendering.Core.ExtensibleGraphicPath path, MivaFen.Rendering.PdfRenderingGraphicsState gs, MivaFen.Graphics.PdfFillMode fillMode, bool isTextPath);

    /// <summary>
    /// Same shape as RegistryLayout but without the fill mode.
    /// </summary>
    internal delegate void MethodConverter(MivaFen.Rendering.Core.ExtensibleGraphicPath path, MivaFen.Rendering.PdfRenderingGraphicsState gs, bool isTextPath);

    internal delegate void BookmarkSet(MivaFen.Rendering.Core.GraphicImage img, MivaFen.Rendering.PdfRenderingGraphicsState gs);

    /// <summary>
    /// Reuses the first five GroupResolver names with values 0 to 4, though comparing across the
    /// enums needs casts.
    /// </summary>
    internal enum ServerSet
    {
        namesAvailable,
        captionCache,
        namesID,
        outputMap,
        activeKeywords,
    }
    
    /// <summary>
    /// Same naming pattern again, with values 0 to 3.
    /// </summary>
    internal enum BitmapQueue
    {
        namesAvailable,
        captionCache,
        namesID,
        outputMap,
    }

    internal delegate void ResourceLayout(MivaFen.Rendering.Core.ExtensibleGraphicPath path, MivaFen.Rendering.PdfRenderingGraphicsState gs, MivaFen.Graphics.PdfFillMode fillMode, bool isTextPath);
}
