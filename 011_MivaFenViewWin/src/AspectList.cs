/*
 * Binds a visual square annotation to the XmlFileSerializer base and derives the UnregisterProcess
 * code from the annotation's Locked flag.
 */
using MivaFen.Annotations;
using MivaFen.View.Annotations;

namespace MivaFen.View.Win
{
    internal class AspectList : XmlFileSerializer
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="AspectList"/> class.
        /// </summary>
        internal AspectList(PdfVisualSquareAnnotation visualAnnotation, DeviceDesigner doc)
            : base(visualAnnotation, doc)
        {
        }

        protected override int UnregisterProcess()
        {
            // Gives 255 while the annotation is unlocked and 0 once it is locked.
            if (!nextNames.Annotation.Locked)
            {
                return 255;
            }

            return 0;
        }
    }
}
