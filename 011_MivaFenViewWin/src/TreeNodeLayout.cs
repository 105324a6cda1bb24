/*
 * Extends WindowAttribute with a map from PdfVisualAnnotation to int. The change kind, page and
 * index go to the base, and GenerateTreeNode returns the map.
 */
using System.Collections.Generic;
using MivaFen.View.Annotations;

namespace MivaFen.View.Win
{
    internal class TreeNodeLayout : WindowAttribute
    {
        protected Dictionary<PdfVisualAnnotation, int> versionAvailable;

        internal TreeNodeLayout(ViewSettings changeType, Dictionary<PdfVisualAnnotation, int> annotations, PdfVisualPage page, int pageIndex)
            : base(changeType, page, pageIndex)
        {
            // Keeps the caller's dictionary reference, not a copy, so later edits by either side
            // are shared.
            this.versionAvailable = annotations;
        }

        internal Dictionary<PdfVisualAnnotation, int> GenerateTreeNode
        {
            get { return versionAvailable; }
        }
    }
}
