/*
 * Binds a form field widget and a StoreLayout to the shared ConnectionScope base, overriding one
 * value.
 */
using MivaFen.View.Forms;

namespace MivaFen.View.Wpf
{
    internal class ActivityEventArgs : ConnectionScope
    {
        internal ActivityEventArgs(PdfVisualFieldWidget valuesEnabled, StoreLayout optionsCollection) :
            base(valuesEnabled, optionsCollection)
        {
            // empty
        }

        internal override int ProcessBookmark()
        {
            // An unlocked annotation yields 255, and a locked one yields 0.
            if (parentCancel.Annotation.Locked == false)
            {
                return 255;
            }

            return 0;
        }
    }
}
