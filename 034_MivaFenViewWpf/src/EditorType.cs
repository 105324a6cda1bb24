/*
 * Binds a rubber stamp annotation and a StoreLayout to the ConnectionScope base, with a
 * ProcessBookmark that also reads FreeMemory.
 */
using MivaFen.View.Annotations;

namespace MivaFen.View.Wpf
{
    /// <summary>
    /// Specifies Rubber stamp annotation event argument.
    /// </summary>
    internal class EditorType : ConnectionScope
    {
        internal EditorType(PdfVisualRubberStampAnnotation valuesEnabled, StoreLayout optionsCollection) :
            base(valuesEnabled, optionsCollection)
        {
            // empty
        }

        internal override int ProcessBookmark()
        {
            int result = 255;
            // When FreeMemory is true, the unlocked result drops from 255 to 170.
            if (this.parentCancel.FreeMemory == true)
            {
                result = 170;
            }

            // A locked annotation yields 0 whatever FreeMemory holds.
            if (parentCancel.Annotation.Locked == false)
            {
                return result;
            }

            return 0;
        }
    }
}
