/*
 * Pairs a single page and an index, through QueueSerializer, with a dictionary from annotations to
 * integers. The dictionary is stored by reference, so later changes made by the caller show
 * through DetachPane.
 */
using System.Collections.Generic;
using MivaFen.View.Annotations;

namespace MivaFen.View.Win
{
    internal class IconStack : QueueSerializer
    {
        #region Lifecycle

        internal IconStack(PageService service, Dictionary<PdfVisualAnnotation, int> annotations, PdfVisualPage page, int index)
            : base(service, page, index)
        {
            this.reasonSet = annotations;
        }

        #endregion

        #region Properties

        internal Dictionary<PdfVisualAnnotation, int> DetachPane
        {
            get
            {
                return reasonSet;
            }
        }

        #endregion

        #region Protected

        protected Dictionary<PdfVisualAnnotation, int> reasonSet;

        #endregion
    }
}
