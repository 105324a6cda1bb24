namespace MivaFen.Render.Uwp;

using Rendering;
using Rendering.Core;

/// <summary>
/// Represents the method that performs an operation or a set of operations related to shading.
/// </summary>
/// <param name="sh">The shading object.</param>
/// <param name="gs">The graphics state.</param>
internal delegate void EmulatorLoader(GraphicShading sh, PdfRenderingGraphicsState gs);
