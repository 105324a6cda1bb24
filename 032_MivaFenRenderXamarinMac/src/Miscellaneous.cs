/*
 * Declares enums and callback delegate types for the Mac renderer. The delegates take the
 * rendering graphics state, alone or with a path and fill mode, a form XObject stream, or a
 * pattern dictionary plus a stroke flag.
 */
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Graphics.ColorSpace;
using MivaFen.Graphics.Pattern;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Xamarin.Mac
{
    /// <summary>
    /// Members take the implicit int values 0 to 2.
    /// </summary>
    internal enum CommandManager
    {
        generatorCollection,
        previousColor,
        lastLog
    }

    /// <summary>
    /// Members take the values 0 to 23. The first three share names and values with CommandManager
    /// and EditorList, but the three are distinct types, so converting between them needs an
    /// explicit cast.
    /// </summary>
    internal enum DatabaseResolver
    {
        generatorCollection,
        previousColor,
        lastLog,
        urlLength,
        rootFilter,
        childCategory,
        categoryMap,
        reasonToken,
        previousLock,
        previousId,
        urlInstance,
        previousSyncObject,
        nextCancel,
        addressEnabled,
        lockEnabled,
        cancelInitialized,
        currentSession,
        addressInstance,
        rootUri,
        colorLength,
        rootCancel,
        managerCollection,
        activeKeywords,
        nodeMap
    }

    internal enum EditorList
    {
        generatorCollection,
        previousColor,
        lastLog,
        urlLength,
    }

    internal delegate void DialogContext(PdfCosStream formXObject, PdfRenderingGraphicsState gs, bool isType3Glyph);

    /// <summary>
    /// NetworkSite, Package and QueueToken have identical signatures, so one method can back any of
    /// them. A delegate instance of one type still cannot be assigned to another without wrapping.
    /// </summary>
    internal delegate void NetworkSite(ExtensibleGraphicPath path, PdfRenderingGraphicsState gs, PdfFillMode fillMode, bool isTextPath);

    internal delegate void Package(ExtensibleGraphicPath path, PdfRenderingGraphicsState gs, PdfFillMode fillMode, bool isTextPath);

    internal delegate void PluginEventArgs(PdfCosDictionary cosPattern, PdfRenderingGraphicsState gs, bool isStroke);

    internal delegate void ProcessTable(PdfRenderingGraphicsState gs);

    internal delegate void QueueToken(ExtensibleGraphicPath path, PdfRenderingGraphicsState gs, PdfFillMode fillMode, bool isTextPath);

    internal delegate void ResourceSerializer(PdfRenderingGraphicsState gs);

    internal delegate void StubInfo(PdfRenderingGraphicsState gs);
}
