/*
 * Supplies a one-byte-per-pixel lookup that clamps a coordinate pair to the limits idPosition and
 * windowPosition and reads the matching entry from previousTimer. The image's palette is passed to
 * the base constructor.
 */
using MivaFen;
using MivaFen.Content;
using System.Runtime.CompilerServices;
using System.Runtime;

namespace MivaFen.Render.Xamarin.Android
{
    class ComponentContext : ConfigCollection
    {
        internal ComponentContext(PdfVisualImage versionCache, ContextLoader currentHandler, DiskTree activeTimer, byte optionsCount) : base(versionCache, currentHandler, activeTimer, versionCache.Palette, optionsCount)
        {
            captionSet = 1;
        }

        internal override int ExitAssembly(int versionCache, int currentHandler)
        {
            if (versionCache < 0)
            {
                versionCache = 0;
            }
            if (versionCache >= idPosition)
            {
                versionCache = idPosition - 1;
            }
            if (currentHandler < 0)
            {
                currentHandler = 0;
            }
            if (currentHandler >= windowPosition)
            {
                currentHandler = windowPosition - 1;
            }
            // The row index is multiplied by childOutput.Width, not idPosition, so for example x
            // -3 and y 2 read previousTimer[2 * Width].
            return previousTimer[currentHandler * childOutput.Width + versionCache];
        }
    }
}
