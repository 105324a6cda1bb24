namespace MivaFen.Render.Uwp
{
    /// <summary>
    /// Same signature as AssistantDictionary and VectorHelper, yet a method group must be bound to
    /// each type separately.
    /// </summary>
    internal delegate void FunctionScope(MivaFen.Rendering.Core.ExtensibleGraphicPath path, MivaFen.Rendering.PdfRenderingGraphicsState gs, MivaFen.Graphics.PdfFillMode fillMode, bool isTextPath);
}
