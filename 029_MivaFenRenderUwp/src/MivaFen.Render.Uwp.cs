/*
 * Declares the internal callback delegates that rendering code uses to report drawing and state
 * events, and the enums for font program kinds, CMap mapping kinds, parser token kinds and package
 * attributes. Every delegate returns nothing and receives the current PdfRenderingGraphicsState.
 * Callers can therefore pass the same state object through image, path, pattern, form XObject,
 * soft-mask, save and restore handlers. No logic runs here: these types only fix the signatures
 * and numeric values that other code depends on.
 */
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

internal delegate void ImageCallback(Rendering.Core.GraphicImage img, PdfRenderingGraphicsState gs);
/// <summary>
/// The ancestors HashSet is a reference type, so anything a handler adds to it is visible to the
/// caller that passed it; FormXObjectCallback takes the same kind of set.
/// </summary>
internal delegate void PatternCallback(PdfCosDictionary cosPattern, PdfRenderingGraphicsState gs, bool isStroke, HashSet<PdfCosDictionary> ancestors);
/// <summary>
/// ClipPathCallback, FillPathCallback and FillStrokePathCallback take the same four parameters, so
/// a method shaped for one also matches the other two.
/// </summary>
internal delegate void ClipPathCallback(Rendering.Core.ExtensibleGraphicPath path, PdfRenderingGraphicsState gs, PdfFillMode fillMode, bool isTextPath);
internal delegate void UpdateGraphicsStateCallback(PdfRenderingGraphicsState gs);
internal delegate void FillPathCallback(Rendering.Core.ExtensibleGraphicPath path, PdfRenderingGraphicsState gs, PdfFillMode fillMode, bool isTextPath);
/// <summary>
/// Values are written out explicitly, so reordering the members does not change the number each one
/// carries.
/// </summary>
internal enum FontProgramType
{
    TrueType = 0,
    Type1 = 1,
    colorInitialized = 2,
    reasonHeader = 3,
    Type3 = 4
}
internal enum CMapType
{
    Single = 0,
    Range = 1,
    Table = 2,
    Multiple = 3
}
internal delegate void FormXObjectCallback(PdfCosStream formXObject, PdfRenderingGraphicsState gs, bool isType3Glyph, HashSet<PdfCosDictionary> ancestors);
internal delegate void FillStrokePathCallback(Rendering.Core.ExtensibleGraphicPath path, PdfRenderingGraphicsState gs, PdfFillMode fillMode, bool isTextPath);
internal delegate void SaveGraphicsStateCallback(PdfRenderingGraphicsState gs);

/// <summary>
/// Every member has an explicit value, running from 0 to 23 without gaps, so inserting a member
/// changes no existing number.
/// </summary>
internal enum PdfTokenType
{
    Integer = 0,
    Real = 1,
    Reference = 2,
    True = 3,
    False = 4,
    Trailer = 5,
    Obj = 6,
    EndObj = 7,
    Null = 8,
    Stream = 9,
    EndStream = 10,
    StartXRef = 11,
    XRef = 12,
    Keyword = 13,
    EndOfStream = 14,
    Invalid = 15,
    DictionaryStart = 16,
    DictionaryEnd = 17,
    ArrayStart = 18,
    ArrayEnd = 19,
    ProcedureStart = 20,
    ProcedureEnd = 21,
    Name = 22,
    String = 23
}
internal delegate void SoftMaskCallback(PdfRenderingGraphicsState gs);
/// <summary>
/// No explicit values: versionID is 0, lastData is 1 and colorInitialized is 2, so inserting a
/// member ahead of another would renumber it.
/// </summary>
internal enum PackageAttribute
{
    versionID,
    lastData,
    colorInitialized
}
/// <summary>
/// Unlike the fill and clip callbacks, this one takes no PdfFillMode argument, only the path, state
/// and text flag.
/// </summary>
internal delegate void StrokePathCallback(Rendering.Core.ExtensibleGraphicPath path, PdfRenderingGraphicsState gs, bool isTextPath);
internal delegate void RestoreGraphicsStateCallback(PdfRenderingGraphicsState gs);
