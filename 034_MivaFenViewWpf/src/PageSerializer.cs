/*
 * Wraps a text markup annotation in a DockingPaneManager; UpdateDomain returns 0, and AddAddin
 * masks every integer in each item's CheckProcess array, but only for highlight annotations.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Ink;
using MivaFen.Annotations;
using MivaFen.View.Annotations;
using MivaFen.View.Wpf;

namespace MivaFen.View.Wpf
{
    internal class PageSerializer : DockingPaneManager
    {
        internal PageSerializer(PdfVisualTextMarkupAnnotation annotation, MenuItemStack owner)
            : base(annotation, owner)
        {
        }
        
        internal override int UpdateDomain()
        {
            return 0;
        }
        
        protected override void AddAddin(IEnumerable<EmulatorHelper> items)
        {
            // Any other markup type leaves the items untouched; the cast requires the annotation
            // to be a PdfTextMarkupAnnotation.
            if ((((PdfTextMarkupAnnotation)(previousName.Annotation)).TextMarkupType == PdfTextMarkupAnnotationType.Highlight))
            {
                foreach (EmulatorHelper item in items)
                {
                    int order = item.OrderClient;
                    int[] values = item.ViewActivity.CheckProcess;
                    for (int index = 0; (index < (values.Length)); index++)
                    {
                        // Keeps the low 24 bits and bit 30 and clears bits 24 to 29 and bit 31, so
                        // 0xFF123456 becomes 0x40123456.
                        values[index] = (values[index] & 0x40FFFFFF);
                    }
                }
            }
        }
    }
}
