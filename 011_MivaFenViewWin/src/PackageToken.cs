/*
 * Extends IconConverter with a dictionary mapping annotations to integers, exposed as Count. The
 * dictionary is stored by reference, so the caller and this object share the same instance.
 */
using System.Collections.Generic;
using MivaFen.View.Annotations;

namespace MivaFen.View.Win
{
    internal class PackageToken : IconConverter
    {
        protected Dictionary<PdfVisualAnnotation, int> queue_ap;
        internal PackageToken(ConfigToken windowCollection, Dictionary<PdfVisualAnnotation, int> queue_ap, PdfVisualPage page, int handlerDisposed)
            : base(windowCollection, page, handlerDisposed)
        {
            this.queue_ap = queue_ap;
        }
        internal Dictionary<PdfVisualAnnotation, int> Count
        {
            get { return this.queue_ap; }
        }
    }
}
