/*
 * Wraps a form field widget; FormatView follows the view's ShowFormFields setting, and TestPage
 * returns 255 while unlocked and 0 once locked.
 */
using MivaFen.View.Forms;

namespace MivaFen.View.Win
{
    internal class RegistrySerializer : AssistantToken
    {
        internal RegistrySerializer(PdfVisualFieldWidget widget, PathTable layer)
            : base(widget, layer)
        {
        }

        protected override bool FormatView
        {
            get
            {
                return this.currentAddress.ShowFormFields;
            }
        }

        protected override int TestPage()
        {
            if (!this.pathPosition.Annotation.Locked)
                return 255;

            return 0;
        }
    }
}
