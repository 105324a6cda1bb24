/*
 * Adapts a form field widget and dialog settings to ConditionStream, and PluginProvider inherits
 * this lock check for check box widgets.
 */
namespace MivaFen.View.Wpf
{
    internal class PageCollection : ConditionStream
    {
        internal PageCollection(MivaFen.View.Forms.PdfVisualFieldWidget activeCancel, DialogSettings optionsHandle)
            : base(activeCancel, optionsHandle)
        {

        }

        internal override int GenerateXmlFile()
        {
            // An unlocked annotation yields 255 and a locked one yields 0.
            if (!lastOutput.Annotation.Locked)
            {
                return 255;
            }
            return 0;
        }
    }
}
