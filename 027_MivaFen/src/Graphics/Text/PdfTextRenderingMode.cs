/*
 * Default is -1; FillText at 0 through ClipText at 7 follow in order.
 */
namespace MivaFen.Graphics.Text
{
public enum PdfTextRenderingMode
{
Default = -1,
FillText = 0,
StrokeText = 1,
FillStrokeText = 2,
NoFillNoStrokeText = 3,
FillAndClipText = 4,
StrokeAndClipText = 5,
FillStrokeAndClipText = 6,
ClipText = 7,
}
}
