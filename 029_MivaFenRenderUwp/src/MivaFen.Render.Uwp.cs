using System.Collections.Generic;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Rendering;

// ReSharper disable CheckNamespace
// ReSharper disable UnusedMember.Local
// ReSharper disable TooManyDependencies
// ReSharper disable UseStringInterpolation
// ReSharper disable UnusedMethodReturnValue.Global
// ReSharper disable AccessToStaticMemberViaDerivedType
// ReSharper disable InconsistentNaming
// ReSharper disable MemberCanBeMadeStatic.Local
// ReSharper disable UseObjectOrCollectionInitializer
namespace MivaFen.Render.Uwp;

internal delegate void AddinDictionary(Rendering.Core.GraphicImage img, PdfRenderingGraphicsState gs);
internal delegate void AspectSerializer(PdfCosDictionary cosPattern, PdfRenderingGraphicsState gs, bool isStroke, HashSet<PdfCosDictionary> ancestors);
internal delegate void AspectTable(Rendering.Core.ExtensibleGraphicPath path, PdfRenderingGraphicsState gs, PdfFillMode fillMode, bool isTextPath);
internal delegate void AssistantLayout(PdfRenderingGraphicsState gs);
internal delegate void DatabaseSite(Rendering.Core.ExtensibleGraphicPath path, PdfRenderingGraphicsState gs, PdfFillMode fillMode, bool isTextPath);
internal enum DeploymentProvider
{
    versionID = 0,
    lastData = 1,
    colorInitialized = 2,
    reasonHeader = 3,
    currentData = 4
}
internal enum CMapType
{
    Single = 0,
    Range = 1,
    Table = 2,
    Multiple = 3
}
internal delegate void ImageList(PdfCosStream formXObject, PdfRenderingGraphicsState gs, bool isType3Glyph, HashSet<PdfCosDictionary> ancestors);
internal delegate void ImageSet(Rendering.Core.ExtensibleGraphicPath path, PdfRenderingGraphicsState gs, PdfFillMode fillMode, bool isTextPath);
internal delegate void MethodLoader(PdfRenderingGraphicsState gs);

internal enum NodeSerializer
{
    versionID = 0,
    lastData = 1,
    colorInitialized = 2,
    reasonHeader = 3,
    currentData = 4,
    pathInstance = 5,
    firstOptions = 6,
    userDataAvailable = 7,
    childContainer = 8,
    variable = 9,
    addressInitialized = 10,
    categoryCollection = 11,
    nextVersion = 12,
    childUri = 13,
    wrapperToken = 14,
    uriInstance = 15,
    timerToken = 16,
    handlerCollection = 17,
    activeNode = 18,
    syncObjectInitialized = 19,
    linePosition = 20,
    childPropStore = 21,
    nodeCollection = 22,
    idCount = 23
}
internal delegate void OutlineQueue(PdfRenderingGraphicsState gs);
internal enum PackageAttribute
{
    versionID,
    lastData,
    colorInitialized
}
internal delegate void TemplateEventArgs(Rendering.Core.ExtensibleGraphicPath path, PdfRenderingGraphicsState gs, bool isTextPath);
internal delegate void TemplateToken(PdfRenderingGraphicsState gs);
