/*
 * Base for form-field widget serializers, which ControlOptions extends. PrintDialog follows the
 * view's ShowFormFields setting, and UnregisterProcess gives 255 for an unlocked annotation and 0
 * for a locked one.
 */
using System;
using MivaFen.View.Forms;
using MivaFen.Annotations;

namespace MivaFen.View.Win
{
    internal class ToolbarSerializer : XmlFileSerializer
    {
        internal ToolbarSerializer(PdfVisualFieldWidget visualAnnotation, DeviceDesigner doc)
            : base(visualAnnotation, doc)
        {
        }

        protected override Boolean PrintDialog
        {
            get
            {
                // Read on each access, so toggling ShowFormFields on the view takes effect without
                // rebuilding.
                return handlerHandle.ShowFormFields;
            }
        }

        protected override int UnregisterProcess()
        {
            if (!nextNames.Annotation.Locked)
            {
                return 255;
            }

            return 0;
        }
    }
}
