namespace MivaFen.Render.Uwp;

using Rendering;
using Rendering.Core;
using Graphics;

/// <summary>
/// Represents the method that performs action on <see cref="ExtensibleGraphicPath"/> instance.
/// </summary>
/// <param name="path">The path to fill.</param>
/// <param name="gs">The graphic state.</param>
/// <param name="fillMode">The fill mode used for fill operation.</param>
/// <param name="isTextPath">if set to <c>true</c> then the target path contain the glyphs that define the text to fill.</param>
internal delegate void DirectoryContext(ExtensibleGraphicPath path, PdfRenderingGraphicsState gs, PdfFillMode fillMode, bool isTextPath);
