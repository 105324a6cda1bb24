/*
 * Binds a link annotation and a StoreLayout to the ConnectionScope base and overrides two members.
 */
using MivaFen.View.Annotations;

namespace MivaFen.View.Wpf
{
    /// <summary>
    /// Specifies Link annotation event argument.
    /// </summary>
    internal class StubOptions : ConnectionScope
    {
        internal StubOptions(PdfVisualLinkAnnotation valuesEnabled, StoreLayout optionsCollection) : base(valuesEnabled, optionsCollection)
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

        internal override PartitionScope SaveLine()
        {
            // Each call builds a new OutlineResolver bound to this instance.
            return new OutlineResolver(this);
        }
    }
}
