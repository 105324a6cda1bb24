/*
 * Adapts a circle annotation to the shared StoreScope behaviour; ShowDirectory gives 255 while the
 * annotation is unlocked and 0 once it is locked.
 */
using MivaFen.View.Annotations;

namespace MivaFen.View.Win
{
    internal class ConfigTable : StoreScope
    {
        internal ConfigTable(PdfVisualCircleAnnotation dataSet, OutlineSet keywordsList)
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
