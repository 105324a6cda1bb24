using MivaFen;
using MivaFen.Content;
using MivaFen.Core;

namespace MivaFen.Render.Mono
{
    internal class ConditionScope : FormOptions
    {
        internal ConditionScope(PdfVisualImage image, ToolboxSet transform, byte alpha) : 
            base(image, transform, image.Palette, alpha)
        {
            colorDisposed = 1;
        }

        /// <summary>
        /// One palette index per byte, read top-down from the first strip. Coordinates are not
        /// clamped.
        /// </summary>
        internal override int InsertPartition(int x, int y)
        {
            return (this.dataHandle.ImageStream as PdfImageStream).Strips[0][y * this.dataHandle.Width + x];
        }
    }
}
