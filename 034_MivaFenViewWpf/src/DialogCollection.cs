/*
 * Wraps a visual text markup annotation in the SymbolHelper base. SearchConfig returns 0, and
 * ConnectOutline masks the integer values held by each item it receives, but only when the
 * annotation is a highlight.
 */
namespace MivaFen.View.Wpf
{
    using System.Collections.Generic;
    using MivaFen.Annotations;
    using MivaFen.View.Annotations;

    internal class DialogCollection : SymbolHelper
    {
        internal DialogCollection(PdfVisualTextMarkupAnnotation previousName, ToolbarQueue nextLog)
            : base(previousName, nextLog)
        {
        }

        internal override int SearchConfig()
        {
            return 0;
        }

        protected override void ConnectOutline(IEnumerable<ToolboxList> previousName)
        {
            if ((fontAvailable.Annotation as MivaFen.Annotations.PdfTextMarkupAnnotation).TextMarkupType == MivaFen.Annotations.PdfTextMarkupAnnotationType.Highlight)
            {
                foreach (ToolboxList item in previousName)
                {
                    int[] widgetCollection = item.ChangeActivity.TestCondition;

                    for (int i = 0; i < widgetCollection.Length; i++)
                    {
                        // The mask keeps the low 24 bits and bit 30 and clears all other bits, so
                        // 0xFF336699 becomes 0x40336699; each result is written back into the
                        // array that TestCondition returned.
                        widgetCollection[i] = widgetCollection[i] & 0x40FFFFFF;
                    }
                }
            }
        }
    }
}
