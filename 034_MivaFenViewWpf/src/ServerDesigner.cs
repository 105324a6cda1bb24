/*
 * Binds a text annotation and a StoreLayout to the ConnectionScope base and overrides
 * ProcessBookmark.
 */
using MivaFen.View.Annotations;

namespace MivaFen.View.Wpf
{
    /// <summary>
    /// Represents text annotation event argument.
    /// </summary>
    internal class ServerDesigner : ConnectionScope
    {
        internal ServerDesigner(PdfVisualTextAnnotation valuesEnabled, StoreLayout optionsCollection) :
            base(valuesEnabled, optionsCollection)
        {
            // empty
        }

        internal override int ProcessBookmark()
        {
            // Always returns 0, whatever the annotation's Locked flag holds.
            return 0;
        }
    }
}
