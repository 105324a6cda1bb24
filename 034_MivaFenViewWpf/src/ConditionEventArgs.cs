/*
 * Binds a square annotation and a StoreLayout to the ConnectionScope base and overrides
 * ProcessBookmark.
 */
using MivaFen.View.Annotations;

namespace MivaFen.View.Wpf
{
    internal class ConditionEventArgs : ConnectionScope
    {
        internal ConditionEventArgs(PdfVisualSquareAnnotation valuesEnabled, StoreLayout optionsCollection) :
            base(valuesEnabled, optionsCollection)
        {
            // empty
        }

        internal override int ProcessBookmark()
        {
            // Returns 255 while the annotation is unlocked and 0 once it is locked.
            if (parentCancel.Annotation.Locked == false)
            {
                return 255;
            }

            return 0;
        }
    }
}
