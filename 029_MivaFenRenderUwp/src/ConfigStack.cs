namespace MivaFen.Render.Uwp;

using Rendering;
using Graphics;
using Rendering.Core;

/// <summary>
/// Represents the method that performs an operation or a set of operations related to the graphic stack.
/// </summary>
/// <param name="path">The path.</param>
/// <param name="gs">The graphic state.</param>
/// <param name="isTextPath">if set to <c>true</c> then the target path contain the glyphs that define the text to fill.</param>
internal delegate void ConfigStack(ExtensibleGraphicPath path, PdfRenderingGraphicsState gs, bool isTextPath);
