/*
 * Samples a one-byte-per-pixel indexed image with the image's own palette, using AddinManager's
 * loop.
 */
using MivaFen.Content;
using MivaFen.Core;

namespace MivaFen.Render.Xamarin.iOS
{
    internal class StubDesigner : AddinManager
    {
        internal StubDesigner(PdfVisualImage vi, ToolboxToken back, byte sessionLength)
            : base(vi, back, vi.Palette, sessionLength)
        {
            queryHeader = 1;
        }

        internal override int ReplaceStub(int x, int y)
        {
            // Row y starts at y × Width, so with width 10, point (3, 2) reads byte 23.
            return (this.firstGenerator.ImageStream as PdfImageStream).Strips[0][y * this.firstGenerator.Width + x];
        }
    }
}
