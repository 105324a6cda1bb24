namespace MivaFen.Render.Uwp;

using Rendering;

/// <summary>
/// Represents the method that performs an action on the graphic state.
/// </summary>
/// <param name="gs">The graphic state on which the action should be performed.</param>
internal delegate void VectorFactory(PdfRenderingGraphicsState gs);
