/*
 * An AspectFactory that also keeps the dictionary from PdfVisualAnnotation to integers that it was
 * given. AllocateRegistry returns that same instance, so changes made through either reference are
 * shared.
 */
using System.Collections.Generic;

using MivaFen.View.Annotations;

namespace MivaFen.View.Win
{
    internal class StoreLoader : AspectFactory
    {

        internal StoreLoader(FunctionSet source, Dictionary<PdfVisualAnnotation, int> pdfProperties, PdfVisualPage pdfPage, int index)
            : base(source, pdfPage, index)
        {
            annotations = pdfProperties;
        }


        internal Dictionary<PdfVisualAnnotation, int> AllocateRegistry
        {
            get { return annotations; }
        }

        protected Dictionary<PdfVisualAnnotation, int> annotations;
    }
}
