namespace SeldaZo
{
    using MivaFen.Rendering;

    /// <summary>
    /// Defines the <see cref="EditorConverter" />
    /// </summary>
    /// <param name="gs">The gs<see cref="PdfRenderingGraphicsState"/></param>
    internal delegate void EditorConverter(PdfRenderingGraphicsState gs);
}
