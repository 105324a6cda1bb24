namespace MivaFen.Render.Uwp
{
    /// <summary>
    /// Gets only the graphics state; Options has the same shape but is a separate type.
    /// </summary>
    internal delegate void ConnectionConverter(MivaFen.Rendering.PdfRenderingGraphicsState gs);
}
