/*
 * Declares int-backed enums whose members count up from zero, and delegate signatures for
 * rendering callbacks that each receive a PDF rendering graphics state, alongside a form stream or
 * a path where needed.
 */
namespace MivaFen.Render.Xamarin.Android
{
    /// <summary>
    /// Values run from 0 to 23 with no gaps, so any int in that range casts to exactly one member.
    /// </summary>
    internal enum DialogList : int
    {
        containerToken = 0,
        lastUserData = 1,
        lockHeader = 2,
        firstKeywords = 3,
        previousQuery = 4,
        nextColor = 5,
        parentGenerator = 6,
        managerHandle = 7,
        cancelMap = 8,
        parentVariable = 9,
        previousHandler = 10,
        childWindow = 11,
        nextLine = 12,
        childQuery = 13,
        rootValues = 14,
        namesID = 15,
        handlerList = 16,
        activeReason = 17,
        rootUserData = 18,
        uriToken = 19,
        addressEnabled = 20,
        propStoreCollection = 21,
        firstFont = 22,
        nextOutput = 23
    }

    internal delegate void GraphicsStateHandler(MivaFen.Rendering.PdfRenderingGraphicsState gs);

    /// <summary>
    /// Shares its signature with GraphicsStateHandler, yet the two delegate types still cannot be
    /// assigned to each other directly.
    /// </summary>
    internal delegate void GraphicsStateChangeHandler(MivaFen.Rendering.PdfRenderingGraphicsState gs);

    /// <summary>
    /// Reuses DialogList's first four member names with the same values, so a cast between the
    /// enums keeps the matching name.
    /// </summary>
    internal enum OutlineAttribute : int
    {
        containerToken = 0,
        lastUserData = 1,
        lockHeader = 2,
        firstKeywords = 3
    }

    internal delegate void FormXObjectHandler(MivaFen.Core.Cos.PdfCosStream formXObject, MivaFen.Rendering.PdfRenderingGraphicsState gs, bool isType3Glyph);

    internal delegate void StrokePathHandler(MivaFen.Rendering.Core.ExtensibleGraphicPath path, MivaFen.Rendering.PdfRenderingGraphicsState gs, bool isTextPath);

    internal enum TextFileFactory : int
    {
        containerToken = 0,
        lastUserData = 1,
        lockHeader = 2,
        firstKeywords = 3,
        previousQuery = 4
    }

    /// <summary>
    /// Unlike StrokePathHandler, this also receives the fill mode, which decides which regions
    /// inside the path get filled.
    /// </summary>
    internal delegate void FillPathHandler(MivaFen.Rendering.Core.ExtensibleGraphicPath path, MivaFen.Rendering.PdfRenderingGraphicsState gs, MivaFen.Graphics.PdfFillMode fillMode, bool isTextPath);
}
