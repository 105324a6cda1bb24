namespace MivaFen.Render.Uwp;

using Rendering;

/// <summary>
/// Defines methoud that performs operations on graphics state object.
/// </summary>
/// <param name="gs">The graphic state.</param>
internal delegate void PathTree(PdfRenderingGraphicsState gs);
