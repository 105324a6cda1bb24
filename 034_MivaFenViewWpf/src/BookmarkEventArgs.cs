/*
 * Wraps a visual field widget and a ToolbarQueue in the SymbolHelper base.
 */
namespace MivaFen.View.Wpf
{
    using MivaFen.View.Forms;

    internal class BookmarkEventArgs : SymbolHelper
    {
        internal BookmarkEventArgs(PdfVisualFieldWidget previousName, ToolbarQueue nextLog)
            : base(previousName, nextLog)
        {
        }

        internal override int SearchConfig()
        {
            // Returns 255 while the widget's annotation is unlocked and 0 once it is locked.
            if (!fontAvailable.Annotation.Locked)
            {
                return 255;
            }

            return 0;
        }
    }
}
