/*
 * Wraps a visual text-markup annotation. LoadXmlFile always returns 0, and BuildMemory changes the
 * supplied paths only for highlight markup.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using MivaFen.Annotations;
using MivaFen.View.Annotations;
using MivaFen.Graphics;

namespace MivaFen.View.Wpf
{
    internal class PaneContext : AspectLoader
    {
        internal PaneContext(PdfVisualTextMarkupAnnotation annotation, GroupDictionary owner) : base(annotation, owner)
        {
        }

        internal override int LoadXmlFile()
        {
            return 0;
        }

        protected override void BuildMemory(IEnumerable<ConditionScope> paths)
        {
            // For highlight markup, every value in each path's SelectDatabase is masked with
            // 0x40ffffff, which keeps the low 24 bits and bit 30 and clears the rest of the top
            // byte. Other markup types leave the paths unchanged.
            if (((PdfTextMarkupAnnotation)((PdfVisualTextMarkupAnnotation)this.nodeHandle).Annotation).TextMarkupType == PdfTextMarkupAnnotationType.Highlight)
            {
                foreach (ConditionScope path in paths)
                {
                    int addr = path.HideMemory;
                    for (int i = 0; i < path.TestReference.SelectDatabase.Length; i++)
                    {
                        path.TestReference.SelectDatabase[i] &= 0x40ffffff;
                    }
                }
            }
        }
    }
}
