/*
 * Adapts a free-text annotation and dialog settings to ConditionStream by passing both unchanged
 * to the base constructor.
 */
namespace MivaFen.View.Wpf
{
    internal class DirectoryTable : ConditionStream
    {
        internal DirectoryTable(MivaFen.View.Annotations.PdfVisualFreeTextAnnotation activeCancel, DialogSettings optionsHandle)
            : base(activeCancel, optionsHandle)
        {

        }

        internal override int GenerateXmlFile()
        {
            // An unlocked annotation gives 255 and a locked one gives 0.
            if (!lastOutput.Annotation.Locked)
            {
                return 255;
            }
            return 0;
        }
    }
}
