/*
 * Holds a blend mode, defaulting to Normal, together with a mask-tracking AssistantEventArgs, and
 * can be copied.
 */
using MivaFen.Graphics;

namespace MivaFen.Render.Xamarin.Mac
{
    internal class ToolbarTree
    {
        internal string        activeWindow;

        internal MivaFen.Render.Xamarin.Mac.AssistantEventArgs optionsAvailable;
        internal PdfBlendMode handler;

        internal ToolbarTree()
        {
            handler = PdfBlendMode.Normal;
        }

        internal ToolbarTree(MivaFen.Render.Xamarin.Mac.ToolbarTree activeWindow)
        {
            // Copies the mask state through its copy constructor, which needs a non-null source.
            optionsAvailable = new MivaFen.Render.Xamarin.Mac.AssistantEventArgs(activeWindow.optionsAvailable);
            handler = activeWindow.handler;
        }
    }
}
