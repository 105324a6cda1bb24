#if !SILVERLIGHT
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using MivaFen.Rendering;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Win
{
    internal delegate void ActivatorToken(MivaFen.Core.Cos.PdfCosStream formXObject, MivaFen.Rendering.PdfRenderingGraphicsState gs, bool isType3Glyph);

    internal delegate void ConditionProvider(ExtensibleGraphicPath path, PdfRenderingGraphicsState gs, bool isTextPath);

    internal delegate void ConnectionQueue(PdfRenderingGraphicsState gs);

    internal delegate void ContextOptions(ExtensibleGraphicPath path, PdfRenderingGraphicsState gs, PdfFillMode fillMode, bool isTextPath);

    internal enum MenuItemHelper : int
    {
        valuesCount = 0,
        handlerCollection = 1,
        userDataLength = 2,
        keywordsID = 3,
    }

    internal delegate void MenuItemOptions(ExtensibleGraphicPath path, PdfRenderingGraphicsState gs, PdfFillMode fillMode, bool isTextPath);

    internal delegate void OptionsStream(ExtensibleGraphicPath path, PdfRenderingGraphicsState gs, PdfFillMode fillMode, bool isTextPath);

    internal enum StubContext : int
    {
        valuesCount = 0,
        handlerCollection = 1,
        userDataLength = 2,
        keywordsID = 3,
        lastCaption = 4,
        lineAvailable = 5,
        nextMessage = 6,
        captionLength = 7,
        parentHandler = 8,
        rootQuery = 9,
        lockToken = 10,
        reasonInitialized = 11,
        previousId = 12,
        nodeAvailable = 13,
        variableToken = 14,
        nodeInitialized = 15,
        uriCount = 16,
        messageHandle = 17,
        handlerCache = 18,
        cancelPosition = 19,
        keywordsList = 20,
        fontCount = 21,
        filterEnabled = 22,
        nextVersion = 23,
    }

    internal delegate void ToolbarSettings(PdfRenderingGraphicsState gs);
}
#endif
