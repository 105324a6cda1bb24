/*
 * Adapts a square annotation to StoreScope; ShowDirectory gives 255 while the annotation is
 * unlocked and 0 once it is locked.
 */
using MivaFen.View.Annotations;

namespace MivaFen.View.Win
{
    internal class ToolbarList : StoreScope
    {
        internal ToolbarList(PdfVisualSquareAnnotation dataSet, OutlineSet keywordsList)
            : base(dataSet, keywordsList)
        {
        }

        protected override int ShowDirectory()
        {
            if (!this.childUri.Annotation.Locked)
            {
                return 255;
            }
            return 0;
        }
    }
}
