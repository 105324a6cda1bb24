/*
 * Samples an indexed image whose values are already held in variableCollection and returns the
 * index at a clamped pixel position.
 */
using MivaFen.Content;

namespace MivaFen.Render.Mono
{
    internal class ConnectionScope : ContextManager
    {
        internal ConnectionScope(PdfVisualImage AImage, MenuTree APath, SelectionType AType, byte AAlpha)
            : base(AImage, APath, AType, AImage.Palette, AAlpha)
        {
            sessionMap = 1;
        }

        /// <summary>
        /// Clamps the column to 0..childWrapper-1 and the line to 0..urlInstance-1. The row stride
        /// is nextGenerator.Width.
        /// </summary>
        internal override int ResolveAspect(int AColumn, int ALine)
        {
            if (AColumn < 0) AColumn = 0;
            if (AColumn >= childWrapper) AColumn = childWrapper - 1;
            if (ALine < 0) ALine = 0;
            if (ALine >= urlInstance) ALine = urlInstance - 1;
            return variableCollection[ALine * nextGenerator.Width + AColumn];
        }
    }
}
