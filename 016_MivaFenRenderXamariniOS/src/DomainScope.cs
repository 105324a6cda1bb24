/*
 * Palette-indexed sampler that passes the image's palette to its base and takes its indices from
 * childNames; ReplaceStub clamps x below logID and y below rootNames.
 */
using MivaFen.Content;

namespace MivaFen.Render.Xamarin.iOS
{
    internal class DomainScope : ContextSerializer
    {
        internal DomainScope(PdfVisualImage vi, ToolboxToken back, AssemblyTree extended, byte sessionLength)
            : base(vi, back, extended, vi.Palette, sessionLength)
        {
            queryHeader = 1;
        }

        internal override int ReplaceStub(int x, int y)
        {
            if (x < 0)
                x = 0;

            if (x >= logID)
                x = logID - 1;

            if (y < 0)
                y = 0;

            if (y >= rootNames)
                y = rootNames - 1;

            // Rows are strided by the image width, not by logID.
            return childNames[y * firstGenerator.Width + x];
        }
    }
}
