/*
 * Declares two internal enums and seven delegate types, each taking a PdfRenderingGraphicsState;
 * some also take an ExtensibleGraphicPath with a text-path flag, a fill mode, or a pattern
 * dictionary with a stroke flag.
 */
using MivaFen.Core.Cos;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Graphics;

namespace MivaFen.Render.Win
{
    internal enum ProjectStream { previousFont, containerToken, reasonSet }

    /// <summary>
    /// Repeats ProjectStream's three member names in the same order, so those names keep the values
    /// 0, 1 and 2 here too, and adds idInitialized as 3.
    /// </summary>
    internal enum VectorEventArgs { previousFont, containerToken, reasonSet, idInitialized }

    internal delegate void BitmapInvoker(PdfRenderingGraphicsState graphicsState);
    /// <summary>
    /// Shares BitmapInvoker's signature, but as a separate delegate type an instance of one cannot
    /// be assigned to the other without wrapping.
    /// </summary>
    internal delegate void DockingPaneConverter(PdfRenderingGraphicsState graphicsState);
    internal delegate void EditorStack(PdfRenderingGraphicsState graphicsState);
    internal delegate void NodeScope(ExtensibleGraphicPath path, PdfRenderingGraphicsState graphicsState, PdfFillMode fillMode, bool isTextPath);
    internal delegate void PaneManager(PdfRenderingGraphicsState graphicsState);
    internal delegate void TeltanexScope(PdfCosDictionary cosPattern, PdfRenderingGraphicsState graphicsState, bool isStroke);
    internal delegate void ToolbarDictionary(ExtensibleGraphicPath path, PdfRenderingGraphicsState graphicsState, bool isTextPath);
}
