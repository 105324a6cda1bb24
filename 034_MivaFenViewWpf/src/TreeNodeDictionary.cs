/*
 * Extends ReferenceTree with a map from PdfVisualAnnotation to int, set at construction and
 * exposed through SelectDatabase. The reference to the caller's dictionary is kept, not a copy.
 */
using System.Collections.Generic;
using MivaFen.Rendering;
using MivaFen.View.Annotations;

namespace MivaFen.View.Wpf
{
    internal class TreeNodeDictionary : ReferenceTree
    {
        protected Dictionary<PdfVisualAnnotation, int> m_CheckBoxItemPageAnnotationMap;

        internal TreeNodeDictionary(FormStream image, Dictionary<PdfVisualAnnotation, int> map, PdfVisualPage page, int iOrder) : base(image, page, iOrder)
        {
            this.m_CheckBoxItemPageAnnotationMap = map;
        }

        internal Dictionary<PdfVisualAnnotation, int> SelectDatabase { get { return this.m_CheckBoxItemPageAnnotationMap; } }
    }
}
