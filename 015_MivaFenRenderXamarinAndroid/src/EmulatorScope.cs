/*
 * Samples an image through PaneHelper, passing the image's palette to the base and setting dataID
 * to 1.
 */
using MivaFen;
using MivaFen.Content;
using MivaFen.Rendering;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.Android
{
    internal class EmulatorScope : PaneHelper
    {
        internal EmulatorScope(PdfVisualImage windowCount, ComponentService logSet, CommandInfo activeLog, byte userDataPosition)
            : base(windowCount, logSet, activeLog, windowCount.Palette, userDataPosition)
        {
            dataID = 1;
        }

        /// <summary>
        /// Clamps the coordinates to the image edges, then reads cancelEnabled row by row with
        /// lockInstance.Width as the stride. Example: (-5, 3) becomes (0, 3) and reads index 3 *
        /// Width.
        /// </summary>
        internal override int SaveView(int windowCount, int logSet)
        {
            if (windowCount < 0)
                windowCount = 0;
            if (windowCount >= childSession)
                windowCount = childSession - 1;

            if (logSet < 0)
                logSet = 0;
            if (logSet >= syncObjectHeader)
                logSet = syncObjectHeader - 1;
            return cancelEnabled[logSet * lockInstance.Width + windowCount];
        }
    }
}
