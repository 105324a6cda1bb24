/*
 * Samples an 8-bit image one byte per pixel from the first strip of its image stream, at index y ×
 * Width + x, without clamping the coordinates.
 */
using MivaFen.Content;
using MivaFen.Core;

namespace MivaFen.Render.Win
{
    internal class StubManager : EmulatorFactory
    {
        internal StubManager(PdfVisualImage previousFont, ResourceHelper containerToken, byte reasonSet)
            : base(previousFont, containerToken, previousFont.Palette, reasonSet)
        {
            session = 1;
        }

        internal override int EnableEditor(int previousFont, int containerToken)
        {
            return ((PdfImageStream)timerSet.ImageStream).Strips[0][containerToken * timerSet.Width + previousFont];
        }
    }
}
