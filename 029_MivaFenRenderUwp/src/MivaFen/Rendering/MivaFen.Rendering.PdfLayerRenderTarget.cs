/*
 * Layer rendering targets: all content, view, print or export.
 */
namespace MivaFen.Rendering;

public enum PdfLayerRenderTarget
{
    AllContent,
    View,
    Print,
    Export
}
