/*
 * Binds a circle annotation and a StoreLayout to the ConnectionScope base and overrides
 * ProcessBookmark.
 */
using MivaFen.View.Annotations;

namespace MivaFen.View.Wpf
{
    /// <summary>
    /// Specifies Circle annotation event argument.
    /// </summary>
    internal class EmulatorEventArgs : ConnectionScope
    {
        internal EmulatorEventArgs(PdfVisualCircleAnnotation valuesEnabled, StoreLayout optionsCollection) : base(valuesEnabled, optionsCollection)
        {
            // empty
        }

        internal override int ProcessBookmark()
        {
            // Only the annotation's Locked flag decides the result: 255 when it is unlocked and 0
            // when it is locked.
            if (parentCancel.Annotation.Locked == false)
            {
                return 255;
            }

            return 0;
        }
    }
}
