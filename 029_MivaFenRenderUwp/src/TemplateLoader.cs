namespace MivaFen.Render.Uwp;

using Rendering;

/// <summary>
/// Represents the method that performs an operation or a set of operations on the graphic state.
/// </summary>
/// <param name="gs">The graphic state.</param>
internal delegate void TemplateLoader(PdfRenderingGraphicsState gs);
