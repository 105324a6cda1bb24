/*
 * Wraps a text markup annotation through Deployment, returning 0 from PublishDomain. For highlight
 * markups, BuildDialog masks every colour value of each item.
 */
using System.Collections.Generic;

namespace MivaFen.View.Wpf
{
    internal class PageFactory : Deployment
    {
        internal PageFactory(MivaFen.View.Annotations.PdfVisualTextMarkupAnnotation annotation, FormManager manager) : base(annotation, manager)
        {
        }

        internal override int PublishDomain()
        {
            return 0;
        }

        protected override void BuildDialog(System.Collections.Generic.IEnumerable<SolutionStack> items)
        {
            // Only highlight markups are changed; any other markup type leaves the items
            // untouched.
            if (((MivaFen.Annotations.PdfTextMarkupAnnotation) this.childFilter.Annotation).TextMarkupType == MivaFen.Annotations.PdfTextMarkupAnnotationType.Highlight)
            {
                using (System.Collections.Generic.IEnumerator<SolutionStack> enumerator = items.GetEnumerator())
                {
                    while (enumerator.MoveNext())
                    {
                        SolutionStack item = enumerator.Current;
                        _ = item.PublishDomain;
                        int[] colors = item.SelectVector.OpenAssistant;
                        for (int index = 0; index < colors.Length; index++)
                        {
                            // Each entry is ANDed with a fixed mask and written back into the
                            // array that OpenAssistant returned.
                            colors[index] = colors[index] & 1090519039;
                        }
                    }
                }
            }
        }
    }
}
