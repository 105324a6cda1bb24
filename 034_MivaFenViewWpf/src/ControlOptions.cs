/*
 * Binds a file attachment annotation and a StoreLayout to the ConnectionScope base, passing both
 * on unchanged.
 */
using MivaFen.View.Annotations;

namespace MivaFen.View.Wpf
{
    /// <summary>
    /// Specifies File attachment annotation event argument.
    /// </summary>
    internal class ControlOptions : ConnectionScope
    {
        internal ControlOptions(PdfVisualFileAttachmentAnnotation valuesEnabled, StoreLayout optionsCollection) :
            base(valuesEnabled, optionsCollection)
        {
            // empty
        }

        /// <summary>
        /// Yields 0 whether or not the annotation is locked.
        /// </summary>
        internal override int ProcessBookmark()
        {
            return 0;
        }
    }
}
