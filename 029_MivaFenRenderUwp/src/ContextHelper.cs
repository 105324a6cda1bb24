namespace MivaFen.Render.Uwp;

using Rendering;

/// <summary>
/// Represents the method that performs action on <see cref="PdfRenderingGraphicsState"/> instance.
/// </summary>
/// <param name="gs">The graphic state.</param>
internal delegate void ContextHelper(PdfRenderingGraphicsState gs);
