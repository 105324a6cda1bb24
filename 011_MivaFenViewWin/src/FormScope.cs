/*
 * Adapts an ink annotation to StoreScope; ShowDirectory always gives 0, whatever the lock state.
 */
using MivaFen.View.Annotations;

namespace MivaFen.View.Win
{
    internal class FormScope : StoreScope
    {
        internal FormScope(PdfVisualInkAnnotation dataSet, OutlineSet keywordsList)
            : base(dataSet, keywordsList)
        {
        }

        protected override int ShowDirectory()
        {
            return 0;
        }
    }
}
