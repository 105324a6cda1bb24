/*
 * Declares two enums and four callback delegate types for handling a graphic path under a
 * rendering graphics state; nothing here holds state or runs code.
 */
namespace MivaFen.Render.Mono
{
    #region .Enum

    internal enum Assistant
    {
        idHeader,
        windowCount,
        sessionCache,
    }

    /// <summary>
    /// Implicit values run from 0 to 3, so the first three members equal Assistant's values by
    /// name.
    /// </summary>
    internal enum Solution
    {
        idHeader,
        windowCount,
        sessionCache,
        rootGenerator,
    }

    #endregion

    #region .Delegate

    internal delegate void AssistantList
    (MivaFen.Rendering.Core.ExtensibleGraphicPath path, MivaFen.Rendering.PdfRenderingGraphicsState gs, MivaFen.Graphics.PdfFillMode fillMode, bool isTextPath);

    internal delegate void PaneScope
    (MivaFen.Rendering.Core.ExtensibleGraphicPath path, MivaFen.Rendering.PdfRenderingGraphicsState gs, MivaFen.Graphics.PdfFillMode fillMode, bool isTextPath);

    internal delegate void PluginEventArgs
    (MivaFen.Rendering.Core.ExtensibleGraphicPath path, MivaFen.Rendering.PdfRenderingGraphicsState gs, MivaFen.Graphics.PdfFillMode fillMode, bool isTextPath);

    /// <summary>
    /// Omits the fill mode. The three delegates above share one signature but are still separate
    /// types that cannot be converted to one another.
    /// </summary>
    internal delegate void WindowType
    (MivaFen.Rendering.Core.ExtensibleGraphicPath path, MivaFen.Rendering.PdfRenderingGraphicsState gs, bool isTextPath);

    #endregion
}
