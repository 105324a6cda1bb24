/*
 * Declares callback signatures for a PDF renderer's graphics operations, plus three enums with
 * implicit values. Every delegate takes a rendering graphics state. Some also take a path with a
 * fill mode and a text-path flag, a pattern dictionary with a stroke flag, or a form XObject with
 * a Type 3 glyph flag; the last two also pass a set of dictionaries named ancestors.
 */
using System.Collections.Generic;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace SeldaZo
{
    internal delegate void StreamSite(PdfRenderingGraphicsState gs);
    internal delegate void FunctionResolver(ExtensibleGraphicPath path, PdfRenderingGraphicsState gs, PdfFillMode fillMode, bool isTextPath);
    internal delegate void ConnectionResolver(PdfRenderingGraphicsState gs);
    internal delegate void BuilderType(ExtensibleGraphicPath path, PdfRenderingGraphicsState gs, bool isTextPath);
    internal delegate void ProcessHelper(PdfCosDictionary cosPattern, PdfRenderingGraphicsState gs, bool isStroke, HashSet<PdfCosDictionary> ancestors);
    internal delegate void QueueType(PdfRenderingGraphicsState gs);
    internal delegate void OptionsHelper(PdfRenderingGraphicsState gs);
    internal delegate void BuilderService(PdfCosStream formXObject, PdfRenderingGraphicsState gs, bool isType3Glyph, HashSet<PdfCosDictionary> ancestors);
    internal delegate void ActionList(ExtensibleGraphicPath path, PdfRenderingGraphicsState gs, PdfFillMode fillMode, bool isTextPath);

    /// <summary>
    /// Members number from zero in order, so urlList is 0 and namesToken is 23.
    /// </summary>
    internal enum FormManager
    {
        urlList,
        colorHeader,
        propStoreAvailable,
        nodeCount,
        activeVersion,
        keywordsCache,
        keywordsPosition,
        currentWrapper,
        lastId,
        lastPath,
        firstData,
        filterCollection,
        messageInstance,
        currentCategory,
        variableCount,
        optionsInitialized,
        outputAvailable,
        optionsToken,
        captionCount,
        activeNode,
        captionHandle,
        uriInstance,
        dataAvailable,
        namesToken
    }

    /// <summary>
    /// These three members match FormManager's first three by name and value, 0 to 2, so a cast
    /// between the two keeps the name.
    /// </summary>
    internal enum PackageCollection
    {
        urlList,
        colorHeader,
        propStoreAvailable
    }

    /// <summary>
    /// These match FormManager's first four members, 0 to 3.
    /// </summary>
    internal enum OptionsCollection
    {
        urlList,
        colorHeader,
        propStoreAvailable,
        nodeCount
    }
}
