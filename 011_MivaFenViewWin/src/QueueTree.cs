/*
 * Wraps a visual rubber-stamp annotation. Its UnregisterProcess yields 0 when the annotation is
 * locked; otherwise it yields 170 if AttachSolution is set, else 255.
 */
using MivaFen.View.Annotations;
using MivaFen.Annotations;

namespace MivaFen.View.Win
{
    internal class QueueTree : XmlFileSerializer
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="QueueTree"/> class.
        /// </summary>
        internal QueueTree(PdfVisualRubberStampAnnotation visualAnnotation, DeviceDesigner doc)
            : base(visualAnnotation, doc)
        {
        }

        protected override int UnregisterProcess()
        {
            int code = 255;

            // AttachSolution only chooses which nonzero code an unlocked stamp gets. A locked
            // stamp returns 0 regardless.
            if (nextNames.AttachSolution)
            {
                code = 170;
            }

            if (!nextNames.Annotation.Locked)
            {
                return code;
            }

            return 0;
        }
    }
}
