using MivaFen.Rendering.Core;
using MivaFen.Rendering;
using MivaFen.Core.Cos;
using MivaFen.Rendering.Text;
using MivaFen;
using MivaFen.Core;
using MivaFen.Graphics;
#if WPFUI
#endif
#if GPU
using MivaFen.Render.Silverlight;
#endif

namespace MivaFen.Render.Xamarin.iOS
{
    internal delegate void AssemblyService(PdfRenderingGraphicsState gs);
    internal delegate void MenuToken(PdfCosStream formXObject, PdfRenderingGraphicsState gs, bool isType3Glyph);
    internal delegate void FileService(ExtensibleGraphicPath path, PdfRenderingGraphicsState gs, PdfFillMode fillMode, bool isTextPath);
    internal delegate void PartitionAttribute(GraphicImage img, PdfRenderingGraphicsState gs);
    internal delegate void DirectoryConverter(PdfCosDictionary cosPattern, PdfRenderingGraphicsState gs, bool isStroke);
    internal delegate void DeploymentStream(ExtensibleGraphicPath path, PdfRenderingGraphicsState gs, PdfFillMode fillMode, bool isTextPath);
    internal enum DockingPaneInfo
    {
        windowList = 0,
        keywordsInstance = 1,
        log = 2,
    }
    internal enum StoreSettings
    {
        windowList = 0,
        keywordsInstance = 1,
        log = 2,
        rootSession = 3,
        captionAvailable = 4,
        generatorToken = 5,
        fontList = 6,
        optionsCache = 7,
        managerCache = 8,
        lockMap = 9,
        valuesHeader = 10,
        lastAddress = 11,
        versionID = 12,
        namesInitialized = 13,
        lineEnabled = 14,
        outputLength = 15,
        childUrl = 16,
        idHeader = 17,
        outputID = 18,
        addressDisposed = 19,
        namesMap = 20,
        currentGenerator = 21,
        logMap = 22,
        urlEnabled = 23,
    }
}
