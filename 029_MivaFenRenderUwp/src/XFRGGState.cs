/*
 * Declares callback signatures that each receive a PdfRenderingGraphicsState, two of which also
 * take a COS pattern dictionary or form XObject stream plus a flag, and three enums whose leading
 * members share names and order.
 */
using MivaFen.Rendering;
using MivaFen.Core.Cos;

namespace MivaFen.Render.Uwp
{
    #region Delegates

    internal delegate void MethodHelper(PdfRenderingGraphicsState gs);

    internal delegate void StoreResolver(PdfCosDictionary cosPattern, PdfRenderingGraphicsState gs, bool isStroke);

    internal delegate void OptionsSite(PdfCosStream formXObject, PdfRenderingGraphicsState gs, bool isType3Glyph);

    internal delegate void ToolboxSettings(PdfRenderingGraphicsState gs);

    #endregion Delegates

    #region Enums

    internal enum Client
    {
        currentOutput,
        containerEnabled,
        versionHeader,
        activeKeywords,
    }

    /// <summary>
    /// No explicit values are given, so members number from zero, and the first four match Client
    /// by name and value (currentOutput is 0, activeKeywords is 3).
    /// </summary>
    internal enum OptionsInfo
    {
        currentOutput,
        containerEnabled,
        versionHeader,
        activeKeywords,
        outputID,
        lockMap,
        syncObjectInitialized,
        previousKeywords,
        idList,
        previousFont,
        parentFont,
        valuesToken,
        lastHandler,
        childNames,
        nextNode,
        addressCache,
        generator,
        firstData,
        urlID,
        captionInitialized,
        fontCount,
        outputCount,
        pathCount,
        pathSet,
    }

    /// <summary>
    /// Members 0 to 4 repeat the first five of OptionsInfo, so a cast between these enums keeps the
    /// member name for those values.
    /// </summary>
    internal enum PageInfo
    {
        currentOutput,
        containerEnabled,
        versionHeader,
        activeKeywords,
        outputID,
    }

    #endregion Enums
}
