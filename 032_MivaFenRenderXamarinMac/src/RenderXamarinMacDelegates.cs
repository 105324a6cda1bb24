/*
 * Declares void callback types for rendering. Each takes the current PdfRenderingGraphicsState,
 * plus one of the following depending on the type: a path with a text-path flag and sometimes a
 * fill mode, a pattern dictionary with a stroke flag, a form XObject stream with a Type 3 glyph
 * flag, a shading, or an image. ActionProvider, ToolbarScope and XmlFileInfo share one signature,
 * as do DockingPaneDesigner, TeltanexSite and ViewScope, so a method that matches one can be bound
 * to any of the others.
 */
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Xamarin.Mac;

internal delegate void ActionProvider(PdfRenderingGraphicsState gs);
internal delegate void ActivatorStream(ExtensibleGraphicPath path, PdfRenderingGraphicsState gs, bool isTextPath);
internal delegate void BookmarkCollection(PdfCosDictionary cosPattern, PdfRenderingGraphicsState gs, bool isStroke);
internal delegate void DockingPaneDesigner(ExtensibleGraphicPath path, PdfRenderingGraphicsState gs, PdfFillMode fillMode, bool isTextPath);
internal delegate void PaneInvoker(PdfCosStream formXObject, PdfRenderingGraphicsState gs, bool isType3Glyph);
internal delegate void TeltanexSite(ExtensibleGraphicPath path, PdfRenderingGraphicsState gs, PdfFillMode fillMode, bool isTextPath);
internal delegate void QueueList(GraphicShading sh, PdfRenderingGraphicsState gs);
internal delegate void ServerSerializer(GraphicImage img, PdfRenderingGraphicsState gs);
internal delegate void ToolbarScope(PdfRenderingGraphicsState gs);
internal delegate void ViewScope(ExtensibleGraphicPath path, PdfRenderingGraphicsState gs, PdfFillMode fillMode, bool isTextPath);
internal delegate void XmlFileInfo(PdfRenderingGraphicsState gs);
