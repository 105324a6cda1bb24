namespace MivaFen.Render.Uwp;

using Rendering;
using Rendering.Core;

/// <summary>
/// Represents the method that performs an operation or a set of operations on the graphics state and image.
/// </summary>
/// <param name="img">The image for which the operations are performed.</param>
/// <param name="gs">The graphics state.</param>
internal delegate void TextFileList(GraphicImage img, PdfRenderingGraphicsState gs);
