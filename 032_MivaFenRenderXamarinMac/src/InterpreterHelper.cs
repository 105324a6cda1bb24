/*
 * Declares internal delegate types that each take a PdfRenderingGraphicsState and return nothing,
 * so an operation on the graphics state can be passed around and run later. Beyond that state,
 * their extra parameters differ: a shading, a pattern dictionary, a path, a form XObject stream,
 * or an image.
 */
using System.Collections.Generic;
using MivaFen.Core.Cos;
using MivaFen.Core;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Graphics;
using MivaFen.Rendering.RenderingSurfaces;
using MivaFen.PdfFunctions;

namespace MivaFen.Render.Xamarin.Mac
{
    internal delegate void TreeNodeInvoker(PdfRenderingGraphicsState gs);
    internal delegate void ControlDictionary(PdfRenderingGraphicsState gs);
    internal delegate void XmlFileType(PdfRenderingGraphicsState gs);
    internal delegate void OutlineTree(GraphicShading sh, PdfRenderingGraphicsState gs);
    /// <summary>
    /// The set of ancestor dictionaries travels with the pattern and the isStroke flag, so one
    /// handler serves both stroke and fill uses.
    /// </summary>
    internal delegate void ServerType(PdfCosDictionary cosPattern, PdfRenderingGraphicsState gs, bool isStroke, HashSet<PdfCosDictionary> ancestors);
    internal delegate void PartitionTree(PdfRenderingGraphicsState gs);
    internal delegate void IconSettings(PdfRenderingGraphicsState gs);
    internal delegate void MethodOptions(ExtensibleGraphicPath path, PdfRenderingGraphicsState gs, bool isTextPath);
    internal delegate void OptionsFactory(PdfCosStream formXObject, PdfRenderingGraphicsState gs, bool isType3Glyph, HashSet<PdfCosDictionary> ancestors);

    /// <summary>
    /// StoreFactory, StubSet and VectorDesigner share one signature, so a method fitting one fits
    /// all three, yet instances of these distinct delegate types do not convert into one another.
    /// </summary>
    internal delegate void StoreFactory(ExtensibleGraphicPath path, PdfRenderingGraphicsState gs, PdfFillMode fillMode, bool isTextPath);
    internal delegate void StubSet(ExtensibleGraphicPath path, PdfRenderingGraphicsState gs, PdfFillMode fillMode, bool isTextPath);
    internal delegate void VectorDesigner(ExtensibleGraphicPath path, PdfRenderingGraphicsState gs, PdfFillMode fillMode, bool isTextPath);
    internal delegate void StoreAttribute(GraphicImage img, PdfRenderingGraphicsState gs);
}
