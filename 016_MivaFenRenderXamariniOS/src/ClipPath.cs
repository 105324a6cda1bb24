/*
 * Declares an enum of twenty-four members that take the default values from 0 upward. It also
 * declares six internal delegate types whose parameters are a rendering graphics state, optionally
 * with a shading, or with a path, fill mode and text-path flag.
 */
using MivaFen;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Graphics;
using System.IO;

namespace MivaFen.Render.Xamarin.iOS
{
    enum NodeCollection
    {
        timerList,
        reasonLength,
        categoryAvailable,
        nameSet,
        previousUri,
        messageCollection,
        categoryCount,
        filterPosition,
        wrapperCount,
        handlerToken,
        variableDisposed,
        namesAvailable,
        nameInstance,
        childColor,
        lastUserData,
        optionsList,
        nextVariable,
        handlerCache,
        lastPath,
        valuesSet,
        currentUri,
        optionsDisposed,
        versionCollection,
        childPath
    }

    internal delegate void Directory(PdfRenderingGraphicsState gs);

    internal delegate void EditorProvider(GraphicShading sh, PdfRenderingGraphicsState gs);

    internal delegate void FunctionAttribute(PdfRenderingGraphicsState gs);

    /// <summary>
    /// The three path delegates share one signature, so one method fits any of them, though the
    /// delegate types stay distinct and are not convertible.
    /// </summary>
    internal delegate void ProcessCollection(ExtensibleGraphicPath path, PdfRenderingGraphicsState gs, MivaFen.Graphics.PdfFillMode fillMode, bool isTextPath);

    internal delegate void ControlDesigner(ExtensibleGraphicPath path, PdfRenderingGraphicsState gs, MivaFen.Graphics.PdfFillMode fillMode, bool isTextPath);

    internal delegate void FormSet(ExtensibleGraphicPath path, PdfRenderingGraphicsState gs, MivaFen.Graphics.PdfFillMode fillMode, bool isTextPath);
}
