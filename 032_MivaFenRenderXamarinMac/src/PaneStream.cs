using MivaFen.Graphics;

namespace MivaFen.Render.Xamarin.Mac
{
    /// <summary>
    /// per-state holder of the blend setting; a new state starts with the normal blend mode.
    /// </summary>
    internal class PaneStream
    {
        internal string managerMap;
        internal DiskManager logCache;
        internal PdfBlendMode optionsSet;

        // initialize an instance of the pane stream class
        internal PaneStream()
        {
            optionsSet = PdfBlendMode.Normal;
        }

        // initialize an instance of the pane stream class as a copy of another instance
        internal PaneStream(PaneStream managerMap)
        {
            logCache = new DiskManager(managerMap.logCache);
            optionsSet = managerMap.optionsSet;
        }
    }
}
