/*
 * Binds a free text annotation and a StoreLayout to the ConnectionScope base and overrides
 * ProcessBookmark.
 */
using MivaFen.View.Annotations;

namespace MivaFen.View.Wpf
{
    internal class TextFileStack : ConnectionScope
    {
        internal TextFileStack(PdfVisualFreeTextAnnotation valuesEnabled, StoreLayout optionsCollection) :
            base(valuesEnabled, optionsCollection)
        {
            // empty
        }

        internal override int ProcessBookmark()
        {
            // Returns 255 for an unlocked annotation and 0 for a locked one.
            if (parentCancel.Annotation.Locked == false)
            {
                return 255;
            }

            return 0;
        }
    }
}
