/*
 * Bilinear palette sampler for images that store one byte per pixel. It passes the image's own
 * palette to the base class and reads each index directly from the first strip.
 */
using MivaFen.Content;
using MivaFen.Core;
namespace MivaFen.Render.Xamarin.iOS
{
    internal class AssemblyEditor : DialogHelper
    {
        internal AssemblyEditor(PdfVisualImage sessionCount, OutlineSerializer activePath, byte filterInitialized) : base(sessionCount, activePath, sessionCount.Palette, filterInitialized)
        {
            propStoreLength = 1;
        }

        internal override int ExitEditor(int sessionCount, int activePath)
        {
            return (currentCancel.ImageStream as PdfImageStream).Strips[0][(activePath * currentCancel.Width) + sessionCount];
        }
    }
}
